/*
 * Page action for the history quote query. Initialize numbers the grid rows and sets whether
 * export is allowed. A checkbox then reloads the grid with the btypeid condition either replaced
 * by "00000" or restored from the page parameters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IndustryTradeServer.SaleManage.BusinessManage.Proxy;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using CommonClient;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.SaleManage.BusinessManage
{
    /// <summary>
    /// 报价单历史报价查询Action
    /// </summary>
    public class HistoryQuoteQueryAction : PageAction<HistoryQuoteQueryForm, HistoryQuoteQueryServiceProxy>
    {
        public HistoryQuoteQueryAction(HistoryQuoteQueryForm form)
            : base(form)
        {
        }

        public HistoryQuoteQueryAction()
        {
        }

        protected override HistoryQuoteQueryForm CreateForm()
        {
            return GamlReader.LoadForm<HistoryQuoteQueryForm>("SaleManage/BusinessManage/HistoryQuoteQuery.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            CommonFunc.SetXWGridNumber(Form.mainGrid);
            // Export is allowed by default. When hasPrint is present, its value decides instead,
            // falling back to false if it cannot be read.
            Form.mainGrid.AllowExport = this.PageParams.ContainsKey("hasPrint") ? this.PageParams.GetValue("hasPrint", false) : true;
        }

        internal void DoChange(object sender, EventArgs e)
        {
            // Works on a clone, so PageParams keeps the original btypeid and unchecking the box
            // can restore it.
            IHashObject queryConditions = this.PageParams.Clone();
            queryConditions["btypeid"] = (sender as Galbenia.Windows.Controls.CheckBox).IsChecked == true ? "00000" : this.PageParams.GetValue<string>("btypeid", "");
            Form.mainGrid.Pager.Refresh(queryConditions);
        }

    }
}
