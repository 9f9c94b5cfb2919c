/*
 * Builds and saves the initial-setup page for company details, the account code level lengths, the
 * fiscal-year periods and the trade selection. Initialize reads the system values from
 * T_Gbl_SysDataCw once and fills Context with them. It passes that same table to GetCodeLength, so
 * a trade with no saved code lengths falls back to those system values. SaveData writes everything
 * back in a fixed order: company info, trade, code lengths, periods and then config.
 * SaveDataPeriod deletes the year's months before inserting the new ones, and SaveConfig must run
 * after that insert because it reads the saved start date of the open period.
 */
using System;
using System.Collections.Generic;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Collections;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Linq;
using System.Data.SqlClient;
using Galbenia.Web;

namespace IndustryTradeServer.SystemInfo
{
    /// <summary>
    /// Page service whose Initialize fills Context for the page and whose web methods serve later
    /// calls from that page.
    /// </summary>
    public class IniConfigService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // One helper serves every query here, including the one inside GetCodeLength and the
            // trade list query at the end.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // 获取设置的参数
                string sql = @"Select SubName, SubValue From T_Gbl_SysDataCw Where SubName in 
                                ('companyfullname', 'companyname', 'address', 'tel', 'legalman', 
                                 'faxno', 'postcode', 'taxno', 'bankandtaxno', 'unitmemo', 'TradeId',
                                 'ATypeIDLength1', 'ATypeIDLength2', 'ATypeIDLength3', 'ATypeIDLength4', 'ATypeIDLength5', 
                                 'ATypeIDLength6', 'ATypeIDLength7', 'ATypeIDLength8', 'ATypeIDLength9', 'CompanyFlag')";
                DataTable dt = dbHelper.ExecuteSQL(sql);
                // The trade id drives GetCodeLength, which checks for code lengths saved for this
                // trade before using the system values.
                int tradeId = AppUtils.ToInt32(CommonFunc.GetSubValue(dt, "tradeid"));
                Context["TradeId"] = tradeId.ToString();

                // Grid header captions, keyed to match the column names GetCodeLength creates.
                Context["codeLengthItem"] = "项目";
                // A line break follows each character, so the caption stacks one character per
                // line.
                Context["codeLengthMaxClass"] = "最\n大\n级\n数";
                Context["codeLengthMaxLength"] = "最\n大\n长\n度";
                Context["codeLengthOneMaxLength"] = "单\n级\n最\n大\n长\n度";
                Context["codeLength1"] = "第\n一\n级";
                Context["codeLength2"] = "第\n二\n级";
                Context["codeLength3"] = "第\n三\n级";
                Context["codeLength4"] = "第\n四\n级";
                Context["codeLength5"] = "第\n五\n级";
                Context["codeLength6"] = "第\n六\n级";
                Context["codeLength7"] = "第\n七\n级";
                Context["codeLength8"] = "第\n八\n级";
                Context["codeLength9"] = "第\n九\n级";

                // dt must already hold the ATypeIDLength rows, because GetCodeLength reads them
                // when the trade has no saved lengths.
                Context["GetCodeLength"] = this.GetCodeLength(dbHelper, tradeId, dt);

                Context["costmode"] = 0;
                Context["companyFullName"] = CommonFunc.GetSubValue(dt, "companyfullname");
                Context["companyName"] = CommonFunc.GetSubValue(dt, "companyname");
                Context["address"] = CommonFunc.GetSubValue(dt, "address");
                Context["tel"] = CommonFunc.GetSubValue(dt, "tel");
                Context["legalMan"] = CommonFunc.GetSubValue(dt, "legalman");
                Context["faxNo"] = CommonFunc.GetSubValue(dt, "faxno");
                Context["postCode"] = CommonFunc.GetSubValue(dt, "postcode");
                Context["taxNo"] = CommonFunc.GetSubValue(dt, "taxno");
                Context["bankAndTaxNo"] = CommonFunc.GetSubValue(dt, "bankandtaxno");
                Context["unitMemo"] = CommonFunc.GetSubValue(dt, "unitmemo");

                // CompanyFlag goes to the page as an integer, while the other company fields are
                // passed on as the raw sub-values.
                Context["CompanyFlag"] = AppUtils.ToInt32(CommonFunc.GetSubValue(dt, "companyflag"));

                // 会计资料设置
                string curyear = Convert.ToDateTime(CurrentUser.GetCurrentLogOnDate()).Year.ToString();
                Context["curYear"] = curyear;
                // Year and period both come from the logon date, so a logon date in March 2024
                // gives curYear "2024" and period "3".
                Context["period"] = Convert.ToDateTime(CurrentUser.GetCurrentLogOnDate()).Month.ToString();
                // Loads this year's saved months, or twelve generated calendar months when none
                // are saved.
                Context["dataSource"] = this.LoadData(int.Parse(curyear));
                Context["Enabled"] = true;
                Context["grdReadOnly"] = false;

                Context["ISCMSQ"] = true;// 常密书签在周转材料版本去掉，默认选上
                sql = @"Select t.TradeId, t.cName, t.DalteLinPath 
                        From Trade t Inner Join ProductTrades pt On t.TradeId = pt.TradeId
                        Where pt.MainVersion = @MainVersion
                        Order By t.iOrder";
                // The trade list is limited to trades linked through ProductTrades to main version
                // "CMSQ", ordered by iOrder.
                dbHelper.AddParameter("@MainVersion", "CMSQ");
                Context["TradeList"] = dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Same logic as LoadDataPeriod: returns the custom months stored for the year.
        /// </summary>
        [WebMethod]
        public DataTable LoadData(int year)
        {
            DataTable dt = SystemInfoProc.P_Gbl_GetCustomMonth(0, "", "", "S", year);
            // No stored months means twelve calendar rows are built. Each row holds the period
            // number and its first and last day as yyyy-MM-dd strings, for example 2, 2023-02-01,
            // 2023-02-28.
            if (dt.Rows.Count <= 0)
            {
                for (int i = 1; i < 13; i++)
                {
                    DateTime startDate, endDate;
                    this.GetStartEndDate(year, i, out startDate, out endDate);
                    string[] newRow = new string[3];
                    newRow[0] = i.ToString();
                    newRow[1] = startDate.ToString("yyyy-MM-dd");
                    newRow[2] = endDate.ToString("yyyy-MM-dd");

                    // Values are placed by position into the first three columns of the table the
                    // procedure returned.
                    dt.Rows.Add(newRow);
                }
            }
            return dt;
        }

        /// <summary>
        /// Returns a one-row table matching the grid columns. Levels 1 to 9 come from
        /// TradeAtypeLength when this trade has a saved row, and from the ATypeIDLength sub-values
        /// in dtAll when it does not.
        /// </summary>
        public DataTable GetCodeLength(DbHelper dbHelper, int TradeId, DataTable dtAll)
        {
            string codeLength1 = "4";
            string codeLength2 = "0";
            string codeLength3 = "0";
            string codeLength4 = "0";
            string codeLength5 = "0";
            string codeLength6 = "0";
            string codeLength7 = "0";
            string codeLength8 = "0";
            string codeLength9 = "0";

            DataTable dt = new DataTable();
            dt.Columns.Add("codeLengthItem");
            dt.Columns.Add("codeLengthMaxClass");
            dt.Columns.Add("codeLengthMaxLength");
            dt.Columns.Add("codeLengthOneMaxLength");
            dt.Columns.Add("codeLength1");
            dt.Columns.Add("codeLength2");
            dt.Columns.Add("codeLength3");
            dt.Columns.Add("codeLength4");
            dt.Columns.Add("codeLength5");
            dt.Columns.Add("codeLength6");
            dt.Columns.Add("codeLength7");
            dt.Columns.Add("codeLength8");
            dt.Columns.Add("codeLength9");

            // 看对应的行业是否已经保存过科目代码级次的设置，如果保存过，则读保存的，否则读System表里的设置
            string strSql = "Select * From TradeAtypeLength Where TradeId = @TradeId";
            // The parameter is added to the caller's helper, so it stays on that helper's command
            // after this query.
            dbHelper.AddParameter("@TradeId", TradeId);
            DataRow drResult = CommonFunc.ExecuteFirstRowSQL(dbHelper, strSql);
            // A saved row for the trade takes priority, and all nine lengths are then read from
            // its atypelength1 to atypelength9 columns.
            if (drResult != null)
            {
                codeLength1 = drResult["atypelength1"].ToString();
                codeLength2 = drResult["atypelength2"].ToString();
                codeLength3 = drResult["atypelength3"].ToString();
                codeLength4 = drResult["atypelength4"].ToString();
                codeLength5 = drResult["atypelength5"].ToString();
                codeLength6 = drResult["atypelength6"].ToString();
                codeLength7 = drResult["atypelength7"].ToString();
                codeLength8 = drResult["atypelength8"].ToString();
                codeLength9 = drResult["atypelength9"].ToString();
            }
            else
            {
                codeLength1 = CommonFunc.GetSubValue(dtAll, "ATypeIDLength1");
                codeLength2 = CommonFunc.GetSubValue(dtAll, "ATypeIDLength2");
                codeLength3 = CommonFunc.GetSubValue(dtAll, "ATypeIDLength3");
                codeLength4 = CommonFunc.GetSubValue(dtAll, "ATypeIDLength4");
                codeLength5 = CommonFunc.GetSubValue(dtAll, "ATypeIDLength5");
                codeLength6 = CommonFunc.GetSubValue(dtAll, "ATypeIDLength6");
                codeLength7 = CommonFunc.GetSubValue(dtAll, "ATypeIDLength7");
                codeLength8 = CommonFunc.GetSubValue(dtAll, "ATypeIDLength8");
                codeLength9 = CommonFunc.GetSubValue(dtAll, "ATypeIDLength9");
            }
            // Adds the single row: its label, then 9, 25 and 5 in the max class, max length and
            // single-level max length columns, then the nine level lengths.
            dt.Rows.Add("科目编码级次", "9", "25", "5", codeLength1, codeLength2, codeLength3, codeLength4, codeLength5, codeLength6, codeLength7, codeLength8, codeLength9);

            return dt;
        }

        /// <summary>
        /// 获取当前所选行业对应的科目代码级次
        /// </summary>
        /// <param name="TradeId">行业Id</param>
        /// <returns>科目代码级次对应的DataTable</returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetAtypeLength(int TradeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"Select SubName, SubValue From T_Gbl_SysDataCw Where SubName in 
                                ('ATypeIDLength1', 'ATypeIDLength2', 'ATypeIDLength3', 'ATypeIDLength4', 'ATypeIDLength5', 
                                 'ATypeIDLength6', 'ATypeIDLength7', 'ATypeIDLength8', 'ATypeIDLength9')";
                DataTable dt = dbHelper.ExecuteSQL(sql);
                // Reads only the nine length sub-values, which are all GetCodeLength's fallback
                // needs, and reuses the same helper for the trade lookup.
                return GetCodeLength(dbHelper, TradeId, dt);
            }
        }
        /// <summary>
        /// 保存会计资料设置
        /// </summary>
        [WebMethod]
        public void SaveDataPeriod(int year, int month, IList rows)
        {
            // Removes every stored month for the year so that the inserts below replace the whole
            // year rather than adding to it.
            this.DeleteData(year);//保存会计资料前需要清除之前的数据

            // Each row must carry period, startdate and enddate. Dates are stored as yyyy-MM-dd
            // strings. An empty list leaves the year with no months, and SaveConfig still runs.
            foreach (HashObject row in rows)
            {
                this.SaveOnePeriodData(year, int.Parse(row["period"].ToString()), row.GetValue<DateTime>("startdate").ToString("yyyy-MM-dd"), row.GetValue<DateTime>("enddate").ToString("yyyy-MM-dd"));
            }

            // Must follow the inserts, because SaveConfig reads the start date of the open period
            // from the saved months.
            this.SaveConfig(year, month);
        }

        /// <summary>
        /// 删除该年域的数据
        /// </summary>
        /// <param name="year"></param>
        protected void DeleteData(int year)
        {
            SystemInfoProc.P_Gbl_DeleteCustomMonth(0, "", "", "D", year);
        }

        /// <summary>
        /// 保存 使数据保存有效
        /// </summary>
        protected void SaveConfig(int year, int period)
        {
            // Packs year and month into one number, for example year 2024 and month 3 give
            // "202403".
            string openPeriod = (year * 100 + period).ToString();
            CommonFunc.SetSysValue("CurrentYear", year.ToString());
            CommonFunc.SetSysValue("OpenPeriod", openPeriod);
            CommonFunc.SetSysValue("JxcPeriod", openPeriod);
            // The same yyyyMM value is written to four system keys.
            CommonFunc.SetSysValue("Period", openPeriod);//当前会计日期，新财务没有这个字段 imp 刷新期间
            CommonFunc.SetSysValue("RPOpenMonth", openPeriod);//财务会计期：结账前后，表示结账，由于这里只设置开账后的，所以以开账期间代替 imp 刷新期间
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "";
                //1.更新起始日期
                sql = "Update T_GBL_SysDataCW Set SubValue = (Select StartDate From T_GBL_MonthProc Where period = @period) Where SubName = 'inidate'";
                dbHelper.AddParameter("@period", openPeriod);
                dbHelper.ExecuteNonQuerySQL(sql);

                //2.估价变动年度
                dbHelper.Command.Parameters.Clear();
                // Keeps the month and changes the year. AccountPeriod 202307 with AccountYear 2023
                // becomes (202307 - 202300) + 202400 = 202407 with AccountYear 2024.
                sql = "Update T_GZ_PeriodTaxRateGroup Set AccountPeriod = (AccountPeriod - AccountYear * 100) + @Year * 100, AccountYear = @Year";
                dbHelper.AddParameter("@Year", year);
                dbHelper.ExecuteNonQuerySQL(sql);

                //3.更新单号表
                dbHelper.Command.Parameters.Clear();
                // Takes the last two digits of months as the month and adds the new year, so
                // 202311 with year 2024 becomes 202411.
                sql = "Update billmonthnumber Set months=cast(Right(cast(months as nvarchar),2) as Int) + @Year * 100";
                dbHelper.AddParameter("@Year", year);
                dbHelper.ExecuteNonQuerySQL(sql);
                dbHelper.Command.Parameters.Clear();
                sql = "Update billdaynumber Set months=cast(Right(cast(months as nvarchar),2) as Int) + @Year * 100";
                dbHelper.AddParameter("@Year", year);
                dbHelper.ExecuteNonQuerySQL(sql);
                dbHelper.Command.Parameters.Clear();
                sql = "Update BillYearNumber Set Years = @Year";
                dbHelper.AddParameter("@Year", year);
                dbHelper.ExecuteNonQuerySQL(sql);
                dbHelper.Command.Parameters.Clear();
                sql = "Update AllBillsNumber Set Years = @Year";
                dbHelper.AddParameter("@Year", year);
                dbHelper.ExecuteNonQuerySQL(sql);
                dbHelper.Command.Parameters.Clear();
                //4.其他
                dbHelper.AddParameter("@Year", year);
                dbHelper.ExecuteNonQueryProcedure("P_Gbl_ResetWaibiRate");
            }
        }

        /// <summary>
        /// 初始化会计资料设置
        /// </summary>
        [WebMethod]
        public DataTable LoadDataPeriod(int year)
        {
            // If the year has no stored months, twelve calendar months are generated for display.
            // Nothing is saved until SaveDataPeriod runs.
            DataTable dt = SystemInfoProc.P_Gbl_GetCustomMonth(0, "", "", "S", year);
            if (dt.Rows.Count <= 0)
            {
                for (int i = 1; i < 13; i++)
                {
                    DateTime startDate, endDate;
                    this.GetStartEndDate(year, i, out startDate, out endDate);
                    string[] newRow = new string[3];
                    newRow[0] = i.ToString();
                    newRow[1] = startDate.ToString("yyyy-MM-dd");
                    newRow[2] = endDate.ToString("yyyy-MM-dd");

                    dt.Rows.Add(newRow);
                }
            }
            return dt;
        }

        /// <summary>
        /// 笔记: 获取某年某月的头一天和末一天
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <returns></returns>
        public void GetStartEndDate(int year, int month, out DateTime startDate, out DateTime endDate)
        {
            // Month must be 1 to 12, or the DateTime constructor throws.
            startDate = new DateTime(year, month, 1);
            // For example, year 2023 and month 4 give 2023-04-01 to 2023-04-30.
            endDate = new DateTime(year, month, DaysPerMonth(year, month));
        }
        /// <summary>
        /// 辅助: 获取某年某月有多少天
        /// </summary>
        /// <param name="Year"></param>
        /// <param name="Month"></param>
        /// <returns></returns>
        private int DaysPerMonth(int Year, int Month)
        {
            int[] DaysPerMonths = new int[] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
            // Indexed by month minus one. A month outside 1 to 12 throws IndexOutOfRangeException.
            int Days = DaysPerMonths[Month - 1];
            // February gains a day in leap years, so 2024 gives 29 and 2023 gives 28.
            if (Month == 2 && DateTime.IsLeapYear(Year))
            {
                Days++;
            }
            return Days;
        }//--------------------------------逻辑方法
        /// <summary>
        /// 保存数据到年度区间
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <returns></returns>
        private void SaveOnePeriodData(int year, int month, string startDate, string endDate)
        {
            // Passes the month and its date strings with action "I" to the custom month procedure.
            SystemInfoProc.P_Gbl_SaveCustomMonth(month, startDate, endDate, "I", year);
        }

        [WebMethod]
        public bool SaveData(IHashObject obj)
        {
            // This helper runs the voucher procedures at the end. The earlier save steps use their
            // own calls.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // 保存单位信息
                this.SaveCompanyInfo(obj);
                // 保存经营方式
                this.SaveTradeMode(obj);

                // 保存科目代码级次设置
                IHashObject atype = (IHashObject)((object[])obj["Atype"])[0];
                // Levels 2 to 9 are passed to the procedure with their level number and label.
                // Level 1 is neither passed here nor written by SaveAtype.
                SystemInfoProc.P_Cw_AtypeLenManager(2, atype.GetValue<int>("codeLength2"), "二");
                SystemInfoProc.P_Cw_AtypeLenManager(3, atype.GetValue<int>("codeLength3"), "三");
                SystemInfoProc.P_Cw_AtypeLenManager(4, atype.GetValue<int>("codeLength4"), "四");
                SystemInfoProc.P_Cw_AtypeLenManager(5, atype.GetValue<int>("codeLength5"), "五");
                SystemInfoProc.P_Cw_AtypeLenManager(6, atype.GetValue<int>("codeLength6"), "六");
                SystemInfoProc.P_Cw_AtypeLenManager(7, atype.GetValue<int>("codeLength7"), "七");
                SystemInfoProc.P_Cw_AtypeLenManager(8, atype.GetValue<int>("codeLength8"), "八");
                SystemInfoProc.P_Cw_AtypeLenManager(9, atype.GetValue<int>("codeLength9"), "九");
                // Mirrors the same lengths into the ATypeIDLength system values that GetCodeLength
                // falls back to.
                this.SaveAtype(atype);

                // 保存会计资料设置
                this.SaveDataPeriod(obj.GetValue<int>("Year"), obj.GetValue<int>("Month"), (IList)obj["periodDetail"]);

                // 保存核算类型
                this.SaveHS(obj);
                // Marks setup as done only after every earlier step has returned.
                CommonFunc.SetSysValue("InitSetup", "T");//初始化设置完成

                // Vouchers are rebuilt after the trade and code lengths change. Every procedure
                // listed in the plug-in table then runs, in the order the query returns them.
                dbHelper.ExecuteNonQueryProcedure("P_Gbl_SetOftenVoucher");//添加行业时重新生成常用凭证
                string sql = "Select ProcName From T_Inf_PlugIn_AfterResetOftenVoucher";
                DataTable dt = dbHelper.ExecuteSQL(sql);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dbHelper.ExecuteNonQueryProcedure(dt.Rows[i]["procname"].ToString());
                }
                // Always returns true when it completes. Failures surface as exceptions from the
                // calls above.
                return true;
            }
        }

        /// <summary>
        /// 保存存货发出的计价方式
        /// </summary>
        /// <param name="costmode"></param>
        private bool SaveCostMode(int costmode)
        {
            bool result = false;
            // The procedure reports failure through negative codes: -1, -2 and -3 each map to
            // their own message below.
            int ret = SystemInfoProc.P_Jxc_ChangeCostmode(costmode);
            CommonFunc.CheckError(ret == -1, "数据保存失败，请稍后重试。");
            CommonFunc.CheckError(ret == -2, "系统已经开账，请关闭软件重新登录。");
            CommonFunc.CheckError(ret == -3, "其他出入库单模板有数量为负数的记录，请先在加权平均法下开账，进入其他出入单处理这些记录，再回到期初修改发出存货的计价方法。");
            // Reached only when none of the checks fired, so any other return code counts as
            // success.
            result = true;
            return result;
        }
        /// <summary>
        /// 保存单位信息
        /// </summary>
        private void SaveCompanyInfo(IHashObject obj)
        {
            // Each field is written under a lower-case key, and Initialize reads those same keys
            // back.
            CommonFunc.SetSysValue("companyfullname", obj.GetValue<string>("companyfullname"));
            CommonFunc.SetSysValue("companyname", obj.GetValue<string>("companyname"));
            CommonFunc.SetSysValue("address", obj.GetValue<string>("address"));
            CommonFunc.SetSysValue("tel", obj.GetValue<string>("tel"));
            CommonFunc.SetSysValue("legalman", obj.GetValue<string>("legalman"));
            CommonFunc.SetSysValue("faxno", obj.GetValue<string>("faxno"));
            CommonFunc.SetSysValue("postcode", obj.GetValue<string>("postcode"));
            CommonFunc.SetSysValue("taxno", obj.GetValue<string>("taxno"));
            CommonFunc.SetSysValue("bankandtaxno", obj.GetValue<string>("bankandtaxno"));
            CommonFunc.SetSysValue("unitmemo", obj.GetValue<string>("unitmemo"));
        }

        private void SaveAtype(IHashObject obj)
        {
            CommonFunc.SetSysValue("ATypeIDLength2", obj.GetValue<string>("codeLength2"));
            CommonFunc.SetSysValue("ATypeIDLength3", obj.GetValue<string>("codeLength3"));
            CommonFunc.SetSysValue("ATypeIDLength4", obj.GetValue<string>("codeLength4"));
            CommonFunc.SetSysValue("ATypeIDLength5", obj.GetValue<string>("codeLength5"));
            CommonFunc.SetSysValue("ATypeIDLength6", obj.GetValue<string>("codeLength6"));
            CommonFunc.SetSysValue("ATypeIDLength7", obj.GetValue<string>("codeLength7"));
            CommonFunc.SetSysValue("ATypeIDLength8", obj.GetValue<string>("codeLength8"));
            CommonFunc.SetSysValue("ATypeIDLength9", obj.GetValue<string>("codeLength9"));
        }

        /// <summary>
        /// 保存核算类型
        /// </summary>
        private void SaveHS(IHashObject obj)
        {
            // The grgTypeList value from the page is stored under vtGroupNo.
            CommonFunc.SetSysValue("vtGroupNo", obj.GetValue<string>("grgTypeList"));
        }

        /// <summary>
        /// 保存经营方式
        /// </summary>
        private void SaveTradeMode(IHashObject obj)
        {
            // Both values are stored as strings, then the trade change procedure runs with TradeID
            // read as an integer.
            CommonFunc.SetSysValue("TradeAtype", obj.GetValue<string>("TradeAtype"));
            CommonFunc.SetSysValue("TradeID", obj.GetValue<string>("TradeID"));
            SystemInfoProc.P_GBL_ChangeTrade(obj.GetValue<int>("TradeID"));
        }

        /// <summary>
        /// 获取当前行业的科目代码级次
        /// </summary>
        /// <param name="tradeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetATypeLevel(int tradeId)
        {
            // Passes straight through to the procedure helper, with no Context changes.
            return SystemInfoProc.GetATypeLevel(tradeId);
        }
    }
}
