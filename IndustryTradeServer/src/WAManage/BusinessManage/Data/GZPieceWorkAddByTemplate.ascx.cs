/*
 * Page service for adding piece-work wage records from a template. The client fetches the current
 * period, the template list and one template's detail rows, then posts the filled-in rows to
 * AddSalaryPiece. Every method hands straight off to CommonFunc or GZDbHelp.
 */
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.SystemInfo;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WAManage.BusinessManage.Data
{
    public class GZPieceWorkAddByTemplateService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod, NeedSyncProxy]
        public int GetCWPeriod()
        {
            return CommonFunc.GetPeriod();
        }

        [NeedSyncProxy, WebMethod]
        public DataTable GetTemplateList()
        {
            return GZDbHelp.GetPieceWorkTemplateList('U');
        }

        [NeedSyncProxy, WebMethod]
        public DataTable GetTemplateDetailByID(int id)
        {
            return GZDbHelp.GetPieceWorkTemplateDetailListByID(id);
        }

        [WebMethod, NeedSyncProxy]
        public int AddSalaryPiece(object[] param)
        {
            return GZDbHelp.AddSalaryPiece(param);
        }
    }
}
