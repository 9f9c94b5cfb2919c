/*
 * Caches the records of one master-data type by key and keeps them current with incremental loads.
 * Refresh asks the type's data provider for records changed since lastMaxVersion, replaces them by
 * key and advances the version. GetRecord refreshes lazily: once after Invalidate, and once on the
 * first miss for a key. Keys still absent after that are remembered in missedMap, so repeated
 * lookups do not reach the provider. Clear empties the table, resets the version to 0 and sets the
 * refresh flag, so the next GetRecord reloads everything.
 */
using System;
using System.Collections.Generic;


using Galbenia.Web.Script;
using System.Collections;
using Galbenia.Common;

namespace Galbenia.XiWa.Script
{
	/// <summary>
	/// XWBaseInfoCache 的摘要说明。
	/// </summary>
	public class XWBaseInfoCache
	{
        #region 成员变量
        /// <summary>
        /// Must be set through TypeName before Refresh runs, because it selects the configuration
        /// through XWSettings.FindBaseInfo; an unknown name makes Refresh return without loading.
        /// </summary>
        private string typeName;
        // 标记是否已提交局部更新。
        private bool forceRefresh;
        // 最大版本号
        private int lastMaxVersion = 0;
        // 数据记录的逻辑键值集合
        private Hashtable baseInfoCache = Hashtable.Synchronized(new Hashtable());
        // 检索过但不在缓存中的键值集合。
        private IDictionary<string, bool> missedMap = new Dictionary<string, bool>();
        /// <summary>
        /// Maps KeyField values to KeyId values, and is filled only when the type's configuration
        /// has UseKeyId set.
        /// </summary>
        private IHashObject keyValueIndexs = new HashObject();
        #endregion
        #region 对外属性
        /// <summary>
        /// Exposes the live table, so a caller that removes entries, as XWProfileCache does,
        /// changes the cache directly.
        /// </summary>
        public Hashtable BaseInfoCache
        {
            get { return baseInfoCache; }
        }

        public string TypeName
        {
            set { typeName = value; }
        }

        public XWBaseInfoCache()
        {
        }
        #endregion

        #region 主动更新缓存的代码
        public void Invalidate()
        {
            forceRefresh = true;
        }

        #endregion

        #region 调用由 XWGridColumnConfig 、 XWGridConfig 等控件使用的 API ＝＝＝＝＝

        internal IHashObject KeyValueIndexs
        {
            get { return keyValueIndexs; }
        }
        /// <summary>
        /// 取得某数据记录。
        /// </summary>
        /// <param name="keyValue">键值</param>
        /// <returns>数据记录</returns>
        public IHashObject GetRecord(object keyValue)
        {
            if (forceRefresh)
            {
                // The flag is cleared before Refresh, so one Invalidate causes one incremental
                // load.
                forceRefresh = false;
                Refresh();
            }
            if (keyValue == null) return null;
            // Keys are compared by their string form, so 5 and "5" find the same record.
            string key = keyValue.ToString();
            IHashObject result = (IHashObject)baseInfoCache[key];

            if (result == null)
            {
                lock (missedMap)
                {
                    // Only the first miss for a key triggers a Refresh. If the record is still
                    // absent afterwards, the key is recorded, and later misses return null without
                    // calling the provider. Such a key is found again only after a Refresh started
                    // some other way brings it into the table.
                    if (!missedMap.ContainsKey(key)) // 如果之前没有访问过，则访问后台。
                    {
                        Refresh();
                        result = (IHashObject)baseInfoCache[key];
                        if (result == null)
                        {
                            missedMap[key] = true;
                        }
                    }
                }
            }
            return result;
        }

        #endregion
        /// <summary>
        /// 刷新缓存。
        /// </summary>
        public void Refresh()
        {
            XWBaseInfoConfig baseInfo = XWSettings.FindBaseInfo(typeName);
            if (baseInfo == null) return;

            // 基础资料的缓存增量更新获取方式：通过缓存数据提供程序获取数据delta

            string baseInfoMaxVersionField = baseInfo.BaseInfoMaxVersionField;
            // The version field comes from the type's configuration, falling back to the global
            // setting, and is lowercased before lookup; if both are empty the call throws.
            if (string.IsNullOrEmpty(baseInfoMaxVersionField))
                baseInfoMaxVersionField = XWSettings.BaseInfoMaxVersionField;
            if (!string.IsNullOrEmpty(baseInfoMaxVersionField))
                baseInfoMaxVersionField = baseInfoMaxVersionField.ToLower();
            if (string.IsNullOrEmpty(baseInfoMaxVersionField))
            {
                throw new InvalidOperationException(string.Format("没有设置【{0}】BaseInfoMaxVersionField字段", typeName));
            }

            IXWBaseInfoCacheDataProvider cacheDataProvider = baseInfo.GetCacheDataProvider();
            // Only records changed since lastMaxVersion are requested. After Clear the version is
            // 0, so the whole set is loaded again.
            IHashObjectList deltaData = cacheDataProvider.GetDelta(lastMaxVersion);

            // With UseKeyId the cache is keyed by KeyId; otherwise it is keyed by KeyField.
            // Records with an empty key are skipped.
            string keyField = baseInfo.UseKeyId ? baseInfo.KeyId : baseInfo.KeyField;
            for (int i = 0; i < deltaData.Count; i++)
            {
                IHashObject info = deltaData[i];
                string keyValue = info.GetValue<string>(keyField);
                if (string.IsNullOrEmpty(keyValue))
                {
                    continue;
                }
                // Hashtable.Add throws on an existing key, so the old record is removed first and
                // the newer record from the delta replaces it.
                if (baseInfoCache.ContainsKey(keyValue)) baseInfoCache.Remove(keyValue);
                baseInfoCache.Add(keyValue, info);

                // A record without a version value is still cached, but it neither updates
                // keyValueIndexs nor advances lastMaxVersion.
                if (!info.ContainsKey(baseInfoMaxVersionField) || info[baseInfoMaxVersionField] == null)
                    continue;
                if (baseInfo.UseKeyId)
                    keyValueIndexs[info.GetValue<string>(baseInfo.KeyField)] = info.GetValue<string>(baseInfo.KeyId);
                // Example: with lastMaxVersion 10 and delta versions 12 then 11, the value becomes
                // 12, so the next Refresh asks only for changes after 12.
                lastMaxVersion = Math.Max(lastMaxVersion, info.GetValue<int>(baseInfoMaxVersionField)); 
            }
        }
		
		/// <summary>
		/// 清空基础资料缓存。
		/// </summary>
        public void Clear()
        {
            // Setting the refresh flag makes the next GetRecord reload from version 0, instead of
            // returning nulls from the empty table.
            baseInfoCache.Clear();
            lastMaxVersion = 0;
            Invalidate();
        }      

    }
}
