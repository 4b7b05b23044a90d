/*
 * Builds and sends the account and billing requests through the EvleVioManager passed in, then
 * turns responses into GlobalData state and manager notifications. Each public method fills one of
 * the query-string templates with URL-escaped values and adds a hash_in/hash_out pair for signed
 * calls. It then hands the string, with a success and a failure callback, to center.Request, or to
 * center.BrowserRequest for the browser checkout. Success callbacks log in debug mode, copy user
 * fields through UserResponseBinding where the response carries them, and then call the matching
 * center.On...Callback.
 */
using System;
using System.Collections;
using EvleVio;
using UnityEngine;
namespace EvleVio
{
    public abstract class BaseStoreService : IEvleVioService
    {
        /// <summary>
        /// This is the manager that sends requests and receives every outcome. It is set once in
        /// the constructor and used by every method.
        /// </summary>
        protected EvleVioManager center;
        
        //services
        protected string userRegisterService                     = "&email={0}&senha={1}&email_optin={2}&hash_in={3}&hash_out={4}&nome={5}&nick={6}";
        /// <summary>
        /// These are query-string templates filled by string.Format, so placeholder order must
        /// match argument order at each call; for example, userEditService's {5} is the session.
        /// </summary>
        protected string billingService                          = "&session={0}&billing_type={1}&hash_in={2}&hash_out={3}";
        protected string userLoginService                        = "&email={0}&senha={1}";
        protected string userInfoService                         = "&session={0}";
        protected string userLogoutService                       = "&session={0}";
        protected string userForgotPassService                   = "&email={0}";
        protected string userEditService                         = "&email_optin={0}&email={1}&senha={2}&hash_in={3}&hash_out={4}&session={5}&senha_antiga={6}&nome={7}&nick={8}"; 
        protected string userBillingBuyCoinsService              = "&session={0}&billing_type={1}&hash_in={2}&hash_out={3}";
        protected string userBillingExpendCoinsService           = "&session={0}&billing_type={1}&hash_in={2}&hash_out={3}";
        /// <summary>
        /// This template is unsigned: the browser checkout sends only session and billing type,
        /// with no hash pair.
        /// </summary>
        protected string pagSeguroBillingService     			  = "&session={0}&billing_type={1}";
        
        public BaseStoreService(EvleVioManager center)
        {
            this.center = center;
        }
        
        /// <summary>
        /// The request has no parameters; on success, SetupGames fills the game list before the
        /// manager is told.
        /// </summary>
        public virtual void AppGetParameters()
        {
            center.Request(RequestType.AppGetParameters, string.Empty, AppGetParametersCallback, DefaultFailureCallback);
        }
        
        /// <summary>
        /// Failure goes to UserInfoByIMEIError rather than the default handler, so code 223 still
        /// completes initialization.
        /// </summary>
        public virtual void UserInfoByIMEI()
        {
            center.Request(RequestType.UserInfoByIMEI, string.Empty, UserInfoByIMEICallback, UserInfoByIMEIError);
        }
        
        public virtual void UserInfo()
        {
            string parameters = string.Format(userInfoService, GlobalData.activeSession);
            center.Request(RequestType.UserInfo, parameters, UserInfoCallback, DefaultFailureCallback);
        }
        
        public virtual void UserRegister(string nome, string nickname, string email, string senha, bool email_optin)
        {
            // The password is run through Md5Sum with SECRET_KEY appended before it leaves the
            // client. Login and edit apply the same step, so changing it in one place alone makes
            // the values sent disagree.
            string newSenha = EncodingUtils.Md5Sum(senha + GlobalData.SECRET_KEY);
            string hashIn = GetHashIn();
            
            // hash_out is the Md5Sum of the request type, the unescaped email, hashIn and
            // SECRET_TOKEN, concatenated in that order. Reordering these changes the signature.
            string parameters = string.Format(userRegisterService, 
                                              WWW.EscapeURL(email), 
                                              WWW.EscapeURL(newSenha), 
                                              WWW.EscapeURL(email_optin.ToString()), 
                                              WWW.EscapeURL(hashIn), 
                                              GetHashOut(RequestType.UserRegister  + email + hashIn + GlobalData.SECRET_TOKEN),
                                              WWW.EscapeURL(nome),
                                              WWW.EscapeURL(nickname));
            
            center.Request(RequestType.UserRegister, parameters, UserRegisterCallback, DefaultFailureCallback);
        }
        
        public virtual void UserLogin(string email, string senha)
        {
            string newSenha = EncodingUtils.Md5Sum(senha + GlobalData.SECRET_KEY);
            
            // Login sends no hash pair, only the email and the hashed password.
            string parameters = string.Format(userLoginService, WWW.EscapeURL(email), WWW.EscapeURL(newSenha));
            center.Request(RequestType.UserLogin, parameters, UserLoginCallback, DefaultFailureCallback);
        }
        
        public virtual void UserEdit(string nome, string nickname, string email, bool email_optin, string senha, string senhaAntiga)
        {
            string newSenha = EncodingUtils.Md5Sum(senha + GlobalData.SECRET_KEY);
            // The old password goes through the same key-suffixed hash as the new one, so both
            // have the form sent at registration.
            string newSenhaAntiga = EncodingUtils.Md5Sum(senhaAntiga + GlobalData.SECRET_KEY);
            string hashIn = GetHashIn();
            
            string parameters = string.Format(userEditService, 
                                              WWW.EscapeURL(email_optin.ToString()), 
                                              WWW.EscapeURL(email), 
                                              WWW.EscapeURL(newSenha), 
                                              WWW.EscapeURL(hashIn), 
                                              GetHashOut(RequestType.UserEdit + email + hashIn + GlobalData.SECRET_TOKEN),
                                              WWW.EscapeURL(GlobalData.activeSession),
                                              WWW.EscapeURL(newSenhaAntiga),
                                              WWW.EscapeURL(nome),
                                              WWW.EscapeURL(nickname));
            center.Request(RequestType.UserEdit, parameters, UserEditCallback, DefaultFailureCallback);
        }
        
        public virtual void UserForgotPass(string email)
        {
            string parameters = string.Format(userForgotPassService, WWW.EscapeURL(email));
            center.Request(RequestType.UserPassForgot, parameters, UserForgotPassCallback, DefaultFailureCallback);    
        }
        
        public virtual void UserLogout()
        {
            string parameters = string.Format(userLogoutService, WWW.EscapeURL(GlobalData.activeSession));
            center.Request(RequestType.UserLogout, parameters, UserLogoutCallback, DefaultFailureCallback);    
        }
        
        public virtual void BuyCoins(string coinsType)
        {
            string hashIn = GetHashIn();
            // The debug text is exactly the string that gets signed below, without SECRET_TOKEN.
            if (EvleVioManager.debugMode)
            {
                Debug.Log("Buy coins test: " + RequestType.BillingBuyCoins + GlobalData.activeSession + coinsType + hashIn);
                center.OnDebugMessageCallback("Buy coins test: " + RequestType.BillingBuyCoins + GlobalData.activeSession + coinsType + hashIn);
            }
                
            
            string parameters = string.Format(userBillingBuyCoinsService, 
                                          WWW.EscapeURL(GlobalData.activeSession),
                                          WWW.EscapeURL(coinsType), 
                                          WWW.EscapeURL(hashIn),
                                          GetHashOut(RequestType.BillingBuyCoins  + GlobalData.activeSession + coinsType + hashIn + GlobalData.SECRET_TOKEN));
            
            center.Request(RequestType.BillingBuyCoins, parameters, BuyCoinsCallback, DefaultFailureCallback);    
        }	
		
		
		/// <summary>
		/// This is the browser checkout: the unsigned parameters go through BrowserRequest. The
		/// debug text names RequestType.BillingBuyCoins, not the PagSeguro type used for the
		/// request.
		/// </summary>
		public virtual void BuyCoinsPagSeguro(string coinsType)
        {
            string hashIn = GetHashIn();
            if (EvleVioManager.debugMode)
            {
                Debug.Log("Buy coins pagSeguro test: " + RequestType.BillingBuyCoins + GlobalData.activeSession + coinsType + hashIn);
                center.OnDebugMessageCallback("Buy coins pagSeguro test: " + RequestType.BillingBuyCoins + GlobalData.activeSession + coinsType + hashIn);
            }
                
            
            string parameters = string.Format(pagSeguroBillingService, 
                                          WWW.EscapeURL(GlobalData.activeSession),
                                          WWW.EscapeURL(coinsType)); 
            
            center.BrowserRequest(RequestType.BillingBuyCoins_PagSeguro, parameters, BuyCoinsPagseguroCallback, DefaultFailureCallback);    
        }

        public virtual void ExpendCoins(BillingItem billingItem)
        {
            string hashIn = GetHashIn();
            
            // The enum member name from billingItem.ToString() is both the billing_type value and
            // part of the signed string, so renaming a BillingItem member changes what the server
            // receives.
            string parameters = string.Format(userBillingExpendCoinsService, 
                                              WWW.EscapeURL(GlobalData.activeSession),
                                              WWW.EscapeURL(billingItem.ToString()), 
                                              WWW.EscapeURL(hashIn),
                                              GetHashOut(RequestType.BillingExpendCoins  + GlobalData.activeSession + billingItem.ToString() + hashIn + GlobalData.SECRET_TOKEN));
            
            center.Request(RequestType.BillingExpendCoins, parameters, ExpendCoinsCallback, DefaultFailureCallback);    
        }
        
        #region callbacks
        //Callbacks
        protected virtual void AppGetParametersCallback(Hashtable pResponse)
        {
            // SetupGames runs before the manager is notified, so listeners can read
            // Game.availableGames and the version fields straight away.
            SetupGames(pResponse);
            center.OnAppGetParameterCallback();
        }

        /// <summary>
        /// Reads the server settings and appends one Game per entry under "menu". It does not clear
        /// availableGames first, so a second call adds every entry again.
        /// </summary>
        protected void SetupGames(Hashtable pResponse)
        {
            // A missing key makes the Hashtable return null, which Convert.ToInt32 turns into 0.
            GlobalData.refreshTimeUserinfo = Convert.ToInt32(pResponse["refresh_time_userinfo"]);
            GlobalData.lastValidVersion = Convert.ToInt32(pResponse["last_valid_version"]);
                        
            Debug.Log("refreshTimeUserinfo: " + GlobalData.refreshTimeUserinfo);
			Debug.Log("currentVersion: " + GlobalData.CURRENT_VERSION);
            Debug.Log("lastValidVersion: " + GlobalData.lastValidVersion);
            
            // If "menu" is missing or is not a Hashtable, rHashMenu is null and the foreach
            // throws.
            Hashtable rHashMenu = pResponse["menu"] as Hashtable;
            foreach(string nGame in rHashMenu.Keys) 
            {
                Hashtable rHashGame = (Hashtable)rHashMenu[nGame];
                Game newGame = new Game();
                
                // gid and billing_value are optional and keep their defaults (-1 and null).
                // billing_type, img, url, cmd and nome are required, since calling ToString on a
                // missing one throws NullReferenceException.
                if (rHashGame["gid"] != null)
                    newGame.id = Convert.ToInt32(rHashGame["gid"]);
                    
                newGame.billingID = rHashGame["billing_type"].ToString();
                
                if (rHashGame["billing_value"] != null)
                    newGame.price = rHashGame["billing_value"].ToString();
                
                newGame.img = rHashGame["img"].ToString();
                newGame.url = rHashGame["url"].ToString();
                newGame.cmd = rHashGame["cmd"].ToString();
                newGame.name = rHashGame["nome"].ToString();
                
                Game.availableGames.Add(newGame);
                
                if (EvleVioManager.debugMode)
                {
                    Debug.Log(newGame);
                    center.OnDebugMessageCallback(newGame.ToString());
                }
            }
        }
        
        protected virtual void UserRegisterCallback(Hashtable pResponse)
        {
			if (EvleVioManager.debugMode)
            {
				Debug.Log("UserRegisterCallback:");
				center.OnDebugMessageCallback("UserRegisterCallback:");
			}
            // Register, login and info responses all rebind the whole user state before the
            // manager callback runs.
            UserResponseBinding(pResponse);
            center.OnUserRegisterCallback();
        }
        
        protected virtual void UserLoginCallback(Hashtable pResponse)
        {
			if (EvleVioManager.debugMode)
            {
				Debug.Log("UserLoginCallback:");
				center.OnDebugMessageCallback("UserLoginCallback:");
			}
            UserResponseBinding(pResponse);
            center.OnUserLoginCallback();   
        }
        
        protected virtual void UserInfoCallback(Hashtable pResponse)
        {
			if (EvleVioManager.debugMode)
            {
				Debug.Log("UserInfoCallback:");
				center.OnDebugMessageCallback("UserInfoCallback:");
			}
            UserResponseBinding(pResponse);
            center.OnUserInfoCallback();   
        }
        
        protected virtual void UserInfoByIMEICallback(Hashtable pResponse)
        {
			if (EvleVioManager.debugMode)
            {
				Debug.Log("UserInfoByIMEICallback:" + pResponse);
				center.OnDebugMessageCallback("UserInfoByIMEICallback:" + pResponse);
			}
            UserResponseBinding(pResponse);
            
            // A response without id_user leaves userID null and is routed into the same path as
            // error 223, so the manager sees init completion in both cases.
            if (GlobalData.userID == null)
            {
                UserInfoByIMEIError(223, string.Empty);
            }
            else
            {
                center.OnUserInfoByIMEICallback();
                center.OnInitCallback();
            }
        }
        
        protected virtual void UserInfoByIMEIError(int pErrorCode, string pMessage)
        {
            // Code 223 is not reported as an error: init still completes, without rebinding user
            // data. Any other code goes to OnErrorCallback, and OnInitCallback is not called.
            if (pErrorCode == 223)
            {
                Debug.Log("Não foi encontrado nenhuma sessão. Por favor, faça o login novamente");
                center.OnUserInfoByIMEICallback();
                center.OnInitCallback();
            }
            else
            {
                Debug.LogError("UserInfoByIMEIError: " + pErrorCode + ", " + pMessage);
                center.OnErrorCallback(pErrorCode, pMessage);
            }
        }
        
        protected virtual void UserEditCallback(Hashtable pResponse)
        {
			if (EvleVioManager.debugMode)
            {
				Debug.Log("UserEditCallback:" + pResponse);
				center.OnDebugMessageCallback("UserEditCallback:" + pResponse);
			}
            UserResponseBinding(pResponse);
            center.OnUserEditCallback();      
        }
        
        /// <summary>
        /// Logout and forgot-password responses are not bound, so GlobalData keeps its user fields
        /// unless they are cleared elsewhere, for example by GlobalData.UserLogout.
        /// </summary>
        protected virtual void UserLogoutCallback(Hashtable pResponse)
        {
			if (EvleVioManager.debugMode)
            {
				Debug.Log("UserLogoutCallback:" + pResponse);
				center.OnDebugMessageCallback("UserLogoutCallback:" + pResponse);
			}
            center.OnUserLogoutCallback();      
        }
        
        protected virtual void UserForgotPassCallback(Hashtable pResponse)
        {
        	if (EvleVioManager.debugMode)
            {
				Debug.Log("UserForgotPassCallback:" + pResponse);
				center.OnDebugMessageCallback("UserForgotPassCallback:" + pResponse);
			}
            center.OnUserForgotPassCallback();      
        }
        
        protected virtual void BuyCoinsCallback(Hashtable pResponse)
        {
			if (EvleVioManager.debugMode)
            {
				Debug.Log("BuyCoinsCallback:" + pResponse);
				center.OnDebugMessageCallback("BuyCoinsCallback:" + pResponse);
			}
            UserResponseBinding(pResponse);
            center.OnBuyCoinsCallback();      
        }
		
		/// <summary>
		/// The browser checkout success path does not rebind user data, so billingBalance keeps its
		/// previous value after this callback.
		/// </summary>
		protected virtual void BuyCoinsPagseguroCallback(Hashtable pResponse)
        {
			if (EvleVioManager.debugMode)
            {
				Debug.Log("BuyCoinsCallback:" + pResponse);
				center.OnDebugMessageCallback("BuyCoinsCallback:" + pResponse);
			}
            center.OnBuyCoinsPagSeguroCallback();      
        }

        protected virtual void ExpendCoinsCallback(Hashtable pResponse)
        {
			if (EvleVioManager.debugMode)
            {
				Debug.Log("ExpendCoinsCallback:" + pResponse);
				center.OnDebugMessageCallback("ExpendCoinsCallback:" + pResponse);
			}
            UserResponseBinding(pResponse);
            center.OnExpendCoinsCallback();      
        }
        #endregion
        
        #region helpers
        /// <summary>
        /// This is a per-request nonce: the first 16 characters of the Md5Sum of Time.time as text.
        /// Time.time holds the frame's start time, so two calls in the same frame get the same
        /// value.
        /// </summary>
        protected virtual string GetHashIn()
        {
            return WWW.EscapeURL(EncodingUtils.Md5Sum(Time.time.ToString()).Substring(0, 16));
        }
        
        /// <summary>
        /// Returns the escaped digest of the whole concatenated string; callers append SECRET_TOKEN
        /// last.
        /// </summary>
        protected virtual string GetHashOut(string pParams)
        {
            return WWW.EscapeURL(EncodingUtils.Md5Sum(pParams));
        }
        
        /// <summary>
        /// Copies a user response into GlobalData. session is always taken first; when it equals
        /// the marker below, the method returns before touching any other field, so userID, balance
        /// and purchases stay as they were.
        /// </summary>
        protected virtual void UserResponseBinding(Hashtable pResponse)
        {
            GlobalData.activeSession = Convert.ToString(pResponse["session"]);
			if (GlobalData.activeSession == "52@LOGOUT")
				return;
            // userID becomes null when id_user is absent, which UserInfoByIMEICallback checks.
            // Name, nick and email instead keep their old values when absent.
            GlobalData.userID = pResponse["id_user"] == null ? null : Convert.ToString(pResponse["id_user"]);
            
            if (pResponse["nome"] != null)
                GlobalData.userName = Convert.ToString(pResponse["nome"]);
       
            if (pResponse["nick"] != null)
                GlobalData.userNickName = Convert.ToString(pResponse["nick"]);

            if (pResponse["email"] != null)
                GlobalData.userEmail = Convert.ToString(pResponse["email"]);

            // A missing billing_balance becomes 0.
            GlobalData.billingBalance = Convert.ToInt32(pResponse["billing_balance"]);      

            // A missing or non-ArrayList billing_purchased counts as empty, so a response without
            // it replaces any earlier purchases with an empty array.
            ArrayList rPurchasedItems = pResponse["billing_purchased"] as ArrayList ?? new ArrayList();
            if (EvleVioManager.debugMode)
            {
                Debug.Log("\tActive session: " + GlobalData.activeSession);
                Debug.Log("\tUserName: " + GlobalData.userName);
                Debug.Log("\tUserEmail: " + GlobalData.userEmail);
                Debug.Log("\tUserID: " + GlobalData.userID);
                Debug.Log("\tBilling Balance: " + GlobalData.billingBalance);
                Debug.Log("\tTotal purchased items: " + rPurchasedItems.Count);
                
                center.OnDebugMessageCallback("\tActive session: " + GlobalData.activeSession);
                center.OnDebugMessageCallback("\tUserName: " + GlobalData.userName);
                center.OnDebugMessageCallback("\tUserEmail: " + GlobalData.userEmail);
                center.OnDebugMessageCallback("\tUserID: " + GlobalData.userID);
                center.OnDebugMessageCallback("\tBilling Balance: " + GlobalData.billingBalance);
                center.OnDebugMessageCallback("\tTotal purchased items: " + rPurchasedItems.Count);
            }
            
            int i = 0;
            string[] arrPurchased = new string[rPurchasedItems.Count];
            // Each element is cast to string, so a non-string entry throws InvalidCastException.
            foreach(string item in rPurchasedItems)
            { 
                if (EvleVioManager.debugMode)
                {
                    Debug.Log("\t\tPurchased Item: " + item);
                    center.OnDebugMessageCallback("\t\tPurchased Item: " + item);
                }
                arrPurchased[i++] = item;
            }
            GlobalData.arrBillingPurchased = arrPurchased;            
        }
        
        /// <summary>
        /// This logs whether or not debugMode is on.
        /// </summary>
        protected virtual void DefaultSuccessCallback(Hashtable pObj)
        {
			Debug.Log("DefaultSuccessCallback: " + pObj);
			center.OnDebugMessageCallback("DefaultSuccessCallback: " + pObj);
        }
        
        protected virtual void DefaultFailureCallback(int pErrorCode, string pMessage)
        {
            // Known transport or store text is matched by substring, and the first match wins and
            // is replaced with a Portuguese user message. Unmatched text passes through unchanged,
            // and a null message throws at this first IndexOf. "Could not resolve host" and any
            // "java.net" text get the same message.
            if (pMessage.IndexOf("Resolving host timed out") != -1)
            {
                pMessage = "Tempo de espera limite do servidor atingido.";
            }
            else if (pMessage.IndexOf("Could not resolve host") != -1)
            {
                pMessage = "Não foi possível conectar ao servidor.";
            }
            else if (pMessage.IndexOf("connection appears to be offline") != -1)
            {
                pMessage = "Sua conexão com a internet parece estar indisponível no momento.";
            }
            else if (pMessage.IndexOf("User canceled") != -1)
            {
                pMessage = "Compra cancelada pelo usuário.";
            }
            else if (pMessage.IndexOf("java.net") != -1)
            {
                pMessage = "Não foi possível conectar ao servidor.";
            }
            else if (pMessage.IndexOf("you have attempted to purchase an item that has already been") != -1)
            {
                pMessage = "Este item não está acessível no momento.";
            }
            // The message is logged as an error regardless of debugMode, then forwarded with the
            // original code.
            Debug.LogError("DefaultFailureCallback: " + pErrorCode + ", " + pMessage);
            center.OnErrorCallback(pErrorCode, pMessage);
        }
        #endregion

    }
}
