/*
 * Supports the page where monthly salary figures are entered for each employee. Initialize checks
 * the chosen period against the opening period and the largest processed period, then publishes
 * the period, the opening period and the deduction setting. The web methods supply period
 * information, salary items, tax and employee checks to the page. SaveData replaces a period's
 * salary detail rows and deduction totals in one transaction. It writes each employee's item
 * amounts, then their totals, then a grand-total row marked -100, and finally refreshes the
 * deduction totals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WAManage.BusinessManage.Data
{
    public class GZInputPayDetailService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // int.Parse throws when the OpenPeriod setting is missing or not numeric.
            int openPeriod = int.Parse(CommonFunc.GetSysValue("OpenPeriod"));
            int period = this.PageParams.GetValue<int>("SelectIndex");
            // A SelectIndex of 0 means no period was chosen, so the current period is used.
            if (period == 0)
                period = CommonFunc.GetPeriod();

            // Together with the next check, the period must satisfy openPeriod <= period <= the
            // largest period in T_GBL_MonthProc.
            CommonFunc.CheckError(period < openPeriod, "不能选择期初结账月份前的月份。");
            CommonFunc.CheckError(period > this.GetMaxPeriod(), "选择的会计期间不能大于基础资料中设置的最大会计期间。");

            this.Context["nPeriod"] = MonthCommon.FormatSimplePeriod(period);
            this.Context["nOpenPeriod"] = openPeriod;

            string startDate = CommonFunc.GetPeriodToStartDate(period);
            string endDate = CommonFunc.GetPeriodToEndDate(period);


            // The same GZDetainZero setting drives SaveData, where a positive value stores the
            // grid's own deduction figures.
            int detainType = int.Parse(CommonFunc.GetSysValue("GZDetainZero"));
            this.Context["nDetainType"] = detainType;

        }

        [WebMethod]
        [NeedSyncProxy]
        public int GetMaxPeriod()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                return db.ExecuteIntSQL("SELECT MAX(period) FROM dbo.T_GBL_MonthProc");
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public int GetCWPeriod()
        {
            return CommonFunc.GetPeriod();
        }

        [WebMethod]
        [NeedSyncProxy]
        public int GetPrePeriod(int period)
        {
            return MonthCommon.GetPrePeriod(period);
        }

        [WebMethod]
        [NeedSyncProxy]
        public int GetDetainType()
        {
            return int.Parse(CommonFunc.GetSysValue("GZDetainZero"));
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CheckInherit(int nPeriod)
        {
            string startDate = CommonFunc.GetPeriodToStartDate(nPeriod);
            string endDate = CommonFunc.GetPeriodToEndDate(nPeriod);

            DataTable dtLast = GZDbHelp.GetSalaryDly(-100, startDate, endDate);
            // Returns true when GetSalaryDly finds no rows for -100 in the period's date range.
            // -100 is the value SaveData writes for its grand-total row.
            bool b = dtLast.Rows.Count > 0 ? false : true;
            return b;
        }
        
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckAllot(int period)
        {
            string startDate = CommonFunc.GetPeriodToStartDate(period);
            string endDate = CommonFunc.GetPeriodToEndDate(period);

            DataTable dtLast = GZDbHelp.GetSalaryDly(startDate, endDate);
            // True when any salary detail rows exist for the period's date range.
            return dtLast.Rows.Count > 0;
        }
        

        [WebMethod]
        [NeedSyncProxy]
		public DataTable GetGZData(int nPeriodTemp, int nPeriod)
		{
			HashObject ho = new HashObject();
			// The flags are passed as chars, not strings. Paging is switched off by the zero
			// paging values. Figures are requested for nPeriodTemp, with nPeriod passed as the
			// period to inherit from.
			ho["type"] = 'E';
			ho["Period"] = nPeriodTemp;
			ho["DShowType"] = 'Y';
			ho["ShowDimission"] = 'N';
			ho["cMode"] = 'D';
			ho["InheritPeriod"] = nPeriod; 
			ho["DTypeID"] = "";
			ho["IsPaging"] = 0;
			ho["PageSize"] = 0;
			ho["PageIndex"] = 0;
			ho["PageTotal"] = 0;
			return GZDbHelp.GetPrintPayBar(ho);
		}
        

        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetPaySalaryItem(int nPeriod)
        {
            return GZDbHelp.GetPaySalaryItem(nPeriod);
        }
        
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetItemsPubufts()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                return db.ExecuteSQL("select name, CAST(pubufts AS INT) AS pubufts, id  from T_GZ_SalaryItem ORDER BY orderid");
            }
        }
        [WebMethod]
        [NeedSyncProxy]
        public double GetGZPersonTax(double money, int period)
        {
            return GZDbHelp.GetGZPersonTax(money, period);
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetDepartmentByEmployee(string etypeid)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string strSQL = "select department From Employee Where TypeID=@TypeID";
                db.AddParameter("@TypeID", etypeid);
                return db.ExecuteScalerSQL(strSQL).ToString();
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public double GetLastDetainTotalByEmployee(int nPeriod, int eRec)
        {
            // Looks up the employee record's deduction total for the period before nPeriod.
            return GZDbHelp.GetPeriodDetainTotalByEmployee(MonthCommon.GetPrePeriod(nPeriod), eRec);
        }



        [WebMethod]
        [NeedSyncProxy]
        public double GetPieceWorkTotalByEmployee(string eTypeid, int nPeriod)
        {
            string startDate = CommonFunc.GetPeriodToStartDate(nPeriod);
            string endDate = CommonFunc.GetPeriodToEndDate(nPeriod);
            return GZDbHelp.GetPieceWorkTotalByEmployee(eTypeid, startDate, endDate);
        }

        [WebMethod]
        [NeedSyncProxy]
        public int CheckEmployee(string eTypeid)
        {
            // Returns 0 only when an employee with this id exists with sonnum equal to 0;
            // otherwise it returns -1.
            string sql = @"if not exists(Select 1 from employee where TYPEID=@TypeID and sonnum=0)
                            select -1 else select 0";
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@TypeID", eTypeid);
                return db.ExecuteIntSQL(sql);
            }
        }

        private System.Data.Common.DbParameter CreateParam(DbCommand command, string name, object value)
        {
            System.Data.Common.DbParameter param = command.CreateParameter();
            param.ParameterName = name;
            param.Value = value;
            return param;
        }

        [WebMethod]
        [NeedSyncProxy]
        public void SaveData(int nPeriod, IList gridData)
        {
            string startDate = CommonFunc.GetPeriodToStartDate(nPeriod);
            string endDate = CommonFunc.GetPeriodToEndDate(nPeriod);

            int detainType = int.Parse(CommonFunc.GetSysValue("GZDetainZero"));       // 欠款抵扣
            double totalMoney = 0;

            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Every write below belongs to this one transaction; any exception rolls it back
                // in the catch and is thrown again.
                db.BeginTransaction();
                try
                {
                    db.AddParameter("@StartDate", startDate);
                    db.AddParameter("@EndDate", endDate);
                    db.AddParameter("@Period", nPeriod);

                    // The period's existing detail rows and deduction totals are deleted first, so
                    // a save replaces the stored data rather than adding to it.
                    db.ExecuteNonQuerySQL(@"Delete From T_GZ_SalaryDly Where Date Between @StartDate and @EndDate
                                            Delete From T_GZ_DetainTotal Where Period =@Period");
                    // An empty grid commits only the deletions and the deduction refresh, which
                    // clears the period.
                    if (gridData.Count == 0)
                    {
                        // 欠款抵扣-- 
                        db.AddParameter("@DetainSign", detainType);
                        db.AddParameter("@nperiod", nPeriod);
                        db.ExecuteNonQueryProcedure("P_SC_UpdateGZDetainTotal");

                        db.CommitTransaction();
                        return;
                    }
                    db.AddParameter("@Period", nPeriod);
                    DataTable payItems = db.ExecuteProcedure("P_XIWA_GetPaySalaryItem");
                    // With no pay items defined, the rollback also undoes the deletions, and the
                    // method returns without saving anything.
                    if (payItems.Rows.Count == 0)
                    {
                        db.RollbackTransaction();
                        return;
                    }

                    for (int i = 0; i < gridData.Count; i++)
                    {
                        IHashObject employee = gridData[i] as HashObject;
                        string eRec = employee.GetValue<string>("etyperec");

                        foreach (DataRow payItem in payItems.Rows)
                        {
                            string id = payItem["id"].ToString();

                            // Grid columns are named after item ids; id 3, for example, is read
                            // from "salaryitem3". An item missing from a row is skipped rather
                            // than saved as zero.
                            string colName = "salaryitem" + id;
                            if (!employee.ContainsKey(colName))
                                continue;

                            double money = employee.GetValue<double>(colName);

                            db.AddParameter("@lETypeRec", eRec);
                            db.AddParameter("@lSalaryID", id);
                            db.AddParameter("@szDate", startDate);
                            db.AddParameter("@dTotal", money);
                            // A negative result aborts the whole save with a message naming the
                            // employee, and the catch rolls everything back.
                            if (db.ExecuteReturnValueProcedure("P_GZ_SaveSalaryDly") < 0)
                                throw new Exception(string.Format("保存职员【{0}】的工资数据时失败。", employee.GetValue<string>("efullname")));
                        }

                        db.AddParameter("@etyperec", eRec);
                        db.AddParameter("@DetainSign", detainType);
                        db.AddParameter("@period", nPeriod);
                        db.AddParameter("@YFTotal", employee.GetValue<double>("yftotal"));
                        db.AddParameter("@YKTotal", employee.GetValue<double>("yktotal"));
                        db.AddParameter("@GZTotal", employee.GetValue<double>("sftotal"));
                        // When detainType is 0 or less, the grid's deduction figures are ignored.
                        // For example, sftotal 5000 is stored as DetainTotal 0 and KLSFTotal 5000.
                        db.AddParameter("@DetainTotal", detainType > 0 ? employee.GetValue<double>("detaintotal") : 0);
                        db.AddParameter("@KLSFTotal", detainType > 0 ? employee.GetValue<double>("klsftotal") : employee.GetValue<double>("sftotal"));
                        if (db.ExecuteReturnValueProcedure("P_SC_SaveGZData") < 0)
                            throw new Exception("保存工资数据时失败。");

                        // The running sum of net pay across all employees, for example 5000 + 3200
                        // = 8200, becomes the grand-total row below.
                        totalMoney += employee.GetValue<double>("sftotal");
                    }

                    // The grand total is stored as an ordinary detail row that uses -100 as both
                    // the employee record and the item id, dated at the start of the period.
                    db.AddParameter("@lETypeRec", -100);
                    db.AddParameter("@lSalaryID", -100);
                    db.AddParameter("@szDate", startDate);
                    db.AddParameter("@dTotal", totalMoney);
                    if (db.ExecuteReturnValueProcedure("P_GZ_SaveSalaryDly") < 0)
                        throw new Exception("保存工资数据时失败。");

                    // 欠款抵扣++ 
                    db.AddParameter("@DetainSign", detainType);
                    db.AddParameter("@nperiod", nPeriod);
                    db.ExecuteNonQueryProcedure("P_SC_UpdateGZDetainTotal");

                    db.CommitTransaction();
                }
                catch (Exception ex)
                {
                    db.RollbackTransaction();
                    // The exception is thrown again after the rollback, so the caller still
                    // receives the failure message.
                    throw ex;
                }
            }
        }

    }
}
