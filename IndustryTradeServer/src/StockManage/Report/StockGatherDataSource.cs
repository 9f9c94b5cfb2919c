/*
 * Builds the stock summary report grid and its footer totals. DoQuery picks one of two stored
 * procedures from the IsGroup parameter and keeps any second result table for totals.
 * AddSummaryItems then adds quantity items through AddQtyItems and, when cMode is "1", amount
 * items, each valued from GetSumData. Which items appear depends on IsShowQtyFooter, cMode and the
 * fixed local values isnotcm and jxcpver.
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
    public class StockGatherDataSource : BaseReportPagerSource
    {
        public StockGatherDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            // When IsGroup is false P_Xiwa_StockGatherByGroup runs, and when it is true
            // P_Xiwa_StockGatherByList runs; both branches treat the results the same way.
            bool isGorup = queryParams.GetValue<bool>("IsGroup");
            if (!isGorup)
            {
                System.Data.DataTable[] t = OperationReportProc.P_Xiwa_StockGatherByGroup(dbHelper, queryParams);
                // doSumTable is replaced only when the procedure returns at least two tables.
                if (t.Length > 1) this.doSumTable = t[1];
                return t[0];
            }
            else
            {
                System.Data.DataTable[] t = OperationReportProc.P_Xiwa_StockGatherByList(dbHelper, queryParams);
                if (t.Length > 1) this.doSumTable = t[1];
                return t[0];
            }
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The summary row is fetched once and passed to AddQtyItems, so quantity and amount
            // items read the same values.
            IHashObject sumData = this.GetSumData();
            #region 本此不需要显示的总计字段
            // Because isnotcm is false, none of the comp or stuff amount items, nor their quantity
            // counterparts in AddQtyItems, are added. iscmsq is true only when cMode is exactly
            // the string "1".
            bool isnotcm = false; bool iscmsq = queryParams.GetValue<string>("cMode") == "1";
            // With jxcpver at 3680, every check against 880 passes, so sizeuptotal and all
            // deputy-quantity items are included.
            int jxcpver = 3680;
            #endregion

            AddQtyItems(items, isnotcm, jxcpver, sumData);

            // The amount items from initotal through unrelegatetotal are added only in cMode "1";
            // for any other cMode the footer holds just the quantity items.
            if (iscmsq)
            {
                items.Add("initotal", sumData["initotal"]);
                items.Add("buytotal", sumData["buytotal"]);
                items.Add("unbuytotal", sumData["unbuytotal"]);
                items.Add("manuintotal", sumData["manuintotal"]);
                items.Add("excessivetotal", sumData["excessivetotal"]);
                items.Add("otherintotal", sumData["otherintotal"]);
                items.Add("aintotal", sumData["aintotal"]);
                items.Add("pricechangetotal", sumData["pricechangetotal"]);
                if (jxcpver != 880)
                    items.Add("sizeuptotal", sumData["sizeuptotal"]);
                if (isnotcm)
                {
                    items.Add("comptotal", sumData["comptotal"]);
                    items.Add("relegatecomptotal", sumData["relegatecomptotal"]);
                    items.Add("stufftotal", sumData["stufftotal"]);
                    items.Add("unstufftotal", sumData["unstufftotal"]);
                    items.Add("relegatestufftotal", sumData["relegatestufftotal"]);
                    items.Add("unrelegatestufftotal", sumData["unrelegatestufftotal"]);
                }
                items.Add("intotal", sumData["intotal"]);
                items.Add("saletotal", sumData["saletotal"]);
                items.Add("unsaletotal", sumData["unsaletotal"]);
                items.Add("manuouttotal", sumData["manuouttotal"]);
                items.Add("loosetotal", sumData["loosetotal"]);
                items.Add("otherouttotal", sumData["otherouttotal"]);
                items.Add("aouttotal", sumData["aouttotal"]);
                bool isnotcmch = false;
                items.Add("relegatetotal", sumData["relegatetotal"]);
                items.Add("unrelegatetotal", sumData["unrelegatetotal"]);
            }
            // outtotal and total use the same cMode test as the block above, so they come last,
            // after unrelegatetotal, and only in cMode "1".
            if (queryParams.GetValue<string>("cMode") == "1")
            {
                items.Add("outtotal", sumData["outtotal"]);
                items.Add("total", sumData["total"]);
            }
        }

        /// <summary>
        /// Adds the quantity footer items in a fixed order and skips all of them when
        /// IsShowQtyFooter is false. A v2 other than 880 adds the deputy-quantity items, and
        /// isnotcmsq adds the comp and stuff items. For example, v2 = 3680 with isnotcmsq = false
        /// adds the 16 leading deputy items, the main in and out quantities, and relegatedeputyqty
        /// and unrelegatedeputyqty, but no comp or stuff items.
        /// </summary>
        private static void AddQtyItems(SummaryItemCollection items, bool isnotcmsq, int v2, IHashObject data)
        {
            if (ServerCommonLibrary.Common.CommonFunc.IsShowQtyFooter())
            {
                if (v2 != 880)
                {
                    items.Add("inideputyqty", data["inideputyqty"]);
                    items.Add("buydeputyqty", data["buydeputyqty"]);
                    items.Add("unbuydeputyqty", data["unbuydeputyqty"]);
                    items.Add("manuindeputyqty", data["manuindeputyqty"]);
                    items.Add("excessivedeputyqty", data["excessivedeputyqty"]);
                    items.Add("otherindeputyqty", data["otherindeputyqty"]);
                    items.Add("sizeupdeputyqty", data["sizeupdeputyqty"]);
                    items.Add("indeputyqty", data["indeputyqty"]);
                    items.Add("saledeputyqty", data["saledeputyqty"]);
                    items.Add("unsaledeputyqty", data["unsaledeputyqty"]);
                    items.Add("manuoutdeputyqty", data["manuoutdeputyqty"]);
                    items.Add("loosedeputyqty", data["loosedeputyqty"]);
                    items.Add("otheroutdeputyqty", data["otheroutdeputyqty"]);
                    items.Add("aoutdeputyqty", data["aoutdeputyqty"]);
                    items.Add("outdeputyqty", data["outdeputyqty"]);
                    items.Add("deputyqty", data["deputyqty"]);
                }
                items.Add("iniqty", data["iniqty"]);
                items.Add("buyqty", data["buyqty"]);
                items.Add("unbuyqty", data["unbuyqty"]);
                items.Add("manuinqty", data["manuinqty"]);
                items.Add("excessiveqty", data["excessiveqty"]);
                items.Add("otherinqty", data["otherinqty"]);
                items.Add("ainqty", data["ainqty"]);
                // aindeputyqty is outside the 880 check, so it appears even when the other deputy
                // items are left out.
                items.Add("aindeputyqty", data["aindeputyqty"]);
                items.Add("sizeupqty", data["sizeupqty"]);
                if (isnotcmsq)
                {
                    items.Add("compqty", data["compqty"]);
                    items.Add("relegatecompqty", data["relegatecompqty"]);
                    if (v2 != 880)
                    {
                        items.Add("compdeputyqty", data["compdeputyqty"]);
                        items.Add("recompdeputyqty", data["recompdeputyqty"]);
                    }
                }
                items.Add("inqty", data["inqty"]);
                items.Add("saleqty", data["saleqty"]);
                items.Add("unsaleqty", data["unsaleqty"]);
                items.Add("manuoutqty", data["manuoutqty"]);
                items.Add("looseqty", data["looseqty"]);
                items.Add("otheroutqty", data["otheroutqty"]);
                items.Add("aoutqty", data["aoutqty"]);
                bool isnotcmch = false;
                items.Add("relegateqty", data["relegateqty"]);
                items.Add("unrelegateqty", data["unrelegateqty"]);
                // relegatedeputyqty and unrelegatedeputyqty follow the same 880 rule as the deputy
                // block at the top.
                if (v2 != 880)
                {
                    items.Add("relegatedeputyqty", data["relegatedeputyqty"]);
                    items.Add("unrelegatedeputyqty", data["unrelegatedeputyqty"]);
                }
                if (isnotcmsq)
                {
                    items.Add("stuffqty", data["stuffqty"]);
                    items.Add("unstuffqty", data["unstuffqty"]);
                    if (v2 != 880)
                    {
                        items.Add("stuffdeputyqty", data["stuffdeputyqty"]);
                        items.Add("unstuffdeputyqty", data["unstuffdeputyqty"]);
                    }
                    isnotcmch = true;
                }

                // outqty and qty are added last whenever the footer setting is on, whatever the
                // values of v2 and isnotcmsq.
                items.Add("outqty", data["outqty"]);
                items.Add("qty", data["qty"]);
            }
        }
    }
}
