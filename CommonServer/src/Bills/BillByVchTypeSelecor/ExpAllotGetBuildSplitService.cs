/*
 * Serves a selector page that lists bills and their product-split detail lines. Initialize puts a
 * cost-mask flag and two pager data sources into the page context, and both sources share the same
 * incoming page parameters. The index source passes those parameters to a stored-procedure
 * wrapper. The detail source reduces the comma-separated bill code list to whole integers, builds
 * one SQL query from them, and filters by a product id prefix and by the rights of the current
 * user. GetDetailList and LoadDetailData give callers a way to fetch details for any parameter
 * set, not only the ones the page opened with.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// ExpAllotGetBuildSplitService
    /// 费用调拨引用组合品拆分查询。
    /// </summary>
    public class ExpAllotGetBuildSplitService : BaseBillSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();
            // CostViewRight is "***" when the caller passes IsCostViewRight false, so costs are
            // masked, and empty otherwise. It is placed in the page context before the data sources.
            Context["CostViewRight"] = PageParams.GetValue("IsCostViewRight", true) ? "" : "***";
            // The cast to HashObject throws InvalidCastException if PageParams is some other
            // IHashObject. The same parameter object is handed to both data sources.
            Context["NdxData"] = new ExpAllotBuildSplitNdxDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
            Context["DetailData"] = new ExpAllotBuildSplitDetailDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }

        /// <summary>
        /// 获取明细
        /// </summary>
        /// <param name="queryParams">查询详细参数</param>
        /// <returns>行数据</returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetDetailList(HashObject queryParams)
        {
            // Hands the query parameters to the inherited LoadDetail and returns its table
            // unchanged.
            return LoadDetail(queryParams);
        }

        /// <summary>
        /// 加载明细数据
        /// </summary>
        /// <param name="param">读取单据参数</param>
        /// <returns>返回单据明细</returns>
        protected override DataTable LoadDetailData(IHashObject param)
        {
            // A new data source is built for each call from the given parameters, so the one
            // stored in Context["DetailData"] is not reused here.
            ExpAllotBuildSplitDetailDataSource detailDataSource = new ExpAllotBuildSplitDetailDataSource(AppUtils.ConnectionString, (HashObject)param);
            var dt = detailDataSource.QueryData;
            // When there are no rows, the caller gets a new DataTable with no columns, not the
            // query's empty schema.
            if (dt.Rows.Count <= 0)
            {
                return new DataTable();
            }

            return dt;
        }
    }

    /// <summary>
    /// ExpAllotBuildSplitNdxDataSource
    /// </summary>
    [System.Serializable]
    public class ExpAllotBuildSplitNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public ExpAllotBuildSplitNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The helper passed in is not used. The query runs through BillProcFactory with the
            // stored parameters as given.
            return BillProcFactory.P_JXC_GetBuildSplitList(queryParams);
        }
    }

    /// <summary>
    /// ExpAllotBuildSplitDetailDataSource
    /// </summary>
    [System.Serializable]
    [DelayQuery]
    public class ExpAllotBuildSplitDetailDataSource : XWDbPagerDataSource<HashObject>
    {
        public ExpAllotBuildSplitDetailDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // For example, "12, x,34" ends up as "12,34", and "0" or an empty value means no bills
            // were chosen.
            string vchCodeList = queryParams.GetValue<string>("vchcodelist");
            if (string.IsNullOrEmpty(vchCodeList) || vchCodeList == "0")
            {
                return new DataTable();
            }
            List<string> vchCodes = new List<string>();
            foreach (string code in vchCodeList.Split(','))
            {
                int vchCode;
                // Entries that are not integers are dropped without an error. Each kept entry is
                // re-written with ToString, so only plain integer text reaches the IN list.
                if (int.TryParse(code.Trim(), out vchCode))
                {
                    vchCodes.Add(vchCode.ToString());
                }
            }
            // If every entry was dropped, an empty table is returned and the query is never built
            // with an empty IN list.
            if (vchCodes.Count == 0)
            {
                return new DataTable();
            }
            vchCodeList = string.Join(",", vchCodes.ToArray());
            string sPtypeId = queryParams.GetValue<string>("PTypeId");
            // An empty id or "00000" becomes "%" and matches every product. Any other id becomes a
            // prefix pattern, so "00012" becomes "00012%" and matches that id and every longer id
            // that starts with it.
            if (string.IsNullOrEmpty(sPtypeId) || sPtypeId == "00000")
            {
                sPtypeId = "%";
            }
            else
            {
                sPtypeId += "%";
            }
            // Only bill codes go into the text via string.Format. The product pattern and the user
            // id are bound as parameters. Rows are left out when their DlyOrder appears as a
            // SourceDlyOrder of a draft-2 split record whose source bill has VchType 16 and Draft
            // 2. Rows are also limited to products returned by GetUserPrights for the user.
            string sql = string.Format(@"SELECT O.VCHCODE as VCHCODE, O.PTYPEID, O.QTY AS QTY, 
                                                  O.price, O.Total, 
                                                  NDX.NUMBER AS NUMBER, O.VCHTYPE, O.DLYORDER as DLYORDER, O.COMMENT, P.USERCODE, P.FULLNAME 
                                                  FROM DlyOther O 
                                                  LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID 
                                                  LEFT JOIN DLYNDX NDX ON O.VCHCODE = NDX.VCHCODE
                                                 WHERE O.VCHCODE in ({0}) AND O.Usedtype = 2  AND
                                                       O.Ptypeid like @PTypeId AND
                                                       O.DlyOrder not in 
                                                        (Select SourceDlyOrder From SplitGatheringDly s Where 
                                                                draft = 2 and 
                                                                s.SourceVchcode in (Select VchCode From DlyNdx
                                                                            Where VchType = 16 and Draft = 2)
                                                        )
                                                 and exists(select * from GetUserPrights(@UserId)t where o.ptypeid = t.ptypeid)  ORDER BY VCHCODE, DLYORDER",
                                                vchCodeList);
            // Parameters are added to this helper before ExecuteSQL, so they must keep the same
            // names as the placeholders in the query text.
            dbHelper.AddParameter("@PTypeId", sPtypeId);
            dbHelper.AddParameter("@UserId", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteSQL(sql);
        }
    }
}
