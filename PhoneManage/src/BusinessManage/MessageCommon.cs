/*
 * Serves the phone client's message screen with a paged list of messages, a count of pending
 * messages, and marking messages as read. The list and mark-read calls pass client fields to
 * stored procedures, while the count runs a direct query against T_OA_NotReadMessage. Each reply
 * is a JSON body with code 0 or -1 plus the echoed request fields, and the request is parsed
 * before the try so the catch can reuse it.
 */
using System;
using System.Data;

using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using PhoneManage.Common;

namespace PhoneManage.BusinessManage
{
    public static class MessageCommon
    {
        /// <summary>
        /// 加载消息列表
        /// </summary>
        /// <param name="AMessage">RefreshType：上拉 DOWN or 下拉刷新 UP，MsgId：如果是下拉刷新，则传当前界面用户绑定的消息集合中的最大编号（该编号会使弹出的消息集合跳转到这个位置）</param>
        public static string GetNotReadMessageList(string AMessage)
        {
            string FMsg = "";
            TPhonePubParam FParam = PhoneCommon.GetPubParam(AMessage);
            try
            {
                using (DbHelper FDbHelper = PhoneCommon.CreateDBHelper(FParam.DataBaseName))
                {
                    //客户端来的消息请求参数
                    JObject FMessageObject = (JsonConvert.DeserializeObject(AMessage) as JObject);
                    int FMsgId = FMessageObject.GetValue<string>("msgid").ToInt32(); 
                    int FRefreshType = 0; //刷新类型（0：下拉，1：上拉）
                    string FRefreshType_New = FMessageObject.GetValue<string>("refreshtype");
                    // Only "UP", in any letter case, selects 1; "DOWN" or any other value keeps
                    // the default 0.
                    if (FRefreshType_New.ToUpper().Equals("UP")) FRefreshType = 1;
                    int FPageCount = FMessageObject.GetValue<string>("pagesize").ToInt32(1);//单页数量

                    // The refresh direction, anchor message id, operator and page size are the
                    // only inputs; the procedure decides which rows form the page.
                    FDbHelper.AddParameter("@RefreshType", FRefreshType);
                    FDbHelper.AddParameter("@MsgId", FMsgId);
                    FDbHelper.AddParameter("@OperatorId", FParam.OperatorId);
                    FDbHelper.AddParameter("@PageCount", FPageCount);

                    DataTable FTbl = FDbHelper.ExecuteProcedure("P_Phone_Message_List");
                    // Serialized under "msglist" and added as a member of the reply after the
                    // echoed fields.
                    string FDataJson = JsonHelper.ToJson(FTbl, "msglist");//FRecordCount：返回的总记录数，必须声明
                    FMsg = string.Format("\"code\":\"0\",\"msg\":\"\",{0},{1}"
                         , PhoneCommon.GetRetPubParam(FParam), FDataJson);
                }
            }
            catch
            {
                FMsg = string.Format("\"code\":\"-1\",\"msg\":\"获取消息列表失败\",{0}", PhoneCommon.GetRetPubParam(FParam));
            }
            return "{" + FMsg + "}";
        }

        /// <summary>
        /// 获取消息数量（主要判断MQTT是否正常在线，弹出消息过来）
        /// </summary>
        public static string GetMessageCount(string AMessage)
        {
            string FMsg = "";
            TPhonePubParam FParam = PhoneCommon.GetPubParam(AMessage);
            try
            {
                using (DbHelper FDbHelper = PhoneCommon.CreateDBHelper(FParam.DataBaseName))
                {
                    // Rows whose Type is 2 are left out, so othercount covers every other message
                    // type addressed to this operator.
                    string FSQL = "Select Count(*) as nCount From T_OA_NotReadMessage Where [Type] <> 2 and Receiver = @OperatorId";
                    FDbHelper.AddParameter("@OperatorId", FParam.OperatorId);
                    int FOtherCount = FDbHelper.ExecuteIntSQL(FSQL);
                    FMsg = string.Format("\"code\":\"0\",\"msg\":\"\",{0},\"othercount\":\"{1}\""
                                , PhoneCommon.GetRetPubParam(FParam), FOtherCount);
                }
            }
            catch (Exception FErr)
            {
                // Unlike the other handlers here, the error text itself goes back in msg, and
                // othercount is set to "0" so the failure reply keeps the same members as a
                // success.
                FMsg = string.Format("\"code\":\"-1\",\"msg\":\"{0}\",{1},\"othercount\":\"0\"", 
                    FErr.Message, PhoneCommon.GetRetPubParam(FParam));
            }
            return "{" + FMsg + "}";
        }

        /// <summary>
        /// 设置消息已读
        /// </summary>
        public static string SetMessageRead(string AMessage)
        {
            string FMsg = "";
            TPhonePubParam FParam = PhoneCommon.GetPubParam(AMessage);
            try
            {
                using (DbHelper FDbHelper = PhoneCommon.CreateDBHelper(FParam.DataBaseName))
                {
                    //客户端来的消息请求参数
                    JObject FMessageObject = (JsonConvert.DeserializeObject(AMessage) as JObject);
                    int FMsgId = FMessageObject.GetValue<string>("msgid").ToInt32(-1);
                    string FMsgType = FMessageObject.GetValue<string>("msgtype");

                    // Which rows are marked read is decided by P_Phone_Message_SetMessageRead from
                    // these three values; the reply reports success whenever the call does not
                    // throw.
                    FDbHelper.AddParameter("@OperatorId", FParam.OperatorId);
                    FDbHelper.AddParameter("@MsgId", FMsgId);
                    FDbHelper.AddParameter("@MsgType", FMsgType);
                    FDbHelper.ExecuteNonQueryProcedure("P_Phone_Message_SetMessageRead");
                    FMsg = string.Format("\"code\":\"0\",\"msg\":\"清理成功\",{0}"
                         , PhoneCommon.GetRetPubParam(FParam));
                }
            }
            catch
            {
                FMsg = string.Format("\"code\":\"-1\",\"msg\":\"清理失败\",{0}", PhoneCommon.GetRetPubParam(FParam));
            }
            return "{" + FMsg + "}";
        }
    }
}
