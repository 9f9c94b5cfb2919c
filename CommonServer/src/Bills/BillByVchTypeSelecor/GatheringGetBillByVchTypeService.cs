/*
 * Backs a bill selection page for gathering settlement. Initialize reads ArSettleType from the
 * page parameters to decide which grids show. It builds a paged index source from one copy of
 * those parameters and, when ArSettleType is 1, a detail source from another copy. Both sources
 * and the GetDetailData web method send the same parameter set to a stored procedure, differing in
 * the cMode value ("N" or "D") and in which custom procedure name they look for. When a custom
 * name is given, the entries under ForeignParams are added as extra parameters; otherwise the
 * default settlement balance procedure runs.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 收款结算类选择
    /// </summary>
    public class GatheringGetBillByVchTypeService : WLGetBillByVchTypeParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["Title"] = "单据选择";
            // ArSettleType defaults to 0 when missing, so TotalShow is true and DetailShow false.
            // A value of 1 flips them, and any other value leaves both false.
            Context["TotalShow"] = PageParams.GetValue<int>("ArSettleType", 0) == 0 ? true : false;
            Context["DetailShow"] = PageParams.GetValue<int>("ArSettleType", 0) == 1 ? true : false;

            // The hash is cloned so the cMode that each source's query writes into its own hash
            // does not change PageParams.
            HashObject ALoadParams = (HashObject)PageParams.Clone();
            Context["NdxData"] = new GatheringSettleNdxDataSource(AppUtils.ConnectionString, ALoadParams);

            // The detail source is built only for ArSettleType 1, matching DetailShow above.
            if (PageParams.GetValue<int>("ArSettleType", 0) == 1)
            {
                HashObject DetailLoadParams = (HashObject)PageParams.Clone();
                Context["DetailData"] = new GatheringSettleDetailDataSource(AppUtils.ConnectionString, DetailLoadParams);
            }

            Context["DetailReplaceText"] = "";
        }

        /// <summary>
        /// Runs the same query as the detail data source but returns the raw table at once. It
        /// skips the filter check, the cached table and the first-column reset.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetDetailData(HashObject param)
        {
            // cMode is written into the caller's hash and then read back, so the caller's param
            // also holds "D" afterwards.
            param["cMode"] = "D";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode"));
                dbHelper.AddParameter("@VchCode", param.GetValue<Int32>("VchCode"));
                dbHelper.AddParameter("@ArSettleType", param.GetValue<int>("ArSettleType"));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                // Type IDs pass through CommonFunc.ChangeBasicVaule before binding. MTypeId and
                // BillNumber1 fall back to empty strings when absent.
                dbHelper.AddParameter("@BtypeId", CommonFunc.ChangeBasicVaule(param.GetValue<string>("CTypeId")));
                dbHelper.AddParameter("@BtypeId2", CommonFunc.ChangeBasicVaule(param.GetValue<string>("CTypeId2")));
                dbHelper.AddParameter("@PtypeId", CommonFunc.ChangeBasicVaule(param.GetValue<string>("PTypeId")));
                dbHelper.AddParameter("@BeginDate", param.GetValue<string>("BeginDate"));
                dbHelper.AddParameter("@EndDate", param.GetValue<string>("EndDate"));
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber1", ""));

                // A non-empty DlyProcName selects a custom procedure. ForeignParams are bound only
                // on this branch.
                if (!String.IsNullOrEmpty(param.GetValue<string>("DlyProcName", "")))
                {
                    if (param.ContainsKey("ForeignParams"))
                    {
                        IHashObject foreignParams = param["ForeignParams"] as HashObject;
                        foreach (var key in foreignParams.Keys)
                        {
                            // Each key becomes a parameter named "@" plus the key; for example, a
                            // key Flag binds @Flag with that key's value.
                            dbHelper.AddParameter("@" + key, foreignParams[key]);
                        }
                    }
                    return dbHelper.ExecuteProcedure(param.GetValue<string>("DlyProcName"));
                }
                else
                    return dbHelper.ExecuteProcedure("P_Bill_GetSettleGatheringBalance");
            }
        }
    }

    /// <summary>
    /// 收款结算 - 应收单查看
    /// </summary>
    [Serializable]
    [DelayQuery]
    public class GatheringSettleNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        /// <summary>
        /// Keeps the hash it is given in queryParams, which is inherited from the pager base and
        /// read by DoQuery on each query.
        /// </summary>
        public GatheringSettleNdxDataSource(string value, HashObject queryParams) :base(value)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// The index query forces cMode "N" and looks at NdxProcName, not DlyProcName, when
        /// choosing a custom procedure.
        /// </summary>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            queryParams["cMode"] = "N";
            dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
            dbHelper.AddParameter("@VchCode", queryParams.GetValue<Int32>("VchCode"));
            dbHelper.AddParameter("@ArSettleType", queryParams.GetValue<int>("ArSettleType"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@BtypeId", CommonFunc.ChangeBasicVaule(queryParams.GetValue<string>("CTypeId")));
            dbHelper.AddParameter("@BtypeId2", CommonFunc.ChangeBasicVaule(queryParams.GetValue<string>("CTypeId2")));
            dbHelper.AddParameter("@PtypeId", CommonFunc.ChangeBasicVaule(queryParams.GetValue<string>("PTypeId")));
            dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@MtypeId", queryParams.GetValue<string>("MTypeId", ""));
            dbHelper.AddParameter("@BillNumber", queryParams.GetValue<string>("BillNumber1", ""));
            if (!String.IsNullOrEmpty(queryParams.GetValue<string>("NdxProcName", "")))
            {
                if (queryParams.ContainsKey("ForeignParams"))
                {
                    IHashObject foreignParams = queryParams["ForeignParams"] as HashObject;
                    foreach (var key in foreignParams.Keys)
                    {
                        dbHelper.AddParameter("@" + key, foreignParams[key]);
                    }
                }
                return dbHelper.ExecuteProcedure(queryParams.GetValue<string>("NdxProcName"));
            }
            else
                return dbHelper.ExecuteProcedure("P_Bill_GetSettleGatheringBalance");
        }
    }

    /// <summary>
    /// 收款结算 - 收款单查看
    /// </summary>
    [Serializable]
    [DelayQuery]
    public class GatheringSettleDetailDataSource : XWDbPagerDataSource<HashObject>
    {
        /// <summary>
        /// Holds the last loaded result so later queries can filter it again without calling the
        /// database. It is replaced on the first load or when InitData is true.
        /// </summary>
        public DataTable queryTable;

        public GatheringSettleDetailDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // With no filter the source returns an empty table and runs no procedure, so the grid
            // stays empty until a filter is supplied.
            if (String.IsNullOrEmpty(queryParams.GetValue<string>("filter", "")))
                return new DataTable();
            // Reloads only on first use or when InitData is set; otherwise the cached table is
            // filtered again.
            if (queryTable == null || queryParams.GetValue<bool>("InitData"))
            {
                queryParams["cMode"] = "D";
                dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
                dbHelper.AddParameter("@VchCode", queryParams.GetValue<Int32>("VchCode"));
                dbHelper.AddParameter("@ArSettleType", queryParams.GetValue<int>("ArSettleType"));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@BtypeId", CommonFunc.ChangeBasicVaule(queryParams.GetValue<string>("CTypeId")));
                dbHelper.AddParameter("@BtypeId2", CommonFunc.ChangeBasicVaule(queryParams.GetValue<string>("CTypeId2")));
                dbHelper.AddParameter("@PtypeId", CommonFunc.ChangeBasicVaule(queryParams.GetValue<string>("PTypeId")));
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate"));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate"));
                dbHelper.AddParameter("@MtypeId", queryParams.GetValue<string>("MTypeId", ""));
                dbHelper.AddParameter("@BillNumber", queryParams.GetValue<string>("BillNumber1", ""));

                if (!String.IsNullOrEmpty(queryParams.GetValue<string>("DlyProcName","")))
                {
                    if (queryParams.ContainsKey("ForeignParams"))
                    {
                        IHashObject foreignParams = queryParams["ForeignParams"] as HashObject;
                        foreach (var key in foreignParams.Keys)
                        {
                            dbHelper.AddParameter("@" + key, foreignParams[key]);
                        }
                    }
                    queryTable = dbHelper.ExecuteProcedure(queryParams.GetValue<string>("DlyProcName"));
                }
                else
                    queryTable = dbHelper.ExecuteProcedure("P_Bill_GetSettleGatheringBalance");

                // After each load, the first column of every row is set to 0. Later filter-only
                // queries reuse these reset rows.
                for (int i = 0; i < queryTable.Rows.Count; i++)
                {
                    queryTable.Rows[i][0] = 0;
                }
            }

            string AFilter = queryParams.GetValue<string>("filter");
            // The filter string is applied to the cached table through BaseListService.ViewFilter,
            // so the result always comes from the most recent load.
            return CommonServer.Report.BaseListService.ViewFilter(queryTable, AFilter);
        }
    }
}
