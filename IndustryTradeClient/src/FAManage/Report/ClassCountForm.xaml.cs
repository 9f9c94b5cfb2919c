/*
 * Connects a report form's controls to handler methods on its ClassCountAction. InitializeAction
 * fetches each named control into a field and fetches sixteen grid number columns into locals. It
 * then casts Action and subscribes the action's methods to the toolbar buttons, the five items of
 * the link-query popup, the Crash drop-down's Change event, three grid events and each number
 * column's GetDisplayText. The form holds no logic of its own, so the action handles every click,
 * selection change, rendering pass and displayed number.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Newtonsoft.Json;

namespace IndustryTradeClient.FAManage.Report
{
    public  class ClassCountForm : Form
    {
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnPrior;
        internal CMToolButton btnNext;
        internal CMToolButton btnViewDetail;
        internal CMToolMenuButton btnLinkQuery;
        internal PopupMenu meLinkQuery;
        internal MenuItem miBCtype;
        internal MenuItem miBStype;
        internal MenuItem miMtype;
        internal MenuItem miDtype;
        internal MenuItem miEtype;
        internal CMToolButton btnMonthCompare;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal DropDownEdit Crash;
        internal Label lblQueryCondtion;
        internal CMXWGrid grid;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // Lookups come first because the subscriptions below dereference these fields.
            // btnPrint, printAction, btnLinkQuery, meLinkQuery, lblCondition and lblQueryCondtion
            // are fetched but get no handler in this method.
            this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<CMReportAction>("printAction");
            this.btnQuery = base.GetControl<CMToolButton>("btnQuery");
            this.btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
            this.btnPrior = base.GetControl<CMToolButton>("btnPrior");
            this.btnNext = base.GetControl<CMToolButton>("btnNext");
            this.btnViewDetail = base.GetControl<CMToolButton>("btnViewDetail");
            this.btnLinkQuery = base.GetControl<CMToolMenuButton>("btnLinkQuery");
            this.meLinkQuery = base.GetControl<PopupMenu>("meLinkQuery");
            this.miBCtype = base.GetControl<MenuItem>("miBCtype");
            this.miBStype = base.GetControl<MenuItem>("miBStype");
            this.miMtype = base.GetControl<MenuItem>("miMtype");
            this.miDtype = base.GetControl<MenuItem>("miDtype");
            this.miEtype = base.GetControl<MenuItem>("miEtype");
            this.btnMonthCompare = base.GetControl<CMToolButton>("btnMonthCompare");
            this.btnHelp = base.GetControl<CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<CMToolButton>("btnClose");
            this.lblCondition = base.GetControl<Label>("lblCondition");
            this.Crash = base.GetControl<DropDownEdit>("Crash");
            this.lblQueryCondtion = base.GetControl<Label>("lblQueryCondtion");
            this.grid = base.GetControl<CMXWGrid>("grid");
            // The sixteen number columns are held only in locals, because they are needed just
            // long enough to attach DoGetDisplayText. Each key string has to name a column that is
            // actually registered with the form.
            XWNumberColumn xWNumberColumn1 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn1");
            XWNumberColumn xWNumberColumn2 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn2");
            XWNumberColumn xWNumberColumn3 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn3");
            XWNumberColumn xWNumberColumn4 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn4");
            XWNumberColumn xWNumberColumn5 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn5");
            XWNumberColumn xWNumberColumn6 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn6");
            XWNumberColumn xWNumberColumn7 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn7");
            XWNumberColumn xWNumberColumn8 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn8");
            XWNumberColumn xWNumberColumn9 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn9");
            XWNumberColumn xWNumberColumn10 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn10");
            XWNumberColumn xWNumberColumn11 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn11");
            XWNumberColumn xWNumberColumn12 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn12");
            XWNumberColumn xWNumberColumn13 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn13");
            XWNumberColumn xWNumberColumn14 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn14");
            XWNumberColumn xWNumberColumn15 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn15");
            XWNumberColumn xWNumberColumn16 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn16");
            // The cast throws InvalidCastException when Action is not a ClassCountAction. Since +=
            // appends, running this method twice would attach every handler a second time.
            ClassCountAction action = ((ClassCountAction)(this.Action));
            this.btnQuery.Click += new System.EventHandler(action.DoBtnQuery);
            this.btnRefresh.Click += new System.EventHandler(action.DoBtnRefreshClick);
            this.btnPrior.Click += new System.EventHandler(action.DoBtnnPrior);
            this.btnNext.Click += new System.EventHandler(action.DoBtnNext);
            this.btnViewDetail.Click += new System.EventHandler(action.DobtnViewDetail);
            // No Click handler is attached to btnLinkQuery here. Link queries start from the five
            // menu items, and each item has its own DoLinkQuery handler.
            this.miBCtype.Click += new System.EventHandler(action.DoLinkQueryBCtype);
            this.miBStype.Click += new System.EventHandler(action.DoLinkQueryBStype);
            this.miMtype.Click += new System.EventHandler(action.DoLinkQueryMtype);
            this.miDtype.Click += new System.EventHandler(action.DoLinkQueryDtype);
            this.miEtype.Click += new System.EventHandler(action.DoLinkQueryEtype);
            this.btnMonthCompare.Click += new System.EventHandler(action.DoBtnMonthCompare);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            // Crash's Change event uses the plain EventHandler signature, as the button clicks do.
            // The grid's rendering events below carry typed arguments instead.
            this.Crash.Change += new System.EventHandler(action.DoChangeCrash);
            // CellRendering and RowRendering use EventHandler<T> with the control library's
            // argument types. OnCellRenderingAccount must therefore accept
            // DataGridCellRenderingEventArgs, and OnGridRowRendering must accept
            // DataGridRowRenderingEventArgs. SelectionChanged, between them, uses the plain
            // EventHandler.
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.OnCellRenderingAccount);
            this.grid.SelectionChanged += new System.EventHandler(action.OnRowSelectionChanged);
            this.grid.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(action.OnGridRowRendering);
            // All sixteen columns share one DoGetDisplayText handler. If the columns need
            // different text, the handler must tell them apart through its sender or event
            // arguments. A column added to the grid is only routed through this handler if it also
            // gets a lookup above and a subscription line here.
            xWNumberColumn1.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
            xWNumberColumn2.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
            xWNumberColumn3.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
            xWNumberColumn4.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
            xWNumberColumn5.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
            xWNumberColumn6.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
            xWNumberColumn7.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
            xWNumberColumn8.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
            xWNumberColumn9.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
            xWNumberColumn10.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
            xWNumberColumn11.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
            xWNumberColumn12.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
            xWNumberColumn13.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
            xWNumberColumn14.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
            xWNumberColumn15.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
            xWNumberColumn16.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
        }
    }
}
