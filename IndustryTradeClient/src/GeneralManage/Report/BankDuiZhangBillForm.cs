/*
 * List form built around a CMXWGrid with a toolbar. InitializeAction fetches the hidden query
 * parameters, the print controls, the toolbar buttons, a condition label and the grid by layout
 * name. It then casts Action to BankDuiZhangBillAction and routes the query, add, modify, delete,
 * help and close clicks, plus the grid's double-click, Enter-key and cell-rendering events, to
 * that action.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.GeneralManage.Report {
    public class BankDuiZhangBillForm : Galbenia.Windows.Controls.Form {
        /// <summary>
        /// queryParams, btnPrint, printAction and lblCondition are bound but get no handlers here.
        /// Being internal, they are reachable by other code in the same assembly.
        /// </summary>
        internal global::Galbenia.Windows.Controls.HiddenField queryParams;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAdd;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal global::Galbenia.Windows.Controls.Label lblCondition;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        public BankDuiZhangBillForm() {

        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnAdd = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAdd");
            this.btnModify = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnDelete = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnHelp = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = base.GetControl<global::Galbenia.Windows.Controls.Label>("lblCondition");
            this.grid = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The cast throws InvalidCastException unless Action is a BankDuiZhangBillAction.
            BankDuiZhangBillAction a = (BankDuiZhangBillAction)this.Action;
            btnQueryCond.Click += new System.EventHandler(a.BtnQueryCondClick);
            btnAdd.Click += new System.EventHandler(a.BtnAddClick);
            btnModify.Click += new System.EventHandler(a.BtnModifyClick);
            btnDelete.Click += new System.EventHandler(a.BtnDeleteClick);
            // The help button goes to a handler named HClick, used as it stands.
            btnHelp.Click += new System.EventHandler(a.HClick);
            btnClose.Click += new System.EventHandler(a.BtnCloseClick);
            // A row can be acted on in three ways: by a double-click here, by pressing Enter
            // (RowEnterPress below), or by selecting it and pressing btnModify or btnDelete.
            grid.RowDoubleClick += new System.EventHandler(a.DoRowDblClick);
            // OnCellRendering is raised per cell as the grid draws, so it runs often and should
            // stay light.
            grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(a.OnCellRendering);
            // RowEnterPress carries CancelEventArgs, so the handler can set Cancel for the key
            // press.
            grid.RowEnterPress += new System.EventHandler<System.ComponentModel.CancelEventArgs>(a.DoRowEnterPress);
        }
    }
}
