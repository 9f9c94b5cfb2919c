/*
 * Flow ledger report service whose mode, taken from the cMode page parameter, picks a caption name
 * and function number and decides which filter fields the page shows. Grid rows come from
 * WaterAccountDataSource. The other two services here only run their base setup.
 */
using Galbenia.Web.Ajax;
using System.Data;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.ReportManage.Report
{
    public class WaterAccountService:DetailReportParentService
    {
        /// <summary>
        /// Mode letter copied from cMode by SetDefaultValue and later read to build the visibility
        /// flags.
        /// </summary>
        private string mode;

		private string modeName;

		public override void Initialize()
		{
            // Runs before base.Initialize, so FunNo and functionno are already set when the base
            // setup runs, and modeName is ready for the caption.
            SetDefaultValue();
            base.Initialize();
            Context["FormCaption"] = string.Format("{0}流水账", this.modeName);
            Context["queryParams"] = queryParams;
            // The partner field shows only for S and C. Each other field is hidden only in its own
            // mode; for example, mode D hides the department field.
            Context["BIsVisible"] = (mode == "S" || mode == "C") ? true : false;  //往来单位
            Context["EIsVisible"] = mode != "E"; //经办人
            Context["DIsVisible"] = mode != "D"; //部门
            Context["KIsVisible"] = mode != "K"; //仓库
            // The voucher type list is placed in Context at start, and GetVchTypes also stays
            // callable on its own.
            Context["ordertype"] = GetVchTypes();
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetVchTypes()
        {
            return OperationReportProc.GetWaterAccountVchtypes();
        }
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new WaterAccountDataSource(AppUtils.ConnectionString, queryParams);
        }
        private void SetDefaultValue()
        {
            mode = this.PageParams.GetValue<string>("cMode");
            // A cMode outside S, C, E, D and K leaves modeName and FunNo untouched, so the caption
            // has no name and functionno reads whatever FunNo already holds.
            switch (mode)
            {
                case "S":
                    this.modeName = "供应商";
                    queryParams["FunNo"] = 1699;
                    break;
                case "C":
                    this.modeName = "客户";
                    queryParams["FunNo"] = 1698;
                    break;
                case "E":
                    this.modeName = "职员";
                    queryParams["FunNo"] = 1702;
                    break;
                case "D":
                    this.modeName = "部门";
                    queryParams["FunNo"] = 1701;
                    break;
                case "K":
                    this.modeName = "仓库";
                    queryParams["FunNo"] = 1700;
                    break;
            }
            // functionno follows the FunNo just chosen; for example, mode S gives 1699.
            this.functionno = queryParams.GetValue<int>("FunNo");
        }
    }

    public class ETypeWaterAcountService:WaterAcountBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }

    public class CopyActionConfigService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
