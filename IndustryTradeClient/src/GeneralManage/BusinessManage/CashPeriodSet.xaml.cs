/*
 * Fetches the month drop-down, grid and OK button by name and routes the month's Change event to
 * OnPeriodChange and the button's Click to BtnOkClick on the form's CashPeriodSetAction.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class CashPeriodSetForm : Form
    {
        internal DropDownEdit edtMonth;
        internal DataGrid grid;
        internal Button btnOK;

        #region "Constructor"

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.edtMonth = this.GetControl<DropDownEdit>("edtMonth");
            this.grid = this.GetControl<DataGrid>("grid");
            this.btnOK = this.GetControl<Button>("btnOK");
            // The cast throws if Action is not a CashPeriodSetAction; the grid gets no handler
            // here.
            CashPeriodSetAction action = (CashPeriodSetAction)(this.Action);
            this.edtMonth.Change += new System.EventHandler(action.OnPeriodChange);
            this.btnOK.Click += new System.EventHandler(action.BtnOkClick);
        }

        #endregion
    }
}
