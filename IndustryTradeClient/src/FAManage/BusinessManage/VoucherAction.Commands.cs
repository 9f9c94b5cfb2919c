/*
 * Handles the commands of the voucher entry page: summary and row edits, saving, verifying,
 * cashier and accountant signing, posting, deleting, renumbering, paging and search. Many public
 * methods forward to a private Do method. That method often collects a login or a choice in a
 * modal form and then calls Save with a first callback for what follows and, in several cases, a
 * second callback that restores the fields it changed. The shared SChanged flag decides whether
 * paging, new and search ask to save first. Sign transitions are written into VchSignState and
 * Voucher.VchVerify or VchCasherID before Save is called, so the saved voucher carries them.
 */
using System;
using System.Windows;
using System.ComponentModel;

using Carpa.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

using Grasp.IndustryTrade.Controls;

using IndustryTradeClient.FAManage.Common;
using IndustryTradeClient.FAManage.Report;
using IndustryTradeServer.FAManage;
using IndustryTradeServer.FAManage.BusinessManage;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using IndustryTradeServer.FAManage.Common;
using Carpa.Net;
using System.Windows.Browser;
using Carpa.Collections;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// 凭证操作。
    /// </summary>
	public partial class VoucherAction : FAManageAction<VoucherForm, VoucherServiceProxy>
    {
        #region 摘要

        /// <summary>
        /// 摘要的选项。
        /// </summary>
        public void SummaryComboBoxDropDownOpening(object cancelObj, CancelEventArgs cancelArgs)
        {
			// The cell's summary is read before it is overwritten so that the change flag below
			// can compare the old and new text.
			string oldSummary = this.accountGrid.Get_Cells_Abstract(this.accountGrid.Row);
			string summary=   this.accountGrid.SummaryComboBox.Text;
			bool isEnterKey = this.IsEnterKey;

            // Only an Enter press commits the dropdown text. Any other opening of the dropdown
            // leaves the grid, the row memo and the change flag untouched.
            if (!isEnterKey) 
			{
				return;
			}
			try
			{
				this.accountGrid.Set_Cells_Abstract(this.accountGrid.Row, summary);
				// The row list is indexed one below the grid row, so grid row 3 writes
				// voucherRows[2].
				this.voucherRows[this.accountGrid.Row - 1].Memo = summary;
				// The flag stays set once raised. Typing the original text back does not clear it,
				// and identical text leaves it as it was.
				this.SChanged = this.SChanged || oldSummary != summary;
			}
			catch (Exception exceptionInfo)
			{
				// On an exception the method returns here, so the grid refresh and the column move
				// below are skipped.
				ClientCommonLibrary.Common.AppUtils.ShowExceptionInfo(exceptionInfo);
                return;
			}

			// The grid is redrawn first, and then focus moves on from the current column.
			this.ShowAccountGrid();
			this.GetGridNextCol(this.accountGrid.Col);
        }

        #endregion

        #region 保存

        /// <summary>
        /// 保存。
        /// </summary>
        public void Save()
        {
            this.DoSave();
        }

        /// <summary>
        /// 保存。
        /// </summary>
        private void DoSave()
        {
            // Passing null for both callbacks saves with no follow-up action.
            this.Save(null, null);
        }

        /// <summary>
        /// 选择携带附件。
        /// </summary>
        public void SelectVoucherAttach(long l)
        {
            this.DoSelectVoucherAttach(l);
        }

        /// <summary>
        /// 选择携带附件。
        /// </summary>
        private void DoSelectVoucherAttach(long l)
        {
            // 以未签核有凭证编号的为依据提示录入人员
            if (!this.SelfPowers.IsPower(29) && !this.Form.AccountGrid.EmptyRow && this.IsSaveVoucher((int)l))
            {
                // This is reached when the user lacks power 29, the grid has rows and
                // IsSaveVoucher((int)l) is true. The alert's callback returns focus to the state
                // cell.
                Alert("凭证录入人员，请先保存再设置为附件。", new Action(delegate() { this.Form.AccountGrid.VchStateSetFocus(); }));
                return;
            }
            // This toggles 1 and 0. Any other value, for example 2, becomes 1.
            this.Attach = this.Attach == 1 ? 0 : 1;
        }

        /// <summary>
        /// 保存前由用户选择签核状态。
        /// </summary>
        public void SelectVoucherStateUseForSaveed(Action ok)
        {
            this.DoSelectVoucherStateUseForSaveed(ok);
        }

        /// <summary>
        /// 保存前由用户选择签核状态。
        /// </summary>
        private void DoSelectVoucherStateUseForSaveed(Action ok)
        {
            // The result is fed into the IsSaveVoucher(bool) overload in the test below.
            var isSave = this.IsSaveVoucher();

            // 以未签核有凭证编号的为依据提示录入人员
            if (!this.SelfPowers.IsPower(29) && !this.Form.AccountGrid.EmptyRow && this.IsSaveVoucher(isSave) && this.Sign < 0)
            {
                // This blocks when power 29 is missing, the grid has rows, the save check passes
                // and Sign is negative.
                Alert("该凭证未签核，无法编辑状态。", new Action(delegate() { this.Form.AccountGrid.VchStateSetFocus(); }));
                return;
            }
            // The state picker opens only from Save's first callback, so the state is chosen for a
            // voucher that has just been saved.
            this.Save(new Action(delegate { this.ShowStateSelectedForm(ok); }), null);
        }

        /// <summary>
        /// 弹出选择签核状态界面。
        /// </summary>
        private void ShowStateSelectedForm(Action ok)
        {
            SelectVoucherStateAction statState = new SelectVoucherStateAction();
            // Both Ok and Cancel run ok. Only Ok copies the picked state into VchSignState.
            statState.Form.Ok += delegate(object over, CancelEventArgs cancelArgs)
            {
                this.VchSignState = statState.VoucherSignState;
                if (ok != null)
                {
                    ok();
                }
            };
            statState.Form.Cancel += delegate(object cancel, CancelEventArgs cancelArgs)
            {
                if (ok != null)
                {
                    ok();
                }
            };
            statState.Form.ShowModal();
        }
        #endregion

        #region 审核

        /// <summary>
        /// 审核凭证。
        /// </summary>
        public void Verify(Action ok)
        {
            this.DoVerify(ok);
        }

        /// <summary>
        /// 审核凭证。
        /// </summary>
        private void DoVerify(Action ok)
        {
            // This prompts for the verifier's login using the Verify view and prompt code 4.
            GetLoginUserInfoAction userInfoForm = new GetLoginUserInfoAction(GetLoginUserInfoForm.UserInfoView.Verify);
            userInfoForm.SetPromptInfo(4, "审核人", "审核密码");
            userInfoForm.Form.Ok += delegate(object getForm, CancelEventArgs closedArgs)
            {
                GetLoginUserInfoForm.LoginUserInfo userInfo = userInfoForm.Form.User;
                // The verifier and the Verify state are set before saving so that they are written
                // with the voucher.
                this.Voucher.VchVerify = userInfo.UserID;
                this.VchSignState = VoucherSignState.Verify;
                this.Save(ok, delegate()
                {
                    // Save's second callback restores the connected user's VchVerify and sets the
                    // state back to Literate.
                    this.Voucher.VchVerify = this.ConnectUser.VchVerify;
                    this.VchSignState = VoucherSignState.Literate;
                });
            };
            userInfoForm.Form.ShowModal();
        }

        #endregion

        #region 会计出纳签字

        /// <summary>
        /// 出纳签字。
        /// </summary>
        public void Casher(Action ok)
        {
            this.DoCasher(ok);
        }

        /// <summary>
        /// 出纳签字。
        /// </summary>
        private void DoCasher(Action ok)
        {
            GetLoginUserInfoAction userInfoForm = new GetLoginUserInfoAction(GetLoginUserInfoForm.UserInfoView.Casher);
            // This uses the Casher view with prompt code 8. The same code is passed to
            // EnterKeySetInfo in the Closed handler.
            userInfoForm.SetPromptInfo(8, "出纳", "出纳密码");
            userInfoForm.Form.Ok += delegate(object getForm, CancelEventArgs closedArgs)
            {
                GetLoginUserInfoForm.LoginUserInfo userInfo = userInfoForm.Form.User;
                // The cashier ID and state are changed only in memory here. No Save call follows
                // in this method.
                this.Voucher.VchCasherID = userInfo.UserID;
                this.VchSignState = VoucherSignState.Casher;
            };
            userInfoForm.Form.Closed += delegate(object form, EventArgs closedArgs)
            {
                // This runs from Closed rather than Ok, so it does not depend on which button
                // ended the dialog.
                this.EnterKeySetInfo(8, Atype.Casher);
            };
            userInfoForm.Form.ShowModal();
        }

        ///
        /// 会计出纳不签字，直接进入凭证显示界面。
        ///
        public void Casher()
        {
            this.DoNoneCasher();
        }

        ///
        /// 会计出纳不签字，直接进入凭证显示界面。
        ///
        private void DoNoneCasher()
        {
            // The cashier ID is cleared while the state still moves to Casher. The step is marked
            // as done with no signer recorded.
            this.Voucher.VchCasherID = string.Empty;
            this.VchSignState = VoucherSignState.Casher;
            this.ShowAccountGrid();
        }

        #endregion

        #region 凭证记账

        /// <summary>
        /// 凭证记账。
        /// </summary>
        protected void Charge(Action ok)
        {
            this.DoCharge(ok);
        }

        /// <summary>
        /// 凭证记账。
        /// </summary>
        private void DoCharge(Action ok)
        {
            // The Charge state is set inside the first callback, so it changes only when Save
            // calls that callback. ok runs after it when it is not null.
            Action final = delegate
            {
                this.VchSignState = VoucherSignState.Charge;
                if (ok != null)
                {
                    ok();
                }
            };

            // SChanged is captured so that Save's second callback can put it back.
            bool oldChange = this.SChanged;
            this.Save(final, delegate() { this.SChanged = oldChange; });
        }

        /// <summary>
        /// 凭证记账。
        /// </summary>
        public void HasChargeButNotSave(Action ok)
        {
            this.DoHasChargeButNotSave(ok);
        }

        /// <summary>
        /// 凭证记账。
        /// </summary>
        private void DoHasChargeButNotSave(Action ok)
        {
            // The sequence matches DoCharge. Save runs first, the Charge state and ok follow in
            // the first callback, and the second callback restores the change flag.
            Action final = delegate
            {
                this.VchSignState = VoucherSignState.Charge;
                if (ok != null)
                {
                    ok();
                }
            };

            bool oldChange = this.SChanged;
            this.Save(final, delegate() { this.SChanged = oldChange; });
        }
        #endregion

        #region 签核状态的前后切换

        /// <summary>
        /// 签核状态。
        /// </summary>
        public void TurnToSignState()
        {
            this.DoTurnToSignState();
        }

        /// <summary>
        /// 签核状态。
        /// </summary>
        private void DoTurnToSignState()
        {
            // The method stops when CancelBeforeUpdateVoucher returns true. It also stops when
            // CheckBadFormedAdWrittenOne returns true.
            if (this.CancelBeforeUpdateVoucher())
            {
                return;
            }

            if (this.CheckBadFormedAdWrittenOne())
            {
                return;
            }

            // 保存。
            Action saveOk = delegate()
            {
                // 科目余额。
                this.AddToBalance();
                // 账面辅助核算余额及往来余额。
                this.AddToAccountBalance();
                // 账面外币余额。
                this.AddCurrencyBalance();
            };

            // saveOk, built above, refreshes the subject balance, the auxiliary and
            // current-account balances, and the foreign-currency balance. Every branch below hands
            // it on as the final step.
            var voucherState = this.VoucherState;
            if (!this.IsSaveVoucher())
            {
                // A voucher that IsSaveVoucher rejects is treated as Dirty, so it follows the same
                // path as Literate.
                voucherState = (int)VoucherSignState.Dirty;
            }
            // Only Verify, Dirty, Literate and Charge have branches. Any other state value matches
            // no case and nothing happens.
            switch (voucherState)
            {
                // 已签核转向签字状态。
                case (int)VoucherSignState.Verify:
                    this.Verify(saveOk);
                    break;
                // 已签核之前的状态转向已签字状态。
                case (int)VoucherSignState.Dirty:
                case (int)VoucherSignState.Literate:                    
                    // Dirty and Literate first run the accountant/cashier selection and then
                    // verify from its callback, carrying saveOk along.
                    this.SelectLiterateCasher(delegate() 
                    {
                        this.Verify(saveOk);
                    });
                    break;
                // 已记账转向已签核状态。
                case (int)VoucherSignState.Charge:
                    // A posted voucher passes saveOk to TurnToCharge.
                    this.TurnToCharge(saveOk);
                    break;
            }
        }

        /// <summary>
        /// 会计签字。
        /// </summary>
        public void Literate(Action ok)
        {
            this.DoLiterate(ok);
        }

        /// <summary>
        /// 会计签字。
        /// </summary>
        private void DoLiterate(Action ok)
        {
            GetLoginUserInfoAction userInfoForm = new GetLoginUserInfoAction(GetLoginUserInfoForm.UserInfoView.Verify);
            // This uses the Verify view like DoVerify, but with prompt code 9 and the accountant
            // labels.
            userInfoForm.SetPromptInfo(9, "会计", "会计密码");
            userInfoForm.Form.Ok += delegate(object getForm, CancelEventArgs closedArgs)
            {
                GetLoginUserInfoForm.LoginUserInfo userInfo = userInfoForm.Form.User;
                // The accountant's ID goes into VchVerify before the save, so the stored voucher
                // shows it as signed.
                this.Voucher.VchVerify = userInfo.UserID;
                // 已签字后，打开凭证显示为签字。
                this.VchSignState = VoucherSignState.Verify;

                Action saved = delegate()
                {
                    // ok is handed to the success alert as its callback, so it follows the
                    // message.
                    Alert("会计师签字成功。 ", ok);
                };

                // There is no second callback, so the VchVerify and Verify state set above are not
                // restored here.
                this.Save(saved, null);
            };
            userInfoForm.Form.Closed += delegate(object form, EventArgs closedArgs)
            {
                // EnterKeySetInfo gets the same code 9 that the prompt used.
                this.EnterKeySetInfo(9, Atype.Literate);
            };
            userInfoForm.Form.ShowModal();
        }
        #endregion

        #region 撤消、恢复

        /// <summary>
        /// 撤消或者恢复凭证。
        /// </summary>
        protected void CancelRecoverVoucher(bool isCancel)
        {
            this.DoCancelRecoverVoucher(isCancel);
        }

        /// <summary>
        /// 撤消或者恢复凭证。
        /// </summary>
        private void DoCancelRecoverVoucher(bool isCancel)
        {
            // isCancel chooses between cancel and recover. Both act on the current VchCode.
            this.Cancel(this.VchCode, isCancel);
        }
        #endregion

        #region 删除

        /// <summary>
        /// 删除凭证。
        /// </summary>
        public VoucherAction Delete()
        {
            return this.DoDelete();
        }

        /// <summary>
        /// 删除凭证。
        /// </summary>
        private VoucherAction DoDelete()
        {
            // The delegate clears IsOk. When the check returns false, deletion ends before any
            // permission test.
            if (!this.IsSaveVoucher(!this.Form.AccountGrid.EmptyRow, delegate() { this.IsOk = false; }))
            {
                return this;
            }

            // Users without power 18 are refused unless the state is 9 and they are the voucher's
            // Signer.
            if (!this.SelfPowers.IsPower(18) && ((int)this.VoucherState != 9 || this.Signer != this.ConnectUser.UserID))
            {
                this.IsOk = false;
                Alert("您没有删除凭证的权限。");
                return this;
            }

            if (this.CancelBeforeUpdateVoucher())
            {
                this.IsOk = false;
                return this;
            }

            // A voucher whose funds are checked out cannot be deleted.
            if (this.isCheckout())
            {
                this.IsOk = false;
                Alert("该凭证资金已结存，不可以删除。");
                return this;
            }

            // State 9 is refused with the message that the voucher has been posted.
            if (this.VoucherState == 9)
            {
                this.IsOk = false;
                Alert("该凭证已经记账，不可以删除。");
                return this;
            }

            // The display number is built before deleting, as sign and number joined by an
            // underscore. For example, sign X with number 12 gives X_12.
            string voucherNo = this.accountGrid.Sign + "_" + this.Form.AccountGrid.VoucherNo;
            this.DeleteVoucher(this.voucher.VchCode, delegate()
            {
                Alert(string.Format("凭证【{0}】已被成功删除！", voucherNo), delegate()
                {
                    // The form is closed from the success alert's callback.
                    this.Form.Close(true);
                });
            });

            // Each exit returns the same instance. Failure exits set IsOk to false first, and the
            // success path leaves IsOk unchanged.
            return this;
        }
        #endregion

        #region 新建

        /// <summary>
        /// 新建凭证。
        /// </summary>
        public void New(Action action)
        {
            this.DoNew(action);
        }

        /// <summary>
        /// 新建凭证。
        /// </summary>
        private void DoNew(Action action) 
        {
            // ok saves the voucher and then shows its sign and number in a confirmation. action
            // runs from that alert.
            Action ok = delegate()
            {
                this.Save(delegate()
                {
                    this.Alert(string.Format("凭证【{0}_{1}】保存成功，确定继续。", this.accountGrid.Sign, this.accountGrid.VoucherNo), action);
                }, null);
            };

            // Unsaved edits must be dealt with first. An unchanged voucher goes straight to ok.
            if (this.SChanged)
            {
                // When GetDetailLimit(65) is true, ok is passed to SaveOfCheckedAction without
                // asking the user.
                if (this.GetDetailLimit(65))
                {
                    Action new2 = delegate()
                    {
                        ok();
                        return;
                    };
                    this.SaveOfCheckedAction(new2);
                    return;
                }

                // 是否保存凭证?
                string alertMessage = "此张凭证尚未保存，你是否要保存?";
                // A voucher with zero detail rows and an empty grid gets a different message, one
                // that warns its changes will be undone.
                if (this.accountGrid.DetailNumber == 0 && this.accountGrid.EmptyRow)
                {
                    alertMessage = "此张凭证尚未保存。确认后，将撤消本张凭证的修改。";
                }
                // Declining opens a new voucher form without saving, and action is not run on that
                // path.
                this.DoConfirm(alertMessage, ok, delegate()
                {
                    this.ShowNewVoucherForm();
                    return;
                });
            }
            else
            {
                ok();
            }
        }
        #endregion

        #region 换页

        /// <summary>
        /// 显示第一张凭证。
        /// </summary>
        public void DisplayFirstForm()
        {
            // Each paging method passes a fixed token ("First", "Previous", "Next", "Last") to
            // DisplayVoucherForm.
            this.DisplayVoucherForm("First");
        }

        /// <summary>
        /// 显示上一张凭证。
        /// </summary>
        public void DisplayPreviousForm()
        {
            this.DisplayVoucherForm("Previous");
        }

        /// <summary>
        /// 显示下一张凭证。
        /// </summary>
        public void DisplayNextForm()
        {
            this.DisplayVoucherForm("Next");
        }

        /// <summary>
        /// 显示最后一张凭证。
        /// </summary>
        public void DisplayLastForm()
        {
            this.DisplayVoucherForm("Last");
        }

        /// <summary>
        /// 显示凭证。
        /// </summary>
        /// <param name="moveNoteToken">移动凭证命令令牌。</param>
        private void DisplayVoucherForm(string moveNoteToken)
        {
            // The move runs on the instance returned by CreateVoucherAction.
            VoucherAction formAction = this.CreateVoucherAction();
            Action ok = delegate()
            {
                formAction.MoveVoucher(moveNoteToken);
            };

            if (this.SChanged)
            {
                // Confirming saves and then moves. Save's second callback reloads this voucher and
                // then moves anyway. Declining moves without saving.
                this.DoConfirm("当前凭证已修改，你是否要保存?", delegate
                {
                    this.Save(ok, delegate ()
                    {
                        Load();
                        ok();
                    });
                },
                    ok);
            }
            else
            {
                ok();
            }
        }

        /// <summary>
        /// 移动凭证。
        /// </summary>
        /// <param name="moveNoteToken">移动凭证命令令牌。</param>
        private void MoveVoucher(string moveNoteToken)
        {
            // Balances are updated and the current type, number and move token are set before Load
            // runs.
            this.AccountBalanceUpdateForAmortize();
            this.VoucherType = this.voucher.VnrType;
            this.VoucherNo = this.voucher.VchNo;
            this.VchMoveNoteToken = moveNoteToken;
            this.Load();
        }
        #endregion

        #region 修改凭证号码

        /// <summary>
        /// 修改凭证号码。
        /// </summary>
        public void ModifyVoucherNo(Action ok)
        {
            this.DoModifyVoucherNo(ok);
        }

        /// <summary>
        /// 修改凭证号码。
        /// </summary>
        public void DoModifyVoucherNo(Action ok)
        {
            // The renumber dialog opens only from Save's first callback.
            this.Save(delegate
            {
                string msg = "请输入新的凭证号码：";
                GetVoucherNoAction voucherNoAction = new GetVoucherNoAction();
                voucherNoAction.Form.Title = "修改凭证号码";
                voucherNoAction.Form.InfoText = msg;

                voucherNoAction.Form.Ok += delegate(object form, CancelEventArgs closedArgs)
                {
                    // Trailing underscores are stripped before the empty test, so input made only
                    // of underscores counts as empty.
                    if (string.IsNullOrEmpty(voucherNoAction.Form.txtVoucherNo.Text.TrimEnd('_')))
                    {
                        Alert("没有输入凭证号码。", ok);
                        return;
                    }

                    string sVoucherNo = voucherNoAction.Form.txtVoucherNo.Text;
                    string[] temp = sVoucherNo.Split('.');
                    // Only the part after the last dot is parsed. For example, 2.15 gives 15, and
                    // any input that yields 0 is rejected below.
                    int iVoucherNo = AppUtils.ToInt32(temp[temp.Length - 1]);
                    if (iVoucherNo == 0)
                    {
                        Alert("请输入合法的凭证号码。", ok);
                        return;
                    }

                    InputVoucherCount _InputVoucherCount = voucherNoAction.Form.SelectVoucherCount;
                    string voucherNo = sVoucherNo;
                    // CheckVoucherNo may rewrite voucherNo through ref. On a false result, the
                    // rewritten text is shown as the alert message.
                    if (this.CheckVoucherNo(_InputVoucherCount, ref voucherNo))
                    {
                        this.UpdateVoucherNo(voucherNo, _InputVoucherCount, ok);
                    }
                    else
                    {
                        Alert(voucherNo, ok);
                    }
                };

                voucherNoAction.Form.Closed += delegate(object form, EventArgs closedArgs)
                {
                    // The Closed handler calls ok whenever it is not null, whatever the Ok handler
                    // did.
                    if (ok != null)
                    {
                        ok();
                    }
                };

                voucherNoAction.Form.ShowModal();
            },
            null);
        }
        #endregion

        #region 综合查询

        /// <summary>
        /// 综合查询。
        /// </summary>
        public void Search()
        {
            this.DoSearch();
        }

        /// <summary>
        /// 综合查询。
        /// </summary>
        private void DoSearch()
        {
            // ok opens the query. With unsaved edits the user can save first, and declining opens
            // the query without saving.
            Action ok = delegate
            {
                this.VoucherSearchAction();
            };

            if (this.SChanged)
            {
                this.DoConfirm("你是否保存该凭证?", delegate
                {
                    this.Save(ok, null);
                }, ok);
            }
            else
            {
                ok();
            }
        }

        /// <summary>
        /// 显示综合查询界面。
        /// </summary>
        private void VoucherSearchAction()
        {
            VoucherCondAction voucherQuery = new VoucherCondAction();
            // 提交报表方式：1：预览、2：打印、3：直接打印
            voucherQuery.PageParams["printState"] = this.PrintState;

            // Only a confirmed query opens the result list. The query's PageParams, including
            // printState, are cloned into it.
            voucherQuery.Form.Ok += delegate(object query, CancelEventArgs queryArgs)
            {
                VoucherSearchAction voucherSearch = new VoucherSearchAction();
                {
                    voucherSearch.PageParams = voucherQuery.PageParams.Clone();
                    voucherSearch.PageParams["LoadFromVoucher"] = true;
                    // CanChargeOff is true only when detail power 92 holds.
                    voucherSearch.PageParams["CanChargeOff"] = this.CheckDetailLimit((FuncDetailPowers)92);
                    voucherSearch.Form.Ok += delegate(object search, CancelEventArgs searchArgs)
                    {
                        // vchcode defaults to 0, so closing the list without a picked code loads
                        // nothing.
                        int vchcode = voucherSearch.PageParams.GetValue<int>("vchcode", 0);
                        if (vchcode > 0)
                        {
                            // 窗口对象重叠，在模态窗口关闭后，主窗口内的操作普遍存在问题，延时处理。
                            this.Form.Dispatcher.BeginInvoke(delegate()
                            {
                                // The picked code is set before Load so that Load opens that
                                // voucher.
                                this.VchCode = vchcode;
                                this.Load();
                            });
                        }
                    };

                    voucherSearch.Form.Closed += delegate(object close, EventArgs closeArgs)
                    {
                        // Both dialogs refresh the grid when they close, whichever way they end.
                        this.ShowAccountGrid();
                    };

                    voucherSearch.Form.ShowModal();
                };
            };

            voucherQuery.Form.Closed += delegate(object form, EventArgs closedArgs)
            {
                this.ShowAccountGrid();
            };

            voucherQuery.Form.ShowModal();
        }
        #endregion

        #region 格子操作

        /// <summary>
        /// 删除当前行。
        /// </summary>
        public void DeleteCurrentRow()
        {
			// The row's grid cells are cleared first, then the row is removed from the row data
			// and the voucher is marked changed.
			int row = this.accountGrid.Row;
			
			this.accountGrid.Set_Cells_Subject(row, string.Empty);
			this.accountGrid.Set_Cells_SubjectCode(row, string.Empty);
			this.accountGrid.Set_Cells_Abstract(row, string.Empty);
			this.accountGrid.Set_Cells_OutKind(row, string.Empty);
			this.accountGrid.Set_Cells_OutRate(row, 0);
			this.accountGrid.Set_Cells_OutMoney(row, 0);

			this.DeleteVoucherRow(row);

            this.SChanged = true;
        }
        #endregion

        /// <summary>
        /// 快捷键保存。
        /// </summary>
        public void VoucherSave()
        {
            // A shortcut save needs detail power 93; without it nothing happens.
            if (!CheckDetailLimit((FuncDetailPowers)93))
            {
                return;
            }
            DoSave();
        }

        /// <summary>
        /// 保存并新增空白凭证。
        /// </summary>
        /// <param name="action">保存并新增空白凭证完成后的相关操作。</param>
        public void SaveAndNew(Action action)
        {
            Action posAdd = delegate()
            {
                Save(delegate()
                {
                    Alert(string.Format("凭证【{0}_{1}】保存成功，确定继续。", accountGrid.Sign, accountGrid.VoucherNo), action);
                }, null);
            };
            // SaveOfCheckedAction receives the save-then-alert step and controls whether it runs.
            SaveOfCheckedAction(posAdd);
        }

        /// <summary>
        /// 下一内容。
        /// </summary>
        /// <param name="action">保存并新增空白凭证完成后的相关操作。</param>
        public void SaveAndNextSummary(Action action)
        {
            Action posAdd = delegate()
            {
                Save(delegate()
                {
                    Alert(string.Format("凭证【{0}_{1}】保存成功，确定继续。", accountGrid.Sign, accountGrid.VoucherNo), action);
                }, null);
            };
            // This calls DoSave, which saves with null callbacks.
            DoSave();
        }

        /// <summary>
        /// 下一栏。
        /// </summary>
        /// <param name="action">保存并新增空白凭证完成后的相关操作。</param>
        public void SaveAndNextCol(Action action)
        {
            Action posAdd = delegate()
            {
                Save(delegate()
                {
                    Alert(string.Format("凭证【{0}_{1}】保存成功，确定继续。", accountGrid.Sign, accountGrid.VoucherNo), action);
                }, null);
            };
            DoSave();
        }

        /// <summary>
        /// 下一行。
        /// </summary>
        /// <param name="action">保存并新增空白凭证完成后的相关操作。</param>
        public void SaveAndNextRow(Action action)
        {
            Action posAdd = delegate()
            {
                Save(delegate()
                {
                    Alert(string.Format("凭证【{0}_{1}】保存成功，确定继续。", accountGrid.Sign, accountGrid.VoucherNo), action);
                }, null);
            };
            DoSave();
        }

        /// <summary>
        /// 保存之后进行签字操作。
        /// </summary>
        /// <param name="ok">成功保存后的回调函数。</param>
        public void LiterateCasherAfterSaved(Action ok)
        {
            // The grid turns read-only before the save. Save's second callback reloads the voucher
            // and runs ok.
            this.Form.AccountGrid.SetDisplayMode(AccountGrid.AccountDisplayMode.ReadOnly);
            // 保存凭证后才签字。
            this.Save(delegate()
            {
                // Signing starts only from Save's first callback.
                this.DoSelectCasherAfterSaved(ok);
            },
            delegate()
            {
                this.Load();
                ok();
            });
        }

        /// <summary>
        /// 由用户选择是否由出纳签字的后续处理。
        /// </summary>
        private void DoSelectCasherAfterSaved(Action ok)
        {
            // 是否存在出纳支票或者出纳付款。
            this.IsLoadCashier();

            // 领导签字。
            this.Literate(ok);
        }

        /// <summary>
        /// 重载凭证后进行签字操作。
        /// </summary>
        /// <param name="ok">成功重载凭证后的回调函数。</param>
        public void LiterateCasherAfterReload(Action ok)
        {
            // 重新加载凭证信息。
            this.Load();

            // 是否存在出纳支票或者出纳付款。
            this.IsLoadCashier();

            // 领导签字。
            Action literate = delegate()
            {
                // The callback reports that the accountant has signed and passes ok on through the
                // alert.
                Alert("会计师已经签字。", ok);
            };

            // Literate prompts for the accountant's login and saves. literate follows that save.
            this.Literate(literate);
        }

        #region 已被审核的凭证表格签字

        /// <summary>
        /// 保存前由用户选择签核状态。
        /// </summary>
        public void SelectVoucherUseForLiterate(Action ok)
        {
            this.DoSelectVoucherUseForLiterate(ok);
        }

        /// <summary>
        /// 保存前由用户选择签核状态。
        /// </summary>
        private void DoSelectVoucherUseForLiterate(Action ok)
        {
            // The result is fed into the IsSaveVoucher(bool) overload in the test below.
            var isSave = this.IsSaveVoucher();

            // 以未签核有凭证编号的为依据提示录入人员
            if (!this.SelfPowers.IsPower(29) && !this.Form.AccountGrid.EmptyRow && this.IsSaveVoucher(isSave) && this.Sign < 0)
            {
                Alert("该凭证未签核，无法编辑状态。", new Action(delegate() { this.Form.AccountGrid.VchStateSetFocus(); }));
                return;
            }
            // CheckDetailLimit is given DoUseOfCheckedAction(ok) as its callback for power 95. A
            // false result ends this method.
            if (!this.CheckDetailLimit((FuncDetailPowers)95, delegate()
            {
                this.DoUseOfCheckedAction(ok);
            }))
            {
                return;
            }
            Action posAdd = delegate()
            {
                this.SelectLiterateCasherSaved(ok);
            };
            // With the checks passed, the voucher is saved, and the accountant/cashier selection
            // opens from the first callback.
            this.Save(posAdd, null);
        }

        /// <summary>
        /// 保存之后进行签字操作。
        /// </summary>
        /// <param name="ok">成功保存后的回调函数。</param>
        public void SelectReLiterateCasherAfterSaved(Action ok)
        {
            // The grid is made read-only first. CancelLiterateOfCheckedAction then controls
            // whether the save-and-sign sequence runs.
            this.Form.AccountGrid.SetDisplayMode(AccountGrid.AccountDisplayMode.ReadOnly);
            Action posAdd = delegate()
            {
                this.LiterateCasherAfterSaved(ok);
            };
            this.CancelLiterateOfCheckedAction(posAdd);
        }
        #endregion

        #region 已被会计签字的凭证反签字操作

        /// <summary>
        /// 取消会计签字。
        /// </summary>
        public void CancelLiterate(Action ok)
        {
            this.DoCancelLiterate(ok);
        }

        /// <summary>
        /// 取消会计签字。
        /// </summary>
        private void DoCancelLiterate(Action ok)
        {
            GetLoginUserInfoAction userInfoForm = new GetLoginUserInfoAction(GetLoginUserInfoForm.UserInfoView.Verify);
            userInfoForm.SetPromptInfo(9, "会计", "会计密码");
            userInfoForm.Form.Ok += delegate(object getForm, CancelEventArgs closedArgs)
            {
                GetLoginUserInfoForm.LoginUserInfo userInfo = userInfoForm.Form.User;
                // As in DoVerify, the signer and the Verify state are set before saving.
                this.Voucher.VchVerify = userInfo.UserID;
                this.VchSignState = VoucherSignState.Verify;
                this.Save(ok, delegate()
                {
                    // Save's second callback sets VchVerify back to the connected user's UserID
                    // and the state back to Literate.
                    this.Voucher.VchVerify = this.ConnectUser.UserID;
                    this.VchSignState = VoucherSignState.Literate;
                });
            };
            userInfoForm.Form.ShowModal();
        }

        /// <summary>
        /// 保存之后，调用反签字操作。
        /// </summary>
        /// <param name="ok">成功保存后的回调函数。</param>
        public void SelectUseAccountCasherAfterSaved(Action ok)
        {
            // This only switches the grid to read-only.
            this.Form.AccountGrid.SetDisplayMode(AccountGrid.AccountDisplayMode.ReadOnly);
        }
        #endregion

        #region 添加常用凭证

        /// <summary>
        /// 添加常用凭证。
        /// </summary>
        public void AddCommonVoucher()
        {
            // Adding a common voucher needs detail power 78.
            if (!this.CheckDetailLimit((FuncDetailPowers)78))
            {
                return;
            }
            this.AddVoucher();
        }
        #endregion

        #region  提示录入常用凭证
        /// <summary>
        /// 提示录入常用凭证。
        /// </summary>
        public void PromptInputOfterVoucher()
        {
            // The save and the voucher picker run only if the user confirms. The picker opens from
            // Save's first callback.
            DoConfirm("将此凭证另存为常用凭证吗?", delegate()
            {
                this.Save(delegate()
                {
                    InputOfterVoucher();
                }, null);
            });
        }
        #endregion  

        #region 存为常用凭证

        /// <summary>
        /// 调入常用摘要。
        /// </summary>
        public void InputOfterVoucher()
        {
            this.DoInputOfterVoucher();
        }

        /// <summary>
        /// 调入常用摘要。
        /// </summary>
        private void DoInputOfterVoucher()
        {
            GetVoucherAction getVoucher = new GetVoucherAction();
            getVoucher.Form.Ok += delegate(object voucherForm, CancelEventArgs formArgs)
            {
                // Both values default to 0 when they are missing from PageParams.
                int accountType = getVoucher.Form.PageParams.GetValue<int>("AccountType", 0);
                int no = getVoucher.Form.PageParams.GetValue<int>("VoucherNo", 0);
                // A voucher code is looked up from type, number and this voucher's date; 0 means
                // none was found.
                int vchcode = VoucherCommon.GetVoucherOtherVchcode((VoucherType)accountType, no, 0, 0, DateUtils.DateToStr(this.VoucherDate));
                if (vchcode == 0)
                {
                    // messageBoxCount goes up while the box is open and back down in its callback.
                    this.messageBoxCount++;
                    Galbenia.Windows.Common.MessageBox.Show("这张凭证不存在。", delegate()
                    {
                        this.messageBoxCount--;
                        this.ShowAccountGrid();
                    });
                    return;
                }
                else
                {
                    // Loading is queued on the dispatcher, so it runs after the modal form's Ok
                    // handler has returned.
                    this.Form.Dispatcher.BeginInvoke(delegate()
                    {
                        this.VchCode = vchcode;
                        this.Load();
                        this.ShowAccountGrid();
                    });
                }
            };
            getVoucher.Form.ShowModal();
        }
        #endregion
        #region 修改凭证
        /// <summary>
        /// 修改凭证。
        /// </summary>
        public void ModifyVoucher(Action ok)
        {
            this.DoModifyVoucher(ok);
        }

        /// <summary>
        /// 修改凭证。
        /// </summary>
        private void DoModifyVoucher(Action ok)
        {
            // posAdd saves and then runs ok. The second callback sets SChanged back to true so the
            // edit stays flagged.
            Action posAdd = delegate()
            {
                this.Save(ok, delegate()
                {
                    this.SChanged = true;
                });
            };
            // ModifyOfCheckedAction controls whether posAdd runs.
            this.ModifyOfCheckedAction(posAdd);
        }
        #endregion
    }
}
