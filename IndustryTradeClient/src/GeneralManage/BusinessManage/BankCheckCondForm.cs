/*
 * Wires a condition dialog with a hidden field, four check boxes and OK and Cancel buttons to
 * BankCheckCondAction. Only the two buttons get click handlers. The check boxes raise nothing that
 * is handled here, so their checked state is available only by reading the fields.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;


namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class BankCheckCondForm : Form
    {
        internal Galbenia.Windows.Controls.HiddenField retRecords;
        internal Galbenia.Windows.Controls.CheckBox total;
        internal Galbenia.Windows.Controls.CheckBox settlementdate;
        internal Galbenia.Windows.Controls.CheckBox settlementtype;
        internal Galbenia.Windows.Controls.CheckBox settlementno;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal Galbenia.Windows.Controls.Button btnCancel;

        protected override void InitializeAction()
        {
            // retRecords is a HiddenField that holds a value with no visible control, and nothing
            // in this method reads or writes it.
            this.retRecords = this.GetControl<HiddenField>("retRecords");
            this.total = this.GetControl<Galbenia.Windows.Controls.CheckBox>("total");
            this.settlementdate = this.GetControl<Galbenia.Windows.Controls.CheckBox>("settlementdate");
            this.settlementtype = this.GetControl<Galbenia.Windows.Controls.CheckBox>("settlementtype");
            this.settlementno = this.GetControl<Galbenia.Windows.Controls.CheckBox>("settlementno");
            this.btnOK = this.GetControl<Button>("btnOK");
            this.btnCancel = this.GetControl<Button>("btnCancel");

            BankCheckCondAction action = (BankCheckCondAction)this.Action;

            // OK and Cancel each have their own handler, so the action does not have to tell them
            // apart.
            this.btnOK.Click += new EventHandler(action.BtnOKClick);
            this.btnCancel.Click += new EventHandler(action.BtnCancelClick);
        }

    }
}
