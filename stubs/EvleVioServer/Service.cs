// Stand-in for the game's account and coin web service: users (salted hashes of the passwords), sessions bound to
// device ids, balances and purchases, all in memory; answers {status, description, data} with status 200 on success.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

/// <summary>
/// Keeps accounts, sessions and coin balances in memory and answers each query through Answer,
/// which runs Handle and turns a thrown ServiceError into its status and message, or else returns
/// status 200 with Handle's data. Users are found by e-mail; login and registration open a session,
/// a random 16-byte hex token, and bind it to the device id when one is sent, so UserInfoByIMEI
/// finds it later. Each request tied to a session reaches its user through UserOf, which throws 224
/// for an unknown session. Passwords are checked against a SHA-256 of a fresh 8-byte salt plus the
/// sent value; a forgotten one is replaced and printed to the console.
/// </summary>
class User
{
	public int id;
	public string email, nome, nick, salt, passHash;
	public bool optin;
	public int balance;
	public List<string> purchased = new List<string>();
}

class ServiceError : Exception
{
	public readonly int status;
	public ServiceError(int status, string message) : base(message) { this.status = status; }
}

class Service
{
	const int OK = 200;
	readonly JsonObject games;
	readonly string secretKey;
	readonly Dictionary<string, User> users = new Dictionary<string, User>();            // by e-mail
	readonly Dictionary<string, User> sessions = new Dictionary<string, User>();         // by session
	readonly Dictionary<string, string> deviceSessions = new Dictionary<string, string>(); // device id -> session
	int nextId = 1;

	public Service(JsonObject games, string secretKey)
	{
		this.games = games;
		this.secretKey = secretKey;
	}

	public string Answer(NameValueCollection q)
	{
		int status = OK;
		string description = "OK";
		object data = null;
		try { data = Handle(q); }
		catch (ServiceError e) { status = e.status; description = e.Message; }
		return JsonSerializer.Serialize(new Dictionary<string, object> { ["status"] = status, ["description"] = description, ["data"] = data });
	}

	object Handle(NameValueCollection q)
	{
		string device = q["imei"] ?? "";
		string session = q["session"];
		switch (q["request"])
		{
			case "AppGetParameters":
				return games;
			case "UserInfoByIMEI":
				if (!deviceSessions.TryGetValue(device, out session))
					throw new ServiceError(223, "Nenhuma sessão encontrada para este aparelho.");
				return Info(session);
			case "UserInfo":
				return Info(session);
			case "UserLogin":
			{
				users.TryGetValue(q["email"] ?? "", out User user);
				if (user == null || !PassMatches(user, q["senha"]))
					throw new ServiceError(210, "E-mail ou senha incorretos.");
				return Open(user, device);
			}
			case "UserRegister":
			{
				string email = q["email"] ?? "";
				CheckFree(email, q["nick"], null);
				User user = new User { id = nextId++, email = email, nome = q["nome"], nick = q["nick"], optin = q["email_optin"] == "True" };
				SetPass(user, q["senha"]);
				users[email] = user;
				return Open(user, device);
			}
			case "UserEdit":
			{
				User user = UserOf(session);
				if (!PassMatches(user, q["senha_antiga"]))
					throw new ServiceError(211, "A senha atual não confere.");
				string email = q["email"] ?? "";
				CheckFree(email, q["nick"], user);
				users.Remove(user.email);
				users[email] = user;
				user.email = email;
				user.nome = q["nome"];
				user.nick = q["nick"];
				user.optin = q["email_optin"] == "True";
				SetPass(user, q["senha"]);
				return Info(session);
			}
			case "UserPassForgot":
			{
				if (!users.TryGetValue(q["email"] ?? "", out User user))
					throw new ServiceError(212, "Este e-mail não está cadastrado.");
				string pass = Convert.ToHexString(RandomNumberGenerator.GetBytes(4)).ToLowerInvariant();
				SetPass(user, Md5(pass + secretKey));
				Console.WriteLine("E-mail to " + user.email + ": your new password is " + pass);
				return new Dictionary<string, object>();
			}
			case "UserLogout":
				if (session == null || !sessions.Remove(session))
					throw new ServiceError(-31, "Sessão não encontrada.");
				foreach (KeyValuePair<string, string> pair in deviceSessions)
					if (pair.Value == session)
						deviceSessions.Remove(pair.Key);
				return new Dictionary<string, object> { ["session"] = "52@LOGOUT" };
			case "BillingBuyCoins":
			{
				User user = UserOf(session);
				switch (q["billing_type"])
				{
					case "10_COINS": user.balance += 10; break;
					case "50_COINS": user.balance += 50; break;
					case "100_COINS": user.balance += 100; break;
					default: throw new ServiceError(230, "Pacote de torrabexs desconhecido.");
				}
				return Info(session);
			}
			case "BillingExpendCoins":
			{
				User user = UserOf(session);
				string item = q["billing_type"];
				JsonNode game = null;
				foreach (KeyValuePair<string, JsonNode> pair in games["menu"].AsObject())
					if ((string)pair.Value["billing_type"] == item)
						game = pair.Value;
				if (game == null)
					throw new ServiceError(331, "Jogo não encontrado.");
				if (user.purchased.Contains(item))
					throw new ServiceError(334, "Você já possui este jogo.");
				int price = (int)game["billing_value"];
				if (user.balance < price)
					throw new ServiceError(333, "Saldo insuficiente.");
				user.balance -= price;
				user.purchased.Add(item);
				return Info(session);
			}
			case "BillingBuyCoins_PagSeguro":
				UserOf(session);
				throw new ServiceError(240, "Pagamento não efetuado: este serviço não recebe pagamentos.");
			default:
				throw new ServiceError(100, "Requisição desconhecida: " + q["request"]);
		}
	}

	void CheckFree(string email, string nick, User self)
	{
		if (users.TryGetValue(email, out User other) && other != self)
			throw new ServiceError(201, "Este e-mail já está cadastrado.");
		foreach (User user in users.Values)
			if (user != self && user.nick == nick)
				throw new ServiceError(202, "Este nickname já está em uso.");
	}

	User UserOf(string session)
	{
		if (session == null || !sessions.TryGetValue(session, out User user))
			throw new ServiceError(224, "Sua sessão expirou. Faça o login novamente.");
		return user;
	}

	object Open(User user, string device)
	{
		string session = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
		sessions[session] = user;
		if (device != "")
			deviceSessions[device] = session;
		return Info(session);
	}

	object Info(string session)
	{
		User user = UserOf(session);
		return new Dictionary<string, object>
		{
			["session"] = session, ["id_user"] = user.id.ToString(), ["nome"] = user.nome, ["nick"] = user.nick,
			["email"] = user.email, ["billing_balance"] = user.balance, ["billing_purchased"] = user.purchased
		};
	}

	// The client sends md5(password + key); the service keeps only a salted SHA-256 of that.
	void SetPass(User user, string sent)
	{
		user.salt = Convert.ToHexString(RandomNumberGenerator.GetBytes(8));
		user.passHash = Sha256(user.salt + sent);
	}

	bool PassMatches(User user, string sent)
	{
		return sent != null && Sha256(user.salt + sent) == user.passHash;
	}

	static string Sha256(string text) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
	static string Md5(string text) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
}
