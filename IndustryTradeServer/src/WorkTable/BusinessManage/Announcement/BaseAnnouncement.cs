/*
 * Base page service for announcement pages. Its web methods return the signed-in operator's BBS
 * power details, either for every type or one type id, and check function or detail-level limits
 * through CommonFunc. The first two methods are virtual so subclasses can replace how rights are
 * read.
 */
using System.Web;
using Galbenia.Web.Ajax;
using System.Data;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement
{
    public abstract class BaseAnnouncement : PageService
    {
        public override void Initialize()
        {
            base.Initialize();            
        }

        //获取当前操作员的权限明细
        [WebMethod, NeedSyncProxy]
        public virtual DataTable GetMyBBSRight()
        { 
            // Uses the signed-in user's id, so callers cannot ask for another operator's rights
            // here.
            DataTable dt=AnnoucementDb.GetEtypePowerDetailString(CurrentUser.GetCurrentUserId());
            return dt;
        }

        [WebMethod, NeedSyncProxy]
        public virtual string GetMyBBSRightByTypeId(int typeid)
        {
            return AnnoucementDb.GetEtypePowerDetailStringByTypeId(CurrentUser.GetCurrentUserId(), typeid);
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckLimit(int functionNo)
        {
            return CommonFunc.GetLimit(functionNo);
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckDetailLimit(int functionNo, int detailno)
        {
            return CommonFunc.CheckDetailLimit(functionNo, detailno);
        }
    }    
}
