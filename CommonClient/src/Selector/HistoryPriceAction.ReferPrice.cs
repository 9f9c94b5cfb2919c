/*
 * Shows past prices for a goods line so the user can pick one. A button builds a query condition
 * from the page parameters and the check box, fetches prices asynchronously and loads them into
 * the grid; a double-click hands the chosen row together with the planData parameter to OnSelected
 * and then closes the form.
 */
using System;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonServer.Selector.Proxy;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;

namespace CommonClient.Selector
{
    [GamlFile("Selector/HistoryPrice.gaml")]
    public partial class HistoryPriceForm : Form
    {}

    public class HistoryPriceAction : PageAction<HistoryPriceForm,HistoryPriceServiceProxy>
    {
        public SelectedEventHandler OnSelected;

        public HistoryPriceAction(HistoryPriceForm form)
            : base(form) { }
        public HistoryPriceAction() { }

        /// <summary>
        /// Sets the grid's choice key, hides every column, then shows only the listed price-history
        /// fields.
        /// </summary>
        protected override HistoryPriceForm CreateForm()
        {
            var form = GamlReader.LoadForm<HistoryPriceForm>("Selector/HistoryPrice.gaml");
            form.grid.ThisChoiceKey = "historyprice";
            AppUtils.CMHideColumn(form.grid);
            AppUtils.CMShowColumn(form.grid, "ftranstype,fbillcode,fclient,fgoods,fspec,funit,fqty,fprice");
            return form;
        }

        /// <summary>
        /// Writes Method, ME, trans and bPref onto the Condition object taken from PageParams, or
        /// onto a new empty one when none was passed; missing strings become empty and a missing
        /// bPref becomes 0.
        /// </summary>
        private IHashObject GetCondition(FilterMethod method)
        {
            IHashObject condition = PageParams.Value<IHashObject>("Condition", new HashObject());
            condition["Method"] = (int)method;
            condition["ME"] = PageParams.Value<string>("Me", string.Empty);//记录当前是谁调用的价格参考 来区分
            condition["trans"] = PageParams.Value<string>("trans", string.Empty);
            //产生新接口用于获取历史价格--判断是提出修改还是参考历史价格
            condition["bPref"] = PageParams.Value<int>("bPref", 0);
            return condition;
        }

        /// <summary>
        /// Keeps the label in step with the check box: checked reads as client and goods, unchecked
        /// as goods only, with the trans text appended in both cases.
        /// </summary>
        internal virtual void BtnChenckBoxClick(object sender,EventArgs e)
        {
            if (Form.chkChenckName.Checked)
                Form.lblCondition.Text = string.Format("条件：客户、商品{0}", PageParams.Value<string>("trans",string.Empty));
            else
               Form.lblCondition.Text = string.Format("条件：商品{0}",PageParams.Value<string>("trans",string.Empty));
        }

        /// <summary>
        /// Requires a selected row; listeners get the row plus the planData page parameter, and the
        /// form closes once the check passes.
        /// </summary>
        internal virtual void DoRowDblClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(Form.grid.SelectedRowData==null, "请选择列表数据。");
            IHashObject rowData = Form.grid.SelectedRowData;
            if (OnSelected != null) OnSelected(rowData,PageParams.Value<IHashObject>("planData"));
            Form.Close();
        }

        internal virtual void BtnGetPriceClick(object sender,EventArgs e)
        {
            // The check box picks famClientGood or famGood, matching the label text set in
            // BtnChenckBoxClick.
            IHashObject condition = GetCondition(Form.chkChenckName.Checked?FilterMethod.famClientGood:FilterMethod.famGood);

            ShowIndicator("正在获取历史价格...");
            CallAsync(s => s.GetReferPrice(condition),
                result =>
                {
                    // The indicator is hidden in the callback before the fetched result is loaded
                    // into the grid pager.
                    HideIndicator();
                    Form.grid.Pager.Load(result);
                });
        }

        internal virtual void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
    }
}
