#pragma warning disable 1591

namespace CommonClient.Report.Template {
    
    
    public class CallTemplateForm : Galbenia.Windows.Controls.Form {
        
        internal global::Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal global::Galbenia.Windows.Controls.Label lblCondition;
        
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        public CallTemplateForm() {
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            queryParams = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("queryParams");
            global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton __cMToolButton11 = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton1");
            global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton __cMToolButton21 = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton2");
            global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton __cMToolButton31 = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton3");
            global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton __cMToolButton41 = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton4");
            global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton __cMToolButton51 = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton5");
            btnClose = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            lblCondition = base.GetControl<global::Galbenia.Windows.Controls.Label>("lblCondition");
            grid = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            CallTemplateAction action = (CallTemplateAction)this.Action;
            __cMToolButton11.Click += new System.EventHandler(action.Checked);
            __cMToolButton21.Click += new System.EventHandler(action.BtnQueryConditonClick);
            __cMToolButton31.Click += new System.EventHandler(action.AddClick);
            __cMToolButton41.Click += new System.EventHandler(action.EditClick);
            __cMToolButton51.Click += new System.EventHandler(action.DeleteClick);
            btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            grid.RowDoubleClick += new System.EventHandler(action.DoRowDblClick);
            grid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.CellBeginEdit);
            grid.Loaded += new System.Windows.RoutedEventHandler(action.DoGridLoaded);
        }
    }
}
