/*
 * Looks up four image buttons by id and routes each Click to the same DoClick handler on the
 * form's Action, cast to SystemManageAction. DoClick gets the clicked control as sender, so it is
 * the only way to tell the four apart.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.SystemInfo.SubPage
{
    using Galbenia.Windows.Controls;
    
    
    public class SystemManageForm : Galbenia.Windows.Controls.Form
    {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            Galbenia.Windows.Controls.ImageButton imageButton1 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton1");
            Galbenia.Windows.Controls.ImageButton imageButton2 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton2");
            Galbenia.Windows.Controls.ImageButton imageButton3 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton3");
            Galbenia.Windows.Controls.ImageButton imageButton4 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton4");
            // The cast throws InvalidCastException unless Action is a SystemManageAction.
            SystemManageAction action = ((SystemManageAction)(this.Action));
            imageButton1.Click += new System.EventHandler(action.DoClick);
            imageButton2.Click += new System.EventHandler(action.DoClick);
            imageButton3.Click += new System.EventHandler(action.DoClick);
            imageButton4.Click += new System.EventHandler(action.DoClick);
        }
    }
}
#pragma warning restore 1591
