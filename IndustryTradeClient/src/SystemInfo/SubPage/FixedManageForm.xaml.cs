/*
 * Fetches five image buttons that have only generated names and points each of them at the same
 * FixedManageAction.DoClick handler. No field keeps the buttons, so this class cannot reach them
 * after the method returns.
 */
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SystemInfo.SubPage
{
    public class FixedManageForm : Form
    {
		protected override void InitializeAction()
		{
			ImageButton imageButton = base.GetControl<ImageButton>("__imageButton1");
			ImageButton imageButton2 = base.GetControl<ImageButton>("__imageButton2");
			ImageButton imageButton3 = base.GetControl<ImageButton>("__imageButton3");
			ImageButton imageButton4 = base.GetControl<ImageButton>("__imageButton4");
			ImageButton imageButton5 = base.GetControl<ImageButton>("__imageButton5");
			FixedManageAction fixedManageAction = (FixedManageAction)base.Action;
			// DoClick receives the clicked button as sender, which is the only thing that differs
			// between the five subscriptions.
			imageButton.Click += new System.EventHandler(fixedManageAction.DoClick);
			imageButton2.Click += new System.EventHandler(fixedManageAction.DoClick);
			imageButton3.Click += new System.EventHandler(fixedManageAction.DoClick);
			imageButton4.Click += new System.EventHandler(fixedManageAction.DoClick);
			imageButton5.Click += new System.EventHandler(fixedManageAction.DoClick);
		}
    }
}
