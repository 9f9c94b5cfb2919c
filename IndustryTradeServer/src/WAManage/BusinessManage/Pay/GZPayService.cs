/*
 * Serves the salary payment page. Initialize refuses to run until CheckIniOver passes, then puts
 * the capped current period, its date range, the AccruedWages_ID account and a month list into
 * Context. ReadPayData works out, for one year and month, the amount due and the amount still
 * unpaid, from t_gz_detaintotal sums and the P_GZ_GetGZDlyTotal total. SaveData posts a payment
 * through GZDbHelp: a voucher index, two detail lines, the salary record and the dly entry, then
 * calls ReadPayData with PAYTOTAL_ID for refreshed figures. When system setting 86 is on, it also
 * generates the accounting voucher and returns its code.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WAManage.BusinessManage.Pay
{
    public class GZPayService : PageService
    {
        /// <summary>
        /// Passed as tagid to ReadPayData so that it derives the payment total itself instead of
        /// using the caller's dtotal; SaveData also accepts it as a non-error result from
        /// P_GZ_SaveSalaryDly.
        /// </summary>
        public const int PAYTOTAL_ID = -100;
        public const int PAYMENT_ID = -300;

        /// <summary>
        /// Set by ReadPayData on each call and passed to P_GZ_GetGZDlyTotal; Initialize declares
        /// its own local of the same name instead.
        /// </summary>
        public string atypeid = "";

        public override void Initialize()
        {
            // CheckError throws with the message when CheckIniOver returns false, so nothing below
            // runs.
            CommonFunc.CheckError(!CommonFunc.CheckIniOver(),"还未期初结账，不能使用该模块。");

            base.Initialize();

            Context["LogonDate"] = CurrentUser.GetCurrentLogOnDate();
            // Periods are encoded as year*100 + month, and the current period is capped at the
            // highest period in T_GBL_MonthProc; e.g. nowPeriod 2107 gives Year 21 and Period 7.
            int maxPeriod = this.GetMaxPeriod();
            int nowPeriod = CommonFunc.GetPeriod();
            if (nowPeriod > maxPeriod)
                nowPeriod = maxPeriod;
            int year = nowPeriod / 100;
            Context["Year"] = year;
            Context["Period"] = nowPeriod - year * 100;
            Context["StartDate"] = CommonFunc.GetPeriodToStartDate(nowPeriod);
            Context["EndDate"] = CommonFunc.GetPeriodToEndDate(nowPeriod);
            string atypeid = ServerCommonLibrary.Common.CommonFunc.GetContrastAtypeId("AccruedWages_ID");
            Context["AccruedWagesID"] = atypeid;
            Context["AccruedWagesName"] = BaseLocalData.GetAtypeFullName(atypeid);
            // Month choices for the page, 1 to 12.
            Context["list"] = this.GetList();
        }

        #region BackData

        [WebMethod, NeedSyncProxy]
        public string GetStartDt(int period)
        {
            return CommonFunc.GetPeriodToStartDate(period);
        }

        [WebMethod, NeedSyncProxy]
        public string GetEndDt(int period)
        {
            return CommonFunc.GetPeriodToEndDate(period);
        }

        [NeedSyncProxy, WebMethod]
        public DataRow GetAccDateRange()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // One row holding the earliest start and latest end over all periods.
                return dbHelper.ExecuteFirstRowSQL("SELECT MIN(StartDate) AS startdate, MAX(EndDate) AS enddate FROM dbo.T_GBL_MonthProc");
            }
        }

        [NeedSyncProxy, WebMethod]
        public int GetMaxPeriod()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteIntSQL("SELECT MAX(period) FROM dbo.T_GBL_MonthProc");
            }
        }

        /// <summary>
        /// 获取年月份列表
        /// </summary>
        /// <returns></returns>
        private DataTable GetList()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("name");
            dt.Columns.Add("id");

            // Name and id are both the month number.
            for (int i = 1; i <= 12; i++)
            {
                dt.Rows.Add(new object[] { i, i });
            }
            return dt;
        }

        [WebMethod]
        public IHashObject ReadPayData(int year, int month, int tagid, double dtotal)
        {
            IHashObject obj = new HashObject();
            // month is reused to hold the combined period, e.g. year 21 and month 7 give 2107;
            // every query below uses this value.
            month = year * 100 + month;
            string startdt = CommonFunc.GetPeriodToStartDate(month);
            string enddt = CommonFunc.GetPeriodToEndDate(month);
            // Looks for any salaryid -400 record dated within the period; when there is none the
            // method returns null instead of figures.
            string sql = "if exists(select 1 from t_gz_salarydly where salaryid = -400 and [date] >= '" + startdt + "' and [date]<= '" + enddt + "') Select 1 Else Select 0 ";
            int ifTotal = -1;
            double totaldlytotal, detaintotal, pdetaintotal, ndetaintotal;
            totaldlytotal = 0; detaintotal = 0; pdetaintotal = 0; ndetaintotal = 0;
            atypeid = ServerCommonLibrary.Common.CommonFunc.GetContrastAtypeId("AccruedWages_ID");
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                ifTotal = AppUtils.ToInt32(dbHelper.ExecuteScalerSQL(sql));
            }
            if (ifTotal != 0)
            {
                // detaintotal sums this period's gztotal; pdetaintotal sums the previous period's
                // DetainTotal, only for etyperec values that also appear in this period;
                // ndetaintotal sums this period's DetainTotal. isnull makes each 0 when no rows
                // match.
                string gzsql = string.Format("select isnull(sum(gztotal),0) as alltotal from t_gz_detaintotal where period = {0}", month);
                string ppdetaintotalsql = string.Format("select isnull(sum(DetainTotal),0) as PDetainTotal from t_gz_detaintotal where period = {0} and etyperec in (select etyperec from t_gz_detaintotal where period ={1})", MonthCommon.GetPrePeriod(month), month);
                string npdetaintotalsql = string.Format("select isnull(sum(DetainTotal),0) as NDetainTotal from t_gz_detaintotal where period = {0}", month);

                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    detaintotal = Convert.ToDouble(dbHelper.ExecuteScalerSQL(gzsql));
                    pdetaintotal = Convert.ToDouble(dbHelper.ExecuteScalerSQL(ppdetaintotalsql));
                    ndetaintotal = Convert.ToDouble(dbHelper.ExecuteScalerSQL(npdetaintotalsql));
                    totaldlytotal = Convert.ToDouble(dbHelper.ExecuteScalerProcedure("P_GZ_GetGZDlyTotal", atypeid, month));
                }
                // With PAYTOTAL_ID the incoming dtotal is replaced by the procedure total plus
                // pdetaintotal minus ndetaintotal; e.g. 1000 + 20 - 30 gives Payment and DTotal of
                // 990.
                if (tagid == PAYTOTAL_ID)
                {
                    obj["PayTotal"] = 0d;
                    dtotal = totaldlytotal + pdetaintotal - ndetaintotal;
                    obj["Payment"] = dtotal;
                    obj["DTotal"] = dtotal;
                }
                // PayPay is the amount due less dtotal; e.g. detaintotal 1000, pdetaintotal 20,
                // ndetaintotal 30 and dtotal 990 give PayTotal 990 and PayPay 0.
                obj["PayTotal"] = detaintotal + pdetaintotal - ndetaintotal;
                obj["PayPay"] = detaintotal + pdetaintotal - ndetaintotal - dtotal;
                // Voucher is true only when dtotal is at least 0.01, so a zero or negative payment
                // sets it false.
                if (dtotal >= 0.01)
                    obj["Voucher"] = true;
                else
                    obj["Voucher"] = false;
            }
            else
            {
                obj = null;
            }
            return obj;
        }


        [NeedSyncProxy, WebMethod]
        public IHashObject GetGZVoucher(int period)
        {
            string startdt = CommonFunc.GetPeriodToStartDate(period);
            string enddt = CommonFunc.GetPeriodToEndDate(period);

            return GZDbHelp.GetGZVchPay(startdt, enddt);
        }

        [WebMethod]
        public IHashObject SaveData(IHashObject obj, int tagid)
        {
            // obj carries Year, Month, DTotal, ETypeId, efullname, Payment and AccountId from the
            // page; several keys are overwritten below before each GZDbHelp call reads them.
            int year = obj.GetValue<int>("Year");
            IHashObject subObj = new HashObject();
            int month = obj.GetValue<int>("Month");
            double payment = obj.GetValue<double>("DTotal");
            string errMsg = "保存数据失败，请检查网络是否正确连接。";
            //先根据选择的员工获取其所属部门
            string strSql = "Select Department from employee where typeid = @typeid";
            string  dtypeid = "";
            obj["summary"] = year.ToString() + "年" + month.ToString() + "月工资费用支付【" + obj.GetValue<string>("efullname") + "】";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The employee's Department becomes DTypeId; it stays empty when no employee row
                // matches ETypeId.
                dbHelper.AddParameter("@typeid", obj.GetValue<string>("ETypeId") ?? "");
                DataTable dt = dbHelper.ExecuteSQL(strSql);
                if (dt.Rows.Count > 0)
                    dtypeid = dt.Rows[0][0].ToString();
                obj["DTypeId"] = dtypeid;
                // Only obj's Month is replaced by the combined period; the year and month locals
                // keep the raw values for ReadPayData.
                obj["Month"] = year * 100 + month;
                // A negative result is an error; otherwise it is the new voucher code, used as
                // vchcode for the detail lines and later as originvchcode.
                int errorCode = GZDbHelp.P_GZ_InsertDlyNdx(dbHelper, obj);

                if (errorCode < 0)
                {
                    CommonFunc.CheckError(errorCode < 0, errMsg);
                }
                try
                {
                    obj["comment"] = year.ToString() + "年" + month.ToString() + "月工资费用支付";
                    obj["vchcode"] = errorCode;
                    // The first detail line has the payment in DTotal and LTotal 0; the second
                    // swaps them, moves ATypeId to AccountId and blanks mtypeid and btypeid.
                    obj["LTotal"] = 0;
                    obj["DTotal"] = obj["Payment"];
                    int errorCode1 = GZDbHelp.P_GZ_InsertbBakDly(dbHelper, obj);

                    obj["LTotal"] = obj["Payment"];
                    obj["DTotal"] = 0;
                    obj["ATypeId"] = obj["AccountId"];
                    obj["mtypeid"] = "";
                    obj["btypeid"] = "";
                    int errorCode2 = GZDbHelp.P_GZ_InsertbBakDly(dbHelper, obj);
                    if (errorCode1 < 0 || errorCode2 < 0)
                    {
                        CommonFunc.CheckError(errorCode1 < 0 || errorCode2 < 0, errMsg);
                    }

                }
                catch
                {
                    // Any exception from the detail inserts, including the CheckError above,
                    // surfaces as this one message.
                    throw new Exception("在生成工资支付凭证的明细信息时出错。");
                }

                int errorCode3 = GZDbHelp.P_GZ_SaveSalaryDly(dbHelper, obj);
                // PAYTOTAL_ID (-100) is the one negative code not treated as an error.
                CommonFunc.CheckError((errorCode3 < 0) && (errorCode3 != PAYTOTAL_ID), errMsg);
                GZDbHelp.P_GZ_CreateDly(dbHelper, obj);

                // Recomputes the figures for the saved month; with PAYTOTAL_ID the passed payment
                // is ignored. It returns null when the period has no salaryid -400 records.
                subObj = ReadPayData(year, month, PAYTOTAL_ID, payment);

                // When setting 86 is on, the voucher is generated from errorCode and the
                // T_CW_DlyNdx vchcode with ModeNo 3 for that origin is added to the result.
                if (GlobalStaticParams.CheckSysCon(86))
                {
                    GZDbHelp.P_Cw_IntfVoucher(dbHelper, errorCode);
                    string strsql1 = "Select vchcode from T_CW_DlyNdx where originvchcode = " + errorCode+" and ModeNo = 3";
                    subObj["vchcode"] = dbHelper.ExecuteScalerSQL(strsql1).ToString();
                    return subObj;
                }
            }
            return subObj;
        }
        #endregion
    }
}
