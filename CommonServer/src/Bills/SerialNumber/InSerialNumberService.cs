/*
 * Backs a serial-number entry page and its web methods. Initialize copies page parameters into
 * Context and adds display names read from the ptype, stock and custom1–custom4 tables. The web
 * methods read the default numbering rule and a rule's snlex value, and record the highest number
 * used per rule and date. They also count how often each connector is used, check serial numbers
 * through stored procedures or direct queries, and export serial numbers to an .xlsx file. Every
 * method opens and disposes its own DbHelper, so the only state the members share is Context and
 * PageParams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Web.Ajax;
using System.Data;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using System.IO;

namespace CommonServer.Bills.SerialNumber
{
    /// <summary>
    /// InSerialNumberService
    /// </summary>
    public class InSerialNumberService : SerialNumberParentService
    {
        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Context["title"] = "序列号录入";
            Context["dataSource"] = null;
            // The page's query parameters are stored as a copy made by Clone.
            Context["queryParams"] = PageParams.Clone();

            IHashObject resultHash = new HashObject();
            // This lookup runs before the remaining Context values are set, so a missing item
            // stops Initialize before they are filled.
            resultHash = GetPType(PageParams["PtypeId"].ToString());

            Context["pusercode"] = resultHash.GetValue<string>("pusercode");
            Context["pfullname"] = resultHash.GetValue<string>("pfullname");
            Context["number"] = PageParams["BillNumber"].ToString();
            // The quantity is shown as a positive number. For example, a Qty that ToQty reads as
            // -3 is stored as 3.
            Context["qty"] = Math.Abs(Func.ToQty(PageParams["Qty"].ToString()));//数量
            // Unlike the custom-attribute lookups below, GetKName has no empty-id shortcut and
            // queries the stock table even for an empty id.
            Context["kfullname"] = GetKName(PageParams["KtypeId"].ToString()); //仓位名称

            Context["blockno"] = PageParams["BlockNo"].ToString(); //批号
            Context["date"] = PageParams["Date"].ToString(); //日期
            // The four custom-attribute names return an empty string without querying when their
            // id is empty.
            Context["userdefined01"] = GetFZName(PageParams["FZtypeId"].ToString());//辅助属性
            Context["userdefined02"] = GetSZName(PageParams["SZtypeId"].ToString());//色组名称
            Context["userdefined03"] = GetC3Name(PageParams["Custom3"].ToString());//自定义3名称
            Context["userdefined04"] = GetC4Name(PageParams["Custom4"].ToString());//自定义4名称

        }

        /// <summary>
        /// 取存货分类信息
        /// </summary>
        /// <returns></returns>
        private IHashObject GetPType(string ptypeId)
        {
            using (DbHelper MyDBHelper = AppUtils.CreateDBHelper())
            {
                // 查询商品信息
                MyDBHelper.AddParameter("@typeid", ptypeId);
                // The sonnum = 0 filter means a typeid whose row has a non-zero sonnum matches
                // nothing and is treated like a deleted item.
                DataRow row = MyDBHelper.ExecuteFirstRowSQL(
                        "SELECT TOP 1 UserCode, fullname FROM ptype WHERE typeid = @typeid AND sonnum = 0 ");
                // A missing row is reported through CommonFunc.CheckError with the message about a
                // deleted or reclassified item, before any column of row is read.
                CommonFunc.CheckError(row == null, "存货已被删除或分类，请重新选择存货。");

                IHashObject result = new HashObject();
                result["pusercode"] = row["UserCode"].ToString();
                result["pfullname"] = row["fullname"].ToString();
                return result;
            }
        }
        private string GetKName(string ktypeId)
        {
            using (DbHelper MyDBHelper = AppUtils.CreateDBHelper())
            {
                MyDBHelper.AddParameter("@typeid", ktypeId);
                DataRow row = MyDBHelper.ExecuteFirstRowSQL(
                        "SELECT TOP 1  fullname FROM stock WHERE typeid = @typeid");
                // A missing stock row gives an empty name rather than an error, unlike GetPType.
                if (row == null) return "";
                return row["fullname"].ToString();
            }
        }

        /// <summary>
        /// Looks up a name in custom1 by typeid. An empty id gives an empty string, and so does an
        /// id with no row.
        /// </summary>
        private string GetFZName(string fztypeId)
        {
            if (fztypeId == "")
                return "";
            using (DbHelper myhelp = AppUtils.CreateDBHelper())
            {
                myhelp.AddParameter("@typeid", fztypeId);
                DataRow row = myhelp.ExecuteFirstRowSQL(
                    "SELECT TOP 1  fullname FROM custom1 WHERE typeid = @typeid");
                if (row == null) return "";
                return row["fullname"].ToString();
            }
        }

        /// <summary>
        /// Same lookup pattern as GetFZName, but against custom2.
        /// </summary>
        private string GetSZName(string sztypeId)
        {
            if (sztypeId == "")
                return "";
            using (DbHelper myhelp = AppUtils.CreateDBHelper())
            {
                myhelp.AddParameter("@typeid", sztypeId);
                DataRow row = myhelp.ExecuteFirstRowSQL(
                    "SELECT TOP 1  fullname FROM custom2 WHERE typeid = @typeid");
                if (row == null) return "";
                return row["fullname"].ToString();
            }
        }

        /// <summary>
        /// Same lookup pattern as GetFZName, but against custom3.
        /// </summary>
        private string GetC3Name(string sztypeId)
        {
            if (sztypeId == "")
                return "";
            using (DbHelper myhelp = AppUtils.CreateDBHelper())
            {
                myhelp.AddParameter("@typeid", sztypeId);
                DataRow row = myhelp.ExecuteFirstRowSQL(
                    "SELECT TOP 1  fullname FROM custom3 WHERE typeid = @typeid");
                if (row == null) return "";
                return row["fullname"].ToString();
            }
        }

        /// <summary>
        /// Same lookup pattern as GetFZName, but against custom4.
        /// </summary>
        private string GetC4Name(string sztypeId)
        {
            if (sztypeId == "")
                return "";
            using (DbHelper myhelp = AppUtils.CreateDBHelper())
            {
                myhelp.AddParameter("@typeid", sztypeId);
                DataRow row = myhelp.ExecuteFirstRowSQL(
                    "SELECT TOP 1  fullname FROM custom4 WHERE typeid = @typeid");
                if (row == null) return "";
                return row["fullname"].ToString();
            }
        }

        /// <summary>
        /// 获取序列号规则选中默认项
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetSelectedIndex()
        {
            using (DbHelper MyDBHelper = AppUtils.CreateDBHelper())
            {
                string value = "";
                // Reads the id of a rule flagged Default = 1. If several rules carry the flag, the
                // first row the helper returns is used.
                string sql = @"SELECT  isnull(a.id,0) as value FROM SerialNumRules a WHERE a.[Default] = 1 ";
                DataRow dr = MyDBHelper.ExecuteFirstRowSQL(sql);
                // With no default rule the method returns "0" instead of null, so callers get a
                // numeric string in both cases.
                if (dr == null) value = "0";
                else value = dr["value"].ToString();
                return value;
            }
        }

        [WebMethod, NeedSyncProxy]
        public int Getsnlex(int rulesItemValue)
        {
            using (DbHelper MyDBHelper = AppUtils.CreateDBHelper())
            {
                // rulesItemValue is an int, so it is formatted into the SQL as a plain number.
                // snformat is selected but only snlex is read.
                DataRow dr = MyDBHelper.ExecuteFirstRowSQL(
                    string.Format(@"SELECT  a.snformat, a.snlex FROM SerialNumRules a WHERE id = {0}", rulesItemValue));
                // An unknown rule id yields 0.
                if (dr == null) return 0;
                else return AppUtils.ToInt32(dr["snlex"]);
            }
        }

        /// <summary>
        /// 保存最大编号
        /// </summary>
        /// <param name="maxNo"></param>
        [WebMethod, NeedSyncProxy]
        public void SaveMaxNo(string maxName, int rulesItemValue, int maxNo, int vchtype, int ruleId)
        {
            // FactSerialMaxNumber is the default target. Listed voucher types switch it to
            // SerialMaxNumber. For example, vchtype 9 writes to SerialMaxNumber, while vchtype 7
            // stays on FactSerialMaxNumber.
            string tableName = "FactSerialMaxNumber";
            // This list is the same set that CanEdit's first branch plus type 34 covers, and that
            // SerialSelectDataSource checks.
            int[] Vouchtypes = new int[] { 6, 9, 11, 14, 16, 21, 25, 30, 34, 45, 140, 141, 161, 172, 173, 174, 182, 183, 184, 201, 212, 213, 214 };
            foreach (int i in Vouchtypes)
            {
                if (i == vchtype)
                {
                    tableName = "SerialMaxNumber";
                    break;
                }
            }
            // A column name cannot be passed as a parameter, so maxName is quoted as a bracketed
            // identifier with each ] doubled. For example, the name a]b becomes [a]]b].
            string columnName = "[" + (maxName ?? "").Replace("]", "]]") + "]";
            // Format slots: {0} is the current logon date, quoted as a string literal; {1} is
            // maxNo; {2} is the bracketed column; {3} is the table chosen above; {4} is ruleId.
            using (DbHelper MyDBHelper = AppUtils.CreateDBHelper())
            {
                // Inserts a row for the current logon date when none exists for this rule;
                // otherwise updates the row of the rule for that date.
                MyDBHelper.ExecuteNonQuerySQL(
                    string.Format("IF NOT EXISTS(SELECT 1 FROM {3} WHERE date = '{0}' and RuleId={4}) INSERT INTO {3}(Date, {2}, RuleId) VALUES('{0}', {1}, {4}) else update {3} set {2}={1} where date = '{0}' and RuleId={4} ", CurrentUser.GetCurrentLogOnDate(), maxNo, columnName, tableName, ruleId));
            }
        }

        /// <summary>
        /// 保存参照连接符
        /// </summary>
        /// <param name="Connector"></param>
        [WebMethod, NeedSyncProxy]
        public void SaveConnector(string Connector1, string Connector2)
        {
            // A single upsert statement serves both connectors. A new code is inserted with
            // iUseCount 1, and an existing code has its count raised by one.
            string SQL = "IF NOT EXISTS(SELECT 1 FROM SerialNumConnector WHERE cCode = @cCode) INSERT INTO SerialNumConnector(cCode, iUseCount) VALUES(@cCode, 1) else update SerialNumConnector set iUseCount = iUseCount + 1 where cCode = @cCode ";
            // An empty connector is skipped. When both connectors hold the same code, its count
            // rises by two, once per block.
            if (Connector1 != "")
            {
                using (DbHelper MyDBHelper = AppUtils.CreateDBHelper())
                {
                    MyDBHelper.AddParameter("@cCode", Connector1 ?? "");
                    MyDBHelper.ExecuteNonQuerySQL(SQL);
                }
            }
            // Each connector uses a fresh helper, so the @cCode parameter added for the first one
            // is not carried over.
            if (Connector2 != "")
            {
                using (DbHelper MyDBHelper = AppUtils.CreateDBHelper())
                {
                    MyDBHelper.AddParameter("@cCode", Connector2 ?? "");
                    MyDBHelper.ExecuteNonQuerySQL(SQL);
                }
            }
        }

        /// <summary>
        /// 序列号判断
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="vchtype"></param>
        /// <param name="vchcode"></param>
        /// <param name="dlyorder"></param>
        /// <param name="sourceVchtype"></param>
        /// <param name="sourceVchcode"></param>
        /// <param name="sourceDlyorder"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable DiffJudge(string xml, int vchcode, int vchtype, int dlyorder, int sourceVchtype, int sourceVchcode, int sourceDlyorder)
        {
            // The signature takes vchcode before vchtype, while the XML doc lists them the other
            // way. Each value is bound to its procedure parameter by name, so only callers depend
            // on the order.
            using (DbHelper MyDBHelper = AppUtils.CreateDBHelper())
            {
                MyDBHelper.AddParameter("@xml", xml);
                MyDBHelper.AddParameter("@iVchType", vchtype);
                MyDBHelper.AddParameter("@iVchCode", vchcode);
                MyDBHelper.AddParameter("@iDlyOrder", dlyorder);
                MyDBHelper.AddParameter("@iSourceVchType", sourceVchtype);
                MyDBHelper.AddParameter("@iSourceVchCode", sourceVchcode);
                MyDBHelper.AddParameter("@iSourceDlyOrder", sourceDlyorder);
                // The table returned by P_SerialNumberInJudge is passed straight back to the
                // caller.
                return MyDBHelper.ExecuteProcedure("P_SerialNumberInJudge");
            }
        }

        /// <summary>
        /// CanEdit
        /// </summary>
        /// <param name="sn">序列号</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CanEdit(string rowSN, int vchtype)
        {
            using (DbHelper MyDBHelper = AppUtils.CreateDBHelper())
            {
                MyDBHelper.AddParameter("@sn", rowSN ?? "");
                // vchtype is formatted in as a number and picks the table. Listed types count
                // outgoing (InOut = -1) draft 2 rows in DlySN. Type 34 counts the same rows but
                // skips those whose own vchtype is 161. Every other type counts in DlyStockSN. For
                // example, vchtype 9 checks DlySN, and vchtype 7 checks DlyStockSN.
                string sql = string.Format(@"IF {0} IN (/*34,*/6,161,11,45,16,140,141,9,14,21,25,30,172,173,174,182,183,184,201,212,213,214) 
                    select  count(1)  from DlySN b WHERE b.InOut = -1 and b.draft=2 and  b.sn = @sn
                    else if  {0} IN (34) 
                    select  count(1)  from DlySN b WHERE b.InOut = -1 and b.draft=2 and  b.sn = @sn and b.vchtype<>161 
                    else SELECT count(1) FROM dbo.DlyStockSN b WHERE b.InOut = -1 and b.draft=2 and b.sn = @sn
                    ", vchtype);
                // A serial number can be edited only when that count is zero. Any matching row
                // makes it read-only.
                if (MyDBHelper.ExecuteIntSQL(sql) > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        [WebMethod, NeedSyncProxy]
        public DataTable CanNotModifyData(string xml, int vchtype)
        {
            using (DbHelper myDbHelper = AppUtils.CreateDBHelper())
            {
                myDbHelper.AddParameter("@xml", xml);
                myDbHelper.AddParameter("@vchType", vchtype);
                // Both the XML and the voucher type are passed unchanged to
                // P_CW_GetCanNotModifySN, whose table is returned.
                return myDbHelper.ExecuteProcedure("P_CW_GetCanNotModifySN");
            }
        }

        /// <summary>
        /// ExportSerialNumber
        /// </summary>
        /// <param name="list"></param>
        /// <param name="columnField"></param>
        /// <returns></returns>
        [WebMethod]
        public string ExportSerialNumber(System.Collections.IList list, string[] columnField)
        {
            MSExcel myExcel = new MSExcel();
            try
            {
                myExcel.CreateExceFile();
                // Row 1 holds the two headers, the serial number in column 1 and the remark in
                // column 2.
                myExcel.setValue(1, 1, 1, 1, "序列号", 5);
                myExcel.setValue(1, 2, 1, 2, "备注", 5);
                //填充数据
                string[,] temp = new string[list.Count, 2];
                int tempCount = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    var row = (IHashObject)list[i];
                    if (row.GetValue<string>("SN") == null || row.GetValue<string>("SN") == "")
                    {
                        continue;
                    }
                    for (int j = 0; j < 2; j++)
                    {
                        // columnField needs at least two entries: columnField[0] fills column 1
                        // and columnField[1] fills column 2.
                        temp[tempCount, j] = row.GetValue<string>(columnField[j]);
                    }
                    tempCount++;
                }
                // The written range runs from row 2 to list.Count + 1 to match the buffer's size.
                // For example, 5 items fill rows 2 to 6.
                myExcel.Formula(2, 1, list.Count + 1, 2, temp);
                myExcel.SetCaption("序列号");

                // The output folder is created under the system directory on first use.
                if (!Directory.Exists(CommonFunc.GetSystemDirectory() + "序列号"))
                    Directory.CreateDirectory(CommonFunc.GetSystemDirectory() + "序列号");
                // A new GUID prefixes each file name, so repeated exports do not overwrite one
                // another.
                string path = CommonFunc.GetSystemDirectory() + "序列号\\" + System.Guid.NewGuid().ToString() + " 序列号.xlsx";
                myExcel.SaveAs(path);
                // The full server-side path of the saved file is returned to the caller.
                return path;
            }
            catch (Exception e)
            {
                // The error is rethrown as a new Exception carrying only the original message.
                throw new Exception(e.Message);
            }
            finally
            {
                // Excel resources are released in finally, so this runs after both a successful
                // save and a failure.
                myExcel.ReleaseExcel();
            }
        }
    }
}
