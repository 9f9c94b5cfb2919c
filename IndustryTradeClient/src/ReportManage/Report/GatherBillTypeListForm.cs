/*
 * Binds a report window's toolbar buttons, grid tool strip and grid to handlers on its
 * GatherBillTypeListAction. InitializeAction first looks up each control by its string name and
 * stores it in the matching field. It then casts the form's Action and attaches the action's
 * methods to form, button, tool strip and grid events. All behaviour therefore lives in the
 * action, while this class holds the control references and the wiring.
 */
using System;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

using IndustryTradeClient;
using ClientCommonLibrary;
using Galbenia.Windows.Controls.Primitives;

using System.Windows;

namespace IndustryTradeClient.ReportManage.Report
{
    public class GatherBillTypeListForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnPreLevel;
        internal CMToolButton btnListView;
        internal CMToolButton btnDetailView;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        #region 弹出代码
        /// <summary>
        /// The lookups must all run before any += below, because subscribing through a field that
        /// is still null throws a NullReferenceException.
        /// </summary>
        protected override void InitializeAction()
        {
            // Each lookup key is a literal string, so renaming a control in the layout needs the
            // same change to its string here.
            queryParams = GetControl<HiddenField>("queryParams");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnQueryCond = GetControl<CMToolButton>("btnQueryCond");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnPreLevel = GetControl<CMToolButton>("btnPreLevel");
            btnListView = GetControl<CMToolButton>("btnListView");
            btnDetailView = GetControl<CMToolButton>("btnDetailView");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            lblCondition = GetControl<Label>("lblCondition");
            GridOperation = GetControl<CMGridOperationTools>("GridOperation");
            grid = GetControl<CMXWGrid>("grid");

            // The explicit cast throws InvalidCastException if the form was given an action of any
            // other type, so the form and its action class must always be paired.
            GatherBillTypeListAction action = (GatherBillTypeListAction)Action;
            this.Loaded += action.FormLoad; //加载窗体方法
            this.Loading += action.OnLoading; //加载窗体方法

            btnQueryCond.Click += action.BtnQueryConditonClick;//点击查询方法  
            btnRefresh.Click += action.BtnRefreshData;//刷新方法

            btnPreLevel.Click += action.DoBtnPreLevelClick;//返回上层方法
            btnListView.Click += action.BtnListviewClick;//转到联查方法
            btnDetailView.Click += action.BtnDetailView;//转到查看方法
            btnHelp.Click += action.HClick;//帮助方法
            btnClose.Click += action.BtnCloseClick;//关闭方法

            // The filter, locate and refresh events are raised by the separate GridOperation
            // control, not by grid itself, and this refresh has its own handler apart from
            // btnRefresh's BtnRefreshData.
            GridOperation.GridFilterClick += action.DoFilterClick;//表格过滤点击方法
            GridOperation.GridLocateClick += action.DoLocateClick;//表格定位方法
            GridOperation.GridRefreshClick += action.DoGridRefresh;//表格刷新方法

            grid.AfterDataBind += action.OnAfterDataBind1;//表格数据填充方法
            // A row double click drills into a class, or opens the detail of a leaf row.
            grid.RowDoubleClick += action.DoRowDblClick;//双击跳转方法

        }
        #endregion
    }
}
