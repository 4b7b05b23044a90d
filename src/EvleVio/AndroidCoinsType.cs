/*
 * Maps the running game, chosen by GlobalData.GAME_ID, to an Android store product identifier for
 * each of three coin tiers. Each property re-reads GAME_ID on every get, so the result follows
 * whatever value was set last. IDs 1 to 6 get a game-specific identifier; any other value,
 * including the initial -1, falls back to a generic identifier for that tier.
 */
using UnityEngine;

namespace EvleVio
{
    public class AndroidCoinsType
    {
        public static string COINS_10
        {
            get
            {
				// This is evaluated on every read, so while GAME_ID is still -1 before setup the
				// default branch is taken.
				switch (GlobalData.GAME_ID) {
				case 1:
					return "br.com.bravilia.torrabexdigital.pulamacaco.tier1";
				case 2:
					return "br.com.bravilia.torrabexdigital.banco.tier1";
				case 3:
					return "br.com.bravilia.torrabexdigital.cilada_.tier1";
				case 4:
					return "br.com.bravilia.torrabexdigital.autorama.tier1";
				case 5:
					return "br.com.bravilia.torrabexdigital.caixaencaixa.tier1";
				case 6:
					return "br.com.bravilia.torrabexdigital.jogodavida.tier1";
				default: 
					return "br.com.bravilia.torrabexdigital.tier1";
				}
            }
        }
        /// <summary>
        /// This uses the same switch as COINS_10 with the second tier suffix. When a game is added,
        /// all three switches must be updated together, or a missing case quietly returns the
        /// generic identifier.
        /// </summary>
        public static string COINS_50 
        {
            get
            {
				switch (GlobalData.GAME_ID) {
				case 1:
					return "br.com.bravilia.torrabexdigital.pulamacaco.tier2";
				case 2:
					return "br.com.bravilia.torrabexdigital.banco.tier2";
				case 3:
					return "br.com.bravilia.torrabexdigital.cilada_.tier2";
				case 4:
					return "br.com.bravilia.torrabexdigital.autorama.tier2";
				case 5:
					return "br.com.bravilia.torrabexdigital.caixaencaixa.tier2";
				case 6:
					return "br.com.bravilia.torrabexdigital.jogodavida.tier2";
				default: 
					return "br.com.bravilia.torrabexdigital.tier2";
				}
            }
        }
        public static string COINS_100
        {
            get
            {
				switch (GlobalData.GAME_ID) {
				case 1:
					return "br.com.bravilia.torrabexdigital.pulamacaco.tier3";
				case 2:
					return "br.com.bravilia.torrabexdigital.banco.tier3";
				case 3:
					return "br.com.bravilia.torrabexdigital.cilada_.tier3";
				case 4:
					return "br.com.bravilia.torrabexdigital.autorama.tier3";
				case 5:
					return "br.com.bravilia.torrabexdigital.caixaencaixa.tier3";
				case 6:
					return "br.com.bravilia.torrabexdigital.jogodavida.tier3";
				default: 
					return "br.com.bravilia.torrabexdigital.tier3";
				}
            }
        }
    }
}
