using System;
using System.Windows;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.StockManage.Report
{
    public partial class SetPartStocksWarnForm : Form
    {

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal TreeView tvTree;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        //CarpaDesignerExcludeStart
        protected override void InitializeAction()
        {
            

            btnPrint = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnSave = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            btnHelp = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");

            btnClose = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");

            tvTree = GetControl<TreeView>("tvTree");
            grid = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            var selectorColumn1 = GetControl<SelectorColumn>("__卍grid卍selectorColumn1");
            var selectorColumn2 = GetControl<SelectorColumn>("__卍grid卍selectorColumn2");
            var xWNumberColumn1 = GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn1");
            var xWNumberColumn2 = GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn2");
            SetPartStocksWarnAction action = (SetPartStocksWarnAction)Action;
            Loaded += action.DoFormLoaded;
            Closing += action.DoClosing;
            btnSave.Click += action.DoSave;
            btnHelp.Click += action.HClick;
            btnClose.Click += action.BtnCloseClick;
            tvTree.TreeNodeRendering += action.DoTreeNodeRendering;
            grid.CellBeginEdit += action.CellBeginEdit;
            grid.AfterDataBind += action.AfterDataBind;
            selectorColumn1.ButtonClick += action.DoPtypeSelect;
            selectorColumn1.EnterPress += action.DoPtypeEnter;
            selectorColumn1.Change += action.DoPtypeChange;
            selectorColumn2.ButtonClick += action.DoPtypeSelect;
            selectorColumn2.EnterPress += action.DoPtypeEnter;
            selectorColumn2.Change += action.DoPtypeChange;
            xWNumberColumn1.Change += action.DoWarnChange;
            xWNumberColumn2.GetDisplayText += action.GetDisplayText;
            xWNumberColumn2.Change += action.DoWarnChange;
        }
        //CarpaDesignerExcludeEnd


    }
}
