/*
 * Exercises the game's account, purchase and store screens end to end: tests press buttons and
 * type into form fields through Play, then read the scene description and the on-screen message
 * panel. Accounts are created and changed directly on the remote service named by an environment
 * variable, with a per-test suffix in every e-mail and nickname, because that service keeps all
 * accounts for the whole run. Tap waits for each request by polling for the Lock overlay, and
 * Message reads one message and dismisses it. Failing transports come from FakeService, a loopback
 * listener whose answer function replies, hangs up or stays silent, and Printed captures console
 * output, where opened URLs are expected as OpenURL lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using EvleVio;
using MiniJSON;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit creates a fresh instance for every test method, so the id field below, and every address
/// and nickname built from it, is new in each test.
/// </summary>
public class AccountTests : GameTest
{
	// Each button pressed, and time for its request to be answered (the waiting overlay closed).
	static void Tap(params string[] buttons)
	{
		foreach (string button in buttons)
		{
			Play.Press(button);
			Wait(0.6f);
			// After a fixed 0.6 s wait, this polls in 0.1 s steps while the scene description
			// still lists a Lock line and stops after 50 polls, so one press waits at most about
			// 5.6 s; a lock still shown after that is not reported here and only surfaces in the
			// next assertion.
			for (int i = 0; i < 50 && Scenes.Describe().Contains("/Lock\n"); i++) Wait(0.1f);
		}
	}

	static void Fill(string form, params string[] fieldsAndTexts)
	{
		// Arguments come as field, text pairs, e.g. Fill("Welcome", "Email", a, "Pass", b) types a
		// into Welcome/Email and b into Welcome/Pass; an odd count throws on the missing last
		// text.
		for (int i = 0; i < fieldsAndTexts.Length; i += 2) Play.Type(form + "/" + fieldsAndTexts[i], fieldsAndTexts[i + 1]);
	}

	// The message on screen (title and text), dismissed.
	static string Message()
	{
		// Title and description are joined with ": ", the shape of every expected message string
		// in these tests; the path check ties the message to the billing root, and the confirm tap
		// consumes it so the next call reads a new one.
		string m = Play.Need("Informative/Title").GetComponent<UILabel>().text + ": " + Play.Need("Informative/Description").GetComponent<UILabel>().text;
		Assert.Contains("panel EvleVioPanel/RootBilling/TorrabexStoreCamera/Informative", Scenes.Describe());
		Tap("Informative/BtnConfirm");
		return m;
	}

	static void LogIn(string email, string pass)
	{
		Fill("Welcome", "Email", email, "Pass", pass);
		Tap("Welcome/BtnLogin");
	}

	static bool Shown(string name)
	{
		return Scenes.Shown(Play.Need(name));
	}

	// The service lives for the whole run: each test has names of its own.
	readonly string id = Guid.NewGuid().ToString("N")[..6];

	string Mail(string name)
	{
		return name + id + "@t.test";
	}

	static Hashtable Ask(string query)
	{
		using HttpClient http = new HttpClient();
		// The query is appended unescaped after ?request=, which is why names use + for spaces;
		// the call blocks on Result and the answer must be a JSON object whose status and data
		// fields callers index.
		return (Hashtable)Json.Deserialize(http.GetStringAsync(Environment.GetEnvironmentVariable("EVLEVIO_SERVICE_URL") + "?request=" + query).Result);
	}

	// A user registered on the service from a device (this one: a device session), with its session.
	string NewUser(string name, string device = "other", string coins = null)
	{
		// The password is sent as Md5Sum of "segredo1" plus the secret key, which is why tests log
		// in with "segredo1"; the default device "other" leaves this device without a device
		// session, while passing SystemInfo.deviceUniqueIdentifier gives the game one at start.
		string session = (string)((Hashtable)Ask("UserRegister&imei=" + device + "&email=" + Mail(name) + "&nome=Maria+Silva&nick=" + name + id
			+ "&senha=" + EncodingUtils.Md5Sum("segredo1" + GlobalData.SECRET_KEY))["data"])["session"];
		if (coins != null) Ask("BillingBuyCoins&billing_type=" + coins + "&session=" + session);
		return session;
	}

	static string Printed(Action act)
	{
		StringWriter console = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(console);
		// Console.Out is restored in finally, so an assertion failing inside act does not leave
		// later output captured; the captured text is returned only when act completes.
		try { act(); }
		finally { Console.SetOut(stdout); }
		return console.ToString();
	}

	// A service at its own address answering each request line with answer(line): null never answers, "" hangs up.
	static readonly List<TcpClient> held = new List<TcpClient>();
	static string FakeService(Func<string, string> answer)
	{
		// Port 0 lets the system pick a free loopback port, read back below to build the address,
		// so each call gets a service of its own.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		new Thread(() =>
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				// Only the first request line is read, e.g. a GET line carrying
				// ?request=AppGetParameters, which answer functions match with Contains; headers
				// are ignored.
				string body = answer(new StreamReader(client.GetStream()).ReadLine());
				// A null answer parks the client in held, so the connection stays open with no
				// reply and the game's request can only time out.
				if (body == null) { lock (held) held.Add(client); continue; }
				byte[] bytes = Encoding.UTF8.GetBytes(body);
				// An empty answer writes no status line and no bytes before Close, so the client
				// sees a dropped connection; any other answer is sent as a 200 with its UTF-8 byte
				// length.
				if (body != "") client.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nConnection: close\r\nContent-Length: " + bytes.Length + "\r\n\r\n"));
				client.GetStream().Write(bytes);
				client.Close();
			}
		}) { IsBackground = true }.Start();
		return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
	}

	[Fact]
	public void ConnectsAtStartWithGamesListAndNoDeviceSession()
	{
		StartGame();
		Assert.True(EvleVioManager.isReady);
		string s = Scenes.Describe();
		Assert.Contains("/Welcome\n", s);
		Assert.DoesNotContain("Lock", s);
		Tap("Welcome/BtnClose");
		s = Scenes.Describe();
		Assert.Contains("buttons: BtnSignUp BtnLogin IconBancoImobiliario/BtnDownload IconCilada/BtnDownload IconAutorama/BtnDownload", s);
		Assert.Empty(EngineHost.Exceptions);

		// A device answer with no user and no purchases list is no session either.
		Restart(FakeService(line => line.Contains("AppGetParameters") ? Parameters(4) : "{\"status\":200,\"data\":{\"session\":\"s1\"}}"));
		Assert.True(EvleVioManager.isReady);
		Assert.Null(GlobalData.userID);
		Assert.Contains("/Welcome\n", Scenes.Describe());
		Assert.Empty(EngineHost.Exceptions);
	}

	static string Parameters(int lastValidVersion)
	{
		string game = "{\"gid\":1,\"billing_type\":\"PULAMACACO\",\"billing_value\":30,\"img\":\"i\",\"url\":\"http://store.test/new\",\"cmd\":\"c\",\"nome\":\"Jogo 1\"}";
		// The tests expect last_valid_version 4 to pass as current and 5 to make the game report
		// itself out of date; the single menu entry has gid 1 and a price of 30.
		return "{\"status\":200,\"data\":{\"refresh_time_userinfo\":0,\"last_valid_version\":" + lastValidVersion + ",\"menu\":{\"jogo1\":" + game + "}}}";
	}

	[Fact]
	public void OutOfDateVersionSendsThePlayerToTheNewVersion()
	{
		Environment.SetEnvironmentVariable("EVLEVIO_SERVICE_URL", FakeService(line => line.Contains("AppGetParameters")
			? Parameters(5)
			: "{\"status\":223,\"description\":\"\"}"));
		StartGame();
		Assert.StartsWith("Atenção!: Este aplicativo está desatualizado", Message());
		// Pressing login and then confirming is expected to print an OpenURL line with the menu
		// entry's url.
		Assert.Contains("OpenURL: http://store.test/new", Printed(() => Tap("Welcome/BtnLogin", "Informative/BtnConfirm")));
	}

	[Fact]
	public void LogInAnswersEmptyEmailAndWrongPassword()
	{
		NewUser("maria");
		StartGame();
		LogIn("", "segredo1");
		Assert.Equal("Digite seu e-mail: Por favor, forneça seu e-mail.", Message());
		LogIn(Mail("maria"), "errada");
		Assert.Equal("Não foi possível realizar seu login: E-mail ou senha incorretos.", Message());
		// This is the registered address upper-cased, hex suffix letters included, so login
		// succeeds only if e-mail matching ignores case.
		LogIn(Mail("Maria").ToUpper(), "segredo1");
		Assert.Contains("/TorrabexStore/Shopping\n", Scenes.Describe());
		Assert.Contains("Coins: 0", Scenes.Describe());
		Assert.True(Shown("BtnAccount"));
	}

	[Fact]
	public void ForgotPasswordAnswersEachCase()
	{
		NewUser("maria");
		StartGame();
		Tap("Welcome/BtnEsqueceuSenha");
		Assert.Equal("Digite seu e-mail: Por favor, forneça seu e-mail.", Message());
		Fill("Welcome", "Email", Mail("ninguem"));
		Tap("Welcome/BtnEsqueceuSenha");
		Assert.Equal("Não foi possível recuperar a senha: Este e-mail não está cadastrado.", Message());
		Fill("Welcome", "Email", Mail("maria"));
		Tap("Welcome/BtnEsqueceuSenha");
		Assert.StartsWith("Uma nova senha foi enviada para seu e-mail: ", Message());
		LogIn(Mail("maria"), "segredo1");
		Assert.Equal("Não foi possível realizar seu login: E-mail ou senha incorretos.", Message());
	}

	[Fact]
	public void RegisterAnswersEachFieldRule()
	{
		NewUser("tomado");
		StartGame();
		Tap("Welcome/BtnRegister", "BtnAceito");
		string[][] cases =
		{
			new[] { "Nome", "  abcd ", "Preencha seu nome: Seu nome deve conter no mínimo 5 caracteres." },
			new[] { "Nome", "Maria Souza", "Preencha seu e-mail: Informe um e-mail com no mínimo 5 caracteres." },
			new[] { "Email", Mail("tomado"), "Preencha seu nickname: Informe um nickname com no mínimo 5 caracteres." },
			new[] { "Nickname", "maria-s", "Preencha seu nickname: Seu nickname não deve conter caracteres especiais." },
			new[] { "Nickname", "Maria_S", "Preencha sua senha: Informe uma senha com no mínimo 5 caracteres." },
			new[] { "Senha", "segredo1", "Senhas diferentes: As senhas digitadas devem estar iguais." },
			new[] { "ConfSenha", "SEGREDO1", "Senhas diferentes: As senhas digitadas devem estar iguais." },
			new[] { "ConfSenha", "segredo1", "Não foi possível realizar seu cadastro: Tente novamente em alguns instantes." },
			new[] { "Email", Mail("Nova").ToUpper(), "Conta criada com sucesso!: Memorize seus dados e utilize-os sempre que acessar a Torrabex Center. Agora divirta-se!" },
		};
		// Fields are never cleared between rows, so each row adds one field to what earlier rows
		// typed and the expected message is for the first rule still broken; "  abcd " fails the
		// 5-character name minimum although it is 7 characters with its spaces, and the taken
		// e-mail passes the local checks only to be refused in the eighth row.
		foreach (string[] c in cases)
		{
			Fill("Register", c[0], c[1]);
			Tap("BtnCriar");
			Assert.Equal(c[2], Message());
		}
		Assert.Contains("/TorrabexStore/Shopping\n", Scenes.Describe());
		// The service accepts the lower-case address although registration typed it upper-cased,
		// and the nickname typed as "Maria_S" comes back lower-cased.
		Assert.Equal(200, Convert.ToInt32(Ask("UserLogin&email=" + Mail("nova") + "&senha=" + EncodingUtils.Md5Sum("segredo1" + GlobalData.SECRET_KEY))["status"]));
		Assert.Equal("maria_s", GlobalData.userNickName);
	}

	[Fact]
	public void EditAccountAnswersEachFieldRule()
	{
		// Only the first user is tied to this device, so BtnEnter enters its account; the second
		// exists just to own the e-mail the eighth row tries to take.
		NewUser("maria", SystemInfo.deviceUniqueIdentifier);
		NewUser("outra");
		StartGame();
		Tap("BtnEnter", "BtnAccount");
		Assert.Equal("Maria Silva", Play.Need("EditAccount/Nome").GetComponent<UIInput>().text);
		string[][] cases =
		{
			new[] { "Nome", "Ana", "Preencha seu nome: Seu nome deve conter no mínimo 5 caracteres." },
			new[] { "Nome", "Maria Souza", "Nickname", "abc", "Preencha seu nickname: Informe um nickname com no mínimo 5 caracteres." },
			new[] { "Nickname", "ma ria", "Preencha seu nickname: Seu nickname não deve conter caracteres especiais." },
			new[] { "Nickname", "mariasouza", "Email", "m@t", "Preencha seu e-mail: Informe um e-mail com no mínimo 5 caracteres." },
			new[] { "Email", Mail("souza"), "Preencha sua senha atual: Informe sua senha atual, ela deve conter no mínimo 5 caracteres." },
			new[] { "NovaSenha", "novasenha", "Preencha sua senha atual: Informe sua senha atual, ela deve conter no mínimo 5 caracteres." },
			new[] { "Senha", "errada", "Ops, algo não saiu como esperado!: A senha atual não confere." },
			new[] { "Email", Mail("outra"), "Senha", "segredo1", "Ops, algo não saiu como esperado!: Este e-mail já está cadastrado." },
			new[] { "Email", Mail("souza"), "Dados salvos: Seus dados foram atualizados com sucesso." },
		};
		foreach (string[] c in cases)
		{
			// Some answers close the edit panel, so it is reopened whenever its save button is
			// hidden.
			if (!Shown("BtnSalvar")) Tap("BtnAccount");
			// All but the last element are field, text pairs for Fill and the last is the expected
			// message; "novasenha" typed in the sixth row stays filled, so the final save also
			// changes the password, as the service login below shows.
			Fill("EditAccount", c[..^1]);
			Tap("BtnSalvar");
			Assert.Equal(c[^1], Message());
		}
		Assert.Equal(200, Convert.ToInt32(Ask("UserLogin&email=" + Mail("souza") + "&senha=" + EncodingUtils.Md5Sum("novasenha" + GlobalData.SECRET_KEY))["status"]));
		Tap("BtnAccount");
		// An empty new password still saves, and reopening shows the earlier nickname change kept.
		Fill("EditAccount", "NovaSenha", "");
		Tap("BtnSalvar");
		Assert.Equal("Dados salvos: Seus dados foram atualizados com sucesso.", Message());
		Tap("BtnAccount");
		Assert.Equal("mariasouza", Play.Need("EditAccount/Nickname").GetComponent<UIInput>().text);
	}

	[Fact]
	public void LogOutEndsTheSession()
	{
		NewUser("maria");
		StartGame();
		LogIn(Mail("maria"), "segredo1");
		string session = GlobalData.activeSession;
		Tap("BtnAccount", "BtnLogout");
		Assert.True(Shown("ShoppingMenu/BtnLogin"));
		Assert.False(Shown("BtnAccount"));
		Assert.Equal("", Play.Need("Welcome/Email").GetComponent<UIInput>().text ?? "");
		// The old session is checked on the service itself, so the logout must have reached the
		// server.
		Assert.Equal(224, Convert.ToInt32(Ask("UserInfo&session=" + session)["status"]));
	}

	[Fact]
	public void DeviceSessionPanelEntersOrSwitchesAccount()
	{
		NewUser("maria", SystemInfo.deviceUniqueIdentifier, "50_COINS");
		StartGame();
		Assert.Contains("Name: Maria Silva - " + Mail("maria") + "\n  Money: 50\n", Scenes.Describe());
		Tap("BtnEnter");
		Assert.False(Shown("LoginByIMEI"));
		Assert.Contains("Coins: 50", Scenes.Describe());
		// After Restart the device session is offered again; switching account drops the user, and
		// logging in shows the same balance.
		Restart();
		Tap("BtnSwitchAccount");
		Assert.Contains("/Welcome\n", Scenes.Describe());
		Assert.Null(GlobalData.userID);
		LogIn(Mail("maria"), "segredo1");
		Assert.Contains("Coins: 50", Scenes.Describe());
	}

	[Fact]
	public void BuyCoinsOnAndroidNeedsThePurchasePaid()
	{
		NewUser("maria", SystemInfo.deviceUniqueIdentifier);
		StartGame();
		Tap("BtnEnter", "BtnCoins", "Btn10Coins");
		// With the billing stub's paid flag still false the first purchase is refused and the
		// balance stays 0; the flag is set below for the rest of the test.
		Assert.StartsWith("Não foi possível realizar sua compra...: Pagamento não autorizado", Message());
		Assert.Contains("Coins: 0", Scenes.Describe());
		Prime31.GoogleIAB.paid = true;
		Tap("Btn100Coins");
		Assert.Equal("Parabéns!: Sua compra foi realizada com sucesso!\nSeu saldo atual é de 100 torrabexs", Message());
		Assert.Contains("Coins: 100", Scenes.Describe());
	}

	[Fact]
	public void BuyCoinsOnTheWebOpensThePaymentPage()
	{
		Application.platform = RuntimePlatform.WindowsWebPlayer;
		NewUser("maria");
		StartGame();
		LogIn(Mail("maria"), "segredo1");
		Tap("BtnCoins", "Btn50Coins");
		// The payment page address is printed while Message confirms the leaving warning, so the
		// capture wraps that call; the page must carry the game, platform, session and chosen
		// billing type.
		string page = Printed(() => Assert.StartsWith("Atenção!: Você está deixando a EvleVio", Message()));
		Assert.Contains("request=BillingBuyCoins_PagSeguro&game_id=1&platform=4&", page);
		Assert.Contains("&session=" + GlobalData.activeSession + "&billing_type=50_COINS", page);
		Assert.StartsWith("Aguarde!: ", Message());
		Assert.Contains("Coins: 0", Scenes.Describe());
	}

	[Fact]
	public void BuyGameWithCoinsIsRememberedOnDisk()
	{
		string session = NewUser("maria", SystemInfo.deviceUniqueIdentifier);
		StartGame();
		Tap("BtnEnter", "BtnDesbloquear");
		Assert.Contains("Name: Jogo 1\n  Price: 30\n", Scenes.Describe());
		Tap("BuyGame/BtnConfirmar");
		Assert.Equal("Não foi possível realizar a compra.: Saldo insuficiente. Deseja comprar torrabexs agora?", Message());
		Assert.Contains("/BuyCoins\n", Scenes.Describe());
		// Coins are added on the service behind the game's back; reopening the unlock screen then
		// shows 50 minus the price of 30, which is 20.
		Ask("BillingBuyCoins&billing_type=50_COINS&session=" + session);
		Tap("BuyCoins/BtnVoltar", "BtnDesbloquear", "BuyGame/BtnConfirmar");
		Assert.Equal("20", Play.Need("BuyGame/Balance").GetComponent<UILabel>().text);
		Assert.False(Shown("BtnDesbloquear"));
		Assert.Contains("<gamePurchased>true</gamePurchased>", File.ReadAllText(Path.Combine(Application.persistentDataPath, "evlevio.xml")));
		Restart();
		Assert.False(Shown("BtnDesbloquear"));
		// This fake service hangs up on every request, so the hidden unlock button can only come
		// from the purchase saved in the XML file.
		Restart(FakeService(line => ""));
		Tap("Welcome/BtnClose");
		Assert.False(Shown("BtnDesbloquear"));
	}

	[Fact]
	public void StoreIconsOpenTheGamesAndFitTheScreen()
	{
		string session = NewUser("maria", SystemInfo.deviceUniqueIdentifier, "50_COINS");
		// Spending coins on the service makes that game owned, so its icon shows Play instead of
		// Download.
		Ask("BillingExpendCoins&billing_type=CILADA&session=" + session);
		Screen.width = 480;
		Screen.height = 320;
		StartGame();
		Assert.Null(Scenes.Find("IconPulaMacaco"));
		// At 480 by 320 each grid cell is 260 wide and icon i sits at x = i * 260.
		Assert.Equal(260f, Play.Need("StoreItems/Content").GetComponent<UIGrid>().cellWidth);
		Assert.Equal(new[] { 0f, 260f, 520f }, new[] { "IconBancoImobiliario", "IconCilada", "IconAutorama" }.Select(n => Play.Need(n).transform.localPosition.x));
		Assert.Equal(new Vector4(572, 0, 752, 180), Play.Need("StoreItems").GetComponent<UIPanel>().clipRange);
		Assert.True(Shown("IconCilada/BtnPlay") && !Shown("IconCilada/BtnDownload") && Shown("IconAutorama/BtnDownload"));
		string opened = Printed(() => Tap("IconCilada/BtnPlay", "IconAutorama/BtnDownload"));
		Assert.Contains("OpenURL: http://store.example/jogos/3\n", opened);
		Assert.Contains("OpenURL: http://store.example/jogos/4\n", opened);
		Screen.width = 1280;
		Screen.height = 720;
		Application.LoadLevel(Scenes.Menu);
		Wait(1f);
		// After the menu is reloaded at 1280 wide, the cell width is (1280 - 330) / 3, about
		// 316.67.
		Assert.Equal((1280 - 330) / 3f, Play.Need("StoreItems/Content").GetComponent<UIGrid>().cellWidth);
		StoreItemsContainer strip = Play.Need("StoreItems").GetComponent<StoreItemsContainer>();
		// A null slot is appended before CheckIcons runs; the test passes as long as this call
		// does not throw.
		strip.gamesIcons = strip.gamesIcons.Append(null).ToArray();
		strip.CheckIcons();
	}

	[Fact]
	public void ManagerAnswersTransportTimeoutAndUnreadableErrors()
	{
		string mode = null;
		// The answer reads the captured mode on each request, so reassigning it switches the
		// service between silence (null), hanging up ("") and non-JSON ("<html>").
		Environment.SetEnvironmentVariable("EVLEVIO_SERVICE_URL", FakeService(line => mode));
		List<int> errors = new List<int>();
		EvleVioManager.OnError += (code, text) => errors.Add(code);
		StartGame();
		// The timeout is shortened only after start; half a second later exactly one
		// REQUEST_TIMEOUT is recorded, with no message shown for it.
		EvleVioManager.instance.requestTimeout = 1f;
		Wait(0.5f);
		Assert.Equal(new[] { ErrorsID.REQUEST_TIMEOUT }, errors);
		Assert.DoesNotContain("Informative", Scenes.Describe());
		Tap("Welcome/BtnClose", "BtnJogar", "MultiplayerSelect/BtnVoltar");
		Assert.Equal("Ops... Algo não saiu como planejado =/: O seguinte erro aconteceu:\nTempo limite de espera atingido.\nVerifique sua conexão com a internet e tente novamente mais tarde.", Message());
		mode = "";
		Tap("ShoppingMenu/BtnLogin");
		LogIn(Mail("maria"), "segredo1");
		Assert.StartsWith("Não foi possível realizar seu login: ", Message());
		mode = "<html>";
		Tap("ShoppingMenu/BtnLogin");
		LogIn(Mail("maria"), "segredo1");
		Assert.Equal("Não foi possível realizar seu login: Resposta inválida do servidor.", Message());
		// Each failure mode appears twice in the recorded codes, in the order the modes were set.
		Assert.Equal(new[] { ErrorsID.REQUEST_TIMEOUT, ErrorsID.REQUEST_TIMEOUT, ErrorsID.WWW_ERROR, ErrorsID.WWW_ERROR, ErrorsID.RESPONSECHECK_ERROR, ErrorsID.RESPONSECHECK_ERROR }, errors);
		Assert.False(EvleVioManager.isReady);
	}

	[Fact]
	public void IPhoneBecomesReady()
	{
		// On iPhone the game still becomes ready with no lock left, but a coin purchase is
		// answered with a message saying it cannot be made now.
		Application.platform = RuntimePlatform.IPhonePlayer;
		NewUser("maria");
		StartGame();
		Assert.True(EvleVioManager.isReady);
		Assert.DoesNotContain("Lock", Scenes.Describe());
		LogIn(Mail("maria"), "segredo1");
		Tap("BtnCoins", "Btn10Coins");
		Assert.StartsWith("Ops...: Não foi possível realizar sua compra no momento", Message());
	}
}
