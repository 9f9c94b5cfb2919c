/*
 * Looks up two checkboxes and a text editor. Each checkbox's Change event goes to its own
 * PostilAction handler, and the OK button's click goes to DoOk.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.TaskBill
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls;
    using ClientCommonLibrary;

    public class PostilForm : Form
    {
        internal Galbenia.Windows.Controls.CheckBox check1;
        internal Galbenia.Windows.Controls.CheckBox check2;
        internal TextEdit Comment;

        public PostilForm()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            check1 = GetControl<Galbenia.Windows.Controls.CheckBox>("check1");
            check2 = GetControl<Galbenia.Windows.Controls.CheckBox>("check2");
            Comment = GetControl<TextEdit>("Comment");
            // The OK button is held only in a local variable, found under the name "__button1", so
            // the form exposes no field for it. That name must match the layout.
            Galbenia.Windows.Controls.Button okButton = GetControl<Galbenia.Windows.Controls.Button>("__button1");

            PostilAction action = (PostilAction)this.Action;
            check1.Change += action.Docheck1;
            check2.Change += action.Docheck2;
            okButton.Click += action.DoOk;
        }
    }
}
