/*
 * Reads and updates the visible flag of document types in t_jxc_dayvchtype for two typeid groups.
 * GetConfig returns the two groups as separate tables, and SaveAllConfig writes back each
 * submitted row as its own parameterized update.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using System.Data;

namespace IndustryTradeServer.BuyManage.Report
{
    public class BuyAdviceConfigService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 得到部门采购建议配置
        /// </summary>
        [WebMethod]
        public DataTable[] GetConfig()
        {
            // The slot order fixes which group is which: index 0 holds typeid '00010' rows and
            // index 1 holds typeid '00002' rows.
            DataTable[] dt=new DataTable[2];
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = " SELECT a.vchtype,a.visible " +
                            "from t_jxc_dayvchtype as a " +
                            "where a.typeid='00010'";

                DataTable dtTemp = dbHelper.ExecuteSQL(sql);
                dt[0] = dtTemp;
                sql = " SELECT a.vchtype,a.visible " +
                            "from t_jxc_dayvchtype as a " +
                            "where a.typeid='00002'";
                dtTemp = dbHelper.ExecuteSQL(sql);
                dt[1]= dtTemp;

            }
            return dt;
           
        }

        /// <summary>
        ///单条保存配置
        /// </summary>
        private int SaveConfig(int vchtype, int visible, string typeid)
        {
            // Matches on both vchtype and typeid, so the same vchtype in another group is left
            // untouched. The returned row count is 0 when nothing matches.
            string sql = "update t_jxc_dayvchtype set visible = @visible";
            sql = sql + " where vchtype = @vchtype";
            sql = sql + " and typeid = @typeid";

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@visible", visible);
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@typeid", typeid);
                return dbHelper.ExecuteNonQuerySQL(sql);
                
            }
           
        }
        /// <summary>
        /// 批量保存配置
        /// </summary>
         [WebMethod]
        public void SaveAllConfig(HashObjectList dataSource)
        {
            // Each item must supply vchtype, visible and typeid. Every row opens its own helper
            // through SaveConfig, and the update counts are discarded, so the caller gets no sign
            // of rows that matched nothing.
            foreach (IHashObject ihash in dataSource)
            {
                SaveConfig(ihash.GetValue<int>("vchtype"), ihash.GetValue<int>("visible"), ihash.GetValue<string>("typeid"));
            }
 }
    }
}
