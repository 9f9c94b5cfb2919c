/*
 * Checks a commission-settlement bill before it is saved, extending BillBaseChecker. The title
 * check adds a rule that a rounding amount needs a rounding type. The detail check walks the
 * bill's rows and applies range, length, special-character and date checks to each entered row,
 * then sign and zero-quantity rules chosen by the bill's realvchtype. Problems are collected in
 * FBatchErrorMsg instead of stopping at the first. Messages use the caption of each field's grid
 * column, so that grid must be supplied, and only the two-argument constructor sets it.
 */
using System;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillCheck;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Bills.BillCheck
{
    /// <summary>
    /// 佣金结算退货单数据录入检查类
    /// </summary>
    public class BillCommissionSettleChecker : BillBaseChecker
    {
        /// <summary>
        /// Main grid of the form, used only to look up column captions for the error messages.
        /// </summary>
        protected XWGrid grid;

        /// <summary>
        /// Starts as a new form; the two-argument constructor replaces it with the form being
        /// edited.
        /// </summary>
        BillCommissionSettleForm form=new BillCommissionSettleForm();
        public BillCommissionSettleChecker(TBills ABills) : base(ABills)
        {
            
        }

        public BillCommissionSettleChecker(TBills ABills, BillCommissionSettleForm form)
            : base(ABills)
        {
            this.form = form;
            this.grid = form.MainGrid;
        }

        /// <summary>
        /// Rounding rule: imported bills and a null form skip the check. A rounding amount with
        /// magnitude at least 0.0000001, such as 0.05, with an empty rounding type adds an error;
        /// an amount of 0 needs no type.
        /// </summary>
        protected override void CheckTitle()
        {
            base.CheckTitle();

            //抹零类型
            if (BillProcessType!=TBillProcessType.stImport&&form!=null)
            {
                if (Math.Abs(AppUtils.ToDouble(form.edtRasureTotal.Text)) >= 0.0000001
                    && string.IsNullOrEmpty(form.edtOType.Value.ToString()))
                    FBatchErrorMsg.AddMsg("“抹零类型”不能为空，请重新输入。");
            }
        }

        /// <summary>
        /// Runs the base detail checks, then the rules specific to this bill.
        /// </summary>
        protected override void CheckDetail()
        {
            base.CheckDetail();

            // Counts rows that get through both filters; the total decides the "at least one row"
            // message at the end.
            int InputRowCount = 0;
            // Only rows whose usedtype is 1 are checked or counted; all other rows are skipped.
            foreach (BillDetail tempDetails in FBillData.Details)
            {
                //过滤掉非售价曲线的明细行【其它情况会自动过滤】
                if (tempDetails.usedtype!=1)
                    continue;

                //判断是否为空白行
                if (tempDetails.ptypeid.Trim().Equals(string.Empty))
                {
                    // Rows whose item ID is blank after trimming are treated as empty lines: they
                    // are not checked and not counted.
                    continue;
                }

                // Custom fields 3 and 4 are checked through the grid cast to CMXWGrid.
                CheckCustom3AndCustom4(this.grid as CMXWGrid, tempDetails);
                // Quantities, prices, amounts and taxes are each held to the range -100000000 to
                // 100000000. Every check gets the row number and the caption of the matching grid
                // column for its message.
                CheckMaxMinValue(tempDetails.qty, -100000000, 100000000, tempDetails.rowNo,
                                 grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bls1stnum].szDataBaseName).Caption);
                CheckMaxMinValue(tempDetails.fzqty, -100000000, 100000000, tempDetails.rowNo,
                                 grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bls3rdnum].szDataBaseName).Caption);
                CheckMaxMinValue(tempDetails.fzqty2, -100000000, 100000000, tempDetails.rowNo,
                                 grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bls4thnum].szDataBaseName).Caption);
                CheckMaxMinValue(tempDetails.price, -100000000, 100000000, tempDetails.rowNo,
                                 grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsprice].szDataBaseName).Caption);
                CheckMaxMinValue(tempDetails.total, -100000000, 100000000, tempDetails.rowNo,
                                 grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blstotal].szDataBaseName).Caption);
                CheckMaxMinValue(tempDetails.discountprice, -100000000, 100000000, tempDetails.rowNo,
                                 grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsdiscountprc].szDataBaseName).Caption);
                CheckMaxMinValue(tempDetails.discounttotal, -100000000, 100000000, tempDetails.rowNo,
                                 grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsdiscounttotal].szDataBaseName).Caption);
                CheckMaxMinValue(tempDetails.taxprice, -100000000, 100000000, tempDetails.rowNo,
                                 grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blstaxprc].szDataBaseName).Caption);
                CheckMaxMinValue(tempDetails.taxtotal, -100000000, 100000000, tempDetails.rowNo,
                                 grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blstaxtotal].szDataBaseName).Caption);
                CheckMaxMinValue(tempDetails.tax_total, -100000000, 100000000, tempDetails.rowNo,
                                 grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blstax_total].szDataBaseName).Caption);
                // Discount must lie between 0 and 10.
                CheckDiscount(tempDetails.discount, 0, 10, tempDetails.rowNo,
                              grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsdiscount].szDataBaseName).Caption);
                // The lower tax bound sits just below zero, so a rate of exactly 0 falls inside
                // the range; the upper bound is 100.
                CheckTaxRate(tempDetails.tax, -0.000000001, 100, tempDetails.rowNo,
                             grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blstax].szDataBaseName).Caption);
                // Text fields get length limits: 255 for the comment, 200 for the block number,
                // and 60 for each of free fields 01 to 10 below.
                CheckSpecialCharAndLength(tempDetails.comment,
                                          grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blscomment].
                                                              szDataBaseName).Caption,
                                          tempDetails.rowNo, 255);
                CheckSpecialCharAndLength(tempDetails.blockno,
                                          grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsblockno].
                                                              szDataBaseName).Caption,
                                          tempDetails.rowNo, 200);
                CheckSpecialCharAndLength(tempDetails.freedom01,
                                          grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsfreedom1].
                                                              szDataBaseName).Caption, tempDetails.rowNo, 60);
                CheckSpecialCharAndLength(tempDetails.freedom02,
                                          grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsfreedom2].
                                                              szDataBaseName).Caption, tempDetails.rowNo, 60);
                CheckSpecialCharAndLength(tempDetails.freedom03,
                                          grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsfreedom3].
                                                              szDataBaseName).Caption, tempDetails.rowNo, 60);
                CheckSpecialCharAndLength(tempDetails.freedom04,
                                          grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsfreedom4].
                                                              szDataBaseName).Caption, tempDetails.rowNo, 60);
                CheckSpecialCharAndLength(tempDetails.freedom05,
                                          grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsfreedom5].
                                                              szDataBaseName).Caption, tempDetails.rowNo, 60);
                CheckSpecialCharAndLength(tempDetails.freedom06,
                                          grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsfreedom6].
                                                              szDataBaseName).Caption, tempDetails.rowNo, 60);
                CheckSpecialCharAndLength(tempDetails.freedom07,
                                          grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsfreedom7].
                                                              szDataBaseName).Caption, tempDetails.rowNo, 60);
                CheckSpecialCharAndLength(tempDetails.freedom08,
                                          grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsfreedom8].
                                                              szDataBaseName).Caption, tempDetails.rowNo, 60);
                CheckSpecialCharAndLength(tempDetails.freedom09,
                                          grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsfreedom9].
                                                              szDataBaseName).Caption, tempDetails.rowNo, 60);
                CheckSpecialCharAndLength(tempDetails.freedom10,
                                          grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsfreedom10].
                                                              szDataBaseName).Caption, tempDetails.rowNo, 60);
                // Free fields 11 to 13 hold dates and are checked as dates.
                CheckDate(tempDetails.freedom11,
                          grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsfreedom11].szDataBaseName).
                              Caption, tempDetails.rowNo);
                CheckDate(tempDetails.freedom12,
                          grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsfreedom12].szDataBaseName).
                              Caption, tempDetails.rowNo);
                CheckDate(tempDetails.freedom13,
                          grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsfreedom13].szDataBaseName).
                              Caption, tempDetails.rowNo);
                // Free fields 14 to 16 are numeric and use the same ±100000000 range as the
                // amounts.
                CheckMaxMinValue(tempDetails.freedom14, -100000000, 100000000, tempDetails.rowNo,
                                 grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsfreedom14].szDataBaseName).
                                     Caption);
                CheckMaxMinValue(tempDetails.freedom15, -100000000, 100000000, tempDetails.rowNo,
                                 grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsfreedom15].szDataBaseName).
                                     Caption);
                CheckMaxMinValue(tempDetails.freedom16, -100000000, 100000000, tempDetails.rowNo,
                                 grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blsfreedom16].szDataBaseName).
                                     Caption);

                //检查是不是为赠品或负单
                if (FBills.realvchtype == 26)
                {
                    // Type 26 rules for bills that were not imported. A negative price is
                    // reported. A row whose source is type 30 must have a negative quantity.
                    // Otherwise a quantity within 0.00001 of zero, such as 0.000005, is reported
                    // as a zero quantity for an ordinary row (detailsign 0) or as a zero-quantity
                    // gift for any other row.
                    if (BillProcessType != TBillProcessType.stImport
                        )
                    {
                        if (tempDetails.price<0)
                        {
                            FBatchErrorMsg.AddMsg(String.Format("第{0}行存货的[单价]不能为负数。", tempDetails.rowNo));
                        }

                        // The zero-quantity test sits in the else branch, so it runs only when the
                        // source-30 rule did not match. A negative quantity such as -0.000001 from
                        // a source-30 row still reaches it.
                        if (tempDetails.sourcevchtype == 30
                            && tempDetails.qty>=0)
                        {
                            FBatchErrorMsg.AddMsg(String.Format("第{0}行存货的原单是{1}，[基本数量]不能大于等于0。", tempDetails.rowNo, GlobalStaticParams.GetBillName(30)));
                        }
                        else
                        {
                            if (Math.Abs(tempDetails.qty) <= 0.00001)
                            {
                                if (tempDetails.detailsign == 0)
                                {
                                    FBatchErrorMsg.AddMsg(String.Format("第{0}行存货的[基本数量]不能为0。", tempDetails.rowNo));
                                }
                                else
                                {
                                    FBatchErrorMsg.AddMsg(String.Format("第{0}行存货【{1}】基本数量为0，不能设置为赠品。", tempDetails.rowNo, tempDetails.pfullname));
                                }
                            }
                        }
                    }
                }
                else if (FBills.realvchtype == 260000)
                {
                    // Type 260000 rules for bills that were not imported. A negative price is
                    // reported. A row sourced from type 300000 must have a negative quantity, and
                    // one sourced from type 250000 a positive quantity. Otherwise a zero quantity
                    // on an ordinary row is reported only when sourcedlyorder is non-zero, while a
                    // zero-quantity gift row is always reported.
                    if (BillProcessType != TBillProcessType.stImport
                        )
                    {
                        if (tempDetails.price<0)
                        {
                            FBatchErrorMsg.AddMsg(String.Format("第{0}行存货的[单价]不能为负数。", tempDetails.rowNo));
                        }

                        if (tempDetails.sourcevchtype == 300000
                            && tempDetails.qty>=0)
                        {
                            FBatchErrorMsg.AddMsg(String.Format("第{0}行存货的原单是{1}，[基本数量]不能大于等于0。", tempDetails.rowNo, GlobalStaticParams.GetBillName(300000)));
                        }
                        else if (tempDetails.sourcevchtype == 250000
                            && tempDetails.qty<=0)
                        {
                            FBatchErrorMsg.AddMsg(String.Format("第{0}行存货的原单是{1}，[基本数量]不能小于等于0。", tempDetails.rowNo, GlobalStaticParams.GetBillName(250000)));
                        }
                        else
                        {
                            if (Math.Abs(tempDetails.qty) <= 0.00001)
                            {
                                if (tempDetails.detailsign == 0)
                                {
                                    if (Math.Abs(tempDetails.sourcedlyorder) > 0)
                                        FBatchErrorMsg.AddMsg(String.Format("第{0}行存货为选单数据，[基本数量]不能为0。", tempDetails.rowNo));// 源单不为零可能为选单，强制检查为零可能会导致客户不同意审核不过去
                                }
                                else
                                {
                                    FBatchErrorMsg.AddMsg(
                                        String.Format("第{0}行存货【{1}】基本数量为0，不能设置为赠品。", tempDetails.rowNo,
                                                      tempDetails.pfullname));
                                }
                            }
                        }

                        // Runs after the chain above whatever it found. A row with no source order
                        // and a quantity, total and tax-inclusive total all within 0.00001 of zero
                        // is reported as having a zero amount, but only for ordinary rows
                        // (detailsign 0).
                        if (Math.Abs(tempDetails.sourcedlyorder)==0 && Math.Abs(tempDetails.tax_total)<=0.00001 && Math.Abs(tempDetails.total)<=0.00001 
                            &&Math.Abs(tempDetails.qty)<=0.00001)
                        {
                            if (tempDetails.detailsign == 0)
                            {
                                FBatchErrorMsg.AddMsg(String.Format("第{0}行存货的金额不能为0。", tempDetails.rowNo));
                            }
                        }
                    }
                }

                // Reached only by rows that passed the usedtype and blank-row filters, whether or
                // not they produced errors.
                InputRowCount++;

            }

            // A bill with no counted rows, for example one holding only blank lines, gets the
            // "enter at least one row" message.
            if (InputRowCount <= 0)
            {
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
            }
        }
    }
}
