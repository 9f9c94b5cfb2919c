/*
 * Shows a grid of earlier prices for one item and lets the user pick a row, handing its price and
 * discount back through PageParams and closing the form with OK. Initialize builds the caption
 * from the page parameter pfullname and the server context UnitName, then hands the grid to a hook
 * keyed by VchType. The checkbox switches the query between the current BTypeId and "00000",
 * keeping the previous id in oldBtypeid so it can be put back. It then refreshes the pager with
 * PageParams itself as the query.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using System.Windows;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    /// <summary>
    /// 货品历史业务价格
    /// </summary>
    public class HistoryPriceAction : PageAction<HistoryPriceForm, HistoryPriceServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            Form.lblCondition.Text = string.Format("存  货：{0} ",PageParams.GetValue<string>("pfullname")); 
            Form.lblCondition.Text += string.Format("单  位：{0}", ServerContext["UnitName"].ToString());
            HookObject.HookBillHistroyPriceInitGrid(PageParams.GetValue<int>("VchType"), Form.grid);
        }

        internal void BtnChenckBoxClick(object sender, EventArgs e)
        {
            // Empty ids become "00000" first, so the comparison and the restore below never see a
            // null or empty value.
            if (string.IsNullOrEmpty(PageParams.GetValue<string>("BTypeId"))) PageParams["BTypeId"] = "00000";
            if (string.IsNullOrEmpty(PageParams.GetValue<string>("oldBtypeid"))) PageParams["oldBtypeid"] = "00000";
            if (Form.chkChenckName.IsChecked)
            {
                // The id is stashed only when it is a real one, so "00000" never overwrites it.
                // For example, BTypeId "0012" checked gives oldBtypeid "0012" and BTypeId "00000";
                // unchecking then restores "0012".
                if (PageParams.GetValue<string>("BTypeId") != "00000")
                {
                    PageParams["oldBtypeid"] = PageParams.GetValue<string>("BTypeId");
                    PageParams["BTypeId"] = "00000";
                }
            }
            else if (Form.chkChenckName.IsChecked != true)
            {
                PageParams["BTypeId"] = PageParams.GetValue<string>("oldBtypeid");
            }
            // PageParams itself is the query, so the BTypeId change above is what alters the rows
            // returned.
            Form.grid.Pager.Refresh(PageParams);
        }

        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void BtnGetPriceClick(object sender, EventArgs e)
        {
            if (Form.grid.IsEmptyRow(Form.grid.SelectedRowIndex)) return;
            IHashObject selectData = Form.grid.SelectedRowData;
            if (selectData == null) return;
            // The price goes through Func.ToTaxPrice before it is returned, while the discount is
            // returned as stored in the row.
            PageParams["price"] = Func.ToTaxPrice(selectData.GetValue<double>("price"));
            PageParams["discount"] = selectData.GetValue<double>("discount");
            Form.DoOk();
        }

        internal void DoRowDblClick(object sender, EventArgs e)
        {
            // Double-click picks a row only while the get-price button is visible, so hiding that
            // button also turns off picking by double-click.
            if(Form.btnGetPrice.IsVisible)
                Form.btnGetPrice.DoClick();
        }

        public HistoryPriceAction(HistoryPriceForm form) : base(form)
        {
        }

        public HistoryPriceAction()
        {
        }

        protected override HistoryPriceForm CreateForm()
        {
            return GamlReader.LoadForm<HistoryPriceForm>("Selector/HistoryPrice.gaml");
        }
    }
}
