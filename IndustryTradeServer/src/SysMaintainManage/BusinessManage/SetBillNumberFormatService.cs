/*
 * Serves the bill-number format page for one bill type (vchtype). Initialize places several values
 * in the context: the page title, the T_GBL_SysCon option rows for a fixed set of conids, which of
 * them are switched on, two lists of formula symbols and separators, and whether SNLex1 is "0".
 * The web methods preview a number with BillFunc.GetVchSN and read a type's format and prefix from
 * dbo.GetVchtype(). They also save the format through P_XIWA_SaveBillSNFormat, reset every
 * running-number counter and switch the option rows on or off. System values are read and written
 * through CommonFunc.GetSysValue and SetSysValue.
 */
using System;
using System.Web;
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class SetBillNumberFormatService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            string formatBillNumber = "单据编号格式设置 -"+
                "[{0}]"; 

            // The title is the fixed text followed by the bill name for the page's vchtype in
            // brackets.
            base.Context["billNumberTitle"] = string.Format(formatBillNumber, GlobalStaticParams.GetBillName(PageParams.GetValue<int>("vchtype")));
            base.Context["ChckList1"] = GetList1();
            base.Context["ChckId"] = GetListbyId();
            base.Context["GetDDPList"] = GetDdpList();
            base.Context["GetDDPList2"] = GetDdpList2();

            // radioEnabled is true only when the stored SNLex1 value is exactly "0"; any other
            // value disables it.
            base.Context["radioEnabled"] = GetSysValue("SNLex1") == "0";
        }
        /// <summary>
        ///单据编号公式的可用符号列表
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable GetDdpList()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            // Each row repeats the same string in text and name, so the symbol shown is also the
            // value returned.
            dt.Columns.Add("text");
            dt.Columns.Add("name");
            dt.Rows.Add("c", "c");
            dt.Rows.Add("d", "d");
            dt.Rows.Add("dd", "dd");
            dt.Rows.Add("ddd", "ddd");
            dt.Rows.Add("dddd", "dddd");
            dt.Rows.Add("ddddd", "ddddd");
            dt.Rows.Add("dddddd", "dddddd");
            dt.Rows.Add("m", "m");
            dt.Rows.Add("mm", "mm");
            dt.Rows.Add("mmm", "mmm");
            dt.Rows.Add("mmmm", "mmmm");

            dt.Rows.Add("yy", "yy");
            dt.Rows.Add("yyyy", "yyyy");
            dt.Rows.Add("h", "h");
            dt.Rows.Add("hh", "hh");
            dt.Rows.Add("n", "n");
            dt.Rows.Add("nn", "nn");
            dt.Rows.Add("s", "s");
            dt.Rows.Add("ss", "ss");
            dt.Rows.Add("z", "z");
            dt.Rows.Add("zzz", "zzz");
            dt.Rows.Add("t", "t");
            dt.Rows.Add("tt", "tt");
            dt.Rows.Add("am/pm", "am/pm");
            dt.Rows.Add("a/p", "a/p");
            dt.Rows.Add("ampm", "ampm");
            dt.Rows.Add("[00]", "[00]");
            dt.Rows.Add("[000]", "[000]");
            dt.Rows.Add("[0000]", "[0000]");
            dt.Rows.Add("[00000]", "[00000]");
            // The last three entries are words (machine name, bill prefix, operator) rather than
            // date, time or counter symbols.
            dt.Rows.Add("机器名", "机器名");
            dt.Rows.Add("单据前缀", "单据前缀");
            dt.Rows.Add("操作员", "操作员");
            return dt;
        }
        /// <summary>
        ///单据编号日期的连接符的可用符号列表
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable GetDdpList2()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            // Same two-column shape as GetDdpList, listing the year, month, day, morning and
            // afternoon words plus three punctuation marks.
            dt.Columns.Add("text");
            dt.Columns.Add("name");
            dt.Rows.Add("年", "年");
            dt.Rows.Add("月", "月");
            dt.Rows.Add("日", "日");
            dt.Rows.Add("上午", "上午");
            dt.Rows.Add("下午", "下午");
            dt.Rows.Add("-", "-");
            dt.Rows.Add(".", ".");
            dt.Rows.Add(":", ":");
            return dt;
        }

        /// <summary>
        /// 得到数据库中的SysCon表中conid存在的id值，供显示checkbox的选中状态
        /// </summary>
        /// <returns></returns>
        public int[] GetListbyId()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // A row counts as checked when stats is not 0, so the result holds only the
                // switched-on conids.
                string sql = @"select conid from T_GBL_SysCon where conid in (13, 48, 72, 132, 133) and stats <> 0";
                DataTable dt = dbHelper.ExecuteSQL(sql);
                // The array is sized to the row count; with none switched on it is empty.
                int[] a = new int[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                    a[i] = int.Parse(dt.Rows[i]["conid"].ToString());
                return a;
            }
        }

        private System.Data.DataTable GetList1()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns every row of the same conid set regardless of stats, so all checkboxes
                // can be drawn while GetListbyId marks the checked ones.
                string sql = @"select [name], [stats], conid from T_GBL_SysCon where conid in (13, 48, 72, 132, 133)";
                return dbHelper.ExecuteSQL(sql);
            }
        }
        /// <summary>
        /// 添加时传编号前缀
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        private string GetNumberHead(int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The prefix for the bill type comes from the NumberHead column of
                // dbo.GetVchtype().
                string _sql = "Select NumberHead FROM dbo.GetVchtype() WHERE vchtype = @VchType";
                dbHelper.AddParameter("@VchType", vchtype);
                return dbHelper.ExecuteScalerSQL(_sql).ToString();
            }
        }

        [WebMethod]
        public string GetVchSN(int vchtype, int nsn, string szFmt, DateTime dtDate)
        {
            // Builds a sample number from the client's format, date and running number nsn, using
            // the stored prefix for vchtype.
            return BillFunc.GetVchSN(szFmt, dtDate, GetNumberHead(vchtype), nsn);
        }
        /// <summary>
        /// 生成编号格式字符
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject GetFormate(int vchtype)
        {
            //处理格式化字符格式
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string _sql = "Select classno, snformat, numberhead from dbo.GetVchtype() where VchType = @VchType";
                dbHelper.AddParameter("@VchType", vchtype);

                // The single matching row's classno, snformat and numberhead columns are returned
                // as a hash object.
                return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(_sql));
            }
        }

        private string ExecSQL(string sql)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteScalerSQL(sql).ToString();
            }
        }

        /// <summary>
        /// 通过系统参数名获取对应的系统参数值
        /// 例:系统参数名=SNMax,返回系统参数值
        /// </summary>
        /// <param name="name">系统参数名</param>
        /// <returns>系统参数值</returns>
        [WebMethod]
        public string GetSysValue(string name)
        {
            return CommonFunc.GetSysValue(name);
        }

        /// <summary>
        /// 根据 单据的最近一次编号是否要保留进行相应的操作
        /// </summary> 
        /// <returns></returns>
        [WebMethod]
        public bool UpdateData(string snMax)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The counter resets and the SNMax system value are done inside one transaction;
                // any exception rolls back and the call returns false instead of throwing.
                dbHelper.BeginTransaction();
                try
                {
                    // One batch resets T_Gbl_Vchtype.SNMax and the MaxNo of the day, month, year
                    // and all-bills counter tables to 0.
                    string sql = @"Update T_Gbl_Vchtype Set SNMax = 0
                                Update billdaynumber Set MaxNo = 0
                                Update billmonthnumber Set MaxNo = 0
                                Update BillYearNumber Set MaxNo = 0 
                                Update AllBillsNumber Set MaxNo = 0";
                    dbHelper.ExecuteNonQuerySQL(sql);

                    SetSysValue("SNMax", snMax); 
                    CommonFunc.CommitTransaction(dbHelper);
                    return true;
                }
                catch
                {
                    CommonFunc.RollbackTransaction(dbHelper);
                    return false;
                }
            }
        }
        private void SetSysValue(string subname, string subvalue)
        {
            CommonFunc.SetSysValue(subname, subvalue);
        }
        /// <summary>
        ///  保存设置时间间隔 和 是否保留上一编号的选项 保存并退出时
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public bool SaveFormate(string formate, int vchtype, bool isUseAll, string snLex1, string snLex2)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.BeginTransaction();

                // The format is saved first, then SNLex1 and SNLex3 are written from snLex1 and
                // snLex2; snLex2 is stored under the name SNLex3.
                bool flag = SetFormate(formate, vchtype, isUseAll);
                SetSysValue("SNLex1", snLex1);
                SetSysValue("SNLex3", snLex2);
                if (!flag)
                {
                    dbHelper.RollbackTransaction();
                    return false;
                }
                dbHelper.CommitTransaction();
                return true;
            }
        }

        /// <summary>
        /// 保存格式化字符串
        /// </summary>
        /// <param name="formate"></param>
        /// <param name="vchtype"></param>
        /// <param name="isUseAll"></param>
        /// <returns></returns>
        private bool SetFormate(string formate, int vchtype, bool isUseAll)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // isUseAll sends vchtype 0 to the procedure in place of the page's bill type; the
                // format string is the same in both branches.
                if (isUseAll)
                {
                    dbHelper.AddParameter("@VchType", 0);
                    dbHelper.AddParameter("@SNFormat", formate);
                }
                else
                {
                    dbHelper.AddParameter("@VchType", vchtype);
                    dbHelper.AddParameter("@SNFormat", formate);
                }
                dbHelper.ExecuteNonQueryProcedure("P_XIWA_SaveBillSNFormat");
                return true;
            }
        }

        //根据id更新系统值，主要针对checkbox 选中的boolean值
        [WebMethod]
        public bool UpdateSysCon(int stats, int conid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Update T_GBL_SysCon set [stats] = @Stats where Conid = @ConId";
                dbHelper.AddParameter("@Stats", stats);
                dbHelper.AddParameter("@ConId", conid);
                // A result of zero or more from ExecuteIntSQL counts as success.
                return dbHelper.ExecuteIntSQL(sql) >= 0;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool UpdateAllSysCon()
        {
            // Switches off every option row in the fixed conid set at once, the same set GetList1
            // and GetListbyId read.
            return ExecSQLInt("update T_GBL_SysCon set [stats] = 0 where conid in (13, 48, 72, 132, 133)") >= 0;
        }
        private int ExecSQLInt(string sql)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteIntSQL(sql);
            }
        }
    }
}
