/*
 * Reads and saves the visible flag of the bill types stored in t_jxc_dayvchtype rows with typeid
 * '00011'. GetConfig joins those rows with dbo.GetVchtype() to get the type names. SaveAllConfig
 * writes each submitted row through SaveConfig.
 */
using System.Linq;
using Galbenia.Web.Ajax;
using CommonServer;
using ServerCommonLibrary.Common;
using System.Data;
using Galbenia.Web.Script;

namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 日常批号流水查询_2 单据类型设置
    /// </summary>
    public class SerialNumRoamConfigService : PageService
    {

        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        public DataTable GetConfig()
        {
            // The listed vchtype values are left out of the settings list. The remaining rows are
            // ordered by the typeid that GetVchtype returns.
            string strSql = @"SELECT a.vchtype,b.name,a.visible,b.typeid
             from t_jxc_dayvchtype as a,dbo.GetVchtype() as b
             where a.vchtype=b.vchtype
             and a.typeid ='00011' and a.vchtype not in (212,214,174,184,172,182,173,183,213,189)
             order by b.typeid";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL(strSql);
            }
        }

        /// <summary>
        /// Returns the number of affected rows, which SaveAllConfig ignores. A vchtype with no
        /// matching '00011' row updates nothing.
        /// </summary>
        private int SaveConfig(int vchtype, int visible)
        {
            string strSql = "update t_jxc_dayvchtype set visible = @Visible";
            strSql += " where vchtype = @Vchtype";
            strSql += " and typeid ='00011'";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Visible", visible);
                dbHelper.AddParameter("@Vchtype", vchtype);
                return dbHelper.ExecuteNonQuerySQL(strSql);
            }
        }

        [WebMethod]
        public void SaveAllConfig(HashObjectList dataSource)
        {
            // Each row opens its own DbHelper through SaveConfig. Every row must carry int
            // "vchtype" and "visible" values.
            foreach (IHashObject row in dataSource)
            {
                SaveConfig(row.GetValue<int>("vchtype"), row.GetValue<int>("visible"));
            }
        }
    }
}
