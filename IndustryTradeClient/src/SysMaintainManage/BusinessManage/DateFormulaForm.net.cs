/*
 * Wires a formula-entry dialog: a label, two named buttons and a memo editor are fetched into
 * fields, while six more buttons are fetched only into local variables. After the action is cast
 * to DateFormulaAction, four buttons feed one DoMakeFormula handler and the remaining four map to
 * voucher-type selection, save and close. The buttons held in locals cannot be reached through
 * fields once InitializeAction returns.
 */
namespace IndustryTradeClient.SysMaintainManage.BusinessManage {
    
    
    /// <summary>
    /// <para>日期公式输入窗口</para>
    /// </summary>
    public class DateFormulaForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.Label label1;
        
        internal Galbenia.Windows.Controls.Button btVar1;
        
        internal Galbenia.Windows.Controls.Button btVar2;
        
        internal Galbenia.Windows.Controls.MemoEdit eFormula;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.label1 = base.GetControl<Galbenia.Windows.Controls.Label>("label1");
            this.btVar1 = base.GetControl<Galbenia.Windows.Controls.Button>("btVar1");
            this.btVar2 = base.GetControl<Galbenia.Windows.Controls.Button>("btVar2");
            // These controls are looked up by names with a double-underscore prefix; their names
            // must match exactly, since the locals are the only references this method keeps.
            Galbenia.Windows.Controls.Button button1 = base.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            Galbenia.Windows.Controls.Button button2 = base.GetControl<Galbenia.Windows.Controls.Button>("__button2");
            this.eFormula = base.GetControl<Galbenia.Windows.Controls.MemoEdit>("eFormula");
            Galbenia.Windows.Controls.Button button3 = base.GetControl<Galbenia.Windows.Controls.Button>("__button3");
            Galbenia.Windows.Controls.Button button4 = base.GetControl<Galbenia.Windows.Controls.Button>("__button4");
            Galbenia.Windows.Controls.Button button5 = base.GetControl<Galbenia.Windows.Controls.Button>("__button5");
            Galbenia.Windows.Controls.Button button6 = base.GetControl<Galbenia.Windows.Controls.Button>("__button6");
            SysMaintainManage.BusinessManage.DateFormulaAction action = ((SysMaintainManage.BusinessManage.DateFormulaAction)(this.Action));
            // btVar1, btVar2, __button1 and __button2 all share DoMakeFormula, so any per-button
            // behaviour in that handler depends on its sender argument.
            this.btVar1.Click += new System.EventHandler(action.DoMakeFormula);
            this.btVar2.Click += new System.EventHandler(action.DoMakeFormula);
            button1.Click += new System.EventHandler(action.DoMakeFormula);
            button2.Click += new System.EventHandler(action.DoMakeFormula);
            // The last four buttons each get a distinct handler: other voucher types, all voucher
            // types, save and close.
            button3.Click += new System.EventHandler(action.DoOtherVchtypeClick);
            button4.Click += new System.EventHandler(action.DoAllVchtypeClick);
            button5.Click += new System.EventHandler(action.DoSaveClick);
            button6.Click += new System.EventHandler(action.DoCloseClick);
        }
    }
}
