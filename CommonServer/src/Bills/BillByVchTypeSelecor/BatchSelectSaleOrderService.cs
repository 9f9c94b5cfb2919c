/*
 * Backs a batch selector of sale-order bills. Initialize puts a paged list source and a delayed
 * detail source into the page context, both built from the page parameters. GetDetail rebuilds the
 * detail source from the client's query and returns the order lines that are still open. The list
 * source fills fixed keys and calls the order-bill list procedure. The detail source checks the
 * code list, then runs SQL over BAKDLYORDER that subtracts the quantities recorded in DlySC rows
 * pointing back to each line.
 */
using System;
using System.Data;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Proc;

namespace CommonServer.Bills.BillByVchTypeSelecor    
{
    /// <summary>
    /// 批量引单，新增的引单目的，尺码数量的引单。
    /// </summary>
    public class BatchSelectSaleOrderService : BaseBillSelectorService
    {

        public override void Initialize()
        {
            base.Initialize();
            Context["NdxData"] = new BatchSaleOrderBillNdxDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
            Context["DetailData"] = new BatchSaleOrderBillDetailDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckViewCost(int vchtype) {
            // The bill type is mapped to its function number before the cost-viewing check.
            return CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(vchtype));
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetDetail(IHashObject queryParams)
        {                        
            return LoadDetailData(queryParams);            
        }

        protected override DataTable LoadDetailData(IHashObject param)
        {
            BatchSaleOrderBillDetailDataSource data = new BatchSaleOrderBillDetailDataSource(AppUtils.ConnectionString, (HashObject)param);
            DataTable result = data.QueryData;
            // With no rows, a new DataTable with no columns is returned instead of the query's
            // table.
            if (!(result.Rows.Count > 0)) {
                return new DataTable();
            }
            return result;
        }
    }

    
    [Serializable]
    public class BatchSaleOrderBillNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public BatchSaleOrderBillNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            // Cloning keeps the assignments made in DoQuery off the caller's page parameters.
            this.queryParams = (HashObject)queryParams.Clone();
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            // The CTypeId value (empty when absent) is copied to BTypeId, and Custom1 and Custom2
            // are fixed, before the list procedure runs.
            queryParams["BTypeId"] = queryParams.GetValue<string>("CTypeId", "");
            queryParams["Custom1"] = "0";
            queryParams["Custom2"] = "";          
            DataTable result = BillProcFactory.P_JXC_GetOrderBillList(queryParams);            
            return result;
        }
    }

    [Serializable]
    [DelayQuery]
    public class BatchSaleOrderBillDetailDataSource : XWDbPagerDataSource<HashObject>
    {
        public BatchSaleOrderBillDetailDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = (HashObject)queryParams.Clone();
        }

        /// <summary>
        /// True only when every comma-separated part parses as a long after trimming: "101, 102"
        /// passes, while "101,abc" and "101,,102" (empty part) fail.
        /// </summary>
        private static bool IsCodeList(string list)
        {
            foreach (string part in list.Split(',')) {
                long code;
                if (!long.TryParse(part.Trim(), out code)) return false;
            }
            return true;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            string vchcodeList = queryParams.GetValue<string>("vchcodelist");
            // An empty list or the single value "0" gives an empty table without touching the
            // database.
            if(string.IsNullOrEmpty(vchcodeList) || vchcodeList == "0") return new DataTable();	
            if (!IsCodeList(vchcodeList)) return new DataTable();
            // QTY1 sums DlySC qty for rows pointing back to this line (same order, bill code and
            // type, Draft 2, Usedtype 1), and QTY2 is ABS(QTY) minus that sum. For example, QTY
            // -10 with 4 recorded gives QTY 10, QTY1 4 and QTY2 6. The WHERE clause keeps lines
            // whose TOQTY is below QTY and whose QTY exceeds a DlySC sum that is taken over every
            // Usedtype.
            string orderSql = @"SELECT O.VCHCODE, O.PTYPEID,ABS(O.QTY) AS QTY, 
                         (select isnull(sum(qty),0) from DlySC where sourcedlyorder=o.dlyorder  
                         AND SourceVchcode = o.Vchcode  AND SourceVchtype = o.Vchtype and Draft = 2 and Usedtype = 1) as QTY1, 
                         ABS(O.QTY) - (select isnull(sum(qty),0) from DlySC where sourcedlyorder=o.dlyorder  
                         AND SourceVchcode = o.Vchcode  AND SourceVchtype = o.Vchtype and Draft = 2 and Usedtype = 1) AS QTY2, 
                         ABS(O.TOQTY) AS TOQTY, O.TAX, O.DISCOUNT, O.DISCOUNTPRICE, ABS(O.TOTAL) AS TOTAL, 
                         ABS(O.TAX_TOTAL) AS TAX_TOTAL, O.VCHTYPE, O.DLYORDER, O.COMMENT, 
                         O.BomType,CASE WHEN havebom = 0 THEN '未设置' ELSE '已设置' END AS havebom 
                        FROM BAKDLYORDER O
                        WHERE O.VCHCODE in ({0})
                         AND ABS(o.toqty) < ABS(o.qty) 
                         AND ABS(O.QTY) > (select isnull(sum(qty),0) from DlySC where sourcedlyorder = o.dlyorder and Draft = 2 
                         AND SourceVchcode = o.Vchcode  AND SourceVchtype = o.Vchtype 
                         ) Order By DlyOrder";
            // The checked list is inserted into IN ({0}) as text.
            orderSql = string.Format(orderSql, vchcodeList);
            return dbHelper.ExecuteSQL(orderSql);
        }
    }
}
