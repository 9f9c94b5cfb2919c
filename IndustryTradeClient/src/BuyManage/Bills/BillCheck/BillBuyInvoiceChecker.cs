/*
 * Validates the detail rows of an invoice bill, after the base checks have run. Only rows with
 * usedtype 1 and a positive sourcevchcode are checked and counted. Outside process type 6, each
 * counted row needs a nonzero invoice total. Each total must fall between -100000000 and
 * 100000000, and an error is raised when no row qualifies.
 */
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillCheck;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.BuyManage.Bills.BillCheck
{
    public class BillBuyInvoiceChecker : BillBaseChecker
    {
        private XWGrid grid = new XWGrid();
        private int invoicemode = 0;
        private BillBuyInvoiceForm form = new BillBuyInvoiceForm();

        public BillBuyInvoiceChecker(TBills ABills)
            : base(ABills)
        {
        }

        public BillBuyInvoiceChecker(TBills ABills, BillBuyInvoiceForm form, int invoicemode)
            : base(ABills)
        {
            this.invoicemode = invoicemode;
            this.form = form;
            // The column caption used in CheckDetail's range error is looked up on this grid,
            // taken from the form.
            this.grid = form.MainGrid;
        }

        protected override void CheckDetail()
        {
            base.CheckDetail();
            int i = 0;
            foreach (BillDetail cdr in FBillData.Details)
            {
                if (cdr.usedtype == 1)
                {
                    if (cdr.sourcevchcode > 0)
                    {
                        // Under process type 6 a zero invoice total is accepted; the range check
                        // below still applies.
                        if (BillProcessType != (TBillProcessType)6)
                        {
                            if (cdr.invoicetotal == 0)
                                FBatchErrorMsg.AddMsg(string.Format("第{0}行数据的[本次开票金额]不能为0。", cdr.rowNo));
                        }
                        CheckMaxMinValue(cdr.total, -100000000, 100000000, cdr.rowNo, ((Galbenia.Windows.Controls.DataGrid)grid).FindColumn(FBills.BillMainFields[TBillColumnNumField.NSubSum].szDataBaseName).Caption);
                        i++;
                    }

                }
            }
            // This also fires when rows exist but none has usedtype 1 and a positive source code.
            if (i <= 0)
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }

    }
}
