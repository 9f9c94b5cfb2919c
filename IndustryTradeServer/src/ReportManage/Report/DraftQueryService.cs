/*
 * Lists bill drafts for the draft report and lets the client delete drafts, copy a draft into
 * another bill type, and read or write client settings. SetQueryParams adds fixed query defaults
 * after the base parameters are set. Both data sources then decide OpenOtherBill from permission
 * 1611 before calling OperationReportProc.DraftQueryData, which replaces the default of 0 set
 * here. The client-paged source also keeps the procedure's second table as its totals; the
 * server-paged source uses only the first table.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using CommonServer.Report;


namespace IndustryTradeServer.ReportManage.Report
{
    /// <summary>
    /// 单据草稿检索
    /// </summary>
    public class DraftQueryService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Reads DraftAuditChangeDate from the Report section; any stored value other than "0"
            // turns the flag on, and a missing setting falls back to "0", which turns it off.
            Context["UpdateDate"] = GetClientConfig("DraftAuditChangeDate", "0", "Report") == "0" ? false : true;
        }

        protected override void SetQueryParams()
        {
            // The base parameters are set first, so these fixed values replace any the base put
            // under the same keys.
            base.SetQueryParams();

            queryParams["cMode"] = "N";
            queryParams["lMode"] = 1;
            queryParams["DTypeId"] = "00000";
            queryParams["Comment"] = "";
            queryParams["Mtype"] = "00000";
            queryParams["custom1"] = Convert.ToInt32(0);
            // Placeholder only: both data sources overwrite OpenOtherBill from permission 1611
            // right before the query runs.
            queryParams["OpenOtherBill"] = Convert.ToInt32(0);
        }

        /// <summary>
        /// 读取客户端配置
        /// </summary>
        /// <param name="AItem"></param>
        /// <param name="ADefault"></param>
        /// <param name="ASection"></param>
        /// <returns></returns>
        [WebMethod(), NeedSyncProxy()]
        public string GetClientConfig(string AItem, string ADefault, string ASection)
        {
            // Settings are read from and written to the "ClientConfig" store, shared by
            // GetClientConfig and SetClientConfig.
            return ConfigCommon.GetConfig(AItem, ADefault, ASection, "ClientConfig");
        }

        /// <summary>
        /// 设置客户端配置
        /// </summary>
        /// <param name="AItem"></param>
        /// <param name="AValue"></param>
        /// <param name="ASection"></param>
        [WebMethod(), NeedSyncProxy()]
        public void SetClientConfig(string AItem, string AValue, string ASection)
        {
            ConfigCommon.SetConfig(AItem, AValue, ASection, "ClientConfig");
        }

        /// <summary>
        /// 查询草稿
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        [WebMethod()]
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new DraftQueryDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 查询草稿
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        [WebMethod()]
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new DraftQueryDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 删除草稿
        /// </summary>
        /// <param name="al"></param>
        /// <returns></returns>
        [WebMethod()]
        public int DeleteItems(ArrayList al)
        {
            // One DbHelper serves every delete. Each list entry must carry "vchtype" and
            // "vchcode".
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                for (int i = 0; i < al.Count; i++)
                {
                    IHashObject row = al[i] as HashObject;
                    // At the first negative retCode the method returns -1 and skips the remaining
                    // entries; drafts earlier in the list have already gone through
                    // DeleteDraftBill by then.
                    if (BillFunc.DeleteDraftBill(dbHelper, row.GetValue<int>("vchtype"), row.GetValue<int>("vchcode")).retCode < 0)
                        return -1;
                }
                // Also reached with an empty list, so 0 means no delete reported failure.
                return 0;
            }
        }

        /// <summary>
        /// 生成单据
        /// </summary>
        /// <param name="row"></param>
        /// <param name="ToVchType"></param>
        /// <returns></returns>
        [WebMethod()]
        public int CopyToDraft(HashObject row, int ToVchType)
        {
            // The draft named by the row's vchtype and vchcode is copied into a draft of type
            // ToVchType, and the procedure's retCode goes back to the client unchanged.
            return BillFunc.BillCopyDraftToDraft(row.GetValue<int>("vchtype"), row.GetValue<int>("vchcode"), ToVchType).retCode;
        }

    }

    /// <summary>
    /// 草稿查询数据源
    /// </summary>
    [Serializable]
    public class DraftQueryDataSource : BaseReportPagerSource
    {
        public DraftQueryDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            bool IsLimit;
            DataTable[] dts;
            // With permission 1611 the query runs with OpenOtherBill = 0; without it,
            // OpenOtherBill = 1. For example, a user without 1611 gets 1 even though
            // SetQueryParams set 0.
            IsLimit = CommonFunc.GetLimit(1611);
            queryParams["OpenOtherBill"] = (IsLimit ? Convert.ToInt32(0) : Convert.ToInt32(1));
            dts = OperationReportProc.DraftQueryData(dbHelper, queryParams);
            // A second result table, when present, becomes the totals used for the summary row.
            if (dts.Length>1)
                this.doSumTable = dts[1];

            return dts[0];
        }
    }
    /// <summary>
    /// 草稿查询数据源
    /// </summary>
    [Serializable]
    public class DraftQueryDataSourceOther : BaseReportPagerSourceOther
    {
        public DraftQueryDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            bool IsLimit;
            DataTable[] dts;
            IsLimit = CommonFunc.GetLimit(1611);
            // Same permission rule as the client-paged source; any totals table is dropped here.
            queryParams["OpenOtherBill"] = (IsLimit ? Convert.ToInt32(0) : Convert.ToInt32(1));
            dts = OperationReportProc.DraftQueryData(dbHelper, queryParams);
           
            return dts[0];
        }

    }
}
