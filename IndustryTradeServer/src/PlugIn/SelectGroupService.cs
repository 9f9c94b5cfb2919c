/*
 * Prepares the page for setting which groups a user belongs to. Initialize reads userid and name
 * from the page parameters and puts three things into Context: every group, flagged by whether
 * that user is already in it; an isEnabled flag that is false when isManager is true; and a title
 * built from the name.
 */
using System;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.PlugIn
{
    /// <summary>
    /// 选择用户组
    /// </summary>
    public class SelectGroupService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            String userid = PageParams["userid"].ToString();
            String name = PageParams["name"].ToString();
            Context["dataSource"] = GetGroupDataSource(userid);
            Context["isEnabled"] = !PageParams.GetValue<Boolean>("isManager", false);
            String str = "用户权限设置";
            if(!String.IsNullOrEmpty(name))
                str = String.Format("用户【{0}】权限设置", name);
            // The test is on name, but the cut is on str. Because str wraps the name, it is always
            // longer, so Substring(0, 30) is in range. For example, a 31-character name yields the
            // first 30 characters of the formatted title plus "...".
            Context["Title"] = (name.Length > 30) ?
                String.Format("{0}{1}", str.Substring(0, 30), "...") : str;
        }

        private System.Data.DataTable GetGroupDataSource(String userid)
        {
            using (Galbenia.Web.Script.DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@userid", userid);

                // The left join keeps every group. The select column is 1 when a UserToGroup row
                // links the group to @userid, and isnull turns a missing match into 0.
                String SQL = @"select ID,GroupName, isnull(u.[select], 0) as [select] from [group] g
                                            left join 
                                            (select GroupID, 1 as [select] from UserToGroup where userid = @userid) u 
                                            on g.Id = u.GroupID   
                                            ORDER BY id";

                return dbHelper.ExecuteSQL(SQL);
            }
        }
    }
}
