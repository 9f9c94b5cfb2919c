/*
 * Builds a page for choosing a user's permission groups. It loads the groups for the given
 * operator and group XML through a stored procedure, turns editing off when isManager is true, and
 * sets a title that contains the user's name.
 */
namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using Galbenia.XiWa;
    using ServerCommonLibrary.Common;
    using System.Data;
    using System.Web;

    public class SelectGroupService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            // userid and name must be present in PageParams, because ToString is called on them
            // directly.
            string userid = PageParams["userid"].ToString();
            string name = PageParams["name"].ToString();
            string strGroupXml = PageParams.GetValue<string>("GroupXml");

            Context["dataSource"] = GetGroupDataSource(userid, strGroupXml);
            // isManager defaults to false, so the list stays enabled unless that flag is passed as
            // true.
            Context["isEnabled"] = !PageParams.GetValue<bool>("isManager", false);

            string title = "用户权限设置";
            if (!string.IsNullOrEmpty(name))
            {
                title = string.Format("用户【{0}】权限设置", name);
            }

            // When name is longer than 30 characters, the title is cut to its first 30 characters
            // plus .... A 31-character name gives a 39-character title, so Substring(0, 30) is
            // always in range.
            Context["Title"] = name.Length > 30 ? string.Format("{0}{1}", title.Substring(0, 30), "...") : title;
        }

        /// <summary>
        /// 获取权限组
        /// </summary>
        /// <param name="userid">用户ID</param>
        /// <returns></returns>
        private DataTable GetGroupDataSource(string userid, string AGroupXml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@OperatorId", userid);
                dbHelper.AddParameter("@GroupXml", AGroupXml);
                return (DataTable)dbHelper.ExecuteProcedure("P_Gbl_LoadOperatorRightGroup");
            }
        }
    }
}
