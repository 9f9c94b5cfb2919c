/*
 * Wires a selection dialog to SelectGroupAction. InitializeAction looks up the hidden field
 * selectValue and the grid by name into fields, then attaches OnOkClick and OnCelClick to two
 * buttons held only in locals.
 */
namespace IndustryTradeClient.PlugIn {
    
    
    public class SelectGroupForm : Galbenia.Windows.Controls.Form {

        internal Galbenia.Windows.Controls.HiddenField selectValue;
        internal Galbenia.Windows.Controls.XWGrid grid;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.selectValue = ((Galbenia.Windows.Controls.HiddenField)(this.GetControl("selectValue")));
            this.grid = ((Galbenia.Windows.Controls.XWGrid)(this.GetControl("grid")));
            // The two buttons are not kept in fields, so once this method returns no other code
            // can reach them through the form. Their only tie to the action is the Click handlers
            // attached below.
            global::Galbenia.Windows.Controls.Button __button1 = ((global::Galbenia.Windows.Controls.Button)(this.GetControl("__button1")));
            global::Galbenia.Windows.Controls.Button __button2 = ((global::Galbenia.Windows.Controls.Button)(this.GetControl("__button2")));
            global::IndustryTradeClient.PlugIn.SelectGroupAction action = ((global::IndustryTradeClient.PlugIn.SelectGroupAction)(this.Action));
            __button1.Click += new System.EventHandler(action.OnOkClick);
            __button2.Click += new System.EventHandler(action.OnCelClick);
        }
    }
}
