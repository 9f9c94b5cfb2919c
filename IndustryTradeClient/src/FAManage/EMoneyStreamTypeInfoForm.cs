/*
 * Wires the dialog for one entry of the money stream type list to its EMoneyStreamTypeInfoAction.
 * InitializeAction looks up the code, name and direction editors and the OK and Cancel buttons by
 * name, then attaches only two handlers, one for Loaded and one for OK. CS1591 warnings are
 * suppressed for the file.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.FAManage
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls;
    using System.Windows;
    using System.Windows.Controls;
    using IndustryTradeClient.FAManage.Report;

    public class EMoneyStreamTypeInfoForm : Form
    {
        internal Galbenia.Windows.Controls.TextEdit edtUserCode;
        internal Galbenia.Windows.Controls.TextEdit edtName;
        internal Galbenia.Windows.Controls.DropDownEdit edtDirectionName;
        internal Galbenia.Windows.Controls.Button btnOK;
        /// <summary>
        /// btnCancel is of type CancelButton and gets no handler in this file; the three editors
        /// also have no subscriptions here.
        /// </summary>
        internal Galbenia.Windows.Controls.CancelButton btnCancel;
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.edtUserCode = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtUserCode");
            this.edtName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtName");
            this.edtDirectionName = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("edtDirectionName");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.CancelButton>("btnCancel");
            // A single cast of this.Action; if Action is of another type it throws
            // InvalidCastException before either handler is attached.
            EMoneyStreamTypeInfoAction action = ((EMoneyStreamTypeInfoAction)(this.Action));
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            this.btnOK.Click += new System.EventHandler(action.DoOkClick);

        }
    }
}

#pragma warning restore 1591
