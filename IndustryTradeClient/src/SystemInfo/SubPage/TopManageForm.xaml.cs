/*
 * Stores the mainPanel block in a field and casts base.Action to TopManageAction, which throws on
 * any other action type; no handler is attached.
 */
using Galbenia.Windows.Controls;
using System.Windows.Controls;

namespace IndustryTradeClient.SystemInfo.SubPage
{
    public class TopManageForm : Form
    {
		internal HBlock mainPanel;
		protected override void InitializeAction()
		{
			this.mainPanel = base.GetControl<HBlock>("mainPanel");
			TopManageAction topManageAction = (TopManageAction)base.Action;
		}
    }
}
