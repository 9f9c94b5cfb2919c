/*
 * Backs the receipt/payment page that picks bills waiting for settlement. The parent class
 * restores the "additional" selection flag and saves changes to it. The subclass builds a master
 * and a detail data source, each over its own clone of PageParams, and offers GetDetailData for
 * direct detail requests. All three query paths bind the same parameter set. Unless a custom
 * procedure name is given, they call the same settlement procedure and tell the list from the
 * details only by @cMode "N" or "D". Custom procedures also receive each entry of a nested
 * ForeignParams hash as an extra parameter. The detail data source caches its result and refilters
 * it in memory.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    public abstract class WLGetBillByVchTypeParentService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Reads back the flag stored by SaveSelectBillAdditional for the source bill type
            // given in the page parameters.
            Context["IsAdditional"] = BillProcFactory.GetSelectBillAdditional(PageParams.GetValue<int>("sourcevchtype", 0));
        }

        /// <summary>
        /// 当选中附加的时候，这里就把它记到数据库里面
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="value"></param>
        [WebMethod,NeedSyncProxy]
        public void SaveSelectBillAdditional(int vchtype, bool value)
        {
            BillProcFactory.SaveSelectBillAdditional(vchtype, value);
        }
    }

    /// <summary>
    /// 收付款单：选择待结算单据
    /// </summary>
    public class PayMentGetBillByVchTypeService : WLGetBillByVchTypeParentService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["Title"] = "单据选择";

            // A missing ApSettleType counts as 0 and shows the total view. Any value other than 0
            // or 1 hides both views.
            Context["TotalShow"] = PageParams.GetValue<int>("ApSettleType", 0) == 0;
            Context["DetailShow"] = PageParams.GetValue<int>("ApSettleType", 0) == 1;

            // Each data source gets its own clone because its DoQuery writes cMode into its
            // params: "N" for the list and "D" for the details. Sharing one hash would let one
            // source overwrite the other's mode.
            var queryParams = (HashObject)PageParams.Clone();
            Context["NdxData"] = new PayMentSettleNdxDataSource(AppUtils.ConnectionString, queryParams);

            var queryParams2 = (HashObject)PageParams.Clone();
            Context["DetailData"] = new PayMentSettleDetailDataSource(AppUtils.ConnectionString, queryParams2);

            Context["DetailReplaceText"] = "";
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetDetailData(HashObject param)
        {
            // Forced to "D" so the shared settlement procedure returns detail rows whatever cMode
            // the client sent.
            param["cMode"] = "D";
            // The helper is disposed when the using block ends, after the procedure has returned
            // its table.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode"));
                dbHelper.AddParameter("@VchCode", param.GetValue<int>("VchCode"));
                dbHelper.AddParameter("@ApSettleType", param.GetValue<int>("ApSettleType"));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                // Party and product ids go through ChangeBasicVaule before binding, while dates
                // are bound as given. The bill number is read from the key BillNumber1.
                dbHelper.AddParameter("@BtypeId", CommonFunc.ChangeBasicVaule(param.GetValue<string>("STypeId")));
                dbHelper.AddParameter("@BtypeId2", CommonFunc.ChangeBasicVaule(param.GetValue<string>("STypeId2")));
                dbHelper.AddParameter("@PtypeId", CommonFunc.ChangeBasicVaule(param.GetValue<string>("PTypeId")));
                dbHelper.AddParameter("@BeginDate", param.GetValue<string>("BeginDate"));
                dbHelper.AddParameter("@EndDate", param.GetValue<string>("EndDate"));
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId", ""));
                dbHelper.AddParameter("@BillNumber", param.GetValue<string>("BillNumber1", ""));
                
                // Here the custom procedure name is read from DlyProcName, as in the detail data
                // source; the list source reads NdxProcName instead.
                if (!string.IsNullOrEmpty(param.GetValue<string>("DlyProcName", "")))
                {
                    //将来自其他页面的参数也添加进来. 这个参数以"ForeignParams之key形式存放在param中"
                    if (param.ContainsKey("ForeignParams"))
                    {
                        // ForeignParams is expected to hold a HashObject. Each of its keys becomes
                        // a parameter named "@" plus the key, so key Flag gives @Flag. These
                        // parameters are added after the standard ones, and only when a custom
                        // procedure runs.
                        var paramHash = param["ForeignParams"] as HashObject;
                        foreach (string key in paramHash.Keys)
                        {
                            dbHelper.AddParameter("@" + key, paramHash[key]);
                        }
                    }

                    return dbHelper.ExecuteProcedure(param.GetValue<string>("DlyProcName"));
                }
                else
                    return dbHelper.ExecuteProcedure("P_Bill_GetSettlePayMentBalance");
            }
        }
    }

    [System.Serializable]
    [DelayQuery]
    public class PayMentSettleNdxDataSource : XWDbPagerDataSource<HashObject>
    {

        public PayMentSettleNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

       

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Overwriting cMode with "N" is why this source needs its own clone of the page
            // params.
            queryParams["cMode"] = "N";
            dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
            dbHelper.AddParameter("@VchCode", queryParams.GetValue<int>("VchCode"));
            dbHelper.AddParameter("@ApSettleType", queryParams.GetValue<int>("ApSettleType"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@BtypeId", CommonFunc.ChangeBasicVaule(queryParams.GetValue<string>("STypeId")));
            dbHelper.AddParameter("@BtypeId2", CommonFunc.ChangeBasicVaule(queryParams.GetValue<string>("STypeId2")));
            dbHelper.AddParameter("@PtypeId", CommonFunc.ChangeBasicVaule(queryParams.GetValue<string>("PTypeId")));
            dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@MtypeId", queryParams.GetValue<string>("MTypeId", ""));
            dbHelper.AddParameter("@BillNumber", queryParams.GetValue<string>("BillNumber1", ""));

            // Same branching as GetDetailData, but keyed by NdxProcName, so a custom list
            // procedure and a custom detail procedure can differ.
            if (!string.IsNullOrEmpty(queryParams.GetValue<string>("NdxProcName", "")))
            {
                //将来自其他页面的参数也添加进来. 这个参数以"ForeignParams之key形式存放在param中"
                if (queryParams.ContainsKey("ForeignParams"))
                {
                    var paramHash = queryParams["ForeignParams"] as HashObject;
                    foreach (string key in paramHash.Keys)
                    {
                        dbHelper.AddParameter("@" + key, paramHash[key]);
                    }
                }

                return dbHelper.ExecuteProcedure(queryParams.GetValue<string>("NdxProcName"));
            }
            else
                return dbHelper.ExecuteProcedure("P_Bill_GetSettlePayMentBalance");

            
        }
    }

    [System.Serializable]
    [DelayQuery]
    public class PayMentSettleDetailDataSource : XWDbPagerDataSource<HashObject>
    {
        /// <summary>
        /// Keeps the last procedure result across DoQuery calls on this instance. Later calls only
        /// refilter it unless InitData is true.
        /// </summary>
        public DataTable queryTable = null;


        public PayMentSettleDetailDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // With no filter, an empty table is returned without touching the database, so no
            // detail rows appear until the page sets a filter.
            if (string.IsNullOrEmpty(queryParams.GetValue<string>("filter", ""))) return new DataTable();
            

            // The procedure runs on the first call and whenever InitData is set. For example, a
            // first call with filter X loads the rows and filters them by X. A second call with
            // filter Y and InitData false reuses the cached rows and filters them by Y.
            if (queryTable == null || queryParams.GetValue<bool>("InitData"))
            {
                queryParams["cMode"] = "D";
                dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
                dbHelper.AddParameter("@VchCode", queryParams.GetValue<int>("VchCode"));
                dbHelper.AddParameter("@ApSettleType", queryParams.GetValue<int>("ApSettleType"));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@BtypeId", CommonFunc.ChangeBasicVaule(queryParams.GetValue<string>("STypeId")));
                dbHelper.AddParameter("@BtypeId2", CommonFunc.ChangeBasicVaule(queryParams.GetValue<string>("STypeId2")));
                dbHelper.AddParameter("@PtypeId", CommonFunc.ChangeBasicVaule(queryParams.GetValue<string>("PTypeId")));
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate"));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate"));
                dbHelper.AddParameter("@MtypeId", queryParams.GetValue<string>("MTypeId", ""));
                dbHelper.AddParameter("@BillNumber", queryParams.GetValue<string>("BillNumber1", ""));
                

                if (!string.IsNullOrEmpty(queryParams.GetValue<string>("DlyProcName", "")))
                {
                    //将来自其他页面的参数也添加进来. 这个参数以"ForeignParams之key形式存放在param中"
                    if (queryParams.ContainsKey("ForeignParams"))
                    {
                        var paramHash = queryParams["ForeignParams"] as HashObject;
                        foreach (string key in paramHash.Keys)
                        {
                            dbHelper.AddParameter("@" + key, paramHash[key]);
                        }
                    }
                    queryTable = dbHelper.ExecuteProcedure(queryParams.GetValue<string>("DlyProcName"));
                }
                else
                    queryTable = dbHelper.ExecuteProcedure("P_Bill_GetSettlePayMentBalance");

                // After each fresh load, the first column of every cached row is set to 0. Later
                // calls that only filter do not repeat this.
                for (int i = 0; i < queryTable.Rows.Count; i++)
                {
                    queryTable.Rows[i][0] = 0;
                }
            }
            string filter = queryParams.GetValue<string>("filter");
            // ViewFilter is applied to the cached table on every call, so a change of filter alone
            // never re-runs the procedure.
            return CommonServer.Report.BaseListService.ViewFilter(queryTable, filter);
        }
    }
}
