/*
 * Loads an account's ledger print settings from the service, shows them on the form, and prepares
 * the detail ledger rows the server returns by laying them out into fixed-size pages. It then
 * hands a chosen page range to the report pipeline and saves the last printed page. MainRun,
 * ReadyData with ReArrayGrid, and GetReArrayGrid share two pieces of state: the print record
 * mAtypePecord and the row list mPoolGrid. The checkboxes in checkListBox1 act as step markers: 0
 * and 1 mean preparation has started, 2 means it finished, and 3 and 4 track printing. The order
 * is Initialize, then Ready, then HasPrintRight, then DoBeforePrint, then DoAfterReport.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Grasp.IndustryTrade.Controls.CMControls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using ClientCommonLibrary.Common;
using CommonClient.Selector;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using Galbenia.Windows.Controls.Primitives;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// 账簿打印的动作
    /// </summary>
    public class AtypePrintAction : FAManageAction<AtypePrintForm, AtypePrintServiceProxy>, IPrintReportInterceptor, IPrintReportCheckRight
    {
        /// <summary>
        /// Column keys addressed by position everywhere: 0 date, 1 number, 2 comment, 3 borrow, 4
        /// lend, 5 way, 6 total, 7 redword. GetPoolGrid and GetListValue take an index into this
        /// array, so reordering it changes which column every numeric index reads.
        /// </summary>
        private string[] mCols = new string[8] { "date", "number", "comment", "borrow", "lend", "way", "total", "redword" };//打印列名
        /// <summary>
        /// Shared print record. It is taken from PageParams in Initialize, updated by MainRun and
        /// the selector, and replaced after the config dialog's Ok.
        /// </summary>
        private AtypePrintRecord mAtypePecord;//打印记录
        /// <summary>
        /// Holds the raw server rows after ReadyData, then is refilled in place with the paginated
        /// rows from ReArrayGrid. GetReArrayGrid slices it for printing.
        /// </summary>
        private HashObjectList mPoolGrid;//详细账的所有数据

        public AtypePrintAction()
            : base()
        {

        }

        public AtypePrintAction(AtypePrintForm form)
            : base(form)
        {

        }
        protected override AtypePrintForm CreateForm()
        {
            return GamlReader.LoadForm<AtypePrintForm>("FAManage/BusinessManage/AtypePrint.gaml");
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // PageParams must hold "AtypePrintRecord" before Initialize, because MainRun reads
            // ATypeId from it straight away.
            mAtypePecord = PageParams.GetValue<AtypePrintRecord>("AtypePrintRecord");
            mPoolGrid = new HashObjectList();
            // The first load needs no follow-up after the labels are filled, so the callback is
            // empty.
            this.MainRun(delegate() { });
        }


        /// <summary>
        /// 数据初始化
        /// </summary>
        private void MainRun(WebServiceSucceedEventHandler onSuccess)
        {
            // Asynchronous. In every branch the labels are refreshed before onSuccess runs, and
            // callers use onSuccess to clear the preparation markers.
            Service.LoadATypeConfigData(mAtypePecord.ATypeId, delegate(IHashObject result)
            {
                int iRetValue = result.GetValue<int>(CMResultSelector.RetValue);
                // Disabled user: the message is shown first, and only after it closes are the
                // settings reset to defaults and displayed.
                if (iRetValue == ((int)EnumAccountError.USER_DISABLE))
                {
                    AccountCommon.GetReturnMessageBox(iRetValue, delegate(bool isSuccess)
                    {
                        this.ReSetAllConfig();
                        this.DisPlayData();
                        onSuccess();
                    });
                }
                else if (iRetValue == ((int)EnumAccountError.ATYPE_CHARGE))
                {
                    // Same reset as the disabled case, but without a message box.
                    this.ReSetAllConfig();
                    this.DisPlayData();
                    onSuccess();
                }
                else
                {
                    // Each returned row overwrites the record, so with several rows the last one
                    // wins, and with none the record keeps its earlier values. bool.Parse throws
                    // unless each flag column holds "true" or "false" text.
                    IList dtblResult = result.GetValue<IList>(CMResultSelector.DataTable);
                    foreach (IHashObject value in dtblResult)
                    {
                        mAtypePecord.UserCode = value.GetValue<string>("usercode");
                        mAtypePecord.FullName = value.GetValue<string>("fullname");
                        mAtypePecord.ATypeId = value.GetValue<string>("atypeid");
                        mAtypePecord.Direction = value.GetValue<string>("direction");
                        mAtypePecord.PrintNextPage = bool.Parse(value.GetValue<string>("printnextpage"));
                        mAtypePecord.PrintNextTotal = bool.Parse(value.GetValue<string>("printnexttotal"));
                        mAtypePecord.PrintBeforePage = bool.Parse(value.GetValue<string>("printbeforepage"));
                        mAtypePecord.PrintBeforeTotal = bool.Parse(value.GetValue<string>("printbeforetotal"));
                        mAtypePecord.MonthBeginNewPage = bool.Parse(value.GetValue<string>("printmonthnewpage"));
                        mAtypePecord.AllYearPrint = bool.Parse(value.GetValue<string>("printallyear"));
                        mAtypePecord.HowRowEveryPage = value.GetValue<int>("printpagerowcount");
                        mAtypePecord.HasPrintPage = value.GetValue<int>("printpagecount");
                    }
                    this.DisPlayData();
                    onSuccess();
                }
            });
        }

        /// <summary>
        /// 显示相关的条件信息
        /// </summary>
        private void DisPlayData()
        {
            // NowPageCount shows the total from the last preparation; it is not recomputed here.
            Form.atypeNameLabel.Text = mAtypePecord.UserCode + mAtypePecord.FullName;
            Form.printNextLabel.Text = mAtypePecord.PrintNextPage ? "打印“见次页”行" : "不打印“见次页”行";
            Form.printNextTotalLabel.Text = mAtypePecord.PrintNextTotal ? "打印“见次页”合计" : "不打印“见次页”合计";
            Form.printBeforeLabel.Text = mAtypePecord.PrintBeforePage ? "打印“承前页”行" : "不打印“承前页”行";
            Form.printBeforeTotalLabel.Text = mAtypePecord.PrintBeforeTotal ? "打印“承前页”合计" : "不打印“承前页”合计";
            Form.everyPageRowLabel.Text = "每页打印的行数：" + mAtypePecord.HowRowEveryPage.ToString();
            Form.hasPrintPageLabel.Text = "已经打印的页数：" + mAtypePecord.HasPrintPage.ToString();
            Form.printPageCountLabel.Text = "账表的总页数：" + mAtypePecord.NowPageCount.ToString();

        }

        /// <summary>
        /// 重置当前的账薄页配置
        /// </summary>
        private void ReSetAllConfig()
        {

            // Defaults are all flags off, 80 rows per page and 0 pages printed. The account
            // identity fields are left as they are.
            mAtypePecord.PrintNextPage = false;
            mAtypePecord.PrintNextTotal = false;
            mAtypePecord.PrintBeforePage = false;
            mAtypePecord.PrintBeforeTotal = false;
            mAtypePecord.MonthBeginNewPage = false;
            mAtypePecord.AllYearPrint = false;
            mAtypePecord.HowRowEveryPage = 80;
            mAtypePecord.HasPrintPage = 0;
        }

        /// <summary>
        /// 准备打印数据
        /// </summary>
        private void ReadyData()
        {
            // Every button stays disabled while the server request is pending. Both callback
            // branches enable them again.
            Form.atypeSelect.IsEnabled = false;
            Form.bReady.IsEnabled = false;
            Form.btnPrint.IsEnabled = false;
            Form.bConfig.IsEnabled = false;
            Form.bCancel.IsEnabled = false;
            // Markers 0 and 1 show that preparation has started. Marker 2 is ticked only on
            // success, and HasPrintRight requires it.
            GetCheckBox(0).IsChecked = true;
            GetCheckBox(1).IsChecked = true;
            // The query combines the current period from the service with mode "A" and the
            // record's account, direction, date range and years.
            IHashObject PeriodDate = Service.CurrPeriodToDate();
            PeriodDate["cMode"] = "A";
            PeriodDate["atypeid"] = mAtypePecord.ATypeId;
            PeriodDate["direction"] = mAtypePecord.Direction;
            PeriodDate["BeginDate"] = mAtypePecord.BeginDate;
            PeriodDate["EndDate"] = mAtypePecord.EndDate;
            PeriodDate["OpenYear"] = mAtypePecord.OpenYear;
            PeriodDate["QueryYear"] = mAtypePecord.QueryYear;
            Service.ReadyATypeConfigData(PeriodDate, delegate(IHashObject result)
            {
                int RetValue = result.GetValue<int>(CMResultSelector.RetValue);
                // mPoolGrid is replaced even when RetValue signals an error.
                mPoolGrid = result.GetValue<HashObjectList>("PoolGrid");
                if (RetValue != 0)
                {
                    // On failure, after the message closes, the markers, page counts and page
                    // range fields are all reset to zero, so printing is blocked until a new
                    // preparation succeeds.
                    AccountCommon.GetReturnMessageBox(RetValue, delegate(bool isSuccess)
                    {
                        GetCheckBox(0).IsChecked = false;
                        GetCheckBox(1).IsChecked = false;
                        Form.atypeSelect.IsEnabled = true;
                        Form.bReady.IsEnabled = true;
                        Form.btnPrint.IsEnabled = true;
                        Form.bConfig.IsEnabled = true;
                        Form.bCancel.IsEnabled = true;
                        mAtypePecord.NowPageCount = 0;
                        mAtypePecord.HasPrintPage = 0;
                        Form.hasPrintPageLabel.Text = "已经打印的页数：" + mAtypePecord.HasPrintPage.ToString();
                        Form.printPageCountLabel.Text = "账表的总页数：" + mAtypePecord.NowPageCount.ToString();
                        Form.nBeging.Text = "0";
                        Form.nEnd.Text = "0";

                    });

                }
                else
                {
                    // The start date is the first non-empty value among date, number and comment
                    // in row 0. ReArrayGrid reads characters 5 and 6 of it as the month, so it
                    // must follow a yyyy-MM-dd layout.
                    string startDate = GetPoolGrid(0, 0);//取出日期
                    if (string.IsNullOrEmpty(startDate)) startDate = GetPoolGrid(0, 1);//取出日期
                    if (string.IsNullOrEmpty(startDate)) startDate = GetPoolGrid(0, 2);//取出日期
                    string endDate = PeriodDate.GetValue<string>("EndDate");
                    this.ReArrayGrid(startDate, endDate);
                    GetCheckBox(2).IsChecked = true;
                    Form.atypeSelect.IsEnabled = true;
                    Form.bReady.IsEnabled = true;
                    Form.btnPrint.IsEnabled = true;
                    Form.bConfig.IsEnabled = true;
                    Form.bCancel.IsEnabled = true;
                }
            });


        }
        /// <summary>
        /// 重新排列打印的数据
        /// </summary>
        /// <param name="startDate">起始日期</param>
        /// <param name="endDate">结束日期</param>
        private void ReArrayGrid(string startDate, string endDate)
        {
            // Copies mPoolGrid into tempList page by page with N = HowRowEveryPage. Page p takes
            // output positions (p-1)*N+1 through p*N. Along the way it inserts blank padding rows,
            // 见次页 rows and 承前页 rows. Any iteration that inserts a row continues without advancing
            // iRowIndex, so the same source row is tried again at the new position.
            HashObjectList tempList;//临时的数组
            tempList = new HashObjectList();
            int iRow;//当前行，不含见次页，承前页
            int iAllRow;//当前行，含见次也，承前页
            int iPage;//当前页
            int iRowIndex;//当前行
            int iBeginMonth;//开始日期的月份
            int iMonth;//当前行日期的月份
            int iBeginIndex;//开始行

            // iAllRow is the 1-based position the next output row will take, so it always equals
            // tempList.Count + 1. iRow marks the first position of the current page.
            iAllRow = 1;
            iPage = 1;
            iRow = 1;
            iRowIndex = 0;

            iBeginMonth = int.Parse(startDate.Substring(5, 2));
            iBeginIndex = mAtypePecord.HowRowEveryPage;
            // Row 0 loses its borrow and lend amounts. AccountAllTotal also starts summing at row
            // 1.
            mPoolGrid[0]["borrow"] = DBNull.Value;
            mPoolGrid[0]["lend"] = DBNull.Value;
            while (iRowIndex < mPoolGrid.Count)
            {
                // Rows with neither a date nor a comment are copied as they are and skip the month
                // and page-boundary checks.
                if (string.IsNullOrEmpty(GetPoolGrid(0, iRowIndex)) && string.IsNullOrEmpty(GetPoolGrid(2, iRowIndex)))
                {
                    tempList.Add(mPoolGrid[iRowIndex].Clone(true));
                    iAllRow++;
                    iRowIndex++;
                    continue;
                }
                // index is the last output position of the current page, for example 160 on page 2
                // with N=80.
                int index = iBeginIndex * iPage;
                if (mAtypePecord.MonthBeginNewPage && !string.IsNullOrEmpty(GetPoolGrid(0, iRowIndex)))
                {
                    // Only rows with a date are checked for a month change; rows without a date
                    // stay with the current month.
                    iMonth = int.Parse(GetPoolGrid(0, iRowIndex).Substring(5, 2));
                    // A new month fills the rest of the page with blank rows, then moves to a new
                    // page. Example: N=5, three dated rows in tempList, iAllRow=4. Slots 3 and 4
                    // read "" because they lie past the end, so two blanks are added, iAllRow
                    // becomes 6, and the month's first row starts page 2.
                    if (iBeginMonth != iMonth)
                    {
                        for (int i = iRow; i < index; i++)
                        {
                            // If the first slot checked is already empty, no padding is added, but
                            // the page still advances below.
                            if (i == iRow && string.IsNullOrEmpty(this.GetListValue(tempList, 0, i))) break;//跳出
                            if (string.IsNullOrEmpty(this.GetListValue(tempList, 0, i))) { tempList.Add(this.CreateNewRow()); iAllRow++; }
                        }
                        iPage++;
                        iRow = iAllRow;
                        iBeginMonth = iMonth;
                        continue;
                    }
                }

                double dblDebitTotal;
                double dblLendTotal;

                //见次页
                if (mAtypePecord.PrintNextPage)
                {
                    // The 见次页 row takes the last slot of the page. With N=80 it lands at position
                    // 80, after 79 data rows. The next page then starts at 81.
                    if (iAllRow == iBeginIndex * iPage)
                    {
                        IHashObject atypePrintRowData = CreateNewRow();

                        if (mAtypePecord.PrintNextTotal)
                        {
                            // Totals come from AccountAllTotal, which sums dated rows from list
                            // row 1 up to the end of this page.
                            AccountAllTotal(tempList, iRow, index, out dblDebitTotal, out dblLendTotal);
                            atypePrintRowData[mCols[1]] = "见次页";
                            atypePrintRowData[mCols[2]] = "合计";
                            atypePrintRowData[mCols[3]] = dblDebitTotal.ToString();
                            atypePrintRowData[mCols[4]] = dblLendTotal.ToString();
                            // Index iAllRow-2 is the last row added so far, so the running balance
                            // direction and total are carried onto the summary row. An empty total
                            // becomes "0".
                            atypePrintRowData[mCols[5]] = this.GetListValue(tempList, 5, iAllRow - 2);
                            atypePrintRowData[mCols[6]] = this.GetListValue(tempList, 6, iAllRow - 2) == "" ? "0" : this.GetListValue(tempList, 6, iAllRow - 2);
                        }
                        else
                            atypePrintRowData[mCols[1]] = "见次页";
                        tempList.Add(atypePrintRowData);
                        iPage++;
                        iAllRow++;
                        iRow = iAllRow;
                        continue;
                    }
                }


                //承前页
                if (mAtypePecord.PrintBeforePage)
                {
                    // The 承前页 row takes the first slot of every page after the first, for example
                    // position 81 with N=80. iPage and iRow stay unchanged, so data follows on the
                    // same page.
                    if (iAllRow == (iBeginIndex * (iPage - 1) + 1) && iPage - 1 != 0)
                    {
                        IHashObject atypePrintRowData = CreateNewRow();
                        if (mAtypePecord.PrintBeforeTotal)
                        {
                            if (iRow < mAtypePecord.HowRowEveryPage)
                            {
                                // The end bound index-N is the last position of the previous page,
                                // so the total covers what came before this page.
                                AccountAllTotal(tempList, iRow, index - mAtypePecord.HowRowEveryPage, out dblDebitTotal, out dblLendTotal);
                            }
                            else
                            {
                                AccountAllTotal(tempList, iRow - mAtypePecord.HowRowEveryPage, index - mAtypePecord.HowRowEveryPage, out dblDebitTotal, out dblLendTotal);
                            }
                            atypePrintRowData[mCols[1]] = "承前页";
                            atypePrintRowData[mCols[2]] = "合计";
                            atypePrintRowData[mCols[3]] = dblDebitTotal.ToString();
                            atypePrintRowData[mCols[4]] = dblLendTotal.ToString();
                            atypePrintRowData[mCols[5]] = this.GetListValue(tempList, 5, iAllRow - 2);
                            atypePrintRowData[mCols[6]] = this.GetListValue(tempList, 6, iAllRow - 2) == "" ? "0" : this.GetListValue(tempList, 6, iAllRow - 2);
                        }
                        else
                            atypePrintRowData[mCols[1]] = "承前页";
                        tempList.Add(atypePrintRowData);
                        iAllRow++;
                        continue;
                    }
                }

                if (!string.IsNullOrEmpty(GetPoolGrid(0, iRowIndex)) || !string.IsNullOrEmpty(GetPoolGrid(2, iRowIndex)))
                {
                    tempList.Add(mPoolGrid[iRowIndex].Clone(true));
                    iAllRow++;
                    iRowIndex++;
                }
                // Reached only when no 见次页 row claimed the last slot. After 80 rows with N=80,
                // iAllRow is 81, which moves iRow and iPage onto page 2.
                if (iAllRow == (iBeginIndex * iPage + 1))
                {
                    iRow = iAllRow;
                    iPage++;
                }
            }

            // The paginated rows replace the raw server rows, so only one preparation result is
            // held at a time.
            mPoolGrid.Clear();
            for (int i = 0; i < tempList.Count; i++)
            {
                mPoolGrid.Add(tempList[i].Clone(true));
            }

            // This is the ceiling of Count/N, except that an empty list still counts as one page:
            // 161 rows with N=80 give 3 pages, 160 give 2, and 0 give 1. N must be nonzero.
            if (mPoolGrid.Count % mAtypePecord.HowRowEveryPage != 0 || mPoolGrid.Count < mAtypePecord.HowRowEveryPage) iPage = mPoolGrid.Count / mAtypePecord.HowRowEveryPage + 1;
            else iPage = mPoolGrid.Count / mAtypePecord.HowRowEveryPage;
            mAtypePecord.NowPageCount = iPage;
            Form.hasPrintPageLabel.Text = "已经打印的页数：" + mAtypePecord.HasPrintPage.ToString();
            Form.printPageCountLabel.Text = "账表的总页数：" + iPage.ToString();

            //修改打印的初始化值
            if (mAtypePecord.HasPrintPage >= iPage)
            {
                Form.nEnd.Text = iPage.ToString();
                if (iPage >= 1) Form.nBeging.Text = "1";
                else Form.nBeging.Text = iPage.ToString();
            }
            else
            {
                Form.nBeging.Text = (mAtypePecord.HasPrintPage + 1).ToString();
                Form.nEnd.Text = iPage.ToString();
            }
        }

        /// <summary>
        /// 获取取得后台Grod值
        /// </summary>
        /// <param name="colIndex"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        private string GetPoolGrid(int colIndex, int rowIndex)
        {
            // Returns "" past the end of the list, so lookahead reads treat missing rows as empty.
            if (rowIndex >= mPoolGrid.Count) return "";
            return mPoolGrid[rowIndex].GetValue<string>(mCols[colIndex]);
        }

        /// <summary>
        /// 获取List的某个值
        /// </summary>
        /// <param name="colIndex"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        private string GetListValue(IHashObjectList tempList, int colIndex, int rowIndex)
        {
            // Same as GetPoolGrid but reads a given list. ReArrayGrid relies on "" past the end to
            // detect unfilled slots when padding.
            if (rowIndex >= tempList.Count) return "";
            return tempList[rowIndex].GetValue<string>(mCols[colIndex]);
        }


        /// <summary>
        /// 获取新的一行
        /// </summary>
        /// <returns></returns>
        private IHashObject CreateNewRow()
        {
            IHashObject rowData = new HashObject();
            // Every column is set to "", so a blank row counts as an empty-date row in later
            // checks and is left out of totals.
            for (int i = 0; i < mCols.Length; i++) rowData[mCols[i]] = "";
            return rowData;
        }

        /// <summary>
        /// 计算承前页、见次页的合计
        /// </summary>
        /// <param name="tempList">数据表</param>
        /// <param name="lBeginRow">开始行</param>
        /// <param name="lEndRow">结束行</param>
        /// <param name="dDebitTotal">借方合计</param>
        /// <param name="dLendTotal">贷方合计</param>
        private void AccountAllTotal(IHashObjectList tempList, int lBeginRow, int lEndRow, out double dDebitTotal, out double dLendTotal)
        {
            dDebitTotal = 0;
            dLendTotal = 0;
            // Cuts one row off the range whenever 见次页 totals are configured.
            if (mAtypePecord.PrintNextTotal) lEndRow--;
            for (int iRow = 1; iRow < lEndRow; iRow++)
            {
                // Rows with an empty date are skipped, which keeps padding, 见次页 and 承前页 rows out
                // of the sums. Amounts are converted by AppUtils.ToTotal.
                if (string.IsNullOrEmpty(this.GetListValue(tempList, 0, iRow))) continue;
                dDebitTotal += AppUtils.ToTotal(this.GetListValue(tempList, 3, iRow));
                dLendTotal += AppUtils.ToTotal(this.GetListValue(tempList, 4, iRow));
            }
        }


        /// <summary>
        /// 通过页数，获取重新排列的Grid,在打印中用到
        /// </summary>
        /// <returns></returns>
        private HashObjectList GetReArrayGrid()
        {
            HashObjectList dataArray = new HashObjectList();

            int nPage = 0;//重新算出的页数
            // Uses the same page formula as ReArrayGrid. The begin and end fields are then clamped
            // to it, so an out-of-range end page prints up to the last page.
            if (mPoolGrid.Count % mAtypePecord.HowRowEveryPage != 0 || mPoolGrid.Count < mAtypePecord.HowRowEveryPage) nPage = mPoolGrid.Count / mAtypePecord.HowRowEveryPage + 1;
            else nPage = mPoolGrid.Count / mAtypePecord.HowRowEveryPage;
            if (nPage < AppUtils.ToInt32(Form.nBeging.Text)) Form.nBeging.Text = nPage.ToString();
            if (nPage < AppUtils.ToInt32(Form.nEnd.Text)) Form.nEnd.Text = nPage.ToString();

            // The slice is rows (begin-1)*N up to end*N exclusive. With N=80 and pages 2 to 3,
            // that is rows 80 to 239, cut short at the list's end.
            int index = (AppUtils.ToInt32(Form.nBeging.Text) - 1) * mAtypePecord.HowRowEveryPage;
            int endIndex = AppUtils.ToInt32(Form.nEnd.Text) * mAtypePecord.HowRowEveryPage;

            for (int i = index; i < endIndex && i < mPoolGrid.Count; i++)
            {
                dataArray.Add(mPoolGrid[i].Clone(true));
            }

            return dataArray;
        }

        /// <summary>
        /// 获取当前的Check控件
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private CheckBox GetCheckBox(int index)
        {
            // Items are cast with as, so a non-CheckBox item yields null.
            return Form.checkListBox1.Items[index] as CheckBox;
        }

        /// <summary>
        /// 添加打印数据
        /// </summary>
        /// <param name="e"></param>
        /// <param name="name"></param>
        /// <param name="vaule"></param>
        private void AddPrintData(BusinessReportInterceptorCheckReportEventArgs e, string name, string vaule)
        {
            // Each field is added to both MasterFields and MasterData under the same name.
            // DoBeforePrint clears both before adding any.
            MasterFieldData cManageName = new MasterFieldData();
            cManageName.name = name;
            cManageName.dataField = cManageName.name;
            cManageName.value = vaule;
            e.MasterFields.Add(cManageName);
            e.MasterData.Add(cManageName.name, cManageName.value);
        }

        #region 按钮的事件

        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }

        internal void DoReadyClick(object sender, EventArgs e)
        {
            ReadyData();
        }

        internal void DoSelectAtypeClick(object sender, EventArgs e)
        {
            // The selector takes the first chosen account, then reloads its print settings through
            // MainRun.
            SelectorEdit basicform = new SelectorEdit();
            HashObject record = new HashObject();
            record["AddType"] = true;
            record["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.NoOneForm };
            SelectorIntf.SelectAtype(basicform, record, delegate(List<BaseInfo> retRecords)
            {
                mAtypePecord.ATypeId = retRecords[0].TypeId;
                mAtypePecord.FullName = retRecords[0].FullName;
                mAtypePecord.UserCode = retRecords[0].UserCode;
                MainRun(delegate()
                {
                    // If data was already prepared, the markers are cleared after the message.
                    // HasPrintRight then refuses to print until the new account is prepared.
                    if (GetCheckBox(2).IsChecked)
                    {
                        MessageBox.Show("您已经更改了会计科目，请重新准备数据。", delegate()
                        {
                            GetCheckBox(0).IsChecked = false;
                            GetCheckBox(1).IsChecked = false;
                            GetCheckBox(2).IsChecked = false;
                        });
                    }
                });


            });
        }

        internal void DoConfigSet(object sender, EventArgs e)
        {
            AtypePrintConfigAction apc = new AtypePrintConfigAction();
            apc.PageParams["AtypePrintRecord"] = mAtypePecord;
            apc.ExecuteModal();
            // On Ok, the record is read back from the dialog's PageParams and saved. If the save
            // succeeds, the settings are reloaded, and any prepared data is invalidated the same
            // way as after an account change.
            apc.Form.Ok += delegate(object s1, CancelEventArgs e1)
            {
                mAtypePecord = apc.PageParams.GetValue<AtypePrintRecord>("AtypePrintRecord");
                this.Service.WriteData(apc.PageParams, delegate(int retValue)
                {
                    AccountCommon.GetReturnMessageBox(retValue, delegate(bool isSuccess)
                    {
                        if (isSuccess)
                        {
                            this.MainRun(delegate()
                            {
                                if (GetCheckBox(2).IsChecked)
                                {
                                    MessageBox.Show("您已经更改了打印的配置，请重新准备数据。", delegate()
                                    {
                                        GetCheckBox(0).IsChecked = false;
                                        GetCheckBox(1).IsChecked = false;
                                        GetCheckBox(2).IsChecked = false;
                                    });
                                }
                            });
                        }

                    });
                });


            };

        }

        #endregion

        #region 打印方法实现

        /// <summary>
        /// 打印后的接口，下面的方法即为IPrintReportInterceptor接口中的方法
        /// </summary>
        /// <param name="e"></param>
        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {
            // Saves the current settings, setting HasPrintPage to the end page of this print run
            // (0 if nEnd is not a number). It then reloads from the service to show the stored
            // page count.
            IHashObject printInfo = new HashObject();
            printInfo["ATypeId"] = mAtypePecord.ATypeId;
            printInfo["PrintNextPage"] = mAtypePecord.PrintNextPage;
            printInfo["PrintNextTotal"] = mAtypePecord.PrintNextTotal;
            printInfo["PrintBeforePage"] = mAtypePecord.PrintBeforePage;
            printInfo["PrintBeforeTotal"] = mAtypePecord.PrintBeforeTotal;
            printInfo["MonthBeginNewPage"] = mAtypePecord.MonthBeginNewPage;
            printInfo["AllYearPrint"] = mAtypePecord.AllYearPrint;
            printInfo["HowRowEveryPage"] = mAtypePecord.HowRowEveryPage;
            mAtypePecord.HasPrintPage = BasicFun.StrToIntDef((Form.nEnd.Text).ToString(), 0);
            printInfo["HasPrintPage"] = mAtypePecord.HasPrintPage;
            printInfo["IsChange"] = false;
            IHashObject args = new HashObject();
            args["AtypePrintRecord"] = printInfo;
            this.Service.WriteData(args, delegate(int retValue)
            {
                this.Service.LoadATypeConfigData(mAtypePecord.ATypeId, delegate(IHashObject result)
                {
                    IList dtblResult = result.GetValue<IList>("DataTable");

                    foreach (IHashObject value in dtblResult)
                    {
                        Form.hasPrintPageLabel.Text = "已经打印的页数：" + value.GetValue<int>("printpagecount").ToString();
                    }
                });

            });

            // The buttons are enabled again at once, without waiting for the save. Markers 3 and 4
            // are cleared.
            Form.atypeSelect.IsEnabled = true;
            Form.bReady.IsEnabled = true;
            Form.btnPrint.IsEnabled = true;
            Form.bConfig.IsEnabled = true;
            Form.bCancel.IsEnabled = true;
            GetCheckBox(3).IsChecked = false;
            GetCheckBox(4).IsChecked = false;

        }

        /// <summary>
        /// 打印之前的接口
        /// </summary>
        /// <param name="e"></param>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The buttons stay disabled until DoAfterReport runs. The header fields are rebuilt
            // from scratch for every print.
            Form.atypeSelect.IsEnabled = false;
            Form.bReady.IsEnabled = false;
            Form.btnPrint.IsEnabled = false;
            Form.bConfig.IsEnabled = false;
            Form.bCancel.IsEnabled = false;
            e.MasterFields.Clear();
            e.MasterData = new HashObject();
            AddPrintData(e, "表名", mAtypePecord.FullName + " 明细账(" + mAtypePecord.UserCode + ")");
            AddPrintData(e, "单位名称", Service.GetSysValue("companyfullname"));
            AddPrintData(e, "打印日期", GlobalStaticParams.CurrLogOnDate);
            AddPrintData(e, "制表人", GlobalStaticParams.CurrOperatorName);
            AddPrintData(e, "科目名称", mAtypePecord.FullName);
            AddPrintData(e, "科目编号", mAtypePecord.UserCode);
            //首先要判断这张账表是什么类型的账表
            string atypeid = mAtypePecord.ATypeId.Substring(0, 10);

            // PageParams must hold a "cMode" string. Mode "D" titles the report with the full path
            // of the first 10 characters of ATypeId; any other mode repeats the ledger title.
            // ATypeId must be at least 10 characters long.
            if (PageParams.GetValue<string>("cMode").Equals("D") == true)
                AddMasterField("打印表名", Service.GetAtypeFullPath(atypeid, "") + "明细分类账簿", ref e);
            else
                AddPrintData(e, "打印表名", mAtypePecord.FullName + " 明细账(" + mAtypePecord.UserCode + ")");

            atypeid = mAtypePecord.ATypeId;
            AddMasterField("会计科目", Service.GetAtypeFullPath(atypeid, " "), ref e);
            // The grid receives only the selected pages, and the report detail is loaded from that
            // grid. Markers 3 and 4 are ticked around the load before the report runs.
            Form.grid.DataSource = GetReArrayGrid();
            GetCheckBox(3).IsChecked = true;
            PrintCommon.LoadCarpaPrintDetailData(ref e, Form.grid);
            GetCheckBox(4).IsChecked = true;
            e.DoReport();
        }
        #endregion

        #region 打印权限

        /// <summary>
        /// 打印权限的判断
        /// </summary>
        /// <returns></returns>
        public bool HasPrintRight()
        {
            // Printing requires a finished preparation (marker 2) and a range where both pages are
            // at least 1 and begin is not after end. Ranges beyond the last page are clamped later
            // by GetReArrayGrid.
            if (!GetCheckBox(2).IsChecked)
            {
                UIUtils.CheckError(true, "您还没有准备数据，请您先准备数据。");
                return false;
            }
            if (AppUtils.ToInt32(Form.nBeging.Text) < 1 || AppUtils.ToInt32(Form.nEnd.Text) < 1 || AppUtils.ToInt32(Form.nBeging.Text) > AppUtils.ToInt32(Form.nEnd.Text))
            {
                UIUtils.CheckError(true, "您配置的打印的页数有错误。\t\n1. 起始页和终止页不能小于1。\t\n2. 起始页不能大于终止页。");
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// 设置标题
        /// </summary>
        /// <param name="action"></param>
        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // Replaces the base title with a fixed report name.
            action.CMReportName = string.Format("账表打印");
        }
    }
}
