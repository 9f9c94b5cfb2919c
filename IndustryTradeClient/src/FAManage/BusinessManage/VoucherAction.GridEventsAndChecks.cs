/*
 * Handles the events raised by the voucher entry grid (accountGrid) and holds the checks and
 * helpers used around saving and loading a voucher. Grid rows are numbered from 1 while the
 * parallel voucherRows list is indexed from 0, so grid row r maps to voucherRows[r - 1]; handlers
 * keep the two in step and set the shared SChanged flag when content changes. Assistant-item
 * clicks run subject checks, hide the grid, open an assistant input dialog and restore the grid
 * when it closes. Toolbar and shortcut events are forwarded to the form's buttons and menu
 * handlers. The remaining helpers validate cash/bank rules per voucher type and foreign-currency
 * tolerance, prompt for saving, fetch voucher numbers and enable controls by permission.
 */
using System;
using System.Collections.Generic;
using System.Windows.Browser;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient;
using CommonClient.CommonBox;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using CommonClient.Selector;
using IndustryTradeServer.FAManage.Common.Proxy;
using ClientCommonLibrary.Common;
using ClientCommonLibrary;
using System.Windows;
using CommonClient.Message;
using System.Collections;
using Galbenia.Windows.Controls.Primitives;
using Carpa.Common;
using IndustryTradeClient.FAManage.BusinessManage;


namespace IndustryTradeClient.FAManage.BusinessManage
{
    public partial class VoucherAction : FAManageAction<VoucherForm, VoucherServiceProxy>
    {
        /// <summary>
        /// Opens department assistant input for the current row, but returns silently when the row
        /// has no subject, its department cell is empty, or Service.CheckSubject rejects the
        /// subject. When UsedType is 3, canExec is false; it is passed both to CheckSubject and as
        /// the last argument of InputAsstAcnt.
        /// </summary>
        private void AccountGrid_DepartmentClick(object sender, HtmlEventArgs e)
        {
            // accountGrid.Row is 1-based, so grid row 1 reads voucherRows[0].
            int index = accountGrid.Row - 1;
            if (string.IsNullOrEmpty(voucherRows[index].AtypeID))
                return;
            if (string.IsNullOrEmpty(accountGrid.Get_Cells_Department(accountGrid.Row)))
                return;
            bool canExec = (UsedType != 3);
            if (!Service.CheckSubject(voucherRows[index].AtypeID, canExec))
                return;
            // The grid stays hidden while the dialog is open, and the dialog's close callback
            // shows it again after ResetVoucherCol.
            HideAccountGrid();
            SetSubjectAssint(accountGrid.Row);
            // FAssistantItem is set before the dialog opens, so it names the assistant kind in
            // effect while that dialog is active.
            FAssistantItem = AssistantItem.Department;
            InputAssistantItems.InputAsstAcnt(Form, voucherRows[index].AtypeID, !ReadOnly, true, asstAcnt,
                AssistantItem.Department, ModeNo, InputAssistantSucceed, accountGrid.Row,
                (form, closedArgs) =>
                    {
                        ResetVoucherCol();
                        ShowAccountGrid();
                    },
                true, canExec);
        }

        /// <summary>
        /// Same guard sequence as the department click, but it checks the person cell and opens the
        /// Employee assistant kind.
        /// </summary>
        private void AccountGrid_PersonClick(object sender, HtmlEventArgs e)
        {
            int index = accountGrid.Row - 1;
            if (string.IsNullOrEmpty(voucherRows[index].AtypeID))
                return;
            if (string.IsNullOrEmpty(accountGrid.Get_Cells_Person(accountGrid.Row)))
                return;
            bool canExec = (UsedType != 3);
            if (!Service.CheckSubject(voucherRows[accountGrid.Row - 1].AtypeID, canExec))
                return;
            HideAccountGrid();
            SetSubjectAssint(accountGrid.Row);
            FAssistantItem = AssistantItem.Employee;
            InputAssistantItems.InputAsstAcnt(Form, voucherRows[index].AtypeID, !ReadOnly, true, asstAcnt,
                AssistantItem.Employee, ModeNo, InputAssistantSucceed, accountGrid.Row,
                (form, closedArgs) =>
                    {
                        ResetVoucherCol();
                        ShowAccountGrid();
                    },
                true, canExec);

        }

        /// <summary>
        /// Same guard sequence as the department click, but it checks the item cell and opens the
        /// Mtype assistant kind.
        /// </summary>
        private void AccountGrid_ItemClick(object sender, HtmlEventArgs e)
        {
            int index = accountGrid.Row - 1;
            if (string.IsNullOrEmpty(voucherRows[index].AtypeID))
                return;
            if (string.IsNullOrEmpty(accountGrid.Get_Cells_Item(accountGrid.Row)))
                return;
            bool canExec = (UsedType != 3);
            if (!Service.CheckSubject(voucherRows[accountGrid.Row - 1].AtypeID, canExec))
                return;
            HideAccountGrid();
            SetSubjectAssint(accountGrid.Row);
            FAssistantItem = AssistantItem.Mtype;
            InputAssistantItems.InputAsstAcnt(Form, voucherRows[index].AtypeID, !ReadOnly, true, asstAcnt,
                AssistantItem.Mtype, ModeNo, InputAssistantSucceed, accountGrid.Row,
                (form, closedArgs) =>
                    {
                        ResetVoucherCol();
                        ShowAccountGrid();
                    },
                true, canExec);

        }

        /// <summary>
        /// Uses OutCaptionClickRow, not Row, to find the clicked row. When UsedType is 3, this
        /// handler returns outright instead of passing canExec on. It uses CheckForeign2 instead of
        /// CheckSubject and always passes true as the last argument.
        /// </summary>
        private void AccountGrid_OutCaptionClick(object sender, HtmlEventArgs e)
        {
            int index = accountGrid.OutCaptionClickRow - 1;
            if (string.IsNullOrEmpty(voucherRows[index].AtypeID))
                return;
            if (UsedType == 3)
                return;
            if (!Service.CheckForeign2(voucherRows[accountGrid.OutCaptionClickRow - 1].AtypeID))
                return;
            HideAccountGrid();
            SetSubjectAssint(accountGrid.OutCaptionClickRow);
            FAssistantItem = AssistantItem.Foreign;
            InputAssistantItems.InputAsstAcnt(Form, voucherRows[index].AtypeID, !ReadOnly, true, asstAcnt,
                AssistantItem.Foreign, ModeNo, InputAssistantSucceed, accountGrid.OutCaptionClickRow,
                (form, closedArgs) =>
                    {
                        ResetVoucherCol();
                        ShowAccountGrid();

                    },
                true, true);
        }

        /// <summary>
        /// The quantity click has no cell-emptiness check. Instead it fetches the subject's
        /// assistant flags and proceeds only when "checkqty" is true.
        /// </summary>
        private void AccountGrid_QtyClick(object sender, HtmlEventArgs e)
        {
            int index = accountGrid.Row - 1;
            if (string.IsNullOrEmpty(voucherRows[index].AtypeID))
                return;
            bool canExec = (UsedType != 3);
            if (!Service.CheckSubject(voucherRows[accountGrid.Row - 1].AtypeID, canExec))
                return;
            IHashObject atype = Service.GetATypeAssistantFlag(voucherRows[accountGrid.Row - 1].AtypeID);
            if (!atype.GetValue<bool>("checkqty"))
                return;
            HideAccountGrid();
            SetSubjectAssint(accountGrid.Row);
            FAssistantItem = AssistantItem.Qty;
            InputAssistantItems.InputAsstAcnt(Form, voucherRows[index].AtypeID, !ReadOnly, true, asstAcnt,
                AssistantItem.Qty, ModeNo, InputAssistantSucceed, accountGrid.Row,
                (form, closedArgs) =>
                    {
                        ResetVoucherCol();
                        ShowAccountGrid();
                    },
                true, canExec);
        }

        /// <summary>
        /// Commits an edit when the cursor leaves a cell; the action taken depends on the column
        /// that was being edited.
        /// </summary>
        private void AccountGrid_ButtonEditExit(object sender, HtmlEventArgs e)
        {
            VoucherColumn col = (VoucherColumn)accountGrid.Col;
            switch (col)
            {
                case VoucherColumn.Comment:
                    // An unchanged abstract returns early, so SChanged is not set by merely
                    // leaving the cell.
                    if (string.Equals(accountGrid.Get_Cells_Abstract(accountGrid.Row), accountGrid.EditText))
                        return;
                    accountGrid.Set_Cells_Abstract(accountGrid.Row, accountGrid.EditText);
                    // The memo is copied into voucherRows so the row data matches the grid cell.
                    voucherRows[accountGrid.Row - 1].Memo = accountGrid.EditText;
                    SChanged = true;
                    break;
                case VoucherColumn.AType:
                    // Only a cleared subject is handled here; non-empty subject text is not
                    // processed by this handler.
                    if (string.IsNullOrEmpty(accountGrid.EditText))
                    {
                        // SChanged is set only when a subject was there before, so clearing an
                        // already empty row does not mark the voucher as modified.
                        if (!string.IsNullOrEmpty(accountGrid.Get_Cells_Subject(accountGrid.Row)))
                            SChanged = true;
                        accountGrid.Set_Cells_Subject(accountGrid.Row, string.Empty);
                        accountGrid.Set_Cells_SubjectCode(accountGrid.Row, string.Empty);
                        accountGrid.Set_Cells_Dept(accountGrid.Row, string.Empty);
                        // Both amount cells are zeroed together with the subject, and the row's
                        // AtypeID and BtypeID are emptied.
                        accountGrid.Set_Cells_Lend(accountGrid.Row, 0);
                        accountGrid.Set_Cells_Debit(accountGrid.Row, 0);
                        voucherRows[accountGrid.Row - 1].AtypeID = string.Empty;
                        voucherRows[accountGrid.Row - 1].BtypeID = string.Empty;
                        //外币
                        if (accountGrid.OutMoney)
                        {
                            accountGrid.Set_Cells_OutMoney(accountGrid.Row, 0);
                            accountGrid.Set_Cells_OutRate(accountGrid.Row, 0);
                            accountGrid.Set_Cells_OutKind(accountGrid.Row, string.Empty);
                        }
                    }
                    break;
                case VoucherColumn.Debit:
                case VoucherColumn.Lend:
                    {
                        // Price is recalculated only for a positive quantity, which also avoids
                        // dividing by zero.
                        if (accountGrid.Get_Cells_Qty(accountGrid.Row) <= 0)
                            return;
                        // Uses the debit amount if its magnitude exceeds 1e-05, otherwise the lend
                        // amount. For example, debit 0, lend 150 and quantity 3 give a price of
                        // 50.
                        double money = Math.Abs(accountGrid.Get_Cells_Debit(accountGrid.Row)) > 1e-05 ? accountGrid.Get_Cells_Debit(accountGrid.Row) : accountGrid.Get_Cells_Lend(accountGrid.Row);
                        accountGrid.Set_Cells_Price(accountGrid.Row, money / accountGrid.Get_Cells_Qty(accountGrid.Row));
                        break;
                    }
            }
        }

        /// <summary>
        /// Exposed to browser script through ScriptableMember. It always returns canAppend
        /// unchanged, but it adds a blank VoucherRow only when the voucher is editable and
        /// appending is allowed, so voucherRows grows with the grid.
        /// </summary>
        [ScriptableMember]
        public bool AccountGrid_Append(bool canAppend)
        {
            if (ReadOnly)
                return canAppend;
            if (canAppend)
            {
                voucherRows.Add(new VoucherRow());
            }
            return canAppend;
        }

        /// <summary>
        /// Enter is ignored while the grid is hidden (a dialog is open) or the voucher is
        /// read-only.
        /// </summary>
        private void AccountGrid_EnterKeyDown(object sender, HtmlEventArgs e)
        {
            if (!isShowAccountGrid)
            {
                return;
            }
            if (ReadOnly)
            {
                return;
            }
            VoucherColumn col = (VoucherColumn)accountGrid.Col;


            switch (col)
            {
                case VoucherColumn.Comment:
                    string strSrc = accountGrid.Get_Cells_Abstract(accountGrid.Row);
                    string strDest = accountGrid.EditText;
                    // Passes the stored abstract and the text being typed to the abstract
                    // selector; OnEnterKeySummary receives the result.
                    SelectAbstract(strSrc, strDest, OnEnterKeySummary, true);
                    break;
                case VoucherColumn.AType:
                    // Rows that GetRowEdit reports as not editable stop the Enter handling for the
                    // subject, debit and lend columns.
                    if (!accountGrid.GetRowEdit(accountGrid.Row))
                        return;
                    SelectSubject(accountGrid.EditText, OnEnterKeySubject, true);
                    break;
                case VoucherColumn.Debit:
                    if (!accountGrid.GetRowEdit(accountGrid.Row))
                        return;
                    GetGridNextCol(accountGrid.Col);
                    break;
                case VoucherColumn.Lend:
                    if (!accountGrid.GetRowEdit(accountGrid.Row))
                        return;
                    // When a row other than the first has no amount on either side, Enter on the
                    // lend column calls AutoBalance instead of moving on.
                    if (accountGrid.Get_Cells_Lend(accountGrid.Row) == 0 && accountGrid.Get_Cells_Debit(accountGrid.Row) == 0 && accountGrid.Row != 1)
                    {
                        accountGrid.AutoBalance();
                    }
                    else
                    {
                        // Enforces the detail-row limit through CheckError, marks the voucher
                        // changed and moves to the next column.
                        Action action = () =>
                        {
                            CheckError(accountGrid.RowCount >= FMaxVoucherDetailCount,
                                string.Format("当前凭证的行数已达到最大行数{0}行，不能再增加行数。", FMaxVoucherDetailCount), null);
                            SChanged = true;
                            GetGridNextCol(accountGrid.Col);
                        };


                        // A nonzero lend amount beyond row 1 with equal totals means the voucher
                        // looks balanced, so a save prompt is offered first. Example: debit total
                        // 100 and lend total 100 with lend 100 on row 2. The action is passed as
                        // EnterSaveHint's failed callback, so it runs when saving is not permitted
                        // or is declined.
                        if (accountGrid.Row != 1 &&
                            accountGrid.Get_Cells_Lend(accountGrid.Row) != 0 &&
                            accountGrid.LendTotal == accountGrid.DebitTotal)
                            EnterSaveHint(action);
                        else
                            action();
                    }
                    break;
                // Enter on the foreign column only marks the voucher changed and advances.
                case VoucherColumn.Foreign:
                    SChanged = true;
                    GetGridNextCol(accountGrid.Col);
                    break;

            }

        }

        /// <summary>
        /// A new voucher gets a fresh number for the new type. An existing voucher that is
        /// read-only or not editable is replaced by a new blank one through New().
        /// </summary>
        private void AccountGrid_VoucherTypeChange(object sender, HtmlEventArgs e)
        {
            SChanged = true;
            if (IsNewAdd)
                VoucherNo = GetNewVoucherNo(false);
            else
                if (ReadOnly || !GridRowEdit)
                    New();
        }




        private void AccountGrid_VoucherNoChange(object sender, HtmlEventArgs e)
        {
            TitleChange();
        }

        /// <summary>
        /// Offers to save pending changes first: ok saves, and the second action is
        /// CheckModifyAndSave's final callback. That callback looks up the voucher with the typed
        /// number for the current type and date, and loads it only when the returned code is
        /// positive.
        /// </summary>
        private void AccountGrid_VoucherNoKeyPress(object sender, HtmlEventArgs e)
        {
            CheckModifyAndSave(()=>
                {
                    Save(null, null);
                },
                () =>
            {
                int vchCode = IndustryTradeClient.FAManage.Common.VoucherCommon.GetVoucherOtherVchcode(CountType, VoucherNo, 0, 0, DateUtils.DateToStr(VoucherDate));
                if (vchCode > 0)
                {
                    VchCode = vchCode;
                    Load();
                }
            }
            );
        }

        private void AccountGrid_VoucherNoButtonClick(object sender, HtmlEventArgs e)
        {
            // Fetches the next voucher number for the current date and type, using the same fixed
            // arguments as GetCurrentVchNo.
            VoucherNo = GetVoucherNumber(2, 125, DateUtils.DateToStr(VoucherDate), string.Empty, (int)CountType);
        }

        /// <summary>
        /// Header edits on a voucher in the Recorded state do not set SChanged.
        /// </summary>
        private void TitleChange()
        {
            if (VchState == VoucherState.Recorded)
                return;
            SChanged = true;
        }

        /// <summary>
        /// A date change renumbers the voucher, passing false to GetNewVoucherNo for new vouchers
        /// and true for existing ones. It then recomputes Period from the date in yyyy-MM-dd form.
        /// </summary>
        private void AccountGrid_DateChange(object sender, HtmlEventArgs e)
        {
            if (IsNewAdd)
                VoucherNo = GetNewVoucherNo(false);
            else
                VoucherNo = GetNewVoucherNo(true);
            Period = Service.DateToSixPeriod(VoucherDate.ToString("yyyy-MM-dd"));
            TitleChange();
        }

        private void AccountGrid_TextChange(object sender, HtmlEventArgs e)
        {
            TitleChange();
        }

        private void AccountGrid_DocsChange(object sender, HtmlEventArgs e)
        {
            TitleChange();
        }

        /// <summary>
        /// This handler and those below forward grid commands either to the form's buttons via
        /// DoClick or directly to the menu handlers with null arguments.
        /// </summary>
        private void AccountGrid_OnVoucherPrint(object sender, HtmlEventArgs e)
        {
            Form.printAction.PrintDirectly();
            
        }

        private void AccountGrid_OnVoucherNew(object sender, HtmlEventArgs e)
        {
            ((ButtonBase)Form.btnAdd).DoClick();
        }

        private void AccountGrid_OnVoucherDelete(object sender, HtmlEventArgs e)
        {
            miDelete_Click(null, null);
        }

        private void AccountGrid_OnVoucherChargeOff(object sender, HtmlEventArgs e)
        {
            miRed_Click(null, null);
        }

        private void AccountGrid_OnVoucherPrior(object sender, HtmlEventArgs e)
        {
            Form.btnPrior.DoClick();
        }

        private void AccountGrid_OnVoucherNext(object sender, HtmlEventArgs e)
        {
            Form.btnNext.DoClick();
        }

        private void AccountGrid_OnVoucherCalc(object sender, HtmlEventArgs e)
        {
            btnCalc_Click(null, null);
        }

        private void AccountGrid_OnVoucherPeriod(object sender, HtmlEventArgs e)
        {
            miPeriod_Click(null, null);
        }

        private void AccountGrid_OnVoucherQuit(object sender, HtmlEventArgs e)
        {
            ((ButtonBase)Form.btnClose).DoClick();
        }


        private void AccountGrid_OnVoucherInsertRow(object sender, HtmlEventArgs e)
        {
            btnInsertRow_Click(null, null);
        }

        private void AccountGrid_OnVoucherDeleteRow(object sender, HtmlEventArgs e)
        {
            btnDeleteRow_Click(null, null);
        }

        private void AccountGrid_OnVoucherCashFlow(object sender, HtmlEventArgs e)
        {
            btnCashFlow_Click(null, null);
        }

        private void AccountGrid_OnVoucherBalance(object sender, HtmlEventArgs e)
        {
            miViewBalance_Click(null, null);
        }

        private void AccountGrid_OnVoucherAccountDetail(object sender, HtmlEventArgs e)
        {
            miATypeDetail_Click(null, null);
        }

        private void AccountGrid_OnVoucherBTypeInfo(object sender, HtmlEventArgs e)
        {
            miBTypeDetail_Click(null, null);
        }

        private void AccountGrid_OnVoucherEmployeeInfo(object sender, HtmlEventArgs e)
        {
            miEmployeeDetail_Click(null, null);
        }

        private void AccountGrid_OnVoucherDeptInfo(object sender, HtmlEventArgs e)
        {
            miDeptDetail_Click(null, null);
        }

        private void AccountGrid_OnVoucherItemInfo(object sender, HtmlEventArgs e)
        {
            miItemDetail_Click(null, null);
        }


        #region VoucherClass

        /// <summary>
        /// Maps a voucher type to a property ID and a side. -1 means no rule applies and leaves
        /// direction untouched; 0 means cash or bank, 1 cash and 2 bank (as CheckVoucherType words
        /// them). 'D' and 'L' mark the side that must contain such subjects, and 'N' means neither
        /// side may. Example: type 6 gives 'L' and 1.
        /// </summary>
        private int GetDlyProperty(int voucherType, ref char direction)
        {
            switch (voucherType)
            {
                case 1:
                    return -1;
                case 2:
                    direction = 'D';
                    return 0;
                case 3:
                    direction = 'L';
                    return 0;
                case 4:
                case 9:
                    direction = 'N';
                    return 0;
                case 5:
                    direction = 'D';
                    return 1;
                case 6:
                    direction = 'L';
                    return 1;
                case 7:
                    direction = 'D';
                    return 2;
                case 8:
                    direction = 'L';
                    return 2;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Scans the grid rows and returns true at the first row whose amount in the given column
        /// exceeds 1e-05 in magnitude and whose subject matches. Rows without a subject are
        /// skipped. voucherRows must hold at least RowCount entries.
        /// </summary>
        private bool FindDlyAtype(int col, int propertyID, bool contain)
        {
            for (int i = 0; i < accountGrid.RowCount; i++)
            {
                int row = i + 1;
                string atypeID = voucherRows[i].AtypeID.Trim();
                if (string.IsNullOrEmpty(atypeID))
                    continue;
                // Three service lookups are made for every row with a subject, whether or not the
                // row has an amount in the column.
                bool isCash = Service.CheckSetAtype(atypeID, "1");
                bool isBank = Service.CheckSetAtype(atypeID, "2");
                bool isProperty = Service.CheckSetAtype(atypeID, propertyID.ToString());
                if (col == (int)VoucherColumn.Debit)
                {
                    if (Math.Abs(accountGrid.Get_Cells_Debit(row)) > 1e-05)
                    {
                        // Property 0 matches when either the cash or the bank flag equals contain;
                        // any other property compares its own flag. A column other than Debit or
                        // Lend never matches.
                        if (propertyID == 0)
                        {
                            if (isCash == contain || isBank == contain)
                                return true;
                        }
                        else
                        {
                            if (isProperty == contain)
                                return true;
                        }
                    }
                }
                else if (col == (int)VoucherColumn.Lend)
                {
                    if (Math.Abs(accountGrid.Get_Cells_Lend(row)) > 1e-05)
                    {
                        if (propertyID == 0)
                        {
                            if (isCash == contain || isBank == contain)
                                return true;
                        }
                        else
                        {
                            if (isProperty == contain)
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Enforces the cash/bank rule of the current voucher type. Each call to CheckError gets a
        /// condition that is true when the rule is broken, together with the message and the failed
        /// callback.
        /// </summary>
        private void CheckVoucherType(Action failed)
        {
            char direction = ' ';
            int propertyID = GetDlyProperty((int)CountType, ref direction);

            string errItemName = string.Empty;
            switch (propertyID)
            {
                case 0:
                    errItemName = "现金类或银行类";
                    break;
                case 1:
                    errItemName = "现金类";
                    break;
                case 2:
                    errItemName = "银行类";
                    break;
                // Types without a rule skip all checks.
                case -1:
                    return;
                default:
                    errItemName = string.Empty;
                    break;
            }
            // The grid title is wrapped in full-width brackets to start each message.
            string msg = String.Format("［{0}］", accountGrid.Title);
            switch (direction)
            {
                case 'D':
                    // For 'D', the debit side must contain the type's subjects. The lend check
                    // always uses property 0, so the lend side may contain no cash or bank subject
                    // at all. Example: type 5 needs a cash subject on the debit side.
                    CheckError(!FindDlyAtype((int)VoucherColumn.Debit, propertyID, true),
                        String.Format("{0}的借方必须包含下列科目\r\n\r\n   {1}", msg, errItemName), failed);

                    CheckError(FindDlyAtype((int)VoucherColumn.Lend, 0, true),
                        String.Format("{0}的贷方不能包含下列任何科目\r\n\r\n   现金类或银行类", msg), failed);
                    break;
                // For 'L', only the lend side is checked; the debit side is unrestricted.
                case 'L':
                    CheckError(!FindDlyAtype((int)VoucherColumn.Lend, propertyID, true),
                        String.Format("{0}的贷方必须包含下列科目\r\n\r\n   {1}", msg, errItemName), failed);
                    break;
                // For 'N' (types 4 and 9), neither side may contain cash or bank subjects.
                case 'N':
                    CheckError(FindDlyAtype((int)VoucherColumn.Debit, propertyID, true),
                        String.Format("{0}的借方不能包含下列任何科目\r\n\r\n   {1}", msg, errItemName), failed);
                    CheckError(FindDlyAtype((int)VoucherColumn.Lend, propertyID, true),
                        String.Format("{0}的贷方不能包含下列任何科目\r\n\r\n   {1}", msg, errItemName), failed);
                    break;
                // 'M' is never produced by GetDlyProperty, and when it occurs it runs no check.
                case 'M':
                    break;

            }


        }

        #region 外币
        /// <summary>
        /// Checks each foreign-currency row's rate times foreign amount against its local amount,
        /// within the row's RateError. All rows over the tolerance are gathered into one
        /// confirmation: Ok runs ok and any other answer runs failed. Read-only vouchers skip the
        /// check and call ok at once.
        /// </summary>
        private void CheckForeignBanlance(Action ok, Action failed)
        {
            if (ReadOnly)
            {
                ok();
                return;
            }
            MessageComm form = new MessageComm();
            for (int i = 1; i <= accountGrid.RowCount; i++)
            {
                // Rows without a subject code or without an exchange rate are not foreign-currency
                // rows and are skipped.
                if (string.IsNullOrEmpty(accountGrid.Get_Cells_SubjectCode(i)))
                    continue;
                if (accountGrid.Get_Cells_OutRate(i) == 0)
                    continue;
                double foreignMoney = 0;
                double rate = 0;
                double debitOrLend = 0;
                if (accountGrid.Get_Cells_OutRate(i) != 0)
                {
                    rate = accountGrid.Get_Cells_OutRate(i);
                    foreignMoney = accountGrid.Get_Cells_OutMoney(i);
                    // The local amount is the debit if nonzero, otherwise the lend amount.
                    debitOrLend = accountGrid.Get_Cells_Debit(i) != 0 ? accountGrid.Get_Cells_Debit(i) : accountGrid.Get_Cells_Lend(i);
                }
                double error = voucherRows[i - 1].RateError;
                string sError = BasicFun.FloatToStringBit(error, 6);
                string[] strErs = sError.Split('.');
                // The rounding precision is the number of digits after the point in RateError's
                // string form. For example, if sError is "0.01", exceptCount is 2.
                int exceptCount = strErs.Length > 1 ? strErs[1].Length : 0;
                // Example: with a tolerance of 0.01, a formatted product of 65.02 against an
                // amount of 65.00 differs by 0.02, which exceeds the tolerance, so the row is
                // reported.
                double balance = Math.Abs(Func.FormatFloat(rate * foreignMoney, exceptCount) - debitOrLend);
                if (balance > error)
                    form.AddMsg(string.Format("第{0}行外币与本币差额超出设定的误差。", i));



            }
            if (form.HasMsg())
            {
                form.AddMsg("是否确认？");

                // The grid is hidden while the confirmation is shown and restored in the OnSettled
                // handler before either callback runs.
                HideAccountGrid();
                form.ConfirmYesNo();
                form.OnSettled += (r) =>
                {
                    ShowAccountGrid();
                    if (r == TMessageResult.Ok)
                        ok();
                    else
                        failed();
                };
            }
            else
                ok();
        }

        #endregion
        /// <summary>
        /// Without save permission, failed runs at once. Otherwise the user is asked to save: Yes
        /// clicks the form's save button, and declining runs failed.
        /// </summary>
        private void EnterSaveHint(Action failed)
        {
            if (!CheckDetailLimit(FuncDetailPowers.SaveEntries))
            {
                failed();
                return;
            }
            Confirm("您要保存这张凭证吗？",
                () => { Form.btnSave.DoClick(); },
                failed);
        }

        /// <summary>
        /// Both callbacks may be null. final runs for read-only vouchers, without save permission,
        /// when nothing changed or the save button is disabled, and it is also passed to Confirm as
        /// the decline action. ok is used only as Confirm's accept action.
        /// </summary>
        private void CheckModifyAndSave(Action ok, Action final)
        {
            if (ReadOnly)
            {
                if (final != null)
                    final();
                return;
            }
            if (!CheckDetailLimit(FuncDetailPowers.SaveEntries))
            {
                if (final != null)
                    final();
                return;
            }
            if (SChanged && Form.btnSave.MainBtnEnable)
                Confirm("凭证内容已经修改，是否要保存？", ok, final);
            else
                if (final != null)
                    final();
        }

        /// <summary>
        /// 修改操作：执行operate；save为true时随后保存凭证（确认“是否要保存”后走这里）
        /// </summary>
        private void ModifyOperate(Action operate, bool save)
        {
            if (operate != null)
                operate();
            if (save)
                Save(null);
        }

        /// <summary>
        /// Parses the service's string reply. An unparsable reply leaves 0, and any value below 1
        /// or above 99999999 becomes 1, so "abc" and "100000000" both give 1 while "120" gives 120.
        /// </summary>
        private int GetVoucherNumber(int work, int vchtype, string date, string inStr, int vtid)
        {
            string number = Service.GetVoucherNumber(work, vchtype, date, inStr, vtid);
            int no = 0;
            Int32.TryParse(number, out no);
            if (no > 99999999 || no < 1)
                no = 1;
            return no;
        }

        /// <summary>
        /// Returns VoucherNo when it is nonzero. Otherwise it returns a number fetched from the
        /// service, so because GetVoucherNumber never returns less than 1, the result is never 0.
        /// </summary>
        private int GetCurrentVchNo()
        {
            int vchNo = 0;
            if (VoucherNo == 0 && !GlobalStaticParams.CheckSysCon(37))
                vchNo = GetVoucherNumber(2, 125, DateUtils.DateToStr(VoucherDate), string.Empty, (int)CountType);
            else
                vchNo = VoucherNo;
            if (vchNo == 0)
                vchNo = GetVoucherNumber(2, 125, DateUtils.DateToStr(VoucherDate), string.Empty, (int)CountType);
            return vchNo;
        }

        /// <summary>
        /// Fills both lists through ref. It returns false when the header list is empty, in which
        /// case the rows are not loaded and vouchers keeps its incoming value, or when the row list
        /// is empty.
        /// </summary>
        private bool LoadVoucherData(int vchcode, ref IList voucher, ref IList vouchers)
        {

            voucher = Service.LoadVoucherData(vchcode);
            if (voucher.Count == 0)
                return false;
            vouchers = Service.LoadVoucherRowsData(vchcode);
            if (vouchers.Count == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Returns true only when some row's subject has property 5 or 6 (hasIncomeExpense) and
        /// some row's subject, possibly another one, has property 9 (hasCurrentProfit). The
        /// integers act as flags, and all rows are scanned without stopping early.
        /// </summary>
        private bool CheckJZSY()
        {
            int hasIncomeExpense = 0;
            int hasCurrentProfit = 0;
            for (int i = 1; i <= accountGrid.RowCount; i++)
            {
                if (Service.CheckSetAtype(voucherRows[i - 1].AtypeID, "5") || Service.CheckSetAtype(voucherRows[i - 1].AtypeID, "6"))
                    hasIncomeExpense = 1;
                if (Service.CheckSetAtype(voucherRows[i - 1].AtypeID, "9"))
                    hasCurrentProfit = 1;
            }
            return hasIncomeExpense == 1 && hasCurrentProfit == 1;
        }

        private void InitData()
        {
            InitLimit();
        }

        /// <summary>
        /// Clears the grid's type list before refilling it from the service; missing fields become
        /// 0 or an empty string.
        /// </summary>
        private void LoadVoucherType(AccountGrid grid)
        {
            grid.ClearVoucherType();
            IList list = Service.LoadVoucherType();
            foreach (IHashObject item in list)
            {
                grid.AddVoucherType(item.GetValue<int>("vtid", 0), item.GetValue<string>("vtshortname", string.Empty), item.GetValue<string>("vtname", string.Empty));
            }
        }
        #endregion

        #region Event

        /// <summary>
        /// Enables buttons and menu items from function checks and detail permissions. Save
        /// permission alone controls saving, row insert and delete, auto-balance, side switch and
        /// foreign-equal. Where Tag is set, it stores the same value that decided the enabled
        /// state.
        /// </summary>
        private void InitLimit()
        {
            Form.btnCashSign.IsEnabled = Service.CheckFunction("出纳签字");
            Form.btnCashSign.Tag = Form.btnCashSign.IsEnabled;
            bool canSave = CheckDetailLimit(FuncDetailPowers.SaveEntries);
            Form.btnSave.MainBtnEnable = canSave;
            Form.miSave.IsEnabled = canSave;
            Form.miSave.Tag = canSave;
            Form.miInsertRow.IsEnabled = canSave;
            Form.miDeleteRow.IsEnabled = canSave;
            Form.btnAutoBalance.MainBtnEnable = canSave;
            Form.miAutoBalance.IsEnabled = canSave;
            Form.miDLSwitch.IsEnabled = canSave;
            Form.miForeignEqual.IsEnabled = canSave;

            Form.btnCheck.MainBtnEnable = Service.CheckFunction("审核");
            Form.miCheck.IsEnabled = Form.btnCheck.MainBtnEnable;
            Form.btnCheck.Tag = Form.btnCheck.MainBtnEnable;
            Form.miUnCheck.IsEnabled = Service.CheckFunction("反审核");
            Form.miUnCheck.Tag = Form.miUnCheck.IsEnabled;
            Form.miCheckError.IsEnabled = CheckDetailLimit(FuncDetailPowers.CheckInvalidVoucher);
            Form.miCheckError.Tag = Form.miCheckError.IsEnabled;
            CanView = Service.CheckFunction("凭证查找");
            Form.miCashFlow.IsEnabled = CheckDetailLimit(FuncDetailPowers.MarkCashStaus);
            Form.miExpVoucher.IsEnabled = Service.GetLimit(1335);
            Form.miImpVoucher.IsEnabled = CheckDetailLimit(FuncDetailPowers.ImportVoucherFromEx);
            // Delete needs the delete permission and also requires system setting 61 to be off.
            Form.btnDelete.IsEnabled = CheckDetailLimit(FuncDetailPowers.DeleteVoucher) && !GlobalStaticParams.CheckSysCon(61);
            Form.btnDelete.Tag = Form.btnDelete.IsEnabled;
            Form.miCancellation.IsEnabled = CheckDetailLimit(FuncDetailPowers.CancelVoucher);
            Form.miRed.IsEnabled = CheckDetailLimit(FuncDetailPowers.InversionVoucher);
            Form.miCleanup.IsEnabled = Service.CheckFunction("凭证整理");
            Form.miViewBalace.IsEnabled = CheckDetailLimit(FuncDetailPowers.ViewBalance);
            Form.miATypeDetail.IsEnabled = Service.CheckFunction("明细分类账");
            Form.btnPrint.IsEnabled = CheckDetailLimit(FuncDetailPowers.PrintVouchers);
            Form.miSaveOfen.IsEnabled = Service.CheckFunction("常用凭证");
            Form.btnAttach.IsEnabled = CheckDetailLimit(FuncDetailPowers.ViewAdnuxe);
            Form.btnAttach.Tag = Form.btnAttach.IsEnabled;

        }

        #endregion Event
    }
}
