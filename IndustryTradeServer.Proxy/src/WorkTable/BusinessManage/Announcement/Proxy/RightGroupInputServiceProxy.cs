/*
 * Stubs that add, copy and modify rights groups on a remote service. Each sends a group name and
 * memo and passes an int result to onSuccess.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy
{
    public class RightGroupInputServiceProxy : PageServiceProxy
    {
        public RightGroupInputServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Announcement.RightGroupInputService.ajax") { }

        #region 增加组信息
        /// <summary>
        /// Only name and memo are sent; unlike the copy and modify calls, no id is passed.
        /// </summary>
        public void AddGroup(string name, string memo, WebServiceSucceedEventHandler<int> onSuccess)
        {
            string st = "AddGroup";
            string[] sn = { "name", "memo" };
            object[] sv = { name, memo };
            Invoke<int>(st, new HashObject(sn, sv), onSuccess);
        }
        #endregion

        #region 复制组信息
        public void CopyGroup(string id, string name, string memo, WebServiceSucceedEventHandler<int> onSuccess)
        {
            string st = "CopyGroup";
            // CopyGroup and ModifyGroup send the same three keys. id comes first in both arrays so
            // that each key lines up with its value.
            string[] sn = { "id","name", "memo" };
            object[] sv = { id,name, memo };
            Invoke<int>(st, new HashObject(sn, sv), onSuccess);
        }
        #endregion

        #region 修改组信息
        public void ModifyGroup(string id, string name, string memo, WebServiceSucceedEventHandler<int> onSuccess)
        {
            string st = "ModifyGroup";
            string[] sn = { "id", "name", "memo" };
            object[] sv = { id, name, memo };
            Invoke<int>(st, new HashObject(sn, sv), onSuccess);
        }
        #endregion
    }
}
