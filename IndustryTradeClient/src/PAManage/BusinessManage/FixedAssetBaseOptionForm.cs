/*
 * Wires the named controls of a form to fields and locals and routes their events to the form's
 * Action, cast to FixedAssetBaseOptionAction. InitializeAction first fetches each control with
 * GetControl by its string id, then subscribes handlers, so every id must resolve to a control of
 * the requested type. Handlers are shared: one update handler serves the grid and two buttons,
 * while add and close each serve two buttons.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.PAManage.BusinessManage
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class FixedAssetBaseOptionForm : Galbenia.Windows.Controls.Form
    {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal Galbenia.Windows.Controls.HiddenField result;
        
        internal Galbenia.Windows.Controls.XWGrid grid;
        
        internal Galbenia.Windows.Controls.XWPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Galbenia.Windows.Controls.HPanel HP1;
        
        internal Galbenia.Windows.Controls.Button btnAdd;
        
        internal Galbenia.Windows.Controls.HPanel HP2;
        
        /// <summary>
        /// The attribute lets the debugger step over this wiring code.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.result = this.GetControl<Galbenia.Windows.Controls.HiddenField>("result");
            this.grid = this.GetControl<Galbenia.Windows.Controls.XWGrid>("grid");
            this.btnPrint = this.GetControl<Galbenia.Windows.Controls.XWPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.HP1 = this.GetControl<Galbenia.Windows.Controls.HPanel>("HP1");
            // These buttons stay local because they are used only to attach handlers below; only
            // HP1, HP2 and btnAdd are kept as fields.
            Galbenia.Windows.Controls.Button button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            Galbenia.Windows.Controls.Button button2 = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");
            Galbenia.Windows.Controls.Button button3 = this.GetControl<Galbenia.Windows.Controls.Button>("__button3");
            Galbenia.Windows.Controls.Button button4 = this.GetControl<Galbenia.Windows.Controls.Button>("__button4");
            this.HP2 = this.GetControl<Galbenia.Windows.Controls.HPanel>("HP2");
            Galbenia.Windows.Controls.Button button5 = this.GetControl<Galbenia.Windows.Controls.Button>("__button5");
            this.btnAdd = this.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            Galbenia.Windows.Controls.Button button6 = this.GetControl<Galbenia.Windows.Controls.Button>("__button6");
            // The cast throws InvalidCastException if the form's Action is a different type, so
            // every handler below depends on that pairing.
            FixedAssetBaseOptionAction action = ((FixedAssetBaseOptionAction)(this.Action));
            // Double-clicking a grid row runs the same handler as the update buttons.
            this.grid.RowDoubleClick += new System.EventHandler(action.btnUpdate);
            button1.Click += new System.EventHandler(action.btnAdd);
            button2.Click += new System.EventHandler(action.btnUpdate);
            button3.Click += new System.EventHandler(action.btnDelete);
            button4.Click += new System.EventHandler(action.btnClose);
            // button5 gives the same update path as button2 and the grid double-click.
            button5.Click += new System.EventHandler(action.btnUpdate);
            // btnAdd and button1 both run action.btnAdd, and button6 joins button4 on btnClose.
            this.btnAdd.Click += new System.EventHandler(action.btnAdd);
            button6.Click += new System.EventHandler(action.btnClose);
        }
    }
}
#pragma warning restore 1591
