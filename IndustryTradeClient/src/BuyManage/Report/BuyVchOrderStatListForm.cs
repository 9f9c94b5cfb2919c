/*
 * Binds a purchase order statistics report window to a BuyVchOrderStatListAction. InitializeAction
 * first resolves each named control into its field, then casts the form's Action and subscribes
 * that action's methods to the form's Loading and Loaded events and to the control events. All
 * behaviour sits in the action; this class only connects controls to it.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BuyManage.Report
{
    public class BuyVchOrderStatListForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CheckBox ckAbeyantOrder;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        public BuyVchOrderStatListForm()
        {
        }

        protected override void InitializeAction()
        {
            // Each lookup goes by the control's name string, so renaming a control means changing
            // the matching string here.
            queryParams = GetControl<HiddenField>("queryParams");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            ckAbeyantOrder = GetControl<CheckBox>("ckAbeyantOrder");
            lblCondition = GetControl<Label>("lblCondition");
            GridOperation = GetControl<CMGridOperationTools>("GridOperation");
            grid = GetControl<CMXWGrid>("grid");

            // The cast throws InvalidCastException if Action is any other type. The fields must
            // already be filled, because each subscription below dereferences one of them.
            BuyVchOrderStatListAction action = (BuyVchOrderStatListAction)Action;
            Loading += action.FormLoading;
            Loaded += action.OnFormLoaded;
            btnRefresh.Click += action.BtnRefreshData;
            btnHelp.Click += action.HClick;
            btnClose.Click += action.BtnCloseClick;
            ckAbeyantOrder.Click += action.ckIsShowAbeyantOrderClick;
            GridOperation.GridFilterClick += action.DoFilterClick;
            GridOperation.GridLocateClick += action.DoLocateClick;
            GridOperation.GridRefreshClick += action.DoGridRefresh;
        }
    }
}
