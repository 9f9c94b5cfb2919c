/*
 * Lists the current operator's unread messages and marks them read. The grid's
 * NoReadMessagePagerSource and GetAllNoReadMessageId both filter T_OA_NotReadMessage by the
 * logged-in user name. Single rows or selected lists of rows are then passed to the OA procedures
 * as ids. CheckFunctionNo lets the client ask whether the user holds a function's right.
 */
using System;
using System.Collections;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.WorkTable.BusinessManage.OAMessage
{
    /// <summary>
    /// 未读消息：当前操作员收到的未读消息（T_OA_NotReadMessage，查法同 OAGuiderService.GetNoReadMessage），
    /// 设为已读走 P_BS_OA_SetMessageRead / P_BS_OA_BatchSetMessageRead。
    /// </summary>
    public class NoReadMessageQueryService : PageService
    {
        public override void Initialize()
        {
            // An empty HashObject is passed because the grid's query uses no filter, only the
            // current user.
            Context["dataSource"] = new NoReadMessagePagerSource(AppUtils.ConnectionString, new HashObject());
            base.Initialize();
        }

        [WebMethod]
        public void SetMessageRead(int id)
        {
            OASystemProc.P_BS_OA_SetMessageRead(id);
        }

        /// <summary>选中的各行（取其 id）一次设为已读。</summary>
        [WebMethod]
        public void SetMessageReadList(IList dataSource)
        {
            // Builds a comma-separated id list; for example, rows with id 5, 8 and 12 give
            // "5,8,12". Every element must be an IHashObject, or the foreach cast throws. An empty
            // selection leaves "" and skips the procedure.
            string ids = "";
            foreach (IHashObject row in dataSource)
                ids = ids == "" ? row.GetValue<int>("id").ToString() : ids + "," + row.GetValue<int>("id");
            if (ids != "")
                OASystemProc.P_BS_OA_BatchSetMessageRead(ids);
        }

        /// <summary>
        /// Returns CommonFunc.GetLimit, which is true when one of the current user's groups holds
        /// the function in the system rights or the plug-in rights.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CheckFunctionNo(int functionNo)
        {
            return CommonFunc.GetLimit(functionNo);
        }

        /// <summary>
        /// Selects the same rows as the grid's query, returning only their ids under the name id.
        /// </summary>
        [WebMethod]
        public DataTable GetAllNoReadMessageId()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Receiver", CurrentUser.GetCurrentUserName());
                return dbHelper.ExecuteSQL("select ID as id from dbo.T_OA_NotReadMessage where Receiver = @Receiver");
            }
        }
    }

    [Serializable]
    public class NoReadMessagePagerSource : XWDbPagerDataSource<HashObject>
    {
        public NoReadMessagePagerSource(string dbConnection, HashObject queryParams)
            : base(dbConnection)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// Sender 00000 is shown as 系统 in sfullname, and any other sender is shown as stored.
        /// CreateTime comes out as time and orders the rows, oldest first.
        /// </summary>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            dbHelper.AddParameter("@Receiver", CurrentUser.GetCurrentUserName());
            return dbHelper.ExecuteSQL("select t.ID,CreateTime as time,Sender,\r\n" +
                                       "case when t.Sender = '00000' then '系统' else Sender end as sfullname,\r\n" +
                                       "Receiver,Content,[Type],vchcode,vchtype,FunctionNo,MenuName,DllName,PageName\r\n" +
                                       "from dbo.T_OA_NotReadMessage t where Receiver = @Receiver order by [time]");
        }
    }
}
