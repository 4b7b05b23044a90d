/*
 * Checks the menu scene's flows: start-up panels, sound toggles, the rules panel, the offline path
 * into gameplay, Escape handling, and buying the game with coins from the account service. Press
 * waits half a second after each button, Home dismisses the log-in panel, and ToGame starts a
 * rapid single-player match with three seconds to load. User registers an account for the current
 * device directly over HTTP and sends extra requests with its session, so a later StartGame finds
 * that account and its coins. Restart keeps the device id and data folder, which the persistence
 * checks depend on.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	static string Shown()
	{
		// Tests match fragments of this description, so a trailing "\n" in an expected string pins
		// the end of a line.
		return Scenes.Describe();
	}

	static void Press(params string[] buttons)
	{
		foreach (string button in buttons)
		{
			Play.Press(button);
			Wait(0.5f);
		}
	}

	static void Escape()
	{
		Play.Key(KeyCode.Escape);
		Wait(0.5f);
	}

	// The home screen with its buttons live: the log-in panel closed, the store bar open.
	static void Home()
	{
		StartGame();
		Press("Welcome/BtnClose");
	}

	static void ToGame()
	{
		// No Jogadores button is pressed, so the player-count panel's current selection is used.
		Press("BtnJogar", "BtnOffline", "BtnRapidoSingleplayer", "NumeroDeJogadores/BtnJogar");
		Wait(3f);
	}

	static bool Selected(string toggle)
	{
		// On the home toggles, selected means sound on: after turning both off, the test expects
		// neither to be selected.
		return Play.Need(toggle).GetComponent<MJUIToggleButton>().selected;
	}

	// A user registered on the service from this device (so a device session exists), then the given requests.
	static void User(params string[] requests)
	{
		// The service URL comes from the environment variable that Fresh sets, and the device id
		// is the one the constructor assigned for this test.
		string url = Environment.GetEnvironmentVariable("EVLEVIO_SERVICE_URL") + "?imei=" + SystemInfo.deviceUniqueIdentifier;
		using HttpClient http = new HttpClient();
		// The first ten characters of the device's new GUID make the nick and email unique for
		// each test on the shared service.
		string id = SystemInfo.deviceUniqueIdentifier.Substring(0, 10);
		string answer = http.GetStringAsync(url + "&request=UserRegister&senha=x&nome=Ana&nick=" + id + "&email=" + id + "@t.test").Result;
		// The session token is read from data.session in the JSON answer; the extra requests below
		// need it.
		string session = JsonDocument.Parse(answer).RootElement.GetProperty("data").GetProperty("session").GetString();
		// Each extra request is awaited before moving on, but its answer is not checked.
		foreach (string request in requests) http.GetStringAsync(url + "&session=" + session + "&request=" + request).Wait();
	}

	[Fact]
	public void StartOpensHomeWithMenuMusicAndAccountPanel()
	{
		StartGame();
		string s = Shown();
		Assert.Contains("panel Home", s);
		Assert.Contains("/Welcome\n", s);
		// At first start the menu track plays at 0.5 and effects at 1.
		Assert.Contains("music: musica_menu volume 0.5, effects volume 1\n", s);
		Assert.True(EvleVioManager.isReady);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void SoundTogglesOnHomeAndPauseChangeVolumesAndAreSaved()
	{
		Home();
		Press("TogMusic", "TogFX");
		Assert.Contains("music: musica_menu volume 0, effects volume 0\n", Shown());
		Restart();
		Assert.Contains("music: musica_menu volume 0, effects volume 0\n", Shown());
		Assert.False(Selected("TogMusic") || Selected("TogFX"));
		Press("Welcome/BtnClose");
		ToGame();
		Press("BtnFechar", "BtnPause");
		// The pause buttons read selected while sound is off, the opposite sense of the home
		// toggles; pressing them restores 0.5 and 1.
		Assert.True(Selected("BtnMusic") && Selected("BtnSFX"));
		Press("BtnMusic", "BtnSFX");
		Assert.Contains("music: musica_pula_macaco_loop30s0 volume 0.5, effects volume 1\n", Shown());
		Restart();
		// Turning the sound back on in game is saved too, so after restart both home toggles are
		// selected again.
		Assert.Contains("music: musica_menu volume 0.5, effects volume 1\n", Shown());
		Assert.True(Selected("TogMusic") && Selected("TogFX"));
	}

	[Fact]
	public void RulesFromHomeAndFromPauseAndBack()
	{
		Home();
		Press("BtnRegras");
		string s = Shown();
		Assert.Contains("panel Regras", s);
		// Opening the rules hides both the home panel and the shopping bar.
		Assert.DoesNotContain("panel Home", s);
		Assert.DoesNotContain("/Shopping\n", s);
		Press("Regras/BtnVoltar");
		s = Shown();
		Assert.Contains("panel Home", s);
		Assert.Contains("/Shopping\n", s);
		Assert.DoesNotContain("panel Regras", s);
		ToGame();
		Press("BtnFechar", "BtnPause", "Pause/BtnRegras");
		s = Shown();
		Assert.Contains("panel InterfaceController/Regras", s);
		Assert.DoesNotContain("panel InterfaceController/Pause", s);
		Press("Regras/BtnVoltar");
		s = Shown();
		Assert.Contains("panel InterfaceController/Pause", s);
		Assert.DoesNotContain("panel InterfaceController/Regras", s);
		// Coming back from the rules in game leaves the match paused.
		Assert.True(GameController.instance.bPause);
	}

	[Fact]
	public void PlayOfflineThroughModeAndPlayersToLoadingAndGameplay()
	{
		Home();
		Press("BtnJogar");
		Assert.Contains("panel MultiplayerSelect", Shown());
		Press("BtnOffline");
		Assert.Contains("panel ModoDeJogo", Shown());
		var modes = new Dictionary<string, GameController.GameType>
		{
			["BtnClassicoSingleplayer"] = GameController.GameType.CLASSICO_SINGLE,
			["BtnClassicoMultiplayerOffline"] = GameController.GameType.CLASSICO_MULTI_OFF,
			["BtnRapidoSingleplayer"] = GameController.GameType.RAPIDO_SINGLE,
			["BtnRapidoMultiplayerOffline"] = GameController.GameType.RAPIDO_MULTI_OFF,
		};
		foreach (var mode in modes)
		{
			// Each mode button sets Global.gameType and opens the player-count panel. Voltar
			// returns to the mode panel for the next button.
			Press(mode.Key);
			Assert.Equal(mode.Value, Global.gameType);
			Assert.Contains("panel NumeroDeJogadores\n  JogadoresFont: adversários", Shown());
			Press("NumeroDeJogadores/BtnVoltar");
		}
		Press("BtnRapidoMultiplayerOffline", "Jogadores4");
		Play.Press("NumeroDeJogadores/BtnJogar");
		List<string> scenes = new List<string> { Application.loadedLevelName };
		// Steps 120 single frames and records each scene change, so the assertion catches a
		// skipped or repeated scene.
		for (int i = 0; i < 120; i++)
		{
			EngineHost.Step(Play.Frame);
			if (scenes[scenes.Count - 1] != Application.loadedLevelName) scenes.Add(Application.loadedLevelName);
		}
		Assert.Equal(new[] { Scenes.Menu, Scenes.Loading, Scenes.Gameplay }, scenes);
		string s = Shown();
		// A Placar3 label shows the four-player layout was built.
		Assert.Contains("Placar3: 0", s);
		Assert.Contains("music: musica_pula_macaco_loop30s0", s);
		Assert.Equal(4, Global.numberOfPlayers);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void EscapeGoesBackOnEachMenuScreenAndPausesOrLeavesInGame()
	{
		Home();
		Press("BtnJogar", "BtnOffline", "BtnClassicoSingleplayer");
		// From the player-count panel, Escape steps back one panel at a time: modes, then
		// multiplayer select, then home.
		foreach (string panel in new[] { "panel ModoDeJogo", "panel MultiplayerSelect", "panel Home" })
		{
			Escape();
			Assert.Contains(panel, Shown());
		}
		Press("BtnRegras");
		Escape();
		Assert.Contains("panel Home", Shown());
		// Escape on the rules panel returns home without quitting. Only a second Escape on the
		// home panel requests quit.
		Assert.False(EngineHost.QuitRequested);
		Escape();
		Assert.True(EngineHost.QuitRequested);

		// Restarted because the quit request ended the first run.
		Restart();
		Press("Welcome/BtnClose");
		ToGame();
		Press("BtnFechar");
		Escape();
		Assert.Contains("panel InterfaceController/Pause", Shown());
		Assert.True(GameController.instance.bPause);
		Escape();
		Assert.DoesNotContain("panel InterfaceController/Pause", Shown());
		Assert.False(GameController.instance.bPause);
		// Three scored launches end the rapid match.
		for (int i = 0; i < 3; i++)
		{
			Play.Hold(0);
			Wait(0.5f);
			Play.Release();
			Wait(Play.Frame * 2);
			Play.Hit("monkey0", "Galho");
			Wait(1f);
		}
		Wait(2.5f);
		Assert.Contains("panel InterfaceController/ScoreScreen", Shown());
		// Escape on the score screen leaves the match, and within three seconds the menu scene
		// shows home.
		Escape();
		Wait(3f);
		Assert.Contains("panel Home", Shown());
		Assert.Equal(Scenes.Menu, Application.loadedLevelName);
	}

	[Fact]
	public void UnlockGameWithCoinsFromHomeIsRemembered()
	{
		// The coins are bought on the service before the game starts, so the home screen shows 50
		// after logging in.
		User("BillingBuyCoins&billing_type=50_COINS");
		StartGame();
		Assert.Contains("Money: 50", Shown());
		Press("BtnEnter", "BtnDesbloquear");
		string s = Shown();
		Assert.Contains("/BuyGame\n", s);
		Assert.Contains("Price: 30", s);
		Press("BtnConfirmar");
		Wait(1f);
		s = Shown();
		Assert.DoesNotContain("BuyGame", s);
		Assert.DoesNotContain("BtnDesbloquear", s);
		// After restart the balance shows 20 (50 less the price of 30), and no unlock button
		// remains.
		Restart();
		s = Shown();
		Assert.Contains("Money: 20", s);
		Assert.DoesNotContain("BtnDesbloquear", s);
	}

	[Fact]
	public void UnlockAsksForLoginAndAnswersTooFewCoins()
	{
		Home();
		// Unlocking without a login asks the player to log in, and confirming opens the log-in
		// panel.
		Press("BtnDesbloquear");
		Assert.Contains("Realize seu login", Shown());
		Press("Informative/BtnConfirm");
		Assert.Contains("/Welcome\n", Shown());

		// Ten coins are fewer than the price of 30, so the purchase fails and the unlock button
		// stays.
		User("BillingBuyCoins&billing_type=10_COINS");
		Restart();
		Press("BtnEnter", "BtnDesbloquear", "BtnConfirmar");
		Wait(1f);
		string s = Shown();
		Assert.Contains("Não foi possível realizar a compra.", s);
		Assert.Contains("Saldo insuficiente. Deseja comprar torrabexs agora?", s);
		Assert.Contains("BtnDesbloquear", s);
		Press("Informative/BtnConfirm");
		Assert.Contains("/BuyCoins\n", Shown());
	}

	[Fact]
	public void SavedDataSurvivesRestartWithoutTheService()
	{
		// The service already records the game as bought before the first start.
		User("BillingBuyCoins&billing_type=50_COINS", "BillingExpendCoins&billing_type=PULAMACACO");
		StartGame();
		Press("BtnEnter");
		Assert.DoesNotContain("BtnDesbloquear", Shown());
		ToGame();
		Assert.Contains("panel InterfaceController/Tutorial", Shown());
		Press("BtnFechar", "BtnPause", "Pause/BtnMenu");
		Wait(3f);
		// The restart points the game at a different service URL. The unlock and the closed
		// tutorial must still hold, and the data folder is the one Restart keeps.
		Restart("http://127.0.0.1:9/");
		Press("Welcome/BtnClose");
		Assert.DoesNotContain("BtnDesbloquear", Shown());
		ToGame();
		Assert.DoesNotContain("panel InterfaceController/Tutorial", Shown());
		Assert.False(GameController.instance.bPause);
	}
}
