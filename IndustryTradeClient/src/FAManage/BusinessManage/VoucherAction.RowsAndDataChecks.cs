/*
 * Resets the voucher entry screen, moves the cursor through the voucher grid, copies
 * assistant-accounting data between grid rows and a shared record, and validates a voucher before
 * it is saved. Grid rows are numbered from 1, and each row maps to the voucherRows list at index
 * row - 1, so the grid and the list have to grow together. SetSubjectAssint fills the shared
 * asstAcnt record from a row, and GetSubjectAssint writes asstAcnt back into the row and its
 * cells, section by section, using the same flags. The validation methods report each problem by
 * calling CheckError with the caller's failed callback. CheckData passes both ok and failed on to
 * CheckForeignBanlance.
 */
namespace IndustryTradeClient.FAManage.BusinessManage
{
    #region using

    using System;
    using System.Collections;
    using System.Windows;
    using System.Collections.Generic;

    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows;
    using Galbenia.Windows.Controls.Extensions;

    using IndustryTradeClient.FAManage.Common;
    using CommonClient.CommonBox;
    using CommonClient.Common;
    using CommonClient;

    using IndustryTradeServer.FAManage.BusinessManage.Proxy;
    using IndustryTradeServer.FAManage.Common;
    using IndustryTradeServer.FAManage.Common.Proxy;
    using ClientCommonLibrary.Common;
    #endregion

    /// <summary>
    /// 凭证录入动作.
    /// </summary>
    public partial class VoucherAction : FAManageAction<VoucherForm, VoucherServiceProxy>
    {
        #region 录入框数据初始和清空
        /// <summary>
        /// 清空数据.
        /// </summary>
        private void ClearVoucherUI()
        {
            // 凭证日期就是当前操作日期.
            this.VoucherDate = DateTime.Parse(GlobalStaticParams.CurrLogOnDate);
            // The header fields go back to blank or zero. Master is refilled from the "Manager"
            // entry of ServerContext and Maker from the logged-on operator, so a cleared voucher
            // starts with those two names already filled in.
            this.Summary = string.Empty;
            this.Attach = 0;
            this.UsedType = 0;
            this.Booker = string.Empty;
            this.Checker = string.Empty;
            this.Cashier = string.Empty;
            this.Master = this.ServerContext["Manager"].ToString();
            this.Maker = GlobalStaticParams.CurrOperatorName;
            this.canCashDistribute = 0;

            // Automatic totalling is off while the cells are cleared. CalcTotal then runs once
            // after the loop, and only then is AutoCalcTotal switched back on.
            this.accountGrid.EditText = string.Empty;
            this.accountGrid.AutoCalcTotal = false;
            // Clears every row up to the current RowCount and makes each row editable again. The
            // loop must run before RowCount is cut to 1, or the rows beyond the first would keep
            // their old values. The business-unit caption goes back to Client rather than empty.
            for (int i = 1; i <= this.accountGrid.RowCount; i++)
            {
                this.accountGrid.Set_Cells_SubjectCode(i, string.Empty);
                this.accountGrid.Set_Cells_Subject(i, string.Empty);
                this.accountGrid.Set_Cells_Abstract(i, string.Empty);
                this.accountGrid.Set_Cells_Dept(i, string.Empty);
                this.accountGrid.Set_Cells_Lend(i, 0);
                this.accountGrid.Set_Cells_Debit(i, 0);
                this.accountGrid.Set_Cells_Department(i, string.Empty);
                this.accountGrid.Set_Cells_Person(i, string.Empty);
                this.accountGrid.Set_Cells_Btype(i, string.Empty);
                this.accountGrid.Set_Cells_BtypeCaption(i, Client);
                this.accountGrid.Set_Cells_Ticket(i, string.Empty);
                this.accountGrid.Set_Cells_TicketDate(i, string.Empty);
                this.accountGrid.Set_Cells_Qty(i, 0);
                this.accountGrid.Set_Cells_Price(i, 0);
                this.accountGrid.Set_Cells_Item(i, string.Empty);
                this.accountGrid.Set_Cells_Unit(i, string.Empty);
                //外币
                this.accountGrid.Set_Cells_OutKind(i, string.Empty);
                this.accountGrid.Set_Cells_OutRate(i, 0);
                this.accountGrid.Set_Cells_OutMoney(i, 0);
                this.accountGrid.SetRowEdit(i, true);
            }
            // After clearing, the cursor goes to the Comment column and the grid keeps a single
            // visible row.
            this.accountGrid.Col = (int)VoucherColumn.Comment;
            this.accountGrid.RowCount = 1;
            this.accountGrid.CalcTotal();
            this.accountGrid.AutoCalcTotal = true;
            this.accountGrid.SetOutMoneyEditEnable(true);

            this.GridRowEdit = true;
        }
        /// <summary>
        /// 清除数据.
        /// </summary>
        private void ClearData()
        {
            // ClearVoucherUI runs first, so voucher.Clear receives the row count after it has been
            // cut to 1.
            this.ClearVoucherUI();
            this.Form.miViewOtherVoucher.IsEnabled = false;
            // 清空传票类.
            this.voucher.Clear(this.accountGrid.RowCount);
            // Passing true resets the cash-over flag locally, with no service call, since no saved
            // voucher is loaded any more.
            this.RefreshCashOverMark(true);
            this.FVoucherNo = 0;
        }
        #endregion
        #region 表格的事件处理.
        /// <summary>
        /// 刷新结存.
        /// </summary>
        /// <param name="AClear">清除.</param>
        private void RefreshCashOverMark(bool AClear = false)
        {
            // A clear request or a new voucher resets the flag without asking the server. Any
            // other state asks the service about VchCode, so VchCode must already identify the
            // loaded voucher.
            if (AClear == true || this.VchState == VoucherState.New)
            {
                this.accountGrid.CashOver = false;
            }
            else
            {
                this.accountGrid.CashOver = this.Service.GetVoucherCashOver(this.VchCode);
            }
        }
        /// <summary>
        /// 判断摘要是否为空.
        /// </summary>
        /// <param name="row">行.</param>
        /// <returns>为空返回值为true.</returns>
        private bool EmptyAbstract(int row)
        {
            // Returns true for a null or empty abstract in the given 1-based grid row.
            return string.IsNullOrEmpty(this.accountGrid.Get_Cells_Abstract(row));
        }

        /// <summary>
        /// 判断是否到最后一行如果到最后一行则显示出一行.
        /// </summary>
        private void NextVoucherRow()
        {
            // When the cursor is on the last row, one row is added before moving down, so Row
            // never goes past RowCount.
            if (this.accountGrid.Row == this.accountGrid.RowCount)
            {
                this.accountGrid.RowCount++;
            }

            this.accountGrid.Row++;

            // Keeps the new current row about four rows below the top of the view. For example,
            // moving to row 9 gives topRow 5; if TopRow is 3, the view scrolls to 5 and redraws.
            // The view only ever scrolls forward here.
            int topRow = this.accountGrid.Row - 4;
            if (topRow >= 1 && topRow > this.accountGrid.TopRow)
            {
                this.accountGrid.TopRow = topRow;
                this.accountGrid.ReDisplayData();
            }

            // Adds at most one VoucherRow, so that index Row - 1 exists for the new row. This
            // works only if the list was no more than one entry short.
            if (this.voucherRows.Count < this.accountGrid.Row)
            {
                this.voucherRows.Add(new VoucherRow());
            }
        }

        /// <summary>
        /// 获取下一列
        /// </summary>
        /// <param name="col">当前行.</param>
        private void GetGridNextCol(int col)
        {
            // Picks the next cell after the given column. Comment and Debit go to the next column,
            // and Foreign goes to Debit. AType goes to Foreign only when foreign currency is on
            // and the row already has a currency kind. Lend starts a new row. Any other column
            // leaves Col unchanged.
            this.ShowAccountGrid();

            switch ((VoucherColumn)col)
            {
                case VoucherColumn.Comment:
                case VoucherColumn.Debit:
                    this.accountGrid.Col = col + 1;
                    break;
                case VoucherColumn.AType:
                    if (this.OutMoney == true && !string.IsNullOrEmpty(this.accountGrid.Get_Cells_OutKind(this.accountGrid.Row)))
                    {
                        this.accountGrid.Col = (int)VoucherColumn.Foreign;
                    }
                    else
                    {
                        this.accountGrid.Col = col + 1;
                    }

                    break;
                // On the last row, a new row is started only when CurrentRowDataAvail is true, so
                // an incomplete last row does not add more rows. On any earlier row the cursor
                // always moves down.
                case VoucherColumn.Lend:
                    if (this.accountGrid.Row == this.accountGrid.RowCount)
                    {
                        if (this.accountGrid.CurrentRowDataAvail == true)
                        {
                            // Col is set before NextVoucherRow changes Row, so the abstract tested
                            // is the one on the row being left. A blank abstract puts the cursor
                            // on Comment; otherwise the cursor skips to AType, because that
                            // abstract is copied down to the new row.
                            this.accountGrid.Col = this.EmptyAbstract(this.accountGrid.Row) ? (int)VoucherColumn.Comment : (int)VoucherColumn.AType;
                            this.NextVoucherRow();
                            // The new row takes the previous row's abstract in the grid and its
                            // Memo in voucherRows. After the move, Row - 1 and Row - 2 are the
                            // 0-based indexes of the new row and the previous row.
                            this.accountGrid.Set_Cells_Abstract(this.accountGrid.Row, this.accountGrid.Get_Cells_Abstract(this.accountGrid.Row - 1));
                            this.voucherRows[this.accountGrid.Row - 1].Memo = this.voucherRows[this.accountGrid.Row - 2].Memo;
                        }
                    }
                    else
                    {
                        // Same step as the last-row case, but without the data check, because a
                        // row below already exists.
                        this.accountGrid.Col = this.EmptyAbstract(this.accountGrid.Row) ? (int)VoucherColumn.Comment : (int)VoucherColumn.AType;
                        this.NextVoucherRow();
                        this.accountGrid.Set_Cells_Abstract(this.accountGrid.Row, this.accountGrid.Get_Cells_Abstract(this.accountGrid.Row - 1));
                        this.voucherRows[this.accountGrid.Row - 1].Memo = this.voucherRows[this.accountGrid.Row - 2].Memo;
                    }

                    break;
                case VoucherColumn.Foreign:
                    this.accountGrid.Col = (int)VoucherColumn.Debit;
                    break;
            }
        }

        /// <summary>
        /// 清除当前行.
        /// </summary>
        /// <param name="row">当前行.</param>
        /// <param name="clearOutMoney">清除外币金额.</param>
        private void ClearOneRowData(int row, bool clearOutMoney)
        {
            // Clears the assistant-accounting cells of one row but leaves the subject, abstract
            // and amounts alone. The currency cells are cleared only when clearOutMoney is true.
            // The matching VoucherRow at row - 1 is cleared in every case.
            this.accountGrid.Set_Cells_Btype(row, string.Empty);
            this.accountGrid.Set_Cells_BtypeCaption(row, Client);
            this.accountGrid.Set_Cells_Department(row, string.Empty);
            this.accountGrid.Set_Cells_Person(row, string.Empty);
            this.accountGrid.Set_Cells_Qty(row, 0);
            this.accountGrid.Set_Cells_Price(row, 0);
            this.accountGrid.Set_Cells_Item(row, string.Empty);
            this.accountGrid.Set_Cells_TicketDate(row, string.Empty);
            this.accountGrid.Set_Cells_Ticket(row, string.Empty);
            if (clearOutMoney)
            {
                this.accountGrid.Set_Cells_OutKind(row, string.Empty);
                this.accountGrid.Set_Cells_OutRate(row, 0);
                this.accountGrid.Set_Cells_OutMoney(row, 0);
            }

            this.voucherRows[row - 1].Clear();
        }
        #endregion
        #region 使用 GridRow.
        /// <summary>
        /// 检查科目是否有必输入的辅助核算
        /// </summary>
        /// <param name="row">行号.</param>
        /// <returns>检查结果.</returns>
        private bool CheckSubjectAssint(int row)
        {
            // Loads the subject's required-assistant flags and returns false at the first required
            // item that is missing. The department flag checks PtypeID. The business-unit flag and
            // the client flag both check BtypeID. A quantity counts as missing when its absolute
            // value is below 0.00001, so checkqty with Qty 0 gives false. The method reads
            // voucherRows, not the grid cells.
            int index = row - 1;
            IHashObject check = this.Service.GetATypeAssistantFlag(this.voucherRows[index].AtypeID);
            if (check.GetValue<bool>("checkdep", false) && string.IsNullOrEmpty(this.voucherRows[index].PtypeID))
            {
                return false;
            }
            else if (check.GetValue<bool>("checkbtype", false) && string.IsNullOrEmpty(this.voucherRows[index].BtypeID))
            {
                return false;
            }
            else if (check.GetValue<bool>("checketype", false) && string.IsNullOrEmpty(this.voucherRows[index].ETypeID))
            {
                return false;
            }
            else if (check.GetValue<bool>("checkqty", false) && Math.Abs(this.voucherRows[index].Qty) < 0.00001)
            {
                return false;
            }
            else if (check.GetValue<bool>("checkclient", false) && string.IsNullOrEmpty(this.voucherRows[index].BtypeID))
            {
                return false;
            }
            else if (check.GetValue<bool>("checkmtype") && string.IsNullOrEmpty(this.voucherRows[index].Mtypeid))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 准备保存.
        /// </summary>
        /// <param name="failed">保存失败.</param>
        private void ReadySettle(Action failed)
        {
            // Copies the grid values into voucherRows before saving. rowNo counts only the rows
            // that have a subject.
            int rowNo = 0;
            for (int i = 1; i <= this.accountGrid.RowCount; i++)
            {
                int index = i - 1;

                // A row with no AtypeID gets zero amounts in both the grid and the model, and is
                // left out of every check that follows.
                if (string.IsNullOrEmpty(this.voucherRows[index].AtypeID))
                {
                    this.accountGrid.Set_Cells_Debit(i, 0);
                    this.accountGrid.Set_Cells_Lend(i, 0);
                    this.voucherRows[index].DebitTotal = 0;
                    this.voucherRows[index].LendTotal = 0;
                    continue;
                }

                rowNo++;
                // An abstract longer than 60 characters is reported. Memo is still copied on the
                // next line.
                CheckError((this.accountGrid.Get_Cells_Abstract(i).Length > 60), string.Format("第{0}行摘要数据太长，不能保存。", i), failed);
                this.voucherRows[index].Memo = this.accountGrid.Get_Cells_Abstract(i);

                // A debit of at least 0.00001 in absolute value makes this a debit row, and its
                // credit is zeroed. Otherwise the credit is taken, and a row with neither side is
                // reported. For example, debit 0 and credit 250 give LendTotal 250 and DebitTotal
                // 0. Both sides are limited to an absolute value below 1e10.
                double value = this.accountGrid.Get_Cells_Debit(i);
                if (Math.Abs(value) >= 0.00001)
                {
                    CheckError((Math.Abs(value) >= 1e10), string.Format("第{0}行借方金额超过系统允许的值，不能保存。", i), failed);
                    this.voucherRows[index].DebitTotal = value;
                    this.voucherRows[index].LendTotal = 0;

                    if (this.OutMoney)
                    {
                        // With foreign currency on, the foreign amount and rate go to the debit
                        // side. UseForeign is set only when the foreign amount is at least
                        // 0.00001, and this method never clears it.
                        this.voucherRows[index].DebitForeignTotal = this.accountGrid.Get_Cells_OutMoney(i);
                        this.voucherRows[index].LendForeignTotal = 0;
                        this.voucherRows[index].RateForeign = this.accountGrid.Get_Cells_OutRate(i);
                        if (this.accountGrid.Get_Cells_OutMoney(i) >= 0.00001)
                        {
                            this.voucherRows[index].UseForeign = true;
                        }
                    }
                }
                else
                {
                    value = this.accountGrid.Get_Cells_Lend(i);
                    CheckError((Math.Abs(value) < 0.00001), string.Format("第{0}行借贷方均无数据，凭证不能保存。", i), failed);
                    CheckError((Math.Abs(value) >= 1e10), string.Format("第{0}行贷方金额超过系统允许的值，不能保存。", i), failed);
                    this.voucherRows[index].DebitTotal = 0;
                    this.voucherRows[index].LendTotal = value;

                    if (this.OutMoney)
                    {
                        this.voucherRows[index].DebitForeignTotal = 0;
                        // Credit-side version of the foreign copy: the foreign amount goes to
                        // LendForeignTotal and the debit foreign total is zeroed.
                        this.voucherRows[index].LendForeignTotal = this.accountGrid.Get_Cells_OutMoney(i);
                        this.voucherRows[index].RateForeign = this.accountGrid.Get_Cells_OutRate(i);
                        if (this.accountGrid.Get_Cells_OutMoney(i) >= 0.00001)
                        {
                            this.voucherRows[index].UseForeign = true;
                        }
                    }
                }

                // The price limit is tested on the signed value, while the quantity is copied with
                // no limit.
                this.voucherRows[index].Price = this.accountGrid.Get_Cells_Price(i);
                CheckError((this.voucherRows[index].Price >= 1e10), string.Format("第{0}行单价超过系统允许的值，不能保存。", i), failed);
                this.voucherRows[index].Qty = this.accountGrid.Get_Cells_Qty(i);

                //// 检查外币金额.
                CheckError(this.OutMoney && Math.Abs(this.accountGrid.Get_Cells_OutMoney(i)) >= 1e10, string.Format("第{0}行外币金额超过系统允许的值，不能保存。", i), failed);
                // The assistant check reads the model fields of voucherRows, so GetSubjectAssint
                // must already have written them for this row.
                CheckError(!this.CheckSubjectAssint(i), string.Format("凭证中第{0}行辅助核算信息不全，请重新设置辅助核算。", i), failed);
            }

            // Reported when every row lacks a subject.
            CheckError(rowNo == 0, "表格无有效数据,不能保存。", failed);
        }
        #endregion
        #region 要用到服务的地方
        /// <summary>
        /// 获得最近凭证日期.
        /// </summary>
        /// <param name="period">会计期间.</param>
        /// <param name="curVchNo">当前凭证号.</param>
        /// <param name="vchCountType">凭证类别.</param>
        /// <param name="priorDate">上一上日期.</param>
        /// <param name="nextDate">下一日期.</param>
        private void GetLastInputVchDate(int period, int curVchNo, int vchCountType, ref string priorDate, ref string nextDate)
        {
            // A period of 0 means the service's current period, taken from GetPeriod.
            int paraPeriod = period == 0 ? ((FAManageServiceProxy)this.Service).GetPeriod() : period;
            IHashObject r = this.Service.GetLastInputVchDate(paraPeriod, curVchNo, vchCountType);
            // The prior date comes from the "@szNumber" key and the next date from "@szDate2". A
            // "0" from the service means no date and becomes an empty string, and callers skip
            // empty dates.
            priorDate = r.GetValue<string>("@szNumber", string.Empty);
            nextDate = r.GetValue<string>("@szDate2", string.Empty);
            if (priorDate == "0")
            {
                priorDate = string.Empty;
            }

            if (nextDate == "0")
            {
                nextDate = string.Empty;
            }
        }

        /// <summary>
        /// 使用延是方式判断是否允许修改其他人的凭证.
        /// </summary>
        /// <param name="operatorName">制单人姓名.</param>
        /// <param name="failed">延时失败.</param>
        private void CanModifyOtherInputDly(string operatorName, Action failed = null)
        {
            // Fails only when a maker name is given, differs from the current operator (ordinal,
            // case-sensitive comparison) and CheckSysCon(95) is false. An empty or null name
            // always passes.
            CheckError(!string.IsNullOrEmpty(operatorName) && !operatorName.Equals(GlobalStaticParams.CurrOperatorName) && GlobalStaticParams.CheckSysCon(95) == false, "不能修改其他操作员录入的凭证。", failed);
        }

        /// <summary>
        /// 判断是否允许修改其他录入员的凭证.
        /// </summary>
        /// <param name="operatorName">经手人</param>
        /// <param name="voucherState">凭证状态</param>
        /// <returns>返回结果.</returns>
        private bool CanModifyOtherInputDly(string operatorName, VoucherState voucherState)
        {
            // Returns false only when all three conditions hold: a different operator, a state
            // listed in SaveAndCanModifyStates, and CheckSysCon(95) off. operatorName must not be
            // null, because Equals is called on it directly.
            if (!operatorName.Equals(GlobalStaticParams.CurrOperatorName) && this.SaveAndCanModifyStates.IndexOf(voucherState) >= 0 && !GlobalStaticParams.CheckSysCon(95))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 检查特殊模式的功能.
        /// </summary>
        /// <param name="mode">模式.</param>
        /// <param name="failed">检查失败.</param>
        private void CheckModeFunction(int mode, Action failed)
        {
            // Applies only to mode 2. The period that DateToSixPeriod gives for VoucherDate,
            // formatted as yyyy-MM-dd, must equal the period that FixVoucherPeriod gives for
            // OriginVchCode and Period. Every other mode passes.
            CheckError(mode == 2 && this.Service.DateToSixPeriod(this.VoucherDate.ToString("yyyy-MM-dd")) != this.Service.FixVoucherPeriod(this.OriginVchCode, this.Period), "固定资产生成的凭证不能跨期间修改日期。", failed);
        }
        /// <summary>
        /// 验凭证是手输入的凭证
        /// </summary>
        /// <param name="voucher"></param>
        /// <returns></returns>
        private bool IsGeneralVoucher(Voucher voucher)
        {
            // A voucher counts as manually entered only when it has no origin voucher code (0) and
            // its ModeNo is GeneralVoucher.
            return voucher.OriginVchCode == 0 && voucher.ModeNo == (int)ModeType.GeneralVoucher;
        }

        /// <summary>
        /// 检查传票数据是否合理含会计主管的获取.
        /// </summary>
        /// <param name="ok">允许检查验证.</param>
        /// <param name="failed">检查失败.</param>
        private void CheckData(Action ok, Action failed)
        {
            //此处使用服务,判断账套是否已经年结
            CheckError(((FAManageServiceProxy)Service).GetSysValue("YearClose") == "1", "账套已作年结存。", failed);

            // With CheckSysCon(37), the voucher number must be positive. A negative number and
            // zero get separate messages.
            if (GlobalStaticParams.CheckSysCon(37))
            {
                CheckError(this.accountGrid.VoucherNo < 0, "凭证号只能为数字。", failed);
                CheckError(this.accountGrid.VoucherNo == 0, "请选择或输入凭证号。", failed);
            }

            //检验凭证日期，录入日期必须在当前账套所设置的会计期间内
            int inputPeriod = this.CheckDateInCurYear(Carpa.Common.DateUtils.DateToStr(this.VoucherDate));
            // Only the results -1 and -2 from CheckDateInCurYear are reported, each with its own
            // message; any other value passes.
            CheckError(inputPeriod == -1, "不能录入开账之前或已结账期间的凭证。", failed);
            CheckError(inputPeriod == -2, "凭证日期不在当前账套所设置会计期间内，请设置相应的会计期间。", failed);

            string priorDate;
            string nextDate;
            // With CheckSysCon(100), the voucher date must lie between the neighbouring vouchers
            // of the same period and count type. An empty neighbour date skips that bound.
            if (GlobalStaticParams.CheckSysCon(100))
            {
                priorDate = string.Empty;
                nextDate = string.Empty;
                this.GetLastInputVchDate(this.Period, this.GetCurrentVchNo(), (int)this.CountType, ref priorDate, ref nextDate);
                CheckError(!string.IsNullOrEmpty(priorDate) && DateTime.Parse(priorDate) > this.VoucherDate, "凭证日期不能小于上张凭证的日期。", failed);
                CheckError(!string.IsNullOrEmpty(nextDate) && DateTime.Parse(nextDate) < this.VoucherDate, "凭证日期不能大于下张凭证的日期。", failed);
            }

            this.CheckVoucherType(failed);
            // The goods-subject list is loaded once, before the row loop, rather than once per
            // row.
            IList goodsAType = this.Service.LoadGoodsAType();
            for (int i = 1; i <= this.accountGrid.RowCount; i++)
            {
                // A row whose trimmed subject code is blank only has its amounts zeroed. Any other
                // row is checked for subject existence, subject rights and, when ForeignId is
                // above 0, the existence of its currency.
                if (string.IsNullOrEmpty(this.accountGrid.Get_Cells_SubjectCode(i).Trim()))
                {
                    this.accountGrid.Set_Cells_Debit(i, 0);
                    this.accountGrid.Set_Cells_Lend(i, 0);
                }
                else
                {
                    CheckError(!this.Service.ATypeIsExists(this.voucherRows[i - 1].AtypeID), string.Format("会计科目[{0}]已经被删除，请重新选择。", this.voucherRows[i - 1].AFullName), failed);
                    CheckError(!((FAManageServiceProxy)this.Service).ATypeHasRights(this.voucherRows[i - 1].AtypeID), string.Format("会计科目[{0}]没有权限，请重新选择。", this.voucherRows[i - 1].AFullName), failed);
                    CheckError(this.voucherRows[i - 1].ForeignId > 0 && !this.Service.CheckForeign(this.voucherRows[i - 1].ForeignId), string.Format("外币[{0}]已经被删除，请重新选择。", this.voucherRows[i - 1].WFullName), failed);
                    // Wraps the row's subject in a HashObject under the "typeid" key.
                    // IList.IndexOf then finds it in the goods list only if HashObject equality
                    // matches on that content.
                    IHashObject data = new HashObject();
                    data["typeid"] = this.voucherRows[i - 1].AtypeID;
                    // Goods subjects are rejected only for manually entered vouchers, and only
                    // while CheckSysCon(106) is on.
                    CheckError(IsGeneralVoucher(this.voucher) && GlobalStaticParams.CheckSysCon(106) && goodsAType.IndexOf(data) >= 0, "根据您的配置，手工凭证中不能够使用存货科目。", failed);
                }
            }

            // The totals must agree within 0.00001. For example, debit 100.00 and credit 99.99
            // differ by 0.01 and are reported.
            CheckError(Math.Abs(this.accountGrid.DebitTotal - this.accountGrid.LendTotal) > 0.00001, "借贷方不等，不能保存。", failed);
            CheckError(this.accountGrid.DebitTotal >= 1e10 || this.accountGrid.DebitTotal <= -1e10, "合计金额超过了系统允许的值，不能保存。", failed);
            // With CheckSysCon(31), both the debit total and the credit total must be non-zero.
            CheckError(GlobalStaticParams.CheckSysCon(31) && (Math.Abs(this.accountGrid.DebitTotal) < 0.00001 || Math.Abs(this.accountGrid.LendTotal) < 0.00001), "借贷方必须都要有金额才能保存。", failed);

            //检查特殊模式的功能
            this.CheckModeFunction(this.ModeNo, failed);

            // ok is not called here. It is passed with failed to CheckForeignBanlance, so success
            // is reported from that call.
            this.CheckForeignBanlance(ok, failed);
        }
        /// <summary>
        /// 设置科目辅助核算
        /// </summary>
        /// <param name="row">当前行.</param>
        private void SetSubjectAssint(int row)
        {
            // asstAcnt is reset first, so any section whose flag is off keeps default values
            // instead of values left over from another row.
            this.asstAcnt = default(AssistantRecord);

            IHashObject check = this.Service.GetATypeAssistantFlag(this.voucherRows[row - 1].AtypeID);
            // The business-unit flag and the client flag share the BtypeID fields. IsClient
            // records only whether the client flag is set.
            if (check.GetValue<bool>("checkbtype") || check.GetValue<bool>("checkclient", false))
            {
                this.asstAcnt.BFullName = this.voucherRows[row - 1].BFullName;
                this.asstAcnt.BTypeID = this.voucherRows[row - 1].BtypeID;
                this.asstAcnt.IsClient = check.GetValue<bool>("checkclient", false);
            }

            if (check.GetValue<bool>("checkdep", false))
            {
                this.asstAcnt.DFullName = this.voucherRows[row - 1].PFullName;
                this.asstAcnt.DTypeID = this.voucherRows[row - 1].PtypeID;
            }

            if (check.GetValue<bool>("checketype", false))
            {
                this.asstAcnt.EFullName = this.voucherRows[row - 1].EFullName;
                this.asstAcnt.ETypeID = this.voucherRows[row - 1].ETypeID;
            }

            if (check.GetValue<bool>("checkqty", false))
            {
                // The direction is 'd' when the debit is non-zero and 'l' otherwise, and Total
                // comes from that side. For example, debit 0 and credit 80 give 'l' with Total 80.
                this.asstAcnt.Director = Math.Abs(this.accountGrid.Get_Cells_Debit(row)) > 0.00001 ? 'd' : 'l';
                this.asstAcnt.Total = this.asstAcnt.Director == 'd' ? this.accountGrid.Get_Cells_Debit(row) : this.accountGrid.Get_Cells_Lend(row);
                this.asstAcnt.Qty = this.accountGrid.Get_Cells_Qty(row);
                this.asstAcnt.Price = this.accountGrid.Get_Cells_Price(row);
            }

            if (check.GetValue<bool>("checkmtype", false))
            {
                this.asstAcnt.MFullName = this.voucherRows[row - 1].MFullName;
                this.asstAcnt.MTypeID = this.voucherRows[row - 1].Mtypeid;
            }

            if (check.GetValue<bool>("checkwaibi", false))
            {
                this.asstAcnt.WaibiId = this.voucherRows[row - 1].ForeignId;
                this.asstAcnt.WaibiName = this.voucherRows[row - 1].WFullName;
                // CheckAllWaibi is true when the subject has no fixed currency id (0 or less).
                // CheckSubjectForeign reads this flag later.
                this.asstAcnt.CheckAllWaibi = check.GetValue<int>("checkwaibiid", 0) <= 0;
            }

            if (check.GetValue<bool>("checkjtype", false))
            {
                this.asstAcnt.JFullName = this.voucherRows[row - 1].JFullName;
                this.asstAcnt.BillNo = this.voucherRows[row - 1].BillNo;
                this.asstAcnt.JTypeID = this.voucherRows[row - 1].Jtypeid;
                // An empty Jdate or the "1899-12-31" value falls back to the logon date.
                if (this.voucherRows[row - 1].Jdate != "1899-12-31" && !string.IsNullOrEmpty(this.voucherRows[row - 1].Jdate))
                {
                    this.asstAcnt.JDate = Carpa.Common.DateUtils.StrToDate(this.voucherRows[row - 1].Jdate);
                }
                else
                {
                    this.asstAcnt.JDate = Carpa.Common.DateUtils.StrToDate(GlobalStaticParams.CurrLogOnDate);
                }
            }
            // A missing key defaults to thirty '0' characters, which counts the same as no custom
            // items selected.
            string flags = new string('0', 30);
            string checkcustomitem = check.GetValue<string>("customitemselect", flags);
            // The custom items are copied only when the flags are not all '0', as GetSubjectAssint
            // writes them back only when the flags are not all '0'; it also reads the key
            // "CustomItemSelect" with a different case than here.
            if (!checkcustomitem.Equals(flags))
            {
                this.asstAcnt.Custom1 = this.voucherRows[row - 1].CustomItem1;
                this.asstAcnt.Custom2 = this.voucherRows[row - 1].CustomItem2;
                this.asstAcnt.Custom3 = this.voucherRows[row - 1].CustomItem3;
                this.asstAcnt.Custom4 = this.voucherRows[row - 1].CustomItem4;
                this.asstAcnt.Custom5 = this.voucherRows[row - 1].CustomItem5;
                this.asstAcnt.Custom6 = this.voucherRows[row - 1].CustomItem6;
                this.asstAcnt.Custom7 = this.voucherRows[row - 1].CustomItem7;
                this.asstAcnt.Custom8 = this.voucherRows[row - 1].CustomItem8;
                this.asstAcnt.Custom9 = this.voucherRows[row - 1].CustomItem9;
                this.asstAcnt.Custom10 = this.voucherRows[row - 1].CustomItem10;
                this.asstAcnt.Custom11 = this.voucherRows[row - 1].CustomItem11;
                this.asstAcnt.Custom12 = this.voucherRows[row - 1].CustomItem12;
                this.asstAcnt.Custom13 = this.voucherRows[row - 1].CustomItem13;
                this.asstAcnt.Custom14 = this.voucherRows[row - 1].CustomItem14;
                this.asstAcnt.Custom15 = this.voucherRows[row - 1].CustomItem15;
                this.asstAcnt.Custom16 = this.voucherRows[row - 1].CustomItem16;
            }
        }

        /// <summary>
        /// 获得科目的辅助核算.
        /// </summary>
        /// <param name="row">行号.</param>
        private void GetSubjectAssint(int row)
        {
            // Reloads the same flags as SetSubjectAssint and, for each enabled section, writes
            // asstAcnt back into voucherRows and the display cells.
            IHashObject check = this.Service.GetATypeAssistantFlag(this.voucherRows[row - 1].AtypeID);
            if (check.GetValue<bool>("checkbtype", false) || check.GetValue<bool>("checkclient", false))
            {
                this.voucherRows[row - 1].BtypeID = this.asstAcnt.BTypeID;
                this.voucherRows[row - 1].BFullName = this.asstAcnt.BFullName;
                this.voucherRows[row - 1].IsClient = check.GetValue<bool>("checkclient", false);
                this.accountGrid.Set_Cells_Btype(row, this.asstAcnt.BFullName);
                this.asstAcnt.IsClient = this.voucherRows[row - 1].IsClient;
                // The caption shows Client or Supplier, depending on the client flag stored just
                // before.
                this.accountGrid.Set_Cells_BtypeCaption(row, this.asstAcnt.IsClient ? Client : Supplier);
            }

            if (check.GetValue<bool>("checkdep", false))
            {
                this.voucherRows[row - 1].PtypeID = this.asstAcnt.DTypeID;
                this.voucherRows[row - 1].PFullName = this.asstAcnt.DFullName;
                this.accountGrid.Set_Cells_Department(row, this.asstAcnt.DFullName);
            }

            if (check.GetValue<bool>("checketype", false))
            {
                this.voucherRows[row - 1].ETypeID = this.asstAcnt.ETypeID;
                this.voucherRows[row - 1].EFullName = this.asstAcnt.EFullName;
                this.accountGrid.Set_Cells_Person(row, this.asstAcnt.EFullName);
            }

            if (check.GetValue<bool>("checkqty", false))
            {
                this.accountGrid.Set_Cells_Qty(row, this.asstAcnt.Qty);
                this.accountGrid.Set_Cells_Price(row, this.asstAcnt.Price);
                // Total goes on the side recorded in Director and the other side is zeroed. When
                // the grid shows foreign amounts, CalcOutMoney recalculates the foreign amount
                // from Total.
                if (this.asstAcnt.Director == 'd')
                {
                    this.accountGrid.Set_Cells_Lend(row, 0);
                    this.accountGrid.Set_Cells_Debit(row, this.asstAcnt.Total);
                }
                else
                {
                    this.accountGrid.Set_Cells_Debit(row, 0);
                    this.accountGrid.Set_Cells_Lend(row, this.asstAcnt.Total);
                }

                if (this.accountGrid.OutMoney == true)
                {
                    this.accountGrid.CalcOutMoney(row, this.asstAcnt.Total);
                }
            }

            if (check.GetValue<bool>("checkmtype", false))
            {
                this.voucherRows[row - 1].Mtypeid = this.asstAcnt.MTypeID;
                this.voucherRows[row - 1].MFullName = this.asstAcnt.MFullName;
                this.accountGrid.Set_Cells_Item(row, this.asstAcnt.MFullName);
            }

            // The currency section runs only when the subject has no fixed currency id and
            // UsedType is not 3. It looks up WaibiId for the period of VoucherDate.
            if (check.GetValue<bool>("checkwaibi", false) && ClientCommonLibrary.Common.AppUtils.ToInt32(check.GetValue<string>("checkwaibiid", "")) <= 0 && this.UsedType != 3)
            {
                IHashObject foreignInfo = this.Service.GetForeignInfo(this.asstAcnt.WaibiId, VoucherCommon.DateToPeriod(this.VoucherDate));
                // An unknown currency clears all the currency data of the row in both the model
                // and the cells.
                if (foreignInfo == null)
                {
                    this.voucherRows[row - 1].ForeignId = 0;
                    this.voucherRows[row - 1].UseForeign = false;
                    this.voucherRows[row - 1].RateForeign = 0;
                    this.voucherRows[row - 1].RateError = 0;
                    this.voucherRows[row - 1].KindForeign = "";
                    this.voucherRows[row - 1].WFullName = "";
                    this.accountGrid.Set_Cells_OutKind(row, "");
                    this.accountGrid.Set_Cells_OutRate(row, 0.0);
                    this.accountGrid.Set_Cells_OutMoney(row, 0.0);
                }
                else
                {
                    // A currency that is found turns foreign currency on for the whole voucher.
                    // The rate is reloaded only when the currency id changes, so the row's
                    // existing rate is kept when the id is the same.
                    this.OutMoney = true;
                    if (this.voucherRows[row - 1].ForeignId != this.asstAcnt.WaibiId)
                    {
                        this.voucherRows[row - 1].ForeignId = this.asstAcnt.WaibiId;
                        this.voucherRows[row - 1].RateForeign = foreignInfo.GetValue<double>("rate", 0);
                        this.accountGrid.Set_Cells_OutRate(row, foreignInfo.GetValue<double>("rate", 0));
                    }

                    this.voucherRows[row - 1].UseForeign = true;
                    this.voucherRows[row - 1].RateError = foreignInfo.GetValue<double>("maxerror", 0);
                    this.voucherRows[row - 1].KindForeign = foreignInfo.GetValue<string>("flat", string.Empty);
                    this.voucherRows[row - 1].WFullName = foreignInfo.GetValue<string>("name", string.Empty);
                    this.accountGrid.Set_Cells_OutKind(row, foreignInfo.GetValue<string>("flat", string.Empty));
                }
            }

            if (check.GetValue<bool>("checkjtype", false))
            {
                // With no document date in asstAcnt, the logon date is stored instead.
                if (this.asstAcnt.JDate == null)
                {
                    this.voucherRows[row - 1].Jdate = GlobalStaticParams.CurrLogOnDate;
                }
                else
                {
                    this.voucherRows[row - 1].Jdate = Carpa.Common.DateUtils.DateToStr(this.asstAcnt.JDate);
                }

                this.voucherRows[row - 1].Jtypeid = this.asstAcnt.JTypeID;
                this.voucherRows[row - 1].JFullName = this.asstAcnt.JFullName;
                this.voucherRows[row - 1].BillNo = this.asstAcnt.BillNo;
                this.accountGrid.Set_Cells_TicketDate(row, this.voucherRows[row - 1].Jdate);
                // The ticket cell shows BillNo alone when there is no document type name, and
                // "name:billno" otherwise. For example, JFullName "A" with BillNo "7" shows "A:7".
                if (string.IsNullOrEmpty(this.voucherRows[row - 1].JFullName))
                {
                    this.accountGrid.Set_Cells_Ticket(row, this.voucherRows[row - 1].BillNo);
                }
                else
                {
                    this.accountGrid.Set_Cells_Ticket(row, string.Format("{0}:{1}", this.voucherRows[row - 1].JFullName, this.voucherRows[row - 1].BillNo));
                }
            }
            // When the flags are all '0' or the key is missing, the custom items are reset: items
            // 1–10, 15 and 16 to empty strings, and items 11–14 to 0.
            string flags = new string('0', 30);
            string checkcustomitem = check.GetValue<string>("CustomItemSelect", flags);
            this.voucherRows[row - 1].CustomItem1 = !checkcustomitem.Equals(flags) ? this.asstAcnt.Custom1 : string.Empty;
            this.voucherRows[row - 1].CustomItem2 = !checkcustomitem.Equals(flags) ? this.asstAcnt.Custom2 : string.Empty;
            this.voucherRows[row - 1].CustomItem3 = !checkcustomitem.Equals(flags) ? this.asstAcnt.Custom3 : string.Empty;
            this.voucherRows[row - 1].CustomItem4 = !checkcustomitem.Equals(flags) ? this.asstAcnt.Custom4 : string.Empty;
            this.voucherRows[row - 1].CustomItem5 = !checkcustomitem.Equals(flags) ? this.asstAcnt.Custom5 : string.Empty;
            this.voucherRows[row - 1].CustomItem6 = !checkcustomitem.Equals(flags) ? this.asstAcnt.Custom6 : string.Empty;
            this.voucherRows[row - 1].CustomItem7 = !checkcustomitem.Equals(flags) ? this.asstAcnt.Custom7 : string.Empty;
            this.voucherRows[row - 1].CustomItem8 = !checkcustomitem.Equals(flags) ? this.asstAcnt.Custom8 : string.Empty;
            this.voucherRows[row - 1].CustomItem9 = !checkcustomitem.Equals(flags) ? this.asstAcnt.Custom9 : string.Empty;
            this.voucherRows[row - 1].CustomItem10 = !checkcustomitem.Equals(flags) ? this.asstAcnt.Custom10 : string.Empty;
            this.voucherRows[row - 1].CustomItem11 = !checkcustomitem.Equals(flags) ? this.asstAcnt.Custom11 : 0;
            this.voucherRows[row - 1].CustomItem12 = !checkcustomitem.Equals(flags) ? this.asstAcnt.Custom12 : 0;
            this.voucherRows[row - 1].CustomItem13 = !checkcustomitem.Equals(flags) ? this.asstAcnt.Custom13 : 0;
            this.voucherRows[row - 1].CustomItem14 = !checkcustomitem.Equals(flags) ? this.asstAcnt.Custom14 : 0;
            this.voucherRows[row - 1].CustomItem15 = !checkcustomitem.Equals(flags) ? this.asstAcnt.Custom15 : string.Empty;
            this.voucherRows[row - 1].CustomItem16 = !checkcustomitem.Equals(flags) ? this.asstAcnt.Custom16 : string.Empty;
        }

        /// <summary>
        /// 检批此行是否有外币.
        /// </summary>
        /// <param name="index">行号.</param>
        /// <returns>外币存在返回值为True.</returns>
        private bool CheckSubjectForeign(int index)
        {
            // Returns false whenever CheckSysCon(88) is off, and leaves the row unchanged.
            if (GlobalStaticParams.CheckSysCon(88))
            {
                // When the subject is not open to all currencies, the currency list for the period
                // and subject is loaded. An empty list clears the row's currency data. Otherwise
                // the first entry is applied and the foreign amount is reset to 0. index is
                // 0-based, and row = index + 1 addresses the grid.
                if (!this.asstAcnt.CheckAllWaibi)
                {
                    int period = VoucherCommon.DateToPeriod(this.VoucherDate);
                    IList foreigan = this.Service.GetForeignCurrencyInfo(period, this.voucherRows[index].AtypeID);
                    int row = index + 1;
                    bool noneForeign = foreigan.Count == 0;
                    if (noneForeign)
                    {
                        this.voucherRows[index].UseForeign = false;
                        this.voucherRows[index].RateError = 0;
                        this.voucherRows[index].RateForeign = 0;
                        this.voucherRows[index].KindForeign = string.Empty;
                        this.voucherRows[index].WFullName = "";
                        this.voucherRows[index].ForeignId = 0;
                        this.accountGrid.Set_Cells_OutKind(row, string.Empty);
                        this.accountGrid.Set_Cells_OutRate(row, 0);
                        this.accountGrid.Set_Cells_OutMoney(row, 0);
                    }
                    else
                    {
                        //取第一种外币.
                        IHashObject firstForeign = foreigan[0] as IHashObject;
                        this.voucherRows[index].UseForeign = true;
                        this.voucherRows[index].RateForeign = firstForeign.GetValue<double>("rate", 0);
                        this.voucherRows[index].RateError = firstForeign.GetValue<double>("maxerror", 0);
                        this.voucherRows[index].KindForeign = firstForeign.GetValue<string>("flat", string.Empty);
                        this.voucherRows[index].WFullName = firstForeign.GetValue<string>("name", string.Empty);
                        this.voucherRows[index].ForeignId = firstForeign.GetValue<int>("checkwaibiid", 0);
                        this.accountGrid.Set_Cells_OutKind(row, firstForeign.GetValue<string>("flat", string.Empty));
                        this.accountGrid.Set_Cells_OutRate(row, firstForeign.GetValue<double>("rate", 0));
                        this.accountGrid.Set_Cells_OutMoney(row, 0);
                    }

                    return !noneForeign;
                }
                else
                {
                    // For a subject open to all currencies, the result depends only on
                    // asstAcnt.WaibiId, so asstAcnt must already hold this row's data.
                    return this.asstAcnt.WaibiId > 0;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 凭证键号的显示字串
        /// </summary>
        /// <returns>凭证号.</returns>
        private string GetVoucherDisplayNumber()
        {
            // Joins the grid's Sign and VoucherNo with an underscore. For example, Sign "X" and
            // number 12 give "X_12".
            return string.Format("{0}_{1}", this.accountGrid.Sign, this.accountGrid.VoucherNo);
        }

        /// <summary>
        /// 检查是否是现金银行科目.
        /// </summary>
        /// <param name="atypeID">科目编码.</param>
        /// <param name="mode">模式.</param>
        /// <returns>返回是否是现金或银行.</returns>
        private bool CheckIsCashBank(string atypeID, int mode)
        {
            // Both service lookups run whatever the mode. Mode 0 accepts a cash or a bank subject,
            // mode 1 only cash, mode 2 only bank, and any other mode returns false.
            bool isCashType = this.Service.CheckSetAtype(atypeID, "1");
            bool isBankType = this.Service.CheckSetAtype(atypeID, "2");
            switch (mode)
            {
                case 0:
                    if (isCashType || isBankType)
                    {
                        return true;
                    }

                    break;
                case 1:
                    if (isCashType)
                    {
                        return true;
                    }

                    break;
                case 2:
                    if (isBankType)
                    {
                        return true;
                    }

                    break;
            }

            return false;
        }
        #endregion
    }
}
