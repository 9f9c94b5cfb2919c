/*
 * Connects a report form's toolbar buttons, grid-operation toolbar and grid to handler methods on
 * its action object. InitializeAction first looks up each named control through the base form and
 * stores it in a field. It then casts the form's Action to WGtypeListAction and subscribes that
 * action's methods to the controls' events. The form holds no behavior of its own and only routes
 * each event to the action.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Newtonsoft.Json;

namespace IndustryTradeClient.BasicInfo.Report
{
    public  class WGtypeListForm : Form
    {
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnClassed;
        internal CMToolButton btnModify;
        internal CMToolButton btnDelete;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblClassPath;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // Every lookup has to run before the subscriptions below, because those dereference
            // these fields. btnPrint and printAction are only fetched here and get no handler in
            // this method.
            this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<CMReportAction>("printAction");
            this.btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
            this.btnClassed = base.GetControl<CMToolButton>("btnClassed");
            this.btnModify = base.GetControl<CMToolButton>("btnModify");
            this.btnDelete = base.GetControl<CMToolButton>("btnDelete");
            this.btnHelp = base.GetControl<CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<CMToolButton>("btnClose");
            this.lblClassPath = base.GetControl<Label>("lblClassPath");
            this.GridOperation = base.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = base.GetControl<CMXWGrid>("grid");
            // The cast throws InvalidCastException if Action is some other type. Because +=
            // appends, calling this method a second time would attach every handler again, so each
            // event would then run its handler twice.
            WGtypeListAction action = ((WGtypeListAction)(this.Action));
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshData);
            this.btnClassed.Click += new System.EventHandler(action.DoAdd);
            this.btnModify.Click += new System.EventHandler(action.DoModify);
            this.btnDelete.Click += new System.EventHandler(action.DoDelete);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoClose);
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            // The grid's refresh menu and the Refresh button share BtnRefreshData, so both paths
            // run the same handler.
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshData);
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDblClick);
        }
    }
}
