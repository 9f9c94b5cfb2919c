/*
 * Shows one announcement post. Initialize loads the post by the page's id and stops if it does not
 * exist. It then puts a shortened title, the viewer's rights for the post's type and the id into
 * the page context, and counts a hit. The web methods pass straight through to AnnoucementDb for
 * paging replies, voting, deleting and setting the post level.
 */
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement
{
    public class AnnouncementDetailService : BaseAnnouncement
    {
        public override void Initialize()
        {
            base.Initialize();

            int Id = this.PageParams.GetValue<int>("id");
            //判断数据是否存在
            DataRow row = AnnoucementDb.GetAnnouncementById(Id);
            CommonFunc.CheckError(row == null, "找不到指定的帖子信息。");
            // Shortened for display by CommonFunc.SubString with length 5 and a ".." suffix.
            this.Context["Title"] = CommonFunc.SubString(row["title"].ToString(), 5, "..");
            Context["limitpower"] = GetMyBBSRightByTypeId(AppUtils.ToInt32(row["typeid"]));
            this.Context["id"] = Id;

            //增加点击率
            this.AddAnnouncementHit(Id);
        }

        /// <summary>
        /// Called on each page initialization after the post is found, so every load adds one hit
        /// and a missing post adds none.
        /// </summary>
        private void AddAnnouncementHit(int id)
        {
            AnnoucementDb.AddAnnouncementHit(id);
        }

        [NeedSyncProxy]
        [WebMethod]
        public string GetLimitPower(int id)
        {
            // Reads the post again by id rather than reusing page state; a missing post stops with
            // the same message as Initialize.
            DataRow row = AnnoucementDb.GetAnnouncementById(id);
            CommonFunc.CheckError(row == null, "找不到指定的帖子信息。");
            return GetMyBBSRightByTypeId(AppUtils.ToInt32(row["typeid"]));
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataTable[] GetBBSPagerData(int id, int pageIndex, int pageSize)
        {
            return AnnoucementDb.GetBBSPagerData(id, pageIndex, pageSize);
        }

        [NeedSyncProxy]
        [WebMethod]
        public bool VoteBBS(int voteid, string[] voteItems)
        {
            return AnnoucementDb.VoteBBS(voteid, voteItems);
        }

        [WebMethod]
        public void DeleteReply(int id)
        {
            AnnoucementDb.DeleteAnnouncementReplyById(id);
        }

        [WebMethod]
        public void DeleteBBS(int id)
        {
            AnnoucementDb.DeleteAnnouncementById(id);
        }

        [WebMethod]
        public void SetBBSLevel(int id, int level)
        {
            AnnoucementDb.SetBBSLevel(id, level);
        }
    }
}
