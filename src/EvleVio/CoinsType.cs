/*
 * Three fixed coin-pack labels that do not depend on the current game.
 */
namespace EvleVio
{
    public class CoinsType
    {
        public const string COINS_10 = "10_COINS";
        public const string COINS_50 = "50_COINS";
        public const string COINS_100 = "100_COINS";
    }
}
