/*
 * Runs a goods-order picker dialog whose result goes back to the caller in PageParams["Custom01"].
 * That value is "0" when the user picks all orders, or the goodsno of the chosen row. The OK
 * button and a row double-click share one path. Cancel closes the form without setting the
 * parameter.
 */
using Galbenia.Windows.Controls;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    public class SelectGoodsOrderAction : PageAction<SelectGoodsOrderForm, SelectGoodsOrderServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        internal void SelectAllClick(object sender, System.EventArgs e)
        {
            // "0" marks the all-orders choice, as opposed to a real goods number.
            PageParams["Custom01"] = "0";
            Form.DoOk();
        }

        internal void CancelClick(object sender, System.EventArgs e)
        {
            Form.Close();
        }

        internal void DoOnOkClick(object sender, System.EventArgs e)
        {
            DoOnRowDoubleClick(sender, e);
        }

        internal void DoOnRowDoubleClick(object sender, System.EventArgs e)
        {
            // With no row selected, or a row whose goodsno is null or empty, the method returns
            // and the dialog stays open.
            if (Form.grid.SelectedRowData == null)
                return;
            string goodsno = Form.grid.SelectedRowData.GetValue<string>("goodsno");
            if (!string.IsNullOrEmpty(goodsno))
            {
                PageParams["Custom01"] = goodsno;
                Form.DoOk();
            }
        }

        public SelectGoodsOrderAction(SelectGoodsOrderForm form)
            : base(form)
        {
        }

        public SelectGoodsOrderAction()
        {
        }

        protected override SelectGoodsOrderForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<SelectGoodsOrderForm>("StockManage/Report/SelectGoodsOrder.gaml");
        }
    }
}
