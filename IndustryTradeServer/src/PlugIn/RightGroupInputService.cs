/*
 * Lets the client add, copy and modify permission groups through one stored procedure call. Each
 * web method passes its own mode letter: N, C or M. Two result codes become errors: -2 when the
 * name collides with the default accounting group, and -3 for a duplicate name. The integer result
 * is returned to the client.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;


namespace IndustryTradeServer.PlugIn
{
    public class RightGroupInputService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }


        /// <summary>
        /// Arguments are passed by position in the order mode, id, name, memo. Adding uses "0" as
        /// the id, while copy and modify pass the selected group's id.
        /// </summary>
        private int GroupOperate(string cMode, string id, string name, string memo)
        {
            return SystemInfoProc.P_Jxc_InsertGroup(new object[] { cMode, id, name, memo });
        }

        [WebMethod]
        public int AddGroup(string name, string memo)
        {
            // The same name fills every placeholder of the message.
            int result = GroupOperate("N", "0", name, memo);
            CommonFunc.CheckError(result == -2, string.Format("“会计组”是系统默认的权限组，不能新增为“{0}”。",name));
            CommonFunc.CheckError(result == -3, string.Format("系统中已经有与“{0}”同名的权限组，不能新增为“{0}”。",name));
            return result;
        }

        [WebMethod]
        public int CopyGroup(string id,string name,string memo)
        {
            int result = GroupOperate("C", id, name, memo);
            CommonFunc.CheckError(result == -2, string.Format("“会计组”是系统默认的权限组，不能复制为“{0}”。", name));
            CommonFunc.CheckError(result == -3, string.Format("系统中已经有与“{0}”同名的权限组，不能复制为“{0}”。", name));
            return result;
        }

        [WebMethod]
        public int ModifyGroup(string id,string name,string memo)
        {
            int result = GroupOperate("M", id, name, memo);
            CommonFunc.CheckError(result == -2, string.Format("“会计组”是系统默认的权限组，不能修改为“{0}”。", name));
            CommonFunc.CheckError(result == -3, string.Format("系统中已经有与“{0}”同名的权限组，不能修改为“{0}”。", name));
            return result;
        }

    }

}
