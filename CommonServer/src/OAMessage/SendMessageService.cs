/*
 * Backs a short-message page. Initialize loads the message groups, the current user name and a
 * ShowClose flag (default true) into Context. The web methods resolve receivers, list group
 * members, fetch unread messages and send a message. Group id "0" is the all-operators row that
 * GetAllGroup puts ahead of the stored groups, and GetMemberList maps it to every operator ever
 * used.
 */
using System;
using System.Collections;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Collections.Generic;

namespace CommonServer.OAMessage
{
    public class SendMessageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["AllGroup"] = GetAllGroup();
            Context["CurrentUserName"] = CurrentUser.GetCurrentUserName();
            Context["ShowClose"] = PageParams.GetValue<bool>("ShowClose", true);
        }

        [WebMethod()]
        public DataTable GetReceiverList(string receiver)
        {
            // An empty string returns an empty table without querying.
            if (receiver == "") return new DataTable();

            using (DbHelper dh = AppUtils.CreateDBHelper())
            {
                // Each comma-separated name becomes its own parameter after trimming spaces and
                // single quotes. For example, "'Ann', Bob" gives @Name0 = Ann and @Name1 = Bob,
                // and the IN list then holds only parameter names.
                string[] names = receiver.Split(',');
                string[] paramNames = new string[names.Length];
                for (int i = 0; i < names.Length; i++)
                {
                    paramNames[i] = "@Name" + i;
                    dh.AddParameter(paramNames[i], names[i].Trim().Trim('\''));
                }

                string sql = @"Select l.EtypeId as Typeid, l.UserCode, l.FullName
                                    From T_GBL_LoginUser l
                                    Where l.FullName in(" + string.Join(",", paramNames) + ")";

                return dh.ExecuteSQL(sql);
            }
        }

        private DataTable GetAllGroup()
        {
            using (DbHelper dh = AppUtils.CreateDBHelper())
            {
                // The fixed first row with id 0 matches the "0" case in GetMemberList.
                string sql =
                @"select  0 as id,'全部操作员' as groupname, '00000' as etypeid
                                union all
                                Select id,groupname,etypeid from T_OA_MsgGroup";

                return dh.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// 获取新短消息,并设置为已读
        /// </summary>
        /// <returns></returns>
        [WebMethod()]
        public DataTable GetNoReadMessage()
        {
            DataTable dt = new DataTable();
            using (DbHelper dh = AppUtils.CreateDBHelper())
            {
                // Passes the user name, not the user id, as @OperatorID.
                dh.AddParameter("@OperatorID", CurrentUser.GetCurrentUserName());
                return dh.ExecuteProcedure("P_BS_OA_GetNoReadMessageAndSetRead");
            }
        }

        [WebMethod()]
        public DataTable GetMemberList(string id)
        {
            DataTable retDt;

            if (id == "0")
                retDt = SystemInfoProc.GetEverUsedOperator();
            else
                retDt = GetGroupOperator(id);

            // Removes the current user from the list. Single quotes in the name are doubled so the
            // filter expression stays valid, and a null name filters on an empty string.
            retDt.DefaultView.RowFilter = string.Format("fullname <> '{0}'", (CurrentUser.GetCurrentUserName() ?? "").Replace("'", "''"));
            return retDt.DefaultView.ToTable();
        }

        public DataTable GetGroupOperator(string id)
        {
            using (DbHelper dh = AppUtils.CreateDBHelper())
            {
                // Fills both Typeid and FullName from EtypeId and leaves UserCode empty, so rows
                // carry the same column names as GetReceiverList.
                string sql = @"Select t.EtypeId as Typeid, '' as UserCode, t.EtypeId as FullName
                                From T_OA_MsgReceiverGroup t                                     
                                Where t.GroupID = @GroupId";

                dh.AddParameter("@GroupId", id);

                return dh.ExecuteSQL(sql);
            }
        }

        [WebMethod]
        public void SendMessage(List<HashObject> receiver, string content, int vchcode, int vchtype, byte[] msgImage)
        {
            ArrayList arr = new ArrayList();
            foreach (HashObject obj in receiver)
                arr.Add(obj.GetValue<string>("fullname"));

            // Only each receiver's fullname is sent, joined with commas; an empty receiver list
            // sends an empty string.
            OASystemProc.P_OA_BatchSendNormalMessage(string.Join(",", arr.ToArray()), content, vchcode, vchtype, msgImage, true);
        }
    }
}
