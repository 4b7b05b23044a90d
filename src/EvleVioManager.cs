/*
 * The centre of the account and coin store. It picks the store service for the platform, sends
 * the service requests over HTTP (WWW) to serviceAddress and decodes the JSON answers, and turns
 * the services' callbacks into the static events that the panels subscribe to. Analytics events
 * are handed on to Lumos.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvleVio;
using MiniJSON;
using UnityEngine;

public class EvleVioManager : MonoBehaviour
{
	/// <summary>
	/// Status in a decoded answer that counts as success; any other status goes to the failure
	/// callback together with the answer's description.
	/// </summary>
	public const int STATUS_OK = 200;
	public const string TIMEOUT_MESSAGE = "Tempo limite de espera atingido.";

	/// <summary>
	/// Awake stores this enum's position plus one as GlobalData.GAME_ID, so the member with value 0
	/// is sent as game_id=1.
	/// </summary>
	public BillingItem gameID = BillingItem.PULAMACACO;
	public string androidPublicKey;
	public bool debug;
	// Address of the account and coin service; the EVLEVIO_SERVICE_URL environment variable overrides it.
	public string serviceAddress = "http://127.0.0.1:8710/";
	/// <summary>
	/// Seconds that DoRequest waits on a WWW before failing with REQUEST_TIMEOUT;
	/// StartCheckingTimeout uses the same delay.
	/// </summary>
	public float requestTimeout = 15f;

	public static EvleVioManager instance;
	public static bool debugMode;
	public static bool isReady;
	public static bool hasBillingSupport;
	public static bool pagSeguroPaymentNeeded;
	/// <summary>
	/// CheckTimeout calls this when the timer from StartCheckingTimeout runs out; while it is null,
	/// a timeout does nothing.
	/// </summary>
	public static Action<int, string> currentFailureCallback;

	public static event Action OnAppGetParameters;
	public static event Action OnInit;
	public static event Action OnUserLogin;
	public static event Action OnUserRegister;
	public static event Action OnUserEdit;
	public static event Action OnUserForgotPass;
	public static event Action OnUserLogout;
	public static event Action OnBuyCoins;
	public static event Action OnBuyCoinsPagSeguro;
	public static event Action OnExpendCoins;
	public static event Action<int, string> OnError;

	protected BaseStoreService service;

	/// <summary>
	/// Publishes this component as the static instance, then picks the store service by platform.
	/// Any platform other than Android or iPhone gets the web service and is marked as needing
	/// PagSeguro payment.
	/// </summary>
	void Awake()
	{
		instance = this;
		debugMode = debug;
		GlobalData.GAME_ID = (int)gameID + 1;
		string address = Environment.GetEnvironmentVariable("EVLEVIO_SERVICE_URL");
		if (!string.IsNullOrEmpty(address))
			serviceAddress = address;

		if (Application.platform == RuntimePlatform.Android) {
			GlobalData.platform = PlatformType.Android;
			service = new StoreServiceAndroidImpl(this);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			GlobalData.platform = PlatformType.iPhone;
			service = new StoreServiceIPhoneImpl(this);
		} else {
			GlobalData.platform = PlatformType.Chrome;
			service = new StoreServiceWebImpl(this);
			pagSeguroPaymentNeeded = true;
		}
	}

	// App parameters, then the device session, then ready (OnAppGetParameterCallback, OnInitCallback).
	public void Init()
	{
		// If service is still null, Awake runs here, so a service exists before the first request.
		if (service == null)
			Awake();
		service.AppGetParameters();
	}

	#region requests
	/// <summary>
	/// Builds the URL and runs DoRequest as a coroutine on this component; the outcome is reported
	/// through success or failure, not returned.
	/// </summary>
	public void Request(RequestType type, string parameters, Action<Hashtable> success, Action<int, string> failure)
	{
		StartCoroutine(DoRequest(Url(type, parameters), success, failure));
	}

	/// <summary>
	/// Opens the URL in the system browser and calls success at once with an empty table. It
	/// neither waits for nor reads any answer from the service.
	/// </summary>
	public void BrowserRequest(RequestType type, string parameters, Action<Hashtable> success, Action<int, string> failure)
	{
		Application.OpenURL(Url(type, parameters));
		success(new Hashtable());
	}

	/// <summary>
	/// parameters is appended unchanged, so it must already be escaped and must start with '&amp;'
	/// to avoid joining the imei value; only the IMEI is escaped here.
	/// </summary>
	string Url(RequestType type, string parameters)
	{
		return serviceAddress + "?request=" + type + "&game_id=" + GlobalData.GAME_ID + "&platform=" + GlobalData.platform
			+ "&imei=" + WWW.EscapeURL(GlobalData.IMEI) + parameters;
	}

	IEnumerator DoRequest(string url, Action<Hashtable> success, Action<int, string> failure)
	{
		if (debugMode)
			Debug.Log("Request: " + url);
		WWW www = new WWW(url);
		// The timeout is measured in real time, so it still counts down while Time.timeScale is 0.
		float start = Time.realtimeSinceStartup;
		while (!www.isDone) {
			if (Time.realtimeSinceStartup - start > requestTimeout) {
				failure(ErrorsID.REQUEST_TIMEOUT, TIMEOUT_MESSAGE);
				yield break;
			}
			// Polls once per frame until the WWW finishes.
			yield return null;
		}
		if (!string.IsNullOrEmpty(www.error)) {
			failure(ErrorsID.WWW_ERROR, www.error);
			yield break;
		}
		// A body that is not a JSON object, or has no status, becomes RESPONSECHECK_ERROR. On
		// success the callback gets data only when data is itself an object; otherwise it gets
		// null.
		RequestResponse response = Decode(www.text);
		if (response == null)
			failure(ErrorsID.RESPONSECHECK_ERROR, "Resposta inválida do servidor.");
		else if (response.status != STATUS_OK)
			failure(response.status, response.description);
		else
			success(response.data as Hashtable);
	}

	/// <summary>
	/// Convert.ToInt32 accepts a status given as a JSON number or as a numeric string. A missing
	/// description becomes an empty string, because Convert.ToString turns null into an empty
	/// string.
	/// </summary>
	static RequestResponse Decode(string text)
	{
		Hashtable answer = Json.Deserialize(text) as Hashtable;
		if (answer == null || answer["status"] == null)
			return null;
		RequestResponse response = new RequestResponse();
		response.status = Convert.ToInt32(answer["status"]);
		response.description = Convert.ToString(answer["description"]);
		response.data = answer["data"];
		return response;
	}

	/// <summary>
	/// Keeps a single timer: any pending CheckTimeout is cancelled before a new one is scheduled
	/// requestTimeout seconds later.
	/// </summary>
	public static void StartCheckingTimeout()
	{
		instance.CancelInvoke("CheckTimeout");
		instance.Invoke("CheckTimeout", instance.requestTimeout);
	}

	public static void StopCheckingTimeout()
	{
		instance.CancelInvoke("CheckTimeout");
	}

	/// <summary>
	/// Reports a timeout through the stored failure callback.
	/// </summary>
	void CheckTimeout()
	{
		if (currentFailureCallback != null)
			currentFailureCallback(ErrorsID.REQUEST_TIMEOUT, TIMEOUT_MESSAGE);
	}

	/// <summary>
	/// Runs on a repeating timer once the service is ready, and asks for user info only while a
	/// user ID is known.
	/// </summary>
	void RefreshUserInfo()
	{
		if (GlobalData.userID != null)
			service.UserInfo();
	}
	#endregion

	#region static calls
	/// <summary>
	/// These static entry points forward to the current instance's service, so they throw if no
	/// EvleVioManager has run Awake yet.
	/// </summary>
	public static void UserLogin(string email, string senha) { instance.service.UserLogin(email, senha); }
	public static void UserRegister(string nome, string nickname, string email, string senha, bool email_optin) { instance.service.UserRegister(nome, nickname, email, senha, email_optin); }
	public static void UserEdit(string nome, string nickname, string email, bool email_optin, string senha, string senhaAntiga) { instance.service.UserEdit(nome, nickname, email, email_optin, senha, senhaAntiga); }
	public static void UserForgotPass(string email) { instance.service.UserForgotPass(email); }
	public static void UserLogout() { instance.service.UserLogout(); }
	public static void BuyCoins(string coinsType) { instance.service.BuyCoins(coinsType); }
	public static void ExpendCoins(BillingItem billingItem) { instance.service.ExpendCoins(billingItem); }

	public static void LogEvent(string eventName, bool timed = false) { LogEvent(eventName, null, timed); }
	/// <summary>
	/// Analytics go straight to Lumos; details may be null, which is what the shorter overload
	/// passes.
	/// </summary>
	public static void LogEvent(string eventName, Dictionary<string, string> details, bool timed = false) { Lumos.RecordEvent(eventName, details, timed); }
	public static void EndTimdEvent(string eventName) { Lumos.EndTimedEvent(eventName); }
	#endregion

	#region callbacks
	/// <summary>
	/// Calls the event only when it has subscribers, because invoking a null delegate would throw.
	/// </summary>
	static void Raise(Action handler)
	{
		if (handler != null)
			handler();
	}

	/// <summary>
	/// First step of Init's chain: announces that the parameters arrived, then requests the session
	/// by IMEI.
	/// </summary>
	public void OnAppGetParameterCallback()
	{
		Raise(OnAppGetParameters);
		service.UserInfoByIMEI();
	}

	/// <summary>
	/// Marks the manager ready and restarts the periodic refresh. Cancelling first keeps a repeated
	/// init from stacking two timers, and a refreshTimeUserinfo of 0 or less leaves the refresh
	/// off.
	/// </summary>
	public void OnInitCallback()
	{
		isReady = true;
		CancelInvoke("RefreshUserInfo");
		if (GlobalData.refreshTimeUserinfo > 0)
			InvokeRepeating("RefreshUserInfo", GlobalData.refreshTimeUserinfo, GlobalData.refreshTimeUserinfo);
		Raise(OnInit);
	}

	/// <summary>
	/// These three callbacks do nothing.
	/// </summary>
	public void OnUserInfoByIMEICallback() {}
	public void OnUserInfoCallback() {}
	public void OnDebugMessageCallback(string message) {}
	public void OnUserLoginCallback() { Raise(OnUserLogin); }
	public void OnUserRegisterCallback() { Raise(OnUserRegister); }
	public void OnUserEditCallback() { Raise(OnUserEdit); }
	public void OnUserForgotPassCallback() { Raise(OnUserForgotPass); }
	public void OnUserLogoutCallback() { Raise(OnUserLogout); }
	public void OnBuyCoinsCallback() { Raise(OnBuyCoins); }
	public void OnBuyCoinsPagSeguroCallback() { Raise(OnBuyCoinsPagSeguro); }
	public void OnExpendCoinsCallback() { Raise(OnExpendCoins); }

	/// <summary>
	/// Forwards the error code and message to OnError listeners; when nobody is subscribed, the
	/// error is dropped.
	/// </summary>
	public void OnErrorCallback(int errorID, string message)
	{
		if (OnError != null)
			OnError(errorID, message);
	}
	#endregion
}
