/*
 * Export window setup that looks up its print button and print action, the query, export, help and
 * cancel buttons, a condition label, a grid and the grid's operation tools, all by name. It then
 * routes four button clicks and the filter, locate and refresh events of the operation tools to an
 * ExportBillDataAction. The print button and print action are stored in fields but get no handler
 * in this method.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;


namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 表单窗口
    /// </summary>
    public class ExportBillDataForm : Form
    {
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnExport;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
        protected override void InitializeAction()
        {
            // 获取由 XAML 解析器创建的内部控件的实例
            
            this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<CMReportAction>("printAction");
            // The query, help and cancel buttons are looked up under __cMToolButton1 to
            // __cMToolButton3 and kept only in locals. After setup, the handlers attached below
            // are their only link to the action.
            CMToolButton btnQuery = base.GetControl<CMToolButton>("__cMToolButton1");
            this.btnExport = base.GetControl<CMToolButton>("btnExport");
            CMToolButton btnHelp = base.GetControl<CMToolButton>("__cMToolButton2");
            CMToolButton btnCancel = base.GetControl<CMToolButton>("__cMToolButton3");
            this.lblCondition = base.GetControl<Label>("lblCondition");
            this.GridOperation = base.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = base.GetControl<CMXWGrid>("grid");

            // 为内部控件设置事件或操作的绑定
            ExportBillDataAction action = this.Action as ExportBillDataAction;
            btnQuery.Click += new EventHandler(action.DoQueryClick);
            this.btnExport.Click += new EventHandler(action.DoExportClick);
            btnHelp.Click += new EventHandler(action.HClick);
            btnCancel.Click += new EventHandler(action.DoCloseClick);
            this.GridOperation.GridFilterClick += new EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new EventHandler(action.DoGridRefresh);
        }
    }
}
