/*
 * Runs the bill audit query report (function number 1975) and answers two lookups for one bill's
 * audit record. Both grid methods build a data source from PageParams and ignore the queryParams
 * argument. One data source serves plain paging and the other serves server-side paging, and both
 * call the same QueryMulAuditData procedure. The two web methods hand a bill's voucher code and
 * type straight to BaseInfoProc.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.ReportManage.Report
{
    public class MulAuditQueryService : DetailReportParentService
    {
        public override void Initialize()
        {
            // Set before base.Initialize() runs, so the function number is already in PageParams
            // while the base initialises.
            PageParams["FunNo"] = 1975;
            base.Initialize();
            Context["MulAuditQueryCaption"] = "单据审核查询";
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // The queryParams argument is not used; the filter comes from PageParams, cast to
            // HashObject.
            return new MulAuditDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new MulAuditDataSourceOther(AppUtils.ConnectionString, (HashObject)PageParams);
        }

        [WebMethod]
        public DataTable GetAuditDetail(HashObject hashObject)
        {
            // Arguments go in code-then-type order, while GetAuditLeveal below passes type then
            // code.
            return BaseInfoProc.GetAuditDetail(hashObject["nVchcode"], hashObject["nVchtype"]);
        }

        [WebMethod]
        public DataTable GetAuditLeveal(int vchtype, int vchcode)
        {
            return BaseInfoProc.P_Jxc_AuditCenter_AuditLeveal(vchtype,vchcode);
        }
    }

    [Serializable]
    public class MulAuditDataSource : BaseReportPagerSource
    {
        public MulAuditDataSource(string value, HashObject queryParams) : base(value, queryParams)
        {
            // Keeps the same object in this class's queryParams, so DoQuery reads the filters the
            // service passed in.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            return OperationReportProc.QueryMulAuditData(dbHelper, (HashObject)queryParams);
        }
    }

    [Serializable]
    public class MulAuditDataSourceOther : BaseReportPagerSourceOther
    {
        public MulAuditDataSourceOther(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            return OperationReportProc.QueryMulAuditData(dbHelper, (HashObject)queryParams);
        }
    }

}
