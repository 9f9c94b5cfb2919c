/*
 * Seeds the page with the current period's start and end dates, then Save writes one work-calendar
 * entry per day from start to end. For each day, the day-of-week switch picks the matching
 * checkbox flag and a helper adjusts the mode string and holiday type passed by ref.
 * P_Sc_WorkCalendarAdd is called with the day's values, and the loop stops at the first call that
 * fails. Weekday helpers use holiday type 0 and weekend helpers use type 1; an unchecked day
 * changes only the mode string.
 */
using System;
using ServerCommonLibrary;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    public class CalenderSetService: PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The default range the page shows is the start and end of the current period, as
            // CommonFunc computes them.
            Context["StartDate"] = ServerCommonLibrary.Common.CommonFunc.CurrJxcPeriodToStartDate();
            Context["EndDate"] = ServerCommonLibrary.Common.CommonFunc.CurrJxcPeriodToEndDate();
        }

        /// <summary>
        /// <param name="wk1">星期一选中标识</param>
        /// <param name="wk2">星期二选中标识</param>
        /// <param name="wk3">星期三选中标识</param>
        /// <param name="wk4">星期四选中标识</param>
        /// <param name="wk5">星期五选中标识</param>
        /// <param name="wk6">星期六选中标识</param>
        /// <param name="wk7">星期日选中标识</param>
        /// </summary>
        [WebMethod]
        public bool Save(DateTime start, DateTime end, bool wk1, bool wk2, bool wk3, bool wk4, bool wk5, bool wk6, bool wk7)
        {
            // The end date is included: start Mon 1st to end Mon 8th gives 8 days. If end is
            // before start, nothing is written and the method returns true.
            int iPQty = (end - start).Days + 1; //要保存的日历的天数
            // The loop advances this date itself, and only after a successful write, so each call
            // covers exactly one day.
            DateTime saveDate = start;
            bool Result = false;
            // Declared outside the loop and never reset, so an unchecked day sends whatever value
            // the previous day left, or -1 if no checked day has come yet. Example: Sat checked,
            // then Sun unchecked gives lmode 1 for both days.
            int lmode = -1; //假日类型
            for (int k = 1; k <= iPQty; k++)
            {
                // Reset to "L" for every day. The day's helper changes it to "D" only when that
                // day's flag is off.
                String cmode = "L";
                switch (saveDate.DayOfWeek)
                {
                    //Monday        星期一
                    case System.DayOfWeek.Monday:
                        SetMonday(wk1, ref lmode, ref cmode);
                        break;
                    //Tuesday       星期二
                    case System.DayOfWeek.Tuesday:
                        SetTuesday(wk2, ref lmode, ref cmode);
                        break;
                    //Wednesday     星期三
                    case System.DayOfWeek.Wednesday:
                        SetWednesday(wk3, ref lmode, ref cmode);
                        break;
                    //Thursday      星期四
                    case System.DayOfWeek.Thursday:
                        SetThursday(wk4, ref lmode, ref cmode);
                        break;
                    //Friday        星期五
                    case System.DayOfWeek.Friday:
                        SetFriday(wk5, ref lmode, ref cmode);
                        break;
                    //Saturday      星期六
                    case System.DayOfWeek.Saturday:
                        SetSaturday(wk6, ref lmode, ref cmode);
                        break;
                    //Sunday        星期日
                    case System.DayOfWeek.Sunday:
                        SetSunnday(wk7, ref lmode, ref cmode);
                        break;
                    default:
                        break;
                }
                // The date is sent as a culture-dependent short date string, not as a DateTime.
                Result = BaseInfoProc.P_Sc_WorkCalendarAdd(cmode, saveDate.ToShortDateString(), lmode);
                // On the first failure the method returns false at once. Days written by earlier
                // calls in this loop are not undone here.
                if (Result)
                {
                    saveDate = saveDate.AddDays(1);
                }
                else
                    return false;
            }
            return true;
        }

        //星期日
        private static void SetSunnday(bool wk7, ref int lmode, ref String cmode)
        {
            // A checked Sunday sets holiday type 1 and keeps mode "L". An unchecked Sunday sets
            // mode "D" and leaves lmode unchanged.
            if (wk7)
                lmode = 1;
            else
                cmode = "D";
        }

        //星期六
        private static void SetSaturday(bool wk6, ref int lmode, ref String cmode)
        {
            // Same rule as Sunday: checked gives type 1, unchecked gives mode "D".
            if (wk6)
                lmode = 1;
            else
                cmode = "D";
        }

        //星期五
        private static void SetFriday(bool wk5, ref int lmode, ref String cmode)
        {
            // Weekday rule: checked gives type 0 with mode "L", and unchecked gives mode "D" with
            // lmode untouched.
            if (wk5)
                lmode = 0;
            else
                cmode = "D";
        }

        //星期四
        private static void SetThursday(bool wk4, ref int lmode, ref String cmode)
        {
            // Same weekday rule as Friday, driven by wk4.
            if (wk4)
                lmode = 0;
            else
                cmode = "D";
        }

        //星期三
        private static void SetWednesday(bool wk3, ref int lmode, ref String cmode)
        {
            // Same weekday rule as Friday, driven by wk3.
            if (wk3)
                lmode = 0;
            else
                cmode = "D";
        }

        //星期二
        private static void SetTuesday(bool wk2, ref int lmode, ref String cmode)
        {
            // Same weekday rule as Friday, driven by wk2.
            if (wk2)
                lmode = 0;
            else
                cmode = "D";
        }

        //星期一
        private static void SetMonday(bool wk1, ref int lmode, ref String cmode)
        {
            // Same weekday rule as Friday, driven by wk1.
            if (wk1)
                lmode = 0;
            else
                cmode = "D";
        }
    }
}
