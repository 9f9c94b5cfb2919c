/*
 * Web methods for messages between users. SendMessage stores one xw_Message row per receiver
 * inside a transaction and, only after commit, passes each copy to XWUtils.SendMessage.
 * ReceiveMessage reads from a per-user Queue held in XWUtils.usersMessageQueue and keyed by user
 * guid. The first call for a user builds that queue from rows still flagged new and marks them
 * old. GetUserNewMessages drains the shared queue under a lock, while GetHistoryMessage reads sent
 * messages straight from the table.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using System.Collections;
using System.Data;
using Galbenia.Web.Common;
using Galbenia.XiWa.Script.Internal;

namespace Galbenia.XiWa.UI
{
    public class SendReceiveMessageService: PageService
    {
        /// <summary>
        /// 初始化页面
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="data"></param>
        [WebMethod]
        public IHashObject SendMessage(IHashObject data)
        {
            // The server's local time, as a string, replaces any senddate the client sent. That
            // value is used for every row and for the reply.
            data["senddate"] = DateTime.Now.ToString();
            IHashObject ret = new HashObject();
            using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
            {
                Queue receiverQueue = new Queue();

                XWTableManager.CreateMessage(dbHelper);
                // The sender always comes from the login, never from the posted data.
                string senderGuid = InternalUtils.GetLoginUserGuid();
                try
                {
                    dbHelper.BeginTransaction();
                    // Only the keys of receiverid are used, each one a receiver id, and its values
                    // are ignored. If the value is not a HashObject, an InvalidCastException is
                    // thrown inside the try, before any insert runs.
                    HashObject receiverArray = (HashObject)data["receiverid"];
                    IHashObject sendMessage = new HashObject();

                    foreach (string item in receiverArray.Keys)
                    {
                        IHashObject message = new HashObject();
                        string insertSql = "insert xw_Message(senderid,receiverid,senddate,message) values(@senderid,@receiverid,@senddate,@message)";
                        dbHelper.AddParameter("@senderid", senderGuid);
                        dbHelper.AddParameter("@receiverid", item);
                        dbHelper.AddParameter("@senddate", data["senddate"]);
                        dbHelper.AddParameter("@message", data["message"]);
                        message["senderid"] = senderGuid;
                        message["receiverid"] = item;
                        message["senddate"] = data["senddate"];
                        message["message"] = data["message"];
                        // Each receiver's message object is kept so it can be delivered after the
                        // commit.
                        sendMessage.Add(item, message);
                        dbHelper.ExecuteNonQuerySQL(insertSql);
                    }
                    // Delivery follows the commit, so no receiver is handed a message whose row
                    // was rolled back.
                    dbHelper.CommitTransaction();
                    foreach (string item in sendMessage.Keys)
                    {
                        XWUtils.SendMessage(item, sendMessage[item]);
                    }
                }
                catch
                {
                    // Rolls back and rethrows, so the web method fails instead of returning a
                    // reply.
                    dbHelper.RollbackTransaction();
                    throw;
                }
                // The reply echoes the stored date and text plus the sender guid, with no
                // per-receiver data.
                ret["senddate"] = data["senddate"];
                ret["message"] = data["message"];
                ret["senderid"] = senderGuid;
            }
            return ret;
        }

        /// <summary>
        /// 请求指定用户的历史消息
        /// </summary>
        /// <param name="receiverId"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObjectList GetHistoryMessage(string receiverId)
        {
            // Returns only messages the current user sent to receiverId, not messages sent back.
            // The SQL has no ORDER BY, so rows come in the order the database returns them.
            string senderGuid = InternalUtils.GetLoginUserGuid();
            using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
            {
                XWTableManager.CreateMessage(dbHelper);
                string sql = @"select senderid,receiverid,senddate,message from xw_Message where senderid=@senderid and receiverid=@receiverid";
                dbHelper.AddParameter("@senderid", senderGuid);
                dbHelper.AddParameter("@receiverid", receiverId);
                DataTable dataTable = dbHelper.ExecuteSQL(sql);
                IHashObjectList messageList = new HashObjectList();
                foreach (DataRow row in dataTable.Rows)
                {
                    IHashObject message = new HashObject();
                    foreach (DataColumn column in dataTable.Columns)
                    {
                        // Each selected column is copied under its own name, giving the keys
                        // senderid, receiverid, senddate and message.
                        message[column.ColumnName] = row[column.ColumnName];
                    }
                    messageList.Add(message);
                }
                return messageList;
            }
        }

        /// <summary>
        /// 获取登录用户的新消息
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public IHashObjectList ReceiveMessage()
        {
            string receiverGuid = InternalUtils.GetLoginUserGuid();
            // If a queue is already registered for this user, the database was read before, so
            // only the in-memory messages are returned.
            Queue userMessageQueue = (Queue)XWUtils.usersMessageQueue[receiverGuid];
            IHashObjectList messageList = new HashObjectList();

            if (userMessageQueue != null)
            {
                messageList = GetUserNewMessages(receiverGuid);
                return messageList;
            }
            else
            {
                using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
                {
                    XWTableManager.CreateMessage(dbHelper);
                    userMessageQueue = new Queue();

                    // Loads only rows still flagged isnew = 1, oldest first, so they enter the
                    // queue in send order.
                    string sql = @"select senderid,receiverid,senddate,message from xw_Message where isnew=@isnew and receiverid=@receiverid order by senddate";
                    dbHelper.AddParameter("@isnew", 1);
                    dbHelper.AddParameter("@receiverid", receiverGuid);
                    DataTable messageTable = dbHelper.ExecuteSQL(sql);
                    foreach (DataRow row in messageTable.Rows)
                    {
                        IHashObject message = new HashObject();
                        foreach (DataColumn column in messageTable.Columns)
                        {
                            message[column.ColumnName] = row[column.ColumnName];
                        }
                        messageList.Add(message);
                        userMessageQueue.Enqueue(message);

                        //将查询出的消息置为旧消息
                        sql = @"update xw_Message set isnew = 0 where receiverid=@receiverid";
                        // The update clears isnew on all of this receiver's rows and runs once per
                        // loaded row. When there are no new rows, nothing is marked.
                        dbHelper.AddParameter("@receiverid", receiverGuid);
                        dbHelper.ExecuteNonQuerySQL(sql);
                    }
                }
                // Registers the queue so later calls read from memory; the messages just loaded
                // are taken off it here, so they are not returned again on the next receive.
                XWUtils.usersMessageQueue[receiverGuid] = userMessageQueue;
                return GetUserNewMessages(receiverGuid);
            }
        }

        /// <summary>
        /// 请求在线用户
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public IHashObjectList GetUserList()
        {
            // Delegates entirely to the host service's user list.
            return XWSettings.HostService.GetUserList();
        }

        /// <summary>
        /// 获取指定用户的消息队列中的消息
        /// </summary>
        /// <param name="userGuid"></param>
        /// <returns></returns>
        private IHashObjectList GetUserNewMessages(object userGuid)
        {
            // Returns an empty list when the user has no registered queue.
            Queue userMessageQueue = (Queue)XWUtils.usersMessageQueue[userGuid];
            IHashObjectList messageList = new HashObjectList();
            if (userMessageQueue != null)
            {
                // Draining under a lock on the queue object means two callers holding this lock
                // cannot dequeue the same message. The queue is left empty afterwards.
                lock (userMessageQueue)
                {
                    while (userMessageQueue.Count > 0)
                    {
                        messageList.Add((HashObject)userMessageQueue.Dequeue());
                    }
                }
            }
            return messageList;
        }
    }
}
