/*
 * Adds, copies and modifies permission groups through the single procedure P_Jxc_InsertGroup,
 * which is told what to do by mode "N", "C" or "M".
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 权限组页面后台类
    /// </summary>
    public class RightGroupInputService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        private int GroupOperate(string cMode, string id, string name, string memo)
        {
            return SystemInfoProc.P_Jxc_InsertGroup(cMode, id, name, memo);
        }

        //新增权限组
        [WebMethod]
        public int AddGroup(string name, string memo)
        {
            // A new group passes "0" as its id. A result of -2 (the reserved default group name)
            // or -3 (a duplicate name) becomes an error message through CheckError. Any other
            // result is returned to the page.
            int resustl = GroupOperate("N", "0", name, memo);

            CommonFunc.CheckError(resustl == -2, string.Format("“会计组”是系统默认的权限组，不能新增为“{0}”。", name));
            CommonFunc.CheckError(resustl == -3, string.Format("系统中已经有与“{0}”同名的权限组，不能新增为“{0}”。", name));

            return resustl;
        }
        //复制权限组
        [WebMethod]
        public int CopyGroup(string id, string name, string memo)
        {
            int resustl = GroupOperate("C", id, name, memo);

            CommonFunc.CheckError(resustl == -2, string.Format("“会计组”是系统默认的权限组，不能复制为“{0}”。", name));
            CommonFunc.CheckError(resustl == -3, string.Format("系统中已经有与“{0}”同名的权限组，不能复制为“{0}”。", name));

            return resustl;
        }
        //修改权限组
        [WebMethod]
        public int ModifyGroup(string id, string name, string memo)
        {
            int resustl = GroupOperate("M", id, name, memo);

            CommonFunc.CheckError(resustl == -2, string.Format("“会计组”是系统默认的权限组，不能修改为“{0}”。", name));
            CommonFunc.CheckError(resustl == -3, string.Format("系统中已经有与“{0}”同名的权限组，不能修改为“{0}”。", name));

            return resustl;
        }
    }
}
