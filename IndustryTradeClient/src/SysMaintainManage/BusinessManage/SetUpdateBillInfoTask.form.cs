/*
 * Binds a scheduling dialog. It fetches a database-name label, a spin editor, a time editor and
 * two buttons by name. One button's click goes to the action's Ok handler and the other's to No.
 */
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.SysMaintainManage.BusinessManage {
    public class SetUpdateBillInfoTaskForm : Galbenia.Windows.Controls.Form {
        internal Galbenia.Windows.Controls.Label DBName;
        
        internal Galbenia.Windows.Controls.SpinEdit JG;
        
        internal Galbenia.Windows.Controls.TimeEdit SJ;
        
        internal Galbenia.Windows.Controls.Button CloseAuto;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.DBName = this.GetControl<Galbenia.Windows.Controls.Label>("DBName");
            this.JG = this.GetControl<Galbenia.Windows.Controls.SpinEdit>("JG");
            this.SJ = this.GetControl<Galbenia.Windows.Controls.TimeEdit>("SJ");
            // This button is held only in a local, so it has no field. Its one role here is the Ok
            // click attached below.
            Galbenia.Windows.Controls.Button button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            this.CloseAuto = this.GetControl<Galbenia.Windows.Controls.Button>("CloseAuto");
            SetUpdateBillInfoTaskAction action = ((SetUpdateBillInfoTaskAction)(this.Action));
            button1.Click += new System.EventHandler(action.Ok);
            this.CloseAuto.Click += new System.EventHandler(action.No);
        }
    }
}
