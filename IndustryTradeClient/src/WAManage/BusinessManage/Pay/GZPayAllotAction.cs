/*
 * Runs a payroll cost allocation page. For one period it loads credit rows from the server, plus
 * debit rows in one of two forms: a hand-filled grid, or a server-computed grid shown per employee
 * or per account. It then checks that the period, the saved pay total and both sides' sums agree,
 * and sends everything to the server to save. The period, its date range, the saved pay total, the
 * allotment mode and the view type are shared by the handlers. They are set in Initialize and
 * refreshed after a query. CheckData must pass before SaveData runs, and SaveData picks its debit
 * source by which debit grid is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using IndustryTradeServer.WAManage.BusinessManage.Pay.Proxy;
using Carpa.Net;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonClient.Common;
using CommonClient.CommonBox;

namespace IndustryTradeClient.WAManage.BusinessManage.Pay
{
    public class GZPayAllotAction : PageAction<GZPayAllotForm, GZPayAllotServiceProxy>
    {
        /// <summary>
        /// View selector for the computed debit grids: "E" shows the per-employee grid and "A" the
        /// per-account grid. DoSubjectClick toggles it, and it has no effect in hand mode.
        /// </summary>
        private string cShowType = "E";
        /// <summary>
        /// Backing field for QueryPeriod; its setter turns a 0 into the current accounting period.
        /// </summary>
        private int _queryPeriod = 0;
        private string szGZATypeID;
        private string szBeginDate;
        private string szEndDate;
        /// <summary>
        /// Pay total saved for the period. CheckData compares it with Service.GetSFTotal and fails
        /// when they differ by 0.001 or more.
        /// </summary>
        private double saveTotal;
        /// <summary>
        /// True when Service.GetAllotType returns "0". It is cached when the grids load, and
        /// CheckData reads the mode again so a change made since loading stops the save.
        /// </summary>
        private bool isHandAllot;

        /// <summary>
        /// Relabels the atypeid column in both computed grids, then reads the period, accounting
        /// type and date range from ServerContext. QueryPeriod and saveTotal must be set before
        /// InitGridDebitAndLoadData, because that method loads data by QueryPeriod.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Form.gridDebitWithEtype.ClearReplaceBaseInfoCaption();
            Form.gridDebitWithEtype.AddReplaceBaseInfoCaption("atypeid", "科目", "分配科目");
            Form.gridDebitWithAtype.ClearReplaceBaseInfoCaption();
            Form.gridDebitWithAtype.AddReplaceBaseInfoCaption("atypeid", "科目", "分配科目");
            // A Period of 0 goes through the QueryPeriod setter and becomes the current accounting
            // period.
            QueryPeriod = AppUtils.ToInt32(ServerContext["Period"]);
            szGZATypeID = ServerContext["GZAtypeID"].ToString();
            szBeginDate = ServerContext["szBeginDate"].ToString();
            szEndDate = ServerContext["szEndDate"].ToString();
            saveTotal = Service.GetSavePayTotal(QueryPeriod);
            InitGridDebitAndLoadData();
            Form.txtEType.Focus();
        }

        /// <summary>
        /// Picks the visible debit grid from the allotment mode and fills it. In hand mode the grid
        /// starts empty for the user to fill; otherwise the server supplies rows for the current
        /// view type and period.
        /// </summary>
        private void InitGridDebitAndLoadData()
        {
            isHandAllot = Service.GetAllotType().Equals("0");
            // Vouchers can only be made for the current accounting period or later. An earlier
            // period disables the button.
            Form.btnVoucher.IsEnabled = QueryPeriod >= Service.GetCWPeriod();
            // Switching views only makes sense for the computed grids, so the button is hidden in
            // hand mode.
            Form.btnSubject.IsVisible = !isHandAllot;
            if (isHandAllot)
            {
                Form.gridDebitHand.IsVisible = true;
                Form.gridDebitWithEtype.IsVisible = false;
                Form.gridDebitWithAtype.IsVisible = false;
                // Hand mode makes the total column editable. Values are limited to the range
                // -10000000000 to 10000000000.
                NumberColumn total = Form.gridDebitHand.FindColumn("total") as NumberColumn;
                total.IsReadOnly = false;
                total.MinValue = new Decimal(-10000000000);
                total.MaxValue = new Decimal(10000000000);
                Form.gridDebitHand.DataSource = null;
            }
            else
            {
                Form.gridDebitHand.IsVisible = false;
                // Exactly one computed grid is visible, matching cShowType.
                Form.gridDebitWithEtype.IsVisible = cShowType.Equals("E");
                Form.gridDebitWithAtype.IsVisible = cShowType.Equals("A");
                if (cShowType.Equals("E"))
                {
                    Form.gridDebitWithEtype.DataSource = Service.LoadDebitData(cShowType, QueryPeriod);
                }
                else
                {
                    Form.gridDebitWithAtype.DataSource = Service.LoadDebitData(cShowType, QueryPeriod);
                }
            }
        }

        public GZPayAllotAction(GZPayAllotForm form)
            : base(form)
        {
        }

        public GZPayAllotAction()
        {
        }

        protected override GZPayAllotForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<GZPayAllotForm>("WAManage/BusinessManage/Pay/GZPayAllot.gaml");
        }

        /// <summary>
        /// Builds a period condition from the stored SelectIndex and shows the query dialog. When
        /// the dialog's Ok fires, credit rows for the chosen index are fetched. The callback then
        /// stores the new index, period, date range and saved total, and reloads the debit grid.
        /// The stored SelectIndex is reused later by DoSubjectClick.
        /// </summary>
        internal void DoQueryClick(object sender, EventArgs e)
        {

            TBasicParams tBasicParams = new TBasicParams();
            tBasicParams.SelectIndex = PageParams.GetValue<int>("SelectIndex");
            ReportQueryCondition reportQueryCondition = new ReportQueryCondition(tBasicParams);
            Condition queryCondition = reportQueryCondition.PeriodQueryCondition();
            BaseQueryFormAction queryform = new BaseQueryFormAction(queryCondition);
            queryform.Form.ShowModal();
            queryform.Form.Ok += delegate
            {
                Service.GetLendData(queryform.PageParams.GetValue<int>("SelectIndex"), szGZATypeID, delegate(IList list)
                {
                    PageParams["SelectIndex"] = queryform.PageParams.GetValue<int>("SelectIndex");
                    QueryPeriod = queryform.PageParams.GetValue<int>("SelectIndex");
                    // Same rule as in InitGridDebitAndLoadData: a period before the current
                    // accounting period cannot produce a voucher.
                    if (QueryPeriod < Service.GetCWPeriod())
                        Form.btnVoucher.IsEnabled = false;
                    else
                        Form.btnVoucher.IsEnabled = true;
                    Form.txtPeriod.Text = ClientCommonLibrary.Common.CommonFunc.FormatSimplePeriod(QueryPeriod);
                    // The date range is refreshed here so that CheckData, DoAllotClick and
                    // SaveData all work on the newly chosen period.
                    szBeginDate = Service.GetPeriodStartDate(QueryPeriod);
                    szEndDate = Service.GetPeriodEndDate(QueryPeriod);
                    Form.gridLend.DataSource = list;
                    saveTotal = Service.GetSavePayTotal(QueryPeriod);
                    InitGridDebitAndLoadData();
                });
            };
        }

        /// <summary>
        /// Re-allotment is allowed only for the current accounting period. It is also refused when
        /// Service.GetSalaryDlyVoucherCount reports vouchers for the period's end date.
        /// </summary>
        internal void DoAllotClick(object sender, EventArgs e)
        {
            if (QueryPeriod != Service.GetCWPeriod())
            {
                MessageBox.Show("只能重新分配当前会计期间的工资费用。");
                return;
            }
            if(Service.GetSalaryDlyVoucherCount(szEndDate)>0)
            {
                MessageBox.Show("请先重新分配当前会计期间以后的所有工资数据。");
                return;
            }
            // After the user confirms, the voucher button is enabled again and the server is asked
            // to undo the allocation for the period and its date range. A message is shown once
            // that finishes.
            MessageBox.ConfirmOk("重新分配会删除财务系统的工资分配和支付的凭证，" + Environment.NewLine + "并且需要重新做工资支付。请确认后继续。", delegate
            {
                Form.btnVoucher.IsEnabled = true;
                Service.RePayAllot(QueryPeriod, szBeginDate, szEndDate, delegate
                {
                    MessageBox.Show("您现在可以重新分配本月工资。");
                });
            });
        }

        /// <summary>
        /// Ignored in hand mode. Otherwise it flips the view type, and the button caption then
        /// names the other view. Credit and debit data are reloaded for the stored SelectIndex.
        /// </summary>
        internal void DoSubjectClick(object sender, EventArgs e)
        {
            if (isHandAllot)
                return;
            if (cShowType == "E")
            {
                cShowType = "A";
                Form.btnSubject.Text = "按职员查看";
            }
            else
            {
                cShowType = "E";
                Form.btnSubject.Text = "按科目查看";
            }
            int index = PageParams.GetValue<int>("SelectIndex");
            Service.GetLendData(index, szGZATypeID, delegate(IList list)
            {
                Form.gridLend.DataSource = list;
                InitGridDebitAndLoadData();
            });
        }

        internal void DoVoucherClick(object sender, EventArgs e)
        {
            // The voucher button is enabled again whenever validation fails, so the user can retry
            // after correcting the data.
            if (!CheckData())
            {
                Form.btnVoucher.IsEnabled = true;
                return;
            }
            SaveData();
        }

        /// <summary>
        /// Copies PageParams and adds the handler id and name, the document date, the period, the
        /// debit rows and the credit rows. Debit rows come from the visible grid: the hand grid and
        /// the per-account grid are sent as they are, and the per-employee grid is grouped first. A
        /// positive voucher code from the server opens that voucher; any other code only shows a
        /// success message. The method returns true in every case.
        /// </summary>
        private bool SaveData()
        {
            IHashObject parameters = PageParams.Clone();
            parameters["ETypeId"] = Form.txtEType.Value;
            parameters["efullname"] = Form.txtEType.Text;
            parameters["Date"] = Form.txtDate.Value;
            parameters["Month"] = QueryPeriod;
            parameters["Debit"] = Form.gridDebitHand.IsVisible ? Form.gridDebitHand.SaveData() : (Form.gridDebitWithEtype.IsVisible ? GetDebitEtypeGroupData() : Form.gridDebitWithAtype.SaveData());
            parameters["Lend"] = Form.gridLend.SaveData();
            Form.btnVoucher.IsEnabled = true;
            Service.SaveData(parameters, delegate(int vchcode)
            {
                if (vchcode > 0)
                    ClientCommonLibrary.Common.CommonFunc.LoadVoucher(vchcode, false, false, true, null);
                else
                    MessageBox.Show("工资已分配成功。");
            });
            return true;
        }

        /// <summary>借方按员工、科目、分配科目进行汇总
        /// </summary>
        private IHashObjectList GetDebitEtypeGroupData()
        {
            // Rows are merged when they match on all five of atypeid, btypeid, etype, projectid
            // and mtypeid. Their debitqty, lendqty and total are summed. For example, two rows
            // with the same keys and totals 100 and 50 become one row with total 150.
            IList debitData = Form.gridDebitWithEtype.SaveData();
            IHashObjectList debitDataGroup = new HashObjectList();
            bool saveFlag = false;
            foreach (HashObject data in debitData)
            {
                saveFlag = false;
                // Linear search of the rows grouped so far. The first match absorbs the row and
                // stops the search.
                for (int i = 0; i <= debitDataGroup.Count - 1; i++)
                {
                    if (data.GetValue<string>("atypeid").Equals(debitDataGroup[i].GetValue<string>("atypeid"))
                        && data.GetValue<string>("btypeid").Equals(debitDataGroup[i].GetValue<string>("btypeid"))
                        && data.GetValue<string>("etype").Equals(debitDataGroup[i].GetValue<string>("etype"))
                        && data.GetValue<string>("projectid").Equals(debitDataGroup[i].GetValue<string>("projectid"))
                        && data.GetValue<string>("mtypeid").Equals(debitDataGroup[i].GetValue<string>("mtypeid")))
                    {
                        saveFlag = true;
                        debitDataGroup[i]["debitqty"] = debitDataGroup[i].GetValue<double>("debitqty") + data.GetValue<double>("debitqty");
                        debitDataGroup[i]["lendqty"] = debitDataGroup[i].GetValue<double>("lendqty") + data.GetValue<double>("lendqty");
                        debitDataGroup[i]["total"] = debitDataGroup[i].GetValue<double>("total") + data.GetValue<double>("total");
                        break;
                    }
                }
                if (!saveFlag)
                {
                    // No group matched, so a clone of this row starts a new group.
                    debitDataGroup.Add(data.Clone());
                }
            }
            return debitDataGroup;
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// Runs the save checks in a fixed order, and the first one that fails shows a message and
        /// returns false. The order is: pay data saved, unchanged mode, accounts set per employee,
        /// not yet allotted, current period, earlier periods done, date in range, totals matching,
        /// valid handler, nonzero credit, debit and credit balanced.
        /// </summary>
        private bool CheckData()
        {
            bool oldBillate = false;
            oldBillate = Service.IsSavePayTotal(QueryPeriod); 
            if (!oldBillate)
            {
                MessageBox.Show("请先在[工资发放明细表]模块录入保存本期间工资数据。");
                return false;
            }
            // Checks that the allotment mode has not changed since the grids were loaded. If it
            // has, the user must query again before saving.
            UIUtils.CheckError(isHandAllot != Service.GetAllotType().Equals("0"), "分配方式已经改变，请重新查询数据。");
            if (!isHandAllot)
            {
                // In employee-based allotment, any row that has an employee but no account blocks
                // the save.
                IList list = cShowType.Equals("E") ? Form.gridDebitWithEtype.DataSource : Form.gridDebitWithAtype.DataSource;
                foreach (IHashObject row in list)
                {
                    string etypeid = row.GetValue<string>("etypeid");
                    string atypeid = row.GetValue<string>("atypeid");
                    if (!string.IsNullOrEmpty(etypeid) && string.IsNullOrEmpty(atypeid))
                    {
                        MessageBox.Show("在选择按员工分配方式下，请在费用分配设置中为每个员工设置对应会计科目。");
                        return false;
                    }
                }
            }
            // When the period is already allotted, the server returns output parameters. A
            // negative app code shows the server's message; otherwise the user is told the period
            // is already allotted, and the existing voucher opens once that message closes.
            if (Service.CheckAllot(szBeginDate, szEndDate))
            {
                IHashObject hogz = Service.GetGZVoucher(szBeginDate, szEndDate);
                int nVchCode = hogz.GetValue<int>("@prm_Vchcode");
                int nVouchTotal = hogz.GetValue<int>("@prm_AppCode");
                string sVouchID = hogz.GetValue<string>("@prm_ErrorMsg");
                if (nVouchTotal < 0)
                {
                    MessageBox.Show(sVouchID);
                    return false;
                }
                else
                {
                    MessageBox.Show("本月工资已经分配，只能查看费用分配凭证。", delegate
                    {
                        ClientCommonLibrary.Common.CommonFunc.LoadVoucher(nVchCode, false, false, true, null);
                    });
                    return false;
                }
            }
            if (QueryPeriod != Service.GetCWPeriod())
            {
                MessageBox.Show("请分配当前会计期间的工资费用。");
                return false;
            }
            // Two counts are taken from the start of the opening period up to this period's start
            // date. If they differ, earlier periods are not fully allotted.
            string szOpenPeriodStart = Service.GetPeriodStartDate(Convert.ToInt32(ServerContext["OpenPeriod"]));
            int nOpen = Service.GetSalaryDly100(szOpenPeriodStart, szBeginDate);
            int nSub = Service.GetSalaryDly400(szOpenPeriodStart, szBeginDate);
            if (nOpen != nSub)
            {
                MessageBox.Show("请先分配当前会计期间以前的所有工资数据。");
                return false;
            }
            DateTime dtEndDate = Form.txtDate.Date.Value;
            // The document date must fall within the period, with both ends included. A date one
            // day after szEndDate fails.
            if (dtEndDate.CompareTo(DateTime.Parse(szBeginDate)) < 0 || dtEndDate.CompareTo(DateTime.Parse(szEndDate)) > 0)
            {
                MessageBox.Show("制单日期只能在当前期间内。");
                Form.txtDate.Focus();
                return false;
            }
            double total = Service.GetSFTotal(QueryPeriod);
            // The tolerance is 0.001, so a saved total of 5000.00 against 5000.0005 passes, but
            // against 5000.01 it fails.
            if (Math.Abs(total - saveTotal) >= 0.001)
            {
                MessageBox.Show(string.Format("合计值[{0}]与实际工资值[{1}]不符，您可能在录入工资后:" + Environment.NewLine + "1、修改了计件工资。" + Environment.NewLine + "2、修改了工资项目设置。" + Environment.NewLine + "3、修改了当前会计期间对应的个税税率或方案。" + Environment.NewLine + "请进入工资发放明细表重新保存。", saveTotal, total));
                return false;
            }
            // A handler is required and must still pass Service.CheckEmployee.
            string etypeid1 = Form.txtEType.Value.ToString();
            if (string.IsNullOrEmpty(etypeid1))
            {
                MessageBox.Show("请选择经办人。");
                Form.txtEType.Focus();
                return false;
            }
            else if (!Service.CheckEmployee(etypeid1))
            {
                MessageBox.Show(string.Format("经办人【{0}】已经被删除或者分类，不能保存。", Form.txtEType.Text));
                return false;
            }
            // In hand mode, rows with no account, an empty total or a zero total are dropped, and
            // the cleaned list is put back into the grid.
            if (isHandAllot)
            {
                IList deitDatas = Form.gridDebitHand.SaveData();
                for (int i = 0; i < deitDatas.Count; i++)
                {
                    IHashObject row = deitDatas[i] as IHashObject;
                    if (string.IsNullOrEmpty(row.GetValue<string>("atypeid")) || string.IsNullOrEmpty(row.GetValue<string>("total")) || row.GetValue<double>("total") == 0)
                    {
                        deitDatas.RemoveAt(i);
                        // Stepping i back keeps the loop on the row that moved into the removed
                        // slot. For rows [A, blank, B], blank is removed at i=1, i goes back to 0,
                        // and the next pass checks B at index 1.
                        i--;
                    }
                    Form.gridDebitHand.DataSource = deitDatas;
                }
                Form.gridDebitHand.SelectedRowIndex = 0;
            }
            bool blend = false;
            // At least one credit row with an account must have an absolute total of 0.00001 or
            // more, or there is nothing to allocate.
            foreach (IHashObject obj in Form.gridLend.SaveData())
            {
                if (obj == null || string.IsNullOrEmpty(obj.GetValue<string>("atypeid", "")))
                    continue;
                if (Math.Abs(obj.GetValue<double>("total", 0)) >= 0.00001)
                {
                    blend = true;
                    break;
                }
            }
            if (!blend)
            {
                MessageBox.Show("没有需要分配的金额。");
                return false;
            }
            // The credit sum is taken from the total column's summary value. The debit sum adds
            // the totals of rows that have an account in whichever debit grid is visible.
            double lendDecimal = Func.StringToTotal(Form.gridLend.FindColumn("total").SummaryValue);
            double debitDecimal = 0;
            IList datas = Form.gridDebitHand.IsVisible ? Form.gridDebitHand.SaveData() : (Form.gridDebitWithEtype.IsVisible ? Form.gridDebitWithEtype.SaveData() : Form.gridDebitWithAtype.SaveData());
            for (int i = 0; i < datas.Count; i++)
            {
                IHashObject row = datas[i] as IHashObject;
                if (row == null)
                    continue;
                if (string.IsNullOrEmpty(row.GetValue<string>("atypeid", "")))
                    continue;
                debitDecimal += row.GetValue<double>("total");
            }
            // Sums above 9999999999 are rejected. Otherwise both sides must agree within 0.001,
            // and the message shown depends on the allotment mode.
            if (lendDecimal > 9999999999)
            {
                MessageBox.Show("工资总额超过凭证所允许的最大金额，不能分配。。");
                return false;
            }
            else if (Math.Abs(lendDecimal - debitDecimal) >= 0.001)
            {
                if (isHandAllot)
                    MessageBox.Show("借贷方金额不等，请修改。");
                else
                    MessageBox.Show("借贷方金额不等，请在费用分配设置中为每个员工设置对应会计科目。");
                return false;
            }
            return true;
        }

        internal void DoTotalChanged(object sender, ColumnChangeEventArgs e)
        {
            // Only in hand mode is the edited row written back into the hand grid.
            if (isHandAllot)
            {
                Form.gridDebitHand.ModifyRowData(e.RowIndex, e.RowData, true);
            }
        }

        internal void SelectorClick(object sender, SelectorButtonClickEventArgs e)
        {
        }

        /// <summary>
        /// Runs after an account is picked in the hand grid. The row index and row object are
        /// captured first, so later updates go to that row. If Service.IsCheckSubject says the
        /// account needs auxiliary items, an input dialog opens on the debit side ('d'). Otherwise
        /// the auxiliary fields are cleared and the total is kept.
        /// </summary>
        internal void atypeCol_SelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            if (Form.gridDebitHand.SelectedRowData == null)
                return;
            int index = Form.gridDebitHand.SelectedRowIndex;
            string atypeid = Form.gridDebitHand.SelectedRowData.GetValue<string>("atypeid");
            var obj = Form.gridDebitHand.SelectedRowData;
            if (Service.IsCheckSubject(atypeid))
            {
                var asstAcnt = new AssistantRecord() { Director = 'd' };
                InputAssistantItems.InputAsstAcnt(Form, atypeid, 
                    true, true, asstAcnt, AssistantItem.None, 0, delegate(int row)
                    {
                        // The confirmed values are read back from PageParams under "asstAcnt" and
                        // copied into the row.
                        asstAcnt = PageParams.GetValue<AssistantRecord>("asstAcnt");
                        obj["btypeid"] = asstAcnt.BTypeID;
                        obj["etype"] = asstAcnt.ETypeID;
                        obj["projectid"] = asstAcnt.DTypeID;
                        obj["mtypeid"] = asstAcnt.MTypeID;
                        obj["bname"] = asstAcnt.BFullName;
                        obj["ename"] = asstAcnt.EFullName;
                        obj["dname"] = asstAcnt.DFullName;
                        obj["mname"] = asstAcnt.MFullName;
                        // The dialog's total replaces the row total only when its absolute value
                        // is 0.01 or more. For example, 0.004 keeps the existing row total.
                        obj["total"] = Math.Abs(Func.ToTotal(asstAcnt.Total)) >= 0.01 ? asstAcnt.Total.ToString() : Form.gridDebitHand.SelectedRowData.GetValue<string>("total");
                        obj["qty"] = Func.ToQty(asstAcnt.Qty);
                        double qty = Func.ToQty(asstAcnt.Qty);
                        // The quantity goes to debitqty when the direction is 'd'; for any other
                        // direction it goes to lendqty.
                        if (asstAcnt.Director == 'd')
                        {
                            obj["debitqty"] = qty;
                            obj["lendqty"] = 0;
                        }
                        else
                        {
                            obj["debitqty"] = 0;
                            obj["lendqty"] = qty;
                        }
                        Form.gridDebitHand.ModifyRowData(index, obj, true);
                    }, 0, delegate
                    {
                        // The second callback clears all auxiliary ids, names and quantities but
                        // keeps the row's total.
                        obj["btypeid"] = "";
                        obj["etype"] = "";
                        obj["projectid"] = "";
                        obj["mtypeid"] = "";
                        obj["bname"] = "";
                        obj["ename"] = "";
                        obj["dname"] = "";
                        obj["mname"] = "";
                        obj["total"] = Form.gridDebitHand.SelectedRowData.GetValue<string>("total");
                        obj["debitqty"] = 0;
                        obj["lendqty"] = 0;
                        Form.gridDebitHand.ModifyRowData(index, obj, true);
                    }, null, true, false);
            }
            else
            {
                obj["btypeid"] = "";
                obj["etype"] = "";
                obj["projectid"] = "";
                obj["mtypeid"] = "";
                obj["bname"] = "";
                obj["ename"] = "";
                obj["dname"] = "";
                obj["mname"] = "";
                obj["total"] = Form.gridDebitHand.SelectedRowData.GetValue<string>("total");
                obj["debitqty"] = 0;
                obj["lendqty"] = 0;
                Form.gridDebitHand.ModifyRowData(index, obj, true);
            }
        }

        internal void atypeCol_Change(object sender, ColumnChangeEventArgs e)
        {
            IHashObject obj = Form.gridDebitHand.SelectedRowData;
            // When the account is cleared, the row's auxiliary fields, total and quantities are
            // all reset.
            if (string.IsNullOrEmpty(Form.gridDebitHand.SelectedRowData.GetValue<string>("atypeid")))
            {
                obj["btypeid"] = "";
                obj["etype"] = "";
                obj["projectid"] = "";
                obj["mtypeid"] = "";
                obj["bname"] = "";
                obj["ename"] = "";
                obj["dname"] = "";
                obj["mname"] = "";
                obj["total"] = "";
                obj["debitqty"] = 0;
                obj["lendqty"] = 0;
                Form.gridDebitHand.ModifyRowData(Form.gridDebitHand.SelectedRowIndex, obj, true);
            }
        }

        internal void Grid_CellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            if (e.Column.DataField.Equals("total"))
            {
                // Editing the total is refused until the row has an account, and it is also
                // refused when there is no row data.
                e.Cancel = e.RowData == null || string.IsNullOrEmpty((e.RowData as HashObject).GetValue<string>("atypeid"));
            }
        }

        /// <summary>
        /// 查询期间
        /// </summary>
        private int QueryPeriod
        {
            get
            {
                return _queryPeriod;
            }
            set
            {
                // Assigning 0 stores the current accounting period, so a 0 from ServerContext or
                // from the query dialog means the current period.
                _queryPeriod = value == 0 ? Service.GetCWPeriod() : value;
            }
        }

        internal void btnHelp_Click(object sender, EventArgs e)
        {
            // Opens the help topic with this path.
            AppUtils.ExecHelp("工资管理/工资发放/工资费用分配", false);
        }
    }
}
