/*
 * Builds the view page of one task bill. Initialize reads the query params, then fills Context
 * with the bill's attachments, joiners and principals, and writes three rights flags back into
 * queryParams. Most web methods forward unchanged to a shared AddInceptService. IsPartaker,
 * GetPower and GetOver answer rights questions for the current user straight from T_OA_Partaker.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WorkTable.BusinessManage.TaskBill
{
    /// <summary>
    /// 领取任务: a task bill (vchtype 501) as its principals (PartakerType 1) and joiners
    /// (PartakerType 2) see it. The bill, its attachments, partakers and reminders are read as
    /// AddInceptService reads them; the rights follow PostilService: a joiner who has not yet
    /// answered (Active 0) may acknowledge, a principal may complete.
    /// </summary>
    public class QueryGetTaskService : CommonServer.Report.BaseReportService
    {
        /// <summary>
        /// Every forwarding method below calls this one instance, so they all behave as
        /// AddInceptService does.
        /// </summary>
        readonly AddInceptService incept = new AddInceptService();

        public override void Initialize()
        {
            // Runs first because every following line reads queryParams, including the bill's
            // vchcode.
            SetQueryParams();
            Context["queryParams"] = queryParams;
            Context["IsGM"] = CommonFunc.IsGM();
            Context["IsCMSQ"] = CommonFunc.IsCMSQ();
            int vchcode = queryParams.GetValue<int>("vchcode");
            // The "date" key holds the attachment table that GetAffix returns, not a date. The
            // whole query param set is passed as its HashObject.
            Context["date"] = GetAffix((HashObject)queryParams);
            Context["joiner"] = GetPartaker(vchcode, 2);
            Context["principal"] = GetPartaker(vchcode, 1);
            Context["title"] = "查看任务单";
            // These three flags go into queryParams, not Context. getPower is true only for a
            // joiner who has not answered yet, and overPower carries GetPower's 0/1/2 code.
            queryParams["IsOverTask"] = GetIsOver(vchcode);
            queryParams["getPower"] = IsPartaker(vchcode, 2, true);
            queryParams["overPower"] = GetPower(vchcode);
        }

        /// <summary>The current user is a partaker of the kind (one who has not answered yet, when unanswered is set).</summary>
        private bool IsPartaker(int vchcode, int partakerType, bool unanswered)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", vchcode);
                dbHelper.AddParameter("@PartakerType", partakerType);
                // Rows are matched on the current user's id in Etypeid.
                dbHelper.AddParameter("@Etypeid", CurrentUser.GetCurrentUserId());
                // With 0, the Active test drops out of the where clause, so any partaker of the
                // kind counts; with 1, only rows still at Active 0 count.
                dbHelper.AddParameter("@Unanswered", unanswered ? 1 : 0);
                return dbHelper.ExecuteIntSQL(@"select count(1) from T_OA_Partaker where VchType = 501 and Vchcode = @Vchcode
                                                and PartakerType = @PartakerType and Etypeid = @Etypeid and (@Unanswered = 0 or Active = 0)") > 0;
            }
        }

        /// <summary>
        /// 完成权限: 0 for one who is no principal; 1 once every joiner has answered (as PostilService
        /// tells the principals); 2 while a joiner has not.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public int GetPower(int vchcode)
        {
            // A non-principal stops here with 0, before joiners are counted.
            if (!IsPartaker(vchcode, 1, false))
                return 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", vchcode);
                // Example: a principal on a bill with two joiners, one still at Active 0, gets 2;
                // once both have answered, 1. A bill with no joiners counts 0 and also gives 1.
                return dbHelper.ExecuteIntSQL(@"select count(1) from T_OA_Partaker where VchType = 501 and Active = 0
                                                and PartakerType = 2 and Vchcode = @Vchcode") == 0 ? 1 : 2;
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool GetOver(int Vchcode)
        {
            // Unlike GetPower, this only tells whether the current user is a principal of the
            // bill. Joiners' answers are not looked at.
            return IsPartaker(Vchcode, 1, false);
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetReadSource(int vchcode)
        {
            return incept.GetReadSource(vchcode);
        }

        [WebMethod, NeedSyncProxy]
        public bool IsCallDate(int Vchcode)
        {
            return incept.IsCallDate(Vchcode);
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetExigenceType(HashObject hs)
        {
            return incept.GetExigenceType(hs);
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetTimingCall(HashObject hs)
        {
            return incept.GetTimingCall(hs);
        }

        [WebMethod, NeedSyncProxy]
        public string GetAccout()
        {
            return incept.GetAccout();
        }

        [WebMethod, NeedSyncProxy]
        public void SaveCallDate(HashObject hs)
        {
            incept.SaveCallDate(hs);
        }

        [WebMethod, NeedSyncProxy]
        public void DeleCallDate(int vchcode)
        {
            incept.DeleCallDate(vchcode);
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetTimerMessage(int Vchcode)
        {
            return incept.GetTimerMessage(Vchcode);
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetAffix(HashObject hs)
        {
            return incept.GetAffix(hs);
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetDateRefresh(HashObject hs)
        {
            return incept.GetDateRefresh(hs);
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetPartaker(int Vchcode, int PartakerType)
        {
            return incept.GetPartaker(Vchcode, PartakerType);
        }

        [WebMethod, NeedSyncProxy]
        public int GetIsOver(int vchcode)
        {
            return incept.GetIsOver(vchcode);
        }
    }
}
