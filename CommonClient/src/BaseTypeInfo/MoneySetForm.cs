/*
 * Dialog form that fetches its name, symbol and txtWucha edits, a save button and a hidden field
 * by name, then routes the save and close clicks to its MoneySetAction.
 */
using Galbenia.Windows.Controls;
namespace CommonClient.BaseTypeInfo
{
	public class MoneySetForm : Form
	{
		#region 已生成代码
		internal TextEdit txtMoneyName;
		internal TextEdit txtSymbol;
		internal NumberEdit txtWucha;
		internal Button btnSave;
		internal HiddenField hdforeignid;
		protected override void InitializeAction()
		{
			this.txtMoneyName = this.GetControl<TextEdit>("txtMoneyName");
			this.txtSymbol = this.GetControl<TextEdit>("txtSymbol");
			this.txtWucha = this.GetControl<NumberEdit>("txtWucha");
			this.btnSave = this.GetControl<Button>("btnSave");
			Button __button1 = this.GetControl<Button>("__button1");
			this.hdforeignid = this.GetControl<HiddenField>("hdforeignid");
			// The cast throws InvalidCastException if Action is any other type, so this form only
			// works with a MoneySetAction.
			MoneySetAction action = (MoneySetAction)this.Action;
			this.btnSave.Click += new System.EventHandler(action.DoSaveClick);
			// __button1 stays a local because hooking its Click to DoCloseClick is all this method
			// needs it for.
			__button1.Click += new System.EventHandler(action.DoCloseClick);
		}
		#endregion
	}
}
