/*
 * Builds the print rows for the voucher-entry screen and handles several of its menu and button
 * actions, as one part of the partial VoucherAction class. GetVoucherPrintData reads each row of
 * accountGrid together with the parallel voucherRows list and flattens them into a list of hash
 * objects keyed by column titles; LoadPrintDetailData registers that list, under the key
 * "accountGrid", in the print interceptor's arguments. The other handlers share a pattern:
 * HideAccountGrid before a modal dialog opens and ShowAccountGrid when it closes or is cancelled.
 * Actions that would leave an edited voucher first pass a continuation to Confirm/Save or
 * CheckModifyAndSave, so the real work runs only after that step.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using CommonClient.BillAttach;


namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// 会计核算 -> 会计业务处理 -> 填制处理 -> 凭证填制
    /// </summary>
    public partial class VoucherAction : FAManageAction<VoucherForm, VoucherServiceProxy>
    {
        #region 类变量
        /// <summary>
        /// 新增后，不取数，实时保存
        /// </summary>
        private bool isShowAccountGrid = true;
        private object lockThis = new object();
        #endregion

        #region 类变量

        /// <summary>
        /// 打开记录的最大容量
        /// </summary>
        private int FMaxVoucherDetailCount = 2000;
        /// <summary>
        /// 跳到另外的畅
        /// </summary>
        private bool menuCloseShowVoucher = true;
        /// <summary>
        /// 移走题头上的按钮时替换按钮用的PopupMenu，
        /// </summary>
        private Dictionary<Button, PopupMenu> popList = new Dictionary<Button, PopupMenu>();
        /// <summary>
        /// 已经保存的凭证
        /// </summary>
        private int FVoucherNo = 0;
        /// <summary>
        /// 红冲词汇
        /// </summary>
        private string redWord = "";
        /// <summary>
        /// Previous red-reversal marker; btnCopyClick sets it to "F" together with redWord.
        /// </summary>
        private string redOld = "";
        /// <summary>
        /// Starts as AssistantItem.None.
        /// </summary>
        private AssistantItem FAssistantItem = AssistantItem.None;
        private int messageBoxCount = 0;
        #endregion

        /// <summary>
        /// 自定义默认的构造函数。
        /// </summary>
        /// <param name="form">填制凭证窗口</param>
        public VoucherAction(VoucherForm form) : base(form)
        {
           
        }

        /// <summary>
        /// 缺省构造函数。
        /// </summary>
        public VoucherAction() { }

        /// <summary>
        /// 创建填制凭证窗口。
        /// </summary>
        /// <returns>填制凭证窗口</returns>
        protected override VoucherForm CreateForm()
        {
            // The form layout is read from a GAML resource at this relative path rather than built
            // in code.
            return GamlReader.LoadForm<VoucherForm>("FAManage/BusinessManage/Voucher.gaml");
        }

        #region 生成供打印输出的表格数据

        /// <summary>
        /// 获得供打印使用的表格数据. 由于显示在凭证填制界面上的表格由于有科目等列的显示设置, 包含的数据列较复杂, 另建立临时表格来填充数据
        /// </summary>
        /// <returns>供打印输出的表格数据</returns>
        internal object GetVoucherPrintData()
        {
            // Each printed row is one hash object whose keys are the column titles (摘要, 科目, 借方金额
            // and so on) that the print template reads.
            IHashObjectList gridData = new HashObjectList();
            // Grid rows are 1-based, so row N of accountGrid pairs with voucherRows[N - 1] further
            // down.
            for (int rowIndex = 1; rowIndex <= accountGrid.RowCount; rowIndex++)
            {
                IHashObject rowData = new HashObject();

                // Name and code are kept separately and also joined, so the three subject strings
                // can each receive the same auxiliary suffixes.
                string subjectName     = this.accountGrid.Get_Cells_Subject(rowIndex);
                string subjectCode     = this.accountGrid.Get_Cells_SubjectCode(rowIndex);
                string subjectFullName = subjectCode + " " + subjectName;

                // Records whether any subject or auxiliary text was found; it is used only for the
                // last-row check below.
                bool blnSubjectInfoFlag = false;
                if (!string.IsNullOrEmpty(subjectFullName))
                {
                    // 科目全名 holds the bare "code name" string, stored before any auxiliary suffix
                    // is appended.
                    rowData["科目全名"] = subjectFullName;
                    blnSubjectInfoFlag = true;
                }
                // Example: code "1001", name "Cash", Dept "A" gives code "1001→A", name "Cash→A",
                // full name "1001 Cash→A"; later items are appended in the order Department,
                // Btype, Person, Item.
                if (!string.IsNullOrEmpty(this.accountGrid.Get_Cells_Dept(rowIndex)))
                {
                    subjectName     += string.Format("→{0}", this.accountGrid.Get_Cells_Dept(rowIndex));
                    subjectCode     += string.Format("→{0}", this.accountGrid.Get_Cells_Dept(rowIndex));
                    subjectFullName += string.Format("→{0}", this.accountGrid.Get_Cells_Dept(rowIndex));
                    blnSubjectInfoFlag = true;
                }
                // Department is joined with " -" (space and dash), while Btype, Person and Item
                // below use "-" with no space.
                if (!string.IsNullOrEmpty(this.accountGrid.Get_Cells_Department(rowIndex)))
                {
                    subjectName     += string.Format(" -{0}", this.accountGrid.Get_Cells_Department(rowIndex));
                    subjectCode     += string.Format(" -{0}", this.accountGrid.Get_Cells_Department(rowIndex));
                    subjectFullName += string.Format(" -{0}", this.accountGrid.Get_Cells_Department(rowIndex));
                    blnSubjectInfoFlag = true;
                }

                if (!string.IsNullOrEmpty(this.accountGrid.Get_Cells_Btype(rowIndex)))
                {
                    subjectName     += string.Format("-{0}", this.accountGrid.Get_Cells_Btype(rowIndex));
                    subjectCode     += string.Format("-{0}", this.accountGrid.Get_Cells_Btype(rowIndex));
                    subjectFullName += string.Format("-{0}", this.accountGrid.Get_Cells_Btype(rowIndex));
                    blnSubjectInfoFlag = true;
                }
                if (!string.IsNullOrEmpty(this.accountGrid.Get_Cells_Person(rowIndex)))
                {
                    subjectName     += string.Format("-{0}", this.accountGrid.Get_Cells_Person(rowIndex));
                    subjectCode     += string.Format("-{0}", this.accountGrid.Get_Cells_Person(rowIndex));
                    subjectFullName += string.Format("-{0}", this.accountGrid.Get_Cells_Person(rowIndex));
                    blnSubjectInfoFlag = true;
                }
                if (!string.IsNullOrEmpty(this.accountGrid.Get_Cells_Item(rowIndex)))
                {
                    subjectName     += string.Format("-{0}", this.accountGrid.Get_Cells_Item(rowIndex));
                    subjectCode     += string.Format("-{0}", this.accountGrid.Get_Cells_Item(rowIndex));
                    subjectFullName += string.Format("-{0}", this.accountGrid.Get_Cells_Item(rowIndex));
                    blnSubjectInfoFlag = true;
                }
                // Only the final grid row can be skipped, and only when none of the subject or
                // auxiliary checks above set the flag; every earlier row is emitted even if empty.
                if (rowIndex == this.accountGrid.RowCount && !blnSubjectInfoFlag)
                {
                    continue;
                }

                // Despite its name, this string collects every extra text appended to the summary:
                // quantity and price, ticket data and the custom auxiliary items.
                string strQtyAndPrice = string.Empty;
                // Example: quantity 5 and price 12.5 append " 数量：5 单价：12.5" to the summary.
                if (this.accountGrid.Get_Cells_Qty(rowIndex) != 0)
                {
                    strQtyAndPrice += string.Format(" 数量：{0} 单价：{1}",
                                                            this.accountGrid.Get_Cells_Qty(rowIndex),
                                                            this.accountGrid.Get_Cells_Price(rowIndex));
                }

                // A non-empty AtypeID on the matching voucher row adds the ticket and ticket date
                // cells, separated by spaces.
                if (!string.IsNullOrEmpty(this.voucherRows[rowIndex - 1].AtypeID))
                {
                    strQtyAndPrice += string.Format(" {0} {1}",
                                                            this.accountGrid.Get_Cells_Ticket(rowIndex),
                                                            this.accountGrid.Get_Cells_TicketDate(rowIndex));
                }

                #region 自定义辅助项
                // Custom items 1-10, 15 and 16 are compared as strings and added only when
                // non-empty; each adds a leading space.
                if (!string.IsNullOrEmpty(this.voucherRows[rowIndex - 1].CustomItem1))
                {
                    strQtyAndPrice += string.Format(" {0}", this.voucherRows[rowIndex - 1].CustomItem1);
                }
                if (!string.IsNullOrEmpty(this.voucherRows[rowIndex - 1].CustomItem2))
                {
                    strQtyAndPrice += string.Format(" {0}", this.voucherRows[rowIndex - 1].CustomItem2);
                }
                if (!string.IsNullOrEmpty(this.voucherRows[rowIndex - 1].CustomItem3))
                {
                    strQtyAndPrice += string.Format(" {0}", this.voucherRows[rowIndex - 1].CustomItem3);
                }
                if (!string.IsNullOrEmpty(this.voucherRows[rowIndex - 1].CustomItem4))
                {
                    strQtyAndPrice += string.Format(" {0}", this.voucherRows[rowIndex - 1].CustomItem4);
                }
                if (!string.IsNullOrEmpty(this.voucherRows[rowIndex - 1].CustomItem5))
                {
                    strQtyAndPrice += string.Format(" {0}", this.voucherRows[rowIndex - 1].CustomItem5);
                }
                if (!string.IsNullOrEmpty(this.voucherRows[rowIndex - 1].CustomItem6))
                {
                    strQtyAndPrice += string.Format(" {0}", this.voucherRows[rowIndex - 1].CustomItem6);
                }
                if (!string.IsNullOrEmpty(this.voucherRows[rowIndex - 1].CustomItem7))
                {
                    strQtyAndPrice += string.Format(" {0}", this.voucherRows[rowIndex - 1].CustomItem7);
                }
                if (!string.IsNullOrEmpty(this.voucherRows[rowIndex - 1].CustomItem8))
                {
                    strQtyAndPrice += string.Format(" {0}", this.voucherRows[rowIndex - 1].CustomItem8);
                }
                if (!string.IsNullOrEmpty(this.voucherRows[rowIndex - 1].CustomItem9))
                {
                    strQtyAndPrice += string.Format(" {0}", this.voucherRows[rowIndex - 1].CustomItem9);
                }
                if (!string.IsNullOrEmpty(this.voucherRows[rowIndex - 1].CustomItem10))
                {
                    strQtyAndPrice += string.Format(" {0}", this.voucherRows[rowIndex - 1].CustomItem10);
                }
                // Custom items 11-14 are compared against 0 instead of tested for emptiness, so a
                // zero value is never printed.
                if (this.voucherRows[rowIndex - 1].CustomItem11 != 0)
                {
                    strQtyAndPrice += string.Format(" {0}", this.voucherRows[rowIndex - 1].CustomItem11);
                }
                if (this.voucherRows[rowIndex - 1].CustomItem12 != 0)
                {
                    strQtyAndPrice += string.Format(" {0}", this.voucherRows[rowIndex - 1].CustomItem12);
                }
                if (this.voucherRows[rowIndex - 1].CustomItem13 != 0)
                {
                    strQtyAndPrice += string.Format(" {0}", this.voucherRows[rowIndex - 1].CustomItem13);
                }
                if (this.voucherRows[rowIndex - 1].CustomItem14 != 0)
                {
                    strQtyAndPrice += string.Format(" {0}", this.voucherRows[rowIndex - 1].CustomItem14);
                }
                if (!string.IsNullOrEmpty(this.voucherRows[rowIndex - 1].CustomItem15))
                {
                    strQtyAndPrice += string.Format(" {0}", this.voucherRows[rowIndex - 1].CustomItem15);
                }
                if (!string.IsNullOrEmpty(this.voucherRows[rowIndex - 1].CustomItem16))
                {
                    strQtyAndPrice += string.Format(" {0}", this.voucherRows[rowIndex - 1].CustomItem16);
                }
                #endregion

                // The summary cell is the grid's summary text followed by everything gathered in
                // strQtyAndPrice.
                rowData["摘要"]       = this.accountGrid.Get_Cells_Abstract(rowIndex) + strQtyAndPrice;
                rowData["科目"]       = subjectName;
                double dTemp = this.accountGrid.Get_Cells_Debit(rowIndex);
                // Amounts whose magnitude is below 0.00001 print as an empty cell rather than a
                // zero; others go through BasicFun.FloatToStringBit with precision 2. The same
                // rule is used for the credit and foreign-money amounts.
                rowData["借方金额"]   = Math.Abs(dTemp) < 0.00001 ? string.Empty : BasicFun.FloatToStringBit(this.accountGrid.Get_Cells_Debit(rowIndex), 2);
                dTemp = this.accountGrid.Get_Cells_Lend(rowIndex);
                rowData["贷方金额"]   = Math.Abs(dTemp) < 0.00001 ? string.Empty : BasicFun.FloatToStringBit(this.accountGrid.Get_Cells_Lend(rowIndex), 2);
                rowData["科目编码"]   = subjectCode;
                rowData["科目名称"]   = subjectFullName;
                dTemp = this.accountGrid.Get_Cells_OutMoney(rowIndex);
                rowData["外币金额"]   = Math.Abs(dTemp) < 0.00001 ? string.Empty : BasicFun.FloatToStringBit(this.accountGrid.Get_Cells_OutMoney(rowIndex), 2);
                rowData["外币编码"]   = this.accountGrid.Get_Cells_OutKind(rowIndex);
                double dTemp2 = this.accountGrid.Get_Cells_OutRate(rowIndex);
                // The rate uses a much smaller zero threshold and precision 6, so a small but real
                // exchange rate is not blanked out as an amount would be.
                rowData["外币汇率"]   = Math.Abs(dTemp2) < 0.000000001 ? string.Empty : BasicFun.FloatToStringBit(this.accountGrid.Get_Cells_OutRate(rowIndex), 6);
                
                // Reset to empty first so the value can be built up from the unit name and the
                // quantity below.
                rowData["原币数量"]   = string.Empty;
                // Examples: WFullName "kg" and quantity 5 give "kg/5"; "kg" with quantity 0 gives
                // "kg"; empty WFullName with quantity 5 gives "5".
                if (!string.IsNullOrEmpty(this.voucherRows[rowIndex - 1].WFullName))
                {
                    rowData["原币数量"] = this.voucherRows[rowIndex - 1].WFullName 
                                             + (this.accountGrid.Get_Cells_Qty(rowIndex) != 0 ? "/" : string.Empty);
                }
                if (this.accountGrid.Get_Cells_Qty(rowIndex) != 0)
                    rowData["原币数量"] = string.Format("{0}{1}", rowData["原币数量"].ToString(), this.accountGrid.Get_Cells_Qty(rowIndex));
                // Unlike the other columns, this one is always filled, as "RateForeign/price",
                // even when both parts are zero.
                rowData["汇率单价"] = string.Format("{0}/{1}", this.voucherRows[rowIndex - 1].RateForeign, this.accountGrid.Get_Cells_Price(rowIndex));
                
                gridData.Add(rowData);
            }
            return gridData;
        }
        #endregion

        #region 载入报表前的数据， 包括表头， 表体, 表尾

        /// <summary>
        /// 载入打印的表体数据
        /// </summary>
        /// <param name="e">后置拦截方法的参数</param>
        protected override void LoadPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The same key names both the field list and the data list, which links the two when
            // the report is built.
            string detailDataName = "accountGrid";

            DetailFieldDataCollection detailDataNodeNames = new DetailFieldDataCollection();
            // The field collection is filled by AddDetailFields and passed by ref.
            this.AddDetailFields(detailDataName, ref detailDataNodeNames);

            // The hash objects are created only when missing, so entries already placed on the
            // arguments are kept and this grid is added next to them.
            if (e.DetailFields == null)
            {
                e.DetailFields = new HashObject();
            }
            e.DetailFields.Add(detailDataName, detailDataNodeNames);

            Object detailData = this.GetVoucherPrintData();
            if (e.DetailDataList == null)
            {
                e.DetailDataList = new HashObject();
            }
            e.DetailDataList.Add(detailDataName, detailData);
        }

        #endregion


        #region 事件处理

        /// <summary>
        /// 取得自定义凭证
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        internal void miLoadVoucher_Click(object sender, EventArgs e)
        {
            // Called before anything else so the value being typed in the subject-type cell is
            // committed first.
            this.accountGrid.VoucherTypeSetFocus();

            // Hides the grid, then opens the picker modally; OK loads the chosen voucher using the
            // VoucherNo and AccountType page parameters, and Cancel shows the grid again.
            System.Action ok = () =>
            {
                HideAccountGrid();

                GetVoucherAction getVoucher = new GetVoucherAction();
                getVoucher.Form.Ok += (voucherForm, formArgs) =>
                {
                    // Moves focus to column 3 of the grid before the chosen voucher is loaded.
                    this.accountGrid.FocusToCol(3);
                    LoadOtherVoucher(getVoucher.PageParams.GetValue<int>("VoucherNo"), getVoucher.PageParams.GetValue<int>("AccountType"));
                };
                getVoucher.Form.Cancel += (voucherForm, formArgs) =>
                {
                    ShowAccountGrid();
                };
                getVoucher.Form.ShowModal();
            };
            // Two continuations are passed. The first closes the form if it is view-only,
            // otherwise clears isNotLoad and starts a new voucher, and in both cases then runs ok.
            // The second runs ok directly.
            this.CheckModifyAndSave(new System.Action(() => {
                if (this.IsViewOnly)
                    this.Form.Close();
                else
                {
                    this.isNotLoad = false;
                    this.New();
                }

                ok();
            }), ok);
        }

        /// <summary>
        /// 打印之前先自动保存修正过的凭证信息
        /// </summary>
        /// <param name="e">后置拦截方法的参数</param>
        public override void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // An error is raised when system setting 16 is on and the voucher has no checker ID.
            this.CheckError(GlobalStaticParams.CheckSysCon(16) && string.IsNullOrEmpty(this.voucher.VchCheckID), "只有审核后的凭证才能打印。", null);

            //打印前把输入的科目类型值序列化到数据库中
            this.accountGrid.VoucherTypeSetFocus();

            // The base print step is wrapped so it can run either right away or as the
            // continuation after a save.
            System.Action doPrint = () =>
            {
                base.DoBeforePrint(e);
            };
            // The save prompt appears only when system setting 10 is on and the voucher is both
            // editable and changed; no callback is given for declining, so in that case doPrint is
            // not passed on.
            if (GlobalStaticParams.CheckSysCon(10) && (!this.ReadOnly && SChanged))
            {
                this.Confirm("是否保存当前的数据？",
                         () =>
                         {
                             this.Save(doPrint);
                         }, null);
            }
            else
            {
                doPrint();
            }
        }

        /// <summary>
        /// 与页面的HTML代码交互式关闭页面时触发事件方法。
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">参数</param>
        internal void VoucherFormClosed(object sender, EventArgs e)
        {
            // Hands focus back to the hosting page once the form has closed.
            CommonFunc.SilverlightFocus();
        }

        /// <summary>
        /// 复制凭证
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        internal void btnCopyClick(object sender, EventArgs e)
        {
            // Voucher operations are refused in a query-only account set, and the current voucher
            // stays unchanged.
            if (!VersionSystem.AccountFormally)
            {
                this.Alert("当前账套为查询账套，不能进行凭证操作。", null);
                return;
            }

            this.accountGrid.VoucherTypeSetFocus();

            // Turns the loaded voucher into an unsaved new one in place: identity codes are
            // cleared, authoring and approval fields are reset, and all rows become editable
            // again.
            System.Action ok = delegate
            {
                //复制(跟新填制凭证的时不相同)
                bool outMoney = OutMoney;
                //记录原始凭证信息
                this.IsNewAdd = true;
                //截断原凭证的属性
                this.VchCode = 0;
                // The original-voucher link is cleared on both the action and the voucher object,
                // so the copy no longer points at the source voucher.
                this.OriginVchCode = 0;
                this.voucher.VchCode = 0;
                this.voucher.OriginVchCode = 0;

                //设置需要改变(新增)的属性
                this.voucher.VchInputID = GlobalStaticParams.CurrOperatorName;
                this.voucher.ModeNo = (int)ModeType.GeneralVoucher;
                // The copy is dated with the current logon date, not the source voucher's date.
                this.VoucherDate = DateTime.Parse(GlobalStaticParams.CurrLogOnDate);
                this.UsedType = 0;
                this.Booker = string.Empty;
                this.Checker = string.Empty;
                this.Cashier = string.Empty;
                // The supervisor name comes from the server context's "Manager" entry; ToString
                // will throw if that entry is null.
                this.Master = this.ServerContext["Manager"].ToString();
                this.Maker = GlobalStaticParams.CurrOperatorName;
                this.canCashDistribute = 0;
                
                //将各行的用途设置为经营活动
                for (int i = 0; i < this.voucherRows.Count;i++ )
                    this.voucherRows[i].Usedtype = "0";
                //处理美元汇率
                if (outMoney)
                    accountGrid.SetOutMoneyEditEnable(true);
                //恢复可编辑状态
                this.GridRowEdit = true;
                // Called after GridRowEdit is turned back on, with true.
                this.RefreshCashOverMark(true);

                //重新定义一些属性
                this.FVoucherNo = 0;
                //新保存的凭证为非 红冲状态
                this.VchRedState = VoucherRedState.emBlue;
                // A copy always starts as a normal (blue) voucher that has not been checked, even
                // when the source was a red reversal.
                this.VchSignState = VoucherSignState.emNoCheck;
                this.ReadOnly = false;
                this.SChanged = true;
                this.VchState = VoucherState.emNew;

                // The foreign-currency flag was read at the start of the delegate and is written
                // back here, so the copy keeps the source voucher's setting.
                this.OutMoney = outMoney;

                //跟新显示的设置
                this.CopyDatatoBefore();

                // Both red-reversal markers are reset to "F" to match the blue state set above.
                this.redWord = "F";
                this.redOld = "F";

                // Button visibility is refreshed last, after all state flags have been updated.
                this.SetButtonVisible();
            };

            //如果有修改则需要先确认保存
            if (!this.ReadOnly && CheckDetailLimit(FuncDetailPowers.EditVoucher) && SChanged)
            {
                // The save prompt appears only when the voucher is editable, the operator has the
                // EditVoucher detail power and there are unsaved changes; declining leaves the
                // voucher as it is, with no copy made.
                string message = "你要保存这张凭证吗？";
                this.Confirm(message,
                         delegate
                         {
                             this.Save(delegate
                                             {
                                                 ok();
                                             });
                         }, null);
            }
            else
            {
                ok();
            }
        }
        #endregion

        #region 自定义函数

        /// <summary>
        /// 查看另外凭证
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">参数</param>
        internal void DobtnViewOtherVoucherClick(object sender, System.EventArgs e)
        {
            // The menu caption decides the direction: when it reads 原始凭证 the red-reversal lookup
            // is used, otherwise the linked-voucher lookup.
            int newVCode = 0;
            if (this.Form.miViewOtherVoucher.Text.Equals("原始凭证"))
                newVCode = this.Service.GetRedVoucherCode(this.VchCode);
            else
                newVCode = this.Service.GetLinkVoucherCode(this.VchCode);
            // A result of 0 or less means no related voucher was found, so the current voucher
            // stays loaded.
            if (newVCode > 0)
            {
                this.VchCode = newVCode;
                this.Load();
            }
        }

        /// <summary>
        /// 52023新增要求: 将当前凭证保存为常用凭证, 以便以后不用再输入
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        internal void btnSaveOfen_Click(object sender, EventArgs e)
        {
            // The grid is hidden while the modal dialog is open and shown again from its Closed
            // handler, which runs whether the dialog ends by OK or by cancel.
            this.HideAccountGrid();

            InputOfterVoucherAction action = new InputOfterVoucherAction();
            // The OK handler is empty; the grid is restored only by the Closed handler below.
            action.Form.Ok += delegate(object s1, System.ComponentModel.CancelEventArgs e1)
            {
            };
            action.Form.Closed += delegate(object s2, EventArgs e2)
            {
                this.ShowAccountGrid();
            };
            action.Form.ShowModal();
        }

        /// <summary>
        /// 字段值进行某些转换
        /// </summary>
        /// <param name="AStr"></param>
        /// <returns></returns>
        private string SpacialReplace(string AStr)
        {
            // The ampersand must be replaced first; doing it after the others would turn "&lt;"
            // into "&amp;lt;".
            AStr = AStr.Replace("&", "&amp;");
            // Only &, < and the single quote are escaped; '>' and the double quote pass through.
            // Example: "a<b's" becomes "a&lt;b&apos;s".
            AStr = AStr.Replace("<", "&lt;");
            AStr = AStr.Replace("'", "&apos;");
            return AStr;
        }

        /// <summary>
        /// 附件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">参数</param>
        internal void btnAttach_Click(object sender, System.EventArgs e)
        {
            // The dialog does not open, and the grid stays visible, when the client-side component
            // check fails.
            if (!ClientSysInfoCommon.CheckSysInfoActiveXInstall())
                return;

            this.HideAccountGrid();
            BillAttachsAction action = new BillAttachsAction();
            IHashObject param = new HashObject();
            // The attachment dialog receives the document type and the current VchCode as page
            // parameters to find the voucher's attachments.
            param["vchtype"] = (int)VoucherType.emvtVoucher;
            param["vchcode"] = this.VchCode;
            action.PageParams = param;
            action.Form.Closed += delegate(object s2, EventArgs e2)
            {
                // Restores the grid hidden before the dialog was opened.
                this.ShowAccountGrid();
            };
            action.Form.ShowModal();
        }
        #endregion
    }
}
