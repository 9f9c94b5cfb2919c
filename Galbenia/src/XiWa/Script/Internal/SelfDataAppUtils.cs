/*
 * Builds a database helper for the custom master data tables, taking its connection string from
 * the account key held in the current session; the two table names are set once when the class is
 * first used.
 */
using System;
using Galbenia.Expressions;

using System.Web;
using Galbenia.Web.Script;

namespace Galbenia.XiWa.Script.Internal
{
	internal static class SelfDataAppUtils
	{
        /// <summary>
        /// Static and not readonly, so these names can be reassigned at run time and every later
        /// caller sees the change.
        /// </summary>
        internal static string XWSelfDataTypeTable;
        internal static string XWSelfDataTable;
        static SelfDataAppUtils()
        {
            XWSelfDataTypeTable = "xw_SelfDataType";
            XWSelfDataTable = "xw_SelfData";
        }

		/// <summary>
        /// 根据一台数据技术员的配置构建相应的数据库操作对象。
		/// </summary>
		internal static Galbenia.Web.Script.DbHelper CreateDbHelper()
		{
            // When XiWa3 is off, the null connection string is passed on to the helper unchanged.
            string connectionString = GetConnectionString();
            return new Galbenia.Web.Script.DbHelper(connectionString, true);
		}

        /// <summary>
        /// 获取自定义基础资料所在数据库的连接字符串。
        /// </summary>
        internal static string GetConnectionString()
        {
            // Returns null when XiWa3 is off. Otherwise the session account key itself is used as
            // the connection string.
            if (!XWSettings.UseXiWa3) return null;
            object profileKeyValue = HttpContext.Current.Session[XWSettings.ProfileKeySessionVarName];
            // Needs HttpContext.Current and a session; a session with no account key throws rather
            // than returning null.
            if (profileKeyValue == null) throw new Exception("会话中未指定帐套值!");
            string connectionString = profileKeyValue.ToString();
            return connectionString;
        }
    }
}
