/*
 * Backs the stock warning report page. QryStocksWarnService sets up the page context and hands out
 * one of two data sources, depending on whether paging is done on the client or the server. Both
 * sources run P_Xiwa_DisplayGoodsWar with the query parameters they were built with, and both
 * return only its first table. The web methods pass bill numbering and base-data lookups straight
 * through to shared helpers, so the page can call them without further setup.
 */
using System;
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary;

using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using Carpa;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.StockManage.Report {
    public class QryStocksWarnService : CommonServer.Report.BaseReportService {

        public override void Initialize() {
            // functionno has to be set before base.Initialize so the base class sees it.
            functionno = 1638;
            base.Initialize();

            Context["FormCaption"] = "库存总仓报警";
            Context["queryParams"] = queryParams;
            Context["period"] = CommonFunc.GetPeriod();
            Context["CurrentUserId"] = CurrentUser.GetCurrentUserId();                     
            Context["LogOnDate"] = CurrentUser.GetCurrentLogOnDate();
        }

        /// <summary>
        /// Unlike a source built from PageParams, this one receives the queryParams argument
        /// unchanged, so filter changes made on the page reach the query.
        /// </summary>
        public override CommonServer.Report.BaseReportPagerSource GetGridData(HashObject queryParams) {
            return new StocksWarnDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override CommonServer.Report.BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams) {
            return new StocksWarnDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        #region 单据操作编码
        [WebMethod, NeedSyncProxy]
        public string GetBillNumber(int vchtype) {
            // The number is always generated for the user's log-on date, never a date chosen on
            // the page, with an empty string as the third argument.
            return BillFunc.GetBillNumber(vchtype, CurrentUser.GetCurrentLogOnDate(), string.Empty);
        }

        [WebMethod, NeedSyncProxy]
        public void IncVchNumber(int vchtype, string datetime) {
            // The number is only advanced when both system conditions 13 and 72 hold and SNLex2 is
            // "0".
            if (GlobalStaticParams.CheckSysCon(13) && GlobalStaticParams.CheckSysCon(72) &&
           CommonFunc.GetSysValue("SNLex2") == "0")
                BillFunc.SetBillNumber(vchtype, datetime);
        }
        #endregion

        #region 基础资料
        [NeedSyncProxy, WebMethod]
        public IHashObject GetSettleBtype(string btypeId) {
            return CommonFunc.GetSettleBtype(btypeId);
        }

        [WebMethod, NeedSyncProxy]
        public double GetTaxRate() {
            // The rate comes from the "allrate" system value and is converted through
            // Func.ToTaxPrice before it is returned.
            return Func.ToTaxPrice(CommonFunc.GetSysValue("allrate"));
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetUserDefined(string ptypeid) {
            return CommonFunc.GetUserDefined(ptypeid);
        }

        [NeedSyncProxy, WebMethod]
        public string GetBtypeOtherCode(string btypeid, string ptypeid) {
            return BillFunc.GetBtypeOtherCode(btypeid, ptypeid);
        }

        /// <summary>
        /// The result is returned as an int exactly as BillFunc gives it, with no conversion to a
        /// flag here.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public int IsBtypeNeedQMCheck(string btypeId) {
            return BillFunc.IsBtypeNeedQMCheck(btypeId);
        }
        #endregion
    }

    /// <summary>
    ///  库存总仓报警数据源
    /// </summary>
    [Serializable]
    public class StocksWarnDataSource : CommonServer.Report.BaseReportPagerSource {
        public StocksWarnDataSource(string value, HashObject queryParams)
            : base(value, queryParams) {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// No second table is kept as doSumTable, unlike the other report sources, so this source
        /// supplies no summary data.
        /// </summary>
        protected override DataTable DoQuery(DbHelper dbHelper) {
            // The procedure may return several tables; only the first is shown as the grid.
            DataTable[] dts = OperationReportProc.P_Xiwa_DisplayGoodsWar(dbHelper, queryParams);

            return dts[0];
        }
    }

    [Serializable]
    public class StocksWarnDataSourceOther : CommonServer.Report.BaseReportPagerSourceOther {

        public StocksWarnDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams) {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// This source repeats the client-paged source's query, so both paging modes show the same
        /// rows.
        /// </summary>
        protected override DataTable DoExQuery(DbHelper dbHelper) {
            DataTable[] dts = OperationReportProc.P_Xiwa_DisplayGoodsWar(dbHelper, queryParams);

            return dts[0];
        }
    }
}
