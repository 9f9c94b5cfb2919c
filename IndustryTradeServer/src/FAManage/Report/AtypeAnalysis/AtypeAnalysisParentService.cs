/*
 * Abstract base for account analysis pages. It publishes the current user id to the page context
 * and exposes web methods that pass SQL text and stored-procedure parameters straight to the
 * analysis data layer.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis
{
    public abstract class AtypeAnalysisParentService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["CurrentUserId"] = CurrentUser.GetCurrentUserId();
        }

        [WebMethod, NeedSyncProxy]
        public DataTable SqlOpen(string sql)
        {
            return AtypeAnalysisDAL.SqlOpen(sql);
        }

        [WebMethod, NeedSyncProxy]
        public void SqlExec(string sql)
        {
            AtypeAnalysisDAL.SqlExec(sql);
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject P_CW_XAtypeFXParted(IHashObject param)
        {
            // Packs the procedure's return code under "value" and its result table under "table",
            // so the client gets both in one object.
            IHashObject ret = new HashObject();
            var result = AtypeAnalysisDAL.P_CW_XAtypeFXParted(param);
            ret.Add("value", result.retCode);
            ret.Add("table", result.retDataTable);

            return ret;
        }
    }
}
