/*
 * Serves the reminder view for timed OA calls. BindSub lists the current user's active calls that
 * are due, joined to their task subject and summary, and Initialize puts that list in the context.
 * StopTimingCall switches one call off. GetDataSource loads one reminder and, when that reminder
 * is due and still active, moves its next date forward through a procedure.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.WorkTable.BusinessManage.OAMessage {
    public class RemindService : PageService {
        public override void Initialize() {
            base.Initialize();

            Context["subject"] = BindSub();
        }

        [WebMethod]
        public DataTable BindSub() {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                // A left join keeps calls that have no matching task, so their Vchcode becomes 0
                // and their subject and summary become empty strings.
                string sql = @"SELECT c.id,c.FrequencyType, isnull(m.Vchcode,0) as Vchcode, isnull(m.Subject,'') as Subject, 
                                        isnull(m.Summary, '') as Summary 
                                FROM T_OA_TimingCall c LEFT JOIN T_OA_Task m on c.Vchcode = m.Vchcode
	                                     WHERE c.NextDate <= @NextDate and c.Etypeid = @EtypeId and c.iscall = 1";
                // Seconds are set to zero, so a call due later within the current minute is not
                // listed until the next minute; the current user name is compared with Etypeid.
                dbHelper.AddParameter("@NextDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:00"));
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserName());
                return dbHelper.ExecuteSQL(sql);
            }
        }

        [WebMethod]
        public void StopTimingCall(int callId) {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                dbHelper.AddParameter("@Id", callId);
                string sql = "update T_OA_TimingCall set IsCall = 0 where id = @Id";
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        [WebMethod]
        public IHashObject GetDataSource(HashObject param) {
            DataTable dt = OASystemProc.P_BS_OA_Remind(param.GetValue<int>("vchcode", 0));
            if (dt.Rows.Count > 0) {
                IHashObject objList = DbHelper.DataTableFirstRowToObject(dt);
                // A missing iscall counts as active. A due, active call gets its new next date
                // from the update procedure, and an inactive call gets a blank next date.
                if (objList.GetValue<DateTime>("nextdate") <= DateTime.Now && objList.GetValue<int>("iscall", 1) == 1)
                    objList["nextdate"] = OASystemProc.P_BS_OA_UpdateTimerNextDate(param);
                else if (objList.GetValue<int>("iscall", 1) == 0)
                    objList["nextdate"] = "";

                // A frequency type of 0, or a missing one, is reported to the client as inactive.
                if (objList.GetValue<int>("frequencytype", 0) == 0) objList["iscall"] = 0;
                return objList;
            }
            else return new HashObject();
        }
    }
}
