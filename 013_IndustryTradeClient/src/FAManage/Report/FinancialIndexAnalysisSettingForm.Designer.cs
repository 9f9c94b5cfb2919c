namespace IndustryTradeClient.FAManage.Report

{
    using Galbenia.Windows.Controls;
    
    public partial class FinancialIndexAnalysisSettingForm : Galbenia.Windows.Controls.Form 
    {

        TextEdit edtAssetPath;
        Galbenia.Windows.Controls.Button edtAssetPathButton;
        TextEdit edtAssetCell;
        TextEdit edtLendCell;
        TextEdit edtPtypeCell;
        TextEdit edtDebitCell;
        TextEdit edtGainPath;
        Galbenia.Windows.Controls.Button edtGainPathButton;
        TextEdit edtGetCell;
        TextEdit edtCostCell;
        TextEdit edtPureProfitCell;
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
