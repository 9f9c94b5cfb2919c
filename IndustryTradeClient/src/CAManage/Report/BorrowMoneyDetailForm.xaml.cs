/*
 * Resolves the staff loan detail form's named controls into typed fields and subscribes their
 * events to methods of the form's Action, which must be a BorrowMoneyDetailAction. The form holds
 * nothing but control references, and every click, toggle and grid request is passed straight to
 * the action. InitializeAction must assign each field before it subscribes to that field's events,
 * because += on a field that is still null throws NullReferenceException. Some handlers serve more
 * than one event: both ShowPro transitions go to BtnShowPro, and the list-view button and a grid
 * row double-click both go to BtnViewBillClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.CAManage.Report
{
	/// <summary>
	/// Binds the staff loan detail form's controls to BorrowMoneyDetailAction.
	/// </summary>
	public class BorrowMoneyDetailForm : Galbenia.Windows.Controls.Form
	{   
        /// <summary>
        /// Control references, each null until InitializeAction stores the result of its GetControl
        /// call.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Galbenia.Windows.Controls.CheckBox ShowPro;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
	    
        /// <summary>
        /// Each subscription evaluates this.Action as BorrowMoneyDetailAction. If Action is some
        /// other type, the cast yields null, and building a delegate from a method of a null
        /// instance throws NullReferenceException. A mismatched action therefore fails here, at the
        /// first subscription, rather than at the first click.
        /// </summary>
        protected override void InitializeAction()
		{
            #region 添加事件
            queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnQueryCond = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            btnListView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnListView");
            btnDelete = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            ShowPro = base.GetControl<Galbenia.Windows.Controls.CheckBox>("ShowPro");
            lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            btnQueryCond.Click += new System.EventHandler((this.Action as BorrowMoneyDetailAction).BtnQueryConditonClick);
            btnRefresh.Click += new System.EventHandler((this.Action as BorrowMoneyDetailAction).BtnRefreshClick);
            // The same BtnViewBillClick is bound again to grid.RowDoubleClick below, so changing
            // it changes both the button and the double-click.
            btnListView.Click += new System.EventHandler((this.Action as BorrowMoneyDetailAction).BtnViewBillClick);
            btnDelete.Click += new System.EventHandler((this.Action as BorrowMoneyDetailAction).BtnDeleteChick);
            btnHelp.Click += new System.EventHandler((this.Action as BorrowMoneyDetailAction).HClick);
            // Checked and UnChecked share DoShowProClick, so the handler must read the checkbox's
            // current state to know which way it turned.
            ShowPro.Checked += new System.EventHandler((this.Action as BorrowMoneyDetailAction).BtnShowPro);
            // Dropping either of these two subscriptions would leave BtnShowPro running on only
            // one direction of the toggle.
            ShowPro.UnChecked += new System.EventHandler((this.Action as BorrowMoneyDetailAction).BtnShowPro);
            // The grid toolbar's refresh goes to DoGridRefresh, which is a different method from
            // BtnRefreshClick on the main toolbar.
            GridOperation.GridFilterClick += new System.EventHandler((this.Action as BorrowMoneyDetailAction).DoFilterClick);
            GridOperation.GridLocateClick += new System.EventHandler((this.Action as BorrowMoneyDetailAction).DoLocateClick);
            GridOperation.GridRefreshClick += new System.EventHandler((this.Action as BorrowMoneyDetailAction).DoGridRefresh);
            grid.SelectionChanged += new System.EventHandler((this.Action as BorrowMoneyDetailAction).OnGridSelectionChanged);
            grid.RowDoubleClick += new System.EventHandler((this.Action as BorrowMoneyDetailAction).BtnViewBillClick);
            // GetRowNo is typed as EventHandler<DataGridGetRowNoEventArgs>, so DoGetRowNo must
            // take those arguments rather than plain EventArgs.
            grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>((this.Action as BorrowMoneyDetailAction).DoGetRowNo);
            // QueryDataContext and SortChanged use delegate types of their own rather than
            // EventHandler.
            grid.QueryDataContext += new Galbenia.Windows.Controls.DataGrid.QueryDataContextEventHandler((this.Action as BorrowMoneyDetailAction).OnQueryDataContext);
            grid.SortChanged += new Galbenia.Windows.Controls.XWGrid.SortChangedEventHandler((this.Action as BorrowMoneyDetailAction).OnSortChanged);
            #endregion
		}
	}
}
