/*
 * Validates the detail rows of a buy bill and collects every problem as a message in
 * FBatchErrorMsg instead of stopping at the first one. BillBuyChecker extends BillBaseChecker,
 * which provides the bill data, field definitions, process type, message list and the Check
 * helpers used here. For each row with usedtype 1 and a non-blank ptypeid, it checks numeric
 * ranges, discount, tax rate, text lengths and dates, then applies quantity and price rules except
 * during approval. Column captions for messages are found in the grid by each field's database
 * name, and the method ends by requiring at least one counted row.
 */
using System;
using CommonClient.Bills.BillCheck;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;


namespace IndustryTradeClient.BuyManage.Bills.BillCheck
{
    public class BillBuyChecker : BillBaseChecker
    {
        /// <summary>
        /// With the one-argument constructor this stays a fresh XWGrid, so caption lookups in
        /// CheckDetail run against it rather than against a form's grid.
        /// </summary>
        private XWGrid grid = new XWGrid();
        private BillBuyForm form = new BillBuyForm();

        public BillBuyChecker(TBills ABills)
            : base(ABills)
        {
        }

        /// <summary>
        /// Taking the grid from form.MainGrid makes the captions in error messages match the
        /// columns the user sees.
        /// </summary>
        public BillBuyChecker(TBills ABills, BillBuyForm form)
            : base(ABills)
        {
            this.form = form;
            this.grid = form.MainGrid;
        }

        
        protected override void CheckDetail()
        {
            // Base checks run first, so their messages come before the row messages added below.
            base.CheckDetail();
            // Counts only rows that pass both filters below; a bill whose rows all have usedtype
            // other than 1 or a blank ptypeid ends with j at 0.
            int j = 0;
            foreach (BillDetail ds in FBillData.Details)
            {
                if (ds.usedtype != 1)
                    continue;
                // Trim means a ptypeid of only spaces, such as "  ", is skipped like an empty one.
                if (ds.ptypeid.Trim().Equals(string.Empty))
                    continue;

                // The as cast passes null when grid is not a CMXWGrid.
                CheckCustom3AndCustom4(grid as CMXWGrid, ds);

                // Every value checked this way uses the range -100000000 to 100000000; a qty of
                // 150000000 exceeds the upper bound and is reported with the row number and the
                // Qty column caption.
                CheckMaxMinValue(ds.qty, -100000000, 100000000, ds.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName).Caption);
                CheckMaxMinValue(ds.fzqty, -100000000, 100000000, ds.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FZQty1].szDataBaseName).Caption);
                CheckMaxMinValue(ds.fzqty2, -100000000, 100000000, ds.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FZQty2].szDataBaseName).Caption);
                CheckMaxMinValue(ds.qtyother, -100000000, 100000000, ds.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.OtherQty].szDataBaseName).Caption);
                CheckMaxMinValue(ds.price, -100000000, 100000000, ds.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Price].szDataBaseName).Caption);
                CheckMaxMinValue(ds.total, -100000000, 100000000, ds.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Total].szDataBaseName).Caption);
                CheckMaxMinValue(ds.discountprice, -100000000, 100000000, ds.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DiscountPrice].szDataBaseName).Caption);
                CheckMaxMinValue(ds.discounttotal, -100000000, 100000000, ds.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DiscountTotal].szDataBaseName).Caption);
                CheckMaxMinValue(ds.taxprice, -100000000, 100000000, ds.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.TaxPrice].szDataBaseName).Caption);
                CheckMaxMinValue(ds.taxtotal, -100000000, 100000000, ds.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.TaxTotal].szDataBaseName).Caption);
                CheckMaxMinValue(ds.tax_total, -100000000, 100000000, ds.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Tax_Total].szDataBaseName).Caption);
                // Discount has its own range of 0.0 to 10.0, unlike the amount fields.
                CheckDiscount(ds.discount, 0.0, 10.0, ds.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Discount].szDataBaseName).Caption);
                CheckTaxRate(ds.tax, -0.000000001, 100.0, ds.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.TaxRate].szDataBaseName).Caption);

                //检查字符串长度(备注、批次、自由项 )
                CheckSpecialCharAndLength(ds.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemcomment].szDataBaseName).Caption, ds.rowNo, 255);
                // Length limits differ by field: 255 for comment, 200 for blockno and 60 for each
                // of freedom01 to freedom10.
                CheckSpecialCharAndLength(ds.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemblockno].szDataBaseName).Caption, ds.rowNo, 200);
                CheckSpecialCharAndLength(ds.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemfreedom01].szDataBaseName).Caption, ds.rowNo, 60);
                CheckSpecialCharAndLength(ds.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemfreedom02].szDataBaseName).Caption, ds.rowNo, 60);
                CheckSpecialCharAndLength(ds.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemfreedom03].szDataBaseName).Caption, ds.rowNo, 60);
                CheckSpecialCharAndLength(ds.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemfreedom04].szDataBaseName).Caption, ds.rowNo, 60);
                CheckSpecialCharAndLength(ds.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemfreedom05].szDataBaseName).Caption, ds.rowNo, 60);
                CheckSpecialCharAndLength(ds.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemfreedom06].szDataBaseName).Caption, ds.rowNo, 60);
                CheckSpecialCharAndLength(ds.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemfreedom07].szDataBaseName).Caption, ds.rowNo, 60);
                CheckSpecialCharAndLength(ds.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemfreedom08].szDataBaseName).Caption, ds.rowNo, 60);
                CheckSpecialCharAndLength(ds.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemfreedom09].szDataBaseName).Caption, ds.rowNo, 60);
                CheckSpecialCharAndLength(ds.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemfreedom10].szDataBaseName).Caption, ds.rowNo, 60);
                //检查时间
                CheckDate(ds.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemfreedom13].szDataBaseName).Caption, ds.rowNo);
                // The value and caption fields are offset here: freedom11 to freedom13 take
                // captions from DItemfreedom13 to DItemfreedom15.
                CheckDate(ds.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemfreedom14].szDataBaseName).Caption, ds.rowNo);
                CheckDate(ds.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemfreedom15].szDataBaseName).Caption, ds.rowNo);
                //检查输入数量
                CheckMaxMinValue(ds.freedom14, -100000000, 100000000, ds.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemfreedom16].szDataBaseName).Caption);
                // The same offset holds for these: freedom14 to freedom16 take captions from
                // DItemfreedom16 to DItemfreedom18.
                CheckMaxMinValue(ds.freedom15, -100000000, 100000000, ds.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemfreedom17].szDataBaseName).Caption);
                CheckMaxMinValue(ds.freedom16, -100000000, 100000000, ds.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DItemfreedom18].szDataBaseName).Caption);


                // The rules in this block are skipped when the bill is being approved, so only the
                // range, length and date checks above apply then.
                if (BillProcessType != TBillProcessType.BillProcess_Approval)
                {
                    if (ds.price < 0)
                        this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单价]不能为负数。", ds.rowNo));

                    // Math.Abs(x) > 0 is simply x != 0, so any nonzero sourcedlyorder routes the
                    // row through the source-order quantity rules.
                    if (Math.Abs(ds.sourcedlyorder) > 0)
                    {
                        // Both branches apply the same two quantity rules; only the message
                        // wording differs for source voucher type 161.
                        if (ds.sourcevchtype != 161)
                        {
                            // Math.Abs(qty) <= 0 holds only when qty is exactly 0, and the
                            // negative check that follows is separate, so a row gets at most one
                            // of the two messages.
                            if (Math.Abs(ds.qty) <= 0)
                                this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货为选单数据，基本数量不能为0。", ds.rowNo));

                            if (ds.qty < 0)
                                FBatchErrorMsg.AddMsg(string.Format("第{0}行存货为选单数据，基本数量不能为负数。", ds.rowNo));
                        }
                        else 
                        {
                            if (Math.Abs(ds.qty) <= 0)
                                this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货为估价转采购数据，基本数量不能为0。", ds.rowNo));

                            if (ds.qty < 0)
                                FBatchErrorMsg.AddMsg(string.Format("第{0}行存货为估价转采购数据，基本数量不能为负数。", ds.rowNo));
                        }
                    }
                    //非选单数据的“价税合计”、“金额”和“基本数量”不能同时为0
                    if (Math.Abs(ds.sourcedlyorder) == 0
                        && Math.Abs(ds.tax_total) <= 0.00001 
                        && Math.Abs(ds.total) <= 0.00001 
                        && Math.Abs(ds.qty) <= 0.00001)
                    {
                        // The zero test uses a 0.00001 tolerance on tax_total, total and qty, so a
                        // qty of 0.000005 counts as zero. A detailsign of 0 gets the plain
                        // zero-quantity message. Any other value gets a message naming the product
                        // and saying a zero-quantity row cannot be a gift.
                        if (ds.detailsign == 0)
                            this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", ds.rowNo));
                        else
                            this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货【{1}】基本数量为0，不能设置为赠品。", ds.rowNo, ds.pfullname));
                    }
                }
                // Only rows that passed the usedtype and ptypeid filters reach this increment,
                // whatever errors they produced.
                j = j + 1;
            }

            // When no row was counted, a single message asks for at least one row, and no row
            // messages are added.
            if (!(j > 0))
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
    }
}
