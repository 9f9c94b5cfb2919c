/*
 * Runs database upgrade and repair steps for one account database, chosen by name and reached
 * through a connection string built from the CarpaDbConn setting. UpdateStoreProc first backs up
 * the database, to the cloud or to a local file, and then updates stored procedures. UpdateAccount
 * updates the account and sets its compatibility level. Both then make the upgraded database the
 * System user's default account, a step skipped when the name is empty. Initialize picks the page
 * title from the info parameter.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class UpdateSystemService : PageService
    {
        /// <summary>
        /// 初始化页面
        /// </summary>  
        public override void Initialize()
        {
            base.Initialize();

            DoSetTitle();
        }

        /// <summary>
        /// DoContain checks whether info occurs inside the second string. Info values such as 1, 2,
        /// 3, 6 or 12 select the upgrade title, 4 selects the repair title, and any other value
        /// leaves the title unset.
        /// </summary>
        internal void DoSetTitle()
        {
            if (DoContain(PageParams.GetValue<string>("info"), "1236"))
                Context["Title"] = "系统升级";
            else if (DoContain(PageParams.GetValue<string>("info"), "4"))
                Context["Title"] = "账套修复";
        }

        [WebMethod, NeedSyncProxy]
        public string UpdateStoreProc(string dbName)
        {
            string connstr = GetAccountConnectionString(dbName);
            DataBaseHelper dataHelper = new DataBaseHelper(connstr);
            // Backup failures are caught and ignored, so the procedure update below runs even when
            // no backup was made.
            try
            {
                // 先判断是否是云端，然后执行相应备份
                if (ConfigCommon.GetLogOnConfig("UseFZCloud", "", "CLIENT", "ClientConfig").Equals("T"))
                {
                    // 抓取系统自己的备份
                    string result = "";
                    dataHelper.CalmebexCloudBackUpDataBase(dbName, ref result);
                }
                else
                {
                    DateTime now = DateTime.Now;
                    // The name joins the database name, the current time to the second and the
                    // hundredths of a second.
                    string myBackFileName = string.Format("{0}{1}-{2}", dbName, now.ToString("yyyy-MM-dd@HH-mm-ss"), now.ToString("ff")); //备份文件名字
                    string backupPath = CommonFunc.GetBackUpPath(dbName);    // 保存备份文件路径
                    string allPath = string.Format("{0}{1}", backupPath, myBackFileName);

                    // The backup is skipped when a file already exists at that path.
                    if (!File.Exists(allPath))
                        dataHelper.BackupDataBase(dbName, myBackFileName);
                }
            }
            catch
            { }

            string updateResult = dataHelper.UpdateStoreProc();

            if (!string.IsNullOrEmpty(dbName))      //安装时不需要执行
            {
                SystemAccCommon.UpdateOneSysAccUser(dbName); //修改System用户的默认账套为升级的账套
            }

            return updateResult;
        }

        [WebMethod, NeedSyncProxy]
        public string UpdateAccount(string dbName)
        {
            string connstr = GetAccountConnectionString(dbName);
            DataBaseHelper dataHelper = new DataBaseHelper(connstr);
            string s = dataHelper.UpdateAccount();

            if (!string.IsNullOrEmpty(dbName))      //安装时不需要执行
            {
                using(DbHelper dbh = new DbHelper(ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString(), true))
                {
                    // Runs on the CarpaDbConn connection itself and sets the account's
                    // compatibility level to 90. Doubling ] keeps a name that contains ] inside
                    // the bracketed identifier.
                    string sp = "EXEC sp_dbcmptlevel [{0}], 90";
                    dbh.ExecuteNonQuerySQL(string.Format(sp, dbName.Replace("]", "]]")));
                }
                SystemAccCommon.UpdateOneSysAccUser(dbName); //修改System用户的默认账套为升级的账套
            }

            return s;
        }

        ///清空自动升级表
        [WebMethod, NeedSyncProxy]
        public void ClearAutoUpdateTable(string dbName)
        {
            try
            {
                // Without a database name nothing is cleared, and any error from the truncate is
                // swallowed.
                if (!string.IsNullOrEmpty(dbName))
                {
                    string connstr = GetAccountConnectionString(dbName);

                    using (DbHelper dbh = new DbHelper(connstr, true))
                    {
                        // 清理升级表
                        string clearSql = "Truncate Table T_Gbl_AutoUpdateFileInfo";

                        dbh.ExecuteNonQuerySQL(clearSql);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Swaps the catalog only when the configured string contains exactly Initial
        /// Catalog=Master; as a case-sensitive match; otherwise the string is returned unchanged. A
        /// null dbName becomes an empty catalog.
        /// </summary>
        private static string GetAccountConnectionString(string dbName)
        {
            string connstr = ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString();
            if (connstr.IndexOf("Initial Catalog=Master;") < 0)
                return connstr;

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connstr);
            builder.InitialCatalog = dbName ?? string.Empty;
            return builder.ConnectionString;
        }

        internal bool DoContain(string info, string show)
        {
            return show.IndexOf(info) >= 0;
        }

        /// <summary>
        /// GetVersion and GetVersionNo return fixed strings, and the second keeps its leading
        /// space.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public string GetVersion()
        {
            return "20181115";
        }

        [NeedSyncProxy, WebMethod]
        public string GetVersionNo()
        {
            return " V18.5";
        }

    }
}
