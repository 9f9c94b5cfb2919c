/*
 * Announcement editor. Initialize requires at least one announcement category, then loads the
 * announcement and its attachments for the id page parameter and passes typeid through. An id of 0
 * means a new announcement, so both lookups return null. Issuing and vote lookups go straight to
 * AnnoucementDb.
 */
using System;
using System.Data;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement
{
    public class AnnouncementIssueService : BaseAnnouncement
    {
        public override void Initialize()
        {
            base.Initialize();
            BindAnnouncementTypeSource();
            int id = PageParams.GetValue<int>("id", 0);
            Context["AnnouncementDetail"] = GetAnnoucementById(id);
            Context["Attachment"] = GetAttachment(id);
            int typeid = PageParams.GetValue<int>("typeid", 0);
            Context["typeid"] = typeid;
        }

        /// <summary>
        /// 根据ID取得公告内容
        /// </summary>
        public DataRow GetAnnoucementById(int id)
        {
            // An id of 0 marks a new announcement, so no lookup is made.
            if (id == 0) return null;
            return AnnoucementDb.GetAnnouncementById(id);
        }

        /// <summary>
        /// 根据公告ID取得附件
        /// </summary>
        /// <returns></returns>
        public DataTable GetAttachment(int aid)
        {
            // Same rule as GetAnnoucementById: 0 means nothing to load.
            if (aid == 0) return null;
            return AnnoucementDb.GetAttachmentsByAnnouncementId(aid);
        }

        private void BindAnnouncementTypeSource()
        {
            DataTable typeDt = AnnoucementDb.GetAnnouncementTypeList(false);
            // With no categories, CheckError reports that one must be created first, and the list
            // is never set.
            CommonFunc.CheckError(typeDt.Rows.Count <= 0, "没有公告栏目，请先创建。");
            Context["TypeList"] = typeDt;
        }

        /// <summary>
        /// 发布公告
        /// </summary>
        [WebMethod]
        public bool AnnouncementIssuce( IHashObject bbsDetail)
        {
            // Returns whatever AnnoucementDb.IssueAnnouncement reports for the given details.
            return AnnoucementDb.IssueAnnouncement(bbsDetail);            
        }

        [WebMethod]
        public DataTable[] GetBBSVote(int id)
        {
            // Passes the id to AnnoucementDb and returns its tables unchanged.
            return AnnoucementDb.GetBBSVote(id);
        }
    }
}
