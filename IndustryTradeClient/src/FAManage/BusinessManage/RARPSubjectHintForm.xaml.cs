/*
 * Fetches a hint label and a not-show check box, then hands OK clicks to
 * RARPSubjectHintAction.DoOK_Click; this method never reads the check box state and only exposes
 * it through its field.
 */
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class RARPSubjectHintForm : Form
    {
		internal Label lblHint;
		internal CheckBox chkNotShow;
		protected override void InitializeAction()
		{
			this.lblHint = base.GetControl<Label>("lblHint");
			this.chkNotShow = base.GetControl<CheckBox>("chkNotShow");
			OkButton okButton = base.GetControl<OkButton>("__okButton1");
			RARPSubjectHintAction rARPSubjectHintAction = (RARPSubjectHintAction)base.Action;
			okButton.Click += new System.EventHandler(rARPSubjectHintAction.DoOK_Click);
		}
    }
}
