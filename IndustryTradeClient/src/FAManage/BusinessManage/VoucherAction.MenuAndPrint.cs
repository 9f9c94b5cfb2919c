namespace IndustryTradeClient.FAManage.BusinessManage
{
    using Carpa.Collections;
    using Carpa.Common;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using ClientCommonLibrary.Common;
    using CommonClient.BaseTypeInfo;
    using CommonClient.CommonBox;
    using Grasp.IndustryTrade.Controls.CMControls;
    using IndustryTradeClient.FAManage.Common;
    using IndustryTradeClient.FAManage.Report;
    using IndustryTradeServer.FAManage.BusinessManage.Proxy;
    using IndustryTradeServer.FAManage.Common.Proxy;
    using System;
    using System.ComponentModel;

    public partial class VoucherAction : FAManageAction<VoucherForm, VoucherServiceProxy>
    {
        internal void miDelete_Click(object sender, EventArgs e)
        {
            // Every voucher operation is refused on a query-only account set, so this check comes
            // before the permission and state checks.
            this.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行凭证操作。", null);
            this.CanModifyOtherInputDly(voucher.VchInputID, null);
            this.CheckDetailLimit(FuncDetailPowers.VoucherDelete, "删除", null);
            // A red reversal voucher (Changeback) can be deleted even when the form is read-only.
            // Any other read-only voucher is refused here.
            this.CheckError(this.ReadOnly && (this.VchRedState != VoucherRedState.Changeback), "凭证为只读状态，不能删除。", null);
            this.CheckError(this.VchCode <= 0, "凭证还没有保存，不用删除。", null);
            // ModeNo 1 with a negative InType marks a voucher made by the month-end cost
            // carry-over. Such a voucher can only be removed by un-closing that period, so it is
            // refused here.
            this.CheckError((this.ModeNo == 1) && (this.InType < 0), "这张凭证是进销存月末结转成本时产生的，只能在进销存期间反结账时删除。", null);
            this.CheckError(this.VchRedState == VoucherRedState.Changebacked, "凭证已被红冲,不能删除。", null);
            // A Complete voucher may only be deleted by the operator who entered it. Other states
            // rely on CanModifyOtherInputDly above.
            this.CheckError((this.VchState == VoucherState.Complete) && (this.voucher.VchInputID != GlobalStaticParams.CurrOperatorName), "不是您的凭证，您不能删除。", null);
            this.CheckError(this.VchSignState == VoucherSignState.Over, "凭证已经被出纳签字，不能删除。", null);
            string message = string.Empty;
            // Vouchers made by another module (1, 2 or 3) are first checked against that module's
            // "cannot modify" setting. Each then gets its own warning, because deleting one can
            // leave that module's data out of step with the ledger.
            if (this.ModeNo == 1)
            {
                this.CheckError(GlobalStaticParams.CheckSysCon(105), "根据您的配置\"进销存模块生成的凭证不能修改\"，不能删除进销存生成的凭证。", null);
                message = "该凭证由业务单据生成，删除后可能导致业务数据与账务数据不等，是否继续执行？";
            }
            else if (this.ModeNo == 2)
            {
                this.CheckError(GlobalStaticParams.CheckSysCon(124), "根据您的配置\"固定资产模块生成的凭证不能修改\"，不能删除固定资产生成的凭证。", null);
                message = "该凭证由固定资产模块生成，删除后可能导致固定资产数据与账务数据不等，是否继续执行？";
            }
            else if (this.ModeNo == 3)
            {
                this.CheckError(GlobalStaticParams.CheckSysCon(125), "根据您的配置\"工资模块生成的凭证不能修改\"，不能删除工资模块生成的凭证。", null);
                message = "该凭证由工资模块生成，删除后可能导致工资数据与账务数据不等，是否继续执行？";
            }
            else
            {
                message = "凭证删除后，将不能恢复。您真的要删除这张凭证吗？";
            }
            // The form is reset to a new voucher only after the user confirms and the delete has
            // run.
            this.Confirm(message,
                         () => { this.Delete(this.VchCode); this.New(); },
                         null);
        }

        // Kept out of the build (VOUCHER_WORKBENCH is never defined): it works on the tabbed voucher
        // workbench that hosts this page (VoucherMainAction, VchMainForm, TopCurrTab, AccountForm,
        // CurrAction, TabLoading, ClearNotCancelTab, BeforeNewCondition/Conditional, ...), on a
        // Save() that answers bool and on Voucher fields (VchAkbnm, VchMggnm, ..., VoucherRowList)
        // that no file, proxy or server holds; the workbench's types can't be known from these calls.
#if VOUCHER_WORKBENCH
        /// <summary>
        /// The same command both voids and restores a voucher. The ok delegate decides which from
        /// the current VchState, and the two callbacks of CheckModifyAndSave handle the screen
        /// side.
        /// </summary>
        internal void miCancellation_Click(object sender, EventArgs e)
        {
            Action ok;
            this.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行凭证操作。", null);
            this.CheckDetailLimit(FuncDetailPowers.VoucherCancellation, "作废", null);
            // Nothing happens for an unsaved voucher (code 0) or one that is already in the Cancel
            // state.
            if ((this.VchCode != 0) && (this.VchState != VoucherState.Cancel))
            {
                // Only positive codes are looked up on the server; a negative code skips the
                // existence check. If the voucher was deleted elsewhere, the grid is hidden while
                // the message shows and brought back when it closes.
                if (this.VchCode > 0)
                {
                    if (!base.Service.VoucherExists(this.VchCode))
                    {
                        this.HideAccountGrid();
                        // messageBoxCount goes up before the box opens and down in its closed
                        // handler, so the count always tracks the boxes still open.
                        this.messageBoxCount++;
                        MessageBox.Show("凭证已经被删除，不能作废。", (MessageBoxShowClosedHandler) (() => {
                            this.messageBoxCount--;
                            this.ShowAccountGrid();
                        }));
                        return;
                    }
                }
                this.accountGrid.VoucherTypeSetFocus();
                ok = delegate {
                    if (this.VchCode != 0)
                    {
                        // A ModeNo 2 voucher cannot be voided while the FixAndCw setting is "0".
                        this.CheckError((this.ModeNo == 2) && (((FAManageServiceProxy) base.Service).GetSysValue("FixAndCw") == "0"), "凭证对应有固定资产，不能作废。", null);
                        this.CheckError(this.Draft, "该凭证还未完成，不能作废。", null);
                        this.CheckError(!string.IsNullOrEmpty(this.Cashier), "凭证已经出纳签字，不能作废。", null);
                        this.CheckError((this.VchState == VoucherState.Checked) || (this.VchState == VoucherState.Booked), "凭证已经审核，不能作废。", null);
                        // States ordered below UnAudit fall through with no action. This relies on
                        // the order of the VoucherState values.
                        if (this.VchState >= VoucherState.UnAudit)
                        {
                            bool isCancel = false;
                            // The action is shared by the void and restore paths. isCancel is true
                            // only on the void path; only then is the assist data saved and
                            // checked again, and CurrencyAnalysis run after the save.
                            Action action = delegate {
                                if (isCancel)
                                {
                                    base.SaveCompelAssist(this.VchCode);
                                    base.materialAssistExists = base.Service.MaterialAssistCheck(this.VchCode);
                                    // ModifyAssist runs only when at least one of the four assist
                                    // kinds exists for this voucher.
                                    if (((base.materialAssistExists || base.assistExists) || base.tradeAssistExists) || base.currencyAssistExists)
                                    {
                                        base.ModifyAssist(this.VchCode);
                                    }
                                }
                                this.VchState = VoucherState.Cancel;
                                base.AccountForm.VchState = this.VchState;
                                this.voucher.VchState = VoucherState.Cancel;
                                this.SChanged = true;
                                // The state is written to three places before Save, so that the
                                // form, the account form and the voucher object all agree on
                                // Cancel.
                                if (this.Save())
                                {
                                    base.ShowDataChanged(ClientCommonLibrary.Common.DataAction.VoucherCancellation);
                                    base.AccountForm.UpdateAfter(true, true);
                                    if (isCancel)
                                    {
                                        base.CurrencyAnalysis();
                                    }
                                    else
                                    {
                                        base.AccountForm.InitVoucherState();
                                    }
                                }
                                else
                                {
                                    this.VchState = VoucherState.UnAudit;
                                    base.AccountForm.VchState = this.VchState;
                                    this.voucher.VchState = VoucherState.UnAudit;
                                    this.SChanged = false;
                                }
                            };
                            // UnAudit and Complete vouchers take the void path. A voucher whose
                            // date lies in a later period than the current one cannot be voided.
                            if ((this.VchState == VoucherState.UnAudit) || (this.VchState == VoucherState.Complete))
                            {
                                this.CanModifyOtherInputDly(this.voucher.VchInputID, null);
                                this.CheckError((this.ModeNo == 1) && (this.InType < 0), "这张凭证是进销存月末结转成本时产生的，不能作废。", null);
                                this.CheckError(base.Service.DateToSixPeriod(this.VoucherDate.ToString("yyyy-MM-dd")) > ((FAManageServiceProxy) base.Service).GetPeriod(), "凭证日期与当前期间不符，不能作废。", null);
                                this.CheckError(this.UsedType == 3, "此凭证是汇兑损益产生凭证，不能作废。", null);
                                this.CheckError(this.VchRedState == VoucherRedState.Changebacked, "凭证已经被红冲，不能作废。", null);
                                // isCancel is set only after every void check has passed, so a
                                // failed check leaves the action in its restore form.
                                isCancel = true;
                                if (this.ModeNo == 1)
                                {
                                    this.CheckError(GlobalStaticParams.CheckSysCon(105), "根据您的配置\"进销存模块生成的凭证不能修改\"，不能作废进销存生成的凭证。", null);
                                    // For module-made vouchers the action runs from the confirm
                                    // callback, and the return stops it running a second time
                                    // below. For all other vouchers it runs straight away at the
                                    // end.
                                    this.Confirm("该凭证由业务单据生成，作废后可能导致业务数据与账务数据不等，是否继续执行？", action, null);
                                    return;
                                }
                                if (this.ModeNo == 2)
                                {
                                    this.CheckError(GlobalStaticParams.CheckSysCon(124), "根据您的配置\"固定资产模块生成的凭证不能修改\"，不能作废固定资产生成的凭证。", null);
                                    this.Confirm("该凭证由固定资产模块生成，作废后可能导致固定资产数据与账务数据不等，是否继续执行？", action, null);
                                    return;
                                }
                                if (this.ModeNo == 3)
                                {
                                    this.CheckError(GlobalStaticParams.CheckSysCon(125), "根据您的配置\"工资模块生成的凭证不能修改\"，不能作废工资生成的凭证。", null);
                                    this.Confirm("该凭证由工资模块生成，作废后可能导致工资数据与账务数据不等，是否继续执行？", action, null);
                                    return;
                                }
                            }
                            else
                            {
                                // Apart from UnAudit and Complete, only LockSettled goes on to the
                                // restore path. Any other state returns without change.
                                if (this.VchState != VoucherState.LockSettled)
                                {
                                    return;
                                }
                                // A restore is refused once the voucher's period has been closed.
                                this.CheckError(this.PeriodIsSettled(base.Service.DateToSixPeriod(this.VoucherDate.ToString("yyyy-MM-dd"))), "凭证所属的会计期间已经结账，不能恢复。", null);
                            }
                            action();
                        }
                    }
                };
                // The first callback applies when the voucher is being voided, the second when it
                // is being restored. Each has an unchanged branch and a branch that saves pending
                // edits first.
                this.CheckModifyAndSave(() => {
                            base.TopCurrTab.SetTabDisabled(true);
                            Action action2 = delegate {
                                ok();
                            };
                            Action action3 = delegate {
                                this.VchState = VoucherState.UnAudit;
                                this.ShowDataChanged(ClientCommonLibrary.Common.DataAction.Modify);
                                this.SChanged = false;
                                base.ClearNotCancelTab(base.CurrAction, 2);
                            };
                            // With no pending edits, ok runs and the form is then set back to
                            // UnAudit with a clean flag.
                            if (!this.SChanged)
                            {
                                action2();
                                action3();
                            }
                            else
                            {
                                // A voucher still carrying the generic name "凭证" gets the name
                                // "收款凭证" before it is saved.
                                if (this.voucher.VchName == "凭证")
                                {
                                    this.voucher.VchName = "收款凭证";
                                }
                                // The header fields are reloaded from the voucher object, and the
                                // rows and assist data are written back, so that Save stores a
                                // consistent record.
                                this.VoucherDate = this.voucher.VchDate;
                                this.Summary = this.voucher.VchAkbnm;
                                this.Master = this.voucher.VchMggnm;
                                this.Checker = this.voucher.VchOggnm;
                                this.Booker = this.voucher.VchRggnm;
                                this.Cashier = this.voucher.VchApgnm;
                                this.Maker = this.voucher.VchPggid + " " + this.voucher.VchPname;
                                this.VchState = this.voucher.VchState;
                                this.Attach = this.voucher.Annex;
                                this.UsedType = this.voucher.UsedType;
                                this.voucher.Tra1 = this.Title;
                                this.voucher.VoucherRowList = this.voucherRows;
                                base.TransAssVocherAssist();
                                this.accountGrid.TransVoucherData(this.voucherRows);
                                this.FormToVoucher();
                                this.AccountGrid.VoucherState = VoucherState.UnAudit;
                                // ok runs only after the pending edits have been saved. If the
                                // save fails, the form falls back to UnAudit and nothing is
                                // voided.
                                if (this.Save())
                                {
                                    action2();
                                }
                                else
                                {
                                    action3();
                                }
                            }
                            // The tab is disabled for the whole operation and enabled again at the
                            // end. The grid's ModeNo is synced back from the form in both
                            // branches.
                            this.accountGrid.ModeNo = this.ModeNo;
                            base.TopCurrTab.SetTabDisabled(false);
                }, delegate {
                    Action action2 = delegate {
                        base.TopCurrTab.SetTabDisabled(true);
                        this.VchState = VoucherState.Complete;
                        this.AccountForm.VchState = VoucherState.Complete;
                        this.voucher.VchState = VoucherState.Complete;
                        this.ShowDataChanged(ClientCommonLibrary.Common.DataAction.Modify);
                        base.CanSave = true;
                        this.SChanged = true;
                        this.Save();
                        base.AccountForm.UpdateAfter();
                        base.ClearNotCancelTab(base.CurrAction, 1);
                        base.TopCurrTab.SetTabDisabled(false);
                    };
                    Action action3 = delegate {
                        this.VchState = VoucherState.LockSettled;
                        this.ShowDataChanged(ClientCommonLibrary.Common.DataAction.Modify);
                        this.SChanged = false;
                        base.ClearNotCancelTab(base.CurrAction, 2);
                    };
                    base.TopCurrTab.SetTabDisabled(true);
                    if (!this.SChanged)
                    {
                        action2();
                        action3();
                    }
                    else
                    {
                        this.VoucherDate = this.voucher.VchDate;
                        this.Summary = this.voucher.VchAkbnm;
                        this.Master = this.voucher.VchMggnm;
                        this.Checker = this.voucher.VchOggnm;
                        this.Booker = this.voucher.VchRggnm;
                        this.Cashier = this.voucher.VchApgnm;
                        this.Maker = this.voucher.VchPggid + " " + this.voucher.VchPname;
                        this.VchState = this.voucher.VchState;
                        this.Attach = this.voucher.Annex;
                        this.UsedType = this.voucher.UsedType;
                        this.voucher.Tra1 = this.Title;
                        this.voucher.VoucherRowList = this.voucherRows;
                        base.TransAssVocherAssist();
                        this.accountGrid.TransVoucherData(this.voucherRows);
                        this.FormToVoucher();
                        // The state is set to LockSettled just before Save. After a successful
                        // save it is set to Cancel and then to Complete by action2; after a failed
                        // one it stays LockSettled.
                        this.VchState = VoucherState.LockSettled;
                        if (this.Save())
                        {
                            this.VchState = VoucherState.Cancel;
                            action2();
                        }
                        else
                        {
                            this.VchState = VoucherState.LockSettled;
                            action3();
                        }
                    }
                    this.accountGrid.ModeNo = this.ModeNo;
                    base.TopCurrTab.SetTabDisabled(false);
                });
            }
        }
#endif

        internal void miRed_Click(object sender, EventArgs e)
        {
            string message;
            this.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行凭证操作。", null);
            this.CheckDetailLimit(FuncDetailPowers.VoucherRed, "红冲", null);
            if ((this.VchCode != 0) && (this.VchState != VoucherState.Cancel))
            {
                message = string.Empty;
                this.CheckError((this.ModeNo == 1) && (this.InType < 0), "这张凭证是进销存月末结转成本时产生的，不能红冲。", null);
                if (this.ModeNo == 1)
                {
                    this.CheckError(GlobalStaticParams.CheckSysCon(105), "根据您的配置\"进销存模块生成的凭证不能修改\"，不能红冲进销存生成的凭证。", null);
                    message = "该凭证由业务单据生成，红冲后可能导致业务数据与账务数据不等，是否继续执行？";
                }
                else if (this.ModeNo == 2)
                {
                    this.CheckError(GlobalStaticParams.CheckSysCon(124), "根据您的配置\"固定资产模块生成的凭证不能修改\"，不能红冲固定资产生成的凭证。", null);
                    message = "该凭证由固定资产模块生成，红冲后可能导致固定资产数据与账务数据不等，是否继续执行？";
                }
                else if (this.ModeNo == 3)
                {
                    this.CheckError(GlobalStaticParams.CheckSysCon(125), "根据您的配置\"工资模块生成的凭证不能修改\"，不能红冲工资生成的凭证。", null);
                    message = "该凭证由工资模块生成，红冲后可能导致工资数据与账务数据不等，是否继续执行？";
                }
                else
                {
                    message = "您真的要对这张凭证进行红字反冲吗？";
                }
                // The state checks run inside the confirm callback, so they test the voucher as it
                // is when the user agrees.
                this.Confirm(message,
                             () => { this.CheckError(this.VchState == VoucherState.LockSettled, "凭证已经作废，不能进行红字反冲。", null);
                        // Unless JXCANDCW is "1", a ModeNo 1 voucher must be reversed from the
                        // business history view, not from here.
                        this.CheckError((((FAManageServiceProxy) base.Service).GetSysValue("JXCANDCW") != "1") && (this.ModeNo == 1), "这张凭证是由物流单据产生，不能在本模块进行红字反冲。\r\n请在[经营历程]中进行红冲。", null);
                        // Only a Booked voucher can be reversed. A voucher that was already
                        // reversed cannot be reversed again, and neither can a reversal voucher
                        // itself.
                        this.CheckError(this.VchState != VoucherState.Booked, "这张凭证还未记账，不能进行红字反冲。", null);
                        this.CheckError(this.UsedType == 3, "此凭证是汇兑损益产生凭证，不能红冲。", null);
                        this.CheckError(this.VchRedState == VoucherRedState.Changebacked, "这张凭证已被红冲过，不能再次被红冲。", null);
                        this.CheckError(this.VchRedState == VoucherRedState.Changeback, "这张凭证是红冲凭证，不能被红冲。", null);
                        this.ChargeOff(this.VchCode); },
                             null);
            }
        }

        internal void miCleanUp_Click(object sender, EventArgs e)
        {
            this.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行凭证操作。", null);
            if (this.CheckVoucherLimit("凭证整理"))
            {
                this.HideAccountGrid();
                AccountCleanUpAction action = new AccountCleanUpAction();
                action.Form.Closed += new EventHandler((object form, EventArgs error) => {
                    this.ShowAccountGrid();
                });
                action.Form.ShowModal();
            }
        }

        internal void miDLSwitch_Click(object sender, EventArgs e)
        {
            if (!this.ReadOnly)
            {
                this.accountGrid.ExchangeDebitLend();
            }
        }

        internal void miForeignEqual_Click(object sender, EventArgs e)
        {
            // This runs only when foreign currency is on, the current row has a non-zero rate, and
            // the row has an amount on either side.
            if ((this.OutMoney && (this.accountGrid.Get_Cells_OutRate(this.accountGrid.Row) != 0.0)) && ((this.accountGrid.Get_Cells_Debit(this.accountGrid.Row) != 0.0) || (this.accountGrid.Get_Cells_Lend(this.accountGrid.Row) != 0.0)))
            {
                // Automatic totalling is paused so that the totals are worked out once, in
                // CalcTotal, after the cells change.
                this.accountGrid.AutoCalcTotal = false;
                double amount = 0.0;
                switch (((VoucherColumn) this.accountGrid.Col))
                {
                    // From a home-currency column, foreign = amount / rate. A debit of 700 at rate
                    // 7 gives a foreign amount of 100. The debit is used unless it is zero, in
                    // which case the credit is used.
                    case VoucherColumn.Debit:
                    case VoucherColumn.Lend:
                        amount = (this.accountGrid.Get_Cells_Debit(this.accountGrid.Row) == 0.0) ? this.accountGrid.Get_Cells_Lend(this.accountGrid.Row) : this.accountGrid.Get_Cells_Debit(this.accountGrid.Row);
                        this.accountGrid.Set_Cells_OutMoney(this.accountGrid.Row, amount / this.accountGrid.Get_Cells_OutRate(this.accountGrid.Row));
                        this.SChanged = true;
                        break;

                    // From the foreign column, amount = rate × foreign. Rate 7 × 100 = 700,
                    // written to the debit if the row has a debit, otherwise to the credit.
                    case VoucherColumn.Foreign:
                        amount = this.accountGrid.Get_Cells_OutRate(this.accountGrid.Row) * this.accountGrid.Get_Cells_OutMoney(this.accountGrid.Row);
                        if (this.accountGrid.Get_Cells_Debit(this.accountGrid.Row) != 0.0)
                        {
                            this.accountGrid.Set_Cells_Debit(this.accountGrid.Row, amount);
                        }
                        else
                        {
                            this.accountGrid.Set_Cells_Lend(this.accountGrid.Row, amount);
                        }
                        double qty = this.accountGrid.Get_Cells_Qty(this.accountGrid.Row);
                        // Unit price = amount / quantity: 700 / 4 = 175. A quantity of zero gives
                        // a price of 0 instead of a division by zero.
                        this.accountGrid.Set_Cells_Price(this.accountGrid.Row, (qty == 0.0) ? 0.0 : (amount / qty));
                        this.SChanged = true;
                        break;
                }
                this.accountGrid.CalcTotal();
                this.accountGrid.AutoCalcTotal = true;
            }
        }

        internal void miAssDetail_Click(object sender, EventArgs e)
        {
            // Vouchers of UsedType 3 are opened without the restriction check. Grid rows count
            // from 1, voucherRows from 0, hence Row - 1.
            bool isControlRestrict = this.UsedType != 3;
            int index = this.accountGrid.Row - 1;
            if (base.Service.CheckSubject(this.voucherRows[index].AtypeID, isControlRestrict))
            {
                this.HideAccountGrid();
                this.SetSubjectAssint(this.accountGrid.Row);
                this.FAssistantItem = AssistantItem.None;
                InputAssistantItems.InputAsstAcnt(base.Form, this.voucherRows[index].AtypeID, !this.ReadOnly, true, this.asstAcnt, AssistantItem.None, this.ModeNo, new InputAssistantItems.OnInputAssistantItemsSuccess(this.InputAssistantSucceed), this.accountGrid.Row, (sender2, closedArgs) => {
                    this.ShowAccountGrid();
                }, true, isControlRestrict);
            }
        }

        /// <summary>
        /// Adds up the grid rows that match the subject and all four assist keys. An empty key in
        /// assiParam matches only rows with an empty value for that key.
        /// </summary>
        private void CalcCurrentBalance(string atypeId, ref double debitTotal, ref double lendTotal, ref double wDebitTotal, ref double wLendTotal, ref double debitQty, ref double lendQty, IHashObject assiParam)
        {
            string btypeId = assiParam.GetValue<string>("BtypeId", "");
            string etypeId = assiParam.GetValue<string>("EtypeId", "");
            string dtypeId = assiParam.GetValue<string>("DtypeId", "");
            string mtypeId = assiParam.GetValue<string>("MtypeId", "");
            for (int i = 1; i <= this.accountGrid.RowCount; i++)
            {
                if ((((this.voucherRows[i - 1].AtypeID == atypeId) && (this.voucherRows[i - 1].BtypeID == btypeId)) && (this.voucherRows[i - 1].ETypeID == etypeId)) && ((this.voucherRows[i - 1].PtypeID == dtypeId) && (this.voucherRows[i - 1].Mtypeid == mtypeId)))
                {
                    // A debit of 1E-05 or less counts as none, so that row's credit, foreign
                    // amount and quantity go to the credit totals. A row with both sides zero
                    // therefore adds its foreign amount and quantity to the credit side.
                    if (Math.Abs(this.accountGrid.Get_Cells_Debit(i)) > 1E-05)
                    {
                        debitTotal += this.accountGrid.Get_Cells_Debit(i);
                        wDebitTotal += this.accountGrid.Get_Cells_OutMoney(i);
                        debitQty += this.accountGrid.Get_Cells_Qty(i);
                    }
                    else
                    {
                        lendTotal += this.accountGrid.Get_Cells_Lend(i);
                        wLendTotal += this.accountGrid.Get_Cells_OutMoney(i);
                        lendQty += this.accountGrid.Get_Cells_Qty(i);
                    }
                }
            }
        }

        internal void miViewBalance_Click(object sender, EventArgs e)
        {
            this.CheckDetailLimit(FuncDetailPowers.SubjectBalance, "科目余额", null);
            string atypeID = this.voucherRows[this.accountGrid.Row - 1].AtypeID;
            if (!string.IsNullOrEmpty(atypeID))
            {
                double debitTotal = 0.0;
                double lendTotal = 0.0;
                double wDebitTotal = 0.0;
                double wLendTotal = 0.0;
                double debitQty = 0.0;
                double lendQty = 0.0;
                IHashObject hashObject = new HashObject();
                hashObject["BtypeId"] = this.voucherRows[this.accountGrid.Row - 1].BtypeID;
                hashObject["EtypeId"] = this.voucherRows[this.accountGrid.Row - 1].ETypeID;
                hashObject["DtypeId"] = this.voucherRows[this.accountGrid.Row - 1].PtypeID;
                hashObject["MtypeId"] = this.voucherRows[this.accountGrid.Row - 1].Mtypeid;
                // For a LockSettled voucher all six figures stay 0 and the view opens with zeros.
                if (this.VchState != VoucherState.LockSettled)
                {
                    IHashObject aTypeBalanceByVoucher = base.Service.GetATypeBalanceByVoucher(atypeID, this.VchCode, hashObject);
                    // The server figures enter with their sign flipped and the on-screen rows are
                    // then added. Server debit 500 plus screen debit 300 gives -200.
                    debitTotal = -aTypeBalanceByVoucher.GetValue<double>("debittotal", 0.0);
                    lendTotal = -aTypeBalanceByVoucher.GetValue<double>("lendtotal", 0.0);
                    wDebitTotal = -aTypeBalanceByVoucher.GetValue<double>("wdebittotal", 0.0);
                    wLendTotal = -aTypeBalanceByVoucher.GetValue<double>("wlendtotal", 0.0);
                    debitQty = -aTypeBalanceByVoucher.GetValue<double>("debitqty", 0.0);
                    lendQty = -aTypeBalanceByVoucher.GetValue<double>("lendqty", 0.0);
                    this.CalcCurrentBalance(atypeID, ref debitTotal, ref lendTotal, ref wDebitTotal, ref wLendTotal, ref debitQty, ref lendQty, hashObject);
                }
                // If the voucher date gives no valid period (0 or less), the current period is
                // used.
                int period = base.Service.DateToSixPeriod(this.VoucherDate.ToString("yyyy-MM-dd"));
                if (period <= 0)
                {
                    period = ((FAManageServiceProxy) base.Service).GetPeriod();
                }
                this.HideAccountGrid();
                SubjectCurBalance.ShowSubjectCurBalance(base.Form, period, atypeID, debitTotal, lendTotal, wDebitTotal, wLendTotal, debitQty, lendQty, hashObject, (form, closedArgs) => {
                    this.ShowAccountGrid();
                });
            }
        }

        internal void miATypeDetail_Click(object sender, EventArgs e)
        {
            if (this.CheckVoucherLimit("明细分类账") && !string.IsNullOrEmpty(this.accountGrid.Get_Cells_SubjectCode(this.accountGrid.Row)))
            {
                // The ledger cannot be opened until the opening balances have been closed (iniover
                // = "1").
                this.CheckError(((FAManageServiceProxy) base.Service).GetSysValue("iniover") != "1", "系统未期初结账，不能使用该功能。", null);
                this.CheckError(!base.Service.ATypeIsExists(this.voucherRows[this.accountGrid.Row - 1].AtypeID), "没有找到对应的科目信息。", null);
                int period = base.Service.DateToSixPeriod(this.VoucherDate.ToString("yyyy-MM-dd"));
                if (period <= 0)
                {
                    period = ((FAManageServiceProxy) base.Service).GetPeriod();
                }
                IHashObject hashObject = ((FAManageServiceProxy) base.Service).PeriodToDates(period);
                string beginDate = hashObject.GetValue<string>("StartDate");
                string endDate = hashObject.GetValue<string>("EndDate");
                this.HideAccountGrid();
                DetailCountAction action = new DetailCountAction();
                action.PageParams["CanLoadVoucher"] = false;
                // Thirty '1' characters are passed as is_SummFlat.
                action.PageParams["is_SummFlat"] = new string('1', 30);
                action.PageParams["atypeBegin"] = this.voucherRows[this.accountGrid.Row - 1].AtypeID;
                // An empty end subject goes with the start subject set to this row's subject.
                action.PageParams["atypeEnd"] = string.Empty;
                action.PageParams["beginDate"] = beginDate;
                action.PageParams["endDate"] = endDate;
                action.PageParams["beginPeriod"] = ((FAManageServiceProxy) base.Service).DateToPeriod(beginDate);
                action.PageParams["endPeriod"] = ((FAManageServiceProxy) base.Service).DateToPeriod(endDate);
                action.PageParams["DateType"] = 2;
                action.PageParams["isAccounte"] = true;
                action.PageParams["lFs"] = 0;
                action.PageParams["isMerge"] = 0;
                action.PageParams["BtypeId"] = this.voucherRows[this.accountGrid.Row - 1].BtypeID;
                action.PageParams["EtypeId"] = this.voucherRows[this.accountGrid.Row - 1].ETypeID;
                action.PageParams["DtypeId"] = this.voucherRows[this.accountGrid.Row - 1].PtypeID;
                action.PageParams["MtypeId"] = this.voucherRows[this.accountGrid.Row - 1].Mtypeid;
                action.Form.Closed += new EventHandler((detail, detailArgs) => {
                    this.ShowAccountGrid();
                });
                action.Form.ShowModal();
            }
        }

        internal void miBTypeDetail_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.voucherRows[this.accountGrid.Row - 1].AtypeID) && !string.IsNullOrEmpty(this.voucherRows[this.accountGrid.Row - 1].BtypeID))
            {
                this.HideAccountGrid();
                // IsClient decides whether the contact is opened as a client or as a provider.
                new BaseIntf().ViewBaseInfo(this.voucherRows[this.accountGrid.Row - 1].IsClient ? BasicType.Client : BasicType.Provider, this.voucherRows[this.accountGrid.Row - 1].BtypeID, 0, delegate (object baseForm, EventArgs baseFormArgs) {
                    this.ShowAccountGrid();
                });
            }
        }

        internal void miEmployeeDetail_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.voucherRows[this.accountGrid.Row - 1].AtypeID))
            {
                string eTypeID = this.voucherRows[this.accountGrid.Row - 1].ETypeID;
                if (!string.IsNullOrEmpty(eTypeID))
                {
                    this.HideAccountGrid();
                    new BaseIntf().ViewBaseInfo(BasicType.Employee, eTypeID, 0, delegate (object baseForm, EventArgs baseFormArgs) {
                        this.ShowAccountGrid();
                    });
                }
            }
        }

        internal void miDeptDetail_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.voucherRows[this.accountGrid.Row - 1].AtypeID))
            {
                string ptypeID = this.voucherRows[this.accountGrid.Row - 1].PtypeID;
                if (!string.IsNullOrEmpty(ptypeID))
                {
                    this.HideAccountGrid();
                    new BaseIntf().ViewBaseInfo(BasicType.Department, ptypeID, 0, delegate (object baseForm, EventArgs baseFormArgs) {
                        this.ShowAccountGrid();
                    });
                }
            }
        }

        internal void miItemDetail_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.voucherRows[this.accountGrid.Row - 1].AtypeID))
            {
                string mtypeid = this.voucherRows[this.accountGrid.Row - 1].Mtypeid;
                if (!string.IsNullOrEmpty(mtypeid))
                {
                    this.HideAccountGrid();
                    new BaseIntf().ViewBaseInfo(BasicType.Project, mtypeid, 0, delegate (object baseForm, EventArgs baseFormArgs) {
                        this.ShowAccountGrid();
                    });
                }
            }
        }

        internal void miPeriod_Click(object sender, EventArgs e)
        {
            // This uses its own limit code rather than a FuncDetailPowers check. The period view
            // is opened read-only.
            this.CheckError(!((FAManageServiceProxy) base.Service).GetLimit(0x715), "你没有这个功能的权限，不能打开。", null);
            this.HideAccountGrid();
            PeriodSetAction action = new PeriodSetAction();
            action.PageParams["CanEdit"] = false;
            action.Form.Closed += new EventHandler((periodForm, periodFormArgs) => {
                this.ShowAccountGrid();
            });
            action.Form.ShowModal();
        }

        internal void btnCalc_Click(object sender, EventArgs e)
        {
            this.HideAccountGrid();
            // The grid is shown again whether or not the calculator component is installed.
            if (!ClientSysInfoCommon.CheckSysInfoActiveXInstall(delegate {
            }))
            {
                this.ShowAccountGrid();
            }
            else
            {
                ClientSysInfo info = new ClientSysInfo();
                info.RunCalc();
                this.ShowAccountGrid();
            }
        }

        internal void btnHelp_Click(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("账务处理/凭证录入", true);
        }

        // Kept out of the build (VOUCHER_WORKBENCH is never defined): it works on the tabbed voucher
        // workbench that hosts this page (VoucherMainAction, VchMainForm, TopCurrTab, AccountForm,
        // CurrAction, TabLoading, ClearNotCancelTab, BeforeNewCondition/Conditional, ...), on a
        // Save() that answers bool and on Voucher fields (VchAkbnm, VchMggnm, ..., VoucherRowList)
        // that no file, proxy or server holds; the workbench's types can't be known from these calls.
#if VOUCHER_WORKBENCH
        /// <summary>
        /// This asks to save only for an editable, changed, loaded voucher when the save permission
        /// holds. The voucher number is grabbed before the dialog as sign_number.
        /// </summary>
        internal void VoucherFormClosing(object sender, CancelEventArgs e)
        {
            string voucherNo;
            if (this.CheckDetailLimit(FuncDetailPowers.VoucherSave))
            {
                this.accountGrid.VoucherNoSetFocus();
                if (!this.ReadOnly && this.SChanged)
                {
                    if (!this.isNotLoad)
                    {
                        voucherNo = string.Format("{0}_{1}", this.accountGrid.Sign, this.accountGrid.VoucherNo);
                        // The close is cancelled at once because the dialog answers later, in a
                        // callback. Any reload happens in that callback.
                        e.Cancel = true;
                        this.HideAccountGrid();
                        this.messageBoxCount++;
                        MessageCommonBox.ConfirmYesNoCancel("凭证数据已经改变，您是否保存这张凭证？", delegate (YesOrNoOrCancel msgResult) {
                        this.messageBoxCount--;
                        this.ShowAccountGrid();
                        if (msgResult == YesOrNoOrCancel.Yes)
                        {
                            // When Save succeeds, the current tab and the main list are
                            // reloaded under the same voucher number. With isSaveAndExit the main
                            // list is loaded first, otherwise the current tab is.
                            if (this.Save())
                            {
                                base.TopCurrTab.SetTabDisabled(true);
                                Action action = () => {
                                    this.TabLoading(CurrAction, voucherNo, true);
                                    base.TopCurrTab.SetTabCaption(voucherNo);
                                };
                                Action action2 = () => {
                                    this.TabLoading(VoucherMainAction, voucherNo, true);
                                    base.TopCurrTab.SetTabCaption(voucherNo);
                                };
                                if (!this.isSaveAndExit)
                                {
                                    action();
                                    if ((this.CurrAction.GetType() != typeof(VoucherMainAction)) && (this.VoucherMainAction != null))
                                    {
                                        action2();
                                    }
                                }
                                else if ((this.CurrAction.GetType() != typeof(VoucherMainAction)) && (this.VoucherMainAction != null))
                                {
                                    action2();
                                    action();
                                }
                                else
                                {
                                    action();
                                }
                                if (this.IsMakeCon)
                                {
                                    GlobalStaticParams.CloseTableSchemaTips = true;
                                    base.MakerNewConditionals(this.VoucherMainAction != null);
                                    this.VoucherMainAction.DataLoad(GlobalStaticParams.DefaultLoadRecords, false);
                                    GlobalStaticParams.CloseTableSchemaTips = false;
                                    this.accountGrid.SelectFirstCell();
                                    this.IsMakeCon = false;
                                }
                                base.TopCurrTab.SetTabDisabled(false);
                            }
                        }
                        else if ((!this.isSaveAndExit && (this.CurrAction != null)) && (!base.IsVoucherMainAction(this.CurrAction) && !base.IsNewAndEditFormAction(this.CurrAction)))
                        {
                            object[] currRecordWhere = this.CurrAction.GetCurrRecordWhere();
                            // The second entry of the current record's where-array is used as the
                            // number. If the array has fewer than two entries, an empty string is
                            // used.
                            string recordNo = ((currRecordWhere != null) && (currRecordWhere.Length > 1)) ? (currRecordWhere[1] as string) : string.Empty;
                            this.TabLoading(this.CurrAction, recordNo, true);
                        }
                        if (((msgResult == YesOrNoOrCancel.No) && this.IsMakeCon) && (this.BeforeNewCondition != null))
                        {
                            Conditional newCondition = this.BeforeNewCondition.ConvertMyWhereToNewCondition();
                            Condition vchCodeCondition = this.BeforeNewCondition.FindCondition("VchCode");
                            // -1 is passed when the previous condition has no VchCode. The list is
                            // reloaded only when the locate returns an int.
                            object locateResult = base.Service.VoucherLocateByCondition(newCondition, (vchCodeCondition == null) ? -1 : vchCodeCondition.Value, this.IsOrderByVchCode);
                            if (locateResult is int)
                            {
                                VoucherMainAction voucherMainAction = this.VoucherMainAction;
                                if (this.VchMainForm.IsUsingListView)
                                {
                                    voucherMainAction.DataReload(new object[] { locateResult });
                                    // After the reload the first record is selected; if the list
                                    // is empty, a new record is started instead.
                                    if (this.VchMainForm.DataList.Count > 0)
                                    {
                                        this.VchMainForm.DataList.CurrRecord = 1;
                                    }
                                    else
                                    {
                                        this.VchMainForm.DataAddInit(1);
                                    }
                                }
                                else
                                {
                                    this.BeginLoad();
                                    this.isNewClicked = true;
                                    voucherMainAction.DataReload(new object[] { locateResult });
                                    base.CurrRowDataLoad(voucherMainAction, voucherMainAction.DataCount, voucherMainAction.CurrRecord);
                                }
                            }
                        }
                    });
                    }
                }
            }
        }
#endif

        protected override bool CanPrint()
        {
            return this.CheckDetailLimit(FuncDetailPowers.VoucherPrint);
        }

        /// <summary>
        /// The layout name is built from flags, for example "凭证有出纳外币数量". The quantity part is added
        /// if any row has a non-zero quantity, and the scan stops at the first one.
        /// </summary>
        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            string reportName = "凭证";
            reportName = reportName + (this.IfCashBank() ? "有出纳" : "无出纳");
            if (this.accountGrid.OutMoney)
            {
                reportName = reportName + "外币";
            }
            bool hasQty = false;
            int index = 1;
            while (index <= this.accountGrid.RowCount)
            {
                if (this.accountGrid.Get_Cells_Qty(index) != 0.0)
                {
                    hasQty = true;
                    break;
                }
                index++;
            }
            if (hasQty)
            {
                reportName = reportName + "数量";
            }
            action.CMReportName = reportName;
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            bool isUsingCarpaReport = e.Sender.IsUsingCarpaReport;
            this.AddMasterField("录单日期", DateUtils.DateToStr(new DateTime?(this.VoucherDate)), ref e);
            this.AddMasterField("单据编号", this.GetCurrentVchNo().ToString(), ref e);
            this.AddMasterField("附件", this.Attach.ToString(), ref e);
            this.AddMasterField("制作单位", ((FAManageServiceProxy) base.Service).GetSysValue("companyfullname"), ref e);
            // Field names get a trailing colon except when the Carpa report engine is used, so the
            // names must match the layout each engine expects.
            this.AddMasterField(isUsingCarpaReport ? "会计主管" : "会计主管:", this.Master, ref e);
            this.AddMasterField(isUsingCarpaReport ? "记账" : "记账:", this.Booker, ref e);
            this.AddMasterField(isUsingCarpaReport ? "审核" : "审核:", this.Checker, ref e);
            this.AddMasterField(isUsingCarpaReport ? "制单" : "制单:", this.Maker, ref e);
            this.AddMasterField(isUsingCarpaReport ? "出纳" : "出纳:", this.Cashier, ref e);
            this.AddMasterField(isUsingCarpaReport ? "经办人" : "经办人:", string.Empty, ref e);
            this.AddMasterField(isUsingCarpaReport ? "凭证类型" : "凭证类型:", this.Title, ref e);
            this.AddMasterField(isUsingCarpaReport ? "凭证标题" : "凭证标题:", this.Title, ref e);
            this.AddMasterField(isUsingCarpaReport ? "备注" : "备注:", this.Summary, ref e);
            this.AddMasterField("凭证号", string.Format("第{0}号", this.VoucherNo), ref e);
            // The home currency name is printed as fixed text.
            this.AddMasterField("本币名称", "人民币", ref e);
        }

        internal void AddDetailField(string gridName, string fieldName, ref Galbenia.Windows.Common.DetailFieldDataCollection fields)
        {
            Galbenia.Windows.Common.DetailFieldData item = new Galbenia.Windows.Common.DetailFieldData {
                groupName = gridName,
                name = fieldName,
                dataField = fieldName,
                hidden = false
            };
            fields.Add(item);
        }

        internal void AddDetailFields(string gridName, ref Galbenia.Windows.Common.DetailFieldDataCollection fields)
        {
            // A null collection is skipped. Otherwise the twelve detail columns are added in this
            // fixed order.
            if (fields != null)
            {
                this.AddDetailField(gridName, "摘要", ref fields);
                this.AddDetailField(gridName, "科目", ref fields);
                this.AddDetailField(gridName, "借方金额", ref fields);
                this.AddDetailField(gridName, "贷方金额", ref fields);
                this.AddDetailField(gridName, "科目编号", ref fields);
                this.AddDetailField(gridName, "科目名称", ref fields);
                this.AddDetailField(gridName, "外币金额", ref fields);
                this.AddDetailField(gridName, "外币编码", ref fields);
                this.AddDetailField(gridName, "外币汇率", ref fields);
                this.AddDetailField(gridName, "科目全名", ref fields);
                this.AddDetailField(gridName, "原币数量", ref fields);
                this.AddDetailField(gridName, "汇率单价", ref fields);
            }
        }
    }
}
