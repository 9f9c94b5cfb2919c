/*
 * Sets up a window for maintaining cash-flow categories. InitializeAction looks up each toolbar
 * button, label and the grid by name, then routes button clicks and the grid's row double-click to
 * the form's Action, cast to EMoneyStreamTypeAction. The lookups must run before the
 * subscriptions, since handlers attach to the fetched controls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// Form for maintaining cash-flow categories, with add, modify and delete wired to
    /// EMoneyStreamTypeAction.
    /// </summary>
    public class EMoneyStreamTypeForm : Form
    {
        #region Fields

        /// <summary>
        /// btnPrint and printAction are looked up, but this form attaches no handler to them.
        /// </summary>
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnClassed;
        internal CMToolButton btnModify;
        internal CMToolButton btnDelete;
        internal CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal CMXWGrid grid;

        #endregion

        #region Contructor

        public EMoneyStreamTypeForm()
        {
        }

        #endregion

        #region Override method

        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this method.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            printAction = this.GetControl<CMReportAction>("printAction");
            btnClassed = this.GetControl<CMToolButton>("btnClassed");
            btnModify = this.GetControl<CMToolButton>("btnModify");
            btnDelete = this.GetControl<CMToolButton>("btnDelete");
            btnClose = this.GetControl<CMToolButton>("btnClose");
            lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            grid = this.GetControl<CMXWGrid>("grid");


            // The button named btnClassed adds a category through DoAdd.
            btnClassed.Click += (Action as EMoneyStreamTypeAction).DoAdd;
            // Action must be an EMoneyStreamTypeAction; otherwise the "as" cast yields null and
            // this subscription throws a NullReferenceException.
            btnModify.Click += (Action as EMoneyStreamTypeAction).DoModify;
            btnDelete.Click += (Action as EMoneyStreamTypeAction).DoDelete;
            btnClose.Click += (Action as EMoneyStreamTypeAction).BtnCloseClick;
            // A double-click on a row goes to OnRowDblClick, which is a different handler from
            // DoModify.
            grid.RowDoubleClick += (Action as EMoneyStreamTypeAction).OnRowDblClick;
        }



        #endregion
    }
}
