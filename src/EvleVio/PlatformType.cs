/*
 * Platform codes stored as strings, in the same form as GlobalData.platform, plus a lookup that
 * turns a code into a display name.
 */
using System.Collections.Generic;

namespace EvleVio
{
    public class PlatformType 
    {
        public const string None = "none";
        public const string iPhone = "1";
        public const string iPad = "11";
        public const string Android = "2";
        public const string AndroidTablets = "21";
        public const string Facebook = "3";
        public const string Chrome = "4";

        private static Dictionary<string, int> _values;

        /// <summary>
        /// This enum is separate from the string codes, and its numbers do not match them; for
        /// example, iOS is 0 while iPhone is "1".
        /// </summary>
        public enum Platform
        {
            iOS = 0,
            Android = 1,
            Web = 2
        }

        public static string GetPlatformNameByID(string pID)
        {
            switch (pID)
            {
                case iPhone:
                    return "iPhone";
                case iPad:
                    return "iPad";
                case Android:
                    return "Android";
                case AndroidTablets:
                    return "AndroidTablets";
                case Facebook:
                    return "Facebook";
                case Chrome:
                    return "Chrome";
                // Unknown codes, including None's "none", come back unchanged, so the result is
                // null only when pID is null.
                default:
                    return pID;
            }
        }
    }
}
