// The scenes of the game, built in code (Unity would load them from scene files), and the
// helpers that find their objects and act on them as a player would.
using System;
using System.Collections.Generic;
using System.Text;
using EvleVio;
using UnityEngine;

/// <summary>
/// All state here is static and shared by the builders: roots lasts across scenes, with dead
/// entries pruned when searched, while inactive and buttonCount only matter during one Build.
/// </summary>
public static class Scenes
{
	public const string Menu = "SceneMenu";
	/// <summary>
	/// Taken from the game's ScenesController, so the name registered here is the same constant the
	/// game uses.
	/// </summary>
	public const string Loading = ScenesController.loadingScene;
	public const string Gameplay = "SceneGameplay";

	// Roots made by the builders (inactive ones included), so Find can reach inactive objects.
	static readonly List<GameObject> roots = new List<GameObject>();
	// Objects that start inactive; their children follow them once the builder is done.
	static readonly List<GameObject> inactive = new List<GameObject>();
	/// <summary>
	/// Index of the next MJUIButton in the scene being built; Btn turns it into a grid spot and
	/// Build resets it to zero.
	/// </summary>
	static int buttonCount;

	public static void RegisterAll()
	{
		// Each builder runs inside Build, so every build of a scene gets the button count reset
		// and its inactive objects switched off afterwards.
		EngineHost.RegisterScene(Menu, () => Build(BuildMenu));
		EngineHost.RegisterScene(Loading, () => Build(BuildLoading));
		EngineHost.RegisterScene(Gameplay, () => Build(BuildGameplay));
		// Resources are registered once for all scenes, not per build.
		RegisterResources();
	}

	#region building helpers
	static void Build(Action builder)
	{
		buttonCount = 0;
		builder();
		// Deactivation waits until the builder is done, so objects added under an inactive object
		// later in the builder still end up inactive with it, as the tutorial's TxtMouse and its
		// text do.
		foreach (GameObject go in inactive) go.SetActiveRecursively(false);
		// Cleared so the next build does not touch this scene's objects.
		inactive.Clear();
	}

	static GameObject GameObjectOf(UnityEngine.Object o)
	{
		// A component stands for its game object; anything that is neither gives null.
		return o is Component c ? c.gameObject : o as GameObject;
	}

	/// <summary>
	/// Only parentless objects go into roots; a child is reached through its root. x and y are
	/// local to the parent, and z is always 0.
	/// </summary>
	public static GameObject Go(string name, UnityEngine.Object parent = null, float x = 0, float y = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (!active) inactive.Add(go);
		if (parent != null) go.transform.parent = GameObjectOf(parent).transform;
		else roots.Add(go);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static T Add<T>(string name, UnityEngine.Object parent = null, bool active = true) where T : Component
	{
		// The new object sits at the parent's origin; the component is returned, and callers pass
		// it on as a parent because Go accepts components.
		return Go(name, parent, 0, 0, active).AddComponent<T>();
	}

	// A prefab: a resource, kept out of the running scene; Instantiate makes the live copies.
	static GameObject Prefab(string name, string path = null)
	{
		GameObject go = new GameObject(name);
		// Without a path the resource is stored under Prefabs/<name>, so Prefab("Bubble")
		// registers "Prefabs/Bubble". The object gets no parent and is not added to roots.
		EngineHost.RegisterResource(path ?? "Prefabs/" + name, go);
		return go;
	}

	// An MJUIButton: a collider on the "Interface" layer at a spot of its own on the screen.
	static T Btn<T>(string name, UnityEngine.Object parent) where T : MJUIButton
	{
		// Buttons fill a grid of 8 columns 100 apart (x from -350 to 350) and 9 rows 50 apart (y
		// from 200 down to -200), local to the parent. The ninth button, i = 8, goes to (-350,
		// 150); from i = 72 the spots start over at (-350, 200).
		int i = buttonCount++;
		GameObject go = Go(name, parent, -350 + 100 * (i % 8), 200 - 50 * (i / 8 % 9));
		go.layer = LayerMask.NameToLayer("Interface");
		// At 90 by 36 the box stays inside its 100 by 50 grid cell, so neighbouring buttons under
		// parents at the same spot do not overlap.
		go.AddComponent<BoxCollider>().size = new Vector3(90, 36, 10);
		return go.AddComponent<T>();
	}

	static MJUIButton Btn(string name, UnityEngine.Object parent)
	{
		return Btn<MJUIButton>(name, parent);
	}

	// An NGUI button: a collider and a UIButtonMessage calling target's method on click.
	static GameObject NBtn(string name, UnityEngine.Object parent, Component target, string function)
	{
		// The collider gives the click something to hit; the message names the method by string,
		// which is not checked while building.
		GameObject go = Go(name, parent);
		go.AddComponent<BoxCollider>();
		UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
		msg.target = target.gameObject;
		msg.functionName = function;
		return go;
	}

	static UIImageButton IBtn(string name, UnityEngine.Object parent, Component target, string function)
	{
		return NBtn(name, parent, target, function).AddComponent<UIImageButton>();
	}

	static UILabel Label(string name, UnityEngine.Object parent, string text = "")
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	static UIInput Field(string name, UnityEngine.Object parent, string text = "")
	{
		GameObject go = Go(name, parent);
		// The collider lets NGUI clicks reach the field; Play.Type sets the text directly instead.
		go.AddComponent<BoxCollider>();
		UIInput input = go.AddComponent<UIInput>();
		input.text = text;
		return input;
	}

	static exSpriteFont Font(string name, UnityEngine.Object parent, string text = "")
	{
		exSpriteFont font = Add<exSpriteFont>(name, parent);
		font.text = text;
		return font;
	}

	static Camera Cam(string name, GameObject parent = null)
	{
		Camera cam = Add<Camera>(name, parent);
		// The camera sits at z -500, and an orthographic size of half the screen height gives one
		// world unit per pixel: at 720 pixels high the size is 360. Screen.height is read when the
		// scene is built, so a later set screen only changes scenes built afterwards.
		cam.transform.position = new Vector3(0, 0, -500);
		cam.orthographic = true;
		cam.orthographicSize = Screen.height / 2f;
		return cam;
	}

	// The overlay (TweenColor) and content (TweenTransform + TweenColor) of the pop-up panels.
	static GameObject Overlay(Component panel, out TweenTransform contentTween, out TweenColor contentTween2, out TweenColor overlayTween)
	{
		// The out parameters write straight into the panel's own fields, such as buy.contentTween;
		// Content hangs under the overlay, and the caller fills it with the panel's items.
		overlayTween = Add<UISprite>("Overlay", panel).gameObject.AddComponent<TweenColor>();
		GameObject content = Go("Content", overlayTween);
		contentTween = content.AddComponent<TweenTransform>();
		contentTween2 = content.AddComponent<TweenColor>();
		return content;
	}
	#endregion

	#region SceneMenu
	static void BuildMenu()
	{
		// Play.Press looks this camera up by the name InterfaceCamera to turn MJUIButton positions
		// into screen points, which is why every scene builds one under that name.
		Camera cam = Cam("InterfaceCamera");

		MainMenuController menu = Add<MainMenuController>("MenuController");
		menu.interfaceCamera = cam;
		menu.goOpcoesBG = Add<exSprite>("OpcoesBG").gameObject;
		Add<UISprite>("Shadow").gameObject.AddComponent<ScaleShadow>();
		// The controller gets the registered bubble prefab, not a live bubble.
		Add<BubblesController>("Bubbles").bubblePrefab = BubblePrefab();

		// One panel is built and handed to both the home screen and the multiplayer selection
		// below.
		EvleVioPanel evleVio = BuildEvleVioPanel();

		HomeController home = menu.homeController = Add<HomeController>("Home");
		home.btnJogar = Btn("BtnJogar", home);
		home.btnRegras = Btn("BtnRegras", home);
		home.togFX = Btn<MJUIToggleButton>("TogFX", home);
		home.togMusic = Btn<MJUIToggleButton>("TogMusic", home);
		home.btnDesbloquear = Btn("BtnDesbloquear", home);
		home.evleVioPanel = evleVio;

		MultiplayerSelectController select = menu.multiplayerSelectController = Add<MultiplayerSelectController>("MultiplayerSelect");
		select.btnOnline = Btn("BtnOnline", select);
		select.btnOffline = Btn("BtnOffline", select);
		select.btnVoltar = Btn("BtnVoltar", select);
		select.evleVio = evleVio;

		ModoDeJogoController modo = menu.modoDeJogoController = Add<ModoDeJogoController>("ModoDeJogo");
		modo.btnClassicoSingleplayer = Btn("BtnClassicoSingleplayer", modo);
		modo.btnClassicoMultiplayerOffline = Btn("BtnClassicoMultiplayerOffline", modo);
		modo.btnRapidoSingleplayer = Btn("BtnRapidoSingleplayer", modo);
		modo.btnRapidoMultiplayerOffline = Btn("BtnRapidoMultiplayerOffline", modo);
		modo.btnVoltar = Btn("BtnVoltar", modo);

		NumeroDeJogadoresController numero = menu.numeroDeJogadoresController = Add<NumeroDeJogadoresController>("NumeroDeJogadores");
		numero.btnJogar = Btn("BtnJogar", numero);
		numero.btnVoltar = Btn("BtnVoltar", numero);
		numero.btnTotalPlayers = Add<MJUIRadioGroup>("TotalPlayers", numero);
		// Three toggles, Jogadores2, Jogadores3 and Jogadores4, are children of the radio group.
		for (int i = 0; i < 3; i++) Btn<MJUIToggleButton>("Jogadores" + (i + 2), numero.btnTotalPlayers);
		numero.jogadoresFont = Font("JogadoresFont", numero);

		// With no parent, the rules panel is a root of the menu scene; MenuRegras is added to the
		// same object.
		menu.regrasController = BuildRegras(null);
		menu.regrasController.gameObject.AddComponent<MenuRegras>();

		// The online lobby lives in the menu scene, built after the menu pieces.
		BuildLobby();
	}

	static RegrasController BuildRegras(GameObject parent)
	{
		RegrasController regras = Add<RegrasController>("Regras", parent);
		regras.btnVoltar = Btn("BtnVoltar", regras);
		// A null parent makes the rules panel a root; the three pages Pagina1 to Pagina3 are plain
		// sprites under it.
		for (int i = 0; i < 3; i++) Add<exSprite>("Pagina" + (i + 1), regras);
		return regras;
	}

	static GameObject BubblePrefab()
	{
		GameObject bubble = Prefab("Bubble");
		bubble.AddComponent<exSprite>();
		bubble.AddComponent<Bubble>();
		return bubble;
	}

	static EvleVioPanel BuildEvleVioPanel()
	{
		EvleVioManager manager = Add<EvleVioManager>("EvleVioManager");
		// The manager is a root of its own; the panel keeps a reference to it and a Lumos prefab
		// registered as a resource, not a live copy.
		manager.gameID = BillingItem.PULAMACACO;

		EvleVioPanel p = Add<EvleVioPanel>("EvleVioPanel");
		p.evleVioManager = manager;
		p.prefabLumos = Prefab("LumosPrefab").AddComponent<Lumos>();

		// Both UI roots use a manual height of 720. Each gets its own camera as a child, and the
		// panels hang under those cameras: the welcome panel under TweenTo, the rest under the
		// store camera.
		p.rootCenter = Add<UIRoot>("RootCenter", p);
		p.rootCenter.manualHeight = 720;
		p.evleVioCamera = Cam("EvleVioCamera", p.rootCenter.gameObject);
		p.evleVioContainer = Go("EvleVioContainer", p.evleVioCamera);
		p.tweenTo = Go("TweenTo", p.evleVioContainer).transform;

		p.rootBilling = Add<UIRoot>("RootBilling", p);
		p.rootBilling.manualHeight = 720;
		p.torrabexStoreCamera = Cam("TorrabexStoreCamera", p.rootBilling.gameObject);
		GameObject store = p.torrabexStoreCamera.gameObject;
		p.torrabexStoreContainer = Go("TorrabexStore", store);
		p.tweenPanelsAnchor = Go("TweenPanelsAnchor", store);
		Add<UISprite>("Frame", p.tweenPanelsAnchor);

		// Welcome (log in)
		WelcomePanel welcome = p.welcomePanel = Add<WelcomePanel>("Welcome", p.tweenTo, false);
		welcome.evleVioPanel = p;
		welcome.contents = Go("Contents", welcome).transform;
		welcome.fntEmail = Field("Email", welcome.contents);
		welcome.fntPass = Field("Pass", welcome.contents);
		Label("Title", welcome.contents, "Entre com sua conta");
		// Each NBtn names the WelcomePanel method its click calls; the names must match the
		// methods exactly, casing included.
		NBtn("BtnLogin", welcome.contents, welcome, "HandleBtnLoginhandleOnRelease");
		NBtn("BtnRegister", welcome.contents, welcome, "HandleBtnRegisterhandleOnRelease");
		NBtn("BtnEsqueceuSenha", welcome.contents, welcome, "HandleBtnEsqueceuSenhahandleOnRelease");
		NBtn("BtnClose", welcome.contents, welcome, "HandleBtnClosehandleOnRelease");

		// Register: terms first, then the form
		RegisterPanel reg = p.registerPanel = Add<RegisterPanel>("Register", store, false);
		reg.evleVioPanel = p;
		reg.strCampoNome = "Nome";
		reg.strCampoEmail = "E-mail";
		reg.strNickName = "Nickname";
		reg.strCampoSenha = "Senha";
		reg.strCampoConfSenha = "Confirmar senha";
		reg.goBG = Add<UISprite>("BG", reg).gameObject;
		reg.goRegulamento = Go("StateRegulamento", reg);
		reg.startState = reg.goRegulamento;
		Label("Regulamento", reg.goRegulamento, "Regulamento");
		reg.btnAceito = IBtn("BtnAceito", reg.goRegulamento, reg, "HandleBtnAceitohandleOnRelease");
		reg.btnVoltarRegulamento = IBtn("BtnVoltarRegulamento", reg.goRegulamento, reg, "HandleBtnVoltarRegulamentohandleOnRelease");
		NBtn("BtnPoliticas", reg.goRegulamento, reg, "OnPoliticasClick");
		reg.goCadastro = Go("StateCadastro", reg);
		reg.fntCampoNome = Field("Nome", reg.goCadastro);
		reg.fntCampoEmail = Field("Email", reg.goCadastro);
		reg.fntNickName = Field("Nickname", reg.goCadastro);
		reg.fntCampoSenha = Field("Senha", reg.goCadastro);
		reg.fntCampoConfSenha = Field("ConfSenha", reg.goCadastro);
		// The newsletter checkbox gets its own collider, sprite and animation on the same object;
		// the account panel's checkbox below only gets a collider.
		reg.btnNewsletter = Add<UICheckbox>("Newsletter", reg.goCadastro);
		reg.btnNewsletter.gameObject.AddComponent<BoxCollider>();
		reg.btnNewsletter.gameObject.AddComponent<UISprite>();
		reg.btnNewsletter.gameObject.AddComponent<UICheckboxAnimation>();
		reg.btnCriar = IBtn("BtnCriar", reg.goCadastro, reg, "HandleBtnCriarhandleOnRelease");
		reg.btnVoltarCadastro = IBtn("BtnVoltarCadastro", reg.goCadastro, reg, "HandleBtnVoltarCadastrohandleOnRelease");

		// Store: the menu bar and the icon strip of the games
		ShoppingPanel shop = p.shoppingPanel = Add<ShoppingPanel>("Shopping", p.torrabexStoreContainer, false);
		ShoppingMenuPanel bar = shop.menuPanel = Add<ShoppingMenuPanel>("ShoppingMenu", shop);
		bar.estralaCenterPanel = p;
		bar.goBG = Add<UISprite>("BG", bar).gameObject;
		bar.goMoney = Go("Money", bar);
		bar.fntCoins = Label("Coins", bar.goMoney);
		bar.btnCoins = IBtn("BtnCoins", bar, bar, "HandleBtnCoinshandleOnRelease");
		bar.btnAccount = IBtn("BtnAccount", bar, bar, "HandleBtnAccounthandleOnRelease");
		bar.btnSignUp = IBtn("BtnSignUp", bar, bar, "HandleBtnSignUpHandleOnRelease");
		bar.btnLogin = IBtn("BtnLogin", bar, bar, "HandleBtnLoginhandleOnRelease");
		shop.goUIItems = Go("UIItems", shop);
		StoreItemsContainer items = Add<StoreItemsContainer>("StoreItems", shop.goUIItems);
		items.uiRoot = p.rootBilling;
		items.panel = items.gameObject.AddComponent<UIPanel>();
		items.colider = items.gameObject.AddComponent<BoxCollider>();
		items.content = Go("Content", items);
		items.grid = items.content.AddComponent<UIGrid>();
		items.gamesIcons = new GameIconBox[4];
		string[] games = { "PulaMacaco", "BancoImobiliario", "Cilada", "Autorama" };
		// Four icons, one per entry in games; the cast ties array position to the enum value, so
		// IconPulaMacaco gets (BillingItem)0 and IconAutorama (BillingItem)3. Each has its own
		// play and download buttons, which call back into the icon.
		for (int i = 0; i < 4; i++)
		{
			GameIconBox icon = items.gamesIcons[i] = Add<GameIconBox>("Icon" + games[i], items.content);
			icon.billingItem = (BillingItem)i;
			icon.btnPlay = IBtn("BtnPlay", icon, icon, "HandleBtnPlayhandleOnRelease");
			icon.btnDownload = IBtn("BtnDownload", icon, icon, "HandleBtnDownloadhandleOnRelease");
		}
		// The shop's icon fields point at the same four objects by index, in the order of games.
		shop.iconPulaMacaco = items.gamesIcons[0];
		shop.iconBancoImobiliario = items.gamesIcons[1];
		shop.iconCilada = items.gamesIcons[2];
		shop.iconAutorama = items.gamesIcons[3];

		// Account
		EditAccountPanel edit = p.editAccountPanel = Add<EditAccountPanel>("EditAccount", store, false);
		edit.evleVioPanel = p;
		edit.strCampoNome = "Nome";
		edit.strCampoEmail = "E-mail";
		edit.strNickName = "Nickname";
		edit.strCampoSenha = "Senha atual";
		edit.strCampoConfSenha = "Nova senha";
		edit.uiElements = Go("UIElements", edit);
		edit.fntCampoNome = Field("Nome", edit.uiElements);
		edit.fntCampoEmail = Field("Email", edit.uiElements);
		edit.fntNickName = Field("Nickname", edit.uiElements);
		// The two password fields start with their placeholder strings as text.
		edit.fntCampoSenha = Field("Senha", edit.uiElements, edit.strCampoSenha);
		edit.fntCampoConfSenha = Field("NovaSenha", edit.uiElements, edit.strCampoConfSenha);
		// The account panel shares the welcome panel's email and password fields; these are the
		// same objects, not copies.
		edit.fntLoginEmail = welcome.fntEmail;
		edit.fntLoginSenha = welcome.fntPass;
		edit.btnNewsletter = Add<UICheckbox>("Newsletter", edit.uiElements);
		edit.btnNewsletter.gameObject.AddComponent<BoxCollider>();
		edit.btnSalvar = IBtn("BtnSalvar", edit.uiElements, edit, "HandleBtnSalvarhandleOnRelease");
		edit.btnLogout = IBtn("BtnLogout", edit.uiElements, edit, "HandleBtnLogouthandleOnRelease");
		edit.btnVoltarCadastro = IBtn("BtnVoltar", edit.uiElements, edit, "HandleBtnVoltarCadastrohandleOnRelease");

		// Coins
		BuyCoinsPanel coins = p.buyCoinsPanel = Add<BuyCoinsPanel>("BuyCoins", store, false);
		coins.evleVioPanel = p;
		coins.shoppingMenuPanel = bar;
		coins.txtPrice1 = Label("Price10", coins, "10 torrabexs");
		coins.txtPrice2 = Label("Price50", coins, "50 torrabexs");
		coins.txtPrice3 = Label("Price100", coins, "100 torrabexs");
		NBtn("Btn10Coins", coins, coins, "HandleBtn10CoinshandleOnRelease");
		NBtn("Btn50Coins", coins, coins, "HandleBtn50CoinshandleOnRelease");
		NBtn("Btn100Coins", coins, coins, "HandleBtn100CoinshandleOnRelease");
		NBtn("BtnVoltar", coins, coins, "HandleBtnVoltarhandleOnRelease");

		// Session found for this device
		LoginByIMEIPanel imei = p.loginByIMEIPanel = Add<LoginByIMEIPanel>("LoginByIMEI", store, false);
		imei.evleVioPanel = p;
		imei.txtName = Label("Name", imei);
		imei.txtMoney = Label("Money", imei);
		// Both buttons also carry a UIButtonActivate aimed at the panel itself; with state set to
		// false once both exist, a click switches the panel off as well as calling its handler.
		NBtn("BtnEnter", imei, imei, "HandleEnterClick").AddComponent<UIButtonActivate>().target = imei.gameObject;
		NBtn("BtnSwitchAccount", imei, imei, "HandleSwitchAccount").AddComponent<UIButtonActivate>().target = imei.gameObject;
		foreach (UIButtonActivate a in imei.GetComponentsInChildren<UIButtonActivate>()) a.state = false;

		// Buy this game with coins
		BuyGamePanel buy = p.buyGamesPanel = Add<BuyGamePanel>("BuyGame", store, false);
		// Content receives the purchase items; the tween fields of BuyGamePanel are filled through
		// the out parameters.
		GameObject content = Overlay(buy, out buy.contentTween, out buy.contentTween2, out buy.overlayTween);
		buy.evleVioPanel = p;
		buy.uiItens = Go("UIItens", content);
		buy.fntName = Label("Name", buy.uiItens);
		buy.fntPrice = Label("Price", buy.uiItens);
		buy.fntPanelBillingBalance = Label("Balance", buy.uiItens);
		buy.gameInfoItens = new GameObject[4];
		// One info label per game, in the same order as the icons, each showing the game's name.
		for (int i = 0; i < 4; i++) buy.gameInfoItens[i] = Label("Info" + games[i], buy.uiItens, games[i]).gameObject;
		NBtn("BtnConfirmar", buy.uiItens, buy, "HandleBtnConfirmarOnRelease");
		NBtn("BtnCancelar", buy.uiItens, buy, "HandleBtnCancelarOnRelease");
		// The purchase panel reuses the shop's icon objects rather than building its own.
		buy.iconPulaMacaco = shop.iconPulaMacaco;
		buy.iconBanco = shop.iconBancoImobiliario;
		buy.iconCilada = shop.iconCilada;
		buy.iconAutorama = shop.iconAutorama;

		// Waiting overlay
		LockPanel lockPanel = p.lockPanel = Add<LockPanel>("Lock", store, false);
		content = Overlay(lockPanel, out lockPanel.contentTween, out lockPanel.contentTween2, out lockPanel.overlayTween);
		lockPanel.fntMessage = Label("Message", content);

		// Messages
		InformativePanel info = p.informativePanel = Add<InformativePanel>("Informative", store, false);
		// The informative panel keeps its two buttons as game objects; confirm and cancel call the
		// same handler names as the purchase panel's buttons.
		content = Overlay(info, out info.contentTween, out info.contentTween2, out info.overlayTween);
		info.background = Add<UISprite>("Background", content).gameObject;
		info.labelTitle = Label("Title", content);
		info.labelDescription = Label("Description", content);
		info.btnConfirm = NBtn("BtnConfirm", content, info, "HandleBtnConfirmarOnRelease");
		info.btnClose = NBtn("BtnClose", content, info, "HandleBtnCancelarOnRelease");
		return p;
	}

	static readonly string[] anchors = { "Center", "Left", "Right", "Top", "TopLeft", "TopRight", "Bottom", "BottomLeft", "BottomRight" };

	static T LobbyScreen<T>(string name, LobbyController lobby) where T : LobbyMenuBase
	{
		T screen = Add<T>(name, lobby);
		// Every lobby screen gets nine empty children, Anchor-Center to Anchor-BottomRight, made
		// before any content so Anchor can find them.
		foreach (string a in anchors) Go("Anchor-" + a, screen);
		return screen;
	}

	static GameObject Anchor(Component screen, string name)
	{
		// The name must be one of anchors; Transform.Find searches direct children only.
		return screen.transform.Find("Anchor-" + name).gameObject;
	}

	static void BuildLobby()
	{
		// The multiplayer client is a root of the menu scene, next to the lobby.
		Add<MultiplayerClient>("MultiplayerClient");

		LobbyController lobby = Add<LobbyController>("Lobby");
		Add<UIRoot>("LobbyRoot", lobby);
		LobbyVersion version = Add<LobbyVersion>("LobbyVersion", lobby);
		// The version label sits on the LobbyVersion object itself.
		version.label = version.gameObject.AddComponent<UILabel>();

		LobbyHomeController home = lobby.homeController = LobbyScreen<LobbyHomeController>("LobbyHome", lobby);
		Label("Titulo", Anchor(home, "Top").transform, "Jogar online");
		NBtn("BtnFindGame", Anchor(home, "Center").transform, home, "HandleFindGameButton");
		NBtn("BtnCreateGame", Anchor(home, "Center").transform, home, "HandleCreateGameButton");
		NBtn("BtnFechar", Anchor(home, "TopRight").transform, home, "HandleFecharButton");

		LobbyFindGameController find = lobby.findGameController = LobbyScreen<LobbyFindGameController>("LobbyFindGame", lobby);
		Label("Titulo", Anchor(find, "Top").transform, "Encontrar jogo");
		find.roomsHolder = Go("Rooms", Anchor(find, "Center")).transform;
		NBtn("BtnEntrar", Anchor(find, "BottomRight").transform, find, "HandleEntrarButton");
		NBtn("BtnVoltar", Anchor(find, "BottomLeft").transform, find, "HandleVoltarButton");

		LobbyGameRoomController room = lobby.gameRoomController = LobbyScreen<LobbyGameRoomController>("LobbyGameRoom", lobby);
		// Starts as an empty list; no player rows exist at build time.
		room.arrPlayers = new List<LobbyPlayer>();
		room.fntRoomName = Label("RoomName", Anchor(room, "Top").transform);
		room.fntPlayerName = Label("PlayerName", Anchor(room, "TopLeft").transform);
		room.fntPlayerAmount = Label("PlayerAmount", Anchor(room, "TopRight").transform);
		room.playersHolder = Go("Players", Anchor(room, "Center")).transform;
		room.fntMinPlayers = Label("MinPlayers", Anchor(room, "Bottom").transform, "Mínimo de 2 jogadores");
		room.btnStartGame = NBtn("BtnStartGame", Anchor(room, "BottomRight").transform, room, "HandleStartGameButton");
		NBtn("BtnVoltar", Anchor(room, "BottomLeft").transform, room, "HandleVoltarButton");

		LobbyMessageController message = lobby.messageController = LobbyScreen<LobbyMessageController>("LobbyMessage", lobby);
		message.fntText = Label("Text", Anchor(message, "Center").transform);

		// The player row is a prefab: a LobbyPlayer with a name label, an icon and a kick button
		// that calls back into the row.
		GameObject row = lobby.prefabPlayerInLobby = Prefab("PlayerInLobby");
		LobbyPlayer player = row.AddComponent<LobbyPlayer>();
		player.fntName = Label("Name", player);
		player.sprIcon = Add<UISprite>("Icon", player);
		player.btnKickar = NBtn("BtnKickar", player, player, "HandleKickButton");

		row = lobby.prefabGameRoomItem = Prefab("GameRoomItem");
		row.AddComponent<BoxCollider>();
		LobbyGameRoomItem item = row.AddComponent<LobbyGameRoomItem>();
		// The whole room row is the button: its collider and UIButtonMessage sit on the row, and
		// the message targets the row itself, which carries LobbyGameRoomItem.
		UIButtonMessage select = row.AddComponent<UIButtonMessage>();
		select.target = row;
		select.functionName = "HandleSelectButton";
		item.fntName = Label("Name", item);
		item.fntPlayersNumber = Label("Players", item);
		item.sprBG = Add<UISprite>("Selected", item);
	}
	#endregion

	#region SceneLoading
	static void BuildLoading()
	{
		// The loading scene needs only an interface camera, the loading light and the
		// Carregando... text.
		Cam("InterfaceCamera");
		LoadingScreenController loading = Add<LoadingScreenController>("LoadingScreen");
		loading.loadingLight = Add<exSprite>("LoadingLight", loading);
		Font("Carregando", loading, "Carregando...");
	}
	#endregion

	#region SceneGameplay
	static void BuildGameplay()
	{
		Camera main = Add<Camera>("Main Camera");
		// Tagged MainCamera so Unity's Camera.main returns it; at (0, 5, -30) it stands farther
		// out along -z than launcher 0 at (0, 0, -12).
		main.gameObject.tag = "MainCamera";
		main.transform.position = new Vector3(0, 5, -30);
		Camera cam = Cam("InterfaceCamera");
		// The monkey prefab resource is registered before the launchers exist.
		MonkeyPrefab();

		// The tree: the trunk and the branches that the monkeys grab
		TreeBridge tree = Add<TreeBridge>("Arvore");
		// The trunk is a 2 by 20 by 2 box. The four branches climb 3 apart and turn 90 degrees
		// each: branch 0 at height 4 with no turn, branch 3 at height 13 turned 270 degrees. They
		// go into arrColliders in that order; the trunk is not in it.
		Add<BoxCollider>("Tronco", tree).size = new Vector3(2, 20, 2);
		for (int i = 0; i < 4; i++)
		{
			BoxCollider galho = Add<BoxCollider>("Galho", tree);
			galho.transform.localPosition = new Vector3(0, 4 + 3 * i, 0);
			galho.transform.localRotation = Quaternion.Euler(0, 90 * i, 0);
			tree.arrColliders.Add(galho);
		}

		GameController game = Add<GameController>("GameController");
		game.treeBridge = tree;
		for (int i = 0; i < 4; i++)
		{
			// Launcher i stands 12 units from the tree, turned 90·i degrees about y: (0, 0, -12)
			// for 0, (-12, 0, 0) for 1, (0, 0, 12) for 2, (12, 0, 0) for 3. The index is the
			// player number that Play.ColliderOf uses for "monkey<p>". A kinematic rigidbody keeps
			// physics from moving it.
			Launcher launcher = game.arrLauncher[i] = Add<Launcher>("Launcher" + i);
			launcher.transform.position = Quaternion.Euler(0, 90 * i, 0) * new Vector3(0, 0, -12);
			launcher.transform.rotation = Quaternion.Euler(0, 90 * i, 0);
			launcher.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		}

		MultiplayerDividersController dividers = Add<MultiplayerDividersController>("Dividers");
		dividers.divTwoPlayers = Add<exSprite>("DivTwoPlayers", dividers).gameObject;
		dividers.divThreePlayers = Add<exSprite>("DivThreePlayers", dividers).gameObject;
		dividers.divFourPlayers = Add<exSprite>("DivFourPlayers", dividers).gameObject;
		dividers.p1Camera = main;
		dividers.p2Camera = cam;

		// The interface
		InGameInterfaceController ui = Add<InGameInterfaceController>("InterfaceController");
		ui.interfaceCamera = cam;
		ui.goBG = Add<exSprite>("BG", ui).gameObject;

		PlacarController placar = ui.placarController = Add<PlacarController>("Placar", ui);
		// Four score fonts fill arrPlacar slots 0 to 3, each starting with the text 0.
		for (int i = 0; i < 4; i++) placar.arrPlacar[i] = Font("Placar" + i, placar, "0");

		BarraEnergiaController barras = ui.barraenergiaController = Add<BarraEnergiaController>("BarraEnergia", ui);
		for (int i = 0; i < 4; i++)
		{
			// Each energy bar snaps to its anchor through the interface camera and holds a
			// background and a gauge sprite, named sprBG and gauge.
			GameObject barra = barras.arrBarraEnergia[i] = Go("Barra" + i, barras);
			barra.AddComponent<MJUISnapToAnchor2>().uiCamera = cam;
			Add<exSprite>("sprBG", barra);
			Add<exSprite>("gauge", barra);
		}

		FeedbackContainer feedback = ui.feedbackContainer = Add<FeedbackContainer>("Feedback", ui);
		for (int i = 0; i < 4; i++)
		{
			// Each feedback gets a background sprite 100 high and a text font; FeedbackController
			// is left out of the menu-piece checks in Shown and IsPanel.
			FeedbackController f = feedback.arrFeedback[i] = Add<FeedbackController>("Feedback" + i, feedback);
			exSprite bg = Add<exSprite>("sprBG", f);
			bg.height = 100;
			f.sprFeedbackFont = Font("Texto", f);
		}

		PauseController pause = ui.pauseController = Add<PauseController>("Pause", ui);
		// BtnPause and PauseBG hang off the interface controller, outside the Pause subtree, while
		// the other pause buttons are Pause's children.
		pause.btnPause = Btn("BtnPause", ui);
		pause.pauseIcon = Add<exSprite>("PauseIcon", pause.btnPause).gameObject;
		pause.resumeIcon = Add<exSprite>("ResumeIcon", pause.btnPause).gameObject;
		pause.goBG = Add<exSprite>("PauseBG", ui).gameObject;
		Font("Titulo", pause, "PAUSE");
		pause.btnContinuar = Btn("BtnContinuar", pause);
		pause.btnRegras = Btn("BtnRegras", pause);
		pause.btnMenu = Btn("BtnMenu", pause);
		pause.btnSFX = Btn<MJUIToggleButton>("BtnSFX", pause);
		pause.btnMusic = Btn<MJUIToggleButton>("BtnMusic", pause);

		OnlinePauseController online = ui.onlinePauseController = Add<OnlinePauseController>("OnlinePause", ui);
		online.goBG = Add<exSprite>("OnlinePauseBG", ui).gameObject;
		// MJUIButton2 has to derive from MJUIButton to pass Btn's constraint, so it also gets a
		// grid spot, the Interface layer and a collider.
		online.btnMenu = Btn<MJUIButton2>("BtnMenu", online);

		// The same rules builder as in the menu, here under the interface controller and with
		// InGameRegras instead of MenuRegras.
		ui.regrasController = BuildRegras(ui.gameObject);
		ui.regrasController.gameObject.AddComponent<InGameRegras>();

		ScoreScreenController score = ui.scorescreenController = Add<ScoreScreenController>("ScoreScreen", ui);
		score.goBG = Add<exSprite>("BG", score).gameObject;
		score.label1 = Font("Label1", score);
		score.label2 = Font("Label2", score);
		score.btnJogar = Btn("BtnJogar", score);
		score.btnSair = Btn("BtnSair", score);
		// The win/lose monkey is an Animation object with a skinned mesh child; the score screen
		// gets its own four materials, separate objects from the monkey prefab's though named
		// alike.
		score.macacoWinLose = Add<Animation>("MacacoWinLose", score);
		score.macacoWinLoseMeshRenderer = Add<SkinnedMeshRenderer>("Mesh", score.macacoWinLose);
		score.monkeyTextures = Materials();
		score.goLatinha = Add<exSprite>("Latinha", score).gameObject;
		score.goCooler = Add<exSprite>("Cooler", score).gameObject;

		WaitingScreen waiting = ui.waitingScreen = Add<WaitingScreen>("WaitingScreen", ui);
		Font("Texto", waiting, "Aguardando jogadores...");
		DisconnectScreen disc = ui.discScreen = Add<DisconnectScreen>("DisconnectScreen", ui);
		Font("Texto", disc, "Um jogador saiu do jogo");

		TutorialController tutorial = Add<TutorialController>("Tutorial", ui);
		tutorial.btnFechar = Btn("BtnFechar", tutorial);
		tutorial.sprTouch = Add<exSprite>("SprTouch", tutorial).gameObject;
		tutorial.txtTouch = Font("TxtTouch", tutorial, "Toque e segure para pular, solte para lançar").gameObject;
		// The mouse sprite and text start inactive while the touch pair stays active; TxtMouse's
		// text font is created after it and is switched off with it when Build finishes.
		tutorial.sprMouse = Add<exSprite>("SprMouse", tutorial, false).gameObject;
		tutorial.txtMouse = Go("TxtMouse", tutorial, 0, 0, false);
		Font("Texto", tutorial.txtMouse, "Clique e segure para pular, solte para lançar");

		PingViewer ping = Add<PingViewer>("PingViewer", ui);
		ping.pingSprite0 = Add<UISprite>("PingVerde", ping);
		ping.pingSprite1 = Add<UISprite>("PingAmarelo", ping);
		ping.pingSprite2 = Add<UISprite>("PingVermelho", ping);
		// Each ping sprite's sprite name is set to its object's name, so Describe prints
		// PingVerde, PingAmarelo or PingVermelho when one is on screen; the true argument includes
		// inactive sprites.
		foreach (UISprite s in ping.GetComponentsInChildren<UISprite>(true)) s.spriteName = s.name;
	}

	static Material[] Materials()
	{
		Material[] m = new Material[4];
		// Each call makes four new materials, Macaco0 to Macaco3.
		for (int i = 0; i < 4; i++) m[i] = new Material { name = "Macaco" + i };
		return m;
	}

	// The monkey that the launchers load: body, pelvis/spine bones (the spine is what the tree
	// trigger sees) and the animations that Monkey plays.
	static void MonkeyPrefab()
	{
		// Registered under PulaMacaco/InGame/MonkeyPrefab instead of the Prefabs/ default.
		GameObject monkey = Prefab("MonkeyPrefab", "PulaMacaco/InGame/MonkeyPrefab");
		monkey.AddComponent<BoxCollider>();
		monkey.AddComponent<Rigidbody>();
		monkey.AddComponent<Animation>();
		Monkey m = monkey.AddComponent<Monkey>();
		m.arrMaterials.AddRange(Materials());
		Add<SkinnedMeshRenderer>("Macaco", monkey);
		// The bones chain MacacoPelvis, MacacoSpine1 and MacacoSpine2, and only the last carries a
		// collider, disabled at first.
		GameObject spine = Go("MacacoSpine2", Go("MacacoSpine1", Go("MacacoPelvis", monkey)));
		m.bcSpine = spine.AddComponent<BoxCollider>();
		m.bcSpine.enabled = false;
	}
	#endregion

	static void RegisterResources()
	{
		// The hit and leaves animations are exSprite prefabs under PulaMacaco/InGame/.
		foreach (string name in new[] { "HitTroncoAnimation", "FolhasAnimation" })
			Prefab(name, "PulaMacaco/InGame/" + name).AddComponent<exSprite>();
		// Blank clips under the names the game plays (MJAudioManager loads them by name).
		List<string> clips = new List<string> { "musica_menu", "musica_pula_macaco_loop30s0" };
		// Two music clips plus crash_fall, boa_jogada and gripe for 0 to 3 make 14 clips, each
		// registered under its bare name with no folder.
		for (int i = 0; i < 4; i++) clips.AddRange(new[] { "crash_fall" + i, "boa_jogada" + i, "gripe" + i });
		foreach (string clip in clips) EngineHost.RegisterResource(clip, new AudioClip { name = clip });
	}

	#region finding and describing
	static IEnumerable<Transform> All()
	{
		// Starts from the builder roots, then from the root of every Transform that
		// FindObjectsOfType returns, which also covers objects the game creates itself. The same
		// root shows up many times, so seen keeps each transform once; children are included even
		// when inactive. Roots that compare equal to null, destroyed along with an earlier scene,
		// are dropped first.
		HashSet<Transform> seen = new HashSet<Transform>();
		List<Transform> start = new List<Transform>();
		roots.RemoveAll(r => r == null);
		foreach (GameObject r in roots) start.Add(r.transform);
		foreach (Transform t in (Transform[])UnityEngine.Object.FindObjectsOfType(typeof(Transform))) start.Add(t.root);
		foreach (Transform r in start)
			foreach (Transform t in r.GetComponentsInChildren<Transform>(true))
				if (seen.Add(t)) yield return t;
	}

	public static string PathOf(Transform t)
	{
		// Joins names from the root down, for example Lobby/LobbyHome/Anchor-Center/BtnFindGame.
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// Finds an object by name, or by names along its path ("Welcome/BtnLogin"): one on screen
	// first, then an active one, then any.
	public static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		GameObject found = null;
		int best = -1;
		foreach (Transform t in All())
		{
			// The last name must match the object; the earlier ones must appear among its
			// ancestors in order but need not be direct parents. Welcome/BtnLogin matches the
			// BtnLogin under Welcome/Contents, while the store bar's BtnLogin has no Welcome above
			// it, so i stays 0 and it is skipped.
			if (t.name != names[names.Length - 1]) continue;
			int i = names.Length - 2;
			for (Transform a = t.parent; a != null && i >= 0; a = a.parent)
				if (a.name == names[i]) i--;
			if (i >= 0) continue;
			// Rank 2 means on screen, 1 active, 0 any; the strict comparison keeps the first
			// object of the best rank in All's order, so objects under builder roots win ties.
			int rank = Shown(t.gameObject) ? 2 : t.gameObject.active ? 1 : 0;
			if (rank > best) { best = rank; found = t.gameObject; }
		}
		// Null when nothing matches; Play.Need turns that into an error.
		return found;
	}

	// True when the object is on screen: active, and no hidden menu piece or screen above it.
	public static bool Shown(GameObject go)
	{
		if (!go.active) return false;
		// Walks from the object itself up to its root. Any MenuPieceController on the way that is
		// not activated hides it, FeedbackController excepted; a score screen moved past the
		// screen's width hides everything under it.
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			MenuPieceController piece = t.GetComponent<MenuPieceController>();
			if (piece != null && !(piece is FeedbackController) && !piece.bActivated) return false;
			if (t.GetComponent<ScoreScreenController>() != null && t.position.x > Screen.width) return false;
		}
		return true;
	}

	// The active panels and screens, then the texts of the labels on screen.
	public static string Describe()
	{
		// Two passes over All: the first lists panels, the second collects shown buttons and
		// texts.
		StringBuilder sb = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		foreach (Transform t in All())
		{
			GameObject go = t.gameObject;
			if (!Shown(go)) continue;
			if (IsPanel(go)) sb.Append("panel ").Append(PathOf(t)).Append('\n');
		}
		List<Transform> buttons = new List<Transform>();
		foreach (Transform t in All())
		{
			GameObject go = t.gameObject;
			if (!Shown(go)) continue;
			if (go.GetComponent<MJUIButton>() != null || go.GetComponent<UIButtonMessage>() != null) buttons.Add(t);
			string text = null;
			UILabel label = go.GetComponent<UILabel>();
			exSpriteFont font = go.GetComponent<exSpriteFont>();
			UIInput input = go.GetComponent<UIInput>();
			// One text per object, taken from the first of input, label and font, then the
			// sprite's name.
			if (input != null) text = input.text;
			else if (label != null) text = label.text;
			else if (font != null) text = font.text;
			else if (go.GetComponent<UISprite>() != null) text = go.GetComponent<UISprite>().spriteName;
			// Newlines become spaces so each entry stays on one line; objects without text print
			// nothing.
			if (!string.IsNullOrEmpty(text)) sb.Append("  ").Append(t.name).Append(": ").Append(text.Replace("\n", " ")).Append('\n');
		}
		MJAudioManager audio = (MJAudioManager)UnityEngine.Object.FindObjectOfType(typeof(MJAudioManager));
		// Music is reported only while the music source is playing.
		if (audio != null && audio.musicSource.isPlaying)
			sb.Append("music: ").Append(audio.musicSource.clip.name).Append(" volume ").Append(audio.musicSource.volume).Append(", effects volume ").Append(audio.fxSource.volume).Append('\n');
		sb.Append("buttons:");
		foreach (Transform b in buttons)
			sb.Append(' ').Append(buttons.FindAll(o => o.name == b.name).Count > 1 ? b.parent.name + "/" + b.name : b.name);
		return sb.Append('\n').ToString();
	}

	static bool IsPanel(GameObject go)
	{
		// The order matters: a FeedbackController never counts, a menu piece counts when
		// activated, the overlay panels count while their overlay object is active, the score
		// screen only at x = 0, and the other listed panel types whenever they are shown, since
		// Describe calls this only for shown objects.
		if (go.GetComponent<FeedbackController>() != null) return false;
		MenuPieceController piece = go.GetComponent<MenuPieceController>();
		if (piece != null) return piece.bActivated;
		if (go.GetComponent<LockPanel>() != null) return go.GetComponent<LockPanel>().overlayTween.gameObject.active;
		if (go.GetComponent<InformativePanel>() != null) return go.GetComponent<InformativePanel>().overlayTween.gameObject.active;
		if (go.GetComponent<BuyGamePanel>() != null) return go.GetComponent<BuyGamePanel>().overlayTween.gameObject.active;
		if (go.GetComponent<ScoreScreenController>() != null) return go.transform.position.x == 0;
		return go.GetComponent<WelcomePanel>() != null || go.GetComponent<RegisterPanel>() != null
			|| go.GetComponent<ShoppingPanel>() != null || go.GetComponent<EditAccountPanel>() != null
			|| go.GetComponent<BuyCoinsPanel>() != null || go.GetComponent<LoginByIMEIPanel>() != null
			|| go.GetComponent<LobbyMenuBase>() != null || go.GetComponent<TutorialController>() != null;
	}
	#endregion
}
