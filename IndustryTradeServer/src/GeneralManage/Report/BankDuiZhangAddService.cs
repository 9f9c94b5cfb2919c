/*
 * Backs the bank entry page: Initialize copies PageParams into queryParams and shows the subject
 * name from it, while web methods return start-up values (login date, cashier start date,
 * initialised flag, next serial number), add a daily account entry, check one, and read the
 * accounting year end. AddBill and CheckSerialNo share the same period normalisation before
 * calling their stored procedures.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.GeneralManage.Report
{
    public class BankDuiZhangAddService : PageService
    {
        /// <summary>
        /// Starts empty and is replaced by the PageParams clone in SetQueryParams, so reads before
        /// that find no keys.
        /// </summary>
        protected IHashObject queryParams = new HashObject();

        public override void Initialize()
        {
            base.Initialize();

            // Must come before the afullname lookup below, which reads queryParams.
            SetQueryParams();

            // 设置Context (ajax2服务器对象常驻cache的解决方案)
            Context["SubjectName"] = string.Format("科目名称：{0}",queryParams.GetValue<string>("afullname"));
        }

        /// <summary>
        /// 设置查询参数
        /// </summary>
        protected void SetQueryParams()
        {
            queryParams = PageParams.Clone();
        }
        /// <summary>
        /// 返回会计月开始日期，当前业务系统查询日期
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public HashObject GetBasicInfo(int type)
        {
            HashObject key = new HashObject();
            key["LogOnDate"] = GetLogOnDate();
            key["RPStartDate"] = GetRPStartDate();
            key["IsRPIniOver"] = CommonFunc.CheckRPIniOver();
            key["SerialNo"] = GetSerialNo(type,CurrentUser.GetCurrentLogOnDate());

            return key;
        }

        protected string GetLogOnDate()
        {
            return CurrentUser.GetCurrentLogOnDate();
        }

        protected string GetRPStartDate()
        {
            // RPOpenMonth serves as the period key into t_gbl_monthproc; when the lookup returns
            // null, the year start date is used instead.
            string nPeriod = CommonFunc.GetSysValue("RPOpenMonth");

            string strPeriodStart;
            using (var db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@period", nPeriod);
                var obj = db.ExecuteScalerSQL("select startdate from t_gbl_monthproc where period = @period");
                if (obj == null)
                    strPeriodStart = CommonFunc.GetYearStartDate();
                else
                    strPeriodStart = obj.ToString();
            }

            return strPeriodStart;
        }

        [WebMethod, NeedSyncProxy]
        public string GetSerialNo(int type, string date)
        {
            return ReceiveAndPayOutProc.P_CN_GetCurrentSerialNo(type, date).ToString();
        }

        [WebMethod]
        public IHashObject AddBill(HashObject dataParams)
        {
            // Only a non-zero Period is recalculated from KeepAcntDate via the @lPeriod output; a
            // zero Period is passed on unchanged.
            if (dataParams.GetValue<int>("Period") != 0)
                dataParams["Period"] = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(2, dataParams.GetValue<string>("KeepAcntDate")).GetValue<int>("@lPeriod");

            return ReceiveAndPayOutProc.P_CN_ModifyDailyAccountNew(dataParams);
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject CheckSerialNo(HashObject dataParams)
        {
            // Same period rule as AddBill, so both procedures see the period derived from
            // KeepAcntDate.
            if (dataParams.GetValue<int>("Period") != 0)
                dataParams["Period"] = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(2, dataParams.GetValue<string>("KeepAcntDate")).GetValue<int>("@lPeriod");

            return ReceiveAndPayOutProc.P_CN_CheckDailyAccount(dataParams);
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckRPIniOver()
        {
            return CommonFunc.CheckRPIniOver();
        }

        #region 设置采用异步处理

        [WebMethod, NeedSyncProxy]
        public string GetYearEndDate()
        {
            //第四个参数：表示结束日期。
            string szEndDate = "";
            //第三个参数：表示起始日期。
            string szStartDate = "";
            // Both dates are filled by reference; only the end date is returned.
            MonthCommon.AccountDateEnds(ref szStartDate, ref szEndDate);
            return szEndDate;
        }

        #endregion
    }
}
