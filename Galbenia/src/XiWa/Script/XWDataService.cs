/*
 * Web methods for the client: cached base-info lookups by key, base-info children from the host
 * service, stored grid filters, query options and report export counts, business data from
 * registered providers, and running SQL typed by the user after a keyword check. Stored items go
 * through UIConfigJsonFileStore under a category name, with the config GUID or bill number as key.
 */
using System;
using System.Collections.Generic;
using Galbenia.Web.Script;
using Galbenia.Web.Script.UI;
using Galbenia.Web.Common;
using Galbenia.XiWa.Script.Internal;
using Galbenia.XiWa.Script;
using System.Collections;
using Galbenia.Web.Ajax;
using System.Data;
using System.Text.RegularExpressions;

namespace Galbenia.XiWa.Script
{
    public class XWDataService : WebService
    {
        private const string STR_FilterField = "Filter";

        [NeedSyncProxy]
        [Galbenia.Web.Ajax.WebMethod]
        public IHashObject GetCache(string typeName, object[] keyValues)
        {
            // Returns a map from each non-empty key to its cached record, looking up repeated keys
            // once. A missing type cache is invalidated and requested a second time before use.
            // Each key must be a string, or the loop throws InvalidCastException.
            XWProfileCache profileCache = XWProfileCache.Current;
            XWBaseInfoCache baseInfoCache = null;
            baseInfoCache = profileCache.GetBaseInfoCache(typeName);
            if (baseInfoCache == null)
            {
                profileCache.InvalidateBaseInfoCache(typeName);
                baseInfoCache = profileCache.GetBaseInfoCache(typeName);
            }
            IHashObject result = new HashObject();
            foreach (string key in keyValues)
            {
                if (string.IsNullOrEmpty(key)) continue;
                if (!result.ContainsKey(key))
                    result[key] = baseInfoCache.GetRecord(key);
            }
            return result;
        }

        [Galbenia.Web.Ajax.WebMethod]
        public IList GetBaseInfoChildren(string typeName, string parentId)
        {
            // Returns null, not an empty list, when no host service is configured.
            if (XWSettings.HostService == null) return null;
            IHashObjectList list = XWSettings.HostService.GetBaseInfoChildren(typeName, parentId);
            
            return (IList)list;
        }

        [Galbenia.Web.Ajax.WebMethod]
        public IList GetGridFilters(string configGUID)
        {
            IList list = new UIConfigJsonFileStore(STR_FilterField).LoadData(configGUID) as IList;
            // A missing or non-list entry gives an empty list, so this method returns a list in
            // both cases.
            if (list == null)
            {
                return new HashObjectList();
            }
            return list;
        }

        [Galbenia.Web.Ajax.WebMethod]
        public void SaveGridFilters(string configGUID, IList hol)
        {
            new UIConfigJsonFileStore(STR_FilterField).SaveData(configGUID, hol);
        }

        [NeedSyncProxy]
        [Galbenia.Web.Ajax.WebMethod]
        public string GetBusinessData(string displayName, object param)
        {
            // An unknown provider name returns null instead of throwing; param must be an
            // IHashObject or the cast throws.
            if (!XWSettings.BusinessDataProviders.ContainsKey(displayName)) return null;
            IXWBusinessDataProvider provider = XWSettings.BusinessDataProviders[displayName];
            return provider.GetData((IHashObject)param);
        }

        [Galbenia.Web.Ajax.WebMethod]
        [NeedSyncProxy]
        public object GetBusinessParams(string displayName)
        {
            if (!XWSettings.BusinessDataProviders.ContainsKey(displayName)) return null;
            IXWBusinessDataProvider provider = XWSettings.BusinessDataProviders[displayName];
            return provider.GetParams();
        }
        #region 导出报表限制
        const string STRING_REPORTLIMIT = "ReportLimit";
        /// <summary>
        /// Replaces what is stored for billNo with a one-entry map holding the count under
        /// RecordCount.
        /// </summary>
        [Galbenia.Web.Ajax.WebMethod]
        public void SaveReportRecord(string billNo, int count)
        {
            IHashObject param = new HashObject();
            param.Add(STRING_RECORDCOUNT, count);
            new UIConfigJsonFileStore(STRING_REPORTLIMIT, false).SaveData(billNo, param);
        }

        const string STRING_REPORTLIMITBYUSERID = "ReportLimitByUserId";
        const string STRING_RECORDCOUNT = "RecordCount";
        const string STRING_USERID = "UserId";

        /// <summary>
        /// Stores the count together with the current login user's GUID under billNo.
        /// </summary>
        [Galbenia.Web.Ajax.WebMethod]
        public void SaveReportRecordByUserId(string billNo, int count)
        {
            IHashObject param = new HashObject();
            param.Add(STRING_RECORDCOUNT, count);
            param.Add(STRING_USERID, InternalUtils.GetLoginUserGuid());
            new UIConfigJsonFileStore(STRING_REPORTLIMITBYUSERID).SaveData(billNo, param);
        }

        /// <summary>
        /// Returns 0 when nothing is stored for billNo, otherwise the RecordCount value converted
        /// to int.
        /// </summary>
        [Galbenia.Web.Ajax.WebMethod]
        public int GetReportRecordCountByUserId(string billNo)
        {
            object obj = new UIConfigJsonFileStore(STRING_REPORTLIMITBYUSERID).LoadData(billNo);
            if (obj == null) return 0;
            return Convert.ToInt32(((IHashObject)obj)[STRING_RECORDCOUNT]);
        }

        [Galbenia.Web.Ajax.WebMethod]
        public int GetReportRecordCount(string billNo)
        {
            object obj = new UIConfigJsonFileStore(STRING_REPORTLIMIT, false).LoadData(billNo);
            if (obj == null) return 0;
            return Convert.ToInt32(((IHashObject)obj)[STRING_RECORDCOUNT]);
        }
        #endregion

        #region 查询选项
        const string STRING_QUERYCONDITION = "QueryCondition";
        /// <summary>
        /// Returns the stored value when it is a list, arrays included since they implement IList,
        /// and null when nothing is stored.
        /// </summary>
        [Galbenia.Web.Ajax.WebMethod]
        public IList GetQueryConfig(string configGUID)
        {
            object list = new UIConfigJsonFileStore(STRING_QUERYCONDITION).LoadData(configGUID);
            if (list is IList)
                return (IList)list;
            else
            {
                object[] arr = (object[])list;
                if (arr != null)
                {
                    IList result = new List<string>();
                    foreach (string str in arr)
                        result.Add(str);
                    return result;
                }
                return null;
            }
        }

        [Galbenia.Web.Ajax.WebMethod]
        public void SaveQueryConfig(string configGUID, IList  list)
        {
            new UIConfigJsonFileStore(STRING_QUERYCONDITION).SaveData(configGUID, list);
        }
        #endregion

        #region 超级查询
        /// <summary>
        /// Runs the given SQL and returns all rows as an item list after rejecting text that
        /// contains delete, truncate, drop, alter, update or insert as a whole word in any case.
        /// </summary>
        [Galbenia.Web.Ajax.WebMethod(EnableSession = true)]
        public object QueryImportData(string sql)
        {
            string[] keywords = new string[] { "delete", "truncate", "drop", "alter", "delete", "update", "insert" };
            CheckSql(sql, keywords);
            using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
            {
                DataTable dt = dbHelper.ExecuteSQL(sql);
                object obj = DbHelper.DataTableToItemList(dt, 0, dt.Rows.Count);
                return obj;
            }
        }

        /// <summary>
        /// Allows data changes but still rejects truncate, drop and alter, and returns the row
        /// count from ExecuteNonQuerySQL.
        /// </summary>
        [Galbenia.Web.Ajax.WebMethod(EnableSession = true)]
        public int RunImportData(string sql)
        {
            string[] keywords = new string[] { "truncate", "drop", "alter"};
            CheckSql(sql, keywords);
            using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
            {
                return dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Lowercases the SQL and throws a plain Exception naming the first listed keyword found.
        /// </summary>
        private void CheckSql(string sql, string[] keywords)
        {
            foreach (string keyword in keywords)
            {
                if (IsKeywordExist(sql.ToLower(), keyword))
                    throw new Exception(string.Format("【{0}】为非法字符，无法执行!", keyword));
            }
        }

        /// <summary>
        /// The \b word boundaries mean deleted or drop_x do not match, while DROP TABLE matches
        /// once lowercased.
        /// </summary>
        private bool IsKeywordExist(string sql, string keyword)
        {
            return Regex.IsMatch(sql, @"\b" + Regex.Escape(keyword) + @"\b");
        }
        #endregion
    }
}
