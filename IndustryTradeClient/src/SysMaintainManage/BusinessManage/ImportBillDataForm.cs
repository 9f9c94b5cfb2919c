/*
 * Connects a bill-import screen's four toolbar buttons and its grid to handlers on the form's
 * action object. InitializeAction looks up each control by name and keeps the state label,
 * progress bar and grid in fields the action can reach. It then casts Action to
 * ImportBillDataAction and subscribes that object's methods, so the screen's behaviour lives in
 * the action rather than in the form.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class ImportBillDataForm : Form
    {
        internal Label labState;
        internal ProgressBar progressBar;
        internal CMXWGrid grid;
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // The four buttons are kept only as locals, so once this method returns, their Click
            // subscriptions are the only link between them and the action.
            CMToolButton importButton = this.GetControl<CMToolButton>("__cMToolButton1");
            CMToolButton openButton = this.GetControl<CMToolButton>("__cMToolButton2");
            CMToolButton helpButton = this.GetControl<CMToolButton>("__cMToolButton3");
            CMToolButton closeButton = this.GetControl<CMToolButton>("__cMToolButton4");
            this.labState = this.GetControl<Label>("labState");
            this.progressBar = this.GetControl<ProgressBar>("progressBar");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // This is a direct cast, so an Action of any other type makes InitializeAction throw
            // here, before any handler is attached.
            ImportBillDataAction action = ((ImportBillDataAction)(this.Action));
            importButton.Click += new System.EventHandler(action.DoImportClick);
            openButton.Click += new System.EventHandler(action.DoOpenClick);
            helpButton.Click += new System.EventHandler(action.HClick);
            closeButton.Click += new System.EventHandler(action.DoCloseClick);
            grid.GetRowNo += new System.EventHandler<DataGridGetRowNoEventArgs>(action.DoGetRowNo);
            grid.CellRendering += new System.EventHandler<DataGridCellRenderingEventArgs>(action.DoCellRendering);
        }
    }
}
