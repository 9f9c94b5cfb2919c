using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class ShowExportErrorForm : Form
    {
        internal CMXWGrid grid;
        internal Label lblHint;
        internal Button btnSure;
        internal Button btnClose;


        protected override void InitializeAction()
        {
            grid = GetControl<CMXWGrid>("grid");
            lblHint = GetControl<Label>("lblHint");
            btnSure = GetControl<Button>("btnSure");
            btnClose = GetControl<Button>("btnClose");

            ShowExportErrorAction action = (ShowExportErrorAction)Action;
            btnSure.Click += new System.EventHandler(action.btnSureClick);
            btnClose.Click += new System.EventHandler(action.OnCloseClick);

            
        }
    }
}
