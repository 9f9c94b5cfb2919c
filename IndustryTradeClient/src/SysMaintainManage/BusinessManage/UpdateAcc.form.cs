/*
 * Binds a file-selection dialog. After looking up its controls by name, it casts the form's Action
 * to UpdateAccAction and attaches three clicks: one opens a file dialog, one confirms and one
 * cancels.
 */
using Galbenia.Windows.Controls;
using CMControls = Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.SysMaintainManage.BusinessManage {
    public class UpdateAccForm : Galbenia.Windows.Controls.Form {
        internal Galbenia.Windows.Controls.HiddenField commandText;
        
        internal CMControls.CMTitleLable title;
        
        /// <summary>
        /// Typed as HPanel despite its name, as is label3, so GetControl looks for panels under
        /// these names.
        /// </summary>
        internal HPanel label2;
        
        internal VSpacer space1;
        
        internal HPanel label3;
        
        internal TextEdit fileName;
        
        internal Button DoFileDailog;
        
        internal Button btnOK;
        
        internal CloseButton btnCancel1;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.commandText = this.GetControl<Galbenia.Windows.Controls.HiddenField>("commandText");
            this.title = this.GetControl<CMControls.CMTitleLable>("title");
            this.label2 = this.GetControl<HPanel>("label2");
            this.space1 = this.GetControl<VSpacer>("space1");
            this.label3 = this.GetControl<HPanel>("label3");
            this.fileName = this.GetControl<TextEdit>("fileName");
            this.DoFileDailog = this.GetControl<Button>("DoFileDailog");
            this.btnOK = this.GetControl<Button>("btnOK");
            // Retrieved as CloseButton rather than the plain Button used for btnOK.
            this.btnCancel1 = this.GetControl<CloseButton>("btnCancel1");
            UpdateAccAction action = ((UpdateAccAction)(this.Action));
            // Only these three controls get handlers. commandText, title, the panels, the spacer
            // and fileName are looked up solely so action code can use them through the fields.
            this.DoFileDailog.Click += new System.EventHandler(action.DoFileOpen);
            this.btnOK.Click += new System.EventHandler(action.BtnOkClick);
            this.btnCancel1.Click += new System.EventHandler(action.BtnCancelClick);
        }
    }
}
