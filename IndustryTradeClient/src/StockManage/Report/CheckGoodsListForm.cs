/*
 * Connects a check-goods list report's controls to its CheckGoodsListAction. InitializeAction
 * reads each named control into a field and casts the form's Action. It then routes the toolbar
 * buttons, the grid tools' filter, locate and refresh events, and grid row double-clicks to that
 * action's handlers.
 */
using System;
using System.Windows;
using System.Diagnostics;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.StockManage.Report
{
	public class CheckGoodsListForm : Form
	{
		internal HiddenField queryParams;

		internal CMToolPrintButton btnPrint;

		internal CMReportAction printAction;

		internal CMToolButton btnQueryCond;

		internal CMToolButton btnRefresh;

		internal CMToolButton btnAdd;

		internal CMToolButton btnUpdate;

		internal CMToolButton btnDelete;

		internal CMToolButton btnDraft;

		internal CMToolButton btnHelp;

		internal CMToolButton btnClose;

		internal Label lblCondition;

		internal CMGridOperationTools GridOperation;

		internal CMXWGrid grid;

		/// <summary>
		/// Overrides the base setup hook, and the debugger steps over it. The lookups come first
		/// because subscribing through a field that is still null would throw
		/// NullReferenceException.
		/// </summary>
		[DebuggerNonUserCode]
		protected override void InitializeAction()
		{
			// Each name string equals its field's name; keep the two in step when renaming.
			queryParams = base.GetControl<HiddenField>("queryParams");
			btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
			printAction = base.GetControl<CMReportAction>("printAction");
			btnQueryCond = base.GetControl<CMToolButton>("btnQueryCond");
			btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
			btnAdd = base.GetControl<CMToolButton>("btnAdd");
			btnUpdate = base.GetControl<CMToolButton>("btnUpdate");
			btnDelete = base.GetControl<CMToolButton>("btnDelete");
			btnDraft = base.GetControl<CMToolButton>("btnDraft");
			btnHelp = base.GetControl<CMToolButton>("btnHelp");
			btnClose = base.GetControl<CMToolButton>("btnClose");
			lblCondition = base.GetControl<Label>("lblCondition");
			GridOperation = base.GetControl<CMGridOperationTools>("GridOperation");
			grid = base.GetControl<CMXWGrid>("grid");
			// The cast throws InvalidCastException unless Action is a CheckGoodsListAction.
			CheckGoodsListAction checkGoodsListAction = (CheckGoodsListAction)base.Action;
			btnQueryCond.Click += checkGoodsListAction.BtnQueryConditonClick;
			// The toolbar refresh button and the grid tools' refresh are separate events with
			// separate handlers, BtnRefreshData and DoGridRefresh.
			btnRefresh.Click += checkGoodsListAction.BtnRefreshData;
			btnAdd.Click += checkGoodsListAction.BtnAddClick;
			btnUpdate.Click += checkGoodsListAction.BtnUpdateClick;
			btnDelete.Click += checkGoodsListAction.BtnDeleteClick;
			btnDraft.Click += checkGoodsListAction.BtnDraftClick;
			// The help button is wired to the handler named HClick.
			btnHelp.Click += checkGoodsListAction.HClick;
			btnClose.Click += checkGoodsListAction.BtnCloseClick;
			GridOperation.GridFilterClick += checkGoodsListAction.DoFilterClick;
			GridOperation.GridLocateClick += checkGoodsListAction.DoLocateClick;
			GridOperation.GridRefreshClick += checkGoodsListAction.DoGridRefresh;
			// Double-clicking a grid row goes to OnRowDoubleClick.
			grid.RowDoubleClick += checkGoodsListAction.OnRowDoubleClick;
		}
	}
}
