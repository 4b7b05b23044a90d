/*
 * Static state shared by the store service and the rest of the client: build constants, the
 * current game id, server settings, and the logged-in user's session, profile, balance and
 * purchases. BaseStoreService writes most fields from responses and reads activeSession and the
 * secrets to build requests. UserLogout clears the user fields and the saved purchase flag.
 */
using UnityEngine;
using System;

namespace EvleVio
{
    public class GlobalData
    {
        public const int CURRENT_VERSION = 4;
        public const string SECRET_KEY = "YOUR_SECRET_KEY";
        public const string SECRET_TOKEN = "YOUR_SECRET_TOKEN";

        /// <summary>
        /// This is -1 until set. Until then the product-id and LumosID switches fall to their
        /// defaults, and currentGame is null unless a game has that id.
        /// </summary>
        public static int GAME_ID = -1;
        public static int refreshTimeUserinfo = 0;
        public static int lastValidVersion = -1;

        public static string platform = PlatformType.None;
        /// <summary>
        /// Computed once at class initialization from the Md5Sum of a random int, so each run gets
        /// a fresh value.
        /// </summary>
        public static string IMEI = EncodingUtils.Md5Sum(UnityEngine.Random.Range(int.MinValue, int.MaxValue).ToString()); 
        public static string activeSession = null;
        public static string userID = null;
        public static string userName = null;
        public static string userEmail = null;
        public static string userNickName = null;
        public static string userCurrentPass = null;
        /// <summary>
        /// Starts as an empty array rather than null, so lookups over it work before any response.
        /// </summary>
        public static string[] arrBillingPurchased = new string[0];
        public static int billingBalance = 0;
        
        public static Game currentGame 
        {
            get
            {
                return Game.getGameByID(GAME_ID);
            }
        }

        /// <summary>
        /// Only GAME_ID 1 to 4 map to an id; 5, 6 and any other value return null.
        /// </summary>
        public static string LumosID 
        {
            get
            {
                Debug.Log("Getting LumosID - GameID: " + GAME_ID);
                switch (GAME_ID)
                {
                    case 4:
                        return "YOUR_LUMOS_APP_ID_AUTORAMA";
                    case 2:
                        return "YOUR_LUMOS_APP_ID_BANCOIMOBILIARIO";
                    case 3:
                        return "YOUR_LUMOS_APP_ID_CILADA";
                    case 1:
                        return "YOUR_LUMOS_APP_ID_PULAMACACO";
                    default:
                        return null;
                }
            }
        }

        public static string currentGameName 
        {
            get
            {
                // This is keyed on the manager's BillingItem rather than GAME_ID, so it follows
                // whatever gameID the manager holds.
                switch (EvleVioManager.instance.gameID)
                {
                    case BillingItem.AUTORAMA:
                        return "Autorama";
                    case BillingItem.BANCOIMOBILIARIO:
                        return "Banco Imobiliario";
                    case BillingItem.CILADA:
                        return "Cilada";
                    case BillingItem.PULAMACACO:
                        return "Pula Macaco";
                    case BillingItem.JOGODAVIDA:
                        return "Jogo da Vida";
                    case BillingItem.CAIXAENCAIXA:
                        return "Caixa Encaixa";
                    default:
                        return "CylavioCenter";
                }

            }
        }   

        public static string platformName 
        {
            get
            {
                return PlatformType.GetPlatformNameByID(platform);
            }
        }

        public static void UserLogout()
        {
            userID = null;
            userName = null;
            userEmail = null;
            userNickName = null;
            userCurrentPass = null;
            // After logout the balance reads -1, unlike its initial 0.
            billingBalance = -1;
            arrBillingPurchased = new string[0];

            PersistentData.instance.gamePurchased = false;
            PersistentData.instance.Save();
        }
    }
}
