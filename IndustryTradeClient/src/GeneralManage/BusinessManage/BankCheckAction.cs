/*
 * Drives a bank reconciliation page that pairs rows of a bank daily ledger grid with rows of a
 * bank statement grid, marking each matched row through its "isautocheck" column. Rows are ticked
 * by double click and matched manually when the ticked totals balance, or matched automatically by
 * amount plus optional settlement conditions. Both paths check row timestamps through the service
 * before sending rows. Matching only sets isModified; pending results go to SaveCheck when the
 * user saves, refreshes, switches account or closes, usually after a yes/no/cancel prompt. The
 * running totals and row lists are fields shared between the click handlers and their asynchronous
 * service callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls;
using System.ComponentModel;
using IndustryTradeServer.GeneralManage.BusinessManage.Proxy;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls.Extensions;
using ClientCommonLibrary.Common;
using MessageBox = Galbenia.Windows.Common.MessageBox;



namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    /// <summary>
    /// Page controller bound to BankCheckForm and BankCheckServiceProxy; it also acts as the print
    /// interceptor, so report data is loaded here before printing.
    /// </summary>
    public class BankCheckAction : PageAction<BankCheckForm, BankCheckServiceProxy>, IPrintReportInterceptor
    {
        #region Constructor

        /// <summary>
        /// Wraps an existing form; the parameterless constructor leaves form creation to
        /// CreateForm.
        /// </summary>
        public BankCheckAction(BankCheckForm form)
            : base(form)
        { }
        public BankCheckAction()
        { }
        /// <summary>
        /// Builds the form from its GAML layout when no form was passed in.
        /// </summary>
        protected override BankCheckForm CreateForm()
        {
            return GamlReader.LoadForm<BankCheckForm>("GeneralManage/BusinessManage/BankCheck.gaml");
        }

        #endregion

        
        #region Private members

        /// <summary>
        /// Last date text accepted by OnCheckDateChange, put back into the date box when the typed
        /// text has the wrong length.
        /// </summary>
        private string checkDate;

        // 自动对账时对账结果标识及手工对账时对账结果标识
        private string cFlag_Temp = "√";
        private string cFlag_Auto = "自";
        private string cFlag_Manu = "手";

        // 勾选对账行的合计金额
        private double dailyLend = 0;
        private double dailyDebit = 0;
        private double checkLend = 0;
        private double checkDebit = 0;
        //勾选对账行的合计
        private int manuDailyRowNum = 0;
        /// <summary>
        /// Counted by CalcTotal and reset to zero after a successful manual match.
        /// </summary>
        private int manuCheckRowNum = 0;
        // 自动对账条件
        private IHashObject autoCheckCondition = new HashObject();

        // 保存勾选的对账行
        private HashObjectList manuCheckAcntList = new HashObjectList();

        // 存放自动对账的记录
        private HashObjectList autoCheckAcntList = new HashObjectList();

        // 是否修改过对账结果，如果修改了，则要询问用户是否保存对账结果
        private bool isModified = false;

        // 是否引起了对账日期改变
        private bool isIniDate = true;

        #endregion

        #region Base actions implementation
        /// <summary>
        /// Limits the account selector to bank subjects and starts the auto-match condition with
        /// "total" set, bound to the form. checkDate starts from the server's "logDate" value so
        /// OnCheckDateChange has a fallback.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.Form.atypeid.SelectorPageParams["Mode"] = TCMSubjectType.Bank;
            this.Form.atypeid.SelectorPageParams["ShowUsercode"] = true;
            this.autoCheckCondition["total"] = true;
            this.Form.autoCheckCond.Value = this.autoCheckCondition;
            this.checkDate = this.ServerContext["logDate"].ToString();
        }

        #region 设置对账条件
        /// <summary>
        /// Opens the condition dialog seeded with the current condition object; when it confirms,
        /// its returned record replaces the condition that AutoCheckByCondition reads.
        /// </summary>
        internal void BtnCheckCondClick(object sender, EventArgs e)
        {
            BankCheckCondAction bankCheckCondAction = new BankCheckCondAction();
            bankCheckCondAction.PageParams = this.Form.autoCheckCond.Value as HashObject;
            bankCheckCondAction.Form.ShowModal();
            bankCheckCondAction.Form.Ok += (sender1, e1) =>
            {
                this.Form.autoCheckCond.Value = bankCheckCondAction.Form.retRecords.Value as IHashObject;
            };
        }

        #endregion

        #region 手工对账
        /// <summary>
        /// Rebuilds the four totals and manuCheckAcntList from every row flagged cFlag_Temp in both
        /// grids, then asks the service whether those rows' timestamps are still current.
        /// </summary>
        private void CalcTotal()
        {
            this.checkLend = this.checkDebit = this.dailyDebit = this.dailyLend = 0;
            this.manuCheckAcntList.Clear();
            this.manuDailyRowNum = 0;
            IList dailyLst = new HashObjectList();
            IList checkLst = new HashObjectList();
            for (int i = 0; i < this.Form.DailyGrid.RecordCount; i++)
            {
                IHashObject row = this.Form.DailyGrid.FindRowData(i);
                if (row.GetValue<string>("isautocheck") == this.cFlag_Temp)
                {
                    dailyLst.Add(row);
                    this.manuCheckAcntList.Add(row);
                    this.manuDailyRowNum++;

                    // A negative amount moves to the opposite side as its absolute value: a ledger
                    // row with debittotal -50 and lendtotal 0 adds 50 to dailyLend and nothing to
                    // dailyDebit.
                    if (row.GetValue<double>("debittotal") >= 0)
                    {
                        this.dailyDebit += row.GetValue<double>("debittotal");
                    }
                    else
                    {
                        this.dailyLend += Math.Abs(row.GetValue<double>("debittotal"));
                    }

                    if (row.GetValue<double>("lendtotal") >= 0)
                    {
                        this.dailyLend += row.GetValue<double>("lendtotal");
                    }
                    else
                    {
                        this.dailyDebit += Math.Abs(row.GetValue<double>("lendtotal"));
                    }

                }
            }
            // Only the ticked ledger rows are checked, after they were summed; the service result
            // is negated, so the message applies when the timestamp check fails.
            UIUtils.CheckError(!this.Service.CheckBankDailyTimeStamp(dailyLst), "选中的银行流水账数据已被更改，请刷新后继续操作。");

            for (int i = 0; i < this.Form.CheckGrid.RecordCount; i++)
            {
                IHashObject row = this.Form.CheckGrid.FindRowData(i);
                if (row.GetValue<string>("isautocheck") == this.cFlag_Temp)
                {
                    checkLst.Add(row);
                    this.manuCheckAcntList.Add(row);
                    this.manuCheckRowNum++;

                    // Statement rows follow the same sign rule, feeding checkDebit and checkLend.
                    if (row.GetValue<double>("debittotal") >= 0)
                    {
                        this.checkDebit += row.GetValue<double>("debittotal");
                    }
                    else
                    {
                        this.checkLend += Math.Abs(row.GetValue<double>("debittotal"));
                    }
                    if (row.GetValue<double>("lendtotal") >= 0)
                    {
                        this.checkLend += row.GetValue<double>("lendtotal");
                    }
                    else
                    {
                        this.checkDebit += Math.Abs(row.GetValue<double>("lendtotal"));
                    }
                }
            }
            UIUtils.CheckError(!this.Service.CheckBankCheckTimeStamp(checkLst), "选中的银行对账单数据已被更改，请刷新后继续操作。");
        }

        /// <summary>
        /// Manual match: validates the reconciliation date and totals the ticked rows. It sends
        /// them to ManuCheck only when the ledger's lend equals the statement's debit and the
        /// ledger's debit equals the statement's lend.
        /// </summary>
        internal void BtnManuCheck(object sender, EventArgs e)
        {
            // DateTime.Parse throws on text that is not a date, so a malformed date fails here
            // before the range test.
            UIUtils.CheckError((DateTime.Parse(this.Form.checkdate.Text) > DateTime.Parse("2099-12-31") || DateTime.Parse(this.Form.checkdate.Text) < DateTime.Parse("2000-01-01")), "对账日期必须在'2000-01-01'到'2099-12-31'之间。");

            // 计算勾选合计
            this.CalcTotal();

            // 检查合计金额
            UIUtils.CheckError(this.dailyLend == 0 && this.checkDebit == 0 && this.dailyDebit == 0 && this.checkLend == 0, "请先选择（双击数据行）流水账和对账单中需要对账的行。");

            // Totals are compared crosswise. Casting to decimal rounds each double to at most 15
            // significant digits, so a sum of 0.1 + 0.2, stored as 0.30000000000000004, compares
            // equal to 0.3.
            if ((decimal)this.dailyLend == (decimal)this.checkDebit && (decimal)this.dailyDebit == (decimal)this.checkLend)
            {
                // Every row sent carries the form's date as its reconciliation date.
                foreach (IHashObject item in this.manuCheckAcntList)
                {
                    item["checkdate"] = this.Form.checkdate.Text;
                }
                // Runs after the service accepts the rows. It rescans both grids rather than using
                // manuCheckAcntList, turning each ticked row into cFlag_Manu with selected set to
                // 1, so double click can no longer toggle it.
                this.Service.ManuCheck(this.manuCheckAcntList, () =>
                    {
                        // 已经对账的数据项不能勾选
                        for (int i = 0; i < this.Form.DailyGrid.RecordCount; i++)
                        {
                            IHashObject row = this.Form.DailyGrid.FindRowData(i);
                            if (row.GetValue<string>("isautocheck") == this.cFlag_Temp)
                            {
                                row["isautocheck"] = this.cFlag_Manu;
                                row["selected"] = 1;
                                this.Form.DailyGrid.ModifyRowData(i, row);
                            }
                        }
                        for (int i = 0; i < this.Form.CheckGrid.RecordCount; i++)
                        {
                            IHashObject row = this.Form.CheckGrid.FindRowData(i);
                            if (row.GetValue<string>("isautocheck") == this.cFlag_Temp)
                            {
                                row["isautocheck"] = this.cFlag_Manu;
                                row["selected"] = 1;
                                this.Form.CheckGrid.ModifyRowData(i, row);
                            }
                        }

                        this.manuCheckAcntList.Clear();
                        // The summary dialog is shown before the totals are zeroed, so it displays
                        // the amounts just matched.
                        this.ShowManuInfoPage();
                        this.manuDailyRowNum = 0;
                        this.manuCheckRowNum = 0;
                        this.checkLend = this.checkDebit = this.dailyDebit = this.dailyLend = 0;
                        // Marks unsaved results, so a later refresh or close asks to save.
                        this.isModified = true;
                    });

            }
            else
            {
                // On unequal totals nothing is sent and the ticked rows keep their cFlag_Temp
                // flag; the dialog shows the four totals so the user can see which sides differ.
                this.manuCheckAcntList.Clear();
                this.ShowManuInfoPage();
            }
        }

        /// <summary>
        /// Passes the current four totals to the summary dialog by name and shows it modally.
        /// </summary>
        protected void ShowManuInfoPage()
        {
            ManuCheckInfoAction manuCheckInfoAction = new ManuCheckInfoAction();
            manuCheckInfoAction.PageParams["dailyLend"] = this.dailyLend;
            manuCheckInfoAction.PageParams["dailyDebit"] = this.dailyDebit;
            manuCheckInfoAction.PageParams["checkDebit"] = this.checkDebit;
            manuCheckInfoAction.PageParams["checkLend"] = this.checkLend;
            manuCheckInfoAction.Form.ShowModal();
        }
        #endregion

        #region 自动对账
        /// <summary>
        /// Auto match: pairs each unflagged ledger row with the first unflagged statement row that
        /// AutoCheckByCondition accepts. Both rows are flagged cFlag_Auto and the accumulated list
        /// is sent to AutoCheck.
        /// </summary>
        internal void BtnAutoCheckClick(object sender, EventArgs e)
        {
            UIUtils.CheckError((DateTime.Parse(this.Form.checkdate.Text) > DateTime.Parse("2099-12-31") || DateTime.Parse(this.Form.checkdate.Text) < DateTime.Parse("2000-01-01")), "对账日期必须在'2000-01-01'到'2099-12-31'之间。");
            // 数据源中无数据，则退出
            if (this.Form.DailyGrid.DataSource.Count == 0 || this.Form.CheckGrid.DataSource.Count == 0) return;

            // 当自动对账条件满足时，将数据行加入集合
            IList dailyLst = new HashObjectList();
            IList checkLst = new HashObjectList();
            // This first pass gathers only rows with a null or empty flag for the timestamp
            // checks; flagged rows are not checked.
            for (int i = 0; i < this.Form.DailyGrid.RecordCount; i++)
            {
                IHashObject row = this.Form.DailyGrid.FindRowData(i);
                if (string.IsNullOrEmpty(row.GetValue<string>("isautocheck")))
                    dailyLst.Add(row);
            }
            UIUtils.CheckError(!this.Service.CheckBankDailyTimeStamp(dailyLst), "银行流水账数据已被更改，请刷新后继续操作。");
            for (int i = 0; i < this.Form.CheckGrid.RecordCount; i++)
            {
                IHashObject row = this.Form.CheckGrid.FindRowData(i);
                if (string.IsNullOrEmpty(row.GetValue<string>("isautocheck")))
                    checkLst.Add(row);
            }
            UIUtils.CheckError(!this.Service.CheckBankCheckTimeStamp(checkLst), "银行对账单数据已被更改，请刷新后继续操作。");


            IHashObject dailyRow = new HashObject();
            IHashObject checkRow = new HashObject();
            bool isAuto = false;
            int manuCheckNum = 0;
            // Second pass: a flagged ledger row is counted (cFlag_Manu) or queued (cFlag_Auto) and
            // skipped. The inner loop does the same for flagged statement rows each time it meets
            // them.
            for (int i = 0; i < this.Form.DailyGrid.RecordCount; i++)
            {
                dailyRow = this.Form.DailyGrid.FindRowData(i);
                string autoCheck = dailyRow.GetValue<string>("isautocheck");
                if (!string.IsNullOrEmpty(autoCheck))
                {
                    if (autoCheck == this.cFlag_Manu)
                        manuCheckNum++;
                    else if (autoCheck == this.cFlag_Auto)
                        this.autoCheckAcntList.Add(dailyRow);
                    continue;
                }
                // Ledger rows are tagged with "Type" 1 and statement rows with 2, the same tags
                // the double-click handlers set.
                dailyRow["Type"] = 1;
                for (int j = 0; j < this.Form.CheckGrid.RecordCount; j++)
                {
                    checkRow = this.Form.CheckGrid.FindRowData(j);
                    autoCheck = checkRow.GetValue<string>("isautocheck");
                    if (!string.IsNullOrEmpty(autoCheck))
                    {
                        if (autoCheck == this.cFlag_Manu)
                            manuCheckNum++;
                        else if (autoCheck == this.cFlag_Auto)
                            this.autoCheckAcntList.Add(checkRow);
                        continue;
                    }
                    checkRow["Type"] = 2;
                    if (checkRow.GetValue<int>("selecetd") == 1) break;
                    isAuto = this.AutoCheckByCondition(dailyRow, checkRow);
                    if (isAuto)
                    {
                        dailyRow["checkdate"] = this.Form.checkdate.Text;
                        checkRow["checkdate"] = this.Form.checkdate.Text;
                        this.autoCheckAcntList.Add(dailyRow);
                        this.autoCheckAcntList.Add(checkRow);
                        dailyRow["isautocheck"] = this.cFlag_Auto;
                        this.Form.DailyGrid.ModifyRowData(i, dailyRow);
                        checkRow["isautocheck"] = this.cFlag_Auto;
                        checkRow["selected"] = 1;
                        this.Form.CheckGrid.ModifyRowData(j, checkRow);

                        // Once a statement row is matched its flag is set, so later ledger rows
                        // skip it; the break gives each ledger row at most one partner, the first
                        // in grid order.
                        break;
                    }
                }
            }
            // Returns without a service call when nothing was matched or already flagged auto and
            // no manual row was seen; manuCheckNum is only tested against zero.
            if (manuCheckNum == 0 && this.autoCheckAcntList.Count == 0) return;
            // autoCheckAcntList is a field and is cleared only in this success callback;
            // isModified is set after the user closes the success message.
            this.Service.AutoCheck(this.autoCheckAcntList, () =>
            {
                this.autoCheckAcntList.Clear();
                MessageBox.Show("自动对账成功。", () =>
                {
                    this.isModified = true;
                });
            });

        }

        /// <summary>
        /// Decides whether one ledger row and one statement row match. Amounts match when they are
        /// crosswise equal (ledger debit 200 with statement lend 200) or when each side sums to
        /// zero (ledger debit 200 with statement debit -200, both lends 0).
        /// </summary>
        protected bool AutoCheckByCondition(IHashObject dailyRow, IHashObject checkRow)
        {
            bool isAuto = false;
            IHashObject autoCheckCond = this.Form.autoCheckCond.Value as IHashObject;
            double dailyLend = dailyRow.GetValue<double>("lendtotal");
            double dailyDebit = dailyRow.GetValue<double>("debittotal");
            double checkLend = checkRow.GetValue<double>("lendtotal");
            double checkDebit = checkRow.GetValue<double>("debittotal");
            isAuto = ((dailyDebit == checkLend && dailyLend == checkDebit) || (dailyDebit + checkDebit == 0 && dailyLend + checkLend == 0));

            // When its flag in the condition is true, each settlement option also requires the two
            // rows' string values to be equal; when the flag is false it does not restrict the
            // match.
            bool settlementdate = autoCheckCond.GetValue<bool>("settlementdate") ? dailyRow.GetValue<string>("settlementdate") == checkRow.GetValue<string>("settlementdate") : true;
            bool settlementtype = autoCheckCond.GetValue<bool>("settlementtype") ? dailyRow.GetValue<string>("settlementtype") == checkRow.GetValue<string>("settlementtype") : true;
            bool settlementno = autoCheckCond.GetValue<bool>("settlementno") ? dailyRow.GetValue<string>("settlementno") == checkRow.GetValue<string>("settlementno") : true;

            return (isAuto && settlementdate && settlementtype && settlementno);
        }
        #endregion

        #region 取消对账
        /// <summary>
        /// Opens the cancel dialog with the form's returned records plus the current date text and
        /// isIniDate. On confirmation it takes back the records and isIniDate, clears the totals
        /// and isModified, and refreshes.
        /// </summary>
        internal void BtnCancelCheckClick(object sender, EventArgs e)
        {
            CancelCheckAction cancelCheckAction = new CancelCheckAction();
            cancelCheckAction.PageParams = this.Form.retRecords.Value as IHashObject;
            cancelCheckAction.PageParams["iniDate"] = this.Form.checkdate.Text;
            cancelCheckAction.PageParams["isIniDate"] = this.isIniDate;
            cancelCheckAction.Form.ShowModal();
            cancelCheckAction.Form.Ok += (sender1, e1) =>
            {
                this.Form.retRecords.Value = cancelCheckAction.Form.retRecords.Value as IHashObject;
                this.checkLend = this.checkDebit = this.dailyDebit = this.dailyLend = 0;
                this.isModified = false;
                this.isIniDate = cancelCheckAction.Form.PageParams.GetValue<bool>("isIniDate");

                // isModified was cleared just above, so DoRefresh reloads the grids without
                // prompting to save.
                this.DoRefresh();
            };
        }
        #endregion

        #region 保存
        /// <summary>
        /// Saves pending results with the form's date; does nothing when nothing changed since the
        /// last save.
        /// </summary>
        internal void BtnSaveClick(object sender, EventArgs e)
        {
            UIUtils.CheckError((DateTime.Parse(this.Form.checkdate.Text) > DateTime.Parse("2099-12-31") || DateTime.Parse(this.Form.checkdate.Text) < DateTime.Parse("2000-01-01")), "对账日期必须在'2000-01-01'到'2099-12-31'之间。");
            if (!this.isModified) return;
            HashObject param = new HashObject();
            param["Type"] = 3;
            param["checkdate"] = this.Form.checkdate.Text;
            this.Service.SaveCheck(param, true, () =>
            {
                MessageBox.Show("对账结果保存成功。", () =>
                {
                    this.isModified = false;
                    // isModified is false again here, so this DoRefresh goes straight to
                    // RefreshGrid.
                    this.DoRefresh(true);
                });
            });
        }
        #endregion

        /// <summary>
        /// Reloads after the "include checked" box changes, offering to save first. If the user
        /// cancels the prompt (index 2), the box is toggled back to match the grids, which were not
        /// reloaded.
        /// </summary>
        internal void OnIncludeCheckChange(object sender, EventArgs e)
        {
            this.DoRefresh(true, (nSelectIndex) =>
            {
                if (nSelectIndex == 2)
                    //是否已对账
                    this.Form.includechecked.IsChecked = !this.Form.includechecked.IsChecked;
            });
        }

        /// <summary>
        /// Account changes refresh with hasSaveHint false, so pending results are saved with the
        /// current date without asking.
        /// </summary>
        internal void OnATypeIdChange(object sender, EventArgs e)
        {
            this.DoRefresh(false);
        }

        /// <summary>
        /// With pending changes and hasSaveHint it asks yes/no/cancel; without hasSaveHint it saves
        /// silently; otherwise it only reloads. The grids reload inside the save callbacks, so they
        /// show data after the save.
        /// </summary>
        protected void DoRefresh(bool hasSaveHint = true, Action<int> OnSelectIndexAction = null)
        {
            if (hasSaveHint && this.isModified)
            {
                MessageBox.Ask("保存此次对账结果吗？", new string[] { "  是  ", "  否  ", " 取消 " }, result =>
                {
                    IHashObject param = new HashObject();
                    switch (result)
                    {
                        // Yes: saves with the form's date, then reloads and clears isModified.
                        case 0:
                            param["Type"] = 3;
                            param["checkdate"] = this.Form.checkdate.Text;
                            this.Service.SaveCheck(param, true, () =>
                            {
                                this.RefreshGrid();
                                this.isModified = false;
                            });
                            break;
                        // No: calls SaveCheck with an empty date and false; the grids still reload
                        // and isModified is cleared.
                        case 1:
                            param["Type"] = 3;
                            param["checkdate"] = "";
                            this.Service.SaveCheck(param, false, () =>
                            {
                                this.RefreshGrid();
                                this.isModified = false;
                            });
                            break;
                        // Cancel, or any other index, leaves state and grids untouched.
                        default:
                            break;
                    }

                    // The callback receives the chosen index for every answer, including cancel.
                    if (OnSelectIndexAction != null)
                        OnSelectIndexAction(result);
                });
            }
            else if (this.isModified)
            {
                IHashObject param = new HashObject();
                param["Type"] = 3;
                param["checkdate"] = this.Form.checkdate.Text;
                this.Service.SaveCheck(param, true, () =>
                {
                    this.RefreshGrid();
                    this.isModified = false;
                });
            }
            else
                this.RefreshGrid();
        }
        /// <summary>
        /// Loads the ledger grid, then loads the statement grid inside the first callback, so it
        /// waits for the ledger result. Both use the same query: the selected account, and IsCheck
        /// as 1 only when the box is checked.
        /// </summary>
        protected void RefreshGrid()
        {
            string atypeid = this.Form.atypeid.Value.ToString();
            IHashObject queryParams = new HashObject();
            queryParams["atypeid"] = atypeid;
            queryParams["IsCheck"] = this.Form.includechecked.IsChecked == true ? 1 : 0;
            this.checkLend = this.checkDebit = this.dailyDebit = this.dailyLend = 0;
            queryParams["Type"] = 1;
            this.Service.GetDailyDataSource(queryParams, result =>
                {
                    this.Form.DailyGrid.DataSource = result;
                    this.Service.GetCheckDataSource(queryParams, result1 =>
                    {
                        this.Form.CheckGrid.DataSource = result1;
                    });
                });            
        }

        #region DataGrid相关事件

        #region DoubleClick
        /// <summary>
        /// Double click toggles a ledger row between an empty flag and cFlag_Temp, clearing its
        /// checkdate. Rows flagged manual or auto are left unchanged, so matched rows cannot be
        /// ticked.
        /// </summary>
        internal void DoDailyRowDblClick(object sender, EventArgs e)
        {
            IHashObject row = this.Form.DailyGrid.SelectedRowData;
            row["Type"] = 1;
            if (row.GetValue<string>("isautocheck") == "")
            {
                row["isautocheck"] = this.cFlag_Temp;
                row["checkdate"] = "";
                this.Form.DailyGrid.ModifySelectedRowData(row);
            }
            else if (row.GetValue<string>("isautocheck") == this.cFlag_Temp)
            {
                row["isautocheck"] = "";
                row["checkdate"] = "";
                this.Form.DailyGrid.ModifySelectedRowData(row);
            }
        }

        /// <summary>
        /// Same toggle for statement rows, which are tagged with "Type" 2.
        /// </summary>
        internal void DoCheckRowDblClick(object sender, EventArgs e)
        {
            IHashObject row = this.Form.CheckGrid.SelectedRowData;
            row["Type"] = 2;
            if (row.GetValue<string>("isautocheck") == "")
            {
                row["isautocheck"] = this.cFlag_Temp;
                row["checkdate"] = "";
                this.Form.CheckGrid.ModifySelectedRowData(row);
            }
            else if (row.GetValue<string>("isautocheck") == this.cFlag_Temp)
            {
                row["isautocheck"] = "";
                row["checkdate"] = "";
                this.Form.CheckGrid.ModifySelectedRowData(row);
            }
        }
        #endregion
        /// <summary>
        /// Rows with an empty flag get a white background; every flagged row, ticked or matched,
        /// gets a tinted one.
        /// </summary>
        internal void OnRowRender(object sender, DataGridRowRenderingEventArgs e)
        {
            IHashObject row = e.RowData as IHashObject;
            if (row == null) return;
            if (row.GetValue<string>("isautocheck") == "")
                e.BackColor = "#FFFFFF";
            else
                e.BackColor = "#FFFDD9";
        }
        #endregion

        /// <summary>
        /// Accepts the date text only when it is exactly 10 characters after trimming, the length
        /// of a yyyy-MM-dd string; otherwise the last accepted value is put back. isIniDate is set
        /// either way and is later passed to the cancel dialog.
        /// </summary>
        internal void OnCheckDateChange(object sender, EventArgs e)
        {
            if (!(this.Form.checkdate.Text.Trim().Length == 10)) this.Form.checkdate.Text = this.checkDate;
            else this.checkDate = this.Form.checkdate.Text;
            this.isIniDate = true;
        }

        #region 清空当前行标识
        private void CancelDailyCheck()
        {
        }

        private void CancelCheckCheck()
        {
        }
        #endregion
        /// <summary>
        /// Every close request is cancelled here and routed through DoClosePager, which calls
        /// Form.Close(true) itself once any save is done; choosing cancel in the prompt keeps the
        /// page open.
        /// </summary>
        internal void DoClose(object sender, CancelEventArgs e)
        {
            this.DoClosePager();
            e.Cancel = true;
        }

        internal void BtnCloseClick(object sender, EventArgs e)
        {
            this.DoClosePager();
        }
        /// <summary>
        /// Same yes/no/cancel save prompt as DoRefresh, but each save callback closes the form
        /// instead of reloading.
        /// </summary>
        private void DoClosePager()
        {
            if (this.isModified)
            {
                
                MessageBox.Ask("保存此次对账结果吗？", new string[] { " 是 ", " 否 ", "取消" }, result =>
                {
                    IHashObject param = new HashObject();
                    switch (result)
                    {
                        case 0:
                            param["Type"] = 3;
                            param["checkdate"] = this.Form.checkdate.Text;
                            this.Service.SaveCheck(param, true, () =>
                            {
                                this.Form.Close(true);
                            });
                            break;
                        case 1:
                            param["Type"] = 3;
                            param["checkdate"] = "";
                            this.Service.SaveCheck(param, false, () =>
                            {
                                this.Form.Close(true);
                            });
                            break;
                        case 2:
                            break;
                    }
                });
            }
            else
            {
                this.Form.Close(true);
            }
            

        }
        #region help
        /// <summary>
        /// Opens the help topic for this page.
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("出纳管理/银行对账/银行对账", false);
        }
        #endregion
        #region"打印预览"
        /// <summary>
        /// Fills the report's master data, then its detail data with the loader that matches the
        /// report engine in use, and finally runs the report.
        /// </summary>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            ClientCommonLibrary.Common.PrintCommon.LoadPrintMasterData(ref e);
            if(e.Sender.IsUsingCarpaReport)
            {
                ClientCommonLibrary.Common.PrintCommon.LoadCarpaPrintDetailData(ref e);
            }
            else
            ClientCommonLibrary.Common.PrintCommon.LoadOldPrintDetailData(ref e);
            e.DoReport();
        }

        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {
        }
        #endregion
        /// <summary>
        /// Before the account selector opens, pending results are saved with the form's date; no
        /// callback is given, so isModified stays set.
        /// </summary>
        internal void DoATypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            if ( this.isModified)
            {
                IHashObject param = new HashObject();
                param["Type"] = 3;
                param["checkdate"] = this.Form.checkdate.Text;
                this.Service.SaveCheck(param, true);
            }
        }
        #endregion
    }
}
