using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.WorkTable.BusinessManage
{
    public class MessageControlForm : Form
    {
        internal HiddenField queryParams;
        internal Button btnQuery;
        internal Galbenia.Windows.Controls.ListBox operatorList;
        internal Button btnMsgQuery;
        internal Button btnGetOnline;
        internal Button btnMultiMsg;
        internal Button btnContact;
        internal CMXWGrid grid;
        internal Button showAllSysMsg;
        internal Button clearAllSysMsg;
        internal Button showAllUserMsg;
        internal Button sendMsg;
        protected override void InitializeAction()
        {
            queryParams = GetControl<HiddenField>("queryParams");
            btnQuery = GetControl<Button>("btnQuery");
            operatorList = GetControl<Galbenia.Windows.Controls.ListBox>("operatorList");
            btnMsgQuery = GetControl<Button>("btnMsgQuery");
            btnGetOnline = GetControl<Button>("btnGetOnline");
            btnMultiMsg = GetControl<Button>("btnMultiMsg");
            btnContact = GetControl<Button>("btnContact");
            grid = GetControl<CMXWGrid>("grid");
            showAllSysMsg = GetControl<Button>("showAllSysMsg");
            clearAllSysMsg = GetControl<Button>("clearAllSysMsg");
            showAllUserMsg = GetControl<Button>("showAllUserMsg");
            sendMsg = GetControl<Button>("sendMsg");
            MessageControlAction action = (MessageControlAction)Action;
            btnQuery.Click += new System.EventHandler(action.BtnQueryClick);
            operatorList.DoubleClick += new System.EventHandler(action.ListDblClick);
            btnMsgQuery.Click += new System.EventHandler(action.BtnMsgQueryClick);
            btnGetOnline.Click += new System.EventHandler(action.BtnGetOnlineClick);
            btnMultiMsg.Click += new System.EventHandler(action.BtnMultiMsgClick);
            btnContact.Click += new System.EventHandler(action.BtnContactClick);
            grid.RowDoubleClick += new System.EventHandler(action.RowDblClick);
            showAllSysMsg.Click += new System.EventHandler(action.BtnShowAllSysMsg);
            clearAllSysMsg.Click += new System.EventHandler(action.BtnClearAllSysMsg);
            showAllUserMsg.Click += new System.EventHandler(action.BtnShowAllUserMsg);
            sendMsg.Click += new System.EventHandler(action.BtnSendMsg);
        }
    }
}
