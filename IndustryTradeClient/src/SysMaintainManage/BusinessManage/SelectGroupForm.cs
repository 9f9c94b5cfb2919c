/*
 * Wires a group-picker dialog: the hidden selectValue field and the grid are stored for
 * SelectGroupAction, and the OK and cancel buttons, found by their generated names, call OnOkClick
 * and OnCelClick.
 */
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class SelectGroupForm : Form
    {
        /// <summary>
        /// The hidden field has no handler here, so the action can read or set it only through this
        /// internal field.
        /// </summary>
        internal HiddenField selectValue;
        internal XWGrid grid;
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.selectValue = this.GetControl<HiddenField>("selectValue");
            this.grid = this.GetControl<XWGrid>("grid");
            Galbenia.Windows.Controls.Button okButton = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            Galbenia.Windows.Controls.Button cancelButton = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");
            SelectGroupAction action = ((SelectGroupAction)(this.Action));
            okButton.Click += new System.EventHandler(action.OnOkClick);
            cancelButton.Click += new System.EventHandler(action.OnCelClick);
        }
    }
}
