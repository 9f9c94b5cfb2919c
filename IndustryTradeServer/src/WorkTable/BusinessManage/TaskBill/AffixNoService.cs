/*
 * Checks and generates attachment numbers. GetAffixNo returns true when the procedure's result is
 * above zero. GetNewAffixNo counts existing numbers for the current logon date, with prefix RW
 * when vchtype is 501 and SQ for any other value. It then raises the counter until CheckNo finds
 * no row matching the number that GetNo builds.
 */
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.WorkTable.BusinessManage.TaskBill
{
    public class AffixNoService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [NeedSyncProxy]
        [WebMethod]
        public bool GetAffixNo(string affixNo, int vchtype)
        {
            return OASystemProc.T_OA_GetAffixNo(affixNo, vchtype) > 0;
        }

        [NeedSyncProxy]
        [WebMethod]
        public string GetNewAffixNo(int vchtype)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Matching rows must fall on the logon date, from midnight up to the start of the
                // next day.
                string wSel = @"Select count(*) from T_OA_AFFIX  WHERE Vchtype = @Vchtype and affixno like '{0}FJ-%-%' and
                                [date] > CONVERT(datetime, @Date) and [date] < DATEADD(day, 1, CONVERT(datetime, @Date))";

                // Only the prefix is formatted into the LIKE pattern, giving RWFJ-%-% or SQFJ-%-%,
                // while type and date stay parameters.
                wSel = string.Format(wSel, vchtype == 501 ? "RW" : "SQ");

                dbHelper.AddParameter("@Vchtype", vchtype);

                dbHelper.AddParameter("@Date", CurrentUser.GetCurrentLogOnDate());

                int i = dbHelper.ExecuteIntSQL(wSel);

                // The do-while adds at least one, so a count of 2 first tries counter 3, and each
                // taken number adds one more.
                do
                {
                    i = i + 1;
                }
                while (CheckNo(dbHelper, GetNo(i, vchtype), vchtype) == true);

                return GetNo(i, vchtype);
            }
        }

        private string GetNo(int i, int vchtype)
        {
            // The counter is padded and cut to its last five digits: 3 gives "00003", while 123456
            // gives "23456".
            string wNum = ("0000" + i).ToString();

            return string.Format("{0}FJ-{1}-{2}", vchtype == 501 ? "RW" : "SQ",CurrentUser.GetCurrentLogOnDate().ToString(), wNum.Substring(wNum.Length - 5, 5));
        }

        private bool CheckNo(DbHelper dbHelper, string number, int vchtype)
        {
            string wSel = @"if exists (Select affixno from T_OA_AFFIX where Vchtype = @Vchtype and affixno = @AffixNo) 
                                select 1 
                            else 
                                select 0";

            dbHelper.AddParameter("@Vchtype", vchtype);

            dbHelper.AddParameter("@AffixNo", number);

            return (dbHelper.ExecuteIntSQL(wSel) == 1);
        }
    }
}
