/*
 * Opens the announcement list for one type and gives the page that type's name and the current
 * user's rights on it.
 */
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement
{
    /// <summary>
    /// 某一公告类型的公告列表页：方法与公告列表相同，页面打开时带上该类型（PageParams 的 typeid）的名称和本人的权限明细。
    /// </summary>
    public class AnnouncementTypeListService : AnnouncementListService
    {
        public override void Initialize()
        {
            base.Initialize();
            // A missing typeid reads as 0, and that 0 still goes to both the name and the rights
            // lookups.
            int typeid = PageParams.GetValue<int>("typeid", 0);
            this.Context["typeid"] = typeid;
            this.Context["typename"] = GetAnnouncementTypeName(typeid);
            this.Context["BBSRight"] = GetMyBBSRightByTypeId(typeid);
        }
    }
}
