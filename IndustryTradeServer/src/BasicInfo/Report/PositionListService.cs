/*
 * Backs the position list report. Initialize sets the caption for the base-info list, and
 * DeleteBase removes one entry through the shared delete procedure.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;

using CommonServer.Report;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BasicInfo.Report
{
    public class PositionListService : BaseListService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["baseInfoCaption"] = "货    位";
          
        }

        [WebMethod]
        public override bool DeleteBase(string baseType, string typeId)
        {
            try
            {
                // The kind is fixed to "position" whatever baseType holds, so only typeId picks
                // the row. Any exception is rethrown to the caller.
                BaseInfoProc.P_Bas_DeleteBaseInfo(typeId, "position");
                return true;
            }
            catch
            {
                throw;
            }

        }
    }
}
