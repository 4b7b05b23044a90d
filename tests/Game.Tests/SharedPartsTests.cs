/*
 * Exercises shared game parts through the harness inherited from GameTest. Most tests either start
 * the game and press named objects by path, or build bare GameObjects with a component or two and
 * step the engine frame by frame, then assert on level names, scene descriptions, transforms,
 * colours and component state. Tap, Shown and Frames are the shared helpers. Screen size and Input
 * are set as statics, so later steps in the same test read those values.
 */
using System;
using System.Collections;
using BravaRel.FlowAPI;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;
using Xunit;

public class SharedPartsTests : GameTest
{
	/// <summary>
	/// Presses run in order, each followed by half a second of waited time, so a later name can be
	/// an object that an earlier press brought up, as with BtnSignUp then BtnAceito.
	/// </summary>
	static void Tap(params string[] names)
	{
		foreach (string name in names)
		{
			Play.Press(name);
			Wait(0.5f);
		}
	}

	static bool Shown(string name)
	{
		return Scenes.Shown(Play.Need(name));
	}

	static void Frames(int n)
	{
		// Each step advances one Play.Frame; n of zero or below steps nothing.
		for (int i = 0; i < n; i++) EngineHost.Step(Play.Frame);
	}

	[Fact]
	public void PlayingGoesThroughLoadingAndBackWithFreshSingletons()
	{
		StartGame();
		Tap("Welcome/BtnClose");
		// Two rounds check that leaving gameplay and playing again still leaves exactly one
		// MJInput and one MJAudioManager, and a PingViewer.instance matching the scene's own
		// object.
		for (int round = 0; round < 2; round++)
		{
			Tap("BtnJogar", "BtnOffline", "BtnClassicoSingleplayer");
			Play.Press("NumeroDeJogadores/BtnJogar");
			// One frame after pressing play, the level must already be the loading scene.
			EngineHost.Step(Play.Frame);
			Assert.Equal(Scenes.Loading, Application.loadedLevelName);
			Wait(1f);
			// BtnFechar is tapped only in the first round.
			if (round == 0) Tap("BtnFechar");
			Tap("BtnPause", "Pause/BtnRegras");
			Assert.Contains("panel InterfaceController/Regras\n", Scenes.Describe());
			Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(MJInput)));
			Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(MJAudioManager)));
			Assert.Same(Play.Need("PingViewer").GetComponent<PingViewer>(), PingViewer.instance);
			Tap("Regras/BtnVoltar", "Pause/BtnMenu");
			Wait(1f);
			Assert.Contains("panel Home\n", Scenes.Describe());
		}
		// Any exception recorded by EngineHost during either round fails the test.
		Assert.Empty(EngineHost.Exceptions);
	}

	/// <summary>
	/// Holds TransitionOutComplete back by one second through Invoke, so loading has to wait on
	/// this controller.
	/// </summary>
	class SlowScene : MJSceneController
	{
		public override void TransitionOut()
		{
			Invoke("TransitionOutComplete", 1f);
		}
	}

	[Fact]
	public void FlowLoadsOnceTheSceneHasTransitionedOut()
	{
		StartGame();
		// With preLoadingSceneName emptied, the asserts below expect Menu right after the presses
		// and Gameplay after 60 frames.
		MJFlow.instance.preLoadingSceneName = "";
		new GameObject("SceneController").AddComponent<SlowScene>();
		Tap("Welcome/BtnClose", "BtnJogar", "BtnOffline", "BtnClassicoSingleplayer", "NumeroDeJogadores/BtnJogar");
		// The last tap waits only 0.5 s after NumeroDeJogadores/BtnJogar, short of SlowScene's 1 s
		// Invoke, so the level is still Menu.
		Assert.Equal(Scenes.Menu, Application.loadedLevelName);
		Frames(60);
		Assert.Equal(Scenes.Gameplay, Application.loadedLevelName);
	}

	[Fact]
	public void AccountPanelsGoToTheirStates()
	{
		StartGame();
		// Welcome shows first; closing it shows Shopping, sign-up walks StateRegulamento then
		// StateCadastro, and the back buttons return the same way to Welcome.
		Assert.True(Shown("Welcome") && !Shown("Shopping"));
		Tap("Welcome/BtnClose");
		Assert.True(Shown("Shopping") && !Shown("Welcome"));
		Tap("BtnSignUp");
		Assert.True(Shown("StateRegulamento") && !Shown("StateCadastro") && Shown("Shopping"));
		Tap("BtnAceito");
		Assert.True(Shown("StateCadastro") && !Shown("StateRegulamento"));
		Tap("BtnVoltarCadastro");
		Assert.True(Shown("StateRegulamento") && !Shown("StateCadastro"));
		Tap("BtnVoltarRegulamento");
		Assert.True(Shown("Welcome") && !Shown("Register"));
	}

	[Fact]
	public void NextPreviousAndBackWalkTheRegisterStates()
	{
		StartGame();
		Tap("Welcome/BtnClose", "BtnSignUp");
		RegisterPanel register = Play.Need("Register").GetComponent<RegisterPanel>();
		// Calling RegisterPanel directly: GoToNextState and GoToPrevState both move from
		// StateRegulamento to StateCadastro here, and NavBackState returns to StateRegulamento
		// each time.
		register.GoToNextState();
		Assert.True(Shown("StateCadastro") && !Shown("StateRegulamento"));
		register.NavBackState();
		Assert.True(Shown("StateRegulamento") && !Shown("StateCadastro"));
		register.GoToPrevState();
		Assert.True(Shown("StateCadastro") && !Shown("StateRegulamento"));
		register.NavBackState();
		Assert.True(Shown("StateRegulamento") && !Shown("StateCadastro"));
	}

	[Fact]
	public void SmallScreensShrinkTheAccountPanelAndStretchTheShadow()
	{
		// 480x320 and 766x470 are under 640 high, so k is 640/320 = 2 and 640/470 ≈ 1.36; 1280x720
		// keeps k = 1, giving a Shadow scale of (960, 640, 1) for the first screen.
		int[][] screens = { new[] { 480, 320 }, new[] { 766, 470 }, new[] { 1280, 720 } };
		foreach (int[] s in screens)
		{
			Screen.width = s[0];
			Screen.height = s[1];
			Application.LoadLevel(Scenes.Menu);
			// The asserts are read two frames after LoadLevel.
			Frames(2);
			float k = s[1] < 640 ? 640f / s[1] : 1f;
			Assert.Equal(new Vector3(s[0] * k, s[1] * k, 1f), Play.Need("Shadow").transform.localScale);
			// Small means a width up to 540 or exactly 766; 1280 is not small, so TweenTo keeps
			// scale 1 and manualHeight 720, while the other two get 0.9 and 540.
			bool small = s[0] <= 540 || s[0] == 766;
			Assert.Equal(small ? 0.9f : 1f, Play.Need("TweenTo").transform.localScale.x);
			Assert.Equal(small ? 540 : 720, Play.Need("RootCenter").GetComponent<UIRoot>().manualHeight);
		}
	}

	[Fact]
	public void BubblesRiseAndBurstAtTheEndOfTheirPath()
	{
		StartGame();
		Transform bubbles = Play.Need("Bubbles").transform;
		// At least one bubble is needed so GetChild(0) has something to track.
		Assert.NotEqual(0, bubbles.childCount);
		Transform first = bubbles.GetChild(0);
		float y = first.localPosition.y;
		Frames(5);
		Assert.True(first.localPosition.y > y);
		// After 30 * 12 more frames the child count must lie in 10 to 21, both ends included by
		// InRange.
		Frames(30 * 12);
		Assert.InRange(bubbles.childCount, 10, 21);
	}

	[Fact]
	public void ResolutionControllerFitsSpritesToTheScreen()
	{
		Screen.width = 512;
		Screen.height = 768;
		GameObject root = new GameObject("Root");
		root.transform.position = new Vector3(100, 50, 0);
		exSprite rootSprite = root.AddComponent<exSprite>();
		GameObject child = new GameObject("Child");
		child.transform.parent = root.transform;
		child.transform.localPosition = new Vector3(20, 10, 0);
		exSprite childSprite = child.AddComponent<exSprite>();
		// bAdjustScale is set before the first frame so both sprites get rescaled.
		root.AddComponent<ResolutionController>().bAdjustScale = true;
		Frames(1);
		// On 512x768 the root's x is halved from 100 to 50 while y stays 50; the child ends at
		// (60, 60) and both sprites get scale 0.5.
		Assert.True(root.transform.position == new Vector3(50, 50, 0));
		Assert.True(child.transform.position == new Vector3(60, 60, 0));
		Assert.Equal(new Vector2(0.5f, 0.5f), rootSprite.scale);
		Assert.Equal(new Vector2(0.5f, 0.5f), childSprite.scale);
		// OffsetToResolution keeps z at 5.
		Assert.Equal(5f, ResolutionController.OffsetToResolution(new Vector3(10, 10, 5), new Vector2(512, 768)).z);
	}

	/// <summary>
	/// Drives SlideController each frame with the "Pag" prefix, which the atlas element names
	/// PagUnselected and PagSelected begin with.
	/// </summary>
	class Pages : MonoBehaviour
	{
		public SlideController slide;
		public PageCounterController counter;

		void Update()
		{
			slide.Update("Pag", counter);
		}
	}

	[Fact]
	public void SlidePagesFollowSwipesAndLightTheirCounter()
	{
		exAtlas atlas = ScriptableObject.CreateInstance<exAtlas>();
		atlas.elements = new[] { new exAtlas.Element { name = "PagUnselected" }, new exAtlas.Element { name = "PagSelected" } };
		Transform[] pages = new Transform[3];
		exSprite[] dots = new exSprite[3];
		for (int i = 0; i < 3; i++)
		{
			pages[i] = new GameObject("Page" + i).transform;
			// Pages start 500 apart, the same width given to SlideController.
			pages[i].localPosition = new Vector3(500 * i, 0, 0);
			dots[i] = new GameObject("Dot" + i).AddComponent<exSprite>();
			dots[i].atlas = atlas;
		}
		Pages host = new GameObject("Pages").AddComponent<Pages>();
		host.slide = new SlideController(pages, 500);
		host.counter = new PageCounterController(dots);
		// Each swipe presses at x 400 for two frames, then releases moved by the swipe: -200 goes
		// forward one page, the third -200 stays on last page 2, a 5-pixel drag changes nothing,
		// and +200 goes back to page 1.
		float[] swipes = { -200, -200, -200, 5, 200 };
		int[] expected = { 1, 2, 2, 2, 1 };
		for (int n = 0; n < swipes.Length; n++)
		{
			Input.mousePosition = new Vector3(400, 200, 0);
			Input.SetMouseButton(0, true);
			Frames(2);
			Input.mousePosition = new Vector3(400 + swipes[n], 200, 0);
			Input.SetMouseButton(0, false);
			Frames(20);
			for (int i = 0; i < 3; i++)
			{
				// Page i sits at 500 * (i - current), so with current page 2 page 0 is at -1000;
				// the current dot shows atlas index 1, the others 0.
				Assert.Equal(500f * (i - expected[n]), pages[i].localPosition.x, 2);
				Assert.Equal(i == expected[n] ? 1 : 0, dots[i].index);
			}
		}
	}

	[Fact]
	public void LanguageChoiceListsTheLanguagesAndSetsTheChosenOne()
	{
		Localization localization = new GameObject("Localization").AddComponent<Localization>();
		// The null entry is skipped: the list becomes Portugues and English, replacing "Old", and
		// the first is selected.
		localization.languages = new[] { new TextAsset { name = "Portugues" }, null, new TextAsset { name = "English" } };
		UIPopupList popup = new GameObject("Language").AddComponent<UIPopupList>();
		popup.items.Add("Old");
		popup.gameObject.AddComponent<LanguageSelection>();
		Frames(1);
		Assert.Equal(new[] { "Portugues", "English" }, popup.items);
		Assert.Equal("Portugues", popup.selection);
		// Changing the popup selection sets Localization.instance.currentLanguage.
		popup.selection = "English";
		Assert.Equal("English", Localization.instance.currentLanguage);
	}

	[Fact]
	public void TransitionsFadeSlideAndDarkenTheirStates()
	{
		GameObject menu = new GameObject("Menu");
		exSprite[] sprites = new exSprite[3];
		for (int i = 0; i < 3; i++)
		{
			sprites[i] = new GameObject("State" + i).AddComponent<exSprite>();
			sprites[i].transform.parent = menu.transform;
		}
		// Each state gets a different transition: fade, toggle and button-menu.
		sprites[0].gameObject.AddComponent<FadeTransition>();
		sprites[1].gameObject.AddComponent<ToggleTransition>();
		sprites[2].gameObject.AddComponent<ButtonMenuTransition>();
		MJDisplayStateContainer states = menu.AddComponent<MJDisplayStateContainer>();
		states.startState = sprites[0].gameObject;
		Frames(10);
		Assert.Equal(1f, sprites[0].color.a);
		Assert.Equal(-30f, sprites[1].transform.localPosition.x);
		states.GoToNextState();
		Frames(10);
		// Leaving state 0 fades its alpha to 0 but keeps the object active; the toggle state
		// slides from -30 to 30 and turns gray.
		Assert.Equal(0f, sprites[0].color.a);
		Assert.True(sprites[0].gameObject.active);
		Assert.Equal(30f, sprites[1].transform.localPosition.x);
		Assert.Equal(Color.gray, sprites[1].color);
		states.GoToNextState();
		Frames(10);
		// Moving on turns state 1 white and darkens state 2's red channel to about 0.01; going
		// back restores state 2 to white and state 1 to gray.
		Assert.Equal(Color.white, sprites[1].color);
		Assert.Equal(0.01f, sprites[2].color.r, 4);
		states.GoToPrevState();
		Frames(10);
		Assert.Equal(Color.white, sprites[2].color);
		Assert.Equal(Color.gray, sprites[1].color);
	}

	[Fact]
	public void ButtonShowsItsDisabledColourAndIgnoresHoverWhileDisabled()
	{
		GameObject go = new GameObject("Button");
		UISprite sprite = go.AddComponent<UISprite>();
		go.AddComponent<BoxCollider>();
		UIButton button = go.AddComponent<UIButton>();
		Frames(1);
		button.isEnabled = false;
		Frames(10);
		Assert.Equal(Color.grey, sprite.color);
		// Hovering a disabled button keeps the gray.
		go.SendMessage("OnHover", true);
		Frames(10);
		Assert.Equal(Color.grey, sprite.color);
		// Deactivating and reactivating reapplies gray at once, with no frame stepped, over the
		// forced white.
		sprite.color = Color.white;
		go.SetActiveRecursively(false);
		go.SetActiveRecursively(true);
		Assert.Equal(Color.grey, sprite.color);
		button.isEnabled = true;
		Frames(10);
		Assert.Equal(Color.white, sprite.color);
	}

	[Fact]
	public void NewsletterCheckboxClearsWhenChecked()
	{
		StartGame();
		// The last tap checks the box, which turns its sprite clear; a second tap unchecks it back
		// to white.
		Tap("Welcome/BtnClose", "BtnSignUp", "BtnAceito", "Register/Newsletter");
		UISprite box = Play.Need("Register/Newsletter").GetComponent<UISprite>();
		Assert.Equal(Color.clear, box.color);
		Tap("Register/Newsletter");
		Assert.Equal(Color.white, box.color);
	}

	class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Holds whatever argument the message delivers to Got.
		/// </summary>
		public object got;

		void Got(object value)
		{
			got = value;
		}
	}

	[Fact]
	public void InputMessageForwardsSubmitOrSelect()
	{
		GameObject field = new GameObject("Field");
		field.AddComponent<UIInput>();
		UIInputMessage message = field.AddComponent<UIInputMessage>();
		Receiver receiver = new GameObject("Receiver").AddComponent<Receiver>();
		message.target = receiver.gameObject;
		message.functionName = "Got";
		message.trigger = UIInputMessage.Trigger.OnSubmit;
		// With OnSubmit a click sends nothing and Return sends the field itself; with OnSelect the
		// click sends true.
		UICamera.Click(field);
		Assert.Null(receiver.got);
		Play.Key(KeyCode.Return);
		Assert.Same(field, receiver.got);
		message.trigger = UIInputMessage.Trigger.OnSelect;
		UICamera.Click(field);
		Assert.Equal(true, receiver.got);
	}

	[Fact]
	public void PhotonDictionaryHelpersMergeAndStrip()
	{
		Hashtable table = new Hashtable { { "a", 1 } };
		// Merge overwrites existing keys (a becomes 2), adds new ones, and accepts itself or null.
		table.Merge(new Hashtable { { "a", 2 }, { 5, 3 } });
		table.Merge(table);
		table.Merge(null);
		Assert.Equal(2, table["a"]);
		Assert.Equal(3, table[5]);
		Hashtable strings = new Hashtable { { "b", 4 } };
		// Only string keys are copied: b plus a gives 2 entries, int key 5 is skipped.
		strings.MergeStringKeys(table);
		Assert.Equal(2, strings.Count);
		Assert.False(strings.ContainsKey(5));
		// StripToStringKeys returns a one-entry table and leaves table's 2 entries alone.
		Hashtable stripped = table.StripToStringKeys();
		Assert.Single(stripped);
		Assert.Equal(2, table.Count);
		table["none"] = null;
		// Removes the null-valued "none" entry, back to 2.
		table.StripKeysWithNullValues();
		Assert.Equal(2, table.Count);
		Assert.True(new[] { 1, 2 }.Contains(2));
		// Contains on a null array returns false.
		Assert.False(((int[])null).Contains(2));
	}
}
