/*
 * Serves the page for the report "库存分仓报警" and the lookups it calls. Initialize sets the function
 * number and fills the page Context. GetGridData and GetGridDataByServerPager each return a data
 * source bound to the application connection string and the caller's query parameters. Both data
 * sources call the same procedure, P_XIWA_DisplayPartStockWarn, and return only its first table.
 * The remaining web methods pass their arguments straight to shared helpers in CommonFunc,
 * BillFunc and Func. IncVchNumber is the one method here that guards its call with conditions.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 库存分仓报警
    /// </summary>
    public class QryPartStocksWarnService : BaseReportService
    {
        public override void Initialize()
        {
            // The function number is assigned before base.Initialize() runs, so it is already set
            // while the base initialization executes.
            this.functionno = 2129;
            base.Initialize();
            Context["FormCaption"] = "库存分仓报警";
            // queryParams here is the inherited field, not a method argument, so the page gets
            // whatever the base initialization left in it.
            Context["queryParams"] = queryParams;
            Context["period"] = CommonFunc.GetPeriod();
            Context["CurrentUserId"] = CurrentUser.GetCurrentUserId();
            Context["LogOnDate"] = CurrentUser.GetCurrentLogOnDate();
        }

        #region GetGridData
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // The returned source holds the connection string and parameters. The query itself
            // runs later, when the base paging code calls DoQuery.
            return new PartStocksWarnDataSource(AppUtils.ConnectionString, queryParams);
        }
        #endregion

        #region GetGridDataByServerPager
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new PartStocksWarnDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
        #endregion

        #region 取得客户/供应商结算散户信息
        /// <summary>
        /// 取得客户/供应商结算散户信息
        /// </summary>
        /// <param name="btypeId">客户/供应商编码</param>
        /// <returns>返回含结算散户编码和名称的哈希表</returns>
        [NeedSyncProxy(true), WebMethod]
        public IHashObject GetSettleBtype(String btypeId)
        {
            return CommonFunc.GetSettleBtype(btypeId);
        }
        #endregion
        #region 取得单据编号
        /// <summary>
        /// 取得单据编号
        /// </summary>
        /// <param name="vchtype">单据类型</param>
        /// <returns>返回当前最新的单据编号</returns>       
        [NeedSyncProxy(true), WebMethod]
        public String GetBillNumber(Int32 vchtype)
        {
            // The bill number is taken for the current user's logon date, not the server's current
            // date.
            return BillFunc.GetBillNumber(vchtype, CurrentUser.GetCurrentLogOnDate(), "");
        }
        #endregion
        #region 单据编号加一
        /// <summary>
        /// 单据编号加一
        /// </summary>
        /// <param name="vchtype">单据类型</param>     
        [NeedSyncProxy(true), WebMethod]
        public void IncVchNumber(Int32 vchtype, String datetime)
        {
            // The bill number advances only when system options 13 and 72 are both on and the
            // system value "SNLex2" is the string "0". In every other case the call does nothing.
            // The datetime argument is passed to SetBillNumber unchanged.
            if (GlobalStaticParams.CheckSysCon(13))//自动序列号参数开启
            {
                if (GlobalStaticParams.CheckSysCon(72))//流水序列号编码增加属性参数开启
                {
                    if (CommonFunc.GetSysValue("SNLex2") == "0")//当前是自动流水序列号
                    {
                        BillFunc.SetBillNumber(vchtype, datetime);
                    }
                }
            }
        }
        #endregion

        [NeedSyncProxy(true), WebMethod]
        public Double GetTaxRate()
        {
            // The system value "allrate" is read as text and converted by Func.ToTaxPrice into the
            // rate returned to the page.
            return Func.ToTaxPrice(CommonFunc.GetSysValue("allrate"));
        }
        #region 取得自定义项目名称
        /// <summary>
        /// 取得自定义项名称
        /// </summary>
        /// <param name="ptypeId">存货编码</param>
        /// <returns>返回含自定义项编码和名称的无类型对象</returns>
        [WebMethod, NeedSyncProxy(true)]
        public IHashObject GetUserDefined(String ptypeid)
        {
            return CommonFunc.GetUserDefined(ptypeid);
        }
        #endregion
        #region 取客户/供应商存货对应码

        /// <summary>
        /// 取客户/供应商存货对应码
        /// </summary>
        /// <param name="btypeid">客户或供应商编码</param>
        /// <param name="ptypeid">存货编码</param>
        /// <returns>若存在对照码，则返回对照码，否则返回空字符串</returns>
        [WebMethod, NeedSyncProxy(true)]
        public String GetBtypeOtherCode(String btypeid, String ptypeid)
        {
            return BillFunc.GetBtypeOtherCode(btypeid, ptypeid);     
        }
        #endregion
        #region 判断客户/供应商是否需要质检

        /// <summary>
        /// 判断客户/供应商是否需要质检
        /// </summary>
        /// <param name="btypeId">客户/供应商编码</param>
        /// <returns>{0:不需要质检 1:需要报检的供应商 2:只对供应商不合格品质检 3:只对客户出库品质检 4:需要报检的客户}</returns>
        [NeedSyncProxy(true), WebMethod]
        public int IsBtypeNeedQMCheck(String btypeId)
        {
            return BillFunc.IsBtypeNeedQMCheck(btypeId);
        }
        #endregion
    }
    [Serializable]
    public class PartStocksWarnDataSource : BaseReportPagerSource
    {
        public PartStocksWarnDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // The parameters are kept on the instance because DoQuery reads this.queryParams, not
            // a method argument.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The procedure can return several tables. Only the first becomes the grid data, and
            // an empty array would fail at dt[0].
            DataTable[] dt = OperationReportProc.P_XIWA_DisplayPartStockWarn(dbHelper, this.queryParams);
            return dt[0];
        }

    }
    [Serializable]
    public class PartStocksWarnDataSourceOther : BaseReportPagerSourceOther
    {
        public PartStocksWarnDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // This is the same query as PartStocksWarnDataSource.DoQuery, but for the source that
            // GetGridDataByServerPager returns.
            DataTable[] dt = OperationReportProc.P_XIWA_DisplayPartStockWarn(dbHelper, this.queryParams);
            return dt[0];
        }

    }
}
