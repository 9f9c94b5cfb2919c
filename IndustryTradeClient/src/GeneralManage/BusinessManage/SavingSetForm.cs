/*
 * Connects a two-column balance form, one column of bank figures and one of company figures, to a
 * SavingSetAction. InitializeAction resolves fourteen named controls into fields, then casts the
 * form's Action and subscribes the handlers. The two columns are wired as mirrors: each opening
 * balance reports both value changes and loss of focus, while a column's not-received and not-paid
 * totals share one TextChanged handler. The adjusted-balance edits get no handler, and the form's
 * Closing event also goes to the action.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class SavingSetForm : global::Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.SelectorEdit baTypeId;
        internal Galbenia.Windows.Controls.NumberEdit bankBalance;
        internal Galbenia.Windows.Controls.NumberEdit bankNotRecTotal;
        internal Galbenia.Windows.Controls.NumberEdit bankNotPayTotal;
        internal Galbenia.Windows.Controls.NumberEdit bankAdjustBalance;
        internal Galbenia.Windows.Controls.Button btnEntp;
        internal Galbenia.Windows.Controls.NumberEdit compBalance;
        internal Galbenia.Windows.Controls.NumberEdit compNotRecTotal;
        internal Galbenia.Windows.Controls.NumberEdit compNotPayTotal;
        internal Galbenia.Windows.Controls.NumberEdit compAdjustBalance;
        internal Galbenia.Windows.Controls.Button btnBank;
        internal Galbenia.Windows.Controls.Button btnHelp;
        internal Galbenia.Windows.Controls.Button btnSave;
        internal Galbenia.Windows.Controls.CancelButton btnCancel;

        /// <summary>
        /// The attribute marks this as non-user code, so a debugger with Just My Code enabled steps
        /// over it. The lookups come first so that each field is assigned before the subscription
        /// that uses it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.baTypeId = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("baTypeId");
            this.bankBalance = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("bankBalance");
            this.bankNotRecTotal = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("bankNotRecTotal");
            this.bankNotPayTotal = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("bankNotPayTotal");
            this.bankAdjustBalance = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("bankAdjustBalance");
            this.btnEntp = this.GetControl<Galbenia.Windows.Controls.Button>("btnEntp");
            this.compBalance = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("compBalance");
            this.compNotRecTotal = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("compNotRecTotal");
            this.compNotPayTotal = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("compNotPayTotal");
            this.compAdjustBalance = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("compAdjustBalance");
            this.btnBank = this.GetControl<Galbenia.Windows.Controls.Button>("btnBank");
            this.btnHelp = this.GetControl<Galbenia.Windows.Controls.Button>("btnHelp");
            this.btnSave = this.GetControl<Galbenia.Windows.Controls.Button>("btnSave");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.CancelButton>("btnCancel");
            // Direct cast; a form whose Action is not a SavingSetAction throws
            // InvalidCastException here, before any handler is attached.
            SavingSetAction action = ((SavingSetAction)(this.Action));
            // The handler receives CancelEventArgs, whose Cancel flag lets it ask for the close to
            // be stopped.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormClosing);
            this.baTypeId.ButtonClick += new System.EventHandler(action.OnButtonClick);
            // bankBalance has two separate handlers, one for Change and one for LostFocus. A
            // single edit that ends by leaving the field can therefore reach the action twice.
            this.bankBalance.Change += new System.EventHandler(action.IniBankBalanceTextChange);
            this.bankBalance.LostFocus += new System.EventHandler(action.DoBankLstFocus);
            // A change to either bank total runs the same BankBalanceTextChange, so that handler
            // cannot assume which of the two edits changed.
            this.bankNotRecTotal.TextChanged += new System.EventHandler(action.BankBalanceTextChange);
            this.bankNotPayTotal.TextChanged += new System.EventHandler(action.BankBalanceTextChange);
            this.btnEntp.Click += new System.EventHandler(action.BtnEntpUnPay);
            // The company column repeats the bank column's wiring above, using its own set of
            // handlers.
            this.compBalance.Change += new System.EventHandler(action.IniCompBalanceTextChange);
            this.compBalance.LostFocus += new System.EventHandler(action.DoCompLstFocus);
            this.compNotRecTotal.TextChanged += new System.EventHandler(action.CompBalanceTextChange);
            this.compNotPayTotal.TextChanged += new System.EventHandler(action.CompBalanceTextChange);
            this.btnBank.Click += new System.EventHandler(action.BtnBankUnPay);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnSave.Click += new System.EventHandler(action.BtnSaveClick);
        }

        /// <summary>
        /// Empty; all setup happens in InitializeAction.
        /// </summary>
        public SavingSetForm()
        {
        }
    }
}
