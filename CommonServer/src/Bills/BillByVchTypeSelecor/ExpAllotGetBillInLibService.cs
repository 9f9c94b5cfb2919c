/*
 * Serves a bill-selection page whose header list comes from BillProcFactory.P_Jxc_GetBuyBillList
 * and whose lines come from DlyOther. Initialize gives both data sources the same PageParams
 * object. The header source writes STypeId into that shared hash before calling the list
 * procedure, while the line source turns vchcodelist into an IN query. GetDetailList reloads lines
 * for a chosen voucher list through LoadDetailData.
 */
using System;
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    public class ExpAllotGetBillInLibService : BaseBillSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();
            // IsCostViewRight defaults to true. When it is false, the page receives the mask "***"
            // instead of an empty string.
            Context["CostViewRight"] = PageParams.GetValue("IsCostViewRight", true) ? "" : "***";
            // Both sources get PageParams itself, not a clone, so a key that one source writes,
            // such as STypeId, is seen by the other and by the page.
            Context["NdxData"] = new ExpAllotBillInLibNdxDataSource(AppUtils.ConnectionString, PageParams as HashObject);
            Context["DetailData"] = new ExpAllotBillInLibDetailDataSource(AppUtils.ConnectionString,
                PageParams as HashObject);
        }

        /// <summary>
        ///     单据明细，第回报解发出请求时返回单据明细
        /// </summary>
        /// <param name="queryParams">单据编码</param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetDetailList(HashObject queryParams)
        {
            return LoadDetailData(queryParams);
        }

        protected override DataTable LoadDetailData(IHashObject param)
        {
            var wDataSource = new ExpAllotBillInLibDetailDataSource(AppUtils.ConnectionString,
                param as HashObject);
            var wDetailData = wDataSource.QueryData;
            // When nothing matches, a fresh DataTable without columns is returned in place of the
            // queried table.
            if (wDetailData.Rows.Count <= 0)
                return new DataTable(); // 返回空表
            return wDetailData;
        }
    }

    #region 数据源

    /// <summary>
    ///     表头数据源
    /// </summary>
    [Serializable]
    public class ExpAllotBillInLibNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        #region #构造函数：ExpAllotBillInLibNdxDataSource(string value, HashObject queryParams)

        /// <summary>
        ///     构造函数
        /// </summary>
        /// <param name="value">连接字符串</param>
        /// <param name="queryParams">查询参数</param>
        public ExpAllotBillInLibNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        #endregion

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // BTypeId is copied into STypeId before every query, overwriting any STypeId the page
            // sent. The whole hash then goes to the list procedure.
            queryParams["STypeId"] = queryParams.GetValue<string>("BTypeId");
            return BillProcFactory.P_Jxc_GetBuyBillList(queryParams);
        }
    }

    /// <summary>
    ///     单据类型对应的表身加载
    /// </summary>
    [Serializable]
    [DelayQueryAttribute]
    public class ExpAllotBillInLibDetailDataSource : XWDbPagerDataSource<HashObject>
    {
        public ExpAllotBillInLibDetailDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // An empty list, the value "0", or any comma piece that does not parse as a long
            // returns an empty table before SQL is built.
            var wVchCodeLits = queryParams.GetValue<string>("vchcodelist");
            if (string.IsNullOrEmpty(wVchCodeLits) || wVchCodeLits == "0")
                return new DataTable();
            long wVchCode;
            if (wVchCodeLits.Split(',').Any(s => !long.TryParse(s.Trim(), out wVchCode)))
                return new DataTable();

            // Returns the listed vouchers' DlyOther lines with the product code and name from
            // PTYPE and the number from DLYNDX. It drops lines whose DlyOrder appears in
            // GatheringDlyJH type-140 Draft-2 records belonging to type-140 Draft-2 vouchers, and
            // keeps only products that getuserprights returns for the current user. Rows are
            // ordered by voucher, then by line.
            var wSql = string.Format(@"SELECT O.VCHCODE as VCHCODE, O.PTYPEID, O.QTY AS QTY, 
                                                  O.price, O.Total, 
                                                  NDX.NUMBER AS NUMBER, O.VCHTYPE, O.DLYORDER as DLYORDER, O.COMMENT, P.USERCODE, P.FULLNAME 
                                                  FROM DlyOther O 
                                                  LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID 
                                                  LEFT JOIN DLYNDX NDX ON O.VCHCODE = NDX.VCHCODE
                                                 WHERE O.VCHCODE in ({0}) AND 
                                                       O.DlyOrder not in 
                                                        (Select dlyorder From GatheringDlyJH Where vchtype = 140 
                                                                and  draft = 2 and VchCode in (Select VchCode From DlyNdx Where VchType = 140 and Draft = 2)
                                                        )
                                                 and exists(select * from getuserprights('{1}')t where o.ptypeid = t.ptypeid)  ORDER BY VCHCODE, DLYORDER", wVchCodeLits, CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteSQL(wSql);
        }
    }

    #endregion
}
