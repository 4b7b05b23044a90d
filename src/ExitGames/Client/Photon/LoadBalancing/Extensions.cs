/*
 * Extension helpers that copy entries between non-generic dictionaries, keep only string keys,
 * drop null-valued keys, and search an int array.
 */
using System.Collections;

namespace ExitGames.Client.Photon.LoadBalancing
{
	using System;


	/// <summary>
	/// Helper class with extension methods for easier use of common types.
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// Merge the keys of one dictionary into a (modifiable) target dictionary. Existing values in target are overwritten with those in addHash.
		/// </summary>
		/// <param name="target"></param>
		/// <param name="addHash"></param>
		public static void Merge(this IDictionary target, IDictionary addHash)
		{
			// Skips a null source, and a source that Equals target. For a Hashtable that means the
			// same object, and writing into a dictionary while enumerating its own keys would
			// throw.
			if (addHash == null || target.Equals(addHash))
			{
				return;
			}

			foreach (object key in addHash.Keys)
			{
			    // Later values win: target {a:1} merged with {a:2, b:3} gives {a:2, b:3}.
			    target[key] = addHash[key];
			}
		}

        /// <summary>
        /// Merge the string-keys of one dictionary into a (modifiable) target dictionary. Existing values in target are overwritten with those in addHash.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="addHash"></param>
        public static void MergeStringKeys(this IDictionary target, IDictionary addHash)
        {
            if (addHash == null || target.Equals(addHash))
            {
                return;
            }

            foreach (object key in addHash.Keys)
            {
                // only merge keys that are of type string
                if (key is string)
                {
                    // Non-string keys are ignored: merging {1:"x", "k":"y"} adds only "k".
                    target[key] = addHash[key];
                }
            }
        }

        /// <summary>
        /// Copy string keys with their values to a new Hashtable.
        /// </summary>
        public static Hashtable StripToStringKeys(this IDictionary original)
        {
            // Builds a new table and leaves original unchanged.
            Hashtable target = new Hashtable();

            foreach (object key in original.Keys)
            {
                if (key is string)
                {
                    target[key] = original[key];
                }
            }
            return target;
        }

        /// <summary>
        /// Removes all keys with null values.
        /// </summary>
        public static void StripKeysWithNullValues(this IDictionary original)
        {
            object[] keys = new object[original.Count];
            // Keys are copied to an array first, because removing entries while enumerating Keys
            // itself would throw.
            original.Keys.CopyTo(keys, 0);

            foreach (object key in keys)
            {
                // The indexer gives null both for null values and for missing keys, but every key
                // here comes from the dictionary, so only null values are removed.
                if ((original[key]) == null)
                {
                    original.Remove(key);
                }
            }
        }

		public static bool Contains(this int[] target, int nr)
		{
			// A null array is treated as empty and reports false.
			if (target == null)
			{
				return false;
			}
			
			foreach (int i in target)
			{
				if (i == nr)
				{
					return true;
				}
			}
			
			return false;
		}
	}
}
