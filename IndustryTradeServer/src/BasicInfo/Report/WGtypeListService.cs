/*
 * Sets up the work group list page and its caption. It also exposes two web methods that pass a
 * work group id straight to BaseInfoProc: one deletes the group and one checks whether the record
 * is deleted.
 */
using Galbenia.Web.Ajax;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.BasicInfo.Report
{
    public class WGtypeListService : BaseListService 
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["baseInfoCaption"] = "工 作 组";
        }

        /// <summary>
        /// 删除工作组
        /// </summary>
        /// <param name="gztypeid"></param>
        /// <returns></returns>
        [WebMethod]
        public int DeleteWorkGroup(string gztypeid)
        {
            int retCode = 0;
            // The procedure's return code goes back to the caller unchanged, so the initial 0 is
            // always overwritten.
            retCode = BaseInfoProc.DeleteWorkGroup(gztypeid);
            return retCode;
        }

        [WebMethod]
        public void IsDeleted(string gztypeid)
        {
            // The message is handed to CheckError together with the result of IsDeleted, the same
            // condition-then-message pattern used with failure conditions elsewhere.
            CommonFunc.CheckError(BaseInfoProc.IsDeleted(gztypeid), "该记录被删除或有误，请检查。");
        }
    }
}
