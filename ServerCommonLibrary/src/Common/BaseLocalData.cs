/*
 * Reads one field from a locally cached base record, found by a cache type name and a record key,
 * through XWProfileCache.Current. Both lookup paths follow the same steps. They make sure the
 * type's cache exists, look up the record, and on a miss invalidate the cache and look up once
 * more before giving up. GetBaseFullName returns a string, with an empty string for every failure.
 * GetBasicLocalValue returns a typed value, falling back to the caller's default. The short
 * getters each fix one type name and one field name and call GetBaseFullName.
 */
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Common
{
   /// <summary>
   /// Holds no state of its own: every result depends on what XWProfileCache.Current holds at the
   /// moment of the call.
   /// </summary>
   public static class BaseLocalData
    {

        /// <summary>
        /// Returns the requested field as a string, or an empty string when the key is empty or no
        /// record is found even after one invalidation. The field name is not checked against the
        /// record, so whatever GetValue&lt;string&gt; yields for an absent field is passed through.
        /// It serves any string field, which is how the user-code getters below use it.
        /// </summary>
        public static string GetBaseFullName(string typeName, string keyId, string fieldName)
        {
            // A null or empty key returns before the cache is touched, so it never causes an
            // invalidation.
            if (string.IsNullOrEmpty(keyId))
                return "";

            // When no cache exists yet for the type, the code relies on invalidation to make one
            // available, because the next lines use GetBaseInfoCache(typeName) without another
            // null check.
            if (XWProfileCache.Current.GetBaseInfoCache(typeName) == null)
                XWProfileCache.Current.InvalidateBaseInfoCache(typeName);

            IHashObject ho = XWProfileCache.Current.GetBaseInfoCache(typeName).GetRecord(keyId);
            // A miss may mean the cache was built before the record existed, so it is invalidated
            // and the lookup repeated exactly once. Each lookup of a key that truly does not exist
            // costs one invalidation.
            if (ho == null)
            {
                XWProfileCache.Current.InvalidateBaseInfoCache(typeName);
                ho = XWProfileCache.Current.GetBaseInfoCache(typeName).GetRecord(keyId);
            }
            // Still missing after the retry. The empty string means not found, and callers can't
            // tell it apart from a stored empty value.
            if (ho == null) return "";
            return ho.GetValue<string>(fieldName);
        }
      
        /// <summary>
        /// 调取基础档案本地数据的某个字段值
        /// </summary>
        /// <typeparam name="T">字段值类型</typeparam>
        /// <param name="typeName">基本档案名称</param>
        /// <param name="field">字段名称</param>
        /// <param name="typeid">基础档案主键</param>
        /// <param name="defaultValue">默认值</param>
        /// <returns>返回字段值</returns>
        public static T GetBasicLocalValue<T>(string typeName, string field, string typeid, T defaultValue)
        {
            // Same fetch-and-retry path as GetBaseFullName, but every failure ends in
            // defaultValue; here an empty or null key returns it at once.
            if (string.IsNullOrEmpty(typeid))
                return defaultValue;

            if (XWProfileCache.Current.GetBaseInfoCache(typeName) == null)
                XWProfileCache.Current.InvalidateBaseInfoCache(typeName);

            IHashObject ho = XWProfileCache.Current.GetBaseInfoCache(typeName).GetRecord(typeid);
            if (ho == null)
            {
                XWProfileCache.Current.InvalidateBaseInfoCache(typeName);
                ho = XWProfileCache.Current.GetBaseInfoCache(typeName).GetRecord(typeid);
            }
            // Unlike GetBaseFullName, an empty record or one without the field also yields
            // defaultValue, so GetValue below is reached only when the field key is present.
            if (ho == null || ho.Count == 0 || !ho.ContainsKey(field))
                return defaultValue;
            return ho.GetValue<T>(field, defaultValue);
        }
      
        /// <summary>
        /// 调取基础档案本地数据的某个字段值
        /// </summary>
        /// <param name="typeName">基本档案名称</param>
        /// <param name="field">字段名称</param>
        /// <param name="typeid">基础档案主键</param>
        /// <returns>返回字段值</returns>
        public static double GetBasicLocalValueByDouble(string typeName, string field, string typeid)
        {
            // Fixes T to double with 0 as the default. An empty typeid, an unknown record or a
            // missing field all read as 0; for example, an empty typeid returns 0 without touching
            // the cache.
            return BaseLocalData.GetBasicLocalValue<double>(typeName, field, typeid, 0);
        }


        /// <summary>
        /// Each getter below hard-codes one cache type name and one field name. For example,
        /// GetAtypeUserCode(id) reads record id from the "atypecw" cache and returns its
        /// "ausercode" field, or an empty string if id is empty or unknown.
        /// </summary>
        public static string GetAtypeUserCode(string typeId)
        {
            return GetBaseFullName("atypecw", typeId, "ausercode");
        }

        public static string GetAtypeFullName(string typeId)
        {
            return GetBaseFullName("atypecw", typeId, "afullname");
        }

        public static string GetBtypeFullName(string typeId)
        {
            return GetBaseFullName("btype", typeId, "bfullname");
        }

        public static string GetBctypeUserCode(string typeId)
        {
            return GetBaseFullName("bctype", typeId, "bcbusercode");
        }

        public static string GetBctypeFullName(string typeId)
        {
            return GetBaseFullName("bctype", typeId, "bcbfullname");
        }

        /// <summary>
        /// This getter and the next read the "bvtype" cache with the bvb-prefixed fields.
        /// </summary>
        public static string GetBstypeUserCode(string typeId)
        {
            return GetBaseFullName("bvtype", typeId, "bvbusercode");
        }

        public static string GetBstypeFullName(string typeId)
        {
            return GetBaseFullName("bvtype", typeId, "bvbfullname");
        }

        public static string GetBwtypeFullName(string typeId)
        {
            return GetBaseFullName("bwtype", typeId, "bwbfullname");
        }

        public static string GetPtypeFullName(string typeId)
        {
            return GetBaseFullName("ptype", typeId, "pfullname");
        }

        public static string GetEtypeUserCode(string typeId)
        {
            return GetBaseFullName("employee", typeId, "eusercode");
        }

        public static string GetEtypeFullName(string typeId)
        {
            return GetBaseFullName("employee", typeId, "efullname");
        }

        public static string GetKtypeFullName(string typeId)
        {
            return GetBaseFullName("stock", typeId, "kfullname");
        }

        public static string GetDtypeUserCode(string typeId)
        {
            return GetBaseFullName("department", typeId, "dusercode");
        }

        public static string GetDtypeFullName(string typeId)
        {
            return GetBaseFullName("department", typeId, "dfullname");
        }

        public static string GetRtypeFullName(string typeId)
        {
            return GetBaseFullName("areatype", typeId, "rfullname");
        }

        public static string GetBrandTypeFullName(string typeId)
        {
            return GetBaseFullName("brandtype", typeId, "tfullname");
        }

        public static string GetCustom1FullName(string typeId)
        {
            return GetBaseFullName("custom1", typeId, "ffullname");
        }

        public static string GetCustom2FullName(string typeId)
        {
            return GetBaseFullName("custom2", typeId, "sfullname");
        }

        public static string GetCustom3FullName(string typeId)
        {
            return GetBaseFullName("custom3", typeId, "c3fullname");
        }

        public static string GetCustom4FullName(string typeId)
        {
            return GetBaseFullName("custom4", typeId, "c4fullname");
        }

        public static string GetWtypeFullName(string typeId)
        {
            return GetBaseFullName("workshop", typeId, "wfullname");
        }

        public static string GetMtyepUserCode(string typeId)
        {
            return GetBaseFullName("mtype", typeId, "musercode");
        }

        public static string GetMtyepFullName(string typeId)
        {
            return GetBaseFullName("mtype", typeId, "mfullname");
        }

        public static string GetGZtypeFullName(string typeId)
        {
            return GetBaseFullName("gztype", typeId, "gzfullname");
        }

        public static string GetGxtypeFullName(string typeId)
        {
            return GetBaseFullName("gxtype", typeId, "gxfullname");
        }

        public static string GetPositionFullName(string typeId)
        {
            return GetBaseFullName("position", typeId, "psfullname");
        }
        public static string GetTItypeFullName(string typeId)
        {
            return GetBaseFullName("titype", typeId, "tifullname");
        }
        
    }
}
