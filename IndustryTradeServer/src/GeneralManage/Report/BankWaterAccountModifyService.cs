/*
 * Backs the page for modifying bank or cash journal entries. Initialize copies the page parameters
 * into queryParams and derives the subject caption, title and bank flag from them. The web methods
 * serve lookups such as start date, serial numbers, voucher types and periods, and also handle the
 * modify path. ModifyData first compares the row's stored pubufts stamp with the client's copy,
 * then checks the entry date against the settlement date and recomputes the period before calling
 * the modify procedure.
 */
using System;
using System.Linq;
using System.Data;
using Carpa.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.Report
{
    public class BankWaterAccountModifyService : PageService
    {
        /// <summary>
        /// Starts empty and is replaced by a clone of PageParams in SetQueryParams, so reads in
        /// Initialize must come after that call.
        /// </summary>
        protected IHashObject queryParams = new HashObject();

        public override void Initialize()
        {
            base.Initialize();
            SetQueryParams();

            Context["SubjectName"] = string.Format("科目名称：{0}", queryParams.GetValue<string>("afullname"));
            // Type 1 selects the bank title and bank flag; any other value gives the cash title.
            Context["Title"] = queryParams.GetValue<int>("Type") == 1 ? "银行流水账" : "现金流水账";
            Context["IsBank"] = queryParams.GetValue<int>("Type") == 1;

            Context["PeriodList"] = MonthCommon.GetPeriodData(true);
        }

        protected void SetQueryParams()
        {
            queryParams = PageParams.Clone();
        }

        [WebMethod]
        public HashObject GetRPStartDate()
        {
            HashObject hash = new HashObject();
            hash["IsRPIniOver"] = CommonFunc.CheckRPIniOver();
            string strPeriod = CommonFunc.GetSysValue("RPOpenMonth");
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@period", strPeriod);
                // If no period row matches, today's date is used, as on the add page.
                object startDate = dbHelper.ExecuteScalerSQL(
                    "select startdate from t_gbl_monthproc where period = @period");
                hash["Date"] = startDate == null ? DateTime.Now.ToString("yyyy-MM-dd") : startDate.ToString();
            }
            return hash;
        }

        [WebMethod, NeedSyncProxy]
        public string GetSerialNo(int type, string date)
        {
            return ReceiveAndPayOutProc.P_CN_GetCurrentSerialNo(type, date).ToString();
        }

        protected string GetRPSettleDate()
        {
            string RPSettleDate = CommonFunc.GetSysValue("RPSettleDate");
            // A null value, or one shorter than ten characters after trimming, becomes a far-past
            // sentinel, so a never-settled book compares earlier than any real entry date.
            if (RPSettleDate == null || RPSettleDate.Trim().Length < 10)
                RPSettleDate = "1800-01-01";
            return RPSettleDate;
        }

        [WebMethod, NeedSyncProxy]
        public DataTable LoadVoucherTypeData()
        {
            return ReceiveAndPayOutProc.LoadVoucherTypeData();
        }

        /// <summary>
        /// 修改一笔账
        /// </summary>
        /// <param name="rowData"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject ModifyData(IHashObject rowData)
        {
            CommonFunc.CheckError(!CheckTimeStamp(rowData), "该数据已经被删除、修改或对账，不能修改，请刷新后继续操作。");
            #region 重新获取期间和录单日期
            int period = rowData.GetValue<int>("Period");
            // Period 0 skips both the settlement check and the recompute, so the row is passed on
            // with its period unchanged.
            if (period != 0)
            {
                // Uses <=, so an entry dated on the settlement day itself is rejected along with
                // earlier ones.
                CommonFunc.CheckError(rowData.GetValue<DateTime>("KeepAcntDate") <= DateTime.Parse(GetRPSettleDate()),
                    "录单日期不能为已轧账的日期。");
                // The period is rebuilt from KeepAcntDate via selector 2 and the @lPeriod output,
                // so a client-sent period that disagrees with the date is overwritten.
                rowData["Period"] = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(2,
                    rowData.GetValue<string>("KeepAcntDate")).GetValue<int>("@lPeriod");
            }
            #endregion

            return ReceiveAndPayOutProc.P_CN_ModifyDailyAccountNew(rowData);
        }

        /// <summary>
        /// Returns true only when the database stamp, cast to int, equals the pubufts the client
        /// loaded. Any edit since then changes the stamp, and ModifyData refuses the change. Type 0
        /// reads the cash table and Type 1 the bank table, each keyed by DailyAcntID.
        /// </summary>
        private bool CheckTimeStamp(IHashObject rowData)
        {
            int dailyAcntID;
            string tableName = string.Empty;
            string sql = string.Empty;

            if (rowData.GetValue<int>("Type") == 0) //现金
            {
                tableName = "T_CN_CashDailyAccount";
                dailyAcntID = rowData.GetValue<int>("DailyAcntID");
                sql = string.Format("SELECT CAST(pubufts AS INT) FROM {0} WHERE cashdailyacntid = {1}",
                    tableName, dailyAcntID);
            }
            else if (rowData.GetValue<int>("Type") == 1) //银行
            {
                tableName = "T_CN_BankDailyAccount";
                dailyAcntID = rowData.GetValue<int>("DailyAcntID");
                sql = string.Format("SELECT CAST(pubufts AS INT) FROM {0} WHERE bankdailyacntid = {1}",
                    tableName, dailyAcntID);
            }

            int pubuFts;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                pubuFts = AppUtils.ToInt32(dbHelper.ExecuteScalerSQL(sql));
            }
            return pubuFts == rowData.GetValue<int>("pubufts");
        }

        [WebMethod, NeedSyncProxy]
        public bool VoucherIsExists(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Counts only rows with Draft = 2 for this vchcode; any such row makes the result
                // true.
                return (int)dbHelper.ExecuteScalerSQL(string.Format(
                    "Select Count(*) From T_CW_Dlyndx Where Draft = 2 And Vchcode = {0}", vchcode)) > 0;
            }
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject CheckSerialNo(HashObject dataParams)
        {
            #region 重新获取期间和录单日期
            // Same period recompute as in ModifyData, but without the stamp or settlement-date
            // checks.
            if (dataParams.GetValue<int>("Period") != 0)
                dataParams["Period"] = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(2,
                    dataParams.GetValue<string>("KeepAcntDate")).GetValue<int>("@lPeriod");
            #endregion

            return ReceiveAndPayOutProc.P_CN_CheckDailyAccount(dataParams);
        }

        [WebMethod, NeedSyncProxy]
        public string GetBillDate(int vchcode, bool isCashDaily)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // isCashDaily picks the cash or bank table, and the id passed as vchcode is
                // matched against that table's own id column.
                string keepAcntDate = isCashDaily ?
                    (string)dbHelper.ExecuteScalerSQL(
                    string.Format("SELECT KeepAcntDate FROM dbo.T_CN_CashDailyAccount WHERE CashDailyAcntID = {0}", vchcode))
                    : (string)dbHelper.ExecuteScalerSQL(
                    string.Format("SELECT KeepAcntDate FROM dbo.T_CN_BankDailyAccount WHERE BankDailyAcntID = {0}", vchcode));
                // Parsing and then reformatting normalizes the stored text to the date string
                // format of DateUtils.
                return DateUtils.DateToStr(DateUtils.StrToDate(keepAcntDate));
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckRPIniOver()
        {
            return CommonFunc.CheckRPIniOver();
        }

        [WebMethod, NeedSyncProxy]
        public int DateToPeriod(string date)
        {
            return MonthCommon.DateToSixPeriod(date);
        }

        [WebMethod, NeedSyncProxy]
        public int GetPeriod()
        {
            return CommonFunc.GetPeriod();
        }

        [WebMethod, NeedSyncProxy]
        public string GetYearEndDate()
        {
            string beginYearDate = "";
            string endYearDate = "";
            // Both bounds are filled by reference; only the year end is returned.
            MonthCommon.AccountDateEnds(ref beginYearDate, ref endYearDate);
            return endYearDate;
        }
    }
}
