/*
 * Wires a report form to BuyAdviceAction. InitializeAction stores thirteen controls in fields and
 * fetches four grid columns into locals: two selector columns and two number columns. The toolbar
 * buttons go to click handlers, and the grid's CellBeginEdit goes to the action's CellBeginEdit.
 * The columns' change, selection and Enter events go to shared handlers. The two selector columns
 * feed the same three handlers and the two number columns both feed DoQtyPriceChange, so each of
 * these handlers serves two columns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IndustryTradeClient.BuyManage.Report;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Windows.Controls.Primitives;
using System.Windows.Browser;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.BuyManage.Report
{
    public class BuyAdviceForm : Form
    {
        /// <summary>
        /// queryParams, btnPrint, printAction, lbTitle and lblCondition are stored, but nothing in
        /// InitializeAction subscribes to them.
        /// </summary>
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnDraft;
        internal CMToolButton btnBillConf;
        internal CMToolButton btnInPrice;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable lbTitle;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnDraft = this.GetControl<CMToolButton>("btnDraft");
            this.btnBillConf = this.GetControl<CMToolButton>("btnBillConf");
            this.btnInPrice = this.GetControl<CMToolButton>("btnInPrice");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lbTitle = this.GetControl<CMTitleLable>("lbTitle");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // These columns are fetched by their own names with GetControl, not reached through
            // the grid field. They are kept only as locals, and the event subscriptions below are
            // their only use here.
            Galbenia.Windows.Controls.XWSelectorColumn xWSelectorColumn1 = this.GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn1");
            Galbenia.Windows.Controls.XWSelectorColumn xWSelectorColumn2 = this.GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn2");
            Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn1 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn1");
            Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn2 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn2");
            IndustryTradeClient.BuyManage.Report.BuyAdviceAction action = (IndustryTradeClient.BuyManage.Report.BuyAdviceAction)this.Action;
            this.btnQueryCond.Click += action.BtnQueryConditonClick;
            // The refresh button goes to BtnRefreshClick1, which is the only refresh handler wired
            // in this form.
            this.btnRefresh.Click += action.BtnRefreshClick1;
            this.btnDraft.Click += action.BtnCreateDraftClick;
            this.btnBillConf.Click += action.btnConfigClick;
            this.btnInPrice.Click += action.btnInPriceClick;
            this.btnHelp.Click += action.HClick;
            this.btnClose.Click += action.BtnCloseClick;
            this.grid.CellBeginEdit += action.CellBeginEdit;
            // Each selector column subscribes the same three handlers, so a change, a selection or
            // an Enter press in either column takes the same path.
            xWSelectorColumn1.Change += action.DoBtypeChange;
            xWSelectorColumn1.SelectorSelected += action.DoSelectorSelected;
            xWSelectorColumn1.EnterPress += action.DoEnterPress;
            xWSelectorColumn2.Change += action.DoBtypeChange;
            xWSelectorColumn2.SelectorSelected += action.DoSelectorSelected;
            xWSelectorColumn2.EnterPress += action.DoEnterPress;
            // Both number columns report their changes to the one DoQtyPriceChange handler.
            xWNumberColumn1.Change += action.DoQtyPriceChange;
            xWNumberColumn2.Change += action.DoQtyPriceChange;
        }
    }
}
