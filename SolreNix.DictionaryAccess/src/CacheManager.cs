/*
 * Keeps one process-wide map from trimmed string keys to objects, with every read and write taken
 * under a single lock. Because both Get and Set trim the key, "a " and "a" share one entry, and a
 * null key throws NullReferenceException at Trim.
 */
using System;
using System.Collections.Generic;

namespace SolreNix.DictionaryAccess
{
    public class CacheManager
    {
        static Dictionary<string, object> objectCacheContainers = new Dictionary<string, object>();
        private static readonly object cacheLock = new object();

        public static object Get(string Key)
        {
            lock (cacheLock)
            {
                // Get returns null both for a missing key and for a key that was stored with a
                // null value.
                if (objectCacheContainers.ContainsKey(Key.Trim()))
                    return objectCacheContainers[Key.Trim()];
                else
                    return null;
            }

        }


        public static void Set(string Key, object Instance)
        {
            lock (cacheLock)
            {
                // If the map has been set to null, it is rebuilt here, so Set can still store the
                // value.
                if (objectCacheContainers == null)
                    objectCacheContainers = new Dictionary<string, object>();

                // Removing the entry before Add lets Set replace a value; without it, Add would
                // throw on a duplicate key.
                if (objectCacheContainers.ContainsKey(Key.Trim()))
                {
                    objectCacheContainers.Remove(Key.Trim());
                }
                objectCacheContainers.Add(Key.Trim(), Instance);
            }
        }
    }



}
