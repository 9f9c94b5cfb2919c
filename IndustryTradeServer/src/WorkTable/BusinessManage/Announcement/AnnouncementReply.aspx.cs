/*
 * Prepares the reply page for an announcement and saves replies. Initialize loads the announcement
 * named by the announcementid page parameter and stops through CheckError if it is absent. It then
 * stores a title shortened by GetMaxString with 25, plus the full title as a hint. Mode A starts
 * an empty reply. Mode M loads an existing reply by id and requires it to have content. Any other
 * mode throws.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using ServerCommonLibrary.Common;
using System.Data;

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement {
    public class AnnouncementReplyService : PageService {
        public override void Initialize() {
            base.Initialize();
            int announcementID = PageParams.GetValue<int>("announcementid");
            DataRow announcement = AnnoucementDb.GetAnnouncementById(announcementID);
            CommonFunc.CheckError(announcement == null, "找不到指定的公告,可能已经被删除。");
            Context["AnnouncementId"] = announcementID;
            Context["AnnouncementTitle"] = CommonFunc.GetMaxString(announcement["title"].ToString(), 25);
            Context["TitleHint"] = announcement["title"];

            char mode = PageParams.GetValue<char>("mode");
            string content = "";
            if (mode == 'A') {
                Context["Title"] = "回复";
            }
            else if (mode == 'M') {
                Context["Title"] = "回复";
                // An id of 0 or less, a missing reply, or a reply with empty content all reach the
                // same not-found check below.
                int id = PageParams.GetValue<int>("id", 0);
                if (id > 0) {
                    DataRow reply = AnnoucementDb.GetAnnouncementReplyById(id);
                    if (reply != null) {
                        content = reply["content"].ToString();
                        Context["ReplyInfo"] = reply;
                    }
                }
                CommonFunc.CheckError(string.IsNullOrEmpty(content), "找不到指定的回复内容,可能已经被删除。");
            }
            else 
                throw new Exception("传入的参数有误。");
            Context["Content"] = content;
        }

        [WebMethod]
        [NeedSyncProxy]
        public void Reply(IHashObject param) {
            // Passes the submitted fields through to AnnoucementDb unchanged.
            AnnoucementDb.ReplyAnnouncement(param);
        }
    }
}
