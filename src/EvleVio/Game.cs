/*
 * Holds the list of games the server reports, plus a purchase check that also keeps a saved flag
 * for the running game. SetupGames in BaseStoreService fills availableGames, and the lookups scan
 * it in order, returning the first match or null. IsGamePurchased reads
 * GlobalData.arrBillingPurchased and, for the running game, writes PersistentData so an answer
 * exists even before the manager is ready.
 */
using System.Collections.Generic;

namespace EvleVio
{
    public class Game
    {
        //Metodos estaticos
        public static List<Game> availableGames = new List<Game>();
        /// <summary>
        /// This is a linear scan; duplicates left by repeated SetupGames calls resolve to the
        /// earliest entry.
        /// </summary>
        public static Game getGameByID(int pID) 
        {
            foreach (Game item in availableGames)
            {
                if (item.id == pID)
                {
                    return item;
                }
            }
            return null;
        }

        public static Game getGameByBillingID(string pID)
        {
            foreach (Game item in availableGames)
            {
                if (item.billingID == pID)
                {
                    return item;
                }
            }
            return null;
        }


        public static bool IsGamePurchased(BillingItem billingItem)
        {
            string[] arrPurchased = GlobalData.arrBillingPurchased;
            // The saved flag is this game's own: the other games' icons only read the list.
            if (billingItem != EvleVioManager.instance.gameID)
                return System.Array.IndexOf(arrPurchased, billingItem.ToString()) >= 0;
            int len = arrPurchased.Length;
            for (int i = 0; i < len; i++)
            {
                if (arrPurchased[i] == billingItem.ToString())
                {
                    PersistentData.instance.gamePurchased = true;
                    PersistentData.instance.Save();

                    return true;
                }
            }

            // When the item is not found and the manager is ready, the list is taken as final and
            // the flag is cleared. Before that point, a flag saved earlier still answers true, for
            // example at startup while the list is still empty.
            if (EvleVioManager.isReady)
            {
                PersistentData.instance.gamePurchased = false;
                PersistentData.instance.Save();
            }
            else if (PersistentData.instance.gamePurchased)
                return true;

            return false;
        }


        public int id = -1;
        public string name;
        public string billingID;
        public string img;
        public string url;
        public string cmd;
        public string price;
        public override string ToString ()
        {
            return string.Format ("[Game]\n\t name: {0},\n\t id: {1},\n\t billingID: {2},\n\t price: {3}, \n\t img: {4},\n\t url: {5},\n\t cmd: {6}", name, id, billingID, price, img, url, cmd); 
        }
    }
}
