using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    public class WlhxGetBillByVchTypeService : WLGetBillByVchTypeParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["Title"] = "单据选择";

            // CancelType 1 takes the payable settle type and marks the page as non-customer. Any
            // other value takes the receivable side.
            if (PageParams.GetValue<int>("CancelType") == 1)
            {
                // Writing the resolved value back into PageParams means the checks below, and the
                // clones made afterward, all see one SettleType.
                PageParams["SettleType"] = PageParams.GetValue<int>("ApSettleType", 0);
                Context["IsCustomer"] = false;
            }
            else
            {
                PageParams["SettleType"] = PageParams.GetValue<int>("ArSettleType", 0);
                Context["IsCustomer"] = true;
            }

            // Example: SettleType 0 gives TotalShow true and DetailShow false; 1 gives the
            // reverse. Any other value leaves both false.
            Context["TotalShow"] = PageParams.GetValue<int>("SettleType", 0) == 0;
            Context["DetailShow"] = PageParams.GetValue<int>("SettleType", 0) == 1;

            // The source gets a clone because its DoQuery overwrites cMode, BTypeId and
            // SettleType. Sharing PageParams would leak those changes into the page and the detail
            // source.
            var ndxParams = (HashObject)PageParams.Clone();
            Context["NdxData"] = new WlhxSettleNdxDataSource(AppUtils.ConnectionString, ndxParams);

            // The detail source exists only for SettleType 1, matching DetailShow. In other modes
            // the context has no DetailData.
            if (PageParams.GetValue<int>("SettleType", 0) == 1)
            {
                var detailParams = (HashObject)PageParams.Clone();
                Context["DetailData"] = new WlhxSettleDetailDataSource(AppUtils.ConnectionString, detailParams);
            }

            Context["DetailReplaceText"] = "";
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetDetailData(HashObject param)
        {
            // The posted param object is modified in place. The procedure receives cMode "D" here,
            // the same value the detail data source uses.
            param["cMode"] = "D";
            // Same side mapping as Initialize. The generic BTypeId and SettleType are filled from
            // the S/Ap keys when CancelType is 1, otherwise from the C/Ar keys.
            if (param.GetValue<int>("CancelType") == 1)
            {
                param["BTypeId"] = param.GetValue<string>("STypeId");
                param["SettleType"] = param.GetValue<int>("ApSettleType");
            }
            else
            {
                param["BTypeId"] = param.GetValue<string>("CTypeId");
                param["SettleType"] = param.GetValue<int>("ArSettleType");
            }

            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode"));
                dbHelper.AddParameter("@CancelType", param.GetValue<int>("CancelType"));
                dbHelper.AddParameter("@SettleType", param.GetValue<int>("SettleType"));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@BtypeId", CommonFunc.ChangeBasicVaule(param.GetValue<string>("BTypeId")));
                // The second type id follows the same rule: STypeId2 for CancelType 1, CTypeId2
                // otherwise.
                dbHelper.AddParameter("@BtypeId2", CommonFunc.ChangeBasicVaule(param.GetValue<int>("CancelType") == 1 ? param.GetValue<string>("STypeId2") : param.GetValue<string>("CTypeId2")));
                dbHelper.AddParameter("@PtypeId", CommonFunc.ChangeBasicVaule(param.GetValue<string>("PTypeId")));
                dbHelper.AddParameter("@BeginDate", param.GetValue<string>("BeginDate"));
                dbHelper.AddParameter("@EndDate", param.GetValue<string>("EndDate"));
                // MTypeId defaults to an empty string when absent.
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));

                // When DlyProcName is set, that procedure runs instead of the default. Each
                // ForeignParams entry is added as "@" + key, on top of the fixed parameters, so
                // the keys must match that procedure's parameter names.
                if (!string.IsNullOrEmpty(param.GetValue("DlyProcName", "")))
                {
                    if (param.ContainsKey("ForeignParams"))
                    {
                        var foreignParam = param["ForeignParams"] as HashObject;
                        foreach (string key in foreignParam.Keys)
                        {
                            dbHelper.AddParameter("@" + key, foreignParam[key]);
                        }
                    }
                    return dbHelper.ExecuteProcedure(param.GetValue<string>("DlyProcName"));
                }
                else
                {
                    // Default procedure, used when no DlyProcName is given.
                    return dbHelper.ExecuteProcedure("P_Bill_GetSettleWlhxBalance");
                }
            }
        }
    }

    /// <summary>
    /// Paged source for the index grid. It holds its own parameter clone in the inherited
    /// queryParams.
    /// </summary>
    [Serializable]
    [DelayQuery]
    public class WlhxSettleNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public WlhxSettleNdxDataSource(string value, HashObject queryParams) : base(value) { this.queryParams = queryParams; }

        protected override DataTable DoQuery(DbHelper dbHelper) 
        {
            // DoQuery rewrites the derived keys on every call. They are always recomputed from the
            // same source keys, so repeated paging calls give the same parameters.
            queryParams["cMode"] = "N";
            if (queryParams.GetValue<int>("CancelType") == 1)
            {
                queryParams["BTypeId"] = queryParams.GetValue<string>("STypeId");
                queryParams["SettleType"] = queryParams.GetValue<int>("ApSettleType");
            }
            else
            {
                queryParams["BTypeId"] = queryParams.GetValue<string>("CTypeId");
                queryParams["SettleType"] = queryParams.GetValue<int>("ArSettleType");
            }
            dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
            dbHelper.AddParameter("@CancelType", queryParams.GetValue<int>("CancelType"));
            dbHelper.AddParameter("@SettleType", queryParams.GetValue<int>("SettleType"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@BtypeId", CommonFunc.ChangeBasicVaule(queryParams.GetValue<string>("BTypeId")));
            dbHelper.AddParameter("@BtypeId2", CommonFunc.ChangeBasicVaule(queryParams.GetValue<int>("CancelType") == 1 ? queryParams.GetValue<string>("STypeId2") : queryParams.GetValue<string>("CTypeId2")));
            dbHelper.AddParameter("@PtypeId", CommonFunc.ChangeBasicVaule(queryParams.GetValue<string>("PTypeId")));
            dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@MtypeId", queryParams.GetValue<string>("MTypeId", ""));

            // The index path looks for NdxProcName, not DlyProcName, so the two grids can use
            // different custom procedures while sharing one ForeignParams set.
            if (!string.IsNullOrEmpty(queryParams.GetValue<string>("NdxProcName", "")))
            {
                if (queryParams.ContainsKey("ForeignParams"))
                {
                    var foreignParam = queryParams["ForeignParams"] as HashObject;
                    foreach (string key in foreignParam.Keys)
                    {
                        dbHelper.AddParameter("@" + key, foreignParam[key]);
                    }
                }
                return dbHelper.ExecuteProcedure(queryParams.GetValue<string>("NdxProcName"));
            }
            // Default procedure, called with cMode "N".
            return dbHelper.ExecuteProcedure("P_Bill_GetSettleWlhxBalance");
        
        }
    }

    [Serializable]
    [DelayQuery]
    public class WlhxSettleDetailDataSource : XWDbPagerDataSource<HashObject>
    {
        public WlhxSettleDetailDataSource(string value, HashObject queryParams) : base(value) { this.queryParams = queryParams; }
        /// <summary>
        /// Caches the last procedure result between DoQuery calls. Later filter changes then reuse
        /// it without another database call.
        /// </summary>
        public DataTable queryTable;
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // With no filter, an empty table is returned and the database is not touched.
            if (string.IsNullOrEmpty(queryParams.GetValue<string>("filter", ""))) return new DataTable();
            // The procedure runs only on the first load, or when InitData is true. Otherwise the
            // cached table is only filtered again.
            if (this.queryTable == null || queryParams.GetValue<bool>("InitData"))
            {
                queryParams["cMode"] = "D";
                if (queryParams.GetValue<int>("CancelType") == 1)
                {
                    queryParams["BTypeId"] = queryParams.GetValue<string>("STypeId");
                    queryParams["SettleType"] = queryParams.GetValue<int>("ApSettleType");
                }
                else
                {
                    queryParams["BTypeId"] = queryParams.GetValue<string>("CTypeId");
                    queryParams["SettleType"] = queryParams.GetValue<int>("ArSettleType");
                }
                dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
                dbHelper.AddParameter("@CancelType", queryParams.GetValue<int>("CancelType"));
                dbHelper.AddParameter("@SettleType", queryParams.GetValue<int>("SettleType"));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@BtypeId", CommonFunc.ChangeBasicVaule(queryParams.GetValue<string>("BTypeId")));
                dbHelper.AddParameter("@BtypeId2", CommonFunc.ChangeBasicVaule(queryParams.GetValue<int>("CancelType") == 1 ? queryParams.GetValue<string>("STypeId2") : queryParams.GetValue<string>("CTypeId2")));
                dbHelper.AddParameter("@PtypeId", CommonFunc.ChangeBasicVaule(queryParams.GetValue<string>("PTypeId")));
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate"));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate"));
                dbHelper.AddParameter("@MtypeId", queryParams.GetValue<string>("MTypeId", ""));

                if (!string.IsNullOrEmpty(queryParams.GetValue("DlyProcName", "")))
                {
                    if (queryParams.ContainsKey("ForeignParams"))
                    {
                        var foreignParam = queryParams["ForeignParams"] as HashObject;
                        foreach (string key in foreignParam.Keys) 
                        {
                            dbHelper.AddParameter("@" + key, foreignParam[key]);
                        }
                    }
                    // The result is stored rather than returned, so the filter step below always
                    // works on the cached table.
                    this.queryTable = dbHelper.ExecuteProcedure(queryParams.GetValue<string>("DlyProcName"));
                }
                else
                {
                    this.queryTable = dbHelper.ExecuteProcedure("P_Bill_GetSettleWlhxBalance");
                }
                // Every row's first column is set to 0 after each fresh load, whatever the
                // procedure returned there.
                for (int i = 0; i < this.queryTable.Rows.Count; i++)
                    this.queryTable.Rows[i][0] = 0;
            }
            string filter = queryParams.GetValue<string>("filter");
            // The cached table is filtered by the "filter" string through
            // BaseListService.ViewFilter, and that filtered result is what gets returned.
            return CommonServer.Report.BaseListService.ViewFilter(this.queryTable, filter);
        }
    }
}
