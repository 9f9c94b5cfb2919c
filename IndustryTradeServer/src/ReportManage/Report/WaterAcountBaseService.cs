/*
 * Shared base for the party-specific 流水账 reports. SetQueryParams maps the cMode letter to a
 * caption word and a function number. Initialize builds the form caption and the voucher-type
 * list. Grid queries go to WaterAccountDataSource or its server-paged counterpart.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.ReportManage.Report
{
    public abstract class WaterAcountBaseService : DetailReportParentService
    {
        /// <summary>
        /// mode holds cMode. modeName feeds the caption and stays null for any letter not in the
        /// switch.
        /// </summary>
        String mode, modeName;
        public override void Initialize()
        {
            base.Initialize();
            // If modeName is null, String.Format treats it as empty and the caption is just 流水账.
            Context["FormCaption"] = String.Format("{0}流水账", modeName);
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

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new WaterAccountDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            mode = queryParams.GetValue<String>("cMode");
            // Each letter sets both the caption word and FunNo. For example, "C" gives 客户 and
            // 1698. Any other letter leaves FunNo as the page passed it.
            switch (mode)
            {
                case "S":
                    modeName = "供应商";
                    queryParams["FunNo"] = 1699;
                    break;
                case "C":
                    modeName = "客户";
                    queryParams["FunNo"] = 1698;
                    break;
                case "E":
                    modeName = "职员";
                    queryParams["FunNo"] = 1702;
                    break;
                case "D":
                    modeName = "部门";
                    queryParams["FunNo"] = 1701;
                    break;
                case "K":
                    modeName = "仓库";
                    queryParams["FunNo"] = 1700;
                    break;
            }
            // functionno is read back from FunNo after the switch, so it follows whichever case
            // matched.
            functionno = queryParams.GetValue<int>("FunNo");
        }
    }
}
