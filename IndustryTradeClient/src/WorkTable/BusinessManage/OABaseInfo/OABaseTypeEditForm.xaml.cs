/*
 * Binds a small edit form with one text field, an OK button and a cancel button. Only OK is wired,
 * to the OABaseTypeEditAction's btnOKClick.
 */
#pragma warning disable 1591



using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo
{ 
	public partial class OABaseTypeEditForm : Galbenia.Windows.Controls.Form
	{
		#region 控件
#pragma warning disable 169
		internal Galbenia.Windows.Controls.TextEdit edtFullName;
		internal Galbenia.Windows.Controls.Button btnOK;
		/// <summary>
		/// btnCancel is a CancelButton and gets no Click handler here.
		/// </summary>
		internal Galbenia.Windows.Controls.CancelButton btnCancel;
#pragma warning restore 169
		#endregion

		protected override void InitializeAction()
		{
			this.edtFullName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtFullName");
			this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
			this.btnCancel = this.GetControl<Galbenia.Windows.Controls.CancelButton>("btnCancel");
			// The explicit cast throws an InvalidCastException if Action is some other type,
			// before OK is wired.
			OABaseTypeEditAction action = (OABaseTypeEditAction)this.Action;
			this.btnOK.Click += new System.EventHandler(action.btnOKClick);
		}
	}
}
