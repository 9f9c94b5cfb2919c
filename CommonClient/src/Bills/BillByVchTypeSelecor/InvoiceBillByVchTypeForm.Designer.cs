namespace CommonClient.Bills.BillByVchTypeSelecor
{
    using System;
    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    /// <summary>
    /// 用来显示全名为[选择单据/科目]的表单。
    /// </summary>
    public class InvoiceBillByVchTypeForm : Form
    {
        
        internal HiddenField retRecords;
        
        internal CMToolButton btnPitch;
        
        internal CMToolButton btnQuery;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton btnClose;
        
        internal CMTitleLable lTitle;
        
        internal CheckBox chkAdditional;
        
        internal Label lblCondition;
        
        internal CMXWGrid ndxGrid;
        
        internal CMXWGrid detailGrid;
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.retRecords = this.GetControl<HiddenField>("retRecords");
            this.btnPitch = this.GetControl<CMToolButton>("btnPitch");
            this.btnQuery = this.GetControl<CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lTitle = this.GetControl<CMTitleLable>("lTitle");
            this.chkAdditional = this.GetControl<CheckBox>("chkAdditional");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.ndxGrid = this.GetControl<CMXWGrid>("ndxGrid");
            MultiSelectColumn ndxGridMultiSelectColumn1 = this.GetControl<MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
            this.detailGrid = this.GetControl<CMXWGrid>("detailGrid");
            MultiSelectColumn detailGridMultiSelectColumn1 = this.GetControl<MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");
            this.Loading += new System.EventHandler(((InvoiceBillByVchTypeAction)(this.Action)).DoLoading);
            this.btnPitch.Click += new System.EventHandler(((InvoiceBillByVchTypeAction)(this.Action)).DoBtnSeleceClassClick);
            this.btnQuery.Click += new System.EventHandler(((InvoiceBillByVchTypeAction)(this.Action)).BtnQueryConditonClick);
            this.btnClose.Click += new System.EventHandler(((InvoiceBillByVchTypeAction)(this.Action)).BtnCloseClick);
            this.chkAdditional.Click += new System.EventHandler(((InvoiceBillByVchTypeAction)(this.Action)).DochkAdditionalClick);
            this.ndxGrid.SelectionChanged += new System.EventHandler(((InvoiceBillByVchTypeAction)(this.Action)).DoSelectionChanged);
            ndxGridMultiSelectColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(((InvoiceBillByVchTypeAction)(this.Action)).DoSelectChange);
            detailGridMultiSelectColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(((InvoiceBillByVchTypeAction)(this.Action)).DoDetailSelectChange);
        }
    }
}
