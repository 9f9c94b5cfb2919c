/*
 * Exposes announcement-type maintenance to the web client: listing (optionally all types),
 * deleting by id, and three reordering calls, each forwarding its argument directly to
 * AnnoucementDb and adding no checks or state of its own. Only the list and delete methods carry
 * NeedSyncProxy; the ordering methods are plain web methods.
 */
using System.Data;
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement
{
    public class AnnouncementTypeService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        #region 获得公告类型列表,参数：是否加载全部
        /// <summary>
        /// 获得公告类型列表,参数：是否加载全部
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetAnnouncementTypeList(bool isAll)
        {
            // The isAll flag is passed through unchanged, so the meaning of "all" is decided by
            // AnnoucementDb.
            return AnnoucementDb.GetAnnouncementTypeList(isAll);
        }
        #endregion

        #region 删除公告类型
        /// <summary>
        /// 删除公告类型
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public int DeleteAnnouncementType(int id)
        {
            // The int from AnnoucementDb is returned as is, and no in-use check runs here before
            // the delete.
            return AnnoucementDb.DeleteAnnouncementType(id);
        }
        #endregion

        #region 按公告类型Order排序
        /// <summary>
        /// 按公告类型Order排序
        /// </summary>
        [WebMethod]
        public void OrderAnnnouncementType(int id)
        {
            // The three ordering methods differ only in which AnnoucementDb call they make with
            // the same id, and each returns nothing.
            AnnoucementDb.OrderAnnouncement(id);
        }
        #endregion

        #region 按公告类型OrderUp排序
        /// <summary>
        /// 按公告类型OrderUp排序
        /// </summary>
        [WebMethod]
        public void UpAnnnouncementType(int id)
        {
            AnnoucementDb.UpAnnouncement(id);
        }

        #endregion

        #region 按公告类型OrderDown排序
        /// <summary>
        /// 按公告类型OrderDown排序
        /// </summary>
        [WebMethod]
        public void DownAnnnouncementType(int id)
        {
            AnnoucementDb.DownAnnouncement(id);
        }
        #endregion
    }
}
