/*
 * Plays offline matches by pressing the menu buttons and then checks the game controller's state
 * and the described scene after each simulated input. Match walks from the home screen into a
 * match. Until polls a condition with a capped wait, and Launch waits for a loaded launcher before
 * it holds and releases. The small readers get score text, power-bar height, tree rotation and
 * launch counts from named objects. Grab reports a collision between a monkey and a tree branch
 * directly to the engine host, so a catch lands at a known step instead of after a real flight.
 */
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
	// From the home screen through the offline menus into a match.
	static void Match(string mode, int players, bool closeTutorial = true)
	{
		StartGame();
		// Each button gets half a second of engine time so the next panel can appear before the
		// following name is looked up. "Jogadores" + players picks the player-count button, for
		// example Jogadores3 for three players.
		foreach (string button in new[] { "Welcome/BtnClose", "BtnJogar", "BtnOffline", mode, "Jogadores" + players, "NumeroDeJogadores/BtnJogar" })
		{
			Play.Press(button);
			Wait(0.5f);
		}
		// The pause button showing up in the description is taken as the sign that gameplay is
		// running. If it never appears, Until gives up quietly and the later lookups fail instead.
		Until(() => Scenes.Describe().Contains("buttons: BtnPause"));
		// Passing false leaves the tutorial panel open, which TutorialPauseRulesSoundAndMenu needs
		// in order to check what the tutorial blocks.
		if (closeTutorial) Play.Press("BtnFechar");
	}

	static void Until(System.Func<bool> done)
	{
		// Polls in 0.25 s steps of engine time, at most 60 of them (15 s). On timeout it returns
		// without failing, so callers must assert the condition themselves when it matters.
		for (float t = 0; t < 15 && !done(); t += 0.25f) Wait(0.25f);
	}

	static string Shown(string text)
	{
		Until(() => Scenes.Describe().Contains(text));
		// Describes the scene afresh after the wait. If the 15 s ran out, this text simply lacks
		// the awaited fragment.
		return Scenes.Describe();
	}

	// Once the player's launcher has reloaded: hold, release.
	static void Launch(int player)
	{
		Launcher launcher = GameController.instance.arrLauncher[player];
		// When launcher.TemMacaco() is false the wait ends at once. Otherwise it waits until one
		// of the launcher's monkeys reports IDLE.
		Until(() => !launcher.TemMacaco() || launcher.arrMonkeys.Exists(m => m.GetActualState() == Monkey.State.IDLE));
		Play.Hold(player);
		// A 0.6 s hold charges the power bar before release. The two frames after release let the
		// launch register before callers read Launched.
		Wait(0.6f);
		Play.Release();
		Wait(Play.Frame * 2);
	}

	static string Text(string name)
	{
		return Play.Need(name).GetComponent<exSpriteFont>().text;
	}

	static float Bar(int player)
	{
		// The height of the bar's background sprite serves as the charge level:
		// RapidSingleAgainstComputerThenPlayAgain expects 30 to 228 after a 0.5 s hold and 0 after
		// release.
		return Play.Need("Barra" + player + "/sprBG").GetComponent<exSprite>().height;
	}

	static float Spin()
	{
		// Rotation about the vertical axis; tests compare it before and after an action to tell
		// whether the tree turned.
		return Play.Need("Arvore").transform.eulerAngles.y;
	}

	static int Launched(int player)
	{
		return GameController.instance.arrLauncher[player].iLancados;
	}

	static void Grab(string monkey, int branch)
	{
		// branch indexes the tree's collider array, so the contact is reported without any physics
		// flight.
		EngineHost.ReportCollision(Play.ColliderOf(monkey), GameController.instance.treeBridge.arrColliders[branch]);
	}

	[Fact]
	public void RapidSingleAgainstComputerThenPlayAgain()
	{
		Match("BtnRapidoSingleplayer", 2);
		float spin = Spin();
		Play.Hold(0);
		Wait(0.5f);
		Assert.InRange(Bar(0), 30f, 228f);
		Play.Release();
		Wait(Play.Frame * 2);
		Assert.Equal(0, Bar(0));
		Assert.Equal(1, Launched(0));
		Assert.NotEqual(spin, Spin());
		// Two hits by the same flight still leave Placar0 at "1", so a repeated landing of one
		// launch scores once.
		Play.Hit("monkey0", "Galho");
		Play.Hit("monkey0", "Galho");
		Assert.Equal("1", Text("Placar0"));
		Assert.Equal("Boa Jogada!", Text("Feedback0/Texto"));

		// Waits for the computer in seat 1 to take its first launch before the human launches
		// again.
		Until(() => Launched(1) > 0);
		Launch(0);
		Play.Hit("monkey1", "Galho");
		Assert.Equal("1", Text("Placar1"));
		Assert.Equal("", Text("Feedback1/Texto"));
		// monkey0 striking monkey1 takes seat 1's point back (1 to 0, with "-1 Banana!"), and
		// monkey0's own landing then lifts seat 0 to 2.
		Play.Hit("monkey0", "monkey1");
		Assert.Equal("0", Text("Placar1"));
		Assert.Equal("-1 Banana!", Text("Feedback1/Texto"));
		Play.Hit("monkey0", "Galho");
		Assert.Equal("2", Text("Placar0"));
		Assert.DoesNotContain("ScoreScreen", Scenes.Describe());

		Launch(0);
		Play.Hit("monkey0", "Galho");
		// The third point ends a rapid match, which shows the score screen and hides the winner's
		// launcher.
		string shown = Shown("panel InterfaceController/ScoreScreen");
		Assert.Contains("Label1: VOCÊ\n  Label2: VENCEU!", shown);
		Assert.Contains("buttons: BtnJogar BtnSair\n", shown);
		Assert.False(Play.Need("Launcher0").active);

		// Play again starts a new match without the tutorial and with reset scores, so the launch
		// count starts again at 1.
		Play.Press("ScoreScreen/BtnJogar");
		shown = Shown("buttons: BtnPause");
		Assert.DoesNotContain("Tutorial", shown);
		Assert.DoesNotContain("ScoreScreen", shown);
		Assert.Contains("Placar0: 0", shown);
		Launch(0);
		Assert.Equal(1, Launched(0));
	}

	[Fact]
	public void RapidSingleLostToTheComputer()
	{
		Match("BtnRapidoSingleplayer", 3);
		for (int i = 1; i <= 3; i++)
		{
			// Waits for seat 2's i-th launch, so each reported hit belongs to a new flight; three
			// such points make that computer win.
			Until(() => Launched(2) == i);
			Play.Hit("monkey2", "Galho");
		}
		string shown = Shown("panel InterfaceController/ScoreScreen");
		Assert.Contains("Placar1: 0\n  Placar2: 3\n", shown);
		Assert.Contains("Label1: VOCÊ\n  Label2: PERDEU...", shown);
	}

	[Theory]
	[InlineData(2, "DivTwoPlayers")]
	[InlineData(4, "DivFourPlayers")]
	public void RapidGroupSplitsScreenBarsAndMessages(int players, string divider)
	{
		Match("BtnRapidoMultiplayerOffline", players);
		Assert.True(Play.Need(divider).active);
		Assert.False(Play.Need("DivThreePlayers").active);
		Play.Hold(0);
		Wait(0.5f);
		Assert.True(Bar(0) > 30);
		// Bars 1 to 3 are read even with two players, so all four bar objects must exist in the
		// scene; only the holder's bar fills.
		Assert.Equal(new float[] { 0, 0, 0 }, new[] { Bar(1), Bar(2), Bar(3) });
		Play.Release();
		Wait(Play.Frame * 2);
		Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { Launched(0), Launched(1), Launched(2), Launched(3) });
		Play.Hit("monkey0", "Galho");
		// last is the other human's seat, 1 or 3. Its feedback stays empty while seat 0 scores.
		int last = players - 1;
		Assert.Equal("Boa Jogada!", Text("Feedback0/Texto"));
		Assert.Equal("", Text("Feedback" + last + "/Texto"));

		for (int i = 0; i < 3; i++)
		{
			Launch(last);
			Play.Hit("monkey" + last, "Galho");
			Assert.Equal("Boa Jogada!", Text("Feedback" + last + "/Texto"));
		}
		string shown = Shown("VENCEU!");
		Assert.Contains("Placar0: 1\n", shown);
		Assert.Contains("Placar" + last + ": 3\n", shown);
		// The winner is named by seat number plus one, here "Player " + players for seat last.
		Assert.Contains("Label1: Player " + players + "\n  Label2: VENCEU!", shown);

		Play.Press("BtnSair");
		Assert.Contains("panel Home", Shown("scene SceneMenu"));
	}

	[Fact]
	public void ClassicGroupTakesTurnsUntilTheMonkeysRunOut()
	{
		Match("BtnClassicoMultiplayerOffline", 2);
		// Classic mode takes turns: only the active seat's bar shows, and seat 0 starts.
		Assert.True(Play.Need("Barra0").active);
		Assert.False(Play.Need("Barra1").active);
		// Two Launch(1) calls give one launch to each seat, so in classic mode the turn, not the
		// seat held, decides who throws.
		Launch(1);
		Launch(1);
		Assert.Equal(new[] { 1, 1 }, new[] { Launched(0), Launched(1) });
		// A catch on branch 0 scores silently. monkey1 then striking monkey0 takes the point back
		// with "-1 Banana!".
		Grab("monkey0", 0);
		Assert.Equal("1", Text("Placar0"));
		Assert.Equal("", Text("Feedback0/Texto"));
		Play.Hit("monkey1", "monkey0");
		Assert.Equal("0", Text("Placar0"));
		Assert.Equal("-1 Banana!", Text("Feedback0/Texto"));

		Launch(0);
		Grab("monkey0", 0);
		Launch(0);
		Grab("monkey1", 3);
		// Six alternating launches bring each seat to five. Another Launch(0) leaves the count at
		// 5, and the match then ends.
		for (int i = 0; i < 6; i++) Launch(i % 2);
		Play.Hit("monkey1", "Tronco");
		Play.Hit("monkey0", "monkey1");
		// Hits against the trunk and between monkeys on the last flights must not raise engine
		// exceptions.
		Assert.Empty(EngineHost.Exceptions);
		Assert.Equal(new[] { 5, 5 }, new[] { Launched(0), Launched(1) });
		Launch(0);
		Assert.Equal(5, Launched(0));
		Assert.DoesNotContain("ScoreScreen", Scenes.Describe());
		string shown = Shown("VENCEU!");
		Assert.Contains("Placar0: 1\n  Placar1: 1", shown);
		Assert.Contains("Label1: Player 2\n  Label2: VENCEU!", shown);
	}

	[Fact]
	public void ClassicSingleComputersTakeTheirTurns()
	{
		Match("BtnClassicoSingleplayer", 4);
		Assert.False(Play.Need("Barra1").active);
		Launch(0);
		// A catch on branch 1 shows the "Boa Jogada!" feedback for seat 0.
		Grab("monkey0", 1);
		Assert.Equal("Boa Jogada!", Text("Feedback0/Texto"));
		// The turn has passed to the computers, so this hold launches nothing and seat 0 stays at
		// 1.
		Launch(0);
		Assert.Equal(1, Launched(0));
		// Each of the three computers launches once, and the turn index iVez comes back to seat 0.
		Until(() => Launched(3) > 0);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Launched(1), Launched(2), Launched(3) });
		Assert.Equal(0, GameController.instance.iVez);
		Launch(0);
		Assert.Equal(2, Launched(0));
	}

	[Fact]
	public void TutorialPauseRulesSoundAndMenu()
	{
		Match("BtnRapidoSingleplayer", 2, false);
		Assert.Contains("panel InterfaceController/Tutorial\n", Scenes.Describe());
		float spin = Spin();
		Launch(0);
		// While the tutorial shows, a hold and release neither counts a launch nor turns the tree.
		Assert.Equal(spin, Spin());
		Assert.Equal(0, Launched(0));
		Play.Press("BtnFechar");
		Assert.DoesNotContain("Tutorial", Scenes.Describe());
		// Closing the tutorial clears ApplicationData.instance.bTutorial.
		Assert.False(ApplicationData.instance.bTutorial);

		Play.Press("BtnPause");
		spin = Spin();
		Launch(0);
		Wait(2f);
		// While paused, two more seconds change neither the tree nor either seat's launch count.
		Assert.Equal(spin, Spin());
		Assert.Equal(new[] { 0, 0 }, new[] { Launched(0), Launched(1) });
		Assert.Contains("panel InterfaceController/Pause\n", Scenes.Describe());
		Play.Press("BtnMusic");
		Play.Press("BtnSFX");
		// The pause panel's music and effects buttons set both volumes to 0.
		Assert.Contains("volume 0, effects volume 0", Scenes.Describe());
		Play.Press("Pause/BtnRegras");
		Assert.Contains("panel InterfaceController/Regras\n", Scenes.Describe());
		Play.Press("Regras/BtnVoltar");
		Assert.Contains("panel InterfaceController/Pause\n", Scenes.Describe());
		Play.Press("BtnContinuar");
		Assert.DoesNotContain("panel InterfaceController/Pause", Scenes.Describe());
		Launch(0);
		Assert.Equal(1, Launched(0));
		Assert.NotEqual(spin, Spin());

		Play.Press("BtnPause");
		Play.Press("Pause/BtnMenu");
		// The muted volumes carry over into the menu scene, and the test expects Time.timeScale
		// back at 1 after leaving from the pause panel.
		Assert.Contains("volume 0, effects volume 0", Shown("scene SceneMenu"));
		Assert.Equal(1f, Time.timeScale);
	}
}
