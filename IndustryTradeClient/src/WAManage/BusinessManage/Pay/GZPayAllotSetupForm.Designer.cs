using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using System.ComponentModel;

namespace IndustryTradeClient.WAManage.BusinessManage.Pay
{
	public class GZPayAllotSetupForm : Form
	{
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnSave;
		internal CMToolButton btnHelp;
		internal RadioButtonList rblAllotType;
		internal CheckBox cbHideDemission;
		internal CMXWGrid gridHand;
		internal CMXWGrid gridEtype;
		protected override void InitializeAction()
		{
			btnPrint = GetControl<CMToolPrintButton>("btnPrint");
			printAction = GetControl<CMReportAction>("printAction");
			btnSave = GetControl<CMToolButton>("btnSave");
			btnHelp = GetControl<CMToolButton>("btnHelp");
			CMToolButton btnClose  = GetControl<CMToolButton>("__cMToolButton1");
			rblAllotType = GetControl<RadioButtonList>("rblAllotType");
			cbHideDemission = GetControl<CheckBox>("cbHideDemission");
			gridHand = GetControl<CMXWGrid>("gridHand");
			gridEtype = GetControl<CMXWGrid>("gridEtype");

			GZPayAllotSetupAction action = (GZPayAllotSetupAction)base.Action;
			this.Closing += new System.EventHandler<CancelEventArgs>(action.OnClosing);
			btnSave.Click += new System.EventHandler(action.btnSaveClick);
			btnHelp.Click += new System.EventHandler(action.btnHelp_Click);
			btnClose.Click += new System.EventHandler(action.btnCloseClick);
			rblAllotType.Change += new System.EventHandler(action.DoAllotTypeChange);
			cbHideDemission.Click += new System.EventHandler(action.DoHideDemissionClick);
			gridHand.RowDoubleClick += new System.EventHandler(action.gridHand_RowDoubleClick);
			gridEtype.RowDoubleClick += new System.EventHandler(action.gridEtype_RowDoubleClick);
		}
	}
}
