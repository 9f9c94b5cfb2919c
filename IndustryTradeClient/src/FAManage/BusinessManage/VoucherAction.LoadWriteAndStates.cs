/*
 * Fills the in-memory voucherRows list and the accountGrid from voucher data, and turns the loaded
 * header values into the voucher's sign, red-entry and review states. LoadSelfData loads the
 * voucher for VchCode through LoadVoucherData, checks rights and the detail count, then copies
 * header values and detail rows. WriteData instead fills rows and grid cells from lists the caller
 * supplies, under a given date and operator. CopyDatatoBefore pushes voucherRows back into the
 * grid and applies per-row edit locks. SetVoucherStates, OperatertoState and SetButtonVisible read
 * the header fields stored by the loaders, and the Process methods refresh one row's account,
 * foreign-currency and auxiliary fields from the service and local base data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// 业务管理 - 手工凭证
    /// </summary>
    public partial class VoucherAction : FAManageAction<VoucherForm, VoucherServiceProxy>
    {
        /// <summary>
        /// 加载凭证分录
        /// </summary>
        /// <param name="ok"></param>
        /// <param name="final"></param>
        private void LoadSelfData(Action ok, Action final)
        {
            bool result = false;

            // Both lists are filled by LoadVoucherData through ref. The header values are read
            // from the first item of voucherData, and every item of voucherDetail is one entry
            // line.
            IList voucherData = null;
            IList voucherDetail = null;
            // A false result goes to CheckError as the failure condition, together with the
            // "voucher does not exist" message and a callback that runs final.
            result = LoadVoucherData(this.VchCode, ref voucherData, ref voucherDetail);
            CheckError(result == false, "这张凭证不存在，可能已经被其他用户删除。", () => final());

            //检查是否有权限
            CheckError(this.Service.DlyHasBaseRights(this.VchCode, GlobalStaticParams.CurrOperatorId) == false, string.Format("您没有凭证上辅助核算往来单位的基本信息权限，不能查看凭证。"), () => final());
            // Two separate rights checks, one for the unit and one for the department auxiliary
            // data on the voucher. Each asks the service about VchCode for the current operator,
            // and each passes final as its failure callback.
            CheckError(this.Service.DlyHasBaseDRights(this.VchCode, GlobalStaticParams.CurrOperatorId) == false, string.Format("您没有凭证上辅助核算部门的基本信息权限，不能查看凭证。"), () => final());

            // Every header value below comes from this one hash object, and each read supplies its
            // own default for a missing key.
            IHashObject vchInfo = voucherData[0] as IHashObject;

            // Only a stored value of 1 marks a draft; any other number, including a missing key
            // read as 0, gives false. Draft later chooses the price branch in the row loop and the
            // first state in OperatertoState.
            this.Draft = vchInfo.GetValue<int>("draft") == 1;

            //现金分配锁定
            this.canCashDistribute = vchInfo.GetValue<int>("cashflowlock", 0);

            // Both values are kept as raw strings. SetButtonVisible compares them exactly with
            // "T", while SetVoucherStates upper-cases them before comparing.
            this.redWord = vchInfo.GetValue<string>("redword", string.Empty);
            this.redOld = vchInfo.GetValue<string>("redold", string.Empty);

            this.VchType = vchInfo.GetValue<int>("vchtype", 0);
            // Each operator id is written both to the voucher object and to an action property.
            // OperatertoState later reads the voucher copies to choose the review state.
            this.voucher.VchInputID = vchInfo.GetValue<string>("inputno", string.Empty);
            this.Maker = this.voucher.VchInputID;
            this.voucher.VchCheckID = vchInfo.GetValue<string>("checke", string.Empty);
            this.Checker = this.voucher.VchCheckID;
            this.voucher.VchCasherID = vchInfo.GetValue<string>("casherid", string.Empty);
            this.Cashier = this.voucher.VchCasherID;
            this.voucher.VchAccountID = vchInfo.GetValue<string>("accounte", string.Empty);
            this.Booker = this.voucher.VchAccountID;

            // The set-error id is also mirrored to CheckErrorer. The cancel and resume ids are
            // stored only on the voucher object.
            this.voucher.VchSetErrorID = vchInfo.GetValue<string>("checkerror", string.Empty);
            this.CheckErrorer = this.voucher.VchSetErrorID;
            this.voucher.VchCancelID = vchInfo.GetValue<string>("cancelmanno", string.Empty);
            this.voucher.VchResumeID = vchInfo.GetValue<string>("resumemanno", string.Empty);
            // FVoucherNo starts out equal to the loaded voucher number.
            this.VoucherNo = vchInfo.GetValue<int>("voucherno", 0);
            this.FVoucherNo = this.VoucherNo;
            this.Attach = vchInfo.GetValue<int>("attach", 0);
            // .Date drops the time of day, so a stored value with a time part compares as a plain
            // calendar day.
            this.VoucherDate = vchInfo.GetValue<DateTime>("date").Date;
            this.Summary = vchInfo.GetValue<string>("summary", string.Empty);

            // The stored integer is cast directly to VoucherType, and a missing key gives the
            // value 0.
            this.CountType = (VoucherType)vchInfo.GetValue<int>("counttype", 0);
            this.Period = vchInfo.GetValue<int>("period", 0);
            this.ModeNo = vchInfo.GetValue<int>("modeno", 0);
            // ModeNo is copied to the voucher as well. CopyDatatoBefore reads ModeNo to decide
            // which rows to lock and whether the grid may append rows.
            this.voucher.ModeNo = this.ModeNo;
            this.OriginVchCode = vchInfo.GetValue<int>("originvchcode", 0);
            this.voucher.OriginVchCode = this.OriginVchCode;

            // The limit is tested against the full detail list, so lines without an account id,
            // which the loop below skips, still count toward FMaxVoucherDetailCount.
            CheckError(voucherDetail.Count > FMaxVoucherDetailCount, string.Format("这张凭证的分录过多（超过{0}条分录），不能在凭证录入中查看，请在凭证查找中查找凭证。", FMaxVoucherDetailCount), final);

            //加载分录数据到表格中
            this.accountGrid.RowCount = voucherDetail.Count;
            // i counts only the lines that are kept, so voucherRows stays compact. Existing
            // entries are reused and overwritten, and new ones are appended only when i passes the
            // current count.
            int i = 0;
            foreach (IHashObject vchDetail in voucherDetail)
            {
                // A line with no account id gets no voucherRows entry and does not advance i.
                if (string.IsNullOrEmpty(vchDetail.GetValue<string>("atypeid", string.Empty)))
                    continue;

                // Reusing existing VoucherRow objects means any field not assigned below keeps
                // whatever an earlier load left in it.
                if (i >= this.voucherRows.Count)
                    this.voucherRows.Add(new ClientCommonLibrary.Common.VoucherRow());

                // Once IsSign becomes true, later lines skip CheckIsCashBank, so at most one
                // positive check is made per load.
                string atypeid = vchDetail.GetValue<string>("atypeid", string.Empty);
                if (this.IsSign == false)
                    this.IsSign = CheckIsCashBank(atypeid, 0);//检查是否现金银行科目
                this.voucherRows[i].AtypeID = atypeid;
                this.voucherRows[i].AUserCode = vchDetail.GetValue<string>("ausercode", string.Empty);
                this.voucherRows[i].AFullName = vchDetail.GetValue<string>("atypename", string.Empty);
                //增加以下代码的原因：凭证的分录的数量、单价原来录入的是单价，分录录入时发货数量+分录单价=分录本位币
                //现在改为数量+本位币，故此妈这样的凭证单价数据将丢失原因于此。
                double price = vchDetail.GetValue<double>("price", 0d);
                // Totals and quantities default to 0 when missing. The price logic below treats
                // magnitudes under 0.00001 as zero.
                double debitTotal = vchDetail.GetValue<double>("debittotal", 0d);
                double lendTotal = vchDetail.GetValue<double>("lendtotal", 0d);
                double debitQty = vchDetail.GetValue<double>("debitqty", 0d);
                double lendQty = vchDetail.GetValue<double>("lendqty", 0d);
                double qty = vchDetail.GetValue<double>("qty", 0d);
                // A stored price above the threshold is always kept. Only a missing or near-zero
                // price is rebuilt from an amount divided by a quantity.
                if (Draft)
                {
                    //草稿没有数量金额，单价被冲掉只能靠分录金额整力    
                    if (price < 0.00001)
                    {
                        // Draft example: price 0, debitTotal 0, lendTotal 60, qty 5 gives price 60
                        // / 5 = 12. With qty 0 the price stays 0 and no division happens.
                        if (Math.Abs(debitTotal) > 0.00001 && qty > 0.00001)
                            price = debitTotal / qty;
                        else if (qty > 0.00001)
                            price = lendTotal / qty;
                    }
                }
                else
                {
                    //现在的新版凭证分录的数量、单价原来录入的是单价录入是发货数量，所以分录里面原来的单价数据必须放弃，由本位币/数量得到的单价为准
                    //但是为了兼容旧版本，原来凭证的分录没有数量，只单价计算出来的数量和单价必须考虑
                    if (Math.Abs(debitQty) > 0.00001)//原来数量是借
                    {
                        // Example: debitQty 4, price 0, debitTotal 100 gives price 25. A negative
                        // debitQty skips the rebuild but is still used as the row quantity.
                        if (price < 0.00001 && debitQty > 0.00001)
                        {
                            if (Math.Abs(debitTotal) > 0.00001)
                                price = debitTotal / debitQty;
                            else if (Math.Abs(lendTotal) > 0.00001)
                                price = lendTotal / debitQty;
                        }
                        // For non-drafts the "qty" field is ignored, and the row quantity comes
                        // from the debit or lend quantity instead.
                        qty = debitQty;
                    }
                    else
                    {
                        // This branch is also taken when there is no debit quantity at all.
                        // Example: lendQty 2, price 0, lendTotal 0, debitTotal 50 gives price 25.
                        if (price < 0.00001 && lendQty > 0.00001)
                        {
                            if (Math.Abs(lendTotal) > 0.00001)
                                price = lendTotal / lendQty;
                            else if (Math.Abs(debitTotal) > 0.00001)
                                price = debitTotal / lendQty;
                        }
                        // With both side quantities near zero, the row quantity ends up as
                        // lendQty, which is 0 or a tiny value.
                        qty = lendQty;
                    }
                }

                // The derived quantity and price replace the stored values on the row.
                this.voucherRows[i].Qty = qty;
                this.voucherRows[i].Price = price;
                this.voucherRows[i].DebitTotal = debitTotal;
                this.voucherRows[i].LendTotal = lendTotal;
                // Foreign totals, rate, allowed rate error and currency code are copied as stored,
                // whatever UseForeign ends up being.
                this.voucherRows[i].DebitForeignTotal = vchDetail.GetValue<double>("wdebittotal", 0d);
                this.voucherRows[i].LendForeignTotal = vchDetail.GetValue<double>("wlendtotal", 0d);
                this.voucherRows[i].RateForeign = vchDetail.GetValue<double>("wrate", 0d);
                this.voucherRows[i].RateError = vchDetail.GetValue<double>("maxerror", 0d);
                this.voucherRows[i].KindForeign = vchDetail.GetValue<string>("flat", string.Empty);
                this.voucherRows[i].Memo = vchDetail.GetValue<string>("comment", string.Empty);
                this.voucherRows[i].BFullName = vchDetail.GetValue<string>("bfullname", string.Empty);
                this.voucherRows[i].BtypeID = vchDetail.GetValue<string>("btypeid", string.Empty);
                // IsClient later chooses between the Client and Supplier captions in
                // CopyDatatoBefore.
                this.voucherRows[i].IsClient = vchDetail.GetValue<bool>("isclient", false);
                this.voucherRows[i].PFullName = vchDetail.GetValue<string>("dfullname", string.Empty);
                this.voucherRows[i].EFullName = vchDetail.GetValue<string>("efullname", string.Empty);
                this.voucherRows[i].ETypeID = vchDetail.GetValue<string>("etypeid", string.Empty);
                this.voucherRows[i].PtypeID = vchDetail.GetValue<string>("projectid", string.Empty);
                this.voucherRows[i].Mtypeid = vchDetail.GetValue<string>("mtypeid", string.Empty);
                this.voucherRows[i].MFullName = vchDetail.GetValue<string>("mfullname", string.Empty);
                this.voucherRows[i].Jtypeid = vchDetail.GetValue<string>("jtypeid", string.Empty);
                this.voucherRows[i].JFullName = vchDetail.GetValue<string>("jfullname", string.Empty);
                this.voucherRows[i].BillNo = vchDetail.GetValue<string>("jbillno", string.Empty);
                // The settlement date is kept as a string and passed unchanged to the grid's
                // ticket-date cell.
                this.voucherRows[i].Jdate = vchDetail.GetValue<string>("jdate", string.Empty);
                this.voucherRows[i].CustomItem1 = vchDetail.GetValue<string>("customitem1", string.Empty);
                this.voucherRows[i].CustomItem2 = vchDetail.GetValue<string>("customitem2", string.Empty);
                this.voucherRows[i].CustomItem3 = vchDetail.GetValue<string>("customitem3", string.Empty);
                this.voucherRows[i].CustomItem4 = vchDetail.GetValue<string>("customitem4", string.Empty);
                this.voucherRows[i].CustomItem5 = vchDetail.GetValue<string>("customitem5", string.Empty);
                this.voucherRows[i].CustomItem6 = vchDetail.GetValue<string>("customitem6", string.Empty);
                this.voucherRows[i].CustomItem7 = vchDetail.GetValue<string>("customitem7", string.Empty);
                this.voucherRows[i].CustomItem8 = vchDetail.GetValue<string>("customitem8", string.Empty);
                this.voucherRows[i].CustomItem9 = vchDetail.GetValue<string>("customitem9", string.Empty);
                this.voucherRows[i].CustomItem10 = vchDetail.GetValue<string>("customitem10", string.Empty);
                // Custom items 11 and 12 are read as doubles, 13 and 14 as ints, and all the
                // others as strings.
                this.voucherRows[i].CustomItem11 = vchDetail.GetValue<double>("customitem11", 0d);
                this.voucherRows[i].CustomItem12 = vchDetail.GetValue<double>("customitem12", 0d);
                this.voucherRows[i].CustomItem13 = vchDetail.GetValue<int>("customitem13", 0);
                this.voucherRows[i].CustomItem14 = vchDetail.GetValue<int>("customitem14", 0);
                this.voucherRows[i].CustomItem15 = vchDetail.GetValue<string>("customitem15", string.Empty);
                this.voucherRows[i].CustomItem16 = vchDetail.GetValue<string>("customitem16", string.Empty);
                // UsedType and InType belong to the action, not the row. Each kept line overwrites
                // them, so after the loop they hold the last kept line's values. The row keeps its
                // own usedtype string, which CopyDatatoBefore tests against "3".
                this.UsedType = ClientCommonLibrary.Common.Func.StringToInt(vchDetail.GetValue<string>("usedtype", string.Empty));
                this.InType = Func.StringToInt(vchDetail.GetValue<string>("type", string.Empty));
                this.voucherRows[i].Usedtype = vchDetail.GetValue<string>("usedtype", string.Empty);
                // The read-only flag is case-insensitive: "t" or "T" gives true, and anything
                // else, including a missing key, gives false.
                this.voucherRows[i].ReadOnly = vchDetail.GetValue<string>("readonly", string.Empty).ToUpper() == "T";
                this.voucherRows[i].WFullName = vchDetail.GetValue<string>("wfullname", string.Empty);
                this.voucherRows[i].ForeignId = vchDetail.GetValue<int>("foreignid", 0);

                // While OutMoney is false, a row is foreign exactly when ForeignId > 0. While
                // OutMoney is true, every row loaded here is left non-foreign.
                this.voucherRows[i].UseForeign = false;
                if (!OutMoney)
                    this.voucherRows[i].UseForeign = this.voucherRows[i].ForeignId > 0;

                // i advances only after a row is fully written, keeping it aligned with the next
                // free or reusable entry.
                i++;
            }

            // The success callback runs before final, so final runs last on this path.
            ok.Invoke();
            final.Invoke();
        }

        /// <summary>
        /// 存储凭证数据
        /// </summary>
        /// <param name="voucherDate"></param>
        /// <param name="operatorId"></param>
        /// <param name="voucherData"></param>
        /// <param name="voucherDetail"></param>
        private void WriteData(DateTime voucherDate, string operatorId, ref IList voucherData, ref IList voucherDetail)
        {
            // An empty header list leaves every property, row and grid cell unchanged.
            // voucherDetail itself is not checked for emptiness.
            if (voucherData.Count == 0)
                return;

            // Only attach and counttype are taken from the header here. The date and input
            // operator come from the parameters instead.
            IHashObject vchInfo = voucherData[0] as IHashObject;

            this.Attach = vchInfo.GetValue<int>("attach", 0);
            this.VoucherDate = voucherDate;
            this.voucher.VchInputID = operatorId;
            this.CountType = (VoucherType)vchInfo.GetValue<int>("counttype", 0);
            // Period is not read from the header. It is recomputed by the service from the date
            // formatted as yyyy-MM-dd, so changing the voucherDate argument changes the period.
            this.Period = this.Service.DateToSixPeriod(this.VoucherDate.ToString("yyyy-MM-dd"));

            #region 加载分录数据到表格中
            // RowCount is set from the full detail list, including lines the loop below skips.
            this.accountGrid.RowCount = voucherDetail.Count;
            int rowNo = 0;
            // OutMoney is reset first and then set to true by any foreign row, so afterwards it
            // reflects only this detail list.
            this.OutMoney = false;

            foreach (IHashObject vchDetail in voucherDetail)
            {
                // Lines without an account id produce neither a voucherRows entry nor a grid row,
                // and rowNo does not advance for them.
                if (string.IsNullOrEmpty(vchDetail.GetValue<string>("atypeid", string.Empty)))
                {
                    continue;
                }

                // As in LoadSelfData, existing entries are reused and new ones are appended only
                // when rowNo passes the list count.
                if (rowNo >= this.voucherRows.Count)
                    this.voucherRows.Add(new ClientCommonLibrary.Common.VoucherRow());

                // The same one-way IsSign check as in LoadSelfData: once true, later lines skip
                // CheckIsCashBank.
                string atypeid = vchDetail.GetValue<string>("atypeid", string.Empty);
                if (this.IsSign == false)
                    this.IsSign = CheckIsCashBank(atypeid, 0);//检查是否现金银行科目

                //增加以下代码的原因：凭证的分录的数量、单价原来录入的是单价，分录录入时发货数量+分录单价=分录本位币
                //现在改为数量+本位币，故此妈这样的凭证单价数据将丢失原因于此。
                double price = vchDetail.GetValue<double>("price", 0d);
                // Foreign totals are read up front because both the row fields and the grid cells
                // need them.
                double debitTotal = vchDetail.GetValue<double>("debittotal", 0d);
                double lendTotal = vchDetail.GetValue<double>("lendtotal", 0d);
                double wdebitTotal = vchDetail.GetValue<double>("wdebittotal", 0d);
                double wlendTotal = vchDetail.GetValue<double>("wlendtotal", 0d);
                double debitQty = vchDetail.GetValue<double>("debitqty", 0d);
                double lendQty = vchDetail.GetValue<double>("lendqty", 0d);
                double qty = vchDetail.GetValue<double>("qty", 0d);

                // The account id, user code and name are written before the price logic; the price
                // logic does not depend on them.
                this.voucherRows[rowNo].AtypeID = atypeid;
                this.voucherRows[rowNo].AUserCode = vchDetail.GetValue<string>("ausercode", string.Empty);
                this.voucherRows[rowNo].AFullName = vchDetail.GetValue<string>("atypename", string.Empty);

                // The price and quantity rules are the same as in LoadSelfData. For example, a
                // non-draft line with debitQty 3, price 0 and debitTotal 90 gets price 30 and
                // quantity 3.
                if (Draft)
                {
                    //草稿没有数量金额，单价被冲掉只能靠分录金额整力    
                    if (price < 0.00001)
                    {
                        if (Math.Abs(debitTotal) > 0.00001 && qty > 0.00001)
                            price = debitTotal / qty;
                        else if (qty > 0.00001)
                            price = lendTotal / qty;
                    }
                }
                else
                {
                    ///以下代码的意思：如果存在借方数量的话，单价=本位币/借方数量；
                    if (Math.Abs(debitQty) > 0.00001)
                    {
                        // A stored non-zero price wins. The debit amount is preferred, and the
                        // lend amount is used only when the debit amount is near zero.
                        if (price < 0.00001 && debitQty > 0.00001)
                        {
                            if (Math.Abs(debitTotal) > 0.00001)
                                price = debitTotal / debitQty;
                            else if (Math.Abs(lendTotal) > 0.00001)
                                price = lendTotal / debitQty;
                        }

                        qty = debitQty;
                    }
                    else
                    {
                        // This is the lend-side mirror of the branch above, preferring the lend
                        // amount over the debit amount.
                        if (price < 0.00001 && lendQty > 0.00001)
                        {
                            if (Math.Abs(lendTotal) > 0.00001)
                                price = lendTotal / lendQty;
                            else if (Math.Abs(debitTotal) > 0.00001)
                                price = debitTotal / lendQty;
                        }

                        qty = lendQty;
                    }
                }
                // These values are the same ones written to the grid's price, quantity, debit and
                // lend cells below.
                this.voucherRows[rowNo].Qty = qty;
                this.voucherRows[rowNo].Price = price;
                this.voucherRows[rowNo].DebitTotal = debitTotal;
                this.voucherRows[rowNo].LendTotal = lendTotal;

                //外币
                this.voucherRows[rowNo].UseForeign = vchDetail.GetValue<string>("checkwaibiid", "0") != "0";
                if (this.voucherRows[rowNo].UseForeign)
                {
                    this.voucherRows[rowNo].DebitForeignTotal = wdebitTotal;
                    this.voucherRows[rowNo].LendForeignTotal = wlendTotal;
                    this.voucherRows[rowNo].RateForeign = vchDetail.GetValue<double>("wrate", 0d);
                    this.voucherRows[rowNo].RateError = vchDetail.GetValue<double>("maxerror", 0d);
                    this.voucherRows[rowNo].KindForeign = vchDetail.GetValue<string>("flat", string.Empty);
                }

                // A single foreign row is enough to make OutMoney true for the whole voucher.
                if (this.voucherRows[rowNo].UseForeign == true) this.OutMoney = true;
                // ForeignId and the currency full name are copied for every row, foreign or not.
                this.voucherRows[rowNo].ForeignId = vchDetail.GetValue<int>("foreignid", 0);
                this.voucherRows[rowNo].WFullName = vchDetail.GetValue<string>("wfullname", string.Empty);

                this.voucherRows[rowNo].Memo = vchDetail.GetValue<string>("comment", string.Empty);

                // Grid rows are 1-based, so voucherRows[rowNo] appears on grid row rowNo + 1.
                int row = rowNo + 1;
                this.accountGrid.Set_Cells_SubjectCode(row, vchDetail.GetValue<string>("ausercode", string.Empty));
                this.accountGrid.Set_Cells_Subject(row, vchDetail.GetValue<string>("atypename", string.Empty));
                this.accountGrid.Set_Cells_Abstract(row, vchDetail.GetValue<string>("comment", string.Empty));
                this.accountGrid.Set_Cells_Debit(row, debitTotal);
                this.accountGrid.Set_Cells_Lend(row, lendTotal);
                this.accountGrid.Set_Cells_Price(row, price);
                this.accountGrid.Set_Cells_Qty(row, qty);
                //使用外币
                if (this.voucherRows[rowNo].UseForeign == true)
                {
                    // The debit-side foreign amount is shown if non-zero, else the lend-side one.
                    // Example: wdebit 0 and wlend 40 shows 40, and both zero shows 0.
                    this.accountGrid.Set_Cells_OutMoney(row, wdebitTotal != 0 ? wdebitTotal : wlendTotal != 0 ? wlendTotal : 0);
                    this.accountGrid.Set_Cells_OutRate(row, vchDetail.GetValue<double>("wrate", 0d));
                    this.accountGrid.Set_Cells_OutKind(row, vchDetail.GetValue<string>("flat", string.Empty));
                }
                else
                {
                    // Non-foreign rows get their foreign money, rate and currency cells cleared,
                    // so no values stay behind from a reused grid row.
                    this.accountGrid.Set_Cells_OutMoney(row, 0);
                    this.accountGrid.Set_Cells_OutRate(row, 0);
                    this.accountGrid.Set_Cells_OutKind(row, string.Empty);
                }
                // rowNo advances only for kept lines, so kept lines fill grid rows 1, 2, 3 with no
                // gaps.
                rowNo++;
            }
            #endregion
        }

        /// <summary>
        /// 检查表格中是否存在外币
        /// </summary>
        /// <returns></returns>
        private bool CheckGridOutMoney()
        {
            // When the OutMoney flag is false, the method returns false at once without scanning
            // the rows.
            if (OutMoney == false)
                return false;

            // Grid row i maps to voucherRows[i - 1]. The scan returns true at the first foreign
            // row, and false if none of the RowCount rows is foreign.
            for (int i = 1; i <= accountGrid.RowCount; i++)
            {
                if (this.voucherRows[i - 1].UseForeign == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 根据凭证状态设置相关按钮的可见性
        /// </summary>
        private void SetButtonVisible()
        {
            // A reload disables the source-bill menu item. Otherwise the item is left in whatever
            // state it already had.
            if (isReLoad)
            {
                this.Form.miSourceBill.IsEnabled = false;
            }

            // Both flags must be exactly "T" (case-sensitive). The menu then points to the
            // original voucher, but only if the service returns a voucher code greater than 0 for
            // VchCode.
            if (redWord.Equals("T") && redOld.Equals("T"))
            {
                if (this.Service.GetRedVoucherCode(this.VchCode) > 0)
                {
                    this.Form.miViewOtherVoucher.Text = "原始凭证";
                    this.Form.miViewOtherVoucher.IsEnabled = true;
                }
                else
                    this.Form.miViewOtherVoucher.IsEnabled = false;
            }
            else if((!redWord.Equals("T")) && redOld.Equals("T"))
            {
                // redOld "T" with redWord anything else, including empty, points the menu at the
                // red-entry voucher.
                this.Form.miViewOtherVoucher.Text = "红冲凭证";
                this.Form.miViewOtherVoucher.IsEnabled = true;
            }
            else
                this.Form.miViewOtherVoucher.IsEnabled = false;

        }

        /// <summary>
        /// 是否为现金银行科目
        /// </summary>
        /// <returns></returns>
        private bool IfCashBank()
        {
            // Grid row i maps to voucherRows[i - 1], and the scan stops at the first row whose
            // account passes either check.
            for(int  i = 1;i <= accountGrid.RowCount;i++)
            {
                string atypeid = voucherRows[i - 1].AtypeID;
                // Each row costs up to two service calls. The second call is made only when the
                // first returns false.
                if (this.Service.CheckSetAtype(atypeid,"1") == true || this.Service.CheckSetAtype(atypeid, "2") == true)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 将之前存储的分录复制到grid中
        /// </summary>
        private void CopyDatatoBefore()
        {
            // Both flags are gathered across all rows and applied after the loop ends.
            bool hasOutMoney = false;//外币判断变量
            bool chkUsedtype = false;     //chkUsedtype 检查分录行是否有用途为3现金流量

            // Automatic totals are switched off while every cell is filled, then computed once by
            // CalcTotal and switched back on at the end.
            this.accountGrid.AutoCalcTotal = false;
            // The grid gets one row for every voucherRows entry, including any entry left over
            // from an earlier, longer load.
            this.accountGrid.RowCount = this.voucherRows.Count;
            for (int i = 0; i < this.voucherRows.Count; i++)
            {
                int row = i + 1;

                this.accountGrid.Set_Cells_SubjectCode(row, this.voucherRows[i].AUserCode);
                this.accountGrid.Set_Cells_Subject(row, this.voucherRows[i].AFullName);
                this.accountGrid.Set_Cells_Abstract(row, this.voucherRows[i].Memo);
                this.accountGrid.Set_Cells_Btype(row, this.voucherRows[i].BFullName);
                if (!string.IsNullOrEmpty(this.voucherRows[i].BFullName))
                {
                    // The unit caption follows IsClient only when a unit name is present. Rows
                    // without a unit name always show the Client caption.
                    this.accountGrid.Set_Cells_BtypeCaption(row,this.voucherRows[i].IsClient ? Client : Supplier);
                }
                else
                {
                    this.accountGrid.Set_Cells_BtypeCaption(row, Client);   
                }

                this.accountGrid.Set_Cells_Department(row, this.voucherRows[i].PFullName);
                this.accountGrid.Set_Cells_Person(row, this.voucherRows[i].EFullName);
                this.accountGrid.Set_Cells_Price(row, this.voucherRows[i].Price);
                this.accountGrid.Set_Cells_Qty(row, this.voucherRows[i].Qty);
                // With a settlement name the ticket cell shows "name:number". For example, name
                // "X" with bill number "12" gives "X:12"; without a name only "12" is shown.
                if (string.IsNullOrEmpty(this.voucherRows[i].JFullName))
                    this.accountGrid.Set_Cells_Ticket(row, this.voucherRows[i].BillNo);
                else
                    this.accountGrid.Set_Cells_Ticket(row, string.Format("{0}:{1}", this.voucherRows[i].JFullName, this.voucherRows[i].BillNo));
                this.accountGrid.Set_Cells_TicketDate(row, this.voucherRows[i].Jdate);
                this.accountGrid.Set_Cells_Item(row, this.voucherRows[i].MFullName);
                this.accountGrid.Set_Cells_Debit(row, this.voucherRows[i].DebitTotal);
                this.accountGrid.Set_Cells_Lend(row, this.voucherRows[i].LendTotal);

                // chkUsedtype latches to true on the first row whose usedtype is exactly "3".
                if (chkUsedtype == false) chkUsedtype = this.voucherRows[i].Usedtype == "3";
                if (this.voucherRows[i].UseForeign == true) hasOutMoney = true;

                //使用外币
                if (this.voucherRows[i].UseForeign == true)
                {
                    var wdebitTotal= this.voucherRows[i].DebitForeignTotal;
                    var wlendTotal = this.voucherRows[i].LendForeignTotal;
                    // The shown foreign amount is the absolute difference of the two foreign
                    // totals, negated if either total is negative. Example: wdebit 0 and wlend -50
                    // gives -50; wdebit 30 and wlend 0 gives 30.
                    double money = wdebitTotal < 0 || wlendTotal < 0 ? -Math.Abs(wdebitTotal - wlendTotal)  : Math.Abs(wdebitTotal - wlendTotal);
                    this.accountGrid.Set_Cells_OutMoney(row,money);
                    this.accountGrid.Set_Cells_OutRate(row, this.voucherRows[i].RateForeign);
                    this.accountGrid.Set_Cells_OutKind(row, this.voucherRows[i].KindForeign);
                }
                else
                {
                    this.accountGrid.Set_Cells_OutMoney(row, 0);
                    this.accountGrid.Set_Cells_OutRate(row, 0);
                    this.accountGrid.Set_Cells_OutKind(row, string.Empty);
                }

                // If the current cell is in this row's column 2 or column 1, its edit text is
                // reset to the account name or the memo, so the open editor matches the refreshed
                // cell.
                if (this.accountGrid.Row == row && this.accountGrid.Col == 2) this.accountGrid.EditText = this.voucherRows[i].AFullName;
                if (this.accountGrid.Row == row && this.accountGrid.Col == 1) this.accountGrid.EditText = this.voucherRows[i].Memo;

                // By default a row is editable unless it is read-only. The later settings in this
                // loop can only override this.
                this.accountGrid.SetRowEdit(row, !this.voucherRows[i].ReadOnly);

                #region 产成品入库单凭证部分参数
                // For read-only rows, the row is editable exactly when the Invputmodify system
                // setting is off, which replaces the default set just above.
                if (this.voucherRows[i].ReadOnly == true)
                {
                    this.accountGrid.SetRowEdit(row, !GlobalStaticParams.CheckSysCon(GlobalStaticParams.SysParams.Invputmodify));
                }
                // Each of ModeNo 1, 2 and 3 ties the voucher to a bill type, and a matching system
                // setting locks its rows. For ModeNo 1 with the first setting off, only
                // stock-account rows are locked, and only when a second setting is on.
                if (ModeNo == 1) //带有销售单据
                {
                    if (GlobalStaticParams.CheckSysCon(GlobalStaticParams.SysParams.OFvchStuffinvout) == true)//仓库出库
                    {
                        this.accountGrid.SetRowEdit(row, false);
                        // GridRowEdit is cleared only here and for ModeNo 2 and 3. Nothing in this
                        // method sets it back to true.
                        this.GridRowEdit = false;//凭证分录是否允许修改,用于保存凭证是验证
                    }
                    else if (this.Service.CheckAtypeIsStock(this.voucherRows[i].AtypeID) == true &&
                             GlobalStaticParams.CheckSysCon(GlobalStaticParams.SysParams.OFvchStuffoutfin))//存货科目
                    {
                        // This lock does not touch GridRowEdit, so it affects only the grid row
                        // itself.
                        this.accountGrid.SetRowEdit(row, false);
                    }
                }
                else if (ModeNo == 2)//带有采购单据
                {
                    if (GlobalStaticParams.CheckSysCon(GlobalStaticParams.SysParams.OFvchStuffBuyout) == true)//仓库出库
                    {
                        this.accountGrid.SetRowEdit(row, false);
                        this.GridRowEdit = false;//凭证分录是否允许修改,用于保存凭证是验证
                    }
                }
                else if(ModeNo==3)
                {
                    if (GlobalStaticParams.CheckSysCon(GlobalStaticParams.SysParams.OFvchStuffinadjust) == true)//仓库出库
                    {
                        this.accountGrid.SetRowEdit(row, false);
                        this.GridRowEdit = false;//凭证分录是否允许修改,用于保存凭证是验证
                    }
                }
                #endregion
            }

            // Vouchers with ModeNo 1, 2 or 3 cannot grow new rows automatically; any other ModeNo
            // allows it.
            this.accountGrid.CanAutoAppendRow = ModeNo != 1 && ModeNo != 2 && ModeNo != 3;
            // OutMoney is recomputed from the rows, replacing its earlier value. If a row has
            // usedtype "3" and any row is foreign, foreign-money editing is then disabled.
            this.OutMoney = hasOutMoney;
            //如果是现金流量并且使用的为外币，现金流量需增加方向选项
            if ((chkUsedtype == true) && (hasOutMoney == true)) this.accountGrid.SetOutMoneyEditEnable(false);
            
            // Totals are recalculated once over all rows before automatic totals are switched back
            // on.
            this.accountGrid.CalcTotal();
            this.accountGrid.AutoCalcTotal = true;

            // Focus goes back to the voucher-type control after the grid is rebuilt.
            this.accountGrid.VoucherTypeSetFocus();
        }

        /// <summary>
        /// 转换人员核算
        /// </summary>
        private void OperatertoState()
        {
            // The checks run in priority order: Draft, then Accounted, Reviewed, CancelReviewed,
            // SetError, and finally UNReviewed. For example, a voucher with both a checker and a
            // bookkeeper id becomes Accounted.
            if (this.Draft)
                this.VchState = VoucherState.Draft;
            else if (!string.IsNullOrEmpty(voucher.VchAccountID))
                this.VchState = VoucherState.Accounted;
            else if (!string.IsNullOrEmpty(voucher.VchCheckID))
                this.VchState = VoucherState.Reviewed;
            else if (!string.IsNullOrEmpty(voucher.VchCancelID))
                this.VchState = VoucherState.CancelReviewed;
            else if (!string.IsNullOrEmpty(voucher.VchSetErrorID))
                this.VchState = VoucherState.SetError;
            else
                this.VchState = VoucherState.UNReviewed;

        }

        /// <summary>
        /// 设置凭证的各种状态
        /// </summary>
        private void SetVoucherStates()
        {
            #region 以下设置是否签认
            // The sign state depends on IsSign, which the loaders set when any row's account
            // passes CheckIsCashBank. Such a voucher is Signed once it has a cashier id, otherwise
            // UNSign.
            if (IsSign == true)
            {
                this.VchSignState = string.IsNullOrEmpty(voucher.VchCasherID) ? VoucherSignState.UNSign : VoucherSignState.Signed;
            }
            else
                this.VchSignState = VoucherSignState.NoSign;
            #endregion

            #region 以下设置是否红冲
            // Unlike SetButtonVisible, both flags are upper-cased here. redOld "T" with redWord
            // "T" gives HaveRedWord, redOld "T" alone gives UnSet, and anything else gives
            // NoRedWord.
            if (redOld.ToUpper() == "T")
            {
                this.VchRedState = redWord.ToUpper() == "T" ? VoucherRedState.HaveRedWord : VoucherRedState.UnSet;
            }
            else
            {
                this.VchRedState = VoucherRedState.NoRedWord;
            }
            #endregion

            #region 无录入凭证权限
            // Without the voucher-entry function right the action becomes read-only. This method
            // never sets ReadOnly back to false.
            if (!this.Service.CheckFunction("凭证录入"))
            {
                ReadOnly = true;
            }
            #endregion

            // The review state is computed last from the operator ids on the voucher object.
            OperatertoState();
        }

        /// <summary>
        /// 处理是否存在权限检查科目
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="failed"></param>
        private void CheckDlyLimit(int vchcode, Action failed = null)
        {
            // Because of short-circuit evaluation, the service is queried only when account-rights
            // checking is on and vchcode is positive. A result of exactly 1 fails, with failed as
            // the callback, which may be null.
            CheckError(this.checkATypeRights && vchcode > 0 && this.Service.CheckDlyLimit(vchcode) == 1, "部分会计科目没有权限，不能查看凭证。", failed);
        }

        #region 辅助核算地方的更新，性能提升

        /// <summary>
        /// 更新会计科目相关信息
        /// </summary>
        /// <param name="voucherRow"></param>
        private void ProcessATypeInfo(VoucherRow voucherRow)
        {
            //更新会计科目名称
            if (!string.IsNullOrEmpty(voucherRow.AtypeID))
            {
                // The user code comes from the local base-data cache, and the full name comes from
                // VoucherCommon.
                voucherRow.AUserCode = LocalBaseInfo.GetBasicLocalValueByString("atypecw", "ausercode", voucherRow.AtypeID);
                voucherRow.AFullName = VoucherCommon.GetATypeFullName(voucherRow.AtypeID);
            }
            else
            {
                // Clearing the code and name for an empty account id keeps stale text off the row.
                // The service lookup below still runs with the empty id.
                voucherRow.AUserCode = string.Empty;
                voucherRow.AFullName = string.Empty;
            }

            //更新会计科目的计量单位、外币使用情况、外币、外币汇率方向
            var atypeinfo = this.Service.GetATypeInfo(voucherRow.AtypeID);
            // With no account info, all foreign fields and the unit are reset, so the row becomes
            // non-foreign.
            if (atypeinfo == null)
            {
                voucherRow.Unit1 = string.Empty;
                voucherRow.UseForeign = false;
                voucherRow.KindForeign = string.Empty;
                voucherRow.WFullName = string.Empty;
                voucherRow.ForeignId = 0;
                voucherRow.RateError = 0;
            }
            else
            {
                voucherRow.Unit1 = atypeinfo.GetValue<string>("qtyunit", string.Empty);
                // When the account has no foreign currency, UseForeign becomes false, but the
                // currency code, name, id and allowed rate error are left as they were.
                voucherRow.UseForeign = atypeinfo.GetValue<bool>("checkwaibi", false);
                if (voucherRow.UseForeign == true)
                {
                    voucherRow.KindForeign = atypeinfo.GetValue<string>("flat", string.Empty);
                    voucherRow.WFullName = atypeinfo.GetValue<string>("name", string.Empty);
                    voucherRow.ForeignId = atypeinfo.GetValue<int>("checkwaibiid", 0);
                    voucherRow.RateError = atypeinfo.GetValue<double>("maxerror", 0d);
                }
            }
        }
        /// <summary>
        /// 更新部门相关信息
        /// </summary>
        /// <param name="voucherRow"></param>
        /// <param name="assFlag"></param>
        private void ProcessDepartment(VoucherRow voucherRow, IHashObject assFlag)
        {
            //清除非法空白
            if (!string.IsNullOrEmpty(voucherRow.AtypeID) && !assFlag.GetValue<bool>("checkdep"))
            {
                // Department data is cleared only when an account is set and does not use
                // department accounting. A row with no account keeps and refreshes its department,
                // whatever the flags say.
                voucherRow.PtypeID = string.Empty;
                voucherRow.PUserCode = string.Empty;
                voucherRow.PFullName = string.Empty;
            }
            else
            {
                //对非空白的部分进行赋值
                if (string.IsNullOrEmpty(voucherRow.PtypeID) && !string.IsNullOrEmpty(voucherRow.PUserCode))
                    voucherRow.PtypeID = this.Service.GetDepartmentIdByCode(voucherRow.PUserCode);

                // By this point an empty id may have been resolved from the user code through the
                // service. A known id then refreshes the code and name from local base data, so a
                // typed code is normalized to the stored one.
                if (!string.IsNullOrEmpty(voucherRow.PtypeID))
                {
                    voucherRow.PUserCode = LocalBaseInfo.GetBasicLocalValueByString("department", "dusercode", voucherRow.PtypeID);
                    voucherRow.PFullName = LocalBaseInfo.GetBasicLocalValueByString("department", "dfullname", voucherRow.PtypeID);
                }
                else
                {
                    voucherRow.PUserCode = string.Empty;
                    voucherRow.PFullName = string.Empty;
                }
            }
        }
        /// <summary>
        /// 更新员工相关信息
        /// </summary>
        /// <param name="voucherRow"></param>
        /// <param name="assFlag"></param>
        private void ProcessEmployee(VoucherRow voucherRow, IHashObject assFlag)
        {
            //清除非法空白
            if (!string.IsNullOrEmpty(voucherRow.AtypeID) && !assFlag.GetValue<bool>("checketype"))
            {
                // This follows the same rule as departments, using the "checketype" flag for
                // employee accounting.
                voucherRow.ETypeID = string.Empty;
                voucherRow.EUserCode = string.Empty;
                voucherRow.EFullName = string.Empty;
            }
            else
            {
                //对非空白的部分进行赋值
                if (string.IsNullOrEmpty(voucherRow.ETypeID) && !string.IsNullOrEmpty(voucherRow.EUserCode))
                    voucherRow.ETypeID = this.Service.GetEmployeeIdByCode(voucherRow.EUserCode);

                // A found id rewrites the code and name from the local employee data. No id clears
                // both fields.
                if (!string.IsNullOrEmpty(voucherRow.ETypeID))
                {
                    voucherRow.EUserCode = LocalBaseInfo.GetBasicLocalValueByString("employee", "eusercode", voucherRow.ETypeID);
                    voucherRow.EFullName = LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", voucherRow.ETypeID);
                }
                else
                {
                    voucherRow.EUserCode = string.Empty;
                    voucherRow.EFullName = string.Empty;
                }
            }
        }
        /// <summary>
        /// 更新客户相关信息
        /// </summary>
        /// <param name="voucherRow"></param>
        /// <param name="assFlag"></param>
        private void ProcessCustomer(VoucherRow voucherRow, IHashObject assFlag)
        {
            //清除非法空白
            if (!string.IsNullOrEmpty(voucherRow.AtypeID) && !assFlag.GetValue<bool>("checkclient"))
            {
                // Customers and vendors share BtypeID, BUserCode and BFullName. If both
                // ProcessCustomer and ProcessVendor run on the same row, the one called later
                // decides, since either can clear or overwrite these fields.
                voucherRow.BtypeID = string.Empty;
                voucherRow.BUserCode = string.Empty;
                voucherRow.BFullName = string.Empty;
            }
            else
            {
                //对非空白的部分进行赋值
                if (string.IsNullOrEmpty(voucherRow.BtypeID) && !string.IsNullOrEmpty(voucherRow.BUserCode))
                    voucherRow.BtypeID = this.Service.GetBTypeIdByCode(voucherRow.BUserCode, true);

                // Customer codes are resolved with the service flag set to true. The refreshed
                // code and name come from the customer part of the local data.
                if (!string.IsNullOrEmpty(voucherRow.BtypeID))
                {
                    // These keys differ from the vendor ones, so a vendor id kept here is looked
                    // up in the customer data.
                    voucherRow.BUserCode = LocalBaseInfo.GetBasicLocalValueByString("bctype", "bcbusercode", voucherRow.BtypeID);
                    voucherRow.BFullName = LocalBaseInfo.GetBasicLocalValueByString("bctype", "bcbfullname", voucherRow.BtypeID);
                }
                else
                {
                    voucherRow.BUserCode = string.Empty;
                    voucherRow.BFullName = string.Empty;
                }
            }
        }
        /// <summary>
        /// 更新厂商相关信息
        /// </summary>
        /// <param name="voucherRow"></param>
        /// <param name="assFlag"></param>
        private void ProcessVendor(VoucherRow voucherRow, IHashObject assFlag)
        {
            //清除非法空白
            if (!string.IsNullOrEmpty(voucherRow.AtypeID) && !assFlag.GetValue<bool>("checkbtype"))
            {
                // Vendor data is cleared when an account is set but the "checkbtype" flag is
                // false.
                voucherRow.BtypeID = string.Empty;
                voucherRow.BUserCode = string.Empty;
                voucherRow.BFullName = string.Empty;
            }
            else
            {
                //对非空白的部分进行赋值
                if (string.IsNullOrEmpty(voucherRow.BtypeID) && !string.IsNullOrEmpty(voucherRow.BUserCode))
                    voucherRow.BtypeID = this.Service.GetBTypeIdByCode(voucherRow.BUserCode, false);

                // Vendor codes are resolved with the service flag set to false, and the name and
                // code are taken from the vendor part of the local data.
                if (!string.IsNullOrEmpty(voucherRow.BtypeID))
                {
                    voucherRow.BUserCode = LocalBaseInfo.GetBasicLocalValueByString("bvtype", "bvusercode", voucherRow.BtypeID);
                    voucherRow.BFullName = LocalBaseInfo.GetBasicLocalValueByString("bvtype", "bvfullname", voucherRow.BtypeID);
                }
                else
                {
                    voucherRow.BUserCode = string.Empty;
                    voucherRow.BFullName = string.Empty;
                }
            }
        }
        /// <summary>
        /// 更新项目相关信息
        /// </summary>
        /// <param name="voucherRow"></param>
        /// <param name="assFlag"></param>
        private void ProcessMType(VoucherRow voucherRow, IHashObject assFlag)
        {
            //清除非法空白
            if (!string.IsNullOrEmpty(voucherRow.AtypeID) && !assFlag.GetValue<bool>("checkmtype"))
            {
                // Project data is cleared under the same rule, using the "checkmtype" flag.
                voucherRow.Mtypeid = string.Empty;
                voucherRow.MUserCode = string.Empty;
                voucherRow.MFullName = string.Empty;
            }
            else
            {
                //对非空白的部分进行赋值
                if (string.IsNullOrEmpty(voucherRow.Mtypeid) && !string.IsNullOrEmpty(voucherRow.MUserCode))
                    voucherRow.Mtypeid = this.Service.GetMTypeIdByCode(voucherRow.MUserCode);

                // A resolved project id refreshes the code and name. No id leaves both empty.
                if (!string.IsNullOrEmpty(voucherRow.Mtypeid))
                {
                    voucherRow.MUserCode = LocalBaseInfo.GetBasicLocalValueByString("mtype", "musercode", voucherRow.Mtypeid);
                    voucherRow.MFullName = LocalBaseInfo.GetBasicLocalValueByString("mtype", "mfullname", voucherRow.Mtypeid);
                }
                else
                {
                    voucherRow.MUserCode = string.Empty;
                    voucherRow.MFullName = string.Empty;
                }
            }
        }
        /// <summary>
        /// 更新结算相关信息
        /// </summary>
        /// <param name="voucherRow"></param>
        /// <param name="assFlag"></param>
        private void ProcessSettle(VoucherRow voucherRow, IHashObject assFlag)
        {
            //清除非法空白
            if (!string.IsNullOrEmpty(voucherRow.AtypeID) && !assFlag.GetValue<bool>("checkjtype"))
            {
                // Settlement data is cleared under the same rule, using the "checkjtype" flag.
                // CopyDatatoBefore uses JFullName to build the ticket text.
                voucherRow.Jtypeid = string.Empty;
                voucherRow.JUserCode = string.Empty;
                voucherRow.JFullName = string.Empty;
            }
            else
            {
                //对非空白的部分进行赋值
                if (string.IsNullOrEmpty(voucherRow.Jtypeid) && !string.IsNullOrEmpty(voucherRow.JUserCode))
                    voucherRow.Jtypeid = this.Service.GetSettleIdByCode(voucherRow.JUserCode);

                // A settlement id found here, either kept or resolved from the code, refreshes the
                // settlement code and name shown in the ticket cell.
                if (!string.IsNullOrEmpty(voucherRow.Jtypeid))
                {
                    voucherRow.JUserCode = LocalBaseInfo.GetBasicLocalValueByString("jtype", "jusercode", voucherRow.Jtypeid);
                    voucherRow.JFullName = LocalBaseInfo.GetBasicLocalValueByString("jtype", "jfullname", voucherRow.Jtypeid);
                }
                else
                {
                    voucherRow.JUserCode = string.Empty;
                    voucherRow.JFullName = string.Empty;
                }
            }
        }
        #endregion
    }
}
