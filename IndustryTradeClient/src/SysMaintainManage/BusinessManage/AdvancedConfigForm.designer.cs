using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class AdvancedConfigForm : Form
    {
        internal PageControl pgMain;
        internal TabPage tbPublic;
        internal RadioButtonList rbDefaultStock;
        internal RadioButtonList rbVoucherSummary;
        internal CheckBox chkUseUD34;
        internal CheckBox chkUsePtypeImagePrint;
        internal CheckBox chkBarCodeRepeat;
        internal CheckBox chkManageBillDate;
        internal CheckBox chkCanModifyBillEtype;
        internal CheckBox chkUseBaseSelectorTree;
        internal CheckBox chkUseReportFilter;
        internal TabPage tbJxc;
        internal CheckBox chkSaleOrderUseCreditControl;
        internal CheckBox chkSaleOrderCheckMinSalePrice;
        internal CheckBox chkCanSaleOverdue;
        internal Image imgCanSaleOverdue;
        internal CheckBox chkSalePriceZero;
        internal Image imgSalePriceZero;
        internal CheckBox chkBuyPriceZero;
        internal Image imgBuyPriceZero;
        internal CheckBox chkCheckBillGatheringDate;
        internal Image imgBillGatheringDate;
        internal Button btnClose;
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.pgMain = this.GetControl<PageControl>("pgMain");
            this.tbPublic = this.GetControl<TabPage>("tbPublic");
            this.rbDefaultStock = this.GetControl<RadioButtonList>("rbDefaultStock");
            this.rbVoucherSummary = this.GetControl<RadioButtonList>("rbVoucherSummary");
            this.chkUseUD34 = this.GetControl<CheckBox>("chkUseUD34");
            this.chkUsePtypeImagePrint = this.GetControl<CheckBox>("chkUsePtypeImagePrint");
            this.chkBarCodeRepeat = this.GetControl<CheckBox>("chkBarCodeRepeat");
            this.chkManageBillDate = this.GetControl<CheckBox>("chkManageBillDate");
            this.chkCanModifyBillEtype = this.GetControl<CheckBox>("chkCanModifyBillEtype");
            this.chkUseBaseSelectorTree = this.GetControl<CheckBox>("chkUseBaseSelectorTree");
            this.chkUseReportFilter = this.GetControl<CheckBox>("chkUseReportFilter");
            this.tbJxc = this.GetControl<TabPage>("tbJxc");
            this.chkSaleOrderUseCreditControl = this.GetControl<CheckBox>("chkSaleOrderUseCreditControl");
            this.chkSaleOrderCheckMinSalePrice = this.GetControl<CheckBox>("chkSaleOrderCheckMinSalePrice");
            this.chkCanSaleOverdue = this.GetControl<CheckBox>("chkCanSaleOverdue");
            this.imgCanSaleOverdue = this.GetControl<Image>("imgCanSaleOverdue");
            this.chkSalePriceZero = this.GetControl<CheckBox>("chkSalePriceZero");
            this.imgSalePriceZero = this.GetControl<Image>("imgSalePriceZero");
            this.chkBuyPriceZero = this.GetControl<CheckBox>("chkBuyPriceZero");
            this.imgBuyPriceZero = this.GetControl<Image>("imgBuyPriceZero");
            this.chkCheckBillGatheringDate = this.GetControl<CheckBox>("chkCheckBillGatheringDate");
            this.imgBillGatheringDate = this.GetControl<Image>("imgBillGatheringDate");
            this.btnClose = this.GetControl<Button>("btnClose");
            AdvancedConfigAction action = (AdvancedConfigAction)this.Action;
            this.rbDefaultStock.Change += new System.EventHandler(action.DoDefaultStockChange);
            this.rbVoucherSummary.Change += new System.EventHandler(action.DoVoucherSummaryChange);
            this.chkUseUD34.Click += new System.EventHandler(action.DochkConfigClick);
            this.chkUsePtypeImagePrint.Click += new System.EventHandler(action.DochkConfigClick);
            this.chkBarCodeRepeat.Click += new System.EventHandler(action.DochkConfigClick);
            this.chkManageBillDate.Click += new System.EventHandler(action.DochkConfigClick);
            this.chkCanModifyBillEtype.Click += new System.EventHandler(action.DochkConfigClick);
            this.chkUseBaseSelectorTree.Click += new System.EventHandler(action.DochkConfigClick);
            this.chkUseReportFilter.Click += new System.EventHandler(action.DochkConfigClick);
            this.chkSaleOrderUseCreditControl.Click += new System.EventHandler(action.DochkConfigClick);
            this.chkSaleOrderCheckMinSalePrice.Click += new System.EventHandler(action.DochkConfigClick);
            this.chkCanSaleOverdue.Click += new System.EventHandler(action.DochkConfigClick);
            this.chkSalePriceZero.Click += new System.EventHandler(action.DochkConfigClick);
            this.chkBuyPriceZero.Click += new System.EventHandler(action.DochkConfigClick);
            this.chkCheckBillGatheringDate.Click += new System.EventHandler(action.DochkConfigClick);
            this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
        }
    }
}
