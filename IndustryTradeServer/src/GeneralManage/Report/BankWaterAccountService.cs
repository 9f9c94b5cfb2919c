/*
 * Serves the cash and bank journal report. Initialize picks the cash or bank mode from the page
 * Type and the CheckRPIniOver state, and the grid is fed by BankWaterAccountDataSource, which runs
 * the daily account procedure. Edits and deletes pass through checks in a fixed order: row
 * timestamp, then reconciliation state, then settle date, with opening-balance rows exempt from
 * the date check. DeleteRowData reuses DeleteCheck and maps the procedure's return codes to
 * messages. Other web methods cancel reconciliation, confirm a voucher still exists, fetch the
 * balance before the start date and read the opening month.
 */
namespace IndustryTradeServer.GeneralManage.Report
{
    #region 引用命名空间

    using System;

    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;

    using CommonServer.Common;
    using CommonServer.Report;
    using ServerCommonLibrary.Common;
    using ServerCommonLibrary.Proc;
    using System.Data;

    #endregion
    /// <summary>
    /// 现金银行流水账接口
    /// </summary>
    public class BankWaterAccountService : RPBaseReportService
    {
        #region 成员变量
        #endregion

        #region 静态方法
        #endregion

        #region 可重载的方法

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // The base fills queryParams through SetQueryParams and builds the grid source before
            // the mode flags below are decided.
            base.Initialize();

            int singleType = queryParams.GetValue<int>("Type");
            // Type matters only when CheckRPIniOver is true. Otherwise the else branch always
            // gives the bank view with IsVisible false, Enabled true and printing hidden.
            if (CommonFunc.CheckRPIniOver())
            {
                // Type 11 is the bank view with Enabled and IsVisible both false and printing
                // hidden; type 1 is the same bank view with all three on.
                if (singleType == 11)
                {
                    #region 传值

                    Context["Enabled"] = false;
                    Context["IsVisible"] = false;
                    Context["Title"] = "银行存款流水账";
                    Context["IsBank"] = true;
                    Context["IsPrintShow"] = false;
                    queryParams["BanKOrNot"] = true;
                    #endregion
                }
                else
                {
                    if (singleType == 1)
                    {
                        #region 传值

                        Context["IsVisible"] = true;
                        Context["Enabled"] = true;
                        Context["Title"] = "银行存款流水账";
                        Context["IsBank"] = true;
                        queryParams["BanKOrNot"] = true;
                        Context["IsPrintShow"] = true;
                        #endregion
                    }
                    // This is not an else-if chained to the type 1 test, so a Type other than 0, 1
                    // or 11 sets none of these keys here.
                    if (singleType == 0)
                    {
                        Context["IsVisible"] = true;
                        Context["Enabled"] = true;
                        Context["Title"] = "现金流水账";
                        Context["IsBank"] = false;
                        Context["IsPrintShow"] = true;
                        queryParams["BanKOrNot"] = false;
                    }
                }
            }
            else
            {
                #region 传值

                Context["IsVisible"] = false;
                Context["Enabled"] = true;
                Context["Title"] = "银行存款流水账";
                Context["IsBank"] = true;
                Context["IsPrintShow"] = false;
                queryParams["BanKOrNot"] = true;
                #endregion
            }
        }

        /// <summary>
        /// 设置查询参数
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();

            // A SettlementType of "00000" is turned into an empty string; an absent key stays
            // absent, and any other value is kept.
            if (queryParams.ContainsKey("SettlementType") && queryParams.GetValue<string>("SettlementType") == "00000")
            {
                queryParams["SettlementType"] = "";
            }
        }

        #endregion

        #region 普通方法

        /// <summary>
        /// 获取列表内容
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Returns the cash and bank source in place of the base report source, so the grid
            // rows come from DoQuery below.
            return new BankWaterAccountDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 获取轧账日期
        /// </summary>
        /// <returns></returns>
        protected string GetRPSettleDate()
        {
            string m_RPSettleDate = CommonFunc.GetSysValue("RPSettleDate");
            // An empty value, or one shorter than ten characters after trimming, becomes
            // 1800-01-01. This gives DateTime.Parse in UpdateCheck and DeleteCheck a full date,
            // and almost no row counts as settled.
            if (m_RPSettleDate == null || m_RPSettleDate.Trim().Length < 10)
            {
                m_RPSettleDate = "1800-01-01";
            }
            return m_RPSettleDate;
        }

        /// <summary>
        /// 取消对账
        /// </summary>
        /// <param name="param"></param>
        [WebMethod]
        public void CancelCheck(IHashObject param)
        {
            // Type is forced to 4 on the caller's object, overwriting any Type it sent; of the
            // procedure's return codes, only -101 is checked.
            param["Type"] = 4;
            int returnValue = ReceiveAndPayOutProc.P_CN_BankCheck((HashObject)param);
            CommonFunc.CheckError(returnValue == -101, "取消对账失败。");
        }

        /// <summary>
        /// 在修改之前，判断数据是否已被其他用户改过
        /// </summary>
        /// <param name="rowData"></param>
        [WebMethod]
        public IHashObject UpdateCheck(IHashObject rowData)
        {
            // The checks run in this order: stale timestamp first, then ischeck 1 or 3 (ticked or
            // manually reconciled, per their messages), then the settle date.
            CommonFunc.CheckError(!CheckTimeStamp(rowData), "该行数据已过时，请刷新后继续操作。");
            int ischeck = rowData.GetValue<int>("ischeck");
            CommonFunc.CheckError(ischeck == 1, "不能修改已勾兑数据。");
            CommonFunc.CheckError(ischeck == 3, "不能修改已手工对账的数据。");
            string jzqj = rowData.GetValue<string>("period");
            // Rows whose period is 期初 skip the settle-date check; other rows dated on or before
            // the settle date fail it.
            if (jzqj != "期初")
                CommonFunc.CheckError(rowData.GetValue<DateTime>("keepacntdate") <= DateTime.Parse(GetRPSettleDate()), "该行数据已经轧账，不能再修改。");
            IHashObject param = ReceiveAndPayOutProc.P_CN_GetDailyAccount(rowData);

            // vouchername is built only when the short name and number are both non-empty and the
            // number is not 0. For example, short name A and number 12 give A_12; otherwise
            // vouchername is empty.
            if (param.GetValue<string>("vtshortname") != "" && param.GetValue<string>("voucherno") != "" && param.GetValue<int>("voucherno") != 0)
                param["vouchername"] = string.Format("{0}_{1}", param.GetValue<string>("vtshortname"), param.GetValue<string>("voucherno"));
            else
                param["vouchername"] = "";
            // ischeck is checked again on the row the procedure returned, defaulting to 0, so a
            // row ticked since the client loaded it is also caught.
            CommonFunc.CheckError(param.GetValue<int>("ischeck", 0) == 1, "不能修改已勾兑数据。");
            return param;
        }

        /// <summary>
        /// 在删除之前，判断数据是否可删除
        /// </summary>
        /// <param name="rowData"></param>
        [WebMethod]
        public void DeleteCheck(IHashObject rowData)
        {
            CommonFunc.CheckError(!CheckTimeStamp(rowData), "该行数据已过时，请刷新后继续操作。");
            int ischeck = rowData.GetValue<int>("ischeck");
            CommonFunc.CheckError(ischeck == 1, "不能删除已勾兑数据。");
            CommonFunc.CheckError(ischeck == 3, "不能删除已手工对账的数据。");
            if (rowData.GetValue<string>("period") != "期初")
                CommonFunc.CheckError(rowData.GetValue<DateTime>("keepacntdate") <= DateTime.Parse(GetRPSettleDate()), "该行数据已经轧账，不能删除。");
        }
        /// <summary>
        /// 删除一行货币资金日发生额或银行对账单
        /// </summary>
        /// <param name="rowData"></param>
        [WebMethod]
        public void DeleteRowData(IHashObject rowData)
        {
            // The checks and rewrites below act on the object from Clone, while the daily account
            // ids are read from the caller's rowData.
            IHashObject param = rowData.Clone();
            DeleteCheck(param);
            // A 期初 row is sent to the procedure as period 0, and UpdateType 2 is the value this
            // delete path passes.
            if (param.GetValue<string>("period") == "期初")
                param["period"] = 0;
            param["UpdateType"] = 2;
            // Type "1" takes its id from bankdailyacntid and any other Type from cashdailyacntid,
            // matching CheckTimeStamp's table choice for types 1 and 0.
            if (param["Type"].ToString() == "1")
                param["DailyAcntID"] = rowData.GetValue<int>("bankdailyacntid");
            else
                param["DailyAcntID"] = rowData.GetValue<int>("cashdailyacntid");
            int returnValue = ReceiveAndPayOutProc.P_CN_ModifyDailyAccount(param);
            // Each known negative return code gets its own message; the subject and employee names
            // in the messages come from afullname and efullname in the row.
            CommonFunc.CheckError(returnValue == -106, "不能删除已勾兑数据。");
            CommonFunc.CheckError(returnValue == -107, "该行数据已经轧账，不能删除。");
            CommonFunc.CheckError(returnValue == -101, string.Format("科目{0}已被其他用户删除。", param.GetValue<string>("afullname")));
            CommonFunc.CheckError(returnValue == -102, string.Format("科目{0}已被其他用户分类。", param.GetValue<string>("afullname")));
            CommonFunc.CheckError(returnValue == -103, string.Format("职员{0}已被其他用户删除。", param.GetValue<string>("efullname")));
            CommonFunc.CheckError(returnValue == -104, string.Format("职员{0}已被其他用户分类。", param.GetValue<string>("efullname")));
        }

        /// <summary>
        /// 跳转之前，先判断该凭证是否已被其他用户删除
        /// </summary>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        [WebMethod,NeedSyncProxy]
        public bool VoucherIsExists(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Counts the rows with Draft = 2 for the voucher code, and any count above zero
                // returns true.
                object value = dbHelper.ExecuteScalerSQL(string.Format("Select Count(*) From T_CW_Dlyndx Where Draft = 2 And Vchcode = {0}", vchcode));
                return (int)value > 0;
            }
        }

        /// <summary>
        /// 取得总账期末余额
        /// </summary>
        /// <param name="param"></param>
        [WebMethod]
        public double GetRPBalance(HashObject param)
        {
            IHashObject proParam = new HashObject();
            proParam["Type"] = param.GetValue<int>("Type");
            proParam["ATypeID"] = param.GetValue<string>("SubjectID");
            // The balance is taken up to the day before StartDate, so it is the amount carried
            // into the report range; for example, a StartDate on the first of a month gives the
            // last day of the previous month.
            proParam["EndDate"] = param.GetValue<DateTime>("StartDate").AddDays(-1).ToString("yyyy-MM-dd");
            IHashObject returnValue = new HashObject();
            returnValue = ReceiveAndPayOutProc.P_CN_GetRPBalance((HashObject)proParam);
            // The value is read from the @Balance key of the hash the procedure returns.
            return returnValue.GetValue<double>("@Balance");
        }

        /// <summary>
        /// 取得核算开始月
        /// </summary>
        [WebMethod]
        public string MonthCheck()
        {
            // Reads RPOpenMonth from the @prm_Return key of the procedure's result and returns it
            // as a string without conversion.
            string rpOpenPeriod = ReceiveAndPayOutProc.P_Gbl_GetSysValueCW("RPOpenMonth").GetValue<string>("@prm_Return");
            return rpOpenPeriod;
        }

        #endregion
    }

    /// <summary>
    /// 现金银行流水账数据源接口
    /// </summary>
    [Serializable]
    public class BankWaterAccountDataSource : BaseReportPagerSource
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="value"></param>
        /// <param name="queryParams"></param>
        public BankWaterAccountDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        #endregion

        #region 重写的方法

        /// <summary>
        /// 查询方法
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // This repeats the SettlementType normalization in SetQueryParams, so parameters
            // passed straight to GetGridData are treated the same way.
            if (queryParams.ContainsKey("SettlementType") && queryParams.GetValue<string>("SettlementType") == "00000")
            {
                queryParams["SettlementType"] = "";
            }

            DataTable[] tables = ReceiveAndPayOutProc.P_Xiwa_DailyAccountList(dbHelper, (HashObject)queryParams);
            // A second result set, when present, becomes doSumTable; the first table is always
            // returned as the grid rows.
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }
        #endregion
    }
}
