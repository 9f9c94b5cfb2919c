/*
 * Checks the detail rows of a sales invoice bill. Only rows with usedtype 1 and a positive
 * sourcevchcode are checked, and each problem is added to FBatchErrorMsg. The three-argument
 * constructor takes the grid from the form, because range messages need a column caption from it.
 */
using CommonClient.Bills;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Common;
using CommonClient.Bills.BillCheck;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.SaleManage.Bills.BillCheck
{
    /// <summary>
    /// 销售开票检查类
    /// </summary>
    public class BillSaleInvoiceChecker : BillBaseChecker
    {
        private XWGrid grid = new XWGrid();
        /// <summary>
        /// 开票方式 0按订单开票 1按出库开票
        /// </summary>
        private int invoicemode = 0;
        private BillSaleInvoiceForm form = new BillSaleInvoiceForm();
        public BillSaleInvoiceChecker(TBills ABills)
            : base(ABills)
        {
        }
        public BillSaleInvoiceChecker(TBills ABills, BillSaleInvoiceForm form, int invoicemode)
            : base(ABills)
        {
            this.invoicemode = invoicemode;
            this.form = form;
            this.grid = form.MainGrid;
        }
        protected override void  CheckDetail()
        {
            base.CheckDetail();
            int liNum = 0;
            foreach (BillDetail lDetail in FBillData.Details)
            {
                // Rows that are skipped here or by the next check do not count toward liNum.
                if (lDetail.usedtype != 1)
                    continue;

                if (lDetail.sourcevchcode <= 0)
                    continue;

                // A zero invoicetotal is rejected only when the bill is not being modified.
                if (BillProcessType != TBillProcessType.bptModify)
                {
                    if (lDetail.invoicetotal == 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行数据的[本次开票金额]不能为0。", lDetail.rowNo));
                }
                // The value must lie between -100000000 and 100000000. The message caption comes
                // from the grid column named by the invoicetotal field's database name, so grid
                // must contain that column.
                CheckMaxMinValue(lDetail.total, -100000000 , 100000000, lDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.invoicetotal].szDataBaseName).Caption);

                liNum++;
            }
            // If no row passed the filters, one message asks for at least one row.
            if (liNum <= 0)
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");                      
        }
    }
}
