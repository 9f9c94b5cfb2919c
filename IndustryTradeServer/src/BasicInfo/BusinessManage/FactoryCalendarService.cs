/*
 * Backs the factory work calendar page. Holiday reads and changes go straight to stored-procedure
 * wrappers. GetDataCalendarList builds a month grid in memory as a DataTable with one column per
 * weekday. It gets the month length from SetMaxDayNum, then walks days 1..N. SetWeekDay places
 * each day in the current week row, and a new row starts after each Saturday. GetYearList and
 * GetMonthList build fixed id lists for year and month pickers.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    /// <summary>
    /// 工厂日历设置
    /// </summary>
    public class FactoryCalendarService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        public DataTable GetHoliday(string date)
        {
            return BaseInfoProc.P_Sc_WorkCalendar("LS", date);
        }

        [WebMethod]
        public bool InsertOrDeleteHoliday(string cmode, string date, int lmode)
        {
            // cmode, date and lmode pass through to P_Sc_WorkCalendarAdd unchanged, and its bool
            // result is returned as-is.
            return BaseInfoProc.P_Sc_WorkCalendarAdd(cmode, date, lmode);
        }

        [WebMethod]
        public DataTable GetDataCalendarList(DateTime nowday)
        {

            DataTable dt = new DataTable();
            int month = nowday.Month;
            int daynum = 0;
            int year = nowday.Year;
            // The starting value 0 is overwritten for every month 1-12, which is the only range
            // DateTime.Month produces.
            daynum = SetMaxDayNum(month, daynum, year);
            int day = 1;
            // Up to seven week rows are allowed, and the day > daynum return normally ends the
            // loop first. A row is added before that check, so a month whose last day is a
            // Saturday comes back with one trailing empty row.
            for (int j = 0; j <= 6; j++)
            {
                dt.Rows.Add();
                for (int i = 0; i < 7; i++)
                {
                    // day is still 1 only on the very first pass, so the seven weekday columns are
                    // created once, in Sunday-to-Saturday order, which SetWeekDay's indexes depend
                    // on.
                    if (day == 1)
                    {
                        dt.Columns.Add("Sunday");
                        dt.Columns.Add("Monday");
                        dt.Columns.Add("Tuesday");
                        dt.Columns.Add("Wednesday");
                        dt.Columns.Add("Thursday");
                        dt.Columns.Add("Friday");
                        dt.Columns.Add("Saturday");
                    }
                    if (day > daynum)
                    {
                        return dt;
                    }
                    // The date is rebuilt from "year-month-day" text only so its DayOfWeek can
                    // pick the column.
                    DateTime daydt = Convert.ToDateTime(string.Format("{0}-{1}-{2}", year, month, day));
                    daydt = SetWeekDay(dt, day, j, daydt);
                    day++;
                    // Breaking after Saturday moves the next day to the start of a new row. For
                    // example, if the 1st is a Thursday, row 0 holds days 1-3 in columns 4-6 and
                    // breaks at i = 2, so day 4 starts row 1 under Sunday.
                    if (daydt.DayOfWeek == DayOfWeek.Saturday)
                    {
                        break;
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Maps DayOfWeek to a column index, from Sunday 0 through Saturday 6, and writes the day
        /// number into that cell of row j. It returns daydt unchanged.
        /// </summary>
        private static DateTime SetWeekDay(DataTable dt, int day, int j, DateTime daydt)
        {
            switch (daydt.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    dt.Rows[j][1] = day;
                    break;
                case DayOfWeek.Tuesday:
                    dt.Rows[j][2] = day;
                    break;
                case DayOfWeek.Wednesday:
                    dt.Rows[j][3] = day;
                    break;
                case DayOfWeek.Thursday:
                    dt.Rows[j][4] = day;
                    break;
                case DayOfWeek.Friday:
                    dt.Rows[j][5] = day;
                    break;
                case DayOfWeek.Saturday:
                    dt.Rows[j][6] = day;
                    break;
                case DayOfWeek.Sunday:
                    dt.Rows[j][0] = day;
                    break;
            }
            return daydt;
        }

        /// <summary>
        /// Returns the number of days in the month. For February only year % 4 is tested, so 2024
        /// gives 29 and 2023 gives 28. For a month outside 1-12 the passed-in daynum comes back
        /// unchanged.
        /// </summary>
        private static int SetMaxDayNum(int month, int daynum, int year)
        {
            switch (month)
            {
                case 1: daynum = 31; break;
                case 2:
                    if (year % 4 == 0)
                        daynum = 29;
                    else daynum = 28;
                    break;
                case 3: daynum = 31; break;
                case 4: daynum = 30; break;
                case 5: daynum = 31; break;
                case 6: daynum = 30; break;
                case 7: daynum = 31; break;
                case 8: daynum = 31; break;
                case 9: daynum = 30; break;
                case 10: daynum = 31; break;
                case 11: daynum = 30; break;
                case 12: daynum = 31; break;
            }
            return daynum;
        }

        [WebMethod]
        public DataTable GetYearList()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("id");
            // 51 rows, holding the years 2000 through 2050 inclusive in column "id".
            for (int i = 0; i <= 50; i++)
            {
                dt.Rows.Add();
                dt.Rows[i][0] = 2000 + i;
            }
            return dt;
        }

        [WebMethod]
        public DataTable GetMonthList()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("id");
            // 12 rows, holding the month numbers 1 to 12.
            for (int i = 0; i < 12; i++)
            {
                dt.Rows.Add();
                dt.Rows[i][0] = i + 1;
            }
            return dt;
        }

    }

}
