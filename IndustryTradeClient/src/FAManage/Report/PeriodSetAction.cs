/*
 * Edits an accounting-period calendar in which each year is treated as twelve period records, each
 * with a start date and an end date. The working copy is allPeriodData, keyed by year text and
 * taken from the server context. The grid shows clones of the selected year's rows, and
 * SaveGridData writes grid edits back into it. A date edit recalculates the rest of the year and
 * then rebuilds every later year from the year before it, using a deep backup to roll back on
 * failure. Saving checks the periods, serializes all years to XML, and calls the service check and
 * then the save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Galbenia.Windows;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.FAManage.Report.Proxy;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Common;
using System.Collections;
using CommonClient.Message;
using Galbenia.Windows.Common;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// Holds a dirty flag (dataChanged) that decides whether OK calls the service and whether
    /// closing asks for confirmation.
    /// </summary>
    public class PeriodSetAction : PageAction<PeriodSetForm, PeriodSetServiceProxy>
    {
        /// <summary>
        /// Bounds for years that can be added or computed; the date strings are compared as text
        /// against stored start and end values to reject ranges outside 2000–2099.
        /// </summary>
        private const int MAX_YEAR = 2099;
        private const int MIN_YEAR = 2000;
        private const string MAX_DATE = "2099-12-31";
        private const string MIN_DATE = "2000-01-01";

        //所有的会计期间，track所使用的
        private IHashObject allPeriodData = null;

        /// <summary>
        /// Deep copy of allPeriodData, filled by BackUpPeriodData before each date edit and copied
        /// back by RestorePeriodData when recalculation fails.
        /// </summary>
        private IHashObject backPeriodData;

        //字段值前数据是否变化过
        private bool dataChanged = false;

        /// <summary>
        /// When false, every cell edit is cancelled and OnLoaded hides the add and OK buttons and
        /// the tree menu.
        /// </summary>
        private bool canEdit = true;

        /// <summary>
        /// Year text selected in the tree on load.
        /// </summary>
        private string currentYear;
        //开账期间
        private string openPeriod;

        //初始化是否完成
        private bool iniOver;

        /// <summary>
        /// Reads the shared period data and state from the server context; a missing currentYear,
        /// openPeriod or iniOver entry makes ToString or the bool cast throw.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            allPeriodData = ServerContext["allPeriodData"] as IHashObject;
            backPeriodData = new HashObject();
            currentYear = ServerContext["currentYear"].ToString();
            openPeriod = ServerContext["openPeriod"].ToString();
            iniOver = (bool)ServerContext["iniOver"];

            // Editing is allowed unless the page passes CanEdit as false.
            canEdit = PageParams.GetValue<bool>("CanEdit", true);
            (Form.grid.FindColumn("startdate") as DateColumn).MaxValue = DateUtils.StrToDate(MAX_DATE);
            (Form.grid.FindColumn("startdate") as DateColumn).MinValue = DateUtils.StrToDate(MIN_DATE);
            (Form.grid.FindColumn("enddate") as DateColumn).MaxValue = DateUtils.StrToDate(MAX_DATE);
            (Form.grid.FindColumn("enddate") as DateColumn).MinValue = DateUtils.StrToDate(MIN_DATE);
        }

        //刷新开账期间列表
        private void RefreshDropDownEdit()
        {
            // Rebuilds the open-period choices as year*100+month for every year in the tree, for
            // example 2024 yields 202401 through 202412, then reselects openPeriod.
            Form.edtMonth.Items.Clear();

            for (int i = 0; i < Form.tvLeft.ChildNodes.Count; i++)
            {
                for (int j = 1; j <= 12; j++)
                {
                    ListItem item = new ListItem();
                    item.Text = (Convert.ToInt32(Form.tvLeft.ChildNodes[i].Text) * 100 + j).ToString();
                    Form.edtMonth.Items.Add(item);
                }
            }
            Form.edtMonth.Text = openPeriod;
        }


        //刷新列表数据
        private void LoadOneYearData(string year)
        {
            // Writes the inclusive day count into the stored rows first, so the clones handed to
            // the grid already carry days.
            object[] allPeriodData1 = allPeriodData[year] as object[];

            foreach (IHashObject item in allPeriodData1)
            {
                item["days"] = GetDaysBetween(item["startdate"].ToString(), item["enddate"].ToString());
            }

            // The grid gets Clone() results rather than the stored objects; edits reach
            // allPeriodData only through SaveGridData.
            object[] periodData = new object[12];
            object[] allPeriodData12 = allPeriodData[year] as object[];
            for (int i = 0; i < 12; i++)
            {
                periodData[i] = ((IHashObject)allPeriodData12[i]).Clone();
            }

            Form.grid.DataSource = periodData;
        }

        //检查起止日期是否符合会计要求
        private void CheckDate()
        {
            // Walks every period of every year, not only the displayed one.
            foreach (IList periodDatas in allPeriodData.Values)
            {
                foreach (IHashObject item in periodDatas)
                {
                    // GetDaysBetween is inclusive, so a one-day period gives 1 and only an end
                    // before the start gives a negative count.
                    UIUtils.CheckError(GetDaysBetween(item["startdate"].ToString(), item["enddate"].ToString()) < 0,
                        "您设置的{0}年第{1}会计期间天数为负数，请重新设置。", item["year"], item["period"]);
                }
            }
        }


        //取得满足期间设置天数是否符合会计要求的信息
        private void CheckDay(MessageComm MsgComm)
        {
            foreach (IList periodDatas in allPeriodData.Values)
            {
                foreach (IHashObject item in periodDatas)
                {
                    // A calendar month such as 2024-01-01 to 2024-01-31 counts 31 and passes; 19
                    // or 41 days adds a warning, while 20 and 40 are accepted.
                    int intDays = GetDaysBetween(item["startdate"].ToString(), item["enddate"].ToString());

                    if (intDays < 20 || intDays > 40)
                    {
                        MsgComm.AddMsg(string.Format("您设置的{0}年第{1}会计期间不符合会计要求(在20天至40天之内)。", item["year"], item["period"]));
                    }
                }
            }
        }


        //保存数据
        internal void BtnOkClick(object sender, EventArgs e)
        {
            // With no changes the form just closes and no service call is made.
            if (!dataChanged)
            {
                Form.DoOk();
            }
            else
                MessageBox.ConfirmOk("您确定要保存所有的更改？", () =>
                {
                    // Negative periods are reported through CheckError before the 20–40 day
                    // warnings are collected.
                    CheckDate();

                    MessageComm MsgComm = new MessageComm();
                    CheckDay(MsgComm);
                    if (MsgComm.HasMsg())
                    {
                        MsgComm.AddMsg("您需要重新设置吗？");
                        MsgComm.ConfirmYesNo();
                        MsgComm.OnSettled += new BatchMessageHandler(batResult =>
                        {
                            // Only the yes result of the warning dialog goes on to DoSaveData.
                            if (batResult == TMessageResult.message_onSelectedYes)
                            {
                                DoSaveData();
                            }
                        });
                    }
                    else
                    {
                        DoSaveData();
                    }
                });
        }


        /// <summary>
        /// Sends the open period as an integer taken from the dropdown text, for example "202404"
        /// becomes 202404, together with the XML of all years; SaveData runs only from the
        /// CheckSaveData callback.
        /// </summary>
        private void DoSaveData()
        {
            int period = Convert.ToInt32(Form.edtMonth.Text);
            string xml = PackageData();
            Service.CheckSaveData(period, xml, () =>
            {
                Service.SaveData(period, xml, new WebServiceSucceedEventHandler<int>(result =>
                {
                    // Clearing dataChanged before DoOk stops DoClosing from asking about unsaved
                    // data; the returned integer becomes the global current year.
                    dataChanged = false; GlobalStaticParams.CurrentYear = result.ToString();
                    Form.DoOk();
                }));
            });
        }


        //开始日期改变时
        internal void OnDateChanged(object sender, ColumnChangeEventArgs e)
        {
            // Runs after a start-date or end-date cell changes; the selected row is the edited
            // one.
            XWGrid grid = Form.grid;
            int rowIndex = grid.SelectedRowIndex;
            HashObject rowData = (HashObject)Form.grid.SelectedRowData;

            // If either date is empty, the change is cancelled and nothing is recalculated.
            if (string.IsNullOrEmpty(rowData.GetValue<string>("startdate", "")) || string.IsNullOrEmpty(rowData.GetValue<string>("enddate", "")))
            {
                e.Cancel = true;
                return;
            }

            //先备份一套数据
            BackUpPeriodData();

            // The date text is parsed and written back into the row as DateTime values.
            DateTime startDate = (DateTime)DateUtils.StrToDate(rowData["startdate"].ToString());
            DateTime endDate = (DateTime)DateUtils.StrToDate(rowData["enddate"].ToString());
            rowData["startdate"] = startDate;
            rowData["enddate"] = endDate;

            int curRowDays;

            curRowDays = GetDaysBetween(rowData["startdate"].ToString(), rowData["enddate"].ToString());

            rowData["days"] = curRowDays;

            // Only the first year's first row can have its start edited (see OnCellBeginEdit). If
            // the new start falls in a different month than the end, the end snaps to that month's
            // last day. For example, start 2024-03-15 with end 2024-01-31 becomes
            // 2024-03-15..2024-03-31, 17 days.
            if (rowIndex == 0 && (sender as Column).ColumnName == "startdate")
            {
                if (startDate.Year != endDate.Year || startDate.Month != endDate.Month)
                {
                    int days = DateTime.DaysInMonth(startDate.Year, startDate.Month);
                    endDate = new DateTime(startDate.Year, startDate.Month, days);

                    curRowDays = DateUtils.GetDaysBetween(endDate, startDate) + 1;

                    rowData["enddate"] = endDate;
                    rowData["days"] = curRowDays;

                    // Going past the upper bound discards the whole edit by restoring the backup
                    // and reloading the displayed year.
                    if (rowData["startdate"].ToString().CompareTo(MAX_DATE) > 0 || rowData["enddate"].ToString().CompareTo(MAX_DATE) > 0)
                    {
                        MessageBox.Show(string.Format("{0}年度的起止日期已超过{1}年，修改日期失败。", Form.tvLeft.SelectedNode.Text, MAX_YEAR));
                        RestorePeriodData();
                        LoadOneYearData(Form.tvLeft.SelectedNode.Text);
                        return;
                    }
                }
            }

            // The edited row is written to the grid before the following rows are derived from its
            // end date.
            grid.ModifyRowData(rowIndex, rowData, true);
            int curDay = endDate.Day;

            DateTime curDate;

            // If the end is a month's last day, the next period starts on the 1st of the following
            // month, for example 2024-01-31 gives 2024-02-01, and December rolls to January of the
            // next year. Otherwise curDate stays on the end date, and SetOtherRowData starts the
            // next row one day later.
            int days2 = DateTime.DaysInMonth(endDate.Year, endDate.Month);
            if (curDay == days2)
            {
                if (endDate.Month < 12)
                {
                    curDate = new DateTime(endDate.Year, endDate.Month + 1, 1);
                }
                else
                {
                    curDate = new DateTime((endDate.Year >= 9999 ? endDate.Year : endDate.Year + 1), 1, 1);
                }
            }
            else
            {
                curDate = endDate;
            }

            // Stops before further date arithmetic can pass DateTime's maximum year; no
            // propagation and no SaveGridData happen in that case.
            if (curDate.Year >= 9999)
                return;

            //检查后面的数据值是否符合要求
            if (!SetOtherRowData(rowIndex, days2, curDay, curDate))
            {
                // SetOtherRowData has already shown its message; rows it changed in the grid are
                // discarded by the reload.
                RestorePeriodData();
                LoadOneYearData(Form.tvLeft.SelectedNode.Text);
                return;
            }

            //保存当前年度的值
            SaveGridData();

            //更改年度数据
            int curIndex = Form.tvLeft.ChildNodes.IndexOf(Form.tvLeft.SelectedNode);
            // Later years are rebuilt in ascending order, each from its predecessor, so every year
            // uses the already-updated year before it.
            for (int i = curIndex + 1; i < Form.tvLeft.ChildNodes.Count; i++)
            {
                if (!CreateNextYearData(Convert.ToInt32(Form.tvLeft.ChildNodes[i].Text) - 1, true))
                {
                    RestorePeriodData();
                    LoadOneYearData(Form.tvLeft.SelectedNode.Text);
                    return;
                }
            }
            // Marked dirty only when the row, the rest of the year and all later years succeeded.
            dataChanged = true;
        }


        /// <summary>
        /// Inclusive signed day count from date1 to date2: 2024-01-01..2024-01-31 gives 30+1=31,
        /// the reverse gives -30-1=-31, and the same day gives 1. An unparsable date makes .Value
        /// throw.
        /// </summary>
        private int GetDaysBetween(string date1, string date2)
        {
            int result = DateUtils.GetDaysBetween(DateUtils.StrToDate(date2).Value, DateUtils.StrToDate(date1).Value);
            if (result >= 0)
                result += 1;
            else
                result -= 1;
            return result;
        }


        /// <summary>
        /// Fills rows after rowIndex. The days and curDay arguments never change inside the loop,
        /// so every row follows the same mode. If the edited row ended on a month end, each row is
        /// a whole calendar month. Otherwise each row starts the day after curDate and ends one
        /// month after curDate.
        /// </summary>
        private bool SetOtherRowData(int rowIndex, int days, int curDay, DateTime curDate)
        {
            XWGrid grid = Form.grid;
            IList rowDatas = grid.DataSource;
            DateTime endDate;
            //重新计算后面行的数据
            for (int i = rowIndex + 1; i < grid.RowCount; i++)
            {
                // The guard tests rowIndex, not i, so it exits at once only when the edited row is
                // index 11 or later; otherwise grid.RowCount ends the loop.
                if (rowIndex + 1 >= 12)//超过12行就停止
                {
                    break;
                }
                HashObject rowData = (HashObject)rowDatas[i];
                //检查是否等于上一个月的天数-上月32号开始，31号结束的情况
                if (curDay == days)
                {
                    // Month-end mode: curDate 2024-02-01 gives 2024-02-01..2024-02-29, 29 days,
                    // then curDate moves to 2024-03-01.
                    rowData["startdate"] = DateUtils.DateToStr(curDate);
                    int year = curDate.Year;
                    int month = curDate.Month;
                    int days2 = DateTime.DaysInMonth(year, month);
                    rowData["enddate"] = DateUtils.DateToStr(new DateTime(year, month, days2));
                    rowData["days"] = days2;
                    curDate = curDate.AddMonths(1);
                }
                else
                {
                    int year2 = curDate.Year;
                    int month2 = curDate.Month;
                    // Mid-month mode: curDate 2024-01-25 gives a start of 2024-01-26; curDate
                    // becomes 2024-02-25, and that is the end, 31 days inclusive.
                    rowData["startdate"] = DateUtils.DateToStr(curDate.AddDays(1));
                    if (month2 < 12)
                        endDate = new DateTime(year2, month2 + 1, DateTime.DaysInMonth(year2, month2 + 1));
                    else
                        endDate = new DateTime(year2 + 1, 1, DateTime.DaysInMonth(year2 + 1, 1));

                    //月数相加
                    curDate = curDate.AddMonths(1);

                    // endDate is the last day of the following month; with this argument order the
                    // result is positive only when curDate lies after endDate, and then the end is
                    // capped to endDate.
                    if (DateUtils.GetDaysBetween(curDate, endDate) > 1)
                    {
                        curDate = endDate;
                    }

                    rowData["enddate"] = DateUtils.DateToStr(curDate);
                    rowData["days"] = DateUtils.GetDaysBetween(curDate, DateUtils.StrToDate(rowData["startdate"].ToString()).Value) + 1;
                }

                // Returns false on the first row past the bound; rows before it are already
                // modified in the grid, and the caller restores and reloads.
                if (rowData["startdate"].ToString().CompareTo(MAX_DATE) > 0 || rowData["enddate"].ToString().CompareTo(MAX_DATE) > 0)
                {
                    MessageBox.Show(string.Format("{0}年度的起止日期已超过{1}年，修改日期失败。", Form.tvLeft.SelectedNode.Text, MAX_YEAR));
                    return false;
                }

                grid.ModifyRowData(i, rowData, true);
            }
            return true;
        }


        //检查编辑哪些列
        internal void OnCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Later start dates are always derived from the previous end, so only the very first
            // period of the first year has an editable start.
            if (e.Column.DataField == "startdate" && (Form.tvLeft.SelectedNode != Form.tvLeft.ChildNodes[0] || e.RowIndex != 0))
                e.Cancel = true;
            if (!canEdit)
                e.Cancel = true;
        }


        //列改变颜色
        internal void OnCellRender(object sender, DataGridCellRenderingEventArgs e)
        {
            if (Form.tvLeft.SelectedNode == null)
                return;
            // Builds the row's period as year*100+row+1; for example, row 2 of 2024 is 202403,
            // which is shaded if openPeriod is 202404.
            int period = Convert.ToInt32(Form.tvLeft.SelectedNode.Text) * 100 + e.RowIndex + 1;
            if (period < Convert.ToInt32(openPeriod))
                e.BackColor = "#00F0F0F0";
            else
                e.BackColor = "white";
        }


        internal void OnEdtMonthChange(object sender, EventArgs e)
        {
            // Only openPeriod changes here; DoSaveData and miDeleteClick read the dropdown text
            // directly.
            openPeriod = Form.edtMonth.Text;
            Form.grid.ApplyGridState();
            dataChanged = true;
        }


        internal void OnLoaded(object sender, EventArgs e)
        {
            // The open period can be chosen only while initialization is not finished and editing
            // is allowed.
            Form.edtMonth.IsEnabled = !iniOver && canEdit;
            if (!canEdit)
            {
                Form.btnAdd.IsVisible = false;
                Form.btnOK.IsVisible = false;
                Form.tvLeft.PopupMenu = null;
            }


            RefreshDropDownEdit();
            // Selects the node whose text equals currentYear; if none matches, the selection is
            // left unchanged.
            for (int i = 0; i < Form.tvLeft.ChildNodes.Count; i++)
                if (Form.tvLeft.ChildNodes[i].Text == currentYear)
                    Form.tvLeft.SelectedNode = Form.tvLeft.ChildNodes[i];
        }

        internal void BtnAddClick(object sender, EventArgs e)
        {
            // Adds the year after the last one in the tree; with an empty tree nothing happens.
            if (Form.tvLeft.ChildNodes.Count == 0)
                return;

            int lastYear = Convert.ToInt32(Form.tvLeft.ChildNodes[Form.tvLeft.ChildNodes.Count - 1].Text);

            UIUtils.CheckError(lastYear == MAX_YEAR, string.Format("不能增加{0}年之后的年度。", MAX_YEAR));

            // CreateNextYearData stores the new year in allPeriodData before the tree node exists;
            // on failure nothing is stored.
            if (!CreateNextYearData(lastYear, false))
                return;

            TreeNode newNode = new TreeNode();
            newNode.Text = (lastYear + 1).ToString();
            Form.tvLeft.AppendChild(newNode, null);
            Form.tvLeft.SelectedNode = newNode;

            // Rebuilt so the new year's twelve periods can be chosen as the open period.
            RefreshDropDownEdit();

            dataChanged = true;

        }


        internal void DoTreeSelectionChanged(object sender, EventArgs e)
        {
            // Loads the grid for the selected year; a cleared selection leaves the grid as it is.
            if (Form.tvLeft.SelectedNode != null)
                LoadOneYearData(Form.tvLeft.SelectedNode.Text);
        }


        //剩余年度内容随之更新，isUpdate表示是否更新下一年度
        private bool CreateNextYearData(int year, bool isUpdate)
        {
            // Derives year+1 from year. Period 1 starts the day after the old period 12 ends.
            // Other periods keep their start one year later. Each end is the old next period's
            // start plus one year minus one day. For calendar months in 2024, this gives
            // 2025-01-01..2025-01-31 through 2025-12-01..2025-12-31.
            IList preYearData = allPeriodData[year.ToString()] as IList;
            IList curYearData;
            if (!isUpdate)
                curYearData = new object[12];
            else
            {
                // With isUpdate, the existing array is overwritten in place; on failure it is left
                // partly rewritten, so callers restore the backup.
                curYearData = allPeriodData[(year + 1).ToString()] as IList;
            }

            IHashObject data;
            for (int i = 0; i < 12; i++)
            {
                data = new HashObject();
                IHashObject dataValue = preYearData[i] as IHashObject;
                data["year"] = (year + 1).ToString();
                data["period"] = dataValue["period"];

                //上年同期的起始日期＋1年
                DateTime dateTime;
                // AddYears clamps 29 February to 28 February in a non-leap year.
                if (i == 0)
                {
                    dateTime = (DateUtils.StrToDate((preYearData[11] as IHashObject)["enddate"].ToString()).Value);
                    dateTime = dateTime.AddDays(1);
                }
                else
                {
                    dateTime = (DateUtils.StrToDate(dataValue["startdate"].ToString()).Value);
                    dateTime = dateTime.AddYears(1);
                }

                data["startdate"] = DateUtils.DateToStr(dateTime);
                //本月的结束日期＝上年下月的起始日期＋1年－1天
                if (i < 11)
                {
                    dateTime = (DateUtils.StrToDate((preYearData[i + 1] as IHashObject)["startdate"].ToString()).Value);
                }
                else
                {
                    // Period 12 reads slot 0 of the new year, which this loop already set at i ==
                    // 0; its end is the new period 1 start plus one year minus one day.
                    dateTime = DateUtils.StrToDate((curYearData[0] as IHashObject)["startdate"].ToString()).Value;
                }
                dateTime = dateTime.AddYears(1);
                dateTime = dateTime.AddDays(-1);

                data["enddate"] = DateUtils.DateToStr(dateTime);

                if (data["startdate"].ToString().CompareTo(MAX_DATE) > 0 || data["enddate"].ToString().CompareTo(MAX_DATE) > 0)
                {
                    MessageBox.Show((isUpdate ? string.Format("{0}年度的起止日期已超过{1}年，修改日期失败。", data["year"], MAX_YEAR) : string.Format("日期已大于{0}年，不能再增加。", MAX_YEAR)));
                    return false;
                }

                curYearData[i] = data;
            }
            // Only a newly created year needs adding to the map; updates already wrote into the
            // stored array.
            if (!isUpdate)
                allPeriodData[(year + 1).ToString()] = curYearData;
            return true;
        }


        //创建前一年度数据
        private bool CreatePreYearData(int year)
        {
            // Derives year-1 from year: each start moves back one year, and each end is the next
            // period's start minus one year minus one day. Period 12 instead ends the day before
            // this year's period 1 starts, so the two years join without a gap, for example
            // 2023-12-01..2023-12-31 before 2024-01-01.
            IList curYearData = allPeriodData[year.ToString()] as IList;

            IList preYearData = new object[12];
            IHashObject data;
            for (int i = 0; i < 12; i++)
            {
                data = new HashObject();
                IHashObject dataValue = curYearData[i] as IHashObject;
                data["year"] = (year - 1).ToString();
                data["period"] = dataValue["period"];

                DateTime dateTime = (DateUtils.StrToDate(dataValue["startdate"].ToString()).Value);
                dateTime = dateTime.AddYears(-1);
                data["startdate"] = DateUtils.DateToStr(dateTime);

                if (i < 11)
                {
                    dateTime = (DateUtils.StrToDate((curYearData[i + 1] as IHashObject)["startdate"].ToString()).Value);
                    dateTime = dateTime.AddYears(-1);
                }
                else
                {
                    dateTime = DateUtils.StrToDate((curYearData[0] as IHashObject)["startdate"].ToString()).Value;
                }
                dateTime = dateTime.AddDays(-1);

                data["enddate"] = DateUtils.DateToStr(dateTime);

                // Nothing is stored unless all twelve periods stay on or after the lower bound.
                if (data["startdate"].ToString().CompareTo(MIN_DATE) < 0 || data["enddate"].ToString().CompareTo(MIN_DATE) < 0)
                {
                    MessageBox.Show(string.Format("日期已小于{0}年，不能再增加上年。", MIN_YEAR));
                    return false;
                }

                preYearData[i] = data;
            }

            allPeriodData[(year - 1).ToString()] = preYearData;

            return true;
        }


        //保存列表数据
        private void SaveGridData()
        {
            // Copies the grid rows into the selected year's stored array as new objects. Period
            // numbers come from the row position, and days are not carried over.
            object[] curYearData = allPeriodData[Form.tvLeft.SelectedNode.Text] as object[];

            for (int i = 0; i < Form.grid.RowCount; i++)
            {
                IHashObject data = new HashObject();
                IHashObject oldData = Form.grid.GetRowData(i);
                data["year"] = Form.tvLeft.SelectedNode.Text;
                data["period"] = (i + 1).ToString();
                data["startdate"] = oldData["startdate"];
                data["enddate"] = oldData["enddate"];
                curYearData[i] = data;
            }
        }


        internal void DoPopupMenuOpening(object sender, EventArgs e)
        {
            // Delete is offered only with more than one year and only for the first or last year,
            // so the remaining years stay consecutive.
            Form.miDelete.IsEnabled = Form.tvLeft.ChildNodes.Count > 1 && (Form.tvLeft.SelectedNode == Form.tvLeft.ChildNodes[Form.tvLeft.ChildNodes.Count - 1] || Form.tvLeft.SelectedNode == Form.tvLeft.ChildNodes[0]);
        }

        internal void miAddClick(object sender, EventArgs e)
        {
            BtnAddClick(sender, e);
        }

        internal void miAddPreClick(object sender, EventArgs e)
        {
            // Adds the year before the first; mirrors BtnAddClick, but the node is inserted at the
            // front.
            if (Form.tvLeft.ChildNodes.Count == 0)
                return;
            int firstYear = Convert.ToInt32(Form.tvLeft.ChildNodes[0].Text);
            UIUtils.CheckError(firstYear == MIN_YEAR, string.Format("不能增加{0}年之前的年度。", MIN_YEAR));
            if (!CreatePreYearData(firstYear))
                return;
            TreeNode newNode = new TreeNode();
            newNode.Text = (firstYear - 1).ToString();
            Form.tvLeft.InsertBefore(newNode, Form.tvLeft.ChildNodes[0]);
            Form.tvLeft.SelectedNode = newNode;
            RefreshDropDownEdit();
            dataChanged = true;
        }

        internal void miDeleteClick(object sender, EventArgs e)
        {
            // Compares the selected year with the first four characters of the open period, so the
            // dropdown text must have at least four characters.
            UIUtils.CheckError(Form.tvLeft.SelectedNode.Text == Form.edtMonth.Text.Substring(0, 4), "开账期间在此年度，不能删除。");

            MessageBox.ConfirmOk(string.Format("你确定要删除{0}年度？", Form.tvLeft.SelectedNode.Text), () =>
            {
                // The server deletes the year as soon as the user confirms, independent of saving;
                // the local removal happens only in the service callback.
                Service.DeleteYear(Form.tvLeft.SelectedNode.Text, () =>
                {
                    allPeriodData.Remove(Form.tvLeft.SelectedNode.Text);
                    bool treeSelectedFirst = Form.tvLeft.SelectedNode == Form.tvLeft.ChildNodes[0];
                    Form.tvLeft.SelectedNode.Remove();
                    // The selection moves to whichever end was removed, the new first or the new
                    // last year.
                    Form.tvLeft.SelectedNode = treeSelectedFirst ? Form.tvLeft.ChildNodes[0] : Form.tvLeft.ChildNodes[Form.tvLeft.ChildNodes.Count - 1];
                    RefreshDropDownEdit();
                    dataChanged = true;
                });
            });
        }


        /// <summary>
        /// Writes one Record per stored period for every year; Period is year*100+period, for
        /// example 2024 and 3 give 202403.
        /// </summary>
        private string PackageData()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<Root>");
            foreach (IList periodDatas in allPeriodData.Values)
            {
                foreach (IHashObject item in periodDatas)
                {
                    builder.Append(string.Format("<Record Year=\"{0}\" Period=\"{1}\" StartDate=\"{2}\" EndDate=\"{3}\"/>", item["year"], item.GetValue<int>("year") * 100 + item.GetValue<int>("period"), item["startdate"], item["enddate"]));
                }
            }
            builder.Append("</Root>");
            return builder.ToString();
        }



        public PeriodSetAction(PeriodSetForm form)
            : base(form)
        {
        }

        public PeriodSetAction()
        {

        }

        protected override PeriodSetForm CreateForm()
        {
            // Loads the form layout from its gaml definition.
            return GamlReader.LoadForm<PeriodSetForm>("FAManage/Report/PeriodSet.gaml");
        }

        internal void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With unsaved changes the close is cancelled; after confirmation, dataChanged is
            // cleared first so Form.Close passes this handler without asking again.
            if (dataChanged)
            {
                e.Cancel = true;
                MessageBox.Confirm("数据还未保存，确定退出吗？", isOk =>
                {
                    if (isOk)
                    {
                        dataChanged = false;
                        Form.Close();
                    }
                    else
                        Form.Focus();
                });
            }
        }

        #region 备份／还原表格数据
        private void BackUpPeriodData()
        {
            // Clearing first keeps years deleted since the last backup out of a later restore.
            backPeriodData.Clear();

            foreach (string year in allPeriodData.Keys)
            {
                object[] curYearData = new object[12];
                object[] oldData = allPeriodData[year] as object[];
                for (int i = 0; i < 12; i++)
                    curYearData[i] = ((IHashObject)oldData[i]).Clone();
                backPeriodData[year] = curYearData;
            }
        }
        private void RestorePeriodData()
        {
            // Clears and refills the same IHashObject instance that came from the server context,
            // and fills it with Clone() results rather than the backup's own objects.
            allPeriodData.Clear();
            foreach (string year in backPeriodData.Keys)
            {
                object[] curYearData = new object[12];
                object[] oldData = backPeriodData[year] as object[];
                for (int i = 0; i < 12; i++)
                    curYearData[i] = ((IHashObject)oldData[i]).Clone();
                allPeriodData[year] = curYearData;
            }
        }
        #endregion
    }
}
