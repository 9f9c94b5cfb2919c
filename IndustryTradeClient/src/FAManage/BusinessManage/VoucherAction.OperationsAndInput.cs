/*
 * Handles the voucher screen's data: it cleans up the rows of a loaded voucher, binds them into
 * accountGrid, saves a voucher in two server steps, and runs the state changes (cancel,
 * charge-off, audit, unaudit, error marking). A loaded voucher goes MakeVoucher, then
 * ProcessVoucherBaseInfo, then BindVoucher. A save goes Save, then the CheckData callback, then
 * PreSave, AfterSave and Load, and the savedVchCode field carries the pre-save code from PreSave
 * to AfterSave. Choosing a subject by Enter or by button first passes stock, rights and hint
 * checks. Then a Do* method fills the row, resolves foreign-currency data and may open assistant
 * input, ending in SetDataAfterSelectAssistant. In the input and save paths, grid row r is
 * voucherRows[r-1].
 */
#region

using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using IndustryTradeServer.FAManage.Common.Proxy;
# endregion

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public partial class VoucherAction : FAManageAction<VoucherForm, VoucherServiceProxy>
    {
        /// <summary>
        /// 计算数量或单价
        /// </summary>
        /// <param name="voucherRow"></param>
        private void CalcQtyOrPrice(VoucherRow voucherRow)
        {
            // The base is debit plus lend, taken in foreign amounts when the row uses foreign
            // currency and in home amounts otherwise. For example, DebitTotal 100 and LendTotal 0
            // give 100.
            double debitlendtotal = voucherRow.UseForeign ? voucherRow.DebitForeignTotal + voucherRow.LendForeignTotal : voucherRow.DebitTotal + voucherRow.LendTotal;
            // Each division below is guarded by an IsZero test on its divisor, so neither a zero
            // quantity nor a zero price is ever divided by.
            double qty = voucherRow.Qty;

            // Case table: price 0 with qty 0 leaves both unchanged. Price 0 with qty 8 and total
            // 100 sets price to 12.5. Price 12.5 with qty 0 sets qty to 8. When both are non-zero,
            // the price is recomputed from the quantity and the total is not checked.
            if (BasicFun.IsZero(voucherRow.Price))
            {
                if (!BasicFun.IsZero(voucherRow.Qty)) //单价为0,数量不为0,求单价
                    voucherRow.Price = BasicFun.FloatToFloatBit(debitlendtotal / qty, 4);
            }
            else
            {
                if (BasicFun.IsZero(voucherRow.Qty))  //单价不为0,数量为0,求数量
                    voucherRow.Qty = BasicFun.FloatToFloatBit(debitlendtotal / voucherRow.Price, 4);
                else                              //单价不为0,数量不为0,求单价
                    voucherRow.Price = BasicFun.FloatToFloatBit(debitlendtotal / qty, 4);
            }
        }

        /// <summary>
        /// 处理分录 当数字类型它的小数点后超过一定位数时，进行近似处理。
        /// </summary>
        /// <param name="voucherRow"></param>
        /// <param name="assFlag">科目信息</param>
        private void ProcessValues(VoucherRow voucherRow, IHashObject assFlag)
        {
            // Home-currency amounts are always cut to 2 decimals, whatever the subject flags say.
            voucherRow.DebitTotal = BasicFun.FloatToFloatBit(voucherRow.DebitTotal, 2);
            voucherRow.LendTotal = BasicFun.FloatToFloatBit(voucherRow.LendTotal, 2);
            // When the "checkwaibi" flag is off, the foreign amounts and rate are zeroed, so
            // values left over from an earlier subject do not reach the grid or the save.
            if (assFlag.GetValue<bool>("checkwaibi"))      //核算外币
            {
                voucherRow.DebitForeignTotal = BasicFun.FloatToFloatBit(voucherRow.DebitForeignTotal, 2);
                voucherRow.LendForeignTotal = BasicFun.FloatToFloatBit(voucherRow.LendForeignTotal, 2);
                // The rate keeps 6 decimals, while the foreign amounts keep 2.
                voucherRow.RateForeign = BasicFun.FloatToFloatBit(voucherRow.RateForeign, 6);
            }
            else
            {
                voucherRow.DebitForeignTotal = 0;
                voucherRow.LendForeignTotal = 0;
                voucherRow.RateForeign = 0;
            }

            // Qty and price are rounded to 4 decimals before CalcQtyOrPrice, so the derived value
            // comes from the rounded inputs. Without the "checkqty" flag both are forced to 0.
            if (assFlag.GetValue<bool>("checkqty"))        //核算数量
            {
                voucherRow.Qty = BasicFun.FloatToFloatBit(voucherRow.Qty, 4);
                voucherRow.Price = BasicFun.FloatToFloatBit(voucherRow.Price, 4);
                CalcQtyOrPrice(voucherRow);
            }
            else
            {
                voucherRow.Qty = 0;
                voucherRow.Price = 0;
            }
        }

        /// <summary>
        /// 处理凭证基本信息
        /// </summary>
        /// <param name="voucher"></param>
        private void ProcessVoucherBaseInfo(Voucher voucher)
        {
            // A null voucher is ignored here; MakeVoucher sends the null case to New instead.
            if (voucher == null)
                return;
            //当前计数器类型不存在过滤当前
            if (!Service.VoucherTypeIsExists((int)voucher.VchCountType))
                voucher.VchCountType = VoucherType.Def;

            // Each row is handled in place. The order of the helpers matters: the subject id is
            // resolved first, then the flags, then the assistant items, and amounts come last.
            for (int i = 0; i < voucher.VoucherRows.Count; i++)
            {
                VoucherRow voucherRow = voucher.VoucherRows[i];
                // A row that carries only a subject user code gets its id from the server. An
                // empty id with an empty code is left as it is.
                if (string.IsNullOrEmpty(voucherRow.AtypeID) &&
                    !string.IsNullOrEmpty(voucherRow.AUserCode))
                    voucherRow.AtypeID = Service.GetATypeIdByCode(voucherRow.AUserCode);

                ProcessATypeInfo(voucherRow);
                // The assistant flags are read after ProcessATypeInfo, so they match the AtypeID
                // the row has at that point. The same flags object is passed to every Process*
                // helper below.
                IHashObject assFlag = Service.GetATypeAssistantFlag(voucherRow.AtypeID);
                ProcessDepartment(voucherRow, assFlag);
                ProcessEmployee(voucherRow, assFlag);
                ProcessCustomer(voucherRow, assFlag);
                ProcessVendor(voucherRow, assFlag);
                ProcessMType(voucherRow, assFlag);
                ProcessSettle(voucherRow, assFlag);
                // This runs on the unrounded values. ProcessValues then rounds them and may zero
                // qty and price, or repeat the calculation when the "checkqty" flag is set.
                CalcQtyOrPrice(voucherRow);
                ProcessValues(voucherRow, assFlag);
            }

        }

        /// <summary>
        /// 创建凭证
        /// </summary>
        /// <param name="voucher"></param>
        private void MakeVoucher(Voucher voucher)
        {
            // With no voucher the screen starts a blank new one. Otherwise the rows are cleaned
            // before binding, so the grid shows the rounded and cleared values.
            if (voucher == null)
                New();
            else
            {
                ProcessVoucherBaseInfo(voucher);
                BindVoucher(voucher);
            }
        }

        /// <summary>
        /// 绑定凭证
        /// </summary>
        /// <param name="voucher"></param>
        private void BindVoucher(Voucher voucher)
        {
            if (voucher == null)
                return;
            // This copies the header onto screen properties. The three fields below are reset so
            // that state from an earlier voucher does not carry into this one.
            Draft = voucher.Draft;
            canCashDistribute = 0;  //重置状态信息
            redWord = String.Empty; //重置状态信息
            redOld = String.Empty;  //重置状态信息
            VchType = voucher.VchType;
            // Maker, Checker, Cashier, Booker and CheckErrorer are read from the action's own
            // voucher field, not from the argument.
            Maker = this.voucher.VchInputID;
            Checker = this.voucher.VchCheckID;
            Cashier = this.voucher.VchCasherID;
            Booker = this.voucher.VchAccountID;
            CheckErrorer = this.voucher.VchSetErrorID;
            VoucherNo = voucher.VchNo;
            Attach = voucher.VchAttch;
            VoucherDate = voucher.VchDate;
            Summary = voucher.Summary;
            // A Def counter type leaves CountType as it was.
            if (voucher.VchCountType != VoucherType.Def)
                CountType = voucher.VchCountType;
            Period = voucher.Period;
            ModeNo = voucher.ModeNo;
            // ModeNo is written back into the action's voucher field, so later edits and PreSave
            // see the mode of the voucher just bound.
            this.voucher.ModeNo = ModeNo;
            OriginVchCode = voucher.OriginVchCode;

            bool outMoney = false; //存在外币
            // Automatic totals stay off while every cell is written. The total is worked out once,
            // by CalcTotal at the end, before it is switched back on.
            accountGrid.AutoCalcTotal = false;
            accountGrid.RowCount = voucher.VoucherRows.Count;
            for (int i = 0; i < voucher.VoucherRows.Count; i++)
            {
                // Grid rows are 1-based, so list index i is grid row i + 1.
                int row = i + 1;
                accountGrid.Set_Cells_SubjectCode(row, voucher.VoucherRows[i].AUserCode);
                accountGrid.Set_Cells_Subject(row, voucher.VoucherRows[i].AFullName);
                accountGrid.Set_Cells_Abstract(row, voucher.VoucherRows[i].Memo);
                accountGrid.Set_Cells_Btype(row, voucher.VoucherRows[i].BFullName);
                // The caption says Supplier only when a unit name is present and IsClient is
                // false. Rows without a unit name show Client.
                if (!string.IsNullOrEmpty(voucher.VoucherRows[i].BFullName))
                {
                    accountGrid.Set_Cells_BtypeCaption(row, voucher.VoucherRows[i].IsClient ? Client : Supplier);
                }
                else 
                    accountGrid.Set_Cells_BtypeCaption(row, Client);
                accountGrid.Set_Cells_Department(row, voucher.VoucherRows[i].PFullName);
                accountGrid.Set_Cells_Person(row, voucher.VoucherRows[i].EFullName);
                accountGrid.Set_Cells_Price(row, voucher.VoucherRows[i].Price);
                accountGrid.Set_Cells_Qty(row, voucher.VoucherRows[i].Qty);
                // With a JFullName the ticket cell reads "name:billno", for example "A" and "12"
                // give "A:12". Otherwise only the bill number is shown.
                if (string.IsNullOrEmpty(voucher.VoucherRows[i].JFullName))
                    accountGrid.Set_Cells_Ticket(row, voucher.VoucherRows[i].BillNo);
                else
                    accountGrid.Set_Cells_Ticket(row, string.Format("{0}:{1}", voucher.VoucherRows[i].JFullName, voucher.VoucherRows[i].BillNo));
                accountGrid.Set_Cells_TicketDate(row, voucher.VoucherRows[i].Jdate);
                accountGrid.Set_Cells_Item(row, voucher.VoucherRows[i].MFullName);
                accountGrid.Set_Cells_Debit(row, voucher.VoucherRows[i].DebitTotal);
                accountGrid.Set_Cells_Lend(row, voucher.VoucherRows[i].LendTotal);
                // Usedtype "3" rows never show foreign values; they leave outMoney as the other
                // rows set it.
                if (voucher.VoucherRows[i].Usedtype == "3")
                {
                    accountGrid.Set_Cells_OutMoney(row, 0);
                    accountGrid.Set_Cells_OutRate(row, 0);
                    accountGrid.Set_Cells_OutKind(row, string.Empty);
                }
                else
                {
                    // Any non-"3" row using foreign currency turns on the screen-wide OutMoney
                    // flag after the loop. A row that does not use it never turns the flag off.
                    if (voucher.VoucherRows[i].UseForeign)
                        outMoney = true;
                    if (voucher.VoucherRows[i].UseForeign )
                    {
                        // The foreign cell shows |debit − lend|, made negative when either foreign
                        // total is negative. Debit 50 and lend 0 show 50; debit 0 and lend 30 show
                        // 30; debit −50 and lend 0 show −50.
                        double debitLend = (voucher.VoucherRows[i].DebitForeignTotal < 0 ||
                                         voucher.VoucherRows[i].LendForeignTotal < 0)
                                        ? -Math.Abs(
                                            voucher.VoucherRows[i].DebitForeignTotal -
                                            voucher.VoucherRows[i].LendForeignTotal)
                                        : Math.Abs(
                                            voucher.VoucherRows[i].DebitForeignTotal -
                                            voucher.VoucherRows[i].LendForeignTotal);
                        accountGrid.Set_Cells_OutMoney(row, debitLend);
                        accountGrid.Set_Cells_OutRate(row, voucher.VoucherRows[i].RateForeign);
                        accountGrid.Set_Cells_OutKind(row, voucher.VoucherRows[i].KindForeign);
                    }
                    else
                    {
                        accountGrid.Set_Cells_OutMoney(row, 0);
                        accountGrid.Set_Cells_OutRate(row, 0);
                        accountGrid.Set_Cells_OutKind(row, string.Empty);
                    }

                }
                    // If the current cell is this row's subject column (2) or summary column (1),
                    // the editor text is set as well, so the open editor matches the cell.
                    if (accountGrid.Row == row && accountGrid.Col == 2)
                        accountGrid.EditText = voucher.VoucherRows[i].AFullName;
                    if (accountGrid.Row == row && accountGrid.Col == 1)
                        accountGrid.EditText = voucher.VoucherRows[i].Memo;
                    // A row is editable unless it is ReadOnly. A ReadOnly row becomes editable
                    // again only when system switch 30 is off.
                    accountGrid.SetRowEdit(row, !voucher.VoucherRows[i].ReadOnly);

                    if (voucher.VoucherRows[i].ReadOnly)
                    {
                        accountGrid.SetRowEdit(row, !GlobalStaticParams.CheckSysCon(30));
                    }
                    // Modes 1, 2 and 3 can lock rows after the rules above. When their switch
                    // (105, 124 or 125) is on, the row and GridRowEdit are both set to false. In
                    // mode 1 without switch 105, stock subjects are locked when switch 106 is on.
                    if (ModeNo == 1) //生成研发成本模式
                    {
                        if (GlobalStaticParams.CheckSysCon(105)) //194生成研发成本模式 不允许录入、修改“会计科目”、“摘要”
                        {
                            accountGrid.SetRowEdit(row, false);
                            GridRowEdit = false;
                        }
                        else if (Service.CheckAtypeIsStock(voucher.VoucherRows[i].AtypeID) && GlobalStaticParams.CheckSysCon(106))
                            accountGrid.SetRowEdit(row, false);
                    }
                    else if (ModeNo == 2) //生成推销模式
                    {
                        if (GlobalStaticParams.CheckSysCon(124))//197生成推销项目模式
                        {
                            accountGrid.SetRowEdit(row, false);
                            GridRowEdit = false;
                        }
                    }
                    else if (ModeNo == 3)
                    {
                        if (GlobalStaticParams.CheckSysCon(125))
                        {
                            accountGrid.SetRowEdit(row, false);
                            GridRowEdit = false;
                        }
                    }
                }
            // New rows are appended automatically only outside modes 1, 2 and 3.
            accountGrid.CanAutoAppendRow = ModeNo != 1 && ModeNo != 2 && ModeNo != 3;
                // OutMoney is set once, from the whole loop, before the grid total is worked out.
                OutMoney = outMoney;
                accountGrid.CalcTotal();
            accountGrid.AutoCalcTotal = true;
                accountGrid.VoucherTypeSetFocus();
            }


        /// <summary>
        /// 保存前：把表头、分录写入传统凭证表（P_CW_insertdlyndxcw / P_CW_insertbakdlycw），
        /// voucher.VchCode 换成新表头的编号，原编号留给 AfterSave
        /// </summary>
        private void PreSave(Voucher voucher)
        {
            // The old code is kept before PreSave replaces voucher.VchCode with the new header's
            // code, and AfterSave reads it later.
            savedVchCode = voucher.VchCode;
            string date = Carpa.Common.DateUtils.DateToStr(VoucherDate);
            HashObject head = new HashObject();
            head["Date"] = date;
            head["modeno"] = ModeNo;
            head["OriginVchcode"] = OriginVchCode;
            head["VchType"] = VchType;
            head["Summary"] = Summary ?? string.Empty;
            head["counttype"] = (int)CountType;
            head["VoucherNO"] = VoucherNo;
            // Only the RedWord state writes "T". redold is always "F" on save.
            head["redword"] = VchRedState == VoucherRedState.RedWord ? "T" : "F";
            head["redold"] = "F";
            head["Period"] = Period;
            head["checke"] = voucher.VchCheckID ?? string.Empty;
            head["accounte"] = voucher.VchAccountID ?? string.Empty;
            head["inputno"] = voucher.VchInputID ?? string.Empty;
            head["draft"] = Draft ? 1 : 0;
            head["attach"] = Attach;
            // The header is saved first because every row below needs the code it returns. A
            // result of zero or less fails before any row is written.
            int vchCode = Service.SaveVoucher(head);
            CheckError(vchCode <= 0, "凭证保存失败。");
            // This uses the action's voucherRows list, not the argument's rows. Row i is paired
            // with grid row i + 1 to read the summary, so the two must stay aligned.
            for (int i = 0; i < voucherRows.Count; i++)
            {
                VoucherRow row = voucherRows[i];
                // Rows with no subject, such as a blank row at the end, are not saved.
                if (string.IsNullOrEmpty(row.AtypeID))
                    continue;
                HashObject dly = new HashObject();
                dly["vchcode"] = vchCode;
                dly["date"] = date;
                dly["period"] = Period;
                dly["atypeid"] = row.AtypeID;
                dly["btypeid"] = row.BtypeID ?? string.Empty;
                dly["etypeid"] = row.ETypeID ?? string.Empty;
                dly["projectid"] = row.PtypeID ?? string.Empty;
                dly["debittotal"] = row.DebitTotal;
                dly["lendtotal"] = row.LendTotal;
                // The signed total is debit minus lend. For example, lend 200 with debit 0 saves
                // −200.
                dly["total"] = row.DebitTotal - row.LendTotal;
                dly["qty"] = row.Qty;
                // "comment" is taken from the grid's summary cell, while "memo" below comes from
                // the row object.
                dly["comment"] = accountGrid.Get_Cells_Abstract(i + 1);
                dly["usedtype"] = row.Usedtype ?? string.Empty;
                dly["vchtype"] = VchType;
                dly["redword"] = head["redword"];
                dly["readonly"] = row.ReadOnly ? "T" : "F";
                dly["memo"] = row.Memo ?? string.Empty;
                dly["MTypeid"] = row.Mtypeid ?? string.Empty;
                dly["Jtypeid"] = row.Jtypeid ?? string.Empty;
                dly["JBillNo"] = row.BillNo ?? string.Empty;
                dly["JDate"] = row.Jdate ?? string.Empty;
                dly["DebitForeignTotal"] = row.DebitForeignTotal;
                dly["LendForeignTotal"] = row.LendForeignTotal;
                dly["RateForeign"] = row.RateForeign;
                dly["foreignid"] = row.ForeignId;
                // Slots 11–14 are null here, so the loop writes CustomItem1–10, 15 and 16 only
                // when they are non-null. Items 11–14 are then always written below, even when
                // they are null.
                string[] items = { row.CustomItem1, row.CustomItem2, row.CustomItem3, row.CustomItem4, row.CustomItem5, row.CustomItem6, row.CustomItem7, row.CustomItem8, row.CustomItem9, row.CustomItem10, null, null, null, null, row.CustomItem15, row.CustomItem16 };
                for (int n = 0; n < items.Length; n++)
                    if (items[n] != null) dly["CustomItem" + (n + 1)] = items[n];
                dly["CustomItem11"] = row.CustomItem11;
                dly["CustomItem12"] = row.CustomItem12;
                dly["CustomItem13"] = row.CustomItem13;
                dly["CustomItem14"] = row.CustomItem14;
                Service.SaveVoucherRow(dly);
            }
            // The new code is set only after every row is saved. Save copies it into VchCode for
            // AfterSave and Load.
            voucher.VchCode = vchCode;
        }

        /// <summary>
        /// PreSave 前的凭证编号：0 为新凭证
        /// </summary>
        private int savedVchCode;

        /// <summary>
        /// 保存后：由传统凭证表生成标准凭证（新凭证 VoucherCreateDly，修改的凭证 VoucherCreateDlyAgain 替换原凭证）
        /// </summary>
        private void AfterSave()
        {
            // A positive old code means an existing voucher: VoucherCreateDlyAgain gets the old
            // and new codes. A new voucher uses VoucherCreateDly with the current ModeNo.
            IHashObject result = savedVchCode > 0 ? Service.VoucherCreateDlyAgain(savedVchCode, VchCode) : Service.VoucherCreateDly(VchCode, ModeNo);
            // A null result skips the check. A negative "@errorcode" fails with the server's
            // message added to the text.
            if (result != null)
                CheckError(result.GetValue<int>("@errorcode", 0) < 0, "凭证保存失败：" + result.GetValue<string>("@errormessage", string.Empty));
        }

        /// <summary>
        /// 载入非新增凭证
        /// </summary>
        private void Load()
        {
            // The limit check on VchCode comes before anything is cleared.
            CheckDlyLimit(VchCode);
            IsNewAdd = false;
            // webVoucher stays disabled from here until the second LoadSelfData callback turns it
            // back on.
            webVoucher.IsEnabled = false;
            VchState = VoucherState.Init;
            ClearData();
            // LoadSelfData is given two callbacks. The first copies the loaded data, sets the
            // states and makes the screen ReadOnly when the operator may not change another
            // person's voucher. The second clears the changed flag, re-enables the page and
            // refreshes buttons, captions and the cash mark.
            LoadSelfData(() =>
            {
                CopyDatatoBefore();
                SetVoucherStates();
                if (!CanModifyOtherInputDly(voucher.VchInputID, VchState)) ReadOnly = true;
            }, () =>
            {
                SChanged = false;
                webVoucher.IsEnabled = true;
                SetButtonVisible();
                SetCasherCaption();
                RefreshCashOverMark(false);
            });
        }


        /// <summary>
        /// 新增凭证
        /// </summary>
        private void New()
        {
            // Only client state is reset here. Nothing is sent to the server, and no voucher code
            // is set.
            IsNewAdd = true;
            ClearData();
            VchState = VoucherState.New;
            VchRedState = VoucherRedState.Init;
            VchSignState = VoucherSignState.Init;
            ReadOnly = false;
            SChanged = false;
        }
        #region 检查凭证权限
        /// <summary>
        /// 检查明细权限
        /// </summary>
        /// <param name="detail">明细权限值</param>
        /// <returns>有则返回true</returns>
        private bool CheckDetailLimit(FuncDetailPowers detail)
        {
            // This looks up the detail right directly in the limit table.
            return limitList.Detail[detail];
        }

        /// <summary>
        /// 检查明细权限是否失败
        /// </summary>
        /// <param name="detail">明细权限值</param>
        /// <param name="caption">明细权限描述</param>
        /// <param name="failed">验证失败后的操作</param>
        private void CheckDetailLimit(FuncDetailPowers detail, string caption, Action failed = null)
        {
            // The caption fills both placeholders, and failed is passed to CheckError for a
            // missing right.
            CheckError(!limitList.Detail[detail], string.Format("您没有[{0}]的明细权限，不能执行[{0}]操作。", caption),
                failed);
        }
        #endregion

        /// <summary>
        /// 保存凭证
        /// </summary>
        /// <param name="ok">保存完成</param>
        /// <param name="failed">保存失败</param>
        private void Save(Action ok, Action failed = null)
        {
            // The guards run in order: a formal account set, the right to change another person's
            // voucher, ReadOnly, the "save" detail right and settle readiness. Only then does
            // CheckData run the save callback.
            CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行凭证操作。", failed);
            CanModifyOtherInputDly(voucher.VchInputID, failed);
            // A ReadOnly screen calls failed and returns without a message.
            if (ReadOnly)
            {
                if (failed != null) failed();
                return;
            }
            CheckDetailLimit(FuncDetailPowers.EditVoucher, "保存", failed);
            ReadySettle(failed);
            CheckData(() =>
               {
                   Alert("将提交数据到服务器...");
                   Alert("保存前检查通过，正在保存数据...");
                   // The two-step write happens here: PreSave writes the header and rows and swaps
                   // voucher.VchCode to the new code.
                   PreSave(voucher);
                   // PreSave has already sent "inputno", so this default to the current operator
                   // name only changes the local voucher.
                   string vchInputId = voucher.VchInputID ?? GlobalStaticParams.CurrOperatorName;
                   voucher.VchInputID = vchInputId;
                   Alert("正在保存数据...");
                   // VchCode must take the new code before AfterSave, which passes it to the
                   // server, and before Load, which reloads by it.
                   VchCode = voucher.VchCode;
                   AfterSave();
                   Load();
                   Alert("保存成功。");
                   if (ok != null) ok();
               }, failed);

        }

        private void Delete(int vchcode)
        {
            // Passes 0 as the second code, then checks "@ErrorCode" and fails with "@ErrorMessage"
            // when it is negative. Nothing is reloaded here.
            IHashObject resuthash = Service.VoucherCreateDlyAgain(vchcode, 0);
            int errorCode = resuthash.GetValue<int>("@ErrorCode", 0);
            string errorMessage = resuthash.GetValue<string>("@ErrorMessage", string.Empty);
            CheckError(errorCode < 0, errorMessage);
        }


        /// <summary>
        /// 作废、有效凭证
        /// </summary>
        /// <param name="vchcode">凭证编码</param>
        /// <param name="isCancel">是否作废</param>
        private void Cancel(int vchcode, bool isCancel)
        {
            // isCancel chooses between voiding and restoring, and the screen reloads only when the
            // call succeeds.
            IHashObject resuthash = Service.VoucherCancel(vchcode, isCancel);
            int errorCode = resuthash.GetValue<int>("@ErrorCode", 0);
            string errorMessage = resuthash.GetValue<string>("@ErrorMessage", string.Empty);
            CheckError(errorCode < 0, errorMessage);
            Load(); //作废、有效后重新加载
        }

        /// <summary>
        /// 凭证红字反冲
        /// </summary>
        /// <param name="vchcode"></param>
        private void ChargeOff(int vchcode)
        {
            // A negative error code fails before the alert, so the state changes below happen only
            // on success.
            IHashObject resuthash = Service.VoucherChargeOff(vchcode);
            int errorCode = resuthash.GetValue<int>("@ErrorCode", 0);
            string errorMessage = resuthash.GetValue<string>("@ErrorMessage", String.Empty);
            CheckError(errorCode < 0, errorMessage);

                // The red-state fields change only after the alert is confirmed. The screen is
                // refreshed in place and not reloaded.
                Alert("红字反冲完毕，按确定继续。", () => //只提示信息
                {
                    redOld = "T";
                    redWord = "F";
                    VchRedState = VoucherRedState.Red;
                    SetSelfEnabled();
                    SetButtonVisible();
                });
            }
        /// <summary>
        /// 凭证审核
        /// </summary>
        /// <param name="vchcode"></param>
        private void Auditing(int vchcode)
        {
            // The audit is refused while required custom items are still empty, and the service is
            // not called.
            CheckError(Service.SubjectNeedCustomItems(VchCode), "凭证中还有必填自定义项没有填写。");
            IHashObject resuthash = Service.VoucherAuditing(VchCode);
            int errorCode = resuthash.GetValue<int>("@ErrorCode", 0);
            string errorMessage = resuthash.GetValue<string>("@ErrorMessage", string.Empty);
            CheckError(errorCode < 0, errorMessage);
            // The state is set to Complete before Load. Load puts the state back to Init and sets
            // it again through SetVoucherStates.
            VchState = VoucherState.Complete;
            Load(); //审核后重新加载
            Alert("凭证审核成功。");
        }

        /// <summary>
        /// 凭证反审核
        /// </summary>
        /// <param name="vchcode"></param>
        private void UnAudit(int vchcode)
        {
            // Only an audited (Complete) voucher can be unaudited. In any other state the method
            // returns silently.
            if (VchState != VoucherState.Complete)
                return;
            IHashObject resuthash = Service.VoucherUnAuditing(vchcode);
            int errorCode = resuthash.GetValue<int>("@ErrorCode", 0);
            string errorMessage = resuthash.GetValue<string>("@ErrorMessage", string.Empty);
            CheckError(errorCode < 0, errorMessage);
            // The screen goes back to Approve and the checker is cleared both on screen and in the
            // voucher field, without a reload.
            VchState = VoucherState.Approve;
            Checker = string.Empty;
            voucher.VchCheckID = string.Empty;
            Alert("凭证反审核成功。");
        }

        /// <summary>
        /// 凭证标错
        /// </summary>
        /// <param name="vchcode"></param>
        private bool SetError(int vchcode)
        {
            // Marking is refused for these five states: false is returned and the service is not
            // called.
            if (VchState == VoucherState.New ||
                VchState == VoucherState.Complete ||
                VchState == VoucherState.Adjust ||
                VchState == VoucherState.Settle ||
                VchState == VoucherState.Signatory)
            {
                return false;
            }
            // From Approve the service gets isCancel = true; from any other allowed state it gets
            // false.
            bool isCancel = (VchState == VoucherState.Approve);
            IHashObject resuthash = Service.VoucherSetError(vchcode, isCancel);
            int errorCode = resuthash.GetValue<int>("@ErrorCode", 0);
            string errorMessage = resuthash.GetValue<string>("@ErrorMessage", string.Empty);
            CheckError(errorCode < 0, errorMessage);
            Load(); //标错后重新加载
            return true;
        }

        /// <summary>
        /// 检查凭证功能权限
        /// </summary>
        /// <param name="operateName">操作名称</param>
        /// <returns>操作名称正确返回ture 否则返回false</returns>
        private bool CheckVoucherLimit(string operateName)
        {
            var result = false;
            // A missing function right shows an alert and returns false; no exception is raised.
            if (!Service.CheckFunction(operateName))
                Alert(string.Format("您没有[{0}]的功能权限。", operateName));
            else result = true;

            return result;
        }

        private void RARPSubjectHint(string atypeId, OnSucceed succeedEvent, OnFailed failedEvent)
        {
            // The hint runs only when the system value "PZSubjectRPHint" is "1". Any other value
            // goes straight to succeedEvent.
            if (((FAManageServiceProxy)Service).GetSysValue("PZSubjectRPHint") != "1")
            {
                succeedEvent();
            }
            else
            {
                // The dialog is shown only for the two contrast subjects "AR_ID" and "AP_ID".
                // atypeId must not be null here, because Equals is called on it.
                if (atypeId.Equals(Service.GetContrastAtypeId("AR_ID")) || atypeId.Equals(Service.GetContrastAtypeId("AP_ID")))
                    RARPSubjectHintAction.ShowRARPSubjectHint(succeedEvent, failedEvent);
                else
                    succeedEvent();
            }
        }

        #region 输入
        /// <summary>
        /// 添加一行
        /// </summary>
        private void AppendGridRow()
        {
            // The grid and voucherRows grow together, which keeps grid row r paired with
            // voucherRows[r-1].
            accountGrid.RowCount += 1;
            voucherRows.Add(new VoucherRow());
        }

        /// <summary>
        /// 选择辅助项成功之后的操作
        /// </summary>
        /// <param name="index">行索引号</param>
        /// <param name="atype">选择的科目</param>
        private void SetDataAfterSelectAssistant(int index, Atype atype)
        {
            // This runs after a subject is set, either directly or when assistant input closes.
            // The grid is shown again first because the stock and hint dialogs hide it.
            ShowAccountGrid();
            if (voucherRows[index].UseForeign) //根据科目设置数量金额
            {
                // For a foreign row, OutMoney is turned on only when CheckSubjectForeign confirms
                // the row.
                if (CheckSubjectForeign(index) && !OutMoney)
                    OutMoney = true;
            }
            else
            {
                // A non-foreign row has its foreign data cleared in the row object and in the
                // current grid row. OutMoney turns off only when no grid row still holds foreign
                // money.
                voucherRows[index].RateError = 0;
                voucherRows[index].RateForeign = 0;
                voucherRows[index].KindForeign = string.Empty;
                accountGrid.Set_Cells_OutKind(accountGrid.Row, string.Empty);
                accountGrid.Set_Cells_OutRate(accountGrid.Row, 0);
                accountGrid.Set_Cells_OutMoney(accountGrid.Row, 0);
                if (!CheckGridOutMoney())
                    OutMoney = false;
            }

            if (!SChanged)
                SChanged = true;

            // The cursor moves to the next column before the check below, so a new blank row is
            // added while the user is on the last row.
            GetGridNextCol(accountGrid.Col);

            if (accountGrid.Row == accountGrid.RowCount)
            {
                AppendGridRow();
                // From row 5 on, the current row is stepped back and forward again, so it is
                // assigned to the grid twice and ends at the same value.
                if (accountGrid.Row >= 5)
                {
                    accountGrid.Row -= 1;
                    accountGrid.Row += 1;
                }
                // The newly appended row is made editable.
                accountGrid.SetRowEdit(accountGrid.RowCount, true);
            }
        }

        /// <summary>
        /// 回车选择科目后的设置科目信息
        /// </summary>
        /// <param name="row">行号</param>
        /// <param name="atype">科目信息</param>
        private void OnEnterKeySetInfo(int row, Atype atype)
        {
            // Stock subjects need an extra step: the grid is hidden while a dialog is open.
            if (Service.CheckAtypeIsStock(atype.TypeId))
            {
                HideAccountGrid();
                if (GlobalStaticParams.CheckSysCon(106))
                {
                    // messageBoxCount tracks open message boxes. It is raised before Show and
                    // lowered in the close callback, which also shows the grid again.
                    messageBoxCount++;
                    MessageBox.Show("根据您的配置，存货科目不能在此使用。", () =>
                    {
                        messageBoxCount--;
                        ShowAccountGrid();
                    });
                }
                else
                {
                    // When switch 106 is off, confirming the stock hint goes on to
                    // DoEnterKeySetInfo and cancelling only shows the grid again.
                    RARPSubjectHintAction.ShowPtypeSubjectHint(() => DoEnterKeySetInfo(row, atype), () => ShowAccountGrid());
                }

            }
            else
                DoEnterKeySetInfo(row, atype);
        }

        private void DoEnterKeySetInfo(int row, Atype atype)
        {
            // row is the 1-based grid row and index is its voucherRows position.
            int index = row - 1;
            // Only a change of subject clears the row. Picking the same subject again keeps the
            // amounts and assistant items already entered.
            if (voucherRows[index].AtypeID != atype.TypeId)
                ClearOneRowData(row, atype.UseForeign);
            voucherRows[index].AtypeID = atype.TypeId;
            voucherRows[index].AUserCode = atype.UserCode;
            voucherRows[index].AFullName = atype.PathName;
            voucherRows[index].UseForeign = atype.UseForeign;
            // The currency lookup runs only when the row has no currency id yet. A row that
            // already has one keeps its rate and kind.
            if (voucherRows[index].ForeignId <= 0)
            {
                IHashObject atypeForeignInfo = Service.GetAtypeForeignInfo(atype.TypeId);
                if (atypeForeignInfo != null)
                {
                    // The currency's rate is looked up for the period taken from VoucherDate. A
                    // found rate turns on OutMoney and fills the rate, error, kind and name, and
                    // sets the grid's kind and rate cells.
                    IHashObject findForeignInfo = Service.GetForeignInfo(
                        atypeForeignInfo.GetValue<int>("foreignid", 0),
                        IndustryTradeClient.FAManage.Common.VoucherCommon.DateToPeriod(VoucherDate));
                    if (findForeignInfo != null)
                    {
                        OutMoney = true;
                        voucherRows[row - 1].ForeignId = atypeForeignInfo.GetValue<int>("foreignid", 0);
                        voucherRows[row - 1].UseForeign = true;
                        voucherRows[row - 1].RateForeign = findForeignInfo.GetValue<double>("rate", 0);
                        voucherRows[row - 1].RateError = findForeignInfo.GetValue<double>("maxerror", 0);
                        voucherRows[row - 1].KindForeign = findForeignInfo.GetValue<string>("flat", string.Empty);
                        voucherRows[row - 1].WFullName = findForeignInfo.GetValue<string>("name", string.Empty);
                        accountGrid.Set_Cells_OutKind(row, findForeignInfo.GetValue<string>("flat", string.Empty));
                        accountGrid.Set_Cells_OutRate(row, findForeignInfo.GetValue<double>("rate", 0));

                    }
                    else
                    {
                        // When the currency has no rate for that period, the row is reset to
                        // non-foreign, even if the subject itself uses foreign currency.
                        voucherRows[row - 1].ForeignId = 0;
                        voucherRows[row - 1].UseForeign = false;
                        voucherRows[row - 1].RateForeign = 0;
                        voucherRows[row - 1].RateError = 0;
                        voucherRows[row - 1].KindForeign = "";
                        voucherRows[row - 1].WFullName = "";
                        accountGrid.Set_Cells_OutKind(row, "");
                        accountGrid.Set_Cells_OutRate(row, 0);
                        accountGrid.Set_Cells_OutMoney(row, 0);
                    }
                }
                else
                {
                    // A subject with no currency setting resets the row and its foreign cells in
                    // the same way.
                    voucherRows[row - 1].ForeignId = 0;
                    voucherRows[row - 1].UseForeign = false;
                    voucherRows[row - 1].RateForeign = 0;
                    voucherRows[row - 1].RateError = 0;
                    voucherRows[row - 1].KindForeign = "";
                    voucherRows[row - 1].WFullName = "";
                    accountGrid.Set_Cells_OutKind(row, "");
                    accountGrid.Set_Cells_OutRate(row, 0);
                    accountGrid.Set_Cells_OutMoney(row, 0);
                }
            }
            accountGrid.EditText = atype.PathName;
            accountGrid.Set_Cells_Subject(row, atype.PathName);
            accountGrid.Set_Cells_SubjectCode(row, atype.UserCode);

            // res is false only when UsedType is 3. It is passed both to CheckSubject and to the
            // assistant input.
            bool res = (UsedType != 3);
            // A fresh AssistantRecord is made each time, so assistant values from the previous
            // subject are not reused.
            asstAcnt = new AssistantRecord();
            if (Service.CheckSubject(atype.TypeId, res))             
            {
                SetSubjectAssint(row);
                FAssistantItem = AssistantItem.All;
                // The row callback reads the record back from PageParams under "asstAcnt" and
                // copies it into the row. The completion callback finishes the subject with
                // SetDataAfterSelectAssistant.
                InputAssistantItems.InputAsstAcnt(Form, atype.TypeId, CanModifyStates.IndexOf(VchState) >= 0, true, this.asstAcnt, AssistantItem.All, ModeNo, (row1) =>  
                {
                    asstAcnt = PageParams.GetValue<AssistantRecord>("asstAcnt");
                    GetSubjectAssint(row1);
                }, row, (o, args) => SetDataAfterSelectAssistant(index, atype), true, res);
            }
            else SetDataAfterSelectAssistant(index, atype);
        }

        /// <summary>
        /// 选则科目(回车选择)
        /// </summary>
        /// <param name="records">科目信息</param>
        private void OnEnterKeySubject(List<BaseInfo> records)
        {
            // An empty result means nothing was chosen, and only the first record is used.
            if (records.Count == 0)
                           return;
            Atype atype = records[0] as Atype;
            //处理科目无权限问题
            if (!((FAManageServiceProxy)Service).ATypeHasRights(atype.TypeId))
            {
                // A subject without rights shows a message and leaves the row unchanged. The grid
                // is shown again when the box closes.
                messageBoxCount++;
                MessageBox.Show(string.Format("会计科目[{0}]没有权限。", atype.FullName), () =>
                {
                    messageBoxCount--;
                    ShowAccountGrid();
                });
            }
            else
            {
                // When PubVersion2 is 880, the RARPSubjectHint step is skipped.
                if (VersionSystem.PubVersion2 == 880)
                    OnEnterKeySetInfo(accountGrid.Row, atype);
                else
                    RARPSubjectHint(atype.TypeId, () => OnEnterKeySetInfo(accountGrid.Row, atype), () => ShowAccountGrid());
            }

        }
        #endregion

        #region 按钮
        /// <summary>
        /// 按钮点击后的设置科目信息
        /// </summary>
        /// <param name="row">行号</param>
        /// <param name="atype">科目信息</param>
        private void OnButtonClickSetInfo(int row, Atype atype)
        {
            // This uses the same stock-subject gate as the Enter path, but continues into
            // DoButtonClickSetInfo.
            if (Service.CheckAtypeIsStock(atype.TypeId))
            {
                HideAccountGrid();
                if (GlobalStaticParams.CheckSysCon(106))
                {
                    messageBoxCount++;
                    MessageBox.Show("根据您的配置，存货科目不能在此使用。", () =>
                    {
                        messageBoxCount--;
                        ShowAccountGrid();
                    });
                }
                else
                {
                    RARPSubjectHintAction.ShowPtypeSubjectHint(() => DoButtonClickSetInfo(row, atype), () => ShowAccountGrid());
                }

          }
            else
                DoButtonClickSetInfo(row, atype);
        }


        /// <summary>
        /// This matches DoEnterKeySetInfo except for the currency step. Here only the currency id
        /// and name are taken from the subject, with no rate lookup, no grid rate or kind cells and
        /// no change to OutMoney.
        /// </summary>
        private void DoButtonClickSetInfo(int row, Atype atype)
        {
            int index = row - 1;
            if (voucherRows[index].AtypeID != atype.TypeId)
                ClearOneRowData(row, atype.UseForeign);
            voucherRows[index].AtypeID = atype.TypeId;
            voucherRows[index].AUserCode = atype.UserCode;
            voucherRows[index].AFullName = atype.PathName;
            voucherRows[index].UseForeign = atype.UseForeign;
            // A row that already has a currency id keeps it. Otherwise the id and "foreignname"
            // come from the subject's currency setting, or are reset when there is none.
            if (voucherRows[index].ForeignId <= 0)
            {
                IHashObject foreignInfo = Service.GetAtypeForeignInfo(atype.TypeId);
                if (foreignInfo != null)
                {
                    voucherRows[index].ForeignId = foreignInfo.GetValue<int>("foreignid", 0);
                    voucherRows[index].WFullName = foreignInfo.GetValue<string>("foreignname", "");
                }
                else
                {
                    voucherRows[index].ForeignId = 0;
                    voucherRows[index].WFullName = "";
                }
            }
            accountGrid.EditText = atype.PathName;
            accountGrid.Set_Cells_Subject(row, atype.PathName);
            accountGrid.Set_Cells_SubjectCode(row, atype.UserCode);
            // SChanged is set here before assistant input, while the Enter path sets it only in
            // SetDataAfterSelectAssistant.
            SChanged = true;
            bool res = !(UsedType == 3);
            asstAcnt = new AssistantRecord();
            // If CheckSubject accepts the subject, assistant input opens with the same callbacks
            // as the Enter path. Otherwise the row is finished at once.
            if (Service.CheckSubject(atype.TypeId, res))
            {
                SetSubjectAssint(row);
                FAssistantItem = AssistantItem.All;
                InputAssistantItems.InputAsstAcnt(Form, atype.TypeId, CanModifyStates.IndexOf(VchState) >= 0, true, this.asstAcnt, AssistantItem.All, ModeNo, (row1) =>  
                {
                    asstAcnt = PageParams.GetValue<AssistantRecord>("asstAcnt");
                    GetSubjectAssint(row1);
                }, row, (o, args) => SetDataAfterSelectAssistant(index, atype), true, res);
            }
            else SetDataAfterSelectAssistant(index, atype);
        }
        #endregion

    }
}
