/*
 * OA guide page service. Initialize runs base initialization, stores the current Jxc period and
 * sets BeginDate and EndDate in Context through CalcDate. The web methods check function rights,
 * return the current Jxc period's start and end dates, fetch unread messages for the logged-on
 * user newer than a given id, mark a message read and store a flag in system setting 126.
 */
using System;
using System.Linq;
using System.Web;
using Carpa.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer;
using System.Data;

namespace IndustryTradeServer.WorkTable
{
    public class OAGuiderService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            HashObject queryParams = new HashObject();
            queryParams["VchType"] = 0;
            queryParams["BTypeId"] = "00000";
            queryParams["ETypeId"] = "00000";
            queryParams["BeginDate"] = CommonFunc.GetPeriodToStartDate(CommonFunc.GetPeriod());
            queryParams["EndDate"] = CurrentUser.GetCurrentLogOnDate();
            Context["JxcPeriod"] = CommonFunc.GetJxcPeriod();

            CalcDate();
        }

        /// <summary>
        /// When the logon date is before the opening date, the range runs from the logon date to
        /// the end of the current period; otherwise from the opening date to the logon date. Both
        /// strings must parse with DateTime.Parse or it throws.
        /// </summary>
        private void CalcDate()
        {
            string openDate = CommonFunc.GetOpenDate();
            if (DateTime.Parse(CurrentUser.GetCurrentLogOnDate()) < DateTime.Parse(openDate))
            {
                Context["BeginDate"] = CurrentUser.GetCurrentLogOnDate();
                Context["EndDate"] = CommonFunc.GetPeriodToEndDate(CommonFunc.GetPeriod());
            }
            else
            {
                Context["BeginDate"] = openDate;
                Context["EndDate"] = CurrentUser.GetCurrentLogOnDate();
            }
        }
        [WebMethod]
        public IHashObject HasLimit(int functionNo)
        {
            IHashObject result = new HashObject();
            // Without the right this throws with message 8044, so a returned object always has
            // hasLimit true, along with the detail limit string.
            if (!CommonFunc.GetLimit(functionNo))
                throw new Exception(CommonFunc.GetMessage(8044));
            result["hasLimit"] = true;
            result["detailLimit"] = CommonFunc.GetDetailLimitString(functionNo);

            return result;
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CheckLimit(int functionNo)
        {
            // Unlike HasLimit, this reports a missing right as false instead of throwing.
            return CommonFunc.GetLimit(functionNo);
        }

        [WebMethod]
        [NeedSyncProxy]
        public string CurrJxcPeriodToStartDate()
        {
            return CommonFunc.CurrJxcPeriodToStartDate();
        }

        [WebMethod]
        [NeedSyncProxy]
        public string CurrJxcPeriodToEndDate()
        {
            return CommonFunc.CurrJxcPeriodToEndDate();
        }

        /// <summary>
        /// Returns rows for the current user name with id greater than maxId, ordered by time, so a
        /// caller passing the highest id it has seen gets only newer messages; maxId 0 returns
        /// every row with a positive id. Sender 00000 is shown as 系统 in sfullname.
        /// </summary>
        [WebMethod]
        public IHashObject GetNoReadMessage(int maxId, int callIndex)
        {
            IHashObject ret = new HashObject();
            DataTable dt = new DataTable();
            using (DbHelper dh = AppUtils.CreateDBHelper())
            {
                dh.AddParameter("@Receiver", CurrentUser.GetCurrentUserName());
                dh.AddParameter("@id", maxId);
                dt = dh.ExecuteSQL("select t.ID,CreateTime as time,Sender,\r\n" +
                                                        "case when t.Sender = '00000' then '系统' else  Sender end as sfullname,\r\n" +
                                                        "Receiver, Content,[Type],vchcode,vchtype,FunctionNo,MenuName,DllName,PageName\r\n" +
                                                        "from dbo.T_OA_NotReadMessage t " +
                                                        "                                                        where Receiver = @Receiver and\r\n" +
                                                        "                                                              t.id > @id        \r\n" +
                                                        "order by [time]");
            }

            ret["dt"] = dt;
            // callIndex is returned unchanged next to the rows, which lets the caller match each
            // reply to its call.
            ret["callIndex"] = callIndex;
            return ret;
        }

        [WebMethod]
        public void SetMessageRead(int id)
        {
            OASystemProc.P_BS_OA_SetMessageRead(id);
        }

        [WebMethod]
        public void SetSysCon(bool stats)
        {
            // true is stored as 1 and false as 0.
            CommonFunc.SetSysCon(126, stats == true ? 1 : 0);
        }

    }
}
