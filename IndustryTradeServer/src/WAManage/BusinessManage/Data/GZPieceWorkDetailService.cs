/*
 * Prepares a page listing GZDbHelp.GetSalaryPiece data for one period and, optionally, one
 * employee. Initialize turns the SelectIndex period into start and end date strings and writes
 * them, with the employee's full name, back into PageParams. It then fills Context with parsed
 * dates, a display string, an allot flag, the first data table and a copy of PageParams. Web
 * methods let the page reload the list, delete an entry, read the current period and check the
 * log-on date against a period.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WAManage.BusinessManage.Data
{
    public class GZPieceWorkDetailService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            var selectIndex = PageParams.GetValue<int>("SelectIndex");
            var eTypeId = PageParams.GetValue<string>("ETypeId");
            var beginTimeString = CommonFunc.GetPeriodToStartDate(selectIndex);
            var endTimeString = CommonFunc.GetPeriodToEndDate(selectIndex);
            // DateTime.Parse throws if the period helpers return text that is not a date.
            Context["Begin"] = DateTime.Parse(beginTimeString);
            Context["End"] = DateTime.Parse(endTimeString);

            PageParams["BeginDate"] = beginTimeString;
            PageParams["EndDate"] = endTimeString;

            var eTypeName = GetETypeName(eTypeId);
            // GetETypeName yields "" when ETypeId is empty or no employee matches, so String01 is
            // then empty.
            PageParams["String01"] = string.IsNullOrEmpty(eTypeName) ? "" : eTypeName;
            // Example: with no employee the text is "begin--end". With one, the employee's name
            // follows the dates.
            Context["PeriodStr"] = (eTypeName.Equals(string.Empty)) ? string.Format("{0}--{1}", beginTimeString, endTimeString) : string.Format("{0}--{1}  内部职员：{2}", beginTimeString, endTimeString, eTypeName);
            var check = CheckAllot(beginTimeString, endTimeString);
            Context["Allot"] = check;
            Context["dataSource"] = GetList(beginTimeString, endTimeString, eTypeId);
            // Cloned after BeginDate, EndDate and String01 are written, so the copy includes them.
            Context["queryParams"] = PageParams.Clone();
        }
        [WebMethod]
        public DataTable GetList(string startdatetemp, string enddatetemp, string szETypeId)
        {
            // Mode 'T' is passed as a char, followed by the date range and the employee id.
            return GZDbHelp.GetSalaryPiece(new object[] { 'T', startdatetemp, enddatetemp, szETypeId });
        }
        private bool CheckAllot(string start, string end)
        {
            var dt = GZDbHelp.GetSalaryDly(start, end);
            // True when GetSalaryDly returns any row for the range.
            return dt.Rows.Count > 0;
        }
        private string GetETypeName(string etypeid)
        {
            if (string.IsNullOrEmpty(etypeid)) return "";
            // Single quotes in the id are doubled before it goes inside the quoted literal.
            string sql = string.Format("select fullname from employee where typeid='{0}'", etypeid.Replace("'", "''"));
            using (DbHelper d = AppUtils.CreateDBHelper())
            {
                var obj = d.ExecuteScalerSQL(sql);
                return (obj == null) ? string.Empty : obj.ToString();
            }
        }
        [WebMethod, NeedSyncProxy]
        public int GetPeriod()
        {
            return CommonFunc.GetPeriod();
        }
        [WebMethod,NeedSyncProxy]
        public void DelSalaryPiece(int id)
        {
            GZDbHelp.DelSalaryPiece(id);
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckLogOnDate(int nPeriod)
        {
            // Tests the current user's log-on date against the given period number.
            return CommonFunc.CheckDateInPeriod(CurrentUser.GetCurrentLogOnDate(), nPeriod);
        }
    }
}
