/*
 * Holds objects per session in one process-wide two-level dictionary: session id to a map of key
 * to object. Every read and write locks the outer dictionary, so that single lock also guards each
 * inner map. The one-key overloads take the current request's session id and call the two-key
 * forms. A null session id is treated as the empty string throughout.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// Keeps large objects (query results, pagers) per session in the server's memory, out of
    /// the session state. The one-key forms use the current request's session.
    /// </summary>
    public static class SessionCacheManager
    {
        /// <summary>
        /// Shared by all requests of the process; a session's inner map is created on its first Add
        /// and stays until ClearAll, since Remove only drops keys.
        /// </summary>
        static readonly Dictionary<string, Dictionary<string, object>> caches = new Dictionary<string, Dictionary<string, object>>();

        internal static string CurrentSessionId
        {
            get
            {
                HttpContext context = HttpContext.Current;
                // Outside a request, or without session state, the id is empty, so all such
                // callers share the one empty-string bucket.
                return context == null || context.Session == null ? string.Empty : context.Session.SessionID;
            }
        }

        public static object Get(string key)
        {
            return Get(CurrentSessionId, key);
        }

        public static object Get(string sessionId, string key)
        {
            lock (caches)
            {
                Dictionary<string, object> cache;
                object value;
                // A missing session or key gives null, the same result as a stored null value.
                return caches.TryGetValue(sessionId ?? string.Empty, out cache) && cache.TryGetValue(key, out value) ? value : null;
            }
        }

        public static void Add(string key, object value)
        {
            Add(CurrentSessionId, key, value);
        }

        /// <summary>Stores the value under the key, replacing what was there.</summary>
        public static void Add(string sessionId, string key, object value)
        {
            lock (caches)
            {
                Dictionary<string, object> cache;
                // The first Add for a session creates its inner map.
                if (!caches.TryGetValue(sessionId ?? string.Empty, out cache))
                {
                    cache = new Dictionary<string, object>();
                    caches[sessionId ?? string.Empty] = cache;
                }
                cache[key] = value;
            }
        }

        public static void Remove(string key)
        {
            Remove(CurrentSessionId, key);
        }

        public static void Remove(string sessionId, string key)
        {
            lock (caches)
            {
                Dictionary<string, object> cache;
                // Removing from an absent session or an absent key does nothing.
                if (caches.TryGetValue(sessionId ?? string.Empty, out cache))
                {
                    cache.Remove(key);
                }
            }
        }

        /// <summary>Drops the objects of every session.</summary>
        public static void ClearAll()
        {
            lock (caches)
            {
                caches.Clear();
            }
        }
    }
}
