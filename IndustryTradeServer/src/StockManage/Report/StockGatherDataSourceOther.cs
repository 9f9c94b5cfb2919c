/*
 * Serves the same stock summary as StockGatherDataSource, but through the server-pager base class.
 * DoExQuery makes the same IsGroup choice between the two procedures but returns only the first
 * table. AddSummaryItems registers footer columns by name without values, following the same
 * cMode, isnotcm and jxcpver rules. AddQtyItemsSelf lists the quantity columns in the same order
 * as AddQtyItems.
 */
namespace IndustryTradeServer.StockManage.Report
{
    using System;
    using Galbenia.Web.Script;
    using Galbenia.XiWa.Script;
    using CommonServer.Report;
    using ServerCommonLibrary.Common;
    using ServerCommonLibrary.Proc;

    [Serializable]
    public class StockGatherDataSourceOther : BaseReportPagerSourceOther
    {
        public StockGatherDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoExQuery(DbHelper dbHelper)
        {
            // IsGroup false runs P_Xiwa_StockGatherByGroup and true runs P_Xiwa_StockGatherByList;
            // unlike in StockGatherDataSource, any second result table is dropped.
            bool isGorup = queryParams.GetValue<bool>("IsGroup");
            if (!isGorup)
            {
                System.Data.DataTable[] t = OperationReportProc.P_Xiwa_StockGatherByGroup(dbHelper, queryParams);
                return t[0];
            }
            else
            {
                System.Data.DataTable[] t = OperationReportProc.P_Xiwa_StockGatherByList(dbHelper, queryParams);
                return t[0];
            }
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            #region 本此不需要显示的总计字段
            // Because isnotcm stays false, the comp and stuff columns in both the amount and
            // quantity lists are not registered.
            bool isnotcm = false;
            // Only the exact string "1" in cMode turns on the amount columns.
            bool iscmsq = queryParams.GetValue<string>("cMode") == "1";
            // Since 3680 differs from 880, sizeuptotal and the deputy-quantity columns are
            // registered.
            int jxcpver = 3680;
            #endregion

            // Quantity columns are added first, so the amount columns follow them in the item
            // collection.
            AddQtyItemsSelf(items, isnotcm, jxcpver);

            // In cMode "1" the amount columns from initotal through unrelegatetotal are added,
            // with sizeuptotal only when jxcpver is not 880.
            if (iscmsq)
            {
                items.Add("initotal");
                items.Add("buytotal");
                items.Add("unbuytotal");
                items.Add("manuintotal");
                items.Add("excessivetotal");
                items.Add("otherintotal");
                items.Add("aintotal");
                items.Add("pricechangetotal");
                if (jxcpver != 880)
                    items.Add("sizeuptotal");
                if (isnotcm)
                {
                    items.Add("comptotal");
                    items.Add("relegatecomptotal");
                    items.Add("stufftotal");
                    items.Add("unstufftotal");
                    items.Add("relegatestufftotal");
                    items.Add("unrelegatestufftotal");
                }
                items.Add("intotal");
                items.Add("saletotal");
                items.Add("unsaletotal");
                items.Add("manuouttotal");
                items.Add("loosetotal");
                items.Add("otherouttotal");
                items.Add("aouttotal");
                bool isnotcmch = false;
                items.Add("relegatetotal");
                items.Add("unrelegatetotal");
            }
            // outtotal and total repeat the cMode test, so they come after the other amount
            // columns and only in cMode "1".
            if (queryParams.GetValue<string>("cMode") == "1")
            {
                items.Add("outtotal");
                items.Add("total");
            }
        }

        /// <summary>
        /// Registers the quantity column names when IsShowQtyFooter is true and nothing otherwise.
        /// A v2 other than 880 adds the 16 deputy columns at the start, plus relegatedeputyqty and
        /// unrelegatedeputyqty later. isnotcmsq adds compqty, relegatecompqty, stuffqty and
        /// unstuffqty, and their deputy columns when v2 is not 880. With the caller's values, v2 =
        /// 3680 and isnotcmsq = false, every column except the comp and stuff ones is registered.
        /// </summary>
        private static void AddQtyItemsSelf(SummaryItemCollection items, bool isnotcmsq, int v2)
        {
            if (ServerCommonLibrary.Common.CommonFunc.IsShowQtyFooter())
            {
                if (v2 != 880)
                {
                    items.Add("inideputyqty");
                    items.Add("buydeputyqty");
                    items.Add("unbuydeputyqty");
                    items.Add("manuindeputyqty");
                    items.Add("excessivedeputyqty");
                    items.Add("otherindeputyqty");
                    items.Add("sizeupdeputyqty");
                    items.Add("indeputyqty");
                    items.Add("saledeputyqty");
                    items.Add("unsaledeputyqty");
                    items.Add("manuoutdeputyqty");
                    items.Add("loosedeputyqty");
                    items.Add("otheroutdeputyqty");
                    items.Add("aoutdeputyqty");
                    items.Add("outdeputyqty");
                    items.Add("deputyqty");
                }
                items.Add("iniqty");
                items.Add("buyqty");
                items.Add("unbuyqty");
                items.Add("manuinqty");
                items.Add("excessiveqty");
                items.Add("otherinqty");
                items.Add("ainqty");
                // aindeputyqty is outside the 880 check and is registered whenever the footer
                // setting is on.
                items.Add("aindeputyqty");
                items.Add("sizeupqty");
                if (isnotcmsq)
                {
                    items.Add("compqty");
                    items.Add("relegatecompqty");
                    if (v2 != 880)
                    {
                        items.Add("compdeputyqty");
                        items.Add("recompdeputyqty");
                    }
                }
                items.Add("inqty");
                items.Add("saleqty");
                items.Add("unsaleqty");
                items.Add("manuoutqty");
                items.Add("looseqty");
                items.Add("otheroutqty");
                items.Add("aoutqty");
                bool isnotcmch = false;
                items.Add("relegateqty");
                items.Add("unrelegateqty");
                if (v2 != 880)
                {
                    items.Add("relegatedeputyqty");
                    items.Add("unrelegatedeputyqty");
                }
                if (isnotcmsq)
                {
                    items.Add("stuffqty");
                    items.Add("unstuffqty");
                    if (v2 != 880)
                    {
                        items.Add("stuffdeputyqty");
                        items.Add("unstuffdeputyqty");
                    }
                    isnotcmch = true;
                }

                // outqty and qty end the list in every case where the footer setting is on.
                items.Add("outqty");
                items.Add("qty");
            }
        }
    }
}
