/*
 * Wires a list form to its IniAssistantListAction. InitializeAction first looks up each named
 * control from the form's layout and stores it in an internal field. It then casts the form's
 * Action to IniAssistantListAction and subscribes that action's handlers to the grid's row
 * double-click and to the help, add, modify and delete buttons. The lookups must come first,
 * because the subscriptions read the fields they fill.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.FAManage.BusinessManage
{
	public class IniAssistantListForm : Galbenia.Windows.Controls.Form
	{
		/// <summary>
		/// These are internal fields, so other types in the same assembly can reach the controls
		/// once InitializeAction has filled them. Until then they are null.
		/// </summary>
		internal Galbenia.Windows.Controls.Label fullname;
		internal Galbenia.Windows.Controls.Label lblForegin;
		internal CMXWGrid grid;
		internal Galbenia.Windows.Controls.Button btnHelp;
		internal Galbenia.Windows.Controls.XWPrintButton btnPrint;
		internal CMReportAction printAction;
		internal Galbenia.Windows.Controls.Button btnAdd;
		internal Galbenia.Windows.Controls.Button btnModify;
		internal Galbenia.Windows.Controls.Button btnDelete;

		protected override void InitializeAction()
		{
            fullname = base.GetControl<Galbenia.Windows.Controls.Label>("fullname");
            lblForegin = base.GetControl<Galbenia.Windows.Controls.Label>("lblForegin");
            grid = base.GetControl<CMXWGrid>("grid");
            btnHelp = base.GetControl<Galbenia.Windows.Controls.Button>("btnHelp");
            btnPrint = base.GetControl<Galbenia.Windows.Controls.XWPrintButton>("btnPrint");
            printAction = base.GetControl<CMReportAction>("printAction");
            btnAdd = base.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            btnModify = base.GetControl<Galbenia.Windows.Controls.Button>("btnModify");
            btnDelete = base.GetControl<Galbenia.Windows.Controls.Button>("btnDelete");

            // The explicit cast throws InvalidCastException if the form is paired with any other
            // action type, and it throws before any handler is attached.
            IniAssistantListAction action = (IniAssistantListAction)base.Action;
            grid.RowDoubleClick += action.DoRowDblClick;
            btnHelp.Click += action.HClick;
            btnAdd.Click += action.OnBtnAddClick;
            btnModify.Click += action.OnBtnModifyClick;
            btnDelete.Click += action.OnBtnDeleteClick;
		}
	}
}
