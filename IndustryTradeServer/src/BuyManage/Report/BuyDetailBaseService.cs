/*
 * Builds purchase-side detail reports. BuyDetailBaseService sets function number 2209 and lMode 0,
 * then hands the query parameters to one of two data sources. StockBuyDetailDataSource, which the
 * base comment describes as carrying a totals row, and StockBuyDetailDataSourceOther, described as
 * database-paged without totals, both work the same way: they clone the stored parameters, copy
 * BillNumber1 into Number, and call P_Xiwa_GoodsDetail. Only the first keeps the procedure's
 * second result table as its totals source; the second registers summary column names without
 * values. StockBuyDetailByStockDataSource runs the same query, but it returns an empty table when
 * it has no parameters and adds no summary items.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.BuyManage.Report
{
    public abstract class BuyDetailBaseService : DetailReportParentService
    {
        public override void Initialize()
        {
            // Assigned before base.Initialize runs, so anything the base does with functionno
            // during initialization sees 2209.
            functionno = 2209;
            base.Initialize();

        }
        #region Private

        /// <summary>
        /// Maps a one-letter detail mode to a function number, for example "B" gives 1715 and "K"
        /// gives 1816. Any letter not in the table, or an empty mode, falls through to the default
        /// of 0.
        /// </summary>
        private int GetFunctionNo(string cmode)
        {
            HashObject hs = new HashObject();
            //Mode：明细表类型：'P'-报货单明细表;'B'进货单明细表、'E'-退货明细表、'K'-请购单明细表、'D'-订单明细表
            hs["P"] = 1714; /*報貨單明細表*/
            hs["B"] = 1715; /*進貨單明細表*/
            hs["E"] = 1716; /*退貨單明細表*/
            hs["K"] = 1816; /*請購單明細表*/
            hs["D"] = 1815; /*訂貨單明細表*/

            return hs.GetValue<int>(cmode, 0);
        }
        #endregion

        #region GetGridData

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Both data sources get the connection string and the same parameter object; each one
            // stores it for its own query.
            return new StockBuyDetailDataSource(AppUtils.ConnectionString,queryParams);
        }

        /// <summary>
        /// 不带合计行，数据库分页数据
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockBuyDetailDataSourceOther(AppUtils.ConnectionString,queryParams);
        }
        #endregion
        protected override void SetQueryParams()
        {
            // The base parameters are set first, so the lMode value written next replaces any
            // lMode the base put there.
            base.SetQueryParams();
            queryParams["lMode"] = 0;
        
        }
    }

    [Serializable]
    public class StockBuyDetailDataSource : BaseReportPagerSource
    {
        /// <summary>
        /// Holds the same parameter object passed to the base constructor; DoQuery reads it each
        /// time it runs.
        /// </summary>
        private HashObject einnerQueryParams;

        public StockBuyDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            einnerQueryParams = queryParams;
        }

        protected override DataTable DoQuery( DbHelper dbHelper)
        {
            
            // Works on a clone so that adding the Number key does not change the stored parameters
            // between queries.
            IHashObject newParams = einnerQueryParams.Clone();
            // The procedure reads the bill number as Number; when BillNumber1 is absent, an empty
            // string is sent.
            newParams["Number"] = newParams.GetValue<string>("BillNumber1","");


            DataTable[] dts = OperationReportProc.P_Xiwa_GoodsDetail(dbHelper, (HashObject)newParams);
            // A second result table, when returned, becomes doSumTable, the source GetSumData
            // reads for the footer. With only one table, doSumTable is left as it was.
            if(dts.Length>1)
            doSumTable = dts[1];
            return dts[0];
        }

        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {
            // Each footer column takes its value from the sum data by the same name.
            IHashObject sumNames = base.GetSumData();
            items.Add("zqtotal", sumNames["zqtotal"]);
            items.Add("total", sumNames["total"]);
            items.Add("tax_total", sumNames["tax_total"]);
            items.Add("taxtotal", sumNames["taxtotal"]);
            items.Add("alltotal", sumNames["alltotal"]);
            items.Add("feetotal", sumNames["feetotal"]);
            items.Add("qtyother", sumNames["qtyother"]);
            items.Add("freedom14", sumNames["freedom14"]);
            items.Add("freedom15", sumNames["freedom15"]);
            items.Add("freedom16", sumNames["freedom16"]);
            items.Add("userdefined14", sumNames["userdefined14"]);
            items.Add("userdefined15", sumNames["userdefined15"]);
            items.Add("userdefined16", sumNames["userdefined16"]);
            // qty is shown only when the quantity footer is enabled. fzqty1 and fzqty2 also need
            // the assistant-quantity footer, so they never appear without qty.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", sumNames["qty"]);
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1", sumNames["fzqty1"]);
                    items.Add("fzqty2", sumNames["fzqty2"]);
                }
            }
        }

    }

    [Serializable]
    public class StockBuyDetailDataSourceOther : BaseReportPagerSourceOther
    {
        private HashObject einnerQueryParams;

        public StockBuyDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            einnerQueryParams = queryParams;
        }

        /// <summary>
        /// Same parameter mapping and procedure as StockBuyDetailDataSource.DoQuery, but only the
        /// first table is used and no totals table is kept.
        /// </summary>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
          
               IHashObject newParams = einnerQueryParams.Clone();
               newParams["Number"] = newParams.GetValue<string>("BillNumber1","");

             DataTable[] dts = OperationReportProc.P_Xiwa_GoodsDetail(dbHelper, (HashObject)newParams);
            
            return dts[0];
        }

        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {
            // Only column names are registered here, in the same order and under the same footer
            // switches as the totals version, with no values attached.
            items.Add("zqtotal");
            items.Add("total");
            items.Add("tax_total");
            items.Add("taxtotal");
            items.Add("alltotal");
            items.Add("feetotal");
            items.Add("qtyother");
            items.Add("freedom14");
            items.Add("freedom15");
            items.Add("freedom16");
            items.Add("userdefined14");
            items.Add("userdefined15");
            items.Add("userdefined16");
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1");
                    items.Add("fzqty2");

                }
            }
        }
    }

    [Serializable]
    public class StockBuyDetailByStockDataSource : BaseReportPagerSource
    {
        private HashObject einnerQueryParams;

        public StockBuyDetailByStockDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            einnerQueryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Without parameters the procedure is not called and an empty table with no columns is
            // returned.
            if (einnerQueryParams == null)
                return new DataTable();
            IHashObject newParams = einnerQueryParams.Clone();
            // Reads BillNumber1 from the stored parameters rather than the clone; the value is the
            // same because the clone has just been made.
            newParams["Number"] = einnerQueryParams.GetValue<string>("BillNumber1", "");

           
            DataTable[] dts = OperationReportProc.P_Xiwa_GoodsDetail(dbHelper, (HashObject)newParams);
            if (dts.Length > 1)
                doSumTable = dts[1];
            return dts[0];
        }
    }

}
