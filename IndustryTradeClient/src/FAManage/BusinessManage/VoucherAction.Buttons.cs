/*
 * Handles the buttons, menu items and selector callbacks of the voucher entry screen. These cover
 * picking subjects and summaries, cashier signing, auditing, marking errors, adding and saving,
 * paging between vouchers, inserting and deleting rows, cash-flow allotment, common vouchers, and
 * voucher import and export. All of them share the grid `accountGrid`, whose rows are numbered
 * from 1, and the list `voucherRows`, indexed from 0, so row r of the grid is `voucherRows[r -
 * 1]`. Before a dialog opens, the grid is hidden with `HideAccountGrid`, and each close or cancel
 * path brings it back with `ShowAccountGrid`. `messageBoxCount` is raised before a message box and
 * lowered in its callback. Many handlers run their real work as the second argument of
 * `CheckModifyAndSave`, after a `ModifyOperate` call with an empty body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using IndustryTradeClient.FAManage.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Common.Proxy;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using ClientCommonLibrary.Common;
using Carpa.Common;
using CommonClient.Selector;
using IndustryTradeClient.FAManage.Report;
using MessageBox = Galbenia.Windows.Common.MessageBox;



namespace IndustryTradeClient.FAManage.BusinessManage
{
    public partial class VoucherAction : FAManageAction<VoucherForm, VoucherServiceProxy>
    {
        /// <summary>
        /// Takes the subject picked in the selector. Only the first record is used, and an empty
        /// list does nothing. Without rights, a message is shown and the grid comes back when it
        /// closes. Otherwise the subject is written into the current grid row by
        /// `OnButtonClickSetInfo`, either directly or after a hint step.
        /// </summary>
        private void OnButtonClickSubject(List<BaseInfo> records)
        {
            if (records.Count == 0) return;
            Atype atype = records[0] as Atype;

            // The rights check runs on the server for the subject's TypeId before anything is
            // written to the row.
            if (!Service.ATypeHasRights(atype.TypeId))
            {
                messageBoxCount++;
                MessageBox.Show(string.Format("会计科目[{0}]没有权限。", atype.FullName), () =>
                {
                    messageBoxCount--; ShowAccountGrid();
                });
                return;
            }
            // When `PubVersion2` differs from 880, the hint step runs first. Its first callback
            // writes the subject into the row, and its second only restores the grid, so a
            // cancelled hint leaves the row unchanged.
            if (ClientCommonLibrary.Common.VersionSystem.PubVersion2 != 880)
            {
                string subjectIsPtype = atype.TypeId;
                 // 自动弹出模板
                this.RARPSubjectHint(subjectIsPtype, () =>
                    {
                        OnButtonClickSetInfo(this.accountGrid.Row, atype);
                    }, () => this.ShowAccountGrid());
            }
           else
                this.OnButtonClickSetInfo(this.accountGrid.Row, atype);
        }

        /// <summary>
        /// Opens the subject selector with the grid hidden. `onSelected` handles a real pick, so
        /// the close callback here only restores the grid when nothing was picked.
        /// </summary>
        private void SelectSubject(string search, SelectorSelectedEventHandler onSelected, bool isFilter = false)
        {
            HideAccountGrid();

            // The hash carries the typed filter text, the filter flag and the rights flag. It also
            // carries `SelectOption`, a list of subject types the selector is not to show; here
            // that list holds only `AtypeAccountSys`.
            IHashObject selectorParam = new HashObject();
            selectorParam["filterStr"] = search;
            selectorParam["isFilter"] = isFilter;
            //传这个参数主要是辅助核算那一块
            selectorParam["AddType"] = true; 
            selectorParam["EnabledRights"] = true;
            //传入那些不用显示的科目类型
            List<BaseSelectOption> SelectType = new List<BaseSelectOption>();
            SelectType.Add(BaseSelectOption.AtypeAccountSys);
            selectorParam["SelectOption"] = SelectType;

            SelectorIntf.SelectAtype(null, selectorParam, onSelected,(selectForm, closeArgs) =>
            {
                //根据HiddenField是否有值来判断用户是不是取消了
                HiddenField st = (selectForm as Form).FindControl("retRecords") as HiddenField;

                // A null value in the `retRecords` hidden field of the selector form means no
                // record came back, so the dialog was cancelled and the grid must be shown again.
                if (st.Value == null)
                {
                    ShowAccountGrid();
                }
            });

          
        }

        /// <summary>
        ///回车时录入摘要 
        /// </summary>
        /// <param name="records"></param>
        private void OnEnterKeySummary(List<BaseInfo> records)
        {
            // Cuts the picked summary to the grid's summary limit. For example, with
            // `AbstractMaxLength` 50, an 80-character name keeps its first 50 characters, and a
            // 30-character name is kept whole.
            int searchSummarys = records[0].FullName.Length <= this.accountGrid.AbstractMaxLength ? records[0].FullName.Length : this.accountGrid.AbstractMaxLength;
            var fulentSummarys = records[0].FullName.Substring(0, searchSummarys);

            this.accountGrid.Set_Cells_Abstract(this.accountGrid.Row, fulentSummarys);
            // Grid rows start at 1 while `voucherRows` starts at 0, hence the `- 1`. The memo on
            // the data row is kept equal to the text shown in the cell.
            this.voucherRows[this.accountGrid.Row - 1].Memo = fulentSummarys;
            // The voucher is marked changed only when the chosen text differs from the trimmed
            // text being edited. Pressing Enter on an unchanged summary leaves `SChanged` as it
            // was.
            if (!fulentSummarys.Equals(this.accountGrid.EditText.Trim())) SChanged = true ;
        }

        /// <summary>
        /// Same truncation and write as the Enter-key path. A mouse pick always marks the voucher
        /// changed, and it also moves the cursor to the next column.
        /// </summary>
        private void OnButtonClickSummary(List<BaseInfo> records)
        {
            int searchSummarys = records[0].FullName.Length <= this.accountGrid.AbstractMaxLength ? records[0].FullName.Length : this.accountGrid.AbstractMaxLength;
            var fulentSummarys = records[0].FullName.Substring(0, searchSummarys);

            this.accountGrid.Set_Cells_Abstract(this.accountGrid.Row, fulentSummarys);
            this.voucherRows[this.accountGrid.Row - 1].Memo = fulentSummarys;
            SChanged = true;
            GetGridNextCol(accountGrid.Col);
        }


        /// <summary>
        /// Opens the summary selector for the text typed in the cell. Both close callbacks apply
        /// the same rule. From the Enter key (`isEnterKey`), the typed text is committed, truncated
        /// to the limit. Otherwise the cell's edit text goes back to `oldSummary`.
        /// </summary>
        private void SelectAbstract(string oldSummary, string summary, SelectorSelectedEventHandler succeed, bool isEnterKey = true)
        {
            HideAccountGrid();
            SelectorIntf.SelectSummary(summary, succeed,
                (selectForm, closeArgs) =>
                {
                    //根据窗口的返回结果来判断用户是不是取消了
                    if (((Form)selectForm).DialogResult != true)
                    {
                        // This branch runs only when the dialog result is not true, that is, when
                        // nothing was chosen. A real choice is handled by `succeed` instead.
                        if (isEnterKey)
                        {
                            // Example: with a limit of 50, a typed summary of 60 characters is
                            // stored as its first 50; a summary of 40 characters is stored
                            // unchanged.
                            string recSummary = summary.Length <= this.accountGrid.AbstractMaxLength ? summary : summary.Substring(0, this.accountGrid.AbstractMaxLength);
                            accountGrid.Set_Cells_Abstract(accountGrid.Row, recSummary);
                            this.voucherRows[accountGrid.Row - 1].Memo = recSummary;
                            // The change flag is set only when the committed text differs from the
                            // summary the cell held before.
                            if (oldSummary != recSummary) SChanged = true;
                        }
                        else
                        {
                            this.accountGrid.EditText = oldSummary;
                        }

                        // The grid is shown again only in this not-chosen path of the first
                        // callback; the second callback does not touch the grid's visibility.
                        ShowAccountGrid();
                    }
                }, (closeForm, closeFormArgs) =>
                {
                    if (isEnterKey)
                    {
                        string recSummary = summary.Length <= this.accountGrid.AbstractMaxLength ? summary : summary.Substring(0, this.accountGrid.AbstractMaxLength);
                        accountGrid.Set_Cells_Abstract(accountGrid.Row, recSummary);
                        this.voucherRows[accountGrid.Row - 1].Memo = recSummary;
                        if (oldSummary != recSummary) SChanged = true;
                    }
                    else
                    {
                        this.accountGrid.EditText = oldSummary;
                    }
                });
        }

        internal void btnSourceBill_Click(object sender, EventArgs e)
        {
            // There is no source bill to show for a voucher that has no code yet or whose state is
            // `NotSaved` or `NotOver`, so the click is ignored.
            if (VchCode <= 0 || 
                VchState == VoucherState.NotSaved ||
                VchState == VoucherState.NotOver) return;

            {
                HideAccountGrid();
                // The third argument labels the voucher as Sign and number joined by an
                // underscore; for example, Sign "X" and number 12 give "X_12". The grid is
                // restored when the bill list closes.
                VoucherLoadBillListAction.VoucherLoadBill(ModeNo, VchCode, string.Format("{0}_{1}", accountGrid.Sign, accountGrid.VoucherNo), (object loadBillForm, EventArgs loadBillArgs) =>
                    {
                        ShowAccountGrid();
                    });
            }
        }

        /// <summary>
        /// Switches the cashier signature on or off, depending on `VchSignState`. Before either
        /// branch runs, the common guards apply: the account set must be formal, the user needs the
        /// right, unsaved changes block the action, and a voucher that needs no cashier signature
        /// is rejected.
        /// </summary>
        internal void btnCashSign_Click(object sender, EventArgs e)
        {
            IHashObject result;
            
            CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行凭证操作。");
            if (!CheckVoucherLimit("出纳签字")) return;
            
            accountGrid.VoucherTypeSetFocus();
            CheckError(SChanged && this.Form.btnSave.MainBtnEnable, "凭证尚未保存，不能进行出纳签字。");
            CheckError(VchSignState == VoucherSignState.NotCash, "不是收付款凭证，不用出纳签字。");

            // The server's current signing record is read once before branching. A non-empty
            // TypeId in it means the voucher is already signed on the server, whatever the local
            // state says.
            IHashObject casherHash = Service.VoucherCashed(VchCode);

            // 进行出纳签字操作
            if (VchSignState == VoucherSignState.WaitCashSign)
            {
                // This relies on the order of `VoucherState` values: any state after `Checked`
                // counts as posted and blocks signing.
                CheckError(VchState > VoucherState.Checked, "凭证已经进行记账，不能进行出纳签字。");
                CheckError(Service.SubjectNeedCustomItems(VchCode), "凭证中还有必填自定义项没有填写。");

                // The screen thinks the voucher waits for a signature, but the server already has
                // one; the user is told, and no second signature is sent.
                if (!string.IsNullOrEmpty(casherHash.GetValue<string>("TypeId")))
                {
                    HideAccountGrid();
                    messageBoxCount++;
                    MessageBox.Show("当前凭证已进行出纳签字，不能再次签字。",() =>
                    {
                        messageBoxCount--; ShowAccountGrid();
                    });
                    return;
                }

                result = Service.VoucherCashSign(VchCode);
                // The service reports failure through a negative `@ErrorCode`, and its
                // `@ErrorMessage` is the text shown.
                CheckError(result.GetValue<int>("@ErrorCode", 0) < 0, result.GetValue<string>("@ErrorMessage", string.Empty));

                // The signer is stored locally as the current operator. `Load` then reloads the
                // voucher so the rest of the screen reflects the signature.
                voucher.VchCasherID = GlobalStaticParams.CurrOperatorName;
                Cashier = GlobalStaticParams.CurrOperatorName;
                VchSignState = VoucherSignState.Cash;
                Load();
            }
            else if (VchSignState == VoucherSignState.Cash)
            {
                // Only the operator who signed may undo the signature.
                CheckError(voucher.VchCasherID != GlobalStaticParams.CurrOperatorName, "不能对别的操作员的签字进行取消。");
                CheckError(VchState > VoucherState.Checked, "凭证已经进行记账，不能取消出纳签字。");
                // When system setting 62 is on, an audited voucher (state `Checked` or later) also
                // keeps its signature.
                CheckError(GlobalStaticParams.CheckSysCon(62) == true && VchState >= VoucherState.Checked,"凭证已经审核，不能取消签字。");

                // The screen shows a signature that the server does not have. The message callback
                // clears the local signer and state, so the screen matches the server again.
                if (string.IsNullOrEmpty(casherHash.GetValue<string>("TypeId")))
                {
                    HideAccountGrid();
                    messageBoxCount++;
                    MessageBox.Show("当前凭证还没有出纳签字，不能取消签字。", () =>
                    {
                        messageBoxCount--;
                        voucher.VchCasherID = "";
                        Cashier = "";
                        VchSignState = VoucherSignState.WaitCashSign;
                        ShowAccountGrid();
                    });

                    return;
                }

                result = Service.VoucherUnCashSign(VchCode);
                CheckError(result.GetValue<int>("@ErrorCode", 0) < 0, result.GetValue<string>("@ErrorMessage", string.Empty));

                // Unlike signing, unsigning updates the local fields only and does not reload the
                // voucher.
                voucher.VchCasherID = string.Empty;
                Cashier = string.Empty;
                VchSignState = VoucherSignState.WaitCashSign;
            }
        }

        /// <summary>
        /// Audits the current voucher. The checks in `final` run only after `CheckModifyAndSave`
        /// has dealt with pending edits, so they see the saved state.
        /// </summary>
        internal void btnCheck_Click(object sender, EventArgs e)
        {
            CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行凭证操作。");
            if (!CheckVoucherLimit("审核")) return;
            accountGrid.VoucherTypeSetFocus();
            Action final = () =>
            {

                CheckError(this.Draft, "该凭证还未完成，不能审核。");
                // Only a voucher in the `Matched` state is audited. Any other state returns
                // without a message.
                if (this.VchState != VoucherState.Matched) return;               
                Galbenia.Windows.Common.UIUtils.CheckError(((FAManageServiceProxy)Service).IsYearClose(), "当前账套已做年结存，不能审核凭证。");
                // 当勾选出纳必签标记
                CheckError(GlobalStaticParams.CheckSysCon(62) == true && this.VchSignState == VoucherSignState.WaitCashSign, "出纳还没有签字，不能审核。");
                Auditing(VchCode);
            };

            // The same pattern appears in the error-marking, query and paging buttons. The first
            // argument is a `ModifyOperate` call with an empty body and `true`; the second is the
            // action to run afterwards.
            CheckModifyAndSave(() => ModifyOperate(() =>
            {
             }, true), final);
        }

        /// <summary>
        /// Reverse audit checks only the account set and the user's limit. It does not move focus
        /// or handle pending edits before calling `UnAudit`.
        /// </summary>
        internal void btnUnCheck_Click(object sender, EventArgs e)
        {
            CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行凭证操作。");
            if (!CheckVoucherLimit("反审核")) return;
            UnAudit(VchCode);    
        }

        internal void btnCheckError_Click(object sender, EventArgs e)
        {
            CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行凭证操作。");
            CheckDetailLimit(FuncDetailPowers.Voucher标错, "标错");
            accountGrid.VoucherTypeSetFocus();

            Action final = () =>
            {
                //凭证未完成，直接返回
                this.CheckError(this.Draft, "凭证还未完成，不能标错。");
                // In mode 2, when the system value "FixAndCw" is "0", the voucher cannot be marked
                // as wrong.
                this.CheckError(this.ModeNo == 2 && this.Service.GetSysValue("FixAndCw") == "0", "凭证与固定资产关联，不能标错。");
                SetError(VchCode);
            };

            CheckModifyAndSave(() => ModifyOperate(() =>
            {
            }, true), final);
        }

        internal void btnAdd_Click(object sender, EventArgs e)
        {
            if (!VersionSystem.AccountFormally)
            {
                 Alert("当前账套为查询账套，不能进行凭证操作。");
                 return;
            }
            accountGrid.VoucherTypeSetFocus();

            // Asks about saving only when the voucher is editable, the user has the save right and
            // there are unsaved changes. Otherwise a new voucher starts at once.
            if (ReadOnly == false && CheckDetailLimit(FuncDetailPowers.Voucher保存) && SChanged)
            {
                Action ok = () =>
                {
                    // `New` is passed as the continuation of `Save`, so the blank voucher appears
                    // only after saving has finished.
                    Save(New);
                };

                // 提示保存提示问题
                Confirm("您要保存这张凭证吗？", ok, () =>
                {
                    // Answering no drops the unsaved changes and starts a new voucher anyway.
                    New();
                });
            }
            else New();
        }

        internal void btnSave_Click(object sender, EventArgs e)
        {
            accountGrid.VoucherTypeSetFocus();
            
            // After saving, a voucher that was newly added moves on to a blank one once the user
            // confirms the alert. An existing voucher is reloaded first and then the alert is
            // shown.
            Save(() =>
             {
                if (IsNewAdd)
                {
                    Alert(string.Format("凭证【{0}_{1}】保存成功，确定继续。",accountGrid.Sign, accountGrid.VoucherNo), ()=>
                    {
                        this.New();
                    });
                }
                else
                {
                    Load();
                    Alert(string.Format("凭证【{0}_{1}】保存成功，确定继续。", accountGrid.Sign, accountGrid.VoucherNo));
                    
                }
            });
        }

        internal void btnQuery_Click(object sender, EventArgs e)
        {
            if (!CheckVoucherLimit("凭证查找")) return;
            accountGrid.VoucherTypeSetFocus();
            
            Action ok = () =>
            {
                VoucherCondAction voucherQuery;

                HideAccountGrid();

                voucherQuery = new VoucherCondAction();
                // Only cancelling the query form restores the grid; its Ok handler has an empty
                // body.
                voucherQuery.Form.Ok += (close, closeArgs) =>
                {
                };

                voucherQuery.Form.Cancel += (close, closeArgs) =>
                {
                    ShowAccountGrid();
                };

                voucherQuery.Form.ShowModal();
            };

            CheckModifyAndSave(() => ModifyOperate(() =>
            {
            }, true), ok);
        }


        /// <summary>
        /// 插入表体行
        /// </summary>
        /// <param name="row">新插入的行号</param>
        private void InsertVoucherRow(int row)
        {
            // Grid row r and list index r - 1 refer to the same entry. For example, inserting at
            // row 3 puts the new `VoucherRow` at index 2, so both stay aligned.
            accountGrid.InsertRow(row);
            voucherRows.Insert(row - 1, new VoucherRow());
        }

        private void DeleteVoucherRow(int row)
        {
            // The last remaining entry is cleared instead of removed, so `voucherRows` keeps at
            // least one entry for the grid's first row.
            if (accountGrid.RowCount > 1)
                voucherRows.RemoveAt(row - 1);
            else
                voucherRows[0].Clear();
            accountGrid.DeleteRow(row);
        }

        internal void btnInsertRow_Click(object sender, EventArgs e)
        {
            CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行凭证操作。");
            int row = accountGrid.Row;

            // A row is inserted only above a row that already has a subject; on an empty row the
            // click does nothing.
            if (string.IsNullOrEmpty(voucherRows[row - 1].AtypeID)) return;
            accountGrid.VoucherTypeSetFocus();
            this.InsertVoucherRow(row);
            SChanged = true;
            FocusAccountGrid();
        }

        internal void btnDeleteRow_Click(object sender, EventArgs e)
        {
            CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行凭证操作。");
            int row = accountGrid.Row;

            // Read-only entries cannot be deleted. The row number is read before the confirm
            // dialog, so the row the user was on when clicking is the one deleted.
            CheckError(!accountGrid.GetRowEdit(row), "只读分录不能进行删分。");

            Confirm(string.Format("您确定要删除第{0}行分录吗？", row), () =>
            {
                ModifyOperate(() =>
                {
                    DeleteVoucherRow(row);
                }, true);

            });

        }

        internal void btnAutoBalance_Click(object sender, EventArgs e)
        {
            CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行凭证操作。");
            // Balancing is skipped on a read-only voucher, but `SChanged` is still set afterwards.
            if (!ReadOnly)
                accountGrid.AutoBalance();
            SChanged = true;
        }

        internal void btnCashFlow_Click(object sender, EventArgs e)
        {
            CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行凭证操作。");
            CheckDetailLimit(FuncDetailPowers.凭证现金流量, "流量");
            
            // A `canCashDistribute` value of 1 means the voucher is locked, and allotment is
            // refused.
            CheckError(canCashDistribute == 1, "该凭证当前已被锁定，不能进行现金流量分配。");
            CheckError(VchCode <= 0, "该凭证还没有保存，不能分配现金流量。");
            CheckError(VchState == VoucherState.Delete, "该凭证已经作废，不能分配现金流量。");
            

            double amountC = 0, amountL = 0;          //当前凭证的借贷金额
            bool hasCashVouchers = false;

            // Walks grid rows 1 to `RowCount` and reads the matching `voucherRows` entries. Rows
            // without a subject are skipped, and each remaining subject is asked on the server
            // whether it carries the `checkcash` flag.
            for (int i = 1; i <= accountGrid.RowCount; i++)
            {
                if (string.IsNullOrEmpty(voucherRows[i - 1].AtypeID))
                {
                    continue;
                }

                IHashObject getValue = Service.GetATypeAssistantFlag(voucherRows[i - 1].AtypeID);

                if (getValue.GetValue<bool>("checkcash", false))
                {
                    // The debit and credit amounts of the flagged rows are added up, and the first
                    // flagged row sets `hasCashVouchers`.
                    amountC += accountGrid.Get_Cells_Debit(i);
                    amountL += accountGrid.Get_Cells_Lend(i);
                    if (!hasCashVouchers) hasCashVouchers = true;
                }
            }

            // If no row has a cash-flow subject, the allotment window is never opened.
            CheckError(hasCashVouchers == false, "该凭证没有核算现金流量的科目，不能进行分配。");

            HideAccountGrid();

            // Both callbacks of the allotment window do the same thing: show the grid again and
            // refresh the cash-flow mark with `false`.
            MoneyStreamAllot.ShowMoneyStreamAllot(VchCode, ()=>
            {
                ShowAccountGrid();
                this.RefreshCashOverMark(false);
            
            },() =>
            {
                ShowAccountGrid();
                this.RefreshCashOverMark(false);
            });
        }

        /// <summary>
        /// 存货检查函数
        /// </summary>
        private void PtypeCheck()
        {
            // The grid is hidden before the check, so each path below must show it again or hand
            // it to a dialog that does.
            HideAccountGrid();
            // Only a saved voucher is scanned; an unsaved one goes straight to the common-voucher
            // window. For a saved voucher, the scan stops at the first row whose subject is a
            // stock subject.
            if (VchCode > 0)
            {
                for (int i = 0; i < accountGrid.RowCount; i++)
                {
                    if (voucherRows[i].AtypeID == "")
                    {
                        continue;
                    }
                    if (Service.CheckAtypeIsStock(voucherRows[i].AtypeID))
                    {
                        // With system setting 106 on, a stock subject blocks common vouchers
                        // outright. Otherwise a hint is shown whose first callback opens the
                        // common-voucher window.
                        if (GlobalStaticParams.CheckSysCon(106) == true)
                        {
                            messageBoxCount++;
                            MessageBox.Show("根据您的配置，存货科目不能在此编辑，不能调用模板。", () =>
                            {
                                messageBoxCount--;
                                ShowAccountGrid();
                            });
                        }
                        else
                        {
                            RARPSubjectHintAction.ShowPtypeSubjectHint(() => OpenOftenVoucher(), () => ShowAccountGrid());
                        }
                        return;
                    }
                }
            }

            OpenOftenVoucher();
        }

        private void OpenOftenVoucher()
        {
            var action = new GetOftenVoucherAction();                          //打开常用凭证选择窗口
            // `PageParams` is reset before being handed to the selection window: summary and
            // comment are emptied, the id is set to 0, and `SelectIndex` is taken from the current
            // `CountType`.
            PageParams["Summary"] = "";
            PageParams["SelectIndex"] = (int)CountType;
            PageParams["Comment"] = "";
            PageParams["id"] = 0;
            action.PageParams = PageParams;
            action.Form.Closed += (form, formArgs) =>
                {
                    ShowAccountGrid();
                };

            action.OnSelected += result =>
            {
                accountGrid.VoucherNoSetFocus();
                IList voucher = null;
                IList vouchers = null; //数据集（表头、表体）
                // The chosen common voucher is read by its id for the current voucher date, as a
                // header list and a row list. If either cannot be read, nothing on the screen
                // changes.
                bool ok = LoadOftenVoucherData(result.GetValue<int>("id"), DateUtils.DateToStr(VoucherDate), ref voucher, ref vouchers);                //提取常用凭证的数据
                if (!ok) return;
                
                WriteAsNewVoucher(ref voucher, ref vouchers);
            };
            
            action.Form.ShowModal();
        }



        internal void btnOfenVoucher_Click(object sender, EventArgs e)
        {
            // Moves the cursor to row 1, column 1 before loading a common voucher.
            CanModifyOtherInputDly(this.voucher.VchInputID, null);
            this.accountGrid.Col = 1;
            this.accountGrid.Row = 1;

            try
            {
                // Any exception from focusing the docs field is swallowed, so the stock check
                // still runs.
                accountGrid.DocsSetFocus();
            }
            catch { }
            PtypeCheck();
        }

        private bool LoadOftenVoucherData(int id, string date, ref IList voucher, ref IList vouchers)
        {
            try
            {
                // Returns false when the header list or the row list comes back empty. When the
                // service throws, an alert is shown as well; an empty result returns quietly.
                voucher = Service.LoadOftenVoucherData(id,date);
                if (voucher.Count == 0) return false;

                vouchers = Service.LoadOftenVoucherRowsData(id,date);
                if (vouchers.Count == 0) return false;
                return true;
            }
            catch
            {
                Alert("提取数据出现错误。");
                return false;
            }
        }

        /// <summary>
        /// 取得指定类型、号码的凭证，把它的数据填入当前凭证（作为新凭证）
        /// </summary>
        private void LoadOtherVoucher(int voucherNo, int vchType)
        {
            // The code of the voucher with the given type and number is looked up for the current
            // voucher date. A code of 0 or less, or a failed load, counts as not found.
            int vchCode = VoucherCommon.GetVoucherOtherVchcode((VoucherType)vchType, voucherNo, 0, 0, DateUtils.DateToStr(VoucherDate));
            IList voucher = null;
            IList vouchers = null;
            if (vchCode <= 0 || !LoadVoucherData(vchCode, ref voucher, ref vouchers))
            {
                // `ShowAccountGrid` is passed as the alert's callback, so the grid returns only
                // after the message is closed.
                Alert("这张凭证不存在。", ShowAccountGrid);
                return;
            }
            WriteAsNewVoucher(ref voucher, ref vouchers);
            ShowAccountGrid();
        }

        /// <summary>
        /// 把取得的凭证数据（表头、表体）填入当前凭证，作为一张新凭证
        /// </summary>
        private void WriteAsNewVoucher(ref IList voucher, ref IList vouchers)
        {
            // The date, the input operator and `FVoucherNo` are read before `ClearData` runs. The
            // number is set back afterwards, and the date and operator are passed to `WriteData`,
            // so the copy keeps the current screen's values.
            DateTime date = accountGrid.VoucherDate;
            string inputId = this.voucher.VchInputID;
            int fVoucherNo = FVoucherNo;
            ClearData();
            FVoucherNo = fVoucherNo;
            // `OriginVchCode` and `VchType` are reset to 0 so the copied data is written as a new
            // voucher, not tied to its source.
            OriginVchCode = 0;
            VchType = 0;
            WriteData(date, inputId, ref voucher, ref vouchers);
            SChanged = true;
        }
 
        internal void btnFirst_Click(object sender, EventArgs e)
        {
            accountGrid.VoucherTypeSetFocus();
            Action action = () =>
             {
                 // `GetVoucherFirst` returns the code of the voucher to show. A result of 0 while
                 // a saved voucher is open means the first voucher is already showing, and an
                 // error is raised. On a new voucher (`VchCode` 0), a result of 0 passes silently.
                 int map = FAManage.Common.VoucherCommon.GetVoucherFirst(CountType, VchCode, FVoucherNo);
                 CheckError(map == 0 && VchCode > 0, "当前类型的凭证已翻到最前，不能进行首张凭证的翻阅。"); 

                 // Reloads only when the target differs from the voucher already shown.
                 if (VchCode != map)
                 {
                     VchCode = map;
                     Load();
                 }
             };

            CheckModifyAndSave(() => ModifyOperate(() =>
                {
                }, true), action);
        }



        internal void btnPrior_Click(object sender, EventArgs e)
        {
            accountGrid.VoucherTypeSetFocus();

            Action action = () =>
            {
                // An unsaved voucher passes 0 instead of its number to the lookup. For example,
                // with `VchCode` 0 the lookup gets 0, while a saved voucher with `FVoucherNo` 15
                // passes 15.
                int ouchC = VchCode <= 0 ? 0 : FVoucherNo;
                int map = FAManage.Common.VoucherCommon.GetVoucherPrev(CountType, VchCode, ouchC);

                // A result of 0 while a saved voucher is open means there is no earlier voucher of
                // this type.
                CheckError(map == 0 && VchCode > 0, "当前类型的凭证已翻到最前，不能进行上张凭证的翻阅。"); 

                if (VchCode != map)
                {
                    VchCode = map;
                    Load();
                }
            };

            CheckModifyAndSave(() => ModifyOperate(() =>
            {
            }, true), action);
        }

        internal void btnNext_Click(object sender, EventArgs e)
        {
            accountGrid.VoucherTypeSetFocus();
            Action action = () =>
            {
                // Uses the same number rule as the previous-voucher button: 0 for an unsaved
                // voucher, `FVoucherNo` otherwise.
                int ouchC = VchCode <= 0 ? 0 : FVoucherNo;
                int map = FAManage.Common.VoucherCommon.GetVoucherNext(CountType, VchCode, ouchC);
                // A result of 0 while a saved voucher is open means there is no later voucher of
                // this type.
                CheckError(map == 0 && VchCode > 0, "当前类型的凭证已翻到最后，不能进行下张凭证的翻阅。"); 

                if (VchCode != map)
                {
                    VchCode = map;
                    Load();
                }
            };

            CheckModifyAndSave(() => ModifyOperate(() =>
            {
            }, true), action);
        }

        internal void btnLast_Click(object sender, EventArgs e)
        {
            accountGrid.VoucherTypeSetFocus();
            Action action = () =>
            {
                // Like the first-voucher button, this passes `FVoucherNo` even for an unsaved
                // voucher.
                int map = FAManage.Common.VoucherCommon.GetVoucherLast(CountType, VchCode, FVoucherNo);

                CheckError(map == 0 && VchCode > 0, "当前类型的凭证已翻到最后，不能进行末张凭证的翻阅。"); 

                if (VchCode != map)
                {
                    VchCode = map;
                    Load();
                }
            };

            CheckModifyAndSave(() => ModifyOperate(() =>
            {
            }, true), action);
        }

        internal void miPrint_Click(object sender, EventArgs e)
        {
            Form.printAction.PrintDirectly();
        }

        internal void miExpVoucher_Click(object sender, EventArgs e)
        {
            Galbenia.Windows.Controls.Form form;
            HideAccountGrid();
            // The grid is already hidden at this point, so each refusal shows its message and
            // restores the grid in the message callback.
            if (!VersionSystem.AccountFormally)
            {
                messageBoxCount++;
                MessageBox.Show("当前账套为查询账套，不能进行凭证操作。", () =>
                {
                    messageBoxCount--; ShowAccountGrid();
                });
                return;
            }
            else if (!Service.GetLimit(1335))
            {
                messageBoxCount++;
                MessageBox.Show(string.Format("您没有[{0}]的功能权限。", Form.miExpVoucher.Text), () =>
                {
                    messageBoxCount--; ShowAccountGrid();
                });
                return;
            }
            // The export page opens as a modal page, and the grid is shown again when it closes.
            form = Galbenia.Windows.Controls.PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/OutVoucher.gaml", "IndustryTrade"));
            form.Closed += (form2, closedArgs) => ShowAccountGrid();
        }

        /// <summary>
        /// 根据日期判断该日期和该日所在期间是否在开账和结账日期/期间之内（即该日期和该日期所在的期间是否是有效的）
        /// </summary>
        /// <param name="date">要判断的日期</param>
        /// <returns></returns>
        private int CheckDateInCurYear(string date)
        {
            IHashObject obj = Service.GetAccountDateEnds();
            if (AppUtils.ToDateTime(date) < AppUtils.ToDateTime(obj.GetValue<string>("StartDate"))
                ||
                AppUtils.ToDateTime(date) < AppUtils.ToDateTime(Service.GetCheckOutDate()))
                return -1;//日期不能在开账之前或已结账期间之内
            else if (AppUtils.ToDateTime(date) > AppUtils.ToDateTime(obj.GetValue<string>("EndDate")))
                return -2;//日期是不在当前账套所设置会计期间内
            return 0;
        }

        /// <summary>
        /// 判断某一期间的账套是否已经结账了
        /// </summary>
        /// <param name="period">要判断的期间，提示：必须是结账后期间</param>
        /// <returns></returns>
        private bool PeriodIsSettled(int period)
        {
            // Returns true when the period is before the current working period. For example, with
            // current period 3, period 2 gives true and period 3 gives false.
            int periodCurr = Service.GetPeriod();

            return period < periodCurr;//当前正在做的该期间账套必须是未结账状态(如：正在做第1期账套时，所选择的期间就不能是第1期及之前的某一期间)
        }

        internal void miImpVoucher_Click(object sender, EventArgs e)
        {
            CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行凭证操作。");
            CheckDetailLimit(FuncDetailPowers.引入凭证, "引入凭证");
            // Import is allowed only into a new voucher, one whose `VchCode` is still 0.
            CheckError(VchCode != 0, "必须是新建凭证才能够引入凭证。");
            //判断当前登录日期是否在该账套开账之前。
            //判断该日是否在所属会计期间之内(主要是判断所设会计期间的开账日，结账日是否包含当前日期)

            int rResult = CheckDateInCurYear(GlobalStaticParams.CurrLogOnDate);
            // The login date must fall in the open part of the accounting year; the -1 and -2
            // results of `CheckDateInCurYear` give different messages.
            CheckError(rResult == -1, "登录日期不能在开账之前或已结账期间之内。");
            CheckError(rResult == -2, "登录日期不在当前账套所设置会计期间内，请设置相应的会计期间。");

            // The login date is turned into a period number, and import is refused when that
            // period is already settled.
            int periodCurr = Service.DateToSixPeriod(GlobalStaticParams.CurrLogOnDate);
            CheckError(PeriodIsSettled(periodCurr), string.Format("登录日期所在期间({0})已经结账，不能再引入。", CommonFunc.FormatSimplePeriod(periodCurr)));

            this.HideAccountGrid();
            // Opens the finance voucher picker with mode 2. The first callback performs the
            // import; the other two only restore the grid.
            GetFinanceVoucher.ShowGetFinanceVoucher(2,
            (param) =>
            {
                // The picked mode, voucher code and voucher type go to the server, and missing
                // values default to 0.
                IHashObject retData = Service.ImportVoucher(param.GetValue<int>("modeNo", 0), param.GetValue<int>("vchcode", 0), param.GetValue<int>("vchtype", 0));
                int nRet = retData.GetValue<int>("@ErrorCode", 0);
                if (nRet < 0)
                    Alert(retData.GetValue<string>("@ErrorMessage", string.Empty));
                else
                {
                    // A non-negative result is the code of the imported voucher, which becomes the
                    // current voucher and is loaded.
                    VchCode = nRet;
                    Load();
                }
            },
            (financeForm, error) =>
            {
                ShowAccountGrid();
            },
            (queryForm, queryArgs) =>
            {
                ShowAccountGrid();
            });
        }

        internal void miExit_Click(object sender, EventArgs e)
        {
            // Closing goes through the form's cancel handling rather than closing the window
            // directly.
            Form.DoCancel();
            
        }

    }
}
