/*
 * Reads and saves which voucher types are visible for a given mode in t_jxc_dayvchtype. GetDetail
 * joins that table with dbo.GetVchtype() to list each type with its name and visible flag, plus a
 * selectedChar column that shows a check mark when visible is 1. SaveConfig writes the visible
 * flags back, one update per list item, inside one transaction that is committed only after every
 * update has matched a row.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;

namespace CommonServer.CommonBox
{
    public class InvoiceVchSetService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        public DataTable GetDetail(string lmode)
        {
            string sql = "";
            // The mode is padded with four zeros to form the stored typeid, e.g. lmode "7" gives
            // "00007", which is bound as the @typeid parameter.
            string typeid = "0000" + lmode;

            // Modes 7 and 8 sort by b.typeid; any other mode instead filters out vchtypes 166, 168
            // and 161 and applies no ordering.
            if (lmode == "7")
                sql = "SELECT a.vchtype, case a.[visible] when 1 then '√' else '' end as selectedChar ,b.name,a.visible,b.typeid from t_jxc_dayvchtype as a,dbo.GetVchtype() as b where a.vchtype=b.vchtype and a.typeid = @typeid order by b.typeid";
            else if (lmode == "8")
            {
                // Mode 8 also admits typeid 00009 rows of four vchtypes under an OR, then excludes
                // a fixed vchtype list before ordering by typeid.
                sql = "SELECT a.vchtype,b.name,a.visible,b.typeid,   case a.[visible] when 1 then '√' else '' end as selectedChar from t_jxc_dayvchtype as a,dbo.GetVchtype() as b  where a.vchtype=b.vchtype AND (a.typeid = @typeid OR (a.typeid IN('00009') AND a.vchtype IN(184,185,189,214)) )";
                sql += " AND a.vchtype NOT IN (172,173,182,183,184,185,189,214)";
                sql += " order by b.typeid";
            }
            else
                sql = "SELECT a.vchtype,b.name,a.visible,  case a.[visible] when 1 then '√' else '' end as selectedChar from t_jxc_dayvchtype as a,dbo.GetVchtype() as b where a.vchtype=b.vchtype and a.vchtype <> 166 and a.vchtype <>168 and a.vchtype <> 161 and a.typeid = @typeid";

            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@typeid", typeid);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        [WebMethod]
        public bool SaveConfig(object[] list,string lmode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.BeginTransaction();

                for (int i = 0; i < list.Length; i++)
                {
                    // Each item must be an IHashObject carrying vchtype and visible; any other
                    // item fails this cast.
                    IHashObject h = (IHashObject)list[i];
                    string sql = "";
                    // Rows for vchtypes 184, 185, 189 and 214 are updated under typeid 9 whatever
                    // lmode is; all others use lmode converted to an integer, e.g. lmode "7"
                    // updates typeid 7.
                    if (h.GetValue<string>("vchtype") == "184" || h.GetValue<string>("vchtype") == "185" || h.GetValue<string>("vchtype") == "189" || h.GetValue<string>("vchtype") == "214")
                    {
                        sql = string.Format("update t_jxc_dayvchtype set visible = {0}  where vchtype = {1}  and typeid ={2}", h.GetValue<int>("visible"), AppUtils.ToInt32(h.GetValue<string>("vchtype")), 9);
                    }
                    else
                    {
                        sql = string.Format("update t_jxc_dayvchtype set visible = {0}  where vchtype = {1}  and typeid ={2}", h.GetValue<int>("visible"), AppUtils.ToInt32(h.GetValue<string>("vchtype")), AppUtils.ToInt32(lmode));
                    }
                    // An update that matches no row makes the method return false at once, before
                    // CommitTransaction is reached.
                    if (dbHelper.ExecuteNonQuerySQL(sql) > 0)
                    { }
                    else
                        return false;
                }

                dbHelper.CommitTransaction();
                return true;
            }
        }
    }
}
