/*
 * Two web methods for a sub-column page. GetSonColAtype runs the ReportDAL procedure and
 * repackages its return code and table. CheckBasicIsGroup tells whether a record in a basic-data
 * table, chosen by a one-letter mode, has child records.
 */
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report
{
    public class DlaSonColAtypeService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [NeedSyncProxy, WebMethod]
        public IHashObject GetSonColAtype(IHashObject param)
        {
            IHashObject rt = new HashObject();
            DefaultProcReturnValue currentGrid = ReportDAL.P_CW_GetSonColAtype(param);
            // The client reads the procedure's return code under "value" and its rows under
            // "table".
            rt.Add("value", currentGrid.retCode);
            rt.Add("table", currentGrid.retDataTable);
            return rt;
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckBasicIsGroup(string typeid, string cmode)
        {
            string t = "";
            bool flag = false;
            // Id '00000' is answered false without touching the database.
            if (typeid == "00000")
                return false;
            else
            {
                // The mode picks the table: C and S share btype, P uses ptype, K stock, D
                // department, E employee, H brandtype and A atypecw. Each query looks for the same
                // id with a non-zero sonnum.
                if (cmode == "C" || cmode == "S")
                    t = "select * from btype where typeid = @typeid and sonnum <> 0 and typeid <> '00000'";
                else if (cmode == "P")
                    t = "select * from ptype where typeid = @typeid and sonnum <> 0 and typeid <> '00000'";
                else if (cmode == "K")
                    t = "select * from stock where typeid = @typeid and sonnum <> 0 and typeid <> '00000'";
                else if (cmode == "D")
                    t = "select * from department where typeid = @typeid and sonnum <> 0 and typeid <> '00000'";
                else if (cmode == "E")
                    t = "select * from employee where typeid = @typeid and sonnum <> 0 and typeid <> '00000'";
                else if (cmode == "H")
                    t = "select * from brandtype where typeid = @typeid and sonnum <> 0 and typeid <> '00000'";
                else if (cmode == "A")
                    t = "select * from atypecw where typeid = @typeid and sonnum <> 0 and typeid <> '00000'";

                using (DbHelper dbhelper = AppUtils.CreateDBHelper())
                {
                    // The id is bound as a parameter, not spliced into the SQL text.
                    dbhelper.AddParameter("@typeid", typeid);
                    // Any returned row means the record has children. For example, an id whose
                    // btype row has sonnum 3 gives true, and sonnum 0 gives false.
                    flag = dbhelper.ExecuteSQL(t).Rows.Count > 0;
                }
                return flag;
            }
        }
    }
}
