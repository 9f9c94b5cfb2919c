#pragma warning disable 1591
namespace CommonClient.Dog
{
	#region Using Directives

	

	#endregion
	public class UpValidMessageForm : Galbenia.Windows.Controls.Form
	{

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void InitializeAction()
		{
			Galbenia.Windows.Controls.Label label1 = GetControl<Galbenia.Windows.Controls.Label>("__label1");
			Galbenia.Windows.Controls.Button button1 = GetControl<Galbenia.Windows.Controls.Button>("__button1");
			Galbenia.Windows.Controls.Button button2 = GetControl<Galbenia.Windows.Controls.Button>("__button2");
			UpValidMessageAction action = (UpValidMessageAction)Action;
			label1.Click += new System.EventHandler(action.DoNotNetClick);
			button1.Click += new System.EventHandler(action.DoOkClick);
			button2.Click += new System.EventHandler(action.DoCloseClick);
		}
	}
}
#pragma warning restore 1591
