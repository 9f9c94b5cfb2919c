using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
    public class PriceFollowForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond, btnRefresh, btnInsert, btnUpdate, btnDelete, btnDeleteClass, btnHelp, btnClose;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
        protected override void InitializeAction()
        {
            queryParams = GetControl<HiddenField>("queryParams");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnQueryCond = GetControl<CMToolButton>("btnQueryCond");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnInsert = GetControl<CMToolButton>("btnInsert");
            btnUpdate = GetControl<CMToolButton>("btnUpdate");
            btnDelete = GetControl<CMToolButton>("btnDelete");
            btnDeleteClass = GetControl<CMToolButton>("btnDeleteClass");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            lblCondition = GetControl<Label>("lblCondition");
            GridOperation = GetControl<CMGridOperationTools>("GridOperation");
            grid = GetControl<CMXWGrid>("grid");

            PriceFollowAction action = (PriceFollowAction)this.Action;
            btnQueryCond.Click += new System.EventHandler(action.BtnQueryConditonClick);
            btnRefresh.Click += new System.EventHandler(action.BtnRefreshData);
            btnInsert.Click += new System.EventHandler(action.DoAdd);
            btnUpdate.Click += new System.EventHandler(action.DoUpdate);
            btnDelete.Click += new System.EventHandler(action.DoDelete);
            btnDeleteClass.Click += new System.EventHandler(action.DoDeleteType);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            grid.RowDoubleClick += new System.EventHandler(action.OnRowDoubleClick);

        }
    }
}
