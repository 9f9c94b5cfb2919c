/*
 * Edit page for money stream type entries. Initialize passes the baseData page parameter to the
 * page as EMoneyStreamTypeInfoDetail. The insert and update web methods turn a posted hash into an
 * eight-value parameter array for ReportDAL's add or update procedure. The parent code is derived
 * from the entry's user code, and the direction name is mapped to a sign. RefData clears the
 * base-info cache for one table name.
 */
namespace IndustryTradeServer.FAManage.Report
{
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using Galbenia.XiWa.Script;
    using IndustryTradeServer.FAManage.DAL.Report;
    using System;
    using System.Runtime.CompilerServices;

    public class EMoneyStreamTypeInfoService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            base.Context["EMoneyStreamTypeInfoDetail"] = (HashObject) base.PageParams["baseData"];
        }

        private void RefData()
        {
            string tablename = "t_goodsprop";
            XWProfileCache.Current.InvalidateBaseInfoCache(tablename);
        }

        [WebMethod]
        public void InsertEMoneyStreamTypeInfo(HashObject hashObject)
        {
            // The parent code is the user code minus its last two characters, so "010203" gives
            // "0102". A user code shorter than two characters makes Substring throw.
            string parentCode = hashObject["usercode"].ToString().Substring(0, hashObject["usercode"].ToString().Length - 2);
            // Only a value equal to the string "0" gives "+"; any other value, including a boxed
            // number 0, gives "-".
            string direction = hashObject["directionname"].Equals("0") ? "+" : "-";
            // The first slot holds the id, which is 0 for an insert. The update builds the same
            // layout with the real id.
            object[] parameters = new object[] { 0, parentCode, hashObject["usercode"], hashObject["name"], direction, 0, 0, 0 };
            ReportDAL.P_XIWA_AddMoneyStreamType(parameters);
        }

        [WebMethod]
        public void UpdateEMoneyStreamTypeInfo(HashObject hashObject)
        {
            int id = int.Parse(hashObject["id"].ToString());
            // int.Parse throws on a non-numeric id, and an id of 0 or less skips the update
            // without any message.
            if (id > 0)
            {
                string parentCode = hashObject["usercode"].ToString().Substring(0, hashObject["usercode"].ToString().Length - 2);
                string direction = hashObject["directionname"].Equals("0") ? "+" : "-";
                object[] parameters = new object[] { id, parentCode, hashObject["usercode"], hashObject["name"], direction, 0, 0, 0 };
                ReportDAL.P_XIWA_UpdateMoneyStreamType(parameters);
            }
        }
    }
}
