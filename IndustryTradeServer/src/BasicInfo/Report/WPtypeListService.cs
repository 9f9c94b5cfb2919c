/*
 * Serves the work process archive list. Initialize sets the caption and the GM flags in Context,
 * and BaseIsDeleted runs a classification check on the typeId before it asks BaseInfoProc whether
 * the item is deleted.
 */
using CommonServer.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.BasicInfo.Report
{
    /// <summary>
    /// 工序档案界面服务类。
    /// </summary>
    public class WPtypeListService : BaseListService
    {
        public override void Initialize()
        {
            base.Initialize();
            base.Context["baseInfoCaption"] = "工    序";
            Context["IsGM6680"] = CommonFunc.IsGM() && false;
            Context["IsGM"] = CommonFunc.IsGM();
        }
        
        
        [WebMethod]
        public bool BaseIsDeleted(string baseType,string typeId)
        {
            // The check runs first, so a failing id stops the call before the deletion lookup.
            CheckGXCanBeClassified(typeId);
            return BaseInfoProc.GXtypeIsDeleted(baseType,typeId);
        }

        private void CheckGXCanBeClassified(string typeId)
        {
            // An empty typeId skips every check.
            if (typeId == "")
                return;
            // The check trips, with the "不能超过5级" message, when the id is exactly 25 characters
            // long.
            CommonFunc.CheckError(typeId.Length == 25, string.Format("{0}分类不能超过5级。", "工序"));
            if (!CheckInfoUsed(typeId))
            {
            }
        }

        private bool CheckInfoUsed(string typeId)
        {
            // Asks the usage procedure about this typeId under the "workprocess" kind, with 0 and
            // "" as the remaining arguments.
            return BaseInfoProc.P_BS_Bas_BaseInfoUsed(new object[] { typeId, "workprocess", 0, "" });
        }
    }
}
