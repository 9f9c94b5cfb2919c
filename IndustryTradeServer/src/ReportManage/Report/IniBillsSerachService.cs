/*
 * Serves the initial bills search page. Initialize sets function number 2136, then clears VchType
 * to "0" unless CheckExists accepts it against "201,202,203,204", and only then runs the base
 * setup. Both grid methods build their sources from PageParams. The remaining methods forward to
 * OperationReportProc, CheckFunction or CommonFunc.
 */
using System.Data;
using Galbenia.XiWa;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.ReportManage.Report
{
    public class IniBillsSerachService : CommonServer.Report.DetailReportParentService
    {
        public override void Initialize()
        {
            // The function number and FunNo are set before base.Initialize runs.
            functionno = 2136;
            PageParams["FunNo"] = 2136;

            // When CheckExists rejects the incoming VchType against "201,202,203,204", it is
            // replaced with "0".
            if (!CommonFunc.CheckExists(PageParams.GetValue<string>("VchType"), "201,202,203,204"))
                PageParams["VchType"] = "0";

            base.Initialize();
            // Exposed after base.Initialize so that the page sees the parameters the base
            // produced.
            Context["queryParams"] = queryParams;
            Context["ordertype"] = GetVchTypes();
        }

        public override CommonServer.Report.BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Both the local and the server-paged variant are built from PageParams.
            return new IniBillDataSource(AppUtils.ConnectionString, PageParams);
        }

        public override CommonServer.Report.BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new IniBillDataSourceOther(AppUtils.ConnectionString, PageParams);
        }

        /// <summary>
        /// 检查是否有删除该类型单据的权限
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="sNumber"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string CheckVchtypeCanDelete(int vchtype, string sNumber)
        {
            CheckFunction cf = new CheckFunction();
            // CheckBillRelation is called with 5 for this bill type. A refusal returns a message
            // naming the bill number, and an empty string means deletion is allowed.
            if (!cf.CheckBillRelation(vchtype, 5))
                return string.Format("您没有删除单据【{0}】的权限。", sNumber);

            return "";
        }

        [NeedSyncProxy, WebMethod]
        public DataTable GetVchTypes()
        {
            return OperationReportProc.GetIniVchtypes();
        }

        /// <summary>
        /// Unlike the surrounding methods, this one has no WebMethod attribute.
        /// </summary>
        public bool CheckDlyExists(int vchcode, int vchtype)
        {
            return OperationReportProc.CheckDlyExists(vchcode, vchtype);
        }

        [WebMethod, NeedSyncProxy]
        public override bool GetLimit(int functionNo)
        {
            // Forwards any function number to the shared check. Initialize fixes the page's own
            // number at 2136.
            return CommonFunc.GetLimit(functionNo);
        }
    } // end of class IniBillsSerachService
}
