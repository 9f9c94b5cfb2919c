/*
 * Runs once through InitializeAction: the name-based lookups come first, because every event
 * hookup after them uses those fields and fails on one left unset. The form keeps no logic of its
 * own, only the control references.
 */
namespace IndustryTradeClient.ReportManage.Report {
    using Carpa;
    using Grasp;
    using Galbenia.Windows;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    /// <summary>
    /// Draft bill query screen whose toolbar offers call-up, settle and delete, plus a checkbox,
    /// chkUpdateDate; InitializeAction looks the controls up and wires them to DraftQueryAction.
    /// </summary>
    public class DraftQueryForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnQueryCond;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton btnCallBill;
        
        internal CMToolButton btnSettle;
        
        internal CMToolButton btnDelete;
        
        internal CMToolButton btnHelp;
        
        internal CMToolButton btnClose;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal Galbenia.Windows.Controls.CheckBox chkUpdateDate;
        
        internal CMGridOperationTools GridOperation;
        
        internal CMXWGrid grid;
        
        protected override void InitializeAction() {
            // Each control is found by its string name, so renaming a control in the layout
            // without changing the string here leaves the field unset or breaks the cast.
            queryParams = GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnQueryCond = GetControl<CMToolButton>("btnQueryCond");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnCallBill = GetControl<CMToolButton>("btnCallBill");
            btnSettle = GetControl<CMToolButton>("btnSettle");
            btnDelete = GetControl<CMToolButton>("btnDelete");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            lblCondition = GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            // chkUpdateDate, like the print controls, lblCondition and queryParams, gets no
            // handler in this method.
            chkUpdateDate = GetControl<Galbenia.Windows.Controls.CheckBox>("chkUpdateDate");
            GridOperation = GetControl<CMGridOperationTools>("GridOperation");
            grid = GetControl<CMXWGrid>("grid");
            
            // The form must be paired with a DraftQueryAction; any other Action type makes this
            // cast throw before any handler is attached.
            DraftQueryAction action = (DraftQueryAction)Action;
            btnQueryCond.Click += action.BtnQueryConditonClick;
            btnRefresh.Click += action.BtnRefreshData;
            // The call-up button runs DoBtnViewBillClick, while a row double-click runs DblClick,
            // so the two paths can differ.
            btnCallBill.Click += action.DoBtnViewBillClick;
            btnSettle.Click += action.BtnSettleClick;
            btnDelete.Click += action.BtnDeleteClick;
            btnHelp.Click += action.HOnClick;
            btnClose.Click += action.BtnCloseClick;
            // The filter, locate and refresh tools above the grid each run their own handler,
            // separate from the toolbar Refresh button's BtnRefreshData.
            GridOperation.GridFilterClick += action.DoFilterClick;
            GridOperation.GridLocateClick += action.DoLocateClick;
            GridOperation.GridRefreshClick += action.DoGridRefresh;
            // AfterDataBind fires once the grid has taken new data.
            grid.AfterDataBind += action.DoOnAfterDataBind;
            grid.RowDoubleClick += action.DblClick;
        }
    }
}
