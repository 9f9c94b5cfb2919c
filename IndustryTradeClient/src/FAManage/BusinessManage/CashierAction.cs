/*
 * Shows the cashier-signing list of accounting vouchers for a chosen period and lets the operator
 * sign or unsign them, one voucher at a time or as a batch. On start, CashierAction builds the
 * grid columns, reads the period and filter from page parameters, asks
 * CashierServiceProxy.GetCashier for the entry lines and flattens them into grid rows. Each
 * voucher's lines come in consecutively, and only its first line shows the date, number and
 * people. The signing handlers rely on that layout to find a voucher's row range. After each
 * service call the handlers either reload the grid or patch the affected rows in place.
 */
namespace IndustryTradeClient.FAManage.BusinessManage
{
    using Carpa.Collections;
    using Galbenia.Windows;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using ClientCommonLibrary.Common;
    using IndustryTradeClient.FAManage.Common;
    using IndustryTradeClient.FAManage.Report;
    using IndustryTradeServer.FAManage.BusinessManage.Proxy;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Page action for the cashier-signing form. The fields below hold the current query, which the
    /// query dialog, the summary dialog and the signing buttons change before DisplayGridData runs
    /// again.
    /// </summary>
    public class CashierAction : FAManageAction<CashierForm, CashierServiceProxy>
    {
        private const string OCASHIER = "#F5DEB3";
        private const string UNCASHIER = "#F1F7F8";
        private string currentYear;
        /// <summary>
        /// Period bounds passed to GetCashier. Their text must have at least seven characters,
        /// because the period label takes characters 0–3 and 5–6 of startDate.
        /// </summary>
        private string startDate;
        private string endDate;
        /// <summary>
        /// Opaque flag string sent unchanged to GetCashier. It starts as thirty '1' characters and
        /// is replaced only by the summary dialog's "is_SummFlat" value.
        /// </summary>
        private string summFlat;
        /// <summary>
        /// Query filter sent to the service as 1 or 0 by LoadCashierData.
        /// </summary>
        private bool isCashier;

        /// <summary>
        /// Runs the base setup first, then mirrors the server's "SortVoucherType" setting into the
        /// checkbox. The checkbox must be set before MainRun, because LoadCashierData reads it for
        /// the first query.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.currentYear = base.ServerContext["CurrentYear"].ToString();
            if (AppUtils.ToBoolean(base.ServerContext["SortVoucherType"]))
            {
                base.Form.chkVchNo.IsChecked = true;
            }
            else
            {
                base.Form.chkVchNo.IsChecked = false;
            }
            // MainRun needs the form and ServerContext values that base.Initialize has already
            // provided.
            this.MainRun();
        }

        /// <summary>
        /// Setup order matters: columns are created before any data is bound, and the period fields
        /// are filled from PageParams before DisplayGridData uses them.
        /// </summary>
        private void MainRun()
        {
            // Resets the flag string to its default on every start, so a summary choice from an
            // earlier session is not carried over.
            this.summFlat = "111111111111111111111111111111";
            this.InitGrid();
            this.startDate = base.PageParams.GetValue<string>("startDate");
            this.endDate = base.PageParams.GetValue<string>("endDate");
            this.isCashier = base.PageParams.GetValue<bool>("isCashier");
            // Builds the period label from the year (characters 0–3) and the month (characters
            // 5–6) of startDate. A string shorter than seven characters throws
            // ArgumentOutOfRangeException here.
            base.Form.lblQueryDate.Text = string.Format("期间:{0}.{1}", this.startDate.Substring(0, 4), this.startDate.Substring(5, 2));
            this.DisplayGridData();
        }

        /// <summary>
        /// Each DataField below must equal a key that DisplayGridData adds to its row HashObjects,
        /// or that column stays empty. The visible columns come first and the hidden ones last.
        /// </summary>
        private void InitGrid()
        {
            base.Form.MainGrid.Columns.Add(new TextColumn { Caption = "日期", ColumnName = "Date", DataField = "date" });
            base.Form.MainGrid.Columns.Add(new TextColumn { Caption = "凭证号数", ColumnName = "AccountNo", DataField = "accountno" });
            base.Form.MainGrid.Columns.Add(new TextColumn { Caption = "摘要", ColumnName = "Summary", DataField = "summary" });
            base.Form.MainGrid.Columns.Add(new TextColumn { Caption = "科目编号", ColumnName = "UserCode", DataField = "usercode" });
            base.Form.MainGrid.Columns.Add(new TextColumn { Caption = "科目全名", ColumnName = "APathName", DataField = "apathname" });
            // When CheckSysCon(0x58) is true, the layout has currency and rate columns plus two
            // grouped headers, each with an original-amount and a local-amount child. Otherwise
            // only two plain amount columns are added. DisplayGridData tests the same condition,
            // so the keys it fills always match the columns built here.
            if (GlobalStaticParams.CheckSysCon(0x58))
            {
                base.Form.MainGrid.Columns.Add(new TextColumn { Caption = "币种", ColumnName = "Currency", DataField = "currency" });
                base.Form.MainGrid.Columns.Add(new TextColumn { Caption = "汇率", ColumnName = "WRate", DataField = "wrate" });
                Column column = new Column {
                    Caption = "借方"
                };
                XWNumberColumn item = new XWNumberColumn {
                    Caption = "原币",
                    ReportField = "借方原币",
                    ColumnName = "DeOriginal",
                    TypeName = "accounttotal"
                };
                // Lowercasing makes "DeOriginal" bind to "deoriginal", the key DisplayGridData
                // writes. The same pattern gives "debittotal", "leoriginal" and "lendtotal" below.
                item.DataField = item.ColumnName.ToLower();
                item.DecimalDigits = 2;
                item.DisplayEmptyForZero = true;
                column.Children.Add(item);
                item = new XWNumberColumn {
                    Caption = "本币",
                    ReportField = "借方本币",
                    ColumnName = "debittotal",
                    TypeName = "accounttotal"
                };
                item.DataField = item.ColumnName.ToLower();
                item.DecimalDigits = 2;
                item.DisplayEmptyForZero = true;
                column.Children.Add(item);
                base.Form.MainGrid.Columns.Add(column);
                column = new Column {
                    Caption = "贷方"
                };
                item = new XWNumberColumn {
                    Caption = "原币",
                    ReportField = "贷方原币",
                    ColumnName = "LeOriginal",
                    TypeName = "accounttotal"
                };
                item.DataField = item.ColumnName.ToLower();
                item.DecimalDigits = 2;
                item.DisplayEmptyForZero = true;
                column.Children.Add(item);
                item = new XWNumberColumn {
                    Caption = "本币",
                    ReportField = "贷方本币",
                    ColumnName = "lendtotal",
                    TypeName = "accounttotal"
                };
                item.DataField = item.ColumnName.ToLower();
                item.DecimalDigits = 2;
                item.DisplayEmptyForZero = true;
                column.Children.Add(item);
                base.Form.MainGrid.Columns.Add(column);
            }
            else
            {
                // Single-currency layout: the debit and credit totals bind directly to
                // "debittotal" and "lendtotal", with TypeName "total" instead of "accounttotal".
                XWNumberColumn debitColumn = new XWNumberColumn {
                    Caption = "借方金额",
                    ColumnName = "debittotal",
                    DataField = "debittotal",
                    TypeName = "total"
                };
                XWNumberColumn lendColumn = new XWNumberColumn {
                    Caption = "贷方金额",
                    ColumnName = "lendtotal",
                    DataField = "lendtotal",
                    TypeName = "total"
                };
                base.Form.MainGrid.Columns.Add(debitColumn);
                base.Form.MainGrid.Columns.Add(lendColumn);
            }
            base.Form.MainGrid.Columns.Add(new TextColumn { Caption = "制单人", ColumnName = "Einame", DataField = "einame" });
            base.Form.MainGrid.Columns.Add(new TextColumn { Caption = "出纳签字人", ColumnName = "Ecname", DataField = "ecname" });
            base.Form.MainGrid.Columns.Add(new TextColumn { Caption = "凭证说明", ColumnName = "Comment", DataField = "comment" });
            base.Form.MainGrid.Columns.Add(new TextColumn { Caption = "凭证附件", ColumnName = "attach", DataField = "attach" });
            // The hidden columns from here to the end bind the row fields that DisplayGridData
            // copies without displaying them: auxiliary accounting flags and ids, custom items,
            // signer id, voucher code and month/day.
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CheckDep", DataField = "checkdep", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "Projectid", DataField = "projectid", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CheckEtype", DataField = "checketype", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "Etypeid", DataField = "etypeid", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CheckClient", DataField = "checkclient", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CheckBtype", DataField = "checkbtype", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "Btypeid", DataField = "btypeid", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CheckMtype", DataField = "checkmtype", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "MtypeID", DataField = "mtypeid", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "JtypeID", DataField = "jtypeid", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "JDate", DataField = "jdate", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "JBillNo", DataField = "jbillno", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItemSelect", DataField = "customitemselect", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItem1", DataField = "customitem1", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItem2", DataField = "customitem2", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItem3", DataField = "customitem3", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItem4", DataField = "customitem4", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItem5", DataField = "customitem5", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItem6", DataField = "customitem6", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItem7", DataField = "customitem7", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItem8", DataField = "customitem8", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItem9", DataField = "customitem9", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItem10", DataField = "customitem10", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItem11", DataField = "customitem11", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItem12", DataField = "customitem12", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItem13", DataField = "customitem13", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItem14", DataField = "customitem14", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItem15", DataField = "customitem15", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CustomItem16", DataField = "customitem16", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "CancelManNo", DataField = "cancelmanno", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "Inputno", DataField = "inputno", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "Casherid", DataField = "casherid", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "Vchcode", DataField = "vchcode", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "Atypeid", DataField = "atypeid", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "Redold", DataField = "redold", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "Redword", DataField = "redword", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "Checke", DataField = "checke", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "Accounte", DataField = "accounte", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "Month", DataField = "month", IsVisible = false });
            base.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "Day", DataField = "day", IsVisible = false });
        }

        internal void btnQuery_Click(object sender, EventArgs e)
        {
            this.OpenCashierQuery();
        }

        /// <summary>
        /// Opens the query dialog modally. Only when the user confirms does the grid re-query with
        /// the dialog's period and filter; cancelling leaves the current fields and grid unchanged.
        /// </summary>
        private void OpenCashierQuery()
        {
            CashierQueryAction page = new CashierQueryAction();
            // The handler is attached before ExecuteModal so that it is in place when the dialog
            // raises Ok. It repeats MainRun's steps, minus grid setup, using the dialog's
            // PageParams instead of this page's.
            page.Form.Ok += delegate (object a, CancelEventArgs c) {
                this.startDate = page.PageParams.GetValue<string>("startDate");
                this.endDate = page.PageParams.GetValue<string>("endDate");
                this.isCashier = page.PageParams.GetValue<bool>("isCashier");
                this.Form.lblQueryDate.Text = string.Format("期间:{0}.{1}", this.startDate.Substring(0, 4), this.startDate.Substring(5, 2));
                this.DisplayGridData();
            };
            page.ExecuteModal();
        }

        /// <summary>
        /// Turns the two boolean options into the 0/1 integers that GetCashier takes. The result is
        /// only the raw list from the service; DisplayGridData converts it into grid rows.
        /// </summary>
        private IList LoadCashierData()
        {
            int isCasher = 0;
            if (this.isCashier)
            {
                isCasher = 1;
            }
            int chkVMUsed = 0;
            if (base.Form.chkVchNo.IsChecked)
            {
                chkVMUsed = 1;
            }
            // chkVMUsed is read from the checkbox at call time, so a toggle takes effect on the
            // next load without any stored copy.
            return base.Service.GetCashier(this.startDate, this.endDate, isCasher, this.summFlat, chkVMUsed);
        }

        /// <summary>
        /// Clears the grid, fetches the entry lines and turns each one into a grid row, keeping the
        /// service's order. Voucher-level fields are written only on the first line of each run of
        /// equal vchcode values; the following lines get empty strings. CashierSaveData and
        /// btnBatchWrite_Click depend on that blank "accountno" marking continuation lines.
        /// </summary>
        private void DisplayGridData()
        {
            int countType;
            int vchCode;
            // Starts at -1 so the very first line is treated as the start of a new voucher.
            int lastVchCode = -1;
            // Unbinding first means a null or empty result leaves the grid empty, because
            // DataSource is set again only when lines are returned.
            base.Form.MainGrid.DataSource = null;
            HashObjectList gridRows = new HashObjectList();
            IList cashierList = this.LoadCashierData();
            if ((cashierList != null) && (cashierList.Count != 0))
            {
                foreach (HashObject row in cashierList)
                {
                    string voucherWord;
                    string date;
                    string voucherNo;
                    string summary;
                    countType = row.GetValue<int>("counttype");
                    HashObject item = new HashObject();
                    // Maps the numeric "counttype" to the voucher word used as the prefix of the
                    // displayed voucher number. Codes 4 and 9 share a word, and any other code
                    // gives an empty prefix.
                    switch (countType)
                    {
                        case 1:
                            voucherWord = "记";
                            break;

                        case 2:
                            voucherWord = "收";
                            break;

                        case 3:
                            voucherWord = "付";
                            break;

                        case 4:
                            voucherWord = "转";
                            break;

                        case 5:
                            voucherWord = "现收";
                            break;

                        case 6:
                            voucherWord = "现付";
                            break;

                        case 7:
                            voucherWord = " 银收";
                            break;

                        case 8:
                            voucherWord = "银付";
                            break;

                        case 9:
                            voucherWord = "转";
                            break;

                        default:
                            voucherWord = "";
                            break;
                    }
                    // Only vchcode is read as an int, because it is compared with lastVchCode. It
                    // is read again as a string further down for the hidden column.
                    vchCode = row.GetValue<int>("vchcode");
                    date = row.GetValue<string>("date");
                    voucherNo = row.GetValue<string>("voucherno");
                    summary = row.GetValue<string>("comment1");
                    // Example: lines with vchcode 7, 7, 9 give a header row for 7, a blank-header
                    // row and a header row for 9. Vouchers are told apart only by consecutive
                    // lines, so a vchcode that comes back after a different one starts another
                    // header.
                    if (vchCode != lastVchCode)
                    {
                        // Characters 5–6 and 8–9 of the date become month and day, so the date
                        // text must have at least ten characters.
                        item.Add("date", date);
                        item.Add("month", date.Substring(5, 2));
                        item.Add("day", date.Substring(8, 2));
                        // The "_" separator means accountno is never empty on a first line, even
                        // when the prefix or the number is empty. The signing handlers rely on
                        // this to find where a voucher starts.
                        item.Add("accountno", voucherWord + "_" + voucherNo);
                        item.Add("einame", row.GetValue<string>("einame"));
                        item.Add("ecname", row.GetValue<string>("ecname"));
                    }
                    else
                    {
                        // Empty strings, not missing keys, so the "accountno" checks in the
                        // signing code read "" for continuation lines.
                        item.Add("date", "");
                        item.Add("month", "");
                        item.Add("day", "");
                        item.Add("accountno", "");
                        item.Add("einame", "");
                        item.Add("ecname", "");
                    }
                    // The grid's summary column takes the service's "comment1" field, while the
                    // comment column takes its "summary" field.
                    item.Add("summary", summary);
                    item.Add("comment", row.GetValue<string>("summary"));
                    item.Add("usercode", row.GetValue<string>("usercode"));
                    item.Add("apathname", row.GetValue<string>("apathname"));
                    item.Add("attach", row.GetValue<string>("attach"));
                    // Must match the CheckSysCon(0x58) branch in InitGrid. The extra currency
                    // fields are added only when the foreign-currency columns exist.
                    if (GlobalStaticParams.CheckSysCon(0x58))
                    {
                        item.Add("currency", row.GetValue<string>("currency"));
                        item.Add("wrate", row.GetValue<double>("wrate"));
                        item.Add("deoriginal", row.GetValue<double>("deoriginal"));
                        item.Add("leoriginal", row.GetValue<double>("leoriginal"));
                        item.Add("debittotal", row.GetValue<double>("debittotal"));
                        item.Add("lendtotal", row.GetValue<double>("lendtotal"));
                    }
                    else
                    {
                        item.Add("debittotal", row.GetValue<double>("debittotal"));
                        item.Add("lendtotal", row.GetValue<double>("lendtotal"));
                    }
                    // Auxiliary flags come as ints and are stored as strings, matching the
                    // TextColumn cells they bind to.
                    item.Add("checkdep", row.GetValue<int>("checkdep").ToString());
                    item.Add("projectid", row.GetValue<string>("projectid"));
                    item.Add("checketype", row.GetValue<int>("checketype").ToString());
                    item.Add("etypeid", row.GetValue<string>("etypeid"));
                    item.Add("checkclient", row.GetValue<int>("checkclient").ToString());
                    item.Add("checkbtype", row.GetValue<int>("checkbtype").ToString());
                    item.Add("btypeid", row.GetValue<string>("btypeid"));
                    item.Add("checkmtype", row.GetValue<int>("checkmtype").ToString());
                    item.Add("mtypeid", row.GetValue<string>("mtypeid"));
                    item.Add("checkjtype", row.GetValue<int>("checkjtype").ToString());
                    item.Add("jtypeid", row.GetValue<string>("jtypeid"));
                    item.Add("jdate", row.GetValue<string>("jdate"));
                    item.Add("jbillno", row.GetValue<string>("jbillno"));
                    item.Add("customitemselect", row.GetValue<string>("customitemselect"));
                    item.Add("customitem1", row.GetValue<string>("customitem1"));
                    item.Add("customitem2", row.GetValue<string>("customitem2"));
                    item.Add("customitem3", row.GetValue<string>("customitem3"));
                    item.Add("customitem4", row.GetValue<string>("customitem4"));
                    item.Add("customitem5", row.GetValue<string>("customitem5"));
                    item.Add("customitem6", row.GetValue<string>("customitem6"));
                    item.Add("customitem7", row.GetValue<string>("customitem7"));
                    item.Add("customitem8", row.GetValue<string>("customitem8"));
                    item.Add("customitem9", row.GetValue<string>("customitem9"));
                    item.Add("customitem10", row.GetValue<string>("customitem10"));
                    item.Add("customitem11", row.GetValue<string>("customitem11"));
                    item.Add("customitem12", row.GetValue<string>("customitem12"));
                    item.Add("customitem13", row.GetValue<string>("customitem13"));
                    item.Add("customitem14", row.GetValue<string>("customitem14"));
                    item.Add("customitem15", row.GetValue<string>("customitem15"));
                    item.Add("customitem16", row.GetValue<string>("customitem16"));
                    item.Add("cancelmanno", row.GetValue<string>("cancelmanno"));
                    item.Add("checkerror", row.GetValue<string>("checkerror"));
                    item.Add("inputno", row.GetValue<string>("inputno"));
                    item.Add("casherid", row.GetValue<string>("casherid"));
                    item.Add("vchcode", row.GetValue<string>("vchcode"));
                    item.Add("atypeid", row.GetValue<string>("atypeid"));
                    item.Add("redold", row.GetValue<string>("redold"));
                    item.Add("redword", row.GetValue<string>("redword"));
                    item.Add("checke", row.GetValue<string>("checke"));
                    item.Add("accounte", row.GetValue<string>("accounte"));
                    // lastVchCode is updated after every line, header or not, so the next line is
                    // compared with this voucher.
                    gridRows.Add(item);
                    lastVchCode = vchCode;
                }
                // Both binding and refresh happen only when lines came back. The null or empty
                // case keeps the cleared grid from the start of the method.
                base.Form.MainGrid.DataSource = gridRows;
                base.Form.MainGrid.Refresh(gridRows);
            }
        }

        /// <summary>
        /// Opens the summary dialog. Its "is_SummFlat" value replaces summFlat, and the grid is
        /// reloaded in the Ok handler.
        /// </summary>
        internal void btnSummary_Click(object sender, EventArgs e)
        {
            SummaryAction page = new SummaryAction();
            page.Form.ShowModal();
            page.Form.Ok += delegate (object sender1, CancelEventArgs e1) {
                this.summFlat = page.PageParams.GetValue<string>("is_SummFlat");
                this.DisplayGridData();
            };
        }

        /// <summary>
        /// Stores the ordering choice as 1/0 in this page's parameters and persists the boolean
        /// through SetSortVoucherType. It then redraws, and the redraw reads the checkbox again for
        /// GetCashier.
        /// </summary>
        internal void chkVchNoClick(object sender, EventArgs e)
        {
            if (base.Form.chkVchNo.IsChecked)
            {
                base.PageParams["SortVoucherType"] = 1;
            }
            else
            {
                base.PageParams["SortVoucherType"] = 0;
            }
            base.Service.SetSortVoucherType(base.Form.chkVchNo.IsChecked);
            this.LoadCashierData();
            this.DisplayGridData();
        }

        /// <summary>
        /// Signs the selected voucher: mode "C" is passed to CashierSaveData.
        /// </summary>
        internal void btnWrite_Click(object sender, EventArgs e)
        {
            this.CashierSaveData("C");
        }

        /// <summary>
        /// Colours every cell of a row by its hidden "casherid": a non-empty id gets the first
        /// colour, an empty one the second. Signing or unsigning changes casherid, so repainted
        /// rows switch colour.
        /// </summary>
        internal void MainGrid_CellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            HashObject rowData = e.RowData as HashObject;
            if (rowData.GetValue<string>("casherid") != string.Empty)
            {
                e.BackColor = "#F5DEB3";
            }
            else
            {
                e.BackColor = "#F1F7F8";
            }
        }

        /// <summary>
        /// Affects only text already produced by the column. Empty or null text is left as is.
        /// </summary>
        internal void OnGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Text))
            {
                if (Convert.ToDouble(e.Value) < 0.0)
                {
                    e.Text = Carpa.Common.NumberUtils.Format(Math.Abs(Convert.ToDouble(e.Value)), 2, 2, true, true);
                }
                else
                {
                    e.Text = Carpa.Common.NumberUtils.Format(Convert.ToDouble(e.Value), 2, 2, true, true);
                }
            }
        }

        /// <summary>
        /// Removes the signature from the selected voucher: mode "U" is passed to CashierSaveData.
        /// </summary>
        internal void btnCancelWrite_Click(object sender, EventArgs e)
        {
            this.CashierSaveData("U");
        }

        /// <summary>
        /// Acts on the voucher that contains the selected row, in mode "C" (sign) or "U" (unsign).
        /// With no row selected it does nothing. It finds the voucher's first and last grid rows,
        /// calls the service with the selected row's vchcode, then either reloads the grid or
        /// patches those rows in place.
        /// </summary>
        private void CashierSaveData(string cashierMode)
        {
            int rowIdx = 0;
            int minRow = 0;
            int maxRow = 0;
            string vchCode = "";
            string selectedVchCode = "";
            rowIdx = base.Form.MainGrid.SelectedRowIndex;
            if (rowIdx >= 0)
            {
                minRow = rowIdx;
                selectedVchCode = base.Form.MainGrid.GetRowData(rowIdx).GetValue<string>("vchcode");
                // Walks upward from the selected row to the nearest row with a non-empty
                // accountno, which is the voucher's first line. Example: if row 5 is selected and
                // rows 3–5 belong to one voucher, minRow becomes 3.
                for (int i = minRow; i >= 0; i--)
                {
                    HashObject rowData = base.Form.MainGrid.GetRowData(i) as HashObject;
                    if (rowData.GetValue<string>("accountno") != string.Empty)
                    {
                        vchCode = rowData.GetValue<string>("vchcode");
                        minRow = i;
                        break;
                    }
                }
                // maxRow defaults to the last grid row, which covers a voucher that ends the list.
                maxRow = base.Form.MainGrid.RowCount - 1;
                // Walks down from minRow until a row starts a different voucher; the row before it
                // is the last line. Continuing the example, if row 6 starts the next voucher,
                // maxRow becomes 5.
                for (int j = minRow; j <= (base.Form.MainGrid.RowCount - 1); j++)
                {
                    HashObject nextRow = base.Form.MainGrid.GetRowData(j) as HashObject;
                    if ((nextRow.GetValue<string>("accountno") != string.Empty) && (vchCode != nextRow.GetValue<string>("vchcode")))
                    {
                        maxRow = j - 1;
                        break;
                    }
                }
                // The service receives the selected row's vchcode, parsed from its string copy.
                // The operator name is passed as the signer.
                HashObject result = base.Service.Cashier(cashierMode, int.Parse(selectedVchCode), GlobalStaticParams.CurrOperatorName, "") as HashObject;
                int returnValue = result.GetValue<int>("returnValue");
                // A negative returnValue means the service refused. Its message is shown and the
                // grid is left untouched.
                if (returnValue < 0)
                {
                    UIUtils.ShowMessage(result.GetValue<string>("szMessage"));
                }
                else
                {
                    string cashierName = "";
                    string cashierId = "";
                    // After signing, the whole grid is reloaded from the service, so the signer
                    // and colour come from stored data.
                    if (cashierMode == "C")
                    {
                        cashierName = GlobalStaticParams.CurrOperatorName;
                        cashierId = GlobalStaticParams.CurrOperatorName;
                        this.LoadCashierData();
                        this.DisplayGridData();
                    }
                    else
                    {
                        // After unsigning, the voucher's rows are patched in place. The first
                        // line's signer name and every line's casherid are set to empty strings,
                        // so the renderer repaints them in the unsigned colour.
                        for (int k = minRow; k <= maxRow; k++)
                        {
                            IHashObject voucherRow = base.Form.MainGrid.GetRowData(k);
                            if (k == minRow)
                            {
                                voucherRow["ecname"] = cashierName;
                            }
                            voucherRow["casherid"] = cashierId;
                            base.Form.MainGrid.ModifyRowData(k, voucherRow, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tries to sign every voucher in the grid, from top to bottom; a selected row is only
        /// needed to start. Each time vchcode changes from the previous row, the service is asked
        /// to sign that voucher. On success its rows are patched, and the grid is reloaded after
        /// the pass.
        /// </summary>
        internal void btnBatchWrite_Click(object sender, EventArgs e)
        {
            int rowIdx = 0;
            int minRow = 0;
            int maxRow = 0;
            string vchCode = "";
            string currentVchCode = "";
            currentVchCode = "-1";
            minRow = 0;
            rowIdx = base.Form.MainGrid.SelectedRowIndex;
            if (rowIdx >= 0)
            {
                // currentVchCode starts as "-1", so the first row always counts as a new voucher.
                for (int i = 0; i <= (base.Form.MainGrid.RowCount - 1); i++)
                {
                    HashObject rowData = base.Form.MainGrid.GetRowData(i) as HashObject;
                    if (currentVchCode != rowData.GetValue<string>("vchcode"))
                    {
                        currentVchCode = rowData.GetValue<string>("vchcode");
                        // Finds the voucher's start row and then its last row, the same way as
                        // CashierSaveData. When row i carries an accountno, minRow becomes i.
                        for (int j = i; j >= 0; j--)
                        {
                            if (rowData.GetValue<string>("accountno") != string.Empty)
                            {
                                vchCode = rowData.GetValue<string>("vchcode");
                                minRow = j;
                                break;
                            }
                        }
                        maxRow = base.Form.MainGrid.RowCount - 1;
                        for (int k = minRow; k <= (base.Form.MainGrid.RowCount - 1); k++)
                        {
                            HashObject nextRow = base.Form.MainGrid.GetRowData(k) as HashObject;
                            if ((nextRow.GetValue<string>("accountno") != string.Empty) && (vchCode != nextRow.GetValue<string>("vchcode")))
                            {
                                maxRow = k - 1;
                                break;
                            }
                        }
                        // Always signs (mode "C"), using the vchcode of the row that began this
                        // voucher.
                        HashObject result = base.Service.Cashier("C", int.Parse(currentVchCode), GlobalStaticParams.CurrOperatorName, "") as HashObject;
                        int returnValue = result.GetValue<int>("returnValue");
                        if (returnValue < 0)
                        {
                            // -1 stops the whole batch after showing the message. Vouchers already
                            // signed in this pass keep their patched rows, and no reload happens.
                            if (returnValue == -1)
                            {
                                UIUtils.ShowMessage(result.GetValue<string>("szMessage"));
                                return;
                            }
                            // -2 asks the user. Yes skips this voucher and goes on with the next
                            // row; no selects the voucher's first row and stops without reloading.
                            if (returnValue == -2)
                            {
                                if (UIUtils.Confirm(result.GetValue<string>("szMessage") + "请确认是否继续？"))
                                {
                                    continue;
                                }
                                base.Form.MainGrid.SelectedRowIndex = minRow;
                                return;
                            }
                            // -3 skips the voucher silently. Any other negative code falls through
                            // and patches the rows as if signed.
                            if (returnValue == -3)
                            {
                                continue;
                            }
                        }
                        // Writes the current operator as signer on the voucher's first line and as
                        // casherid on all its lines, so the rows repaint in the signed colour
                        // before the final reload.
                        for (int m = minRow; m <= maxRow; m++)
                        {
                            IHashObject voucherRow = base.Form.MainGrid.GetRowData(m);
                            if (m == minRow)
                            {
                                voucherRow["ecname"] = GlobalStaticParams.CurrOperatorName;
                            }
                            voucherRow["casherid"] = GlobalStaticParams.CurrOperatorName;
                            base.Form.MainGrid.ModifyRowData(m, voucherRow, true);
                        }
                    }
                }
                // Reloading replaces the in-place patches with the service's stored state. It is
                // reached only when no -1 or declined -2 ended the pass early.
                this.LoadCashierData();
                this.DisplayGridData();
            }
        }

        internal void btnHelpClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("账务处理/出纳签字", false);
        }

        /// <summary>
        /// Opens the selected row's voucher by its vchcode. A missing or zero vchcode (read with 0
        /// as the default) does nothing. The button stays disabled until the voucher window's close
        /// callback enables it again, so the same voucher cannot be opened twice at once.
        /// </summary>
        internal void btnVoucher_Click(object sender, EventArgs e)
        {
            IHashObject selectedRowData = base.Form.MainGrid.SelectedRowData;
            if (selectedRowData != null)
            {
                int vchCode = selectedRowData.GetValue<int>("vchcode", 0);
                if ((vchCode != 0) && this.Form.btnVoucher.IsEnabled)
                {
                    this.Form.btnVoucher.IsEnabled = false;
                    CommonFunc.LoadVoucher(vchCode, true, false, true, delegate (object voucherForm, EventArgs closedArgs) {
                        this.Form.btnVoucher.IsEnabled = true;
                    });
                }
            }
        }

        /// <summary>
        /// Double-clicking goes through the button, so it shares the button's enabled check and the
        /// single-window guard.
        /// </summary>
        internal void MainGrid_DoubleClick(object sender, EventArgs e)
        {
            this.Form.btnVoucher.DoClick();
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            base.Form.Close();
        }

        /// <summary>
        /// Keeps the base title and, when CheckSysCon(0x58) holds, switches the report name to the
        /// foreign-currency variant, matching the wider grid that InitGrid builds in that case.
        /// </summary>
        protected override void SetReportTitle(Grasp.IndustryTrade.Controls.CMControls.CMReportAction action)
        {
            base.SetReportTitle(action);
            if (GlobalStaticParams.CheckSysCon(0x58))
            {
                action.CMReportName = "出纳签字--外币";
            }
        }

        public CashierAction()
        {
        }

        public CashierAction(CashierForm form) : base(form)
        {
        }

        /// <summary>
        /// Builds the form from its layout file; the handlers above are bound to the controls that
        /// file declares.
        /// </summary>
        protected override CashierForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<CashierForm>("FAManage/BusinessManage/Cashier.gaml");
        }

    }
}
