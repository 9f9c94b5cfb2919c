/*
 * Backs a piece-work wage entry page for one accounting period. Initialize turns the period index
 * into start and end dates and builds a header line from the dates, the period and an optional
 * employee name. It also flags whether daily piece records exist and loads the piece-work list
 * through GZDbHelp. The web methods let the page reload the list, delete an entry, read the
 * current period and check that the logon date falls inside a period.
 */
using System;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;

namespace IndustryTradeServer.WAManage.BusinessManage.Data
{
    public class GZPieceWorkInputService : PageService
    {
        /// <summary>
        /// 初始化页面
        /// </summary>  
        public override void Initialize()
        {
            base.Initialize();
            int nperiod = PageParams.GetValue<int>("SelectIndex");
            string etypeid = PageParams.GetValue<string>("ETypeId", "00000");

            string BeginDate = CommonFunc.GetPeriodToStartDate(nperiod);
            string EndDate = CommonFunc.GetPeriodToEndDate(nperiod);

            Context["Begin"] = DateTime.Parse(BeginDate);
            Context["End"] = DateTime.Parse(EndDate);

            // Dates posted by the caller take precedence for the list and the header. PageParams
            // is then overwritten with the period bounds, so the cloned queryParams carry the
            // period dates rather than the posted ones.
            string startdatetemp = PageParams.GetValue<string>("BeginDate", BeginDate);
            string enddatetemp = PageParams.GetValue<string>("EndDate", EndDate);

            PageParams["BeginDate"] = BeginDate;
            PageParams["EndDate"] = EndDate;

            // szETypeId is read without a default, unlike etypeid. The name is looked up only when
            // etypeid is neither 00000 nor empty.
            string szETypeId = PageParams.GetValue<string>("ETypeId");
            Context["PeriodStr"] = string.Format("{0}--{1}   会计期间：{2}      {3}",
                            startdatetemp, enddatetemp, 
                            MonthCommon.FormatSimplePeriod(nperiod),                            
                            (etypeid == "00000" || etypeid == "") ? "" : ("内部职员：" + GetETypeName(szETypeId)));

            //预警 未计件台数
            bool bIsAllot = CheckAllot(nperiod);
            Context["Allot"] = bIsAllot;

            Context["dataSource"] = GetList(startdatetemp,enddatetemp,etypeid); //查询

            Context["queryParams"] = PageParams.Clone();
        }

        /// <summary>
        /// 获取会计期间
        /// </summary>        
        [WebMethod, NeedSyncProxy]
        public int GetCWPeriod()
        {
            return CommonFunc.GetPeriod();
        }

        [WebMethod]
        public DataTable GetList(string startdatetemp,string enddatetemp,string szETypeId)
        {
            return GZDbHelp.GetSalaryPiece('T',startdatetemp, enddatetemp, szETypeId);
        }

        /// <summary>
        /// 判断是否有日计件
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CheckAllot(int period)
        {
            // Returns true when GZDbHelp returns any daily piece record between the period's start
            // and end dates.
            string StartDate = CommonFunc.GetPeriodToStartDate(period);
            string EndDate = CommonFunc.GetPeriodToEndDate(period);

            DataTable dt = GZDbHelp.GetSalaryDly(StartDate,EndDate);
            return dt.Rows.Count > 0;
        }

        private string GetETypeName(string etypeid)
        {
            // An empty id gives an empty name without running a query.
            if (string.IsNullOrEmpty(etypeid))
                return "";

            string sql = "select fullname from employee where typeid=@typeid";

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@typeid", etypeid);
                // If no employee row matches, ExecuteScalerSQL may return null, which gives an
                // empty name.
                return Convert.ToString(dbHelper.ExecuteScalerSQL(sql));
            }
        }


        /// <summary>
        /// 获取会计期间
        /// </summary>        
        [WebMethod, NeedSyncProxy]
        public int GetPeriod()
        {
            return CommonFunc.GetPeriod();
        }

        /// <summary>
        /// 删除计件工资
        /// </summary>        
        [WebMethod, NeedSyncProxy]
        public void DelSalaryPiece(int id)
        {
            GZDbHelp.DelSalaryPiece(id);
        }

        /// <summary>
        /// 判断登陆日期是否在期间内
        /// </summary>
        /// <returns>日期</returns>
        [NeedSyncProxy, WebMethod]
        public bool CheckLogOnDate(int nPeriod)
        {
            return CommonFunc.CheckDateInPeriod(CurrentUser.GetCurrentLogOnDate(), nPeriod);
        }       
    }
}
