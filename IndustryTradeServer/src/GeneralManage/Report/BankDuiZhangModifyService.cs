/*
 * Backs a page that edits one bank reconciliation statement row. Initialize clones the page
 * parameters into queryParams and shows the subject name from their afullname entry. The web
 * methods give the client the journal start date, serial numbers, the booking date and the year
 * end date. ModifyData saves a row only while its pubufts timestamp still matches the database.
 * When Period is nonzero, it first recomputes Period from KeepAcntDate, then passes the row to
 * P_CN_ModifyDailyAccountNew.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;
using Carpa.Common;

namespace IndustryTradeServer.GeneralManage.Report
{
    /// <summary>
    /// 修改银行对账单的服务器端服务
    /// </summary>
    public class BankDuiZhangModifyService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // SetQueryParams must run before the next line, because the subject name is read from
            // queryParams and not from PageParams.
            SetQueryParams();
            Context["SubjectName"] = string.Format("科目名称：{0}", queryParams.GetValue<string>("afullname"));
        }

        /// <summary>
        /// 设置查询的参数
        /// </summary>
        protected void SetQueryParams()
        {
            queryParams = PageParams.Clone();
        }

        /// <summary>
        /// 获取日记账起始日期
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public HashObject GetRPStartDate()
        {
            HashObject ho = new HashObject();
            ho["IsRPIniOver"] = CommonFunc.CheckRPIniOver();
            // The RPOpenMonth system value is used as the period key for looking up that period's
            // start date in t_gbl_monthproc.
            string dateSql = CommonFunc.GetSysValue("RPOpenMonth");
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@period", dateSql);
                // If no period row matches, the start date of the accounting year is used instead.
                object startDate = helper.ExecuteScalerSQL("select startdate from t_gbl_monthproc where period = @period");
                ho["Date"] = startDate == null ? CommonFunc.GetYearStartDate() : startDate.ToString();
            }
            return ho;
        }

        /// <summary>
        /// 获取流水号
        /// </summary>
        /// <param name="type"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetSerialNo(int type, string date)
        {
            return ReceiveAndPayOutProc.P_CN_GetCurrentSerialNo(type, date).ToString();
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="rowData"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject ModifyData(IHashObject rowData)
        {
            // The timestamp is checked before anything else, so a row that was changed or
            // reconciled elsewhere is refused before its period is recomputed or saved.
            CommonFunc.CheckError(!CheckTimeStamp(rowData), "该数据已经被删除、修改或对账，不能修改，请刷新后继续操作。");
            // A zero Period is passed through unchanged. A nonzero Period is replaced by the
            // @lPeriod output for KeepAcntDate, so a row whose date moved into another period is
            // saved under that new period.
            if (rowData.GetValue<int>("Period") != 0)
                rowData["Period"] = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(2, rowData.GetValue<string>("KeepAcntDate")).GetValue<int>("@lPeriod");
            return ReceiveAndPayOutProc.P_CN_ModifyDailyAccountNew(rowData);
        }

        /// <summary>
        /// Reads the row's pubufts, cast to int, by DailyAcntID and compares it with the pubufts
        /// the client loaded. For example, if the client loaded 105 and another edit has since made
        /// it 106, the result is false and ModifyData refuses the change.
        /// </summary>
        private bool CheckTimeStamp(IHashObject rowData)
        {
            string strSQL = string.Empty;
            strSQL = string.Format("SELECT CAST(pubufts AS INT) FROM T_CN_BankCheckBill WHERE bankcheckbillid = {0}", rowData.GetValue<int>("DailyAcntID"));
            int lTimpstamp;
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                lTimpstamp = AppUtils.ToInt32(helper.ExecuteScalerSQL(strSQL));
            }
            return lTimpstamp == rowData.GetValue<int>("pubufts");
        }

        /// <summary>
        /// 检查流水号是否存在
        /// </summary>
        /// <param name="dataParams"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject CheckSerialNo(HashObject dataParams)
        {
            // The same period recalculation as in ModifyData, so the serial number check sees the
            // period that the saved row would have.
            if (dataParams.GetValue<int>("Period") != 0)
                dataParams["Period"] = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(2, dataParams.GetValue<string>("KeepAcntDate")).GetValue<int>("@lPeriod");
            return ReceiveAndPayOutProc.P_CN_CheckDailyAccount(dataParams);
        }

        /// <summary>
        /// 获取记账日期
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public string GetBillDate(int vchcode)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string sql = string.Format("SELECT KeepAcntDate FROM dbo.T_CN_BankCheckBill WHERE BankCheckBillID = {0}",vchcode);
                // The stored KeepAcntDate text is parsed and formatted again through DateUtils, so
                // the client receives it in DateToStr's format rather than as stored.
                string strDate = (string)helper.ExecuteScalerSQL(sql);         
                return DateUtils.DateToStr(DateUtils.StrToDate(strDate));
            }
        }

        /// <summary>
        /// 是否已经初始化完成
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckRPIniOver()
        {
            return CommonFunc.CheckRPIniOver();
        }

        /// <summary>
        /// 获取年结日
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public string GetYearEndDate()
        {
            string m_sBeginDateYearStr = "";
            string m_sEndDateYearStr = "";
            // AccountDateEnds fills both ref strings, but only the end date is returned; the begin
            // date is discarded.
            MonthCommon.AccountDateEnds(ref m_sBeginDateYearStr, ref m_sEndDateYearStr);
            return m_sEndDateYearStr;
        }

        /// <summary>
        /// Starts empty and is replaced with a clone of PageParams in Initialize; it is protected,
        /// so subclasses can read it.
        /// </summary>
        protected IHashObject queryParams = new HashObject();

    }
}
