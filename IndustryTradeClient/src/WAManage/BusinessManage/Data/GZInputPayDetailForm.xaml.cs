/*
 * Connects a pay-detail entry screen to its GZInputPayDetailAction: InitializeAction looks up the
 * toolbar buttons, period label and grid by name, then attaches the form's Closing event, the
 * toolbar clicks and the grid's AfterReset event to the action. The print button and report action
 * are stored in fields but given no handler here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary;
using System.Net.NetworkInformation;
namespace IndustryTradeClient.WAManage.BusinessManage.Data
{
    public class GZInputPayDetailForm : Form
    {
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnsalarydetail;
        internal CMToolButton btnSave;
        internal CMToolButton btnAddEmployee;
        internal CMToolButton btnDeleteEmployee;
        internal CMToolButton btnHelp;
        internal Galbenia.Windows.Controls.TextLabel txtPeriod;
        internal CMXWGrid grid;
        protected override void InitializeAction()
        {
            btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            printAction = this.GetControl<CMReportAction>("printAction");
            btnQuery = this.GetControl<CMToolButton>("btnQuery");
            btnsalarydetail = this.GetControl<CMToolButton>("btnsalarydetail");
            btnSave = this.GetControl<CMToolButton>("btnSave");
            btnAddEmployee = this.GetControl<CMToolButton>("btnAddEmployee");
            btnDeleteEmployee = this.GetControl<CMToolButton>("btnDeleteEmployee");
            btnHelp = this.GetControl<CMToolButton>("btnHelp");
            // This unnamed button is kept in a local rather than a field, so after this method the
            // only link to it is the btnCloseClick subscription below.
            CMToolButton __cMToolButton1 = this.GetControl<CMToolButton>("__cMToolButton1");
            txtPeriod = this.GetControl<Galbenia.Windows.Controls.TextLabel>("txtPeriod");
            grid = this.GetControl<CMXWGrid>("grid");
            var action = (GZInputPayDetailAction) this.Action;
	        // Form_Closing hangs off the form's own Closing event, separate from the close
	        // button's btnCloseClick handler; grid_AfterReset runs each time the grid raises
	        // AfterReset.
	        this.Closing+= action.Form_Closing;this.btnQuery.Click+= action.btnQueryClick;this.btnsalarydetail.Click+= action.btnSalaryDetailClick;this.btnSave.Click+= action.btnSaveClick;this.btnAddEmployee.Click+= action.BtnAddEmployeeClick;this.btnDeleteEmployee.Click+= action.btnDeleteEmployeeClick;this.btnHelp.Click+= action.BtnHelpClick;__cMToolButton1.Click+= action.btnCloseClick;this.grid.AfterReset+= action.grid_AfterReset;
}
        public GZInputPayDetailForm()
        {
        }
    }
}
