namespace IndustryTradeClient.FAManage.Report

{
    using Galbenia.Windows.Controls;
    
    public partial class FinancialIndexAnalysisSettingForm : Galbenia.Windows.Controls.Form 
    {

        internal TextEdit edtAssetPath;
        internal Galbenia.Windows.Controls.Button edtAssetPathButton;
        internal TextEdit edtAssetCell;
        internal TextEdit edtLendCell;
        internal TextEdit edtPtypeCell;
        internal TextEdit edtDebitCell;
        internal TextEdit edtGainPath;
        Galbenia.Windows.Controls.Button edtGainPathButton;
        internal TextEdit edtGetCell;
        internal TextEdit edtCostCell;
        internal TextEdit edtPureProfitCell;
        Galbenia.Windows.Controls.Button edtSave;

        protected override void InitializeAction()
        {
            this.edtAssetPath = this.GetControl<TextEdit>("edtAssetPath");
            this.edtAssetPathButton = this.GetControl<Galbenia.Windows.Controls.Button>("edtAssetPathButton");
            this.edtAssetCell = this.GetControl<TextEdit>("edtAssetCell");
            this.edtLendCell = this.GetControl<TextEdit>("edtLendCell");
            this.edtPtypeCell = this.GetControl<TextEdit>("edtPtypeCell");
            this.edtDebitCell = this.GetControl<TextEdit>("edtDebitCell");
            this.edtGainPath = this.GetControl<TextEdit>("edtGainPath");
            this.edtGainPathButton = this.GetControl<Galbenia.Windows.Controls.Button>("edtGainPathButton");
            this.edtGetCell = this.GetControl<TextEdit>("edtGetCell");
            this.edtCostCell = this.GetControl<TextEdit>("edtCostCell");
            this.edtPureProfitCell = this.GetControl<TextEdit>("edtPureProfitCell");
            this.edtSave = this.GetControl<Galbenia.Windows.Controls.Button>("edtSave");
            FinancialIndexAnalysisSettingAction a = (FinancialIndexAnalysisSettingAction) this.Action;
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(a.formClosing);
            this.edtAssetPathButton.Click += new System.EventHandler(a.edtGainPathClick);
            this.edtGainPathButton.Click += new System.EventHandler(a.edtGainPathClick);
            this.edtSave.Click += new System.EventHandler(a.edtSaveClick);
        }
    }
}
