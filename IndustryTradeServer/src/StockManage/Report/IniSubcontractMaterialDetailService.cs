/*
 * Serves the 期初委外加工材料明细表 report. Initialize stores function number 2158 as FunNo in pageParams,
 * runs the base setup, then sets the caption and query parameters in the context. The data source
 * passes queryParams to OperationReportProc.P_XIWA_IniSubcontractMaterialDetail, returns the first
 * result table and keeps a second one, when present, as doSumTable for the footer.
 */
using System;
using System.Data;
using CommonServer.Report;
using Galbenia.Web;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Galbenia.XiWa;

namespace IndustryTradeServer.StockManage.Report {
    /// <summary>
    /// 期初委外加工材料明细表
    /// </summary>
    public class IniSubcontractMaterialDetailService : DetailReportParentService {

        public override void Initialize() {
            // FunNo is written before base.Initialize() runs, so it is already in pageParams
            // during the base setup.
            pageParams["FunNo"] = 2158;
            base.Initialize();
            context["FormCaption"] = "期初委外加工材料明细表";
            context["queryParams"] = queryParams;
        }

        /// <summary>
        /// 获取报表数据
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public override BaseReportPagerSource GetGridData(HashObject queryParams) {
            return new IniSubcontractMaterialDetailDataSource(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class IniSubcontractMaterialDetailDataSource : BaseReportPagerSource {

        public IniSubcontractMaterialDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams) {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper) {
            DataTable[] dtTables = OperationReportProc.P_XIWA_IniSubcontractMaterialDetail(dbHelper, this.queryParams);
            if (dtTables.Length > 1)
                this.doSumTable = dtTables[1];
            return dtTables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items) {
            IHashObject sumData = GetSumData();
            // The quantity total depends on the quantity-footer setting, while total and the
            // freedom14 to freedom16 sums are always added.
            if (CommonFunc.IsShowQtyFooter()) {
                items.Add("qty", sumData["qty"]);
            }
            items.Add("total", sumData["total"]);
            items.Add("freedom14", sumData["freedom14"]);
            items.Add("freedom15", sumData["freedom15"]);
            items.Add("freedom16", sumData["freedom16"]);
        }
    }
}
