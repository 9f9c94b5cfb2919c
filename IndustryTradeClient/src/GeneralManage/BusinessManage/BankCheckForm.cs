/*
 * Fetches the controls of a two-grid checking screen and sends their events to BankCheckAction.
 * The controls are three hidden fields, a print button, a report action, seven tool buttons, the
 * atypeid selector, a date edit, a check box, and the grids DailyGrid and CheckGrid. Handlers are
 * attached for six toolbar button clicks, changes to atypeid, checkdate and includechecked, the
 * selector's init event, row rendering and row double-clicks on both grids, and the form's
 * Closing. btnPrint and printAction are fetched but get no handler in this method. Each field is
 * null until InitializeAction assigns it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;


namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class BankCheckForm : Form
    {
        /// <summary>
        /// The three hidden fields carry values with no visible control, and this method neither
        /// reads nor writes them.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Galbenia.Windows.Controls.HiddenField retRecords;
        internal Galbenia.Windows.Controls.HiddenField autoCheckCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCheckCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnManuCheck;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAutoCheck;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancelCheck;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.XWSelectorEdit atypeid;
        internal Galbenia.Windows.Controls.DateEdit checkdate;
        internal Galbenia.Windows.Controls.CheckBox includechecked;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid DailyGrid;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid CheckGrid;

        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.retRecords = this.GetControl<HiddenField>("retRecords");
            this.autoCheckCond = this.GetControl<HiddenField>("autoCheckCond");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            // Two statements share this line, assigning both printAction and btnCheckCond.
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction"); this.btnCheckCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCheckCond");
            this.btnManuCheck = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnManuCheck");
            this.btnAutoCheck = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAutoCheck");
            this.btnCancelCheck = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancelCheck");
            this.btnSave = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.atypeid = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("atypeid");
            this.checkdate = this.GetControl<DateEdit>("checkdate");
            this.includechecked = this.GetControl<Galbenia.Windows.Controls.CheckBox>("includechecked");
            this.DailyGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("DailyGrid");
            this.CheckGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("CheckGrid");

            // The cast throws InvalidCastException if Action is of another type, before any
            // subscription below is made.
            BankCheckAction action = (BankCheckAction)this.Action;

            // Closing goes to DoClose while btnClose goes to BtnCloseClick, so closing the window
            // and pressing the close button run different handlers. Because DoClose gets
            // CancelEventArgs, it can set Cancel.
            this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(action.DoClose);
            this.btnCheckCond.Click += new EventHandler(action.BtnCheckCondClick);
            this.btnManuCheck.Click += new EventHandler(action.BtnManuCheck);
            this.btnAutoCheck.Click += new EventHandler(action.BtnAutoCheckClick);
            this.btnCancelCheck.Click += new EventHandler(action.BtnCancelCheckClick);
            this.btnSave.Click += new EventHandler(action.BtnSaveClick);
            this.btnHelp.Click += new EventHandler(action.HClick);
            this.btnClose.Click += new EventHandler(action.BtnCloseClick);
            this.atypeid.Change += new EventHandler(action.OnATypeIdChange);
            // SelectorInit is an event separate from Change on the same selector and carries
            // SelectorInitEventArgs, so atypeid has two distinct handlers.
            this.atypeid.SelectorInit += new EventHandler<SelectorInitEventArgs>(action.DoATypeSelectorInit);
            this.checkdate.Change += new EventHandler(action.OnCheckDateChange);
            this.includechecked.Change += new EventHandler(action.OnIncludeCheckChange);
            // OnRowRender is attached to both grids, so any grid-specific rendering must
            // distinguish DailyGrid from CheckGrid by sender, and a change to this handler affects
            // both grids.
            this.DailyGrid.RowRendering += new EventHandler<DataGridRowRenderingEventArgs>(action.OnRowRender);
            // Unlike rendering, double-clicks get one handler per grid, so rows of each grid are
            // handled by separate methods.
            this.DailyGrid.RowDoubleClick += new EventHandler(action.DoDailyRowDblClick);
            this.CheckGrid.RowRendering += new EventHandler<DataGridRowRenderingEventArgs>(action.OnRowRender);
            this.CheckGrid.RowDoubleClick += new EventHandler(action.DoCheckRowDblClick);
        }
    }
}
