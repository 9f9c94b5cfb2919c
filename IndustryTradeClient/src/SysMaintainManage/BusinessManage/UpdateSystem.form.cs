/*
 * Looks up each named control of the update confirmation screen, stores it in a field, then wires
 * the OK and close buttons to the form's action. Every field starts out null, because none has an
 * initializer, and is only filled once InitializeAction runs.
 */
using Galbenia.Windows.Controls;
using CMControls = Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.SysMaintainManage.BusinessManage {
    /// <summary>
    /// Confirmation screen for a system database update; OK runs the update and the close button
    /// cancels it.
    /// </summary>
    public class UpdateSystemForm : Galbenia.Windows.Controls.Form {
        internal CMControls.CMTitleLable title;
        
        internal VPanel show1;
        
        internal HPanel label1;
        
        internal Label lblContents;
        
        internal HPanel label2;
        
        internal VSpacer space1;
        
        internal HPanel label3;
        
        internal VPanel show2;
        
        internal Button btnOK;
        
        internal CloseButton btnCancel1;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            // Each string is the name the control is looked up by, and the field it fills carries
            // the same name.
            this.title = this.GetControl<CMControls.CMTitleLable>("title");
            this.show1 = this.GetControl<VPanel>("show1");
            this.label1 = this.GetControl<HPanel>("label1");
            this.lblContents = this.GetControl<Label>("lblContents");
            this.label2 = this.GetControl<HPanel>("label2");
            this.space1 = this.GetControl<VSpacer>("space1");
            this.label3 = this.GetControl<HPanel>("label3");
            this.show2 = this.GetControl<VPanel>("show2");
            this.btnOK = this.GetControl<Button>("btnOK");
            this.btnCancel1 = this.GetControl<CloseButton>("btnCancel1");
            // The cast ties this form to UpdateSystemAction; any other action type makes the cast
            // throw.
            UpdateSystemAction action = ((UpdateSystemAction)(this.Action));
            // Both handlers belong to the cast action instance. Because they are added with +=,
            // running this method a second time would make each click call its handler twice.
            this.btnOK.Click += new System.EventHandler(action.BtnOkClick);
            this.btnCancel1.Click += new System.EventHandler(action.BtnCancelClick);
        }
    }
}
