/*
 * Message query report with deletion and read-marking. MessageQueryDataSource sets cMode to 'A' or
 * 'B' from the Custom2 flag before calling P_OA_MessageQuery. MessageQueryService turns off double
 * paging, puts the query parameters and a title into Context, and serves the grid from that
 * source. DeleteMessage splits the chosen messages by their read state and deletes each group from
 * its own table. IsLimited checks permission 2053, and ReadMessage marks one message as read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.WorkTable.Report
{
    [Serializable]
    public class MessageQueryDataSource : BaseReportPagerSource
    {
        public MessageQueryDataSource(String value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // cMode is written into the shared queryParams on every query; Custom2 false gives
            // 'A', true gives 'B', and both paths call the same procedure.
            if (!queryParams.GetValue<bool>("Custom2"))
            {
                queryParams["cMode"] = 'A';
                return OASystemProc.P_OA_MessageQuery(dbHelper, (HashObject)queryParams);
            }
            else
            {
                queryParams["cMode"] = 'B';
                return OASystemProc.P_OA_MessageQuery(dbHelper, (HashObject)queryParams);
            }
        }
    }

    /// <summary>
    /// 消息查询
    /// </summary>
    public class MessageQueryService : BaseReportService
    {
        public override void Initialize()
        {
            // Set before base.Initialize, so the base setup already sees double paging turned off.
            this.UseDoublePage = false;
            base.Initialize();
            // The same queryParams object is exposed to the client page.
            Context["queryParams"] = queryParams;
            Context["title"] = "消息查询";
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new MessageQueryDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 删除消息记录
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        [WebMethod]
        public int DeleteMessage(System.Collections.IList list)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                string strRead = "";//记录为已读的通知编号
                string strNotRead = "";//记录为未读的通知编号

                // Builds two comma-separated id lists: ids 3 and 8 marked 已读 give "3,8" for
                // T_OA_Message, and id 5 marked 未读 gives "5" for T_OA_NotReadMessage.
                for (int i = 0; i < list.Count; i++)
                {
                    HashObject hashObj = (HashObject)list[i];
                    int id = hashObj.GetValue<Int32>("id");
                    string strIsRead = hashObj.GetValue<string>("isread");
                    // Items whose isread is neither 已读 nor 未读 are skipped and go into neither
                    // list.
                    if (strIsRead == "已读")
                        strRead = (strRead == "" ? id.ToString() : strRead + "," + id.ToString());
                    else if (strIsRead == "未读")
                        strNotRead = (strNotRead == "" ? id.ToString() : strNotRead + "," + id.ToString());
                }

                // Each delete runs only when its list is non-empty, so an empty IN clause is never
                // sent.
                if (strRead != "")
                    DbHelper.ExecuteNonQuerySQL(string.Format("delete from T_OA_Message where id in ({0})", strRead));//删除已读通知
                if (strNotRead != "")
                    DbHelper.ExecuteNonQuerySQL(string.Format("delete from T_OA_NotReadMessage where id in ({0})", strNotRead));//删除未读通知

                // Returns the number of items passed in, not the number of rows deleted; skipped
                // items are counted too.
                return list.Count;
            }
        }

        [NeedSyncProxy]
        [WebMethod]
        public bool IsLimited()
        {
            // Reports whether the current user holds permission 2053.
            return CommonFunc.GetLimit(2053);
        }

        /// <summary>
        /// 已读某消息
        /// </summary>
        /// <param name="id"></param>
        [WebMethod]
        public void ReadMessage(int id)
        {
            // Marks the message with this id as read through the procedure; nothing is returned.
            OASystemProc.P_BS_OA_SetMessageRead(id);
        }
    }
}
