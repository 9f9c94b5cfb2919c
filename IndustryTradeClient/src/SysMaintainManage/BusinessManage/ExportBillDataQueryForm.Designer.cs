using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class ExportBillDataQueryForm : Form
    {
        internal HiddenField retRecords;
        internal DateEdit beginDate;
        internal DateEdit endDate;
        internal DropDownEdit lblVchType;
        internal XWSelectorEdit btnBtype;
        internal XWSelectorEdit btnEtype;
        internal XWSelectorEdit btnDtype;
        internal XWSelectorEdit btnKtype;
        

        protected override void InitializeAction()
        {

            retRecords = GetControl<HiddenField>("retRecords");
            beginDate = GetControl<DateEdit>("beginDate");
            endDate = GetControl<DateEdit>("endDate");
            lblVchType = GetControl<DropDownEdit>("lblVchType");
            btnBtype = GetControl<XWSelectorEdit>("btnBtype");
            btnEtype = GetControl<XWSelectorEdit>("btnEtype");
            btnDtype = GetControl<XWSelectorEdit>("btnDtype");
            btnKtype = GetControl<XWSelectorEdit>("btnKtype");
            Button buttonSure = GetControl<Button>("__button1");
            Button buttonClose = GetControl<Button>("__button2");
		
            ExportBillDataQueryAction action = (ExportBillDataQueryAction)Action;
            beginDate.Change += new System.EventHandler(action.BeginDateChange);
            endDate.Change += new System.EventHandler(action.EndDateChange);
            btnBtype.SelectorSelected += new System.EventHandler<SelectorSelectedEventArgs>(action.DoDataChange);
            btnEtype.SelectorSelected += new System.EventHandler<SelectorSelectedEventArgs>(action.DoDataChange);
            btnDtype.SelectorSelected += new System.EventHandler<SelectorSelectedEventArgs>(action.DoDataChange);
            btnKtype.SelectorSelected += new System.EventHandler<SelectorSelectedEventArgs>(action.DoDataChange);
            buttonSure.Click += new System.EventHandler(action.DoSureClick);
            buttonClose.Click += new System.EventHandler(action.DoCloseClick);
        }
    }
}
