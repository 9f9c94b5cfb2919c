/*
 * Drives a four-step setup wizard for an account set: company details, trade and system settings,
 * code length per level, and twelve accounting periods. iniStep holds the current step;
 * OnNextClick and OnPrevClick move it, and SetVpEnable shows the matching panel and buttons.
 * Editing a period date recalculates that row and then rewrites later rows so the periods stay
 * contiguous. A twelve-row backup in bakData undoes a change that would pass the year limit.
 * Saving validates code lengths and period lengths, gathers every field into one hash object,
 * sends it to the service and then raises IniConfigOk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using Carpa.Collections;
using Carpa.Common;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonClient.Message;
using IndustryTradeServer.SystemInfo.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.SystemInfo
{
    public class IniConfigAction : PageAction<IniConfigForm, IniConfigServiceProxy>
    {
        /// <summary>
        /// Holds a snapshot of the twelve period rows, taken by BackUpPeriodData and put back by
        /// RestorePeriodData; each slot is null until the first backup runs.
        /// </summary>
        private object[] bakData = new object[12];
        private InitialStep iniStep;
        /// <summary>
        /// Becomes true once SetATypeLevelGrid has filled the level grid, so going back and forward
        /// again does not overwrite lengths the user edited.
        /// </summary>
        private bool AtypeLenInited = false;
        public Int32 costmode= -1;
        /// <summary>
        /// Holds the combined IniConfigOk handlers; DoSaveData2 invokes it after a save.
        /// </summary>
        private IniConfigOkEventHandler cgx;
        public event  IniConfigOkEventHandler IniConfigOk
        {
          // Adds a handler without locking. It builds the combined delegate from the value it
          // read, and CompareExchange stores that delegate only if cgx still holds the same value.
          // If another thread changed cgx first, the loop retries with the newer value, so no
          // subscription is lost.
          add
            {
            IniConfigOkEventHandler a=this.cgx;
            IniConfigOkEventHandler b;
            do
            {
            b=a;
            IniConfigOkEventHandler c=(IniConfigOkEventHandler)System.Delegate.Combine(b,value);
            a=System.Threading.Interlocked.CompareExchange<IniConfigOkEventHandler>(ref cgx,c,b);
            }while ((object)a != (object)b);
            
            }
            // Uses the same retry loop as add, but removes the handler from the current
            // combination.
            remove
            {
            IniConfigOkEventHandler a=this.cgx;
            IniConfigOkEventHandler b;
            do
            {
            b=a;
            IniConfigOkEventHandler c=(IniConfigOkEventHandler)System.Delegate.Remove(b,value);
            a=System.Threading.Interlocked.CompareExchange<IniConfigOkEventHandler>(ref cgx,c,b);
            }while ((object)a != (object)b);
            
            }
        }
        /// <summary>
        /// Sets the year and date bounds for the year editor and the date columns. The date strings
        /// are also compared as text against formatted grid dates.
        /// </summary>
        private const int MAX_YEAR = 2099;
        private const int MIN_YEAR = 2000;
        private const string MAX_DATE = "2099-12-31";
        private const string MIN_DATE = "2000-01-01";

        public override void Initialize()
        {
            base.Initialize();

            this.Form.ShowCloseButton = false;

            // The wizard always starts at the company step; OnLoading sets the matching title.
            iniStep = InitialStep.SetCompany;
            this.Form.edtYear.KeyDown += new EventHandler<KeyEventArgs>(edtYear_KeyDown);
            this.Form.ddlHy.Value = this.ServerContext["TradeId"];
            this.Form.ddlHy.Change += new EventHandler(ddlHy_Change);
            this.Form.edtYear.MaxValue = MAX_YEAR;
            this.Form.edtYear.MinValue = MIN_YEAR;
            (this.Form.grid.FindColumn("startdate") as DateColumn).MaxValue = Carpa.Common.DateUtils.StrToDate(MAX_DATE);
            (this.Form.grid.FindColumn("startdate") as DateColumn).MinValue = Carpa.Common.DateUtils.StrToDate(MIN_DATE);
            (this.Form.grid.FindColumn("enddate") as DateColumn).MaxValue = Carpa.Common.DateUtils.StrToDate(MAX_DATE);
            (this.Form.grid.FindColumn("enddate") as DateColumn).MinValue = Carpa.Common.DateUtils.StrToDate(MIN_DATE);

            Int32 tmpCompanyFlag = ClientCommonLibrary.Common.AppUtils.ToInt32(this.ServerContext["CompanyFlag"]);
            // A nonzero CompanyFlag makes most company fields read-only; fax number and postcode
            // stay editable.
            if (tmpCompanyFlag != 0)
            {
                this.Form.companyFullName.IsReadOnly = true;
                this.Form.companyName.IsReadOnly = true;
                this.Form.address.IsReadOnly = true;
                this.Form.tel.IsReadOnly = true;
                this.Form.legalMan.IsReadOnly = true;
                this.Form.taxNo.IsReadOnly = true;
                this.Form.bankAndTaxNo.IsReadOnly = true;
                this.Form.unitMemo.IsReadOnly = true;
            }

        }


        private void ddlHy_Change(object sender, EventArgs e)
        {
            IHashObject obj = (IHashObject)this.Form.ddlHy.SelectedItem;
            // Reloads the level grid for the newly picked trade, using trade id 0 when the item
            // has no tradeid.
            this.Form.grdCodeLength.DataSource = this.Service.GetAtypeLength(obj.GetValue<int>("tradeid", 0));
        }

        private void edtYear_KeyDown(object sender, KeyEventArgs e)
        {
            // Marks every key press as handled, so typed keys do not change the year.
            e.Handled = true;
        }

        /// <summary>
        /// 设置本行之后的所有有效行的数据（默认为空的行数据为可添加行，需要将该类数据也设置）
        /// </summary>
        /// <param name="rowIndex">当前行行标</param>
        /// <param name="days">当前行天数</param>
        /// <param name="curDay">开始日期的天</param>
        /// <param name="curDate">当前日期</param>
        private void SetOtherRowData(int rowIndex, int days, int curDay, DateTime curDate)
        {
            DataGrid grid = this.Form.grid;
            IList dataSource = grid.DataSource;
            DateTime preDate;
            HashObject data;
            int year, month, day;
            // curDay and days describe the edited row and stay fixed for the whole loop, so every
            // later row takes the same branch.
            for (int row = rowIndex + 1; row < grid.RowCount; row++)
            {
                // Stops at once when the edited row index is 11 or more, leaving the later rows
                // untouched.
                if (rowIndex + 1 >= 12) break;

                data = (HashObject)dataSource[row];
                // In the whole-month branch, the edited row ended on its month's last day, so each
                // following row covers one calendar month. Example: curDate 2024-02-01 gives
                // 2024-02-01 to 2024-02-29 with 29 days, and curDate then moves to 2024-03-01.
                if (curDay == days)
                {
                    data["startdate"] = DateUtils.DateToStr(curDate);
                    year = curDate.Year;
                    month = curDate.Month;
                    day = System.DateTime.DaysInMonth(year, month);
                    data["enddate"] = DateUtils.DateToStr(new DateTime(year, month, day));
                    data["days"] = day;
                    curDate = curDate.AddMonths(1);
                }
                else
                {
                    // In the partial-month branch, each row starts the day after the previous end
                    // and usually ends on the same day number one month later. Example: a previous
                    // end of 2024-01-25 gives a start of 2024-01-26 and an end of 2024-02-25.
                    // AddMonths uses the month's last day when that day number does not exist.
                    year = curDate.Year;
                    month = curDate.Month;
                    day = curDate.Day;
                    preDate = curDate.AddDays(1);
                    data["startdate"] = DateUtils.DateToStr(preDate);
                    // preDate is reused to hold the last day of the following month; after
                    // December it rolls to January 31 of the next year.
                    if(month<12) preDate = new DateTime(year, month + 1, System.DateTime.DaysInMonth(year,month+1));
                    else preDate = new DateTime(year + 1, 1,31);
                    curDate = curDate.AddMonths(1);
                    if (DateUtils.GetDaysBetween(curDate,preDate )>1)
                    {
                        curDate = preDate;
                    }
                    data["enddate"] =  Carpa.Common.DateUtils.DateToStr(curDate);
                    // The day count includes both ends, hence the +1.
                    data["days"] = DateUtils.GetDaysBetween(curDate, DateUtils.StrToDate(data["startdate"].ToString()).Value) + 1;
                }

                // Uses plain string comparison, which orders dates only when DateToStr gives the
                // same zero-padded year-month-day layout as MAX_DATE. Past the limit, all twelve
                // rows are put back from the last backup, including rows already changed earlier
                // in this loop.
                if (data["startdate"].ToString().CompareTo(MAX_DATE) > 0 || data["enddate"].ToString().CompareTo(MAX_DATE) > 0)
                {
                    Galbenia.Windows.Common.MessageBox.Show(string.Format("起止日期已超过{0}年，修改日期失败。", MAX_YEAR));
                    this.RestorePeriodData();
                    return;
                }

                grid.ModifyRowData(row, data, true);

            }

            // Only a pass that finishes without hitting the limit becomes the new backup, so the
            // next rejected edit returns to this state.
            this.BackUpPeriodData();
        }

        internal void OnCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Only the first period's start date can be edited; every other start follows from the
            // row before it.
            if (e.Column.DataField == "startdate" && e.RowIndex != 0)
                e.Cancel = true;

        }

        internal void OnCellRender(object sender, DataGridCellRenderingEventArgs e)
        {
            int month = 0;
            // An empty month editor counts as 0, so no row is greyed.
            if (this.Form.edtMonth.Text != "")
                month = int.Parse(this.Form.edtMonth.Text.Trim());

            HashObject data = e.RowData as HashObject;
            if (data == null) return;

            // Periods before the chosen start month get a grey background. Example: month 4 greys
            // periods 1 to 3.
            if (int.Parse(data["period"].ToString()) < month)
                e.BackColor = "#00F0F0F0";

            else e.BackColor = "white";
        }

        internal void OnEdtMonthChange(object sender, EventArgs e)
        {
            
           // Rebinding the same data makes OnCellRender run again with the new month.
           this.Form.grid.Refresh(this.Form.grid.DataSource);
        }
         

        internal void OnEdtYearChange(object sender, EventArgs e)
        {
            int year = int.Parse(this.Form.edtYear.Text.Trim());

            // The service answers asynchronously, and the backup is refreshed only once the new
            // year's periods are shown.
            this.Service.LoadDataPeriod(year, delegate(IList result)
            {
                this.Form.grid.Refresh(result);
                this.BackUpPeriodData();
            });
        }

        private void CheckDate(MessageComm MsgComm)
        {
            int i = 0;
            // A zero or negative day count is reported through CheckError. Lengths outside 20 to
            // 40 are only collected as warnings for DoSaveData. Example: 19 days in the second row
            // adds a warning naming period 2.
            for (int row = 0; row < this.Form.grid.DataSource.Count; row ++ )
            {
                i= (this.Form.grid.DataSource[row] as HashObject).GetValue<int>("days");
                UIUtils.CheckError(i < 0,"你设置的第{0}会计期间天数为负数，请重新设置。",row + 1);
                UIUtils.CheckError(i  == 0,"你设置的第{0}会计期间天数为零，请重新设置。",row + 1);
                if(i < 20 || i >40)
                    MsgComm.AddMsg(string.Format("你设置的第 {0} 会计期间不符合会计要求(在20天至40天之内)。",(row + 1)));
            }
        }
        internal void OnAfterDataBind(object sender, EventArgs e)
        {
            for (int i = 0; i < this.Form.grid.RowCount; i ++ )
            {
                IHashObject curData = this.Form.grid.DataSource[i] as IHashObject;
                TimeSpan timespan;
                    // Rebuilds days from the bound dates, counting both ends: 2024-01-01 to
                    // 2024-01-31 gives 31.
                    timespan = DateTime.Parse(curData["enddate"].ToString()) - DateTime.Parse(curData["startdate"].ToString());
                    curData["days"] = timespan.Days + 1;
            }
        }
        internal void DoDayChange(object sender, ColumnChangeEventArgs e)
        {
           
            // An empty or non-positive entry is replaced by the previous value.
            if (string.IsNullOrEmpty(e.Value.ToString()) || ClientCommonLibrary.Common.AppUtils.ToInt32(e.Value.ToString()) <= 0)
            {
                e.Value = e.OldValue;
            }
            else
            {
                int iDay = ClientCommonLibrary.Common.AppUtils.ToInt32(e.Value.ToString());
            } 
        }

        internal void OnLoaded(object sender, EventArgs e)
        {
            // There is nothing to show or back up when no periods are loaded.
            if (this.Form.grid.DataSource.Count == 0) return;

            IHashObject firstRow = (IHashObject)this.Form.grid.DataSource[0];

            this.Form.startdate.Value = firstRow.GetValue<string>("startdate");

            BackUpPeriodData();
        }
 
        internal void OnPrevClick(object sender, EventArgs e)
        {
            string title = "";
            // Going back from the code-length step validates the lengths first. Prev is disabled
            // on the company step by SetVpEnable, so that case has no branch.
            switch (iniStep )
            {
                case InitialStep.SetPeriod:
                    iniStep = InitialStep.SetATypeLength;
                    title = "账套初始设置-科目级长";
                    break;
                case InitialStep.SetATypeLength:
                    CheckAType();
                    iniStep = InitialStep.SelectTrade;
                    title = "账套初始设置-系统设置";
                    break;
                case InitialStep.SelectTrade:
                    iniStep = InitialStep.SetCompany;
                    title = "账套初始设置-公司信息";
                    break;
            }

            this.Form.Title = this.Form.lbltitle.Text = title;

            this.SetVpEnable();
        }

        internal void OnNextClick(object sender, EventArgs e)
        {

            string title = "";
            // Moving on from trade selection fills the level grid for the selected trade, and
            // moving on from code lengths validates them. Next is hidden on the period step, so
            // that case has no branch.
            switch (iniStep)
            {

                case InitialStep.SetCompany:
                    iniStep = InitialStep.SelectTrade;
                    title = "账套初始设置-系统设置";
                    break;

                case InitialStep.SelectTrade:
                    IHashObject item = (IHashObject)this.Form.ddlHy.SelectedItem;
                    SetATypeLevelGrid(item.GetValue<int>("tradeid"), this.Form.grdCodeLength);
                    iniStep = InitialStep.SetATypeLength;
                    title = "账套初始设置-科目级长";
                    break;

                case InitialStep.SetATypeLength:
                    CheckAType();
                    iniStep = InitialStep.SetPeriod;
                    title = "账套初始设置-会计期间设置";
                    break;
            }

            this.Form.Title = this.Form.lbltitle.Text = title;
            
            this.SetVpEnable();
        }

        /// <summary>
        /// Exactly one of the four panels is visible. Finish appears only on the period step, where
        /// Next is hidden, and Prev is disabled only on the company step.
        /// </summary>
        private void SetVpEnable()
        {
            this.Form.vp1.IsVisible = iniStep == InitialStep.SetCompany;
            this.Form.vp2.IsVisible = iniStep == InitialStep.SelectTrade;
            this.Form.vp3.IsVisible = iniStep == InitialStep.SetATypeLength;
            this.Form.vp4.IsVisible =  iniStep == InitialStep.SetPeriod;

            this.Form.btnFinish.IsVisible = iniStep == InitialStep.SetPeriod;
            if (iniStep == InitialStep.SetCompany)
                this.Form.btnPrev.IsEnabled = false;
            else this.Form.btnPrev.IsEnabled = true;

            if (iniStep == InitialStep.SetPeriod)
                this.Form.btnNext.IsVisible = false;
            else this.Form.btnNext.IsVisible = true;
        }

        /// <summary>
        /// Runs once per action. Row 0 gets one codeLengthN column per level returned by the
        /// service; for example, level 2 with length 3 sets codeLength2 to 3.
        /// </summary>
        private void SetATypeLevelGrid(int tradeId, CMXWGrid gridATypeLevel)
        {
            if (gridATypeLevel == null || AtypeLenInited) return;

            IList atypeCodeLen = this.Service.GetATypeLevel(tradeId);

            IHashObject row = gridATypeLevel.GetRowData(0);
            foreach (IHashObject item in atypeCodeLen)
            {
                int level = item.GetValue<int>("level");
                row[string.Format("codeLength{0}",level)] = item.GetValue<int>("codelength");
            }

            gridATypeLevel.ModifyRowData(0, row, true);

            AtypeLenInited = true;
        }

        internal void OnSaveClick(object sender, EventArgs e)
        {
            // Code lengths are validated before the date checks and before any data is collected.
            CheckAType();

            MessageComm MsgComm = new MessageComm();
            CheckDate(MsgComm);
            IHashObject obj = this.Form.SaveData();
            IHashObject tradeItem = (IHashObject)this.Form.ddlHy.SelectedItem;
            obj["TradeAtype"] = tradeItem.GetValue<string>("daltelinpath");
            obj["TradeID"] = tradeItem.GetValue<int>("tradeid");
            obj["Atype"] = this.Form.grdCodeLength.SaveData();
            obj["Year"] = this.Form.edtYear.Text;
            obj["Month"] = this.Form.edtMonth.Text;
            obj["periodDetail"] = this.Form.grid.SaveData();

            // The selection is sent one-based: the first entry is sent as 1, and no selection (-1)
            // is sent as 0.
            obj["grgTypeList"] = this.Form.grgTypeList.SelectedIndex + 1;

            obj["companyfullname"] = this.Form.companyFullName.Text;
            obj["companyname"] = this.Form.companyName.Text;
            obj["address"] = this.Form.address.Text;
            obj["tel"] = this.Form.tel.Text;
            obj["legalman"] = this.Form.legalMan.Text;
            obj["faxno"] = this.Form.faxNo.Text;
            obj["postcode"] = this.Form.postCode.Text;
            obj["taxno"] = this.Form.taxNo.Text;
            obj["bankandtaxno"] = this.Form.bankAndTaxNo.Text;
            obj["unitmemo"] = this.Form.unitMemo.Text;
            DoSaveData(obj,MsgComm);
        }

        private void DoSaveData(IHashObject obj,MessageComm MsgComm)
        {
            // When warnings are pending, a question is added asking whether to set them again.
            // Saving continues only when the answer is not Ok; otherwise the wizard stays open for
            // editing.
            if (MsgComm.HasMsg())
            {
                MsgComm.AddMsg("你需要重新设置吗？");
                MsgComm.ConfirmYesNo();
                MsgComm.OnSettled += delegate(TMessageResult batResult)
                {
                    if (batResult != TMessageResult.Ok) this.DoSaveData2(obj);
                };
            }
            else
            {
                this.DoSaveData2(obj);
            }
        }

        private void DoSaveData2(IHashObject obj)
        {
            // After the service replies, the company name, address and phone are copied to the
            // global parameters, the form closes and the IniConfigOk subscribers run.
            this.Service.SaveData(obj, 
                delegate(bool ok)
                {
                    ClientCommonLibrary.Common.GlobalStaticParams.CompanyName = this.Form.companyFullName.Text;
                    ClientCommonLibrary.Common.GlobalStaticParams.Address = this.Form.address.Text;
                    ClientCommonLibrary.Common.GlobalStaticParams.Telephone = this.Form.tel.Text;
                    this.Form.Close();
                    cgx();
                }
            ); 
        }
        /// <summary>
        /// Levels 2 to 9 must each be 1 to 5, level 1 is checked only through the total, and the
        /// nine lengths together may not exceed 25. Example: 4 plus eight levels of 3 is 28 and
        /// fails; 4 plus eight levels of 2 is 20 and passes.
        /// </summary>
        private void CheckAType()
        {
            IHashObject codeLen = (IHashObject)this.Form.grdCodeLength.DataSource[0];
            int codeLength1 = codeLen.GetValue<int>("codeLength1");
            int codeLength2 = codeLen.GetValue<int>("codeLength2");
            int codeLength3 = codeLen.GetValue<int>("codeLength3");
            int codeLength4 = codeLen.GetValue<int>("codeLength4");
            int codeLength5 = codeLen.GetValue<int>("codeLength5");
            int codeLength6 = codeLen.GetValue<int>("codeLength6");
            int codeLength7 = codeLen.GetValue<int>("codeLength7");
            int codeLength8 = codeLen.GetValue<int>("codeLength8");
            int codeLength9 = codeLen.GetValue<int>("codeLength9");
            UIUtils.CheckError(codeLength2 <= 0 || codeLength2 > 5, "科目编码单级长度只能输入1到5之间的整数，请检查。");
            UIUtils.CheckError(codeLength3 <= 0 || codeLength3 > 5, "科目编码单级长度只能输入1到5之间的整数，请检查。");
            UIUtils.CheckError(codeLength4 <= 0 || codeLength4 > 5, "科目编码单级长度只能输入1到5之间的整数，请检查。");
            UIUtils.CheckError(codeLength5 <= 0 || codeLength5 > 5, "科目编码单级长度只能输入1到5之间的整数，请检查。");
            UIUtils.CheckError(codeLength6 <= 0 || codeLength6 > 5, "科目编码单级长度只能输入1到5之间的整数，请检查。");
            UIUtils.CheckError(codeLength7 <= 0 || codeLength7 > 5, "科目编码单级长度只能输入1到5之间的整数，请检查。");
            UIUtils.CheckError(codeLength8 <= 0 || codeLength8 > 5, "科目编码单级长度只能输入1到5之间的整数，请检查。");
            UIUtils.CheckError(codeLength9 <= 0 || codeLength9 > 5, "科目编码单级长度只能输入1到5之间的整数，请检查。");
            UIUtils.CheckError((codeLength1 + codeLength2 + codeLength3 + codeLength4 + codeLength5 + codeLength6 + codeLength7 + codeLength8 + codeLength9 > 25), "科目编码长度不能超过25，请检查。");
          }
        internal void DoOnChange(object sender, EventArgs e)
        {
            CheckAType();
        }


        internal void OnLoading(object sender, EventArgs e)
        {
            this.Form.Title = this.Form.lbltitle.Text = "账套初始设置-公司信息";
        }

        /// <summary>
        /// Converts both strings and counts days inclusively. A non-negative gap gets one added, so
        /// the same day gives 1; a negative gap gets one subtracted, so -3 becomes -4.
        /// </summary>
        private int GetDaysBetween(string date1, string date2)
        {
            int i;
            i = Carpa.Common.DateUtils.GetDaysBetween(Carpa.Common.DateUtils.StrToDate(date2).Value,
                               Carpa.Common.DateUtils.StrToDate(date1).Value);
            if (i>=0) i++;
            else i--;
            return i;
        }
        internal void OnDateChanged(object sender, ColumnChangeEventArgs e)
        {
            
            DataGrid grid = this.Form.grid;
            int rowIndex = grid.SelectedRowIndex;//当前行号
            HashObject data = (HashObject)this.Form.grid.SelectedRowData;//当前行数据
            // The change is cancelled while either date of the selected row is blank.
            if (string.IsNullOrEmpty(data.GetValue<string>("startdate", "")) || string.IsNullOrEmpty(data.GetValue<string>("enddate", "")))
            {
                e.Cancel = true;
            }
            else
            {
                DateTime startDate = (DateTime)Carpa.Common.DateUtils.StrToDate((data["startdate"]).ToString());
                DateTime endDate = (DateTime)Carpa.Common.DateUtils.StrToDate((data["enddate"]).ToString());
                // Both dates are written back as DateTime values before the day count and the row
                // update.
                data["startdate"] = startDate;
                data["enddate"] = endDate;
                int curRowDays;
                curRowDays= GetDaysBetween((data["startdate"]).ToString(), data["enddate"].ToString());
                data["days"] = curRowDays;
                // When the first row's start is in a different month from its end, the end is
                // moved to the last day of the start month. Example: a start of 2024-03-10 with an
                // end of 2024-02-29 becomes 2024-03-10 to 2024-03-31.
                if (rowIndex == 0 && ((sender) as Column).ColumnName == "startdate")
                {
                    if (startDate.Year != endDate.Year || startDate.Month != endDate.Month)
                    {
                        int day = System.DateTime.DaysInMonth(startDate.Year, startDate.Month);
                        endDate = new DateTime(startDate.Year, startDate.Month,  day);
                        curRowDays = DateUtils.GetDaysBetween(endDate, startDate) + 1;
                        data["enddate"] = endDate;
                        data["days"] = curRowDays;

                        if (data["startdate"].ToString().CompareTo(MAX_DATE) > 0 || data["enddate"].ToString().CompareTo(MAX_DATE) > 0)
                        {
                            Galbenia.Windows.Common.MessageBox.Show(string.Format("起止日期已超过{0}年，修改日期失败。", MAX_YEAR));
                            // Past the limit, the rows are put back from the last backup before
                            // this row is updated.
                            this.RestorePeriodData();
                            return;
                        }
                    }
                }
                grid.ModifyRowData(rowIndex, data, true);

                int curDay = endDate.Day;//本行结束天
                int days = System.DateTime.DaysInMonth(endDate.Year, endDate.Month);//本行结束日期所在月的天数
                DateTime curDate;
                // Whether the edited row ends on a month's last day decides how the later rows are
                // laid out. Example: an end of 2024-01-31 makes 2024-02-01 the next start. An end
                // of 2024-01-25 passes 2024-01-25 itself, and SetOtherRowData starts the next row
                // one day after it.
                if (curDay == days)//说明本行是整月，那么下一时间所在月有效天=下一各月的天数
                {
                    if (endDate.Month < 12)
                        curDate = new DateTime(endDate.Year, endDate.Month + 1, 1);
                    else curDate = new DateTime(endDate.Year>=9999?endDate.Year:endDate.Year + 1, 1, 1);
                }
                else//本行不是整月，那么下一时间所在月有效天=本行实际天数-有效的天
                {
                    curDate = endDate;
                }

                if (curDate.Year >= 9999) return;

                SetOtherRowData(rowIndex, days, curDay, curDate);
            }
           
        }

        /// <summary>
        /// 连续修改之前对数据的备份
        /// </summary>
        private void BackUpPeriodData()
        {
            // Stores a Clone of each of the first twelve rows, so the grid must hold at least
            // twelve rows.
            for (int i = 0; i < 12; i++)
                bakData[i] = this.Form.grid.GetRowData(i).Clone();
        }

        /// <summary>
        /// 恢复备份的数据
        /// </summary>
        private void RestorePeriodData()
        {
            // Puts back a Clone of each stored row rather than the stored object itself, so the
            // backup can serve further rejected edits.
            for (int i = 0; i < 12; i++)
                this.Form.grid.ModifyRowData(i, (bakData[i] as IHashObject).Clone(), true);
        }
        internal void DoBtnPreviewAtypeClick(object sender, EventArgs e)
        {
            IHashObject tradeItem = (IHashObject)this.Form.ddlHy.SelectedItem;
            // No preview is shown without a selected trade that has a positive id.
            if (tradeItem == null || tradeItem.GetValue<int>("tradeid") <= 0) return;

            PreviewAtypeAction action = new PreviewAtypeAction();
            action.Form.PageParams["TradeID"] = tradeItem.GetValue<int>("tradeid");

            action.Form.ShowModal();
        }

        #region 构造函数
        public IniConfigAction(IniConfigForm form) : base(form) { }

        public IniConfigAction() :base() { }
        /// <summary>
        /// Loads the wizard layout from its gaml file.
        /// </summary>
        protected override IniConfigForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<IniConfigForm>
(@"SystemInfo/IniConfig.gaml");
        }
        #endregion
    }
}
