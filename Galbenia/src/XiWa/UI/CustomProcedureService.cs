/*
 * Lets users view, rewrite and restore SQL Server stored procedures, keeping a copy of the text
 * from before the first edit in xw_ProcedureBackup. BaseInfoListQueryPagerSource is placed in the
 * page context as source. It reads a procedure's text from syscomments and splits it into
 * procName, procPara and procContent, adding the full text as sourceProcedureInfo while no backup
 * exists. AlterProcedure reassembles an alter statement from those parts and saves any
 * sourceProcedureInfo it receives as the backup. RevertProcedure replays the backup and deletes
 * it.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script.Internal;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data;
using Galbenia.XiWa.Script;


namespace Galbenia.XiWa.UI
{
    public class CustomProcedureService : DbPageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context.Data.Add("source",new BaseInfoListQueryPagerSource(PageParams, SelfDataAppUtils.GetConnectionString()));
        }

        /// <summary>
        /// Shared with BaseInfoListQueryPagerSource; doubling single quotes lets a procedure name
        /// sit inside the quoted literals built below.
        /// </summary>
        internal static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Expects procName, procPara and procContent, plus sourceProcedureInfo when there is a
        /// backup to keep. The alter and the backup write share one transaction, so a failed backup
        /// also undoes the alter.
        /// </summary>
        [WebMethod]
        public void AlterProcedure(IHashObject data)
        {

            using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
            {
                try
                {
                    dbHelper.FieldNameToLower = false;
                    dbHelper.BeginTransaction();
                    dbHelper.ExecuteNonQuerySQL(BuildeProcedure(data));

                    if (!string.IsNullOrEmpty(data.GetValue<string>("sourceProcedureInfo")))
                    {

                        string procedureName = data.GetValue<string>("procName");
                        DataTable table = dbHelper.ExecuteSQL(string.Format("select id from xw_ProcedureBackup where ProcedureName = '{0}'", EscapeSql(procedureName)));
                        string sql = "";
                        // One backup row per name: an existing row gets its ProcedureInfo replaced
                        // by id. Otherwise a row is inserted without a column list, so the two
                        // values must match xw_ProcedureBackup's insertable columns in order.
                        if (table == null || table.Rows.Count == 0)
                        {
                            sql = "insert into xw_ProcedureBackup values(@procedureName,@procedureInfo)";
                            dbHelper.AddParameter("@procedureName", procedureName);
                            dbHelper.AddParameter("@procedureInfo", data.GetValue<string>("sourceProcedureInfo"));
                            dbHelper.ExecuteNonQuerySQL(sql);
                        }
                        else
                        {
                            sql = "update xw_ProcedureBackup set ProcedureInfo = @procedureInfo where id=@id";
                            dbHelper.AddParameter("@id", table.Rows[0]["id"]);
                            dbHelper.AddParameter("@procedureInfo", data.GetValue<string>("sourceProcedureInfo"));
                            dbHelper.ExecuteNonQuerySQL(sql);
                        }

                    }
                    dbHelper.CommitTransaction();

                }
                catch (Exception ex)
                {
                    dbHelper.RollbackTransaction();
                    throw new Exception(ex.Message);
                }
            }

        }
        private string BuildeProcedure(IHashObject data)
        {
            StringBuilder sb = new StringBuilder("alter  procedure ");
            sb.Append(" " + data.GetValue<string>("procName") + " ");
            sb.Append(data.GetValue<string>("procPara") + " ");
            sb.Append("\r\n as ");
            sb.Append("\r\n begin ");
            sb.Append("\r\n");

            sb.Append(data.GetValue<string>("procContent"));

            sb.Append("\r\n end");
            return sb.ToString();
        }
        /// <summary>
        /// A name with no backup row raises an error instead of reverting anything.
        /// </summary>
        [WebMethod]
        public void RevertProcedure(string procedureName)
        {
            using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
            {
                try
                {
                    dbHelper.BeginTransaction();

                    DataTable table = dbHelper.ExecuteSQL(string.Format("select id, ProcedureInfo from xw_ProcedureBackup where ProcedureName = '{0}'", EscapeSql(procedureName)));
                    if (table == null || table.Rows.Count == 0) throw new Exception("存储过程为系统自带存储过程，无需还原.");

                    // The stored text is trimmed, and its first "create".Length characters are
                    // replaced by alter, so the text must start with create: "CREATE PROCEDURE p
                    // AS ..." becomes "alter PROCEDURE p AS ...".
                    dbHelper.ExecuteNonQuerySQL("alter" + table.Rows[0]["ProcedureInfo"].ToString().Trim().Trim("\r\n".ToCharArray()).Substring("create".Length));
                    // Deleting the backup in the same transaction means the next load finds none
                    // and again returns sourceProcedureInfo, so the next AlterProcedure stores a
                    // fresh backup.
                    dbHelper.ExecuteNonQuerySQL(string.Format("delete xw_ProcedureBackup where id = {0}", table.Rows[0]["id"].ToString()));

                    dbHelper.CommitTransaction();

                }
                catch (Exception ex)
                {
                    dbHelper.RollbackTransaction();
                    throw new Exception(ex.Message);
                }


            }

        }
    }
    [Serializable]
    public class BaseInfoListQueryPagerSource : XWDbPagerDataSource
    {
        #region 构造函数
        public BaseInfoListQueryPagerSource(IHashObject pageParams, string connectString)
            : base(connectString)
        {
            // A null parameter set becomes an empty HashObject so DoQuery's name lookup still
            // runs; a non-null one must really be a HashObject, or the cast throws.
            this.queryParams = pageParams == null ? new HashObject() : (HashObject)pageParams;

        }

        #endregion // 构造函数


        #region DataSource成员

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            dbHelper.FieldNameToLower = false;
            string procName = queryParams.GetValue<string>(STR_ProcedureName);
            string escapedName = CustomProcedureService.EscapeSql(procName);

            string sql = string.Format("select ProcedureName as procName, ProcedureInfo as procContent from xw_ProcedureBackup where [ProcedureName] = '{0}'",escapedName);

            DataTable table = dbHelper.ExecuteSQL(sql);
            // The backup only decides which query runs. Both read the current text from
            // syscomments, but only the second also returns it as sourceProcedureInfo, which
            // AlterProcedure then saves.
            if (table != null && table.Rows.Count != 0)
            {
                // LIKE keeps syscomments text that starts with create and contains procedure, then
                // the name followed by a space, then AS, with any characters allowed between these
                // pieces.
                sql = string.Format("select s.text as procContent, u.name as procName from syscomments s join (select name from sysobjects where xtype='p' and name='{0}') u on s.text like 'create%procedure%'+u.name+' %AS%'",escapedName);
            }
            else
            {
                sql = string.Format("select s.text as procContent, s.text as sourceProcedureInfo,u.name as procName from syscomments s join (select name from sysobjects where xtype='p' and name='{0}') u on s.text like 'create%procedure%'+u.name+' %AS%'",escapedName);
            }
        table=dbHelper.ExecuteSQL(sql);
            if (table == null || table.Rows.Count == 0)
            {
                throw new Exception(string.Format("未能找到名为【{0}】的存储过程", procName));
            }
            RedoDataTable(table);

            return table;
        }

        private void RedoDataTable(DataTable dataTable)
        {
            try
            {
                string procName = queryParams.GetValue<string>(STR_ProcedureName);dataTable.Columns.Add("procPara");
                DataRow dataRow = dataTable.Rows[0];
                string text = dataRow["procContent"].ToString();
                // The lookarounds count as only when it is not part of a longer word or variable:
                // alias, cast and @as are skipped, while AS and As match.
                int procIndex = Regex.Match(text, @"(?<![\w@#$])as(?![\w@#$])", RegexOptions.IgnoreCase).Index;

                dataRow["procContent"] = SplitBeginAndEnd(text.Substring(procIndex + "as".Length).Trim());
                // Only an @ before as counts, so a procedure without parameters leaves procPara as
                // DBNull.
                int paramIndex = text.IndexOf('@', 0, procIndex);
                if (paramIndex != -1)
                    dataRow["procPara"] = text.Substring(paramIndex, procIndex - paramIndex);
            }
            catch
            {
                throw new Exception("存储过程可能被加密，无法处理");
            }
        }

        private int GetIndex(string str, string subStr)
        {
            return str.IndexOf(subStr, 0, str.Length, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Removes matching outer begin and end repeatedly. Substring from 5 with length minus 8
        /// drops the five letters of begin and three of end, so "begin begin x end end" becomes "
        /// begin x end ", then "begin x end", and finally "x".
        /// </summary>
        private string SplitBeginAndEnd(string content)
        {
            while (content.StartsWith("begin", StringComparison.CurrentCultureIgnoreCase) && content.EndsWith("end", StringComparison.CurrentCultureIgnoreCase))
            {
                content = content.Substring("begin".Length, content.Length - 8).Trim("\r\n".ToCharArray()).Trim();
            }
            return content;
        }
        #endregion // DataSource成员
    }
}
