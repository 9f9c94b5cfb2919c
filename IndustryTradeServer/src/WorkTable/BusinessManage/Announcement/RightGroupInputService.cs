/*
 * Adds, copies or renames permission groups. Each public method calls P_Jxc_InsertGroup through
 * GroupOperate with mode "N", "C" or "M". It then turns result codes -2 (the reserved default
 * group "会计组") and -3 (duplicate name) into errors via CheckError. Any other code is returned to
 * the caller.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement
{
    /// <summary>
    /// 权限组录入
    /// </summary>
    public class RightGroupInputService:PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        private int GroupOperate(string cMode, string id, string name, string memo)
        {
            return SystemInfoProc.P_Jxc_InsertGroup(cMode, id, name, memo);
        }

        /// <summary>
        /// 新增权限组
        /// </summary>
        /// <param name="name"></param>
        /// <param name="memo"></param>
        /// <returns></returns>
        [WebMethod]
        public int AddGroup(string name, string memo)
        {
            // A new group has no id yet, so "0" is passed in its place.
            int o = GroupOperate("N", "0", name, memo);
            CommonFunc.CheckError(o == -2, string.Format("“会计组”是系统默认的权限组，不能新增为“{0}”。", name));
            CommonFunc.CheckError(o == -3, string.Format("系统中已经有与“{0}”同名的权限组，不能新增为“{0}”。", name));
            return o;
        }

        /// <summary>
        /// 复制权限组
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="memo"></param>
        /// <returns></returns>
        [WebMethod]
        public int CopyGroup(string id, string name, string memo)
        {
            // id is the source group to copy from. name and memo describe the new group.
            int o = GroupOperate("C", id, name, memo);
            CommonFunc.CheckError(o == -2, string.Format("“会计组”是系统默认的权限组，不能复制为“{0}”。", name));
            CommonFunc.CheckError(o == -3, string.Format("系统中已经有与“{0}”同名的权限组，不能复制为“{0}”。", name));
            return o;
        }

        /// <summary>
        /// 修改权限组
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="memo"></param>
        /// <returns></returns>
        [WebMethod]
        public int ModifyGroup(string id, string name, string memo)
        {
            // Renaming uses the same -2/-3 checks, so a group cannot take the reserved name or
            // another group's name.
            int o = GroupOperate("M", id, name, memo);
            CommonFunc.CheckError(o == -2, string.Format("“会计组”是系统默认的权限组，不能修改为“{0}”。", name));
            CommonFunc.CheckError(o == -3, string.Format("系统中已经有与“{0}”同名的权限组，不能修改为“{0}”。", name));
            return o;
        }
    }
}
