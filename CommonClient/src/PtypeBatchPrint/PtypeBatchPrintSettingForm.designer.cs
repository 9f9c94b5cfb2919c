#pragma warning disable 1591

namespace CommonClient.PtypeBatchPrint {
    
    
    public class PtypeBatchPrintSettingForm : Galbenia.Windows.Controls.Form {
        
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblTitle;
        
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        internal global::Galbenia.Windows.Controls.Button btnOK;
        
        internal global::Galbenia.Windows.Controls.Button btnCancel;
        
        public PtypeBatchPrintSettingForm() {
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            lblTitle = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lblTitle");
            grid = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            btnOK = base.GetControl<global::Galbenia.Windows.Controls.Button>("btnOK");
            btnCancel = base.GetControl<global::Galbenia.Windows.Controls.Button>("btnCancel");
            PtypeBatchPrintSettingAction action = (PtypeBatchPrintSettingAction)this.Action;
            grid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.CellBeginEdit);
            grid.CMCellRending += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.GridCellRendering);
            grid.Loaded += new System.Windows.RoutedEventHandler(action.GridLoaded);
            btnOK.Click += new System.EventHandler(action.btnOKClick);
            btnCancel.Click += new System.EventHandler(action.btnCancelClick);
        }
    }
}
