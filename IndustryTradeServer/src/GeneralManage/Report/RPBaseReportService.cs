/*
 * Base for the receipt and payment report pages. Initialize clones the page parameters into
 * queryParams through the overridable SetQueryParams, builds the grid source with GetGridData, and
 * puts both into Context. Subclasses therefore adjust parameters in SetQueryParams and supply
 * their own source from GetGridData. Shared web methods cover detail limits, converting a voucher
 * code before jumping to it, and building a label from subject and unit ids. CheckTimeStamp is the
 * staleness test that edit and delete checks call before changing a row.
 */
namespace IndustryTradeServer.GeneralManage.Report
{
    #region 引用命名空间

    using System;

    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using CommonServer.Report;
    using ServerCommonLibrary.Common;
    using ServerCommonLibrary.Bills;
    using System.Data;
    using Galbenia.XiWa.Script;
    using ServerCommonLibrary.Proc;

    #endregion

    /// <summary>
    /// 收支凭单报表基类
    /// </summary>
    public abstract class RPBaseReportService : PageService
    {
        #region 成员变量

        /// <summary>查询参数</summary>
        protected IHashObject queryParams = new HashObject();

        #endregion

        #region 静态方法
        #endregion

        #region 可重载的方法

        /// <summary>
        /// 初始化参数
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // SetQueryParams must run before GetGridData, because the source is built from
            // queryParams. An override that skips base.SetQueryParams leaves queryParams as the
            // empty hash it starts with.
            SetQueryParams();

            Context["dataSource"] = GetGridData((HashObject)queryParams);
            Context["queryParams"] = queryParams;
        }

        /// <summary>
        /// 设置查询参数
        /// </summary>
        protected virtual void SetQueryParams()
        {
            // Replaces the initial empty queryParams with a Clone of the page parameters;
            // overrides call this first and then adjust the result.
            queryParams = this.PageParams.Clone();
        }
        #endregion

        #region 普通方法

        /// <summary>
        /// 获取列表内容
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        [WebMethod]
        public virtual BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Default source over the shared connection string; BankWaterAccountService overrides
            // this to return its own source.
            return new BaseReportPagerSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 在借贷栏目中是否要获取贷方金额或者借方金额
        /// </summary>
        /// <param name="functionNo"></param>
        /// <param name="detailNo"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool GetDetailLimit(int functionNo, int detailNo)
        {
            return CommonFunc.GetDetailLimit(functionNo, detailNo);
        }

        /// <summary>
        /// 跳转到凭证
        /// </summary>
        /// <param name="vchcode">凭证编码</param>
        /// <returns>成功返回的凭证id,失败返回0</returns>
        [WebMethod, NeedSyncProxy]
        public int LoadVoucher(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                BillProcFactory billFactory = new BillProcFactory(dbHelper);
                // The parameters go onto dbHelper before the call because the factory was built on
                // this same helper; mode 1 is sent with the old voucher code.
                dbHelper.AddParameter("@nMode", 1);
                dbHelper.AddParameter("@oldVchcode", vchcode);
                DefaultRetData ret = billFactory.P_CW_ConverVchcode();
                // A retCode of 0 or less is passed to CheckError with the procedure's own message;
                // a positive retCode is returned as the voucher id.
                CommonFunc.CheckError(ret.retCode <= 0, ret.errMessage);
                return ret.retCode;
            }
        }

        /// <summary>
        /// 获取标题信息
        /// </summary>
        /// <param name="typeids"></param>
        /// <returns></returns>
        [WebMethod]
        public virtual string GetLabelCondition(HashObject typeids)
        {
            string s = "";

            // The subject part comes first, then the unit part. Each part ends in four spaces and
            // is empty when its key is absent, so passing only ATypeId gives 科目名称 : followed by
            // the subject name and four spaces.
            s += GetAFullName(typeids);
            s += GetBFullName(typeids);

            return s;
        }

        /// <summary>
        /// 获取科目名称
        /// </summary>
        /// <param name="typeids"></param>
        /// <returns></returns>
        private static string GetAFullName(HashObject typeids)
        {
            if (typeids.ContainsKey("ATypeId"))
            {
                return string.Format("科目名称 : {0}    ", BaseLocalData.GetAtypeFullName(typeids.GetValue<string>("ATypeId")));
            }

            return "";
        }

        /// <summary>
        /// 获取单位名称
        /// </summary>
        /// <param name="typeids"></param>
        /// <returns></returns>
        private string GetBFullName(HashObject typeids)
        {
            if (typeids.ContainsKey("BTypeId"))
            {
                return string.Format("往来单位 : {0}    ", BaseLocalData.GetBtypeFullName(typeids.GetValue<string>("BTypeId")));
            }

            return "";
        }

        /// <summary>
        /// 检查时间戳
        /// </summary>
        /// <returns></returns>
        protected bool CheckTimeStamp(IHashObject rowData)
        {
            int pubUFTSDataBase;
            string tableName = string.Empty;
            string sp_SQL = string.Empty;

            // Type 0 reads the cash daily table, 1 the bank daily table and 2 the bank statement
            // table, each keyed by its own id column from the row.
            if (rowData.GetValue<int>("Type") == 0)
            {
                #region 传值
                tableName = "T_CN_CashDailyAccount";
                pubUFTSDataBase = rowData.GetValue<int>("cashdailyacntid");

                sp_SQL = string.Format("SELECT CAST(pubufts AS INT) FROM {0} WHERE cashdailyacntid = {1}", tableName, pubUFTSDataBase);
                #endregion
            }
            else if (rowData.GetValue<int>("Type") == 1)
            {
                #region 传值
                tableName = "T_CN_BankDailyAccount";
                pubUFTSDataBase = rowData.GetValue<int>("bankdailyacntid");

                sp_SQL = string.Format("SELECT CAST(pubufts AS INT) FROM {0} WHERE bankdailyacntid = {1}", tableName, pubUFTSDataBase);
                #endregion
            }
            else if (rowData.GetValue<int>("Type") == 2)
            {
                #region 传值
                tableName = "T_CN_BankCheckBill";
                pubUFTSDataBase = rowData.GetValue<int>("bankcheckbillid");
                sp_SQL = string.Format("SELECT CAST(pubufts AS INT) FROM {0} WHERE bankcheckbillid = {1}", tableName, pubUFTSDataBase);
                #endregion
            }

            int pubUFTSCS;
            using (DbHelper dBHelper = AppUtils.CreateDBHelper())
            {
                // The stored pubufts, cast to INT by the query, is compared with the value the
                // client loaded; any difference means the row has changed since then, and the
                // result is false.
                pubUFTSCS = AppUtils.ToInt32(dBHelper.ExecuteScalerSQL(sp_SQL));
            }
            return pubUFTSCS == rowData.GetValue<int>("pubufts");
        }

        #endregion
    }    
}
