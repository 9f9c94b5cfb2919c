/*
 * Monthly fixed-asset depreciation. The service pins the query to the current period, capped at
 * the last period in T_GBL_MonthProc, and FixedAssetDepreciationDataSource loads each asset
 * through P_GD_GetFixDetail, recomputing this period's amount with CalcDepreciation and marking
 * the zhe column. The client sends the grid back to BeOld, which in one transaction inserts a
 * depreciation detail for each ticked asset via P_GD_DepDetailInsert and then raises the voucher
 * with P_GD_AddFixVoucher, rolling back on any failure. The smaller web methods let the page check
 * permission, account setup and workload entries beforehand.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.PAManage.BusinessManage
{
    /// <summary>
    /// 固定资产计提折旧
    /// </summary>
    public class FixedAssetDepreciationService : FixedAssetBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Builds the grid source from queryParams, which SetQueryParams fills with the mode,
            // period and period start date that DoQuery reads.
            Context["dataSource"] = GetGridData(queryParams);
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            int maxPeriod = GetMaxPeriod();
            int currentPeriod = GetCurrentPeriod();
            // Clamps the period to the highest one in T_GBL_MonthProc: with a current period of 8
            // and a maximum of 6, the grid queries period 6.
            if (currentPeriod > maxPeriod)
                currentPeriod = maxPeriod;
            queryParams["is_Mode"] = "Z";
            queryParams["lMode"] = currentPeriod;
            // The start date of the period, taken from the @szBeginDate entry of
            // PeriodToBeginAndEndDate, becomes the @dDate3 argument in DoQuery.
            queryParams["currentPeriodBeginData"] = PeriodToBeginAndEndDate(currentPeriod).GetValue<string>("@szBeginDate");
        }

        [WebMethod, NeedSyncProxy]
        public int GetMaxPeriod()
        {
            
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns the largest period recorded in T_GBL_MonthProc, which SetQueryParams
                // uses as the upper bound.
                return dbHelper.ExecuteIntSQL("SELECT MAX(period) FROM dbo.T_GBL_MonthProc");
            }
        }
        
        public FixedAssetDepreciationDataSource GetGridData(IHashObject queryParams)
        {
                
            return new FixedAssetDepreciationDataSource(AppUtils.ConnectionString, (HashObject)queryParams);
        }

        //检测计提折旧权限
        [NeedSyncProxy, WebMethod]
        public bool CheckDeBeOldLimit()
        {
               
            return CommonFunc.GetLimit(1264);
        }

        //检测是使用的固定资产科目
        [WebMethod, NeedSyncProxy]
        public bool CheckKM()
        {
               
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The method answers true only when the CheckExists-wrapped query yields 1,
                // meaning some live, non-base-info asset uses a depreciation account whose sonnum
                // is above zero.
                string sql = CheckExists("select 1 from T_GD_fixdetail f,atypecw a where a.sonnum > 0 and f.Depatypeid =a.typeid and f.deleted = 0 and f.isbaseinfo = 0");
                if (dbHelper.ExecuteIntSQL(sql) == 1)
                    return true;
                return false;
            }
        }

        //检测固定资产的是否工作量法，返回工作量
        [WebMethod, NeedSyncProxy]
        public int CheckWorkDays(int code)
        {
               
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Reads the workload entered for this asset in the period from
                // CommonFunc.GetPeriod. An asset with no row yields 0, which BeOld treats as
                // nothing to depreciate under the workload method.
                string sql = "SELECT isNull(Qty,0) as workday FROM T_GD_FixWorkdays WHERE FixCode = @code and Period  = @period";
                dbHelper.AddParameter("@code", code);
                dbHelper.AddParameter("@period", CommonFunc.GetPeriod());
                DataTable dt = dbHelper.ExecuteSQL(sql);
                return dt.Rows.Count == 0? 0 : AppUtils.ToInt32(dt.Rows[0]["workday"]);
            }
        }

        //检测当月录入工作量
        [NeedSyncProxy, WebMethod]
        public int GetCurrMonth(int code)
        {
               
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "select isnull(qty,0) as qty from T_GD_FixWorkdays where fixcode = @code " +
                                 " and period = @period";
                dbHelper.AddParameter("@code", code);
                // Same lookup as CheckWorkDays, except that the period comes from
                // CommonFunc.GetJxcPeriod instead of CommonFunc.GetPeriod.
                dbHelper.AddParameter("@period", CommonFunc.GetJxcPeriod());
                DataTable dt = dbHelper.ExecuteSQL(sql);
                return dt.Rows.Count == 0? 0 : AppUtils.ToInt32(dt.Rows[0]["qty"]);
            }
        }

        [WebMethod(), NeedSyncProxy]
        public int BeOld(IList griddata)
        {
               
            Random rd = new Random();
            // One value from 1 to 10000 is drawn per call. It is passed as @nOrder for every
            // detail row inserted below and later as @Period to P_GD_AddFixVoucher, so both
            // procedures receive the same number.
            int random = rd.Next(1, 10001);
            int code = 0;                  // 部门id
            int VchCode;                   //固定资产id
            int WorkDay;                   // 当期录入量
            int FixWorkDay;                // 可使用工作量
            double deptotal = 0;
            bool flag = false;             // 判断是否选中固定资产
            string etypeid = "";           //出纳员

            DbHelper dbHelper = AppUtils.CreateDBHelper();
            int err;
            try
            {
                // All detail inserts and the voucher share one transaction; every failure path
                // below rolls back before reporting its error, and only a non-negative voucher
                // result commits.
                dbHelper.BeginTransaction();
                for (int i = 0; i < griddata.Count; i++)
                {
                    HashObject obj = griddata[i] as HashObject;
                    if (null == obj) continue;

                    // Only rows that DoQuery marked with a tick are processed; rows marked 折, 完 or
                    // blank are passed over.
                    if (obj.GetValue<string>("zhe").Equals("√"))
                    {
                        VchCode = obj.GetValue<int> ("vchcode");
                        code = obj.GetValue<int> ("departmentid");
                        // The first non-empty etypeid among the ticked rows becomes the voucher's
                        // @EmployeeID.
                        if (String.IsNullOrEmpty(etypeid)) etypeid= obj.GetValue<string>("etypeid");
                        string type = obj.GetValue<string> ("deptype");
                        deptotal = obj.GetValue<double> ("deptotal");
                        FixWorkDay = CheckWorkDays(VchCode);
                        // A workload-method asset (工作量法) with no workload entered is skipped; for
                        // the others of that method, the entered workload serves both as the
                        // amount and as the month count passed below.
                        if (type.Trim().Equals("工作量法") && FixWorkDay == 0) continue;
                        if (type.Trim().Equals("工作量法")) WorkDay = FixWorkDay;
                        else
                        {
                            // Other methods use a month count of 1 and are skipped unless the grid
                            // amount deptotal is above zero, so rows with 0 or a negative amount
                            // are not inserted.
                            WorkDay = 1;
                            if (!(deptotal > 0)) continue;
                        }
                        // flag records that at least one asset passed the filters; without it, the
                        // voucher step below is refused.
                        flag = true;
                        // A detail row with draft = 2 for this asset in the current period means
                        // it was already depreciated. That aborts the whole run, including rows
                        // already inserted by this loop.
                        string sqlCheckIsOld = CheckExists("SELECT 1 FROM T_GD_fixdepdetail WHERE draft=2 and period = @period And FixCode = @id");
                        dbHelper.AddParameter("@period",GetCurrentPeriod());
                        dbHelper.AddParameter("@id", VchCode);
                        int Exists = dbHelper.ExecuteIntSQL(sqlCheckIsOld);
                        if (Exists == 1)
                        {
                            dbHelper.RollbackTransaction();
                            CommonFunc.CheckError(true, "此固定资产本期已经作了计提折旧操作，不能再进行计提折旧。");
                        }
                        dbHelper.AddParameter("@szCurOperateID", 0);
                        dbHelper.AddParameter("@lPeriod", GetCurrentPeriod());
                        dbHelper.AddParameter("@IsBaseInfo", 0);
                        dbHelper.AddParameter("@lFixID", VchCode);
                        // @fMDep is the entered workload for the workload method and the grid
                        // amount otherwise: a straight-line asset with deptotal 125.5 is inserted
                        // with 125.5 and an @lDepAmonth of 1.
                        if (type.Trim().Equals("工作量法"))
                            dbHelper.AddParameter("@fMDep", FixWorkDay);
                        else
                            dbHelper.AddParameter("@fMDep", deptotal);
                        dbHelper.AddParameter("@lAcountid", 0);
                        dbHelper.AddParameter("@nOrder", random);
                        dbHelper.AddParameter("@lDepAmonth", WorkDay);
                        err = dbHelper.ExecuteReturnValueProcedure("P_GD_DepDetailInsert");
                        if (err < 0)
                        {
                            dbHelper.RollbackTransaction();
                            // Return -101 means the entered workload exceeds the remaining usable
                            // workload; any other negative value gets the generic insert-failure
                            // message.
                            CommonFunc.CheckError(err == -101, "当期录入工作量大于可使用工作量，折旧失败。");
                            CommonFunc.CheckError(err < 0, "数据库增加失败。");
                        }
                    }
                }
                if (flag == false)
                {
                    dbHelper.RollbackTransaction();
                    CommonFunc.CheckError(true, "您没有选择固定资产或没有一条固定资产需折旧(选择的固定资产没有折旧金额)。");
                }
                // The voucher is built once after the loop, so @lTmp and @Projectid come from the
                // last ticked asset processed: its deptotal and the typeid of its department.
                dbHelper.AddParameter("@cType", "Z");
                dbHelper.AddParameter("@Date", DateTime.Parse(GetloginDate()).ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@Period", random);
                dbHelper.AddParameter("@inputno", CurrentUser.GetCurrentUserName());
                dbHelper.AddParameter("@atypeid", "");
                dbHelper.AddParameter("@total", 9.9999);
                dbHelper.AddParameter("@szTmp", "固定资产名称");
                dbHelper.AddParameter("@lTmp", deptotal);
                dbHelper.AddParameter("@lClearnin", 0);
                dbHelper.AddParameter("@lClearnout", 0);
                dbHelper.AddParameter("@Projectid", GetDtypeName(code, "typeid"));
                dbHelper.AddParameter("@EmployeeID", etypeid);
                dbHelper.AddParameter("@Addmins", 0);
                dbHelper.AddParameter("@InputTax", 0);
                // @ErrorMessage is passed in and out so that the procedure's own text can be
                // appended to the generic error message.
                dbHelper.AddInputOutputParameter("@ErrorMessage", "");
                //出参
                IHashObject outParams;
                err = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_GD_AddFixVoucher", out outParams);
                // Each known negative code maps to its own message, checked in order; a code not
                // listed falls through to the last check, which appends the procedure's
                // @ErrorMessage.
                if (err < 0)
                {
                    dbHelper.RollbackTransaction();
                    CommonFunc.CheckError(err == -2, "本期已经作了计提折旧操作，不能再进行计提折旧。");
                    CommonFunc.CheckError(err == -3, "本期没有要折旧的固定资产项目。");
                    CommonFunc.CheckError(err == -11, "系统尚未开账，不能计提折旧。");
                    CommonFunc.CheckError(err == -12, "当前日期在月结存日期之前，不能计提折旧。");
                    CommonFunc.CheckError(err == -13, "日期不在本年内，不能计提折旧。");
                    CommonFunc.CheckError(err == -21, "新增凭证游标出错。");
                    CommonFunc.CheckError(err == -134, "科目已经删除或分类。");
                    CommonFunc.CheckError(err == -9, "本月已经结转损益，不能过账。");
                    CommonFunc.CheckError(err == -91, "本月已经结转损益，不能过账。");
                    CommonFunc.CheckError(err == -188, "您录入的凭证日期比已经存在凭证的最大日期小，不能过账。");
                    CommonFunc.CheckError(err < 0, "操作数据库不成功，请查证后再试。错误原因:" +
                        outParams.GetValue<string>("@ErrorMessage"));
                }
                else
                    dbHelper.CommitTransaction();
                // A non-negative return value is handed back to the caller after the commit.
                return err;
            }
            finally
            {
                if (dbHelper != null)
                    dbHelper.Dispose();
            }
        }
    }

    /// <summary>
    /// Grid source for the depreciation page; queryParams must carry is_Mode, lMode and
    /// currentPeriodBeginData, as set by FixedAssetDepreciationService.SetQueryParams.
    /// </summary>
    [Serializable]
    public class FixedAssetDepreciationDataSource : XWDbPagerDataSource
    {
        public FixedAssetDepreciationDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// These columns are totalled in the grid summary: original value, accumulated
        /// depreciation, residual value, net value and this period's depreciation.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            items.Add("oritotal");      //原值
            items.Add("hisdep");     //计提折旧
            items.Add("pvalue");       //残值
            items.Add("netvalue");  //净值
            items.Add("deptotal");    //本次折旧
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            double total;        //应折旧金额 
            double dTotal;       //原值 
            double dMDep;        //计提折旧 
            double dNetV;        //净值 
            double dFutureVal;          //残值 
            double dFutureValV;         //残值定额 
            double SumMAMod = 0;         //月折旧率 总和
            double SumMAVal = 0;         //月折旧金额 总和
            string DepType;       //折旧方法 
            int OWorkDay;
            int PMonth;          //预计使用月份数 
            int UsedMonth;       //累计已计提月份 
            IHashObject Params = new HashObject();
            DataTable dt = new DataTable();
            DbHelper dbHelper1 = AppUtils.CreateDBHelper();
            try
            {

                // Paging is off, with zeros for page size and index, so the procedure returns
                // every asset for the period in one table; the two fixed dates are sent as given.
                dbHelper1.AddParameter("@szType", queryParams.GetValue<string>("is_Mode"));
                dbHelper1.AddParameter("@lPeriod", queryParams.GetValue<int>("lMode"));
                dbHelper1.AddParameter("@dDate1", DateTime.Parse("1899-12-30").ToString("yyyy-MM-dd"));
                dbHelper1.AddParameter("@dDate2", DateTime.Parse("1899-12-30").ToString("yyyy-MM-dd"));
                dbHelper1.AddParameter("@dDate3", DateTime.Parse(queryParams.GetValue<string>("currentPeriodBeginData")).ToString("yyyy-MM-dd"));

                dbHelper1.AddParameter("@IsPaging", 0);
                dbHelper1.AddParameter("@PageSize", 0);
                dbHelper1.AddParameter("@PageIndex", 0);
                dbHelper1.AddOutputParameter("@PageTotal", 0);
                DataTable tempdt = dbHelper1.ExecuteProcedure("P_GD_GetFixDetail");

                for (int i = 0; i < tempdt.Rows.Count; i++)
                {
                    // A non-negative deptotal from the procedure is kept and marked 折; only
                    // negative values are recomputed below.
                    if (Convert.ToDouble(tempdt.Rows[i]["deptotal"]) >= 0)
                    {
                        tempdt.Rows[i]["zhe"] = "折";
                    }
                    else
                    {
                        OWorkDay = AppUtils.ToInt32(tempdt.Rows[i]["workday"]);
                        total = Convert.ToDouble(tempdt.Rows[i]["usedeptotal"]);
                        DepType = tempdt.Rows[i]["deptype"].ToString();
                        dTotal = Convert.ToDouble(tempdt.Rows[i]["oritotal"]);
                        dMDep = Convert.ToDouble(tempdt.Rows[i]["hisdep"]);
                        dNetV = Convert.ToDouble(tempdt.Rows[i]["netvalue"]);
                        dFutureValV = Convert.ToDouble(tempdt.Rows[i]["pvalrate"]);
                        dFutureVal = Convert.ToDouble(tempdt.Rows[i]["pvalue"]);
                        PMonth = AppUtils.ToInt32(tempdt.Rows[i]["pmonth"]);
                        UsedMonth = AppUtils.ToInt32(tempdt.Rows[i]["amonth"]);
                        // CalcDepreciation resets SumMAMod and SumMAVal to 0 on entry, so no
                        // amount carries over from the previous row, and a false result leaves
                        // both at 0.
                        if (CalcDepreciation(DepType, dTotal, dMDep, dNetV, dFutureValV,
                                   dFutureVal, PMonth, UsedMonth, OWorkDay, ref SumMAMod, ref SumMAVal))
                        {
                            // The computed monthly amount is capped at the remaining depreciable
                            // amount usedeptotal: a computed 80 with 50 left becomes 50.
                            if (total < SumMAVal)
                                SumMAVal = total;
                        }
                        // Tiny leftovers are taken whole: a computed 0.004 with 0.012 left becomes
                        // 0.012, so the last cents are not left behind.
                        if (SumMAVal < 0.01 && total < 0.02)
                            SumMAVal = total;
                        // A non-positive amount marks the asset 完 (finished). A workload-method
                        // asset, however, is finished only when nothing remains to depreciate;
                        // otherwise its mark stays as the procedure returned it.
                        if (SumMAVal <= 0)
                        {
                            if (SumMAVal <= 0 && DepType.Equals("工作量法") == false)
                                tempdt.Rows[i]["zhe"] = "完";
                            if (total <= 0 && DepType.Equals("工作量法"))
                                tempdt.Rows[i]["zhe"] = "完";
                        }
                        else
                            tempdt.Rows[i]["zhe"] = "√";
                        // The stored amount is rounded to two places, and a ticked row whose
                        // rounded amount is below 0.005 in absolute value loses its tick, so BeOld
                        // skips it.
                        tempdt.Rows[i]["deptotal"] = Func.Round(SumMAVal, 2);
                        if (Math.Abs(Convert.ToDouble(tempdt.Rows[i]["deptotal"])) < 0.005 && tempdt.Rows[i]["zhe"].ToString().Equals("√"))
                            tempdt.Rows[i]["zhe"] = "";
                    }
                }
                return tempdt;
            }
            finally
            {
                if (dbHelper1 != null)
                    dbHelper1.Dispose();
            }
        }

        #region 固定资产计提折旧算法

        /// <summary>
        /// Computes the monthly amount dMAVal and its rate dMAMod, as a percentage of the original
        /// value dBorn, for the named method. dUserM is the expected life in months, dCountM the
        /// months already depreciated, dNetV the net value and dFutuV the residual value. Returns
        /// false, with both outputs 0, when the method is unknown or no months remain.
        /// </summary>
        public bool CalcDepreciation(string sAbaterMode, double dBorn, double dAllA,
            double dNetV, double dFutuP, double dFutuV, int dUserM, int dCountM, int dWorkdays,
            ref double dMAMod, ref double dMAVal)
        {
            bool CalcDepreciation = true;
            dMAMod = 0.0;
            dMAVal = 0.0;

            // A zero original value or life, or a life already used up (dCountM at or above
            // dUserM), stops here; this also keeps the divisions below away from a zero month
            // count.
            if (dBorn == 0 || dUserM == 0 || dUserM <= dCountM)
            {
                CalcDepreciation = false;
                return CalcDepreciation;
            }

            //平均年限法（一）
            if (sAbaterMode == "平均年限法(一)" ||
                    (dUserM == 12 && sAbaterMode == "年数总和法"))
            {
                // Straight line over the remaining months: net 10000, residual 400, life 120 and
                // 24 used give 9600 / 96 = 100 a month, which on an original value of 12000 is a
                // rate of about 0.83 percent. A 12-month asset under 年数总和法 is handled the same
                // way.
                dMAVal = (dNetV - dFutuV) / (dUserM - dCountM);
                dMAMod = dMAVal / dBorn * 100.0;

            }
            //平均年限法（二）
            else if (sAbaterMode == "平均年限法(二)")
            {
                dMAVal = (dNetV - dFutuV) / (dUserM - dCountM);
                dMAMod = dMAVal / dBorn * 100.0;
            }
            //老资产
            else if (sAbaterMode == "平均年限法")
            {
                dMAVal = (dNetV - dFutuV) / (dUserM - dCountM);
                dMAMod = dMAVal / dBorn * 100.0;
            }
            //双倍余额递减法
            else if (sAbaterMode == "双倍余额递减法")
            {
                int Years;
                int lasted;
                int m;
                //本资产折旧年数
                Years = dUserM / 12;
                //剩余折旧月数
                m = dUserM - dCountM;
                // With 24 months or fewer left, the rest is spread evenly, as in the straight-line
                // case.
                if (m <= 24)
                {
                    dMAVal = (dNetV - dFutuV) / m;

                }
                else
                {
                    // lasted counts the months short of a whole year. For example, life 60 with 10
                    // used leaves m = 50; 50 % 12 = 2 gives lasted = 10, and the amount is net
                    // value / (6 × 5 − 10), that is net / 20. The residual value is not deducted
                    // on this path.
                    lasted = 12 - m % 12;
                    if (lasted == 12)
                    {
                        lasted = 0;
                    }
                    dMAVal = dNetV / (6 * Years - lasted);
                }

                dMAMod = dMAVal / dBorn * 100.0;
            }
            //年数总和法
            else if (sAbaterMode == "年数总和法")
            {
                double total;  //计提折旧的总额
                int r;
                int Years;
                int lasted;
                //计提折旧的总额
                total = dNetV - dFutuV;
                //计提折旧月份
                r = dUserM - dCountM;
                //计折旧的年数
                Years = r / 12;
                //计提折旧月份的数
                lasted = r % 12;
                // A whole number of years gives one back as 12 months: r = 36 gives Years 2,
                // lasted 12 and a divisor of 24, while r = 30 gives Years 2, lasted 6 and a
                // divisor of 18. With fewer than 12 months left, the divisor is r itself.
                if ((Years > 0) && (lasted == 0))
                {
                    Years -= 1;
                    lasted += 12;

                }
                dMAVal = total / (6 * Years + lasted);
                dMAMod = dMAVal / dBorn * 100.0;
            }
            //工作量法
            else if (sAbaterMode == "工作量法")
            {
                double total;  //计提折旧的总额
                int m;
                total = dNetV - dFutuV;
                m = dUserM - dCountM;
                // Per-month share of the remaining depreciable amount times the entered workload:
                // 9600 over 96 months with a workload of 3 gives 300.
                dMAVal = total / m * dWorkdays;
                dMAMod = dMAVal / dBorn * 100.0;
            }
            else
                CalcDepreciation = false;
            return CalcDepreciation;

        }

        #endregion

    }
}
