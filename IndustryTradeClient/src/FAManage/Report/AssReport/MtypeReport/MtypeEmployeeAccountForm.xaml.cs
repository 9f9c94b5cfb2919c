/*
 * Binds a report form's controls to its MtypeEmployeeAccountAction. InitializeAction first
 * resolves every named control into an internal field, then casts the form's Action and hooks the
 * query, refresh and account-detail clicks to it. Refresh can be reached two ways, from the
 * toolbar button and from the grid's refresh menu, and both run the same BtnRefreshClick handler.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeEmployeeAccountForm : Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// The print, help and close buttons, the title, the editors and the condition label only
        /// get their fields filled here. This method attaches no handler to them.
        /// </summary>
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton gbtnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton gbtnAccountDetail;
        internal CMToolButton gbtnHelp;
        internal CMToolButton gbtnClose;
        internal CMTitleLable lblTitle;
        internal Galbenia.Windows.Controls.DropDownEdit edtViewType;
        internal Galbenia.Windows.Controls.DropDownEdit edtQueryType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAtype;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal CMXWGrid mainGrid;

        protected override void InitializeAction()
        {
            btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<CMReportAction>("printAction");
            gbtnQuery = base.GetControl<CMToolButton>("gbtnQuery");
            btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
            gbtnAccountDetail = base.GetControl<CMToolButton>("gbtnAccountDetail");
            gbtnHelp = base.GetControl<CMToolButton>("gbtnHelp");
            gbtnClose = base.GetControl<CMToolButton>("gbtnClose");
            lblTitle = base.GetControl<CMTitleLable>("lblTitle");
            edtViewType = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("edtViewType");
            edtQueryType = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("edtQueryType");
            edtAtype = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtAtype");
            lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            mainGrid = base.GetControl<CMXWGrid>("mainGrid");

            // If Action is not a MtypeEmployeeAccountAction, this cast throws InvalidCastException
            // and no handler is attached.
            MtypeEmployeeAccountAction action = (MtypeEmployeeAccountAction)base.Action;
            gbtnQuery.Click += action.BtnQuery_Click;
            btnRefresh.Click += action.BtnRefreshClick;
            gbtnAccountDetail.Click += action.BtnAccountDetail_Click;
            // Because the grid's context-menu refresh and the toolbar refresh share one handler,
            // they behave the same, and a change to refresh behaviour only has to be made in
            // BtnRefreshClick.
            mainGrid.RefreshMenuClick += action.BtnRefreshClick;
        }
    }

}
