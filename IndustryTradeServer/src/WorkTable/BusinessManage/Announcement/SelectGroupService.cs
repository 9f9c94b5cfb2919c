/*
 * Serves the dialog that sets a user's group membership. It lists every group with a flag for
 * those the user belongs to, and builds a title from the user's name.
 */
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement
{
    public class SelectGroupService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            string userid = PageParams["userid"].ToString();
            string userName = PageParams["name"].ToString();
            Context["dataSource"] = GetGroupDataSource(userid);
            // Editing is turned off when isManager is true.
            Context["isEnabled"] = !PageParams.GetValue<bool>("isManager", false);
            string title = "用户权限设置";
            if (!string.IsNullOrEmpty(userName)) title = string.Format("用户【{0}】权限设置", userName);
            // When the name is longer than 30 characters, the title is cut to its first 30
            // characters and followed by "...".
            Context["Title"] = userName.Length > 30 ? string.Format("{0}{1}", title.Substring(0, 30), "...") : title;
         
        }

        private DataTable GetGroupDataSource(string userid)
        {
            using (Galbenia.Web.Script.DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@userid", userid);
                // The LEFT JOIN gives [select] = 1 for groups with a UserToGroup row for this
                // user. Groups without one still appear, with isnull turning their flag into 0.
                return db.ExecuteSQL(@"select ID,GroupName, isnull(u.[select], 0) as [select] from [group] g
                                            left join 
                                            (select GroupID, 1 as [select] from UserToGroup where userid = @userid) u 
                                            on g.Id = u.GroupID   
                                            ORDER BY id");
            }
        }
    }
}
