/*
 * Picks stock rows for the caller automatically once the form has loaded, but only when the page
 * is opened with the "isAuto" parameter. FormLoaded cancels the form on an empty grid. It returns
 * the first row directly when it can cover the requested quantity, and otherwise spreads that
 * quantity over the rows through AutoInputQty.
 */
using System;
using System.Windows;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonServer.Selector.Proxy;


namespace CommonClient.Selector
{
    /// <summary>
    /// 存货选择器
    /// </summary>
    public class StocksGoodsAction :
        GoodsInfoAction<StocksGoodsForm, StocksGoodsServiceProxy>
    {

        public override void Initialize()
        {
            base.Initialize();
        }

        internal void FormLoaded(object sender, EventArgs e)
        {
            if (PageParams.GetValue<bool>("isAuto", false))
            {
                int dataCount = Form.grid.DataSource.Count;
                if (dataCount == 0)
                { Form.DoCancel(); return; }

                double qty = Form.grid.GetRowData(0).GetValue("qty", 0.0);
                double qtyIn = PageParams.GetValue<double>("qty", 0);
                // A positive request is served from the first row alone when that row is the only
                // one or holds enough. For example, a request of 5 against a first row of 8
                // returns that row. A request of 0 goes to AutoInputQty, which returns at once, so
                // nothing is checked.
                if (qtyIn > 0 && (dataCount == 1 || qty >= qtyIn))
                {
                    PtypeInfo = Service.GetPtypeInfo(PageParams.GetValue<string>("ptypeid"));
                    AddOneBaseInfo(Form.grid.GetRowData(0));
                    ReturnSelectedRecords();
                }
                else
                    AutoInputQty(qtyIn);
            }

        }

        /// <summary>
        /// Walks the rows in grid order and checks each row that has a nonzero qty. A row gives its
        /// full qty while the remainder is larger, and the last row gets what is left. For example,
        /// rows 3, 0, 4 and a request of 5 give inputqty 3 on row 0, skip row 1, and give 2 on row
        /// 2. When the request exceeds the total, every nonzero row is taken in full.
        /// </summary>
        private void AutoInputQty(double qtyFrom)
        {
            if (qtyFrom <= 0)
                return;

            for (int i = 0; i < Form.grid.DataSource.Count; i++)
            {
                var data = Form.grid.GetRowData(i);
                if (data == null)
                    continue;
                double qty = data.GetValue("qty", 0.0);

                if (qty == 0)
                    continue;

                // The comparison is strict, so a row exactly equal to the remainder falls to the
                // else branch, takes all of it and ends the loop.
                if (qtyFrom > qty)
                {
                    data["checked"] = true;
                    data["inputqty"] = qty;
                    Form.grid.ModifyRowData(i, data, true);
                    qtyFrom -= qty;
                }
                else if (qtyFrom > 0)
                {
                    data["checked"] = true;
                    data["inputqty"] = qtyFrom;
                    Form.grid.ModifyRowData(i, data, true);
                    return;
                }

            }
        }

        public StocksGoodsAction(StocksGoodsForm form)
            : base(form) { }

        public StocksGoodsAction() { }

        protected override StocksGoodsForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<StocksGoodsForm>(
                "Selector/StocksGoods.gaml");
        }
    }
}
