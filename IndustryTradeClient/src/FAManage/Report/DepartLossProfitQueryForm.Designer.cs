using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;

namespace IndustryTradeClient.FAManage.Report {
    public class DepartLossProfitQueryForm : Form {
        internal DropDownEdit cmbBeginPeriod;
        internal DropDownEdit cmbEndPeriod;
        internal TreeView BaseInfoTree;
        internal CheckBox chContainNotAccount;
        internal CheckBox chkHideZero;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction() {
            this.cmbBeginPeriod = this.GetControl<DropDownEdit>("cmbBeginPeriod");
            this.cmbEndPeriod = this.GetControl<DropDownEdit>("cmbEndPeriod");
            this.BaseInfoTree = this.GetControl<TreeView>("BaseInfoTree");
            this.chContainNotAccount = this.GetControl<CheckBox>("chContainNotAccount");
            this.chkHideZero = this.GetControl<CheckBox>("chkHideZero");
            Button button1 = this.GetControl<Button>("__button1");
            var action = ((DepartLossProfitQueryAction)(this.Action));
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            button1.Click += new System.EventHandler(action.okClick);
        }
    }
}
