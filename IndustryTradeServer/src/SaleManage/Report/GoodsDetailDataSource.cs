/*
 * Paged source for the sales goods-detail report. DoQuery runs P_Xiwa_GoodsDetailSale, keeps a
 * second result table as the summary table when one is returned, and may pass two column lists to
 * CommonFunc.DetailLimit depending on the caller's detail permissions for FunNo. It then returns
 * the first table. AddSummaryItems builds footer totals from GetSumData, with quantity footers
 * added only when the common settings allow them.
 */
using System;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using System.Data;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Report
{
    [Serializable]
    public class GoodsDetailDataSource : BaseReportPagerSource
    {
        /// <summary>
        /// Column-name lists filled on each DoQuery run; both stay empty until the first query.
        /// </summary>
        private string[] colTotal;
        private string[] colCost;

        public GoodsDetailDataSource(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.colTotal = new string[]{};
            this.colCost = new string[]{};
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // With no query parameters, an empty table is returned, and doSumTable keeps whatever
            // it already held.
            if (this.queryParams == null) return new DataTable();
            DataTable[] datas = OperationReportProc.P_Xiwa_GoodsDetailSale(dbHelper, this.queryParams);
            // doSumTable is replaced only when the procedure returns at least two tables.
            if (datas.Length > 1)
                doSumTable = datas[1];

            string cMode = this.queryParams.GetValue<string>("cMode");
            string lMode = this.queryParams.GetValue<string>("lMode");
            string totalCols = string.Empty;
            // Any lMode other than "1", null included, adds the four fz price columns: 15 names
            // against 11 for lMode "1".
            if (lMode != "1")
            {
                totalCols = "price,taxprice,allprice,fzprice1,fztaxprice1,fzprice2,fztaxprice2,total,taxtotal,tax_total,plantotal,alltotal,zqprice,zqtotal,discount"; 
            }
            else
                totalCols = "price,taxprice,allprice,total,taxtotal,tax_total,plantotal,alltotal,zqprice,zqtotal,discount";

            this.colTotal = totalCols.Split(new char[] { ',' });
            this.colCost = "rate,maoli,costprice,costtotal".Split(new char[] { ',' });
            // The enum member's GetHashCode gives its underlying integer, which GetDetailLimit
            // checks for this FunNo. When it returns false, colTotal is passed to DetailLimit on
            // the first table.
            if (!CommonFunc.GetDetailLimit(this.queryParams.GetValue<int>("FunNo"), FuncDetailPowers.销售开单_成本_隐藏.GetHashCode()))
                CommonFunc.DetailLimit(datas[0], this.colTotal);

            if (!CommonFunc.GetDetailLimit(this.queryParams.GetValue<int>("FunNo"), FuncDetailPowers.销售开单_金额_隐藏.GetHashCode()))
                CommonFunc.DetailLimit(datas[0], this.colCost);

            return datas[0];
        }

        /// <summary>
        /// Values are read by key from GetSumData. qty appears only when IsShowQtyFooter is true,
        /// and fzqty1/fzqty2 only when both footer settings are true.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject dt = GetSumData();
            items.Add("rate", dt["rate"]);
            items.Add("costtotal", dt["costtotal"]);
            items.Add("zqtotal", dt["zqtotal"]);
            items.Add("total", dt["total"]);
            items.Add("tax_total", dt["tax_total"]);
            items.Add("maoli", dt["maoli"]);
            items.Add("taxtotal", dt["taxtotal"]);
            items.Add("qtyother", dt["qtyother"]);
            items.Add("freedom14", dt["freedom14"]);
            items.Add("freedom15", dt["freedom15"]);
            items.Add("freedom16", dt["freedom16"]);
            items.Add("userdefined14", dt["userdefined14"]);
            items.Add("userdefined15", dt["userdefined15"]);
            items.Add("userdefined16", dt["userdefined16"]);
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", dt["qty"]);
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1", dt["fzqty1"]);
                    items.Add("fzqty2", dt["fzqty2"]);
                }
            }
        }
    }
}
