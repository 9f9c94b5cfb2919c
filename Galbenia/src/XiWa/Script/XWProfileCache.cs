/*
 * Keeps one set of master-data caches per account, found through the account key in the current
 * session. Current creates the object for an account on first use, and each object maps type names
 * to XWBaseInfoCache instances. A type's cache is created by InvalidateBaseInfoCache, which fills
 * it from the store; later invalidations only mark it for an incremental refresh. GetBaseInfoCache
 * returns null for a type whose cache has not been created. Every public method throws for a type
 * unknown to XWSettings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;

namespace Galbenia.XiWa.Script
{
	/// <summary>
	/// XWProfileCache
	/// </summary>
    public class XWProfileCache
    {
        /// <summary>
        /// Keyed by the raw session value, not by its hash. Reads in Current go through the
        /// synchronized wrapper without taking the lock; only creation takes it.
        /// </summary>
        private static readonly Hashtable profileCaches = Hashtable.Synchronized(new Hashtable());

        public static XWProfileCache Current
        {
            get
            {
                object profileKeyValue = HttpContext.Current.Session[XWSettings.ProfileKeySessionVarName];
                // Current throws when the session has no account key; there is no shared fallback.
                if (profileKeyValue == null)
                    throw new InvalidOperationException("帐套为空!");
                XWProfileCache result = (XWProfileCache)profileCaches[profileKeyValue];

                // 使用双检锁技术实施自动初始化。
                if (result == null)
                {
                    lock (profileCaches)
                    {
                        // Reading again under the lock stops two requests from creating two caches
                        // for one account.
                        result = (XWProfileCache)profileCaches[profileKeyValue];
                        if (result == null)
                        {
                            result = new XWProfileCache();
                            profileCaches[profileKeyValue] = result;
                        }
                    }
                }
                return result;
            }
        }

         /// <summary>
         /// This plain Dictionary is read and written only under a lock on it.
         /// </summary>
         private IDictionary<string, XWBaseInfoCache> baseInfoCaches = new Dictionary<string, XWBaseInfoCache>();

        #region 主动更新缓存的代码

		/// <summary>
		/// 将基础资料标记为过期。
		/// </summary>
		/// <param name="typeName">类型名称</param>
        public void InvalidateBaseInfoCache(string typeName)
        {
            if (XWSettings.FindBaseInfo(typeName) == null)
                throw new Exception(typeName + "未注册");

            XWBaseInfoCache existing;
            lock (baseInfoCaches)
            {
                // The lookup and the creation below take the lock separately. The ContainsKey test
                // inside the second lock keeps a cache created in between from being replaced.
                baseInfoCaches.TryGetValue(typeName, out existing);
            }
            if (existing != null)
            {
                existing.Invalidate();
            }
            // 支持类型动态创建
            else
            {
                lock (baseInfoCaches)
                {
                    if (!baseInfoCaches.ContainsKey(typeName))
                    {
                        XWBaseInfoCache cache = new XWBaseInfoCache();
                        cache.TypeName = typeName;
                        // The first Refresh runs inside the lock and starts from version 0, so
                        // other callers for this account wait while the type is fully loaded.
                        cache.Refresh();
                        baseInfoCaches[typeName] = cache;
                    }
                }
            }
        }
		
		/// <summary>
		/// 清空基础资料缓存。
		/// </summary>
		/// <param name="typeName">类型名称</param>
        public void ClearBaseInfoCache(string typeName)
        {
            if (XWSettings.FindBaseInfo(typeName) == null)
                throw new Exception(typeName + "未注册");

            lock (baseInfoCaches)
            {
                if (baseInfoCaches.ContainsKey(typeName))
                {
                    // A type without a cache is ignored. Clear empties the records and resets the
                    // version, so the next GetRecord reloads everything.
                    baseInfoCaches[typeName].Clear();
                }
            }
        }

        public void RemoveBaseInfoCache(string typeName, string key)
        {
            if (XWSettings.FindBaseInfo(typeName) == null)
            {
                throw new Exception(typeName + "未注册");
            }

            XWBaseInfoCache cache;
            lock (baseInfoCaches)
            {
                baseInfoCaches.TryGetValue(typeName, out cache);
            }
            // Only the record is dropped and lastMaxVersion stays. A later Refresh brings the key
            // back only if the store reports a version above it. A later GetRecord for the key
            // triggers a Refresh unless the key is already recorded as missed.
            if (cache == null) return;
            Hashtable table = cache.BaseInfoCache;
            if (table == null) return; 
            if (table.ContainsKey(key)) table.Remove(key);           
        }
        #endregion

        #region 调用由 XWGridColumnConfig 、 XWGridConfig 等控件使用的 API ＝＝＝＝＝

		/// <summary>
		/// 取得某基础资料的缓存。
		/// </summary>
		/// <param name="typeName">类型名称</param>
		/// <returns>基础资料缓存</returns>
        public XWBaseInfoCache GetBaseInfoCache(string typeName)
        {
            if (XWSettings.FindBaseInfo(typeName) == null)
                throw new Exception(typeName + "未注册");

            lock (baseInfoCaches)
            {
                // Null means this account has not yet run InvalidateBaseInfoCache for the type.
                if (!baseInfoCaches.ContainsKey(typeName)) return null;
                return baseInfoCaches[typeName];
            }
        }

        #endregion
    }
}
