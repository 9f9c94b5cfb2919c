/*
 * Web methods behind a piece-work template detail edit page: they read a template row and a detail
 * row by id, check that an employee id or a work process id names a row with Sonnum = 0, save the
 * detail through GZDbHelp, and read one work process by its TypeID. The methods share no state;
 * each either delegates to GZDbHelp or opens its own DbHelper inside a using block, so every call
 * stands alone.
 */
using System.Web;
using Carpa.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer;
using System.Data;

namespace IndustryTradeServer.WAManage.BusinessManage.Setting
{
    public class GZPieceWorkTemplateDetailEditService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

        }
        [WebMethod]
        [NeedSyncProxy]
        public DataRow GetTemplateById(int id)
        {
            return GZDbHelp.GetPieceWorkTemplateById(id);
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataRow GetTemplateDetailById(int id)
        {
            return GZDbHelp.GetPieceWorkTemplateDetailByID(id);
        }

        [NeedSyncProxy]
        [WebMethod]
        public bool CheckEmployee(string etypeid)
        {
            using (DbHelper dh = AppUtils.CreateDBHelper())
            {
                // A null etypeid is sent as an empty string, so the parameter always has a value;
                // the count covers only rows with Sonnum = 0, and any count above zero gives true.
                dh.AddParameter("@TypeID", etypeid ?? string.Empty);
                string sql = "Select count(*) From Employee Where Sonnum = 0 and TypeID = @TypeID";
                return (dh.ExecuteIntSQL(sql) > 0 ? true : false);
            }
        }

        [NeedSyncProxy]
        [WebMethod]
        public bool CheckWorkProcess(string gxtypeid)
        {
            using (DbHelper dh = AppUtils.CreateDBHelper())
            {
                // Same rule as CheckEmployee, applied to the WorkProcess table.
                dh.AddParameter("@TypeID", gxtypeid ?? string.Empty);
                string sql = "Select count(*) From WorkProcess Where Sonnum = 0 and TypeID = @TypeID";
                return (dh.ExecuteIntSQL(sql) > 0 ? true : false);
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public int ManageTemplateDetail(object[] param)
        {
            return GZDbHelp.ManagePieceWorkTemplateDetailById(param);
        }

        [NeedSyncProxy]
        [WebMethod]
        public DataRow GetWorkProcessById(string typeid)
        {
            return GZDbHelp.GetWorkProcessById(typeid);
        }

    }
}
