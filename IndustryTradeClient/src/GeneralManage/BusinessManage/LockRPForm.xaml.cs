/*
 * Fetches a save button and a CloseButton, then routes save clicks to LockRPAction.BtnlockClick;
 * the cancel button gets no handler here and is only stored.
 */
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
	/// <summary>
	/// 锁定重算界面
	/// </summary>
    public class LockRPForm : Form
    {
		internal Button btnSave;
		internal CloseButton btnCancel;
		protected override void InitializeAction()
		{
			this.btnSave = base.GetControl<Button>("btnSave");
			this.btnCancel = base.GetControl<CloseButton>("btnCancel");
			LockRPAction lockRPAction = (LockRPAction)base.Action;
			this.btnSave.Click += new System.EventHandler(lockRPAction.BtnlockClick);
		}
    }
}
