/*
 * Binds a fixed-asset devalue report to FixedAssetPrepareDevalueAction. Hidden query parameters,
 * print controls, four toolbar buttons and the grid are fetched by name. Update, add, help, close
 * and the grid double-click are then routed to the action. queryParams, btnPrint and printAction
 * are only stored and get no handlers here.
 */
namespace IndustryTradeClient.PAManage.Report {
    using System;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System.Windows;
    using System.Windows.Controls;
    
    
    public class FixedAssetPrepareDevalueForm : Form {
        internal HiddenField queryParams;

        internal CMToolPrintButton btnPrint;

        internal CMReportAction printAction;

        internal CMToolButton btnUpdate;

        internal CMToolButton btnAdd;

        internal CMToolButton btnHelp;

        internal CMToolButton btnClose;

        internal CMXWGrid grid;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.queryParams = base.GetControl<HiddenField>("queryParams");
            this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<CMReportAction>("printAction");
            this.btnUpdate = base.GetControl<CMToolButton>("btnUpdate");
            this.btnAdd = base.GetControl<CMToolButton>("btnAdd");
            this.btnHelp = base.GetControl<CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<CMToolButton>("btnClose");
            this.grid = base.GetControl<CMXWGrid>("grid");
            FixedAssetPrepareDevalueAction action = (FixedAssetPrepareDevalueAction)(this.Action);
            // DevalueHistroy serves both btnUpdate and a grid row double-click, so the two
            // gestures run identical code. btnAdd goes to the separate Devalue handler.
            this.btnUpdate.Click += new System.EventHandler(action.DevalueHistroy);
            this.btnAdd.Click += new System.EventHandler(action.Devalue);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.btnClose);
            this.grid.RowDoubleClick += new System.EventHandler(action.DevalueHistroy);
        }
    }
}
