/*
 * Web methods behind a custom-report setup page that keep report definitions in the
 * xw_CustomReport table together with the SQL Server stored procedures they run. An uploaded
 * script is screened for four keywords and executed. The parameters of its procedure are then read
 * back through SqlCommandBuilder.DeriveParameters so the client can fill them in. DeleteProc and
 * SaveData call XWTableManager.CreateCustomReport before touching the table. System reports are
 * kept in XWSettings.SystemReports instead of the table.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.XiWa.Script.Internal;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data;
using System.IO;
using System.Web;
using Galbenia.Web;

namespace Galbenia.Web.UI
{
    public class CustomReportConfigService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        public IHashObject SaveUploadData(FileInfo fileInfo)
        {
            IHashObject hashObject = new HashObject();
            using (StreamReader reader = new StreamReader(fileInfo.file.InputStream))
            {
                string text = reader.ReadToEnd();
                // The test is a case-insensitive substring search over the whole text, so a match
                // anywhere, even inside a longer identifier such as dropDate, rejects the upload.
                if (IsExist(text, "delete") || IsExist(text, "truncate") || IsExist(text, "drop") || IsExist(text, "alter"))
                {
                    throw new Exception("导入的存储过程包含非法字符【delete】【truncate】【drop】【alter】,无法导入成功。");
                }
                string procName = GetProcName(text);
                using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
                {
                    // The script runs as one batch and must create the procedure named in it,
                    // because the derivation below looks that procedure up on the server.
                    dbHelper.ExecuteNonQuerySQL(text);

                    dbHelper.Command.CommandText = procName;
                    dbHelper.Command.CommandType = CommandType.StoredProcedure;
                    // DeriveParameters fills Command.Parameters from the server's definition; it
                    // needs CommandType.StoredProcedure and a SqlCommand behind the DbHelper,
                    // otherwise the cast throws.
                    SqlCommandBuilder.DeriveParameters((SqlCommand)dbHelper.Command);

                    // The return value comes first in the derived list, and removing it leaves
                    // only the parameters the caller supplies.
                    if (dbHelper.Command.Parameters[0].ParameterName == "@RETURN_VALUE") dbHelper.Command.Parameters.RemoveAt(0);

                    foreach (DbParameter param in dbHelper.Command.Parameters)
                    {
                        hashObject.Add(param.ParameterName, "");
                    }
                    hashObject.Add("procName", procName);
                }
            }
            return hashObject;
        }

        private string GetProcName(string text)
        {
            int procIndex = GetIndex(text, "procedure");
            string subString = "";
            if (procIndex == -1)
            {
                procIndex = GetIndex(text, "proc");
            }
            else
            {

                subString = text.Substring(procIndex + "procedure".Length).Trim();
                int index = 0;
                // The earlier of carriage return and space ends the name, which covers a name
                // followed by parameters and a name followed by a line break; if neither occurs,
                // index stays 0 and the name is empty.
                if (subString.IndexOf('\r') != -1 && subString.IndexOf(' ') != -1)
                {
                    if (subString.IndexOf('\r') < subString.IndexOf(' '))
                    {
                        index = subString.IndexOf('\r');
                    }
                    else
                    {
                        index = subString.IndexOf(' ');
                    }
                }
                else if (subString.IndexOf('\r') != -1)
                {
                    index = subString.IndexOf('\r');
                }
                else if (subString.IndexOf(' ') != -1)
                {
                    index = subString.IndexOf(' ');
                }

                return subString.Substring(0, index);
            }
            if (procIndex == -1) return "";
            else
            {
                subString = text.Substring(procIndex + "proc".Length).Trim();
                return subString.Substring(0, subString.IndexOf(' '));
            }
        }
        /// <summary>
        /// Both helpers compare case-insensitively under the current culture, so DROP, Drop and
        /// drop are treated alike.
        /// </summary>
        private int GetIndex(string str, string subStr)
        {
            return str.IndexOf(subStr, 0, str.Length, StringComparison.CurrentCultureIgnoreCase);
        }
        private bool IsExist(string str, string subStr)
        {
            return str.IndexOf(subStr, 0, str.Length, StringComparison.CurrentCultureIgnoreCase) != -1;
        }
        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted T-SQL literal: it's becomes
        /// it''s. Null passes through.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Brackets each dot-separated part after trimming spaces and outer brackets, and doubles
        /// inner closing brackets: dbo.[my proc] becomes [dbo].[my proc] and a]b becomes [a]]b].
        /// </summary>
        private static string QuoteName(string name)
        {
            if (name == null) return null;
            string[] parts = name.Split('.');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = "[" + parts[i].Trim().Trim('[', ']').Replace("]", "]]") + "]";
            return string.Join(".", parts);
        }
        /// <summary>
        /// The row delete and the drop share one transaction, so a failure in the drop also brings
        /// the report row back.
        /// </summary>
        [WebMethod]
        public void DeleteProc(string procedureName)
        {
            using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
            {
                try
                {
                    dbHelper.BeginTransaction();

                    // Creating the table on demand keeps the delete from failing on a database
                    // that has never stored a report.
                    XWTableManager.CreateCustomReport(dbHelper);

                    dbHelper.ExecuteNonQuerySQL(string.Format("delete from xw_CustomReport where [ProcedureName] = '{0}'", EscapeSql(procedureName)));

                    if (dbHelper.ExecuteIntSQL(string.Format("select 1 from sysobjects where xtype='p' and name='{0}'", EscapeSql(procedureName))) != 0)
                        dbHelper.ExecuteNonQuerySQL(string.Format("drop proc {0}",QuoteName(procedureName)));

                    dbHelper.CommitTransaction();


                    XWDataService xw = new XWDataService();
                    xw.SaveQueryConfig(procedureName, null);
                }
                catch (Exception ex)
                {
                    dbHelper.RollbackTransaction();
                    throw new Exception(ex.Message);
                }
            }
        }
        /// <summary>
        /// isAddState has three cases, and the check for the text "false" applies to both branches:
        /// "false" rejects the call, null updates ReportInfo on the existing row, and any other
        /// value inserts a new row with its caption. A system report replaces its entry in
        /// XWSettings.SystemReports only when the key already exists.
        /// </summary>
        [WebMethod]
        public void SaveData(string procedureName, string caption, string reportInfo,string isAddState,bool isSystemReport)
        {
            if (isAddState == "false") throw new Exception("非系统正常触发事件");

            
            if (isSystemReport)
            {
                if (!XWSettings.SystemReports.ContainsKey(procedureName))
                    throw new Exception("该系统报表已经被删除，请关闭页面");

                XWSettings.SystemReports[procedureName] = reportInfo;
            }
            else
            {
                using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
                {
                    XWTableManager.CreateCustomReport(dbHelper);

                    string sqlProc = "";
                    if (isAddState == null)
                    {
                        sqlProc = "update xw_CustomReport set [ReportInfo] = @reportInfo where [ProcedureName] = @procedureName";
                        dbHelper.AddParameter("@procedureName", procedureName);
                        dbHelper.AddParameter("@reportInfo", reportInfo);
                        dbHelper.ExecuteNonQuerySQL(sqlProc);
                        // The update path returns here, so it invalidates the __CustomReportConfig
                        // client cache itself instead of sharing the call after the insert.
                        Settings.InvalidateClientCache("__CustomReportConfig");
                        return;
                    }

                    sqlProc = "insert into xw_CustomReport([ProcedureName],[Caption],[ReportInfo]) values(@procedureName,@caption,@reportInfo)";


                    dbHelper.AddParameter("@procedureName", procedureName);
                    dbHelper.AddParameter("@caption", caption);
                    dbHelper.AddParameter("@reportInfo", reportInfo);
                    dbHelper.ExecuteNonQuerySQL(sqlProc);
                    Settings.InvalidateClientCache("__CustomReportConfig");
                }
            }
        }
    }

    /// <summary>
    /// Carries the posted file to SaveUploadData, which reads file.InputStream; inside this
    /// namespace the name resolves to this class rather than to the imported System.IO.FileInfo.
    /// </summary>
    public class FileInfo
    {
        public HttpPostedFile file;

    }


}
