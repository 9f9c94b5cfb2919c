/*
 * Handles the receive and complete annotations on a task bill of vchtype 501. Initialize picks the
 * dialog title and prompt from the AMode page parameter, and DoJudge tells whether such a task
 * exists. In mode A, DoUpEState records participation, marks the task fully received once no
 * type-2 partaker still has Active 0, and sends system messages; in mode O it records completion.
 * ReplaceSpecialChar escapes values into the XML attribute fragments used in those messages.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Xml.Xsl;

namespace IndustryTradeServer.WorkTable.BusinessManage.TaskBill
{
    public class PostilService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            // Only AMode A and O set a title and prompt; any other value leaves both unset.
            if (PageParams.GetValue<string>("AMode") == "A")
            {
                Context["title"] = "接收批注";
                Context["text"] = "是否参与：";
            }
            else if (PageParams.GetValue<string>("AMode") == "O")
            {
                Context["title"] = "完成批注";
                Context["text"] = "是否完成：";
            }
            
        }

        /// <summary>
        /// 批注级任务判断
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool DoJudge(int vchcode)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists( select 1 from t_oa_task where vchtype = 501 and vchcode = @Vchcode) 
                                    select 1 
                                else 
                                    select 0";
                dbHelper.AddParameter("@Vchcode", vchcode);
                // True only when a task with vchtype 501 and this vchcode exists.
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// Escapes value and formats it into AText, where {0} takes the escaped value and {1} takes
        /// spaceStr. With AText Receiver="{0}"{1}, value a&lt;b and a space as spaceStr, the result
        /// is Receiver="a&amp;lt;b" followed by a space.
        /// </summary>
        protected string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            string valueText = Convert.ToString(value);
            // The & replacement comes first so that the entities added by the later replacements
            // are not escaped a second time.
            valueText = valueText.Replace("&", "&amp;");
            valueText = valueText.Replace("<", "&lt;");
            valueText = valueText.Replace("'", "&apos;");
            valueText = valueText.Replace("\"", "&quot;");
            AText = string.Format(AText, valueText, spaceStr);
            return (AText);
        }
        
        /// <summary>
        /// 批注级任务接收按钮事件
        /// </summary>
        /// <param name="hs"></param>
        [WebMethod, NeedSyncProxy]
        public void DoUpEState(HashObject hs)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {

                string sql = "";
                string sender = "";
                string isAddTaskCode = "";
                // messageParam is shared by both branches and handed to
                // OASystemProc.T_OA_OverTask, with aMode 0 for receiving and 1 for completing.
                HashObject messageParam = new HashObject();

                if (hs.GetValue<string>("AMode") == "A")//参与按钮
                {
                    // sb collects Record elements under one Root element, and the whole Root is
                    // sent as one batch at the end of this branch.
                    StringBuilder sb = new StringBuilder();
                    sb.Append("<Root>");
                    // Participation first sets EState to 1 for the task, then records the comment,
                    // logon date, user and active flag through T_OA_OverTask.
                    sql = @"update T_OA_Task set EState = 1 where VchType = 501 and Vchcode = @Vchcode";
                    dbHelper.AddParameter("@Vchcode", hs.GetValue<int>("vchcode"));
                    dbHelper.ExecuteIntSQL(sql);
                    messageParam["comment"] = hs.GetValue<string>("Comment");
                    messageParam["date"] = CurrentUser.GetCurrentLogOnDate();
                    messageParam["Vchcode"] = hs.GetValue<int>("vchcode");
                    messageParam["Etypeid"] = CurrentUser.GetCurrentUserName();
                    messageParam["active"] = hs.GetValue<int>("active");
                    messageParam["aMode"] = 0;
                    OASystemProc.T_OA_OverTask(messageParam);

                    sql = @"select inputno as FullName, inputno 
                            from T_OA_task a 
                            where a.vchtype = 501 and a.vchcode = @Vchcode";
                    dbHelper.AddParameter("@Vchcode", hs.GetValue<int>("vchcode"));

                    var dtInfo = dbHelper.ExecuteSQL(sql);

                    // The task row must exist, because Rows[0] is read without a check. Its
                    // inputno serves both as the sender's name in the message text and as the
                    // receiver of the participation notice.
                    sender = dtInfo.Rows[0]["FullName"].ToString();
                    isAddTaskCode = dtInfo.Rows[0]["inputno"].ToString();

                    // Etypeid like '%' matches any non-null Etypeid, so the query returns 1 only
                    // when no type-2 partaker of this task still has Active 0.
                    sql = @"if exists (select 1 from T_OA_Partaker where Etypeid like '%' and VchType = 501 and Active = 0 and PartakerType = 2 and vchcode = @Vchcode)
                                select 0 
                            else 
                                select 1";
                    dbHelper.AddParameter("@Vchcode", hs.GetValue<int>("vchcode"));
                    if (dbHelper.ExecuteIntSQL(sql) == 1)//判断有没有人没接收
                    {

                        // Once nobody is pending, the task is marked isalltask = 1, and each
                        // type-1 partaker gets a message asking them to confirm whether the task
                        // is done.
                        sql = @"update t_oa_task set t_oa_task.isalltask = 1 where Vchtype = 501 and vchcode = @Vchcode";

                        dbHelper.AddParameter("@Vchcode", hs.GetValue<int>("vchcode"));
                        dbHelper.ExecuteIntSQL(sql);

                        #region 通知执行人
                        sql = @"select Etypeid from T_OA_Partaker where vchtype = 501 and vchcode = @Vchcode and PartakerType = 1";

                        dbHelper.AddParameter("@Vchcode", hs.GetValue<int>("vchcode"));
                        var dtReceiver = dbHelper.ExecuteSQL(sql);
                        for (int i = 0; i < dtReceiver.Rows.Count; i++)
                        {
                            var receiver = dtReceiver.Rows[i]["Etypeid"].ToString();
                            // Each Record carries Sender 系统, Receiver, Content, Type 5, vchcode
                            // and vchtype 501 as attributes, each value escaped by
                            // ReplaceSpecialChar and followed by a space.
                            sb.Append("<Record ");
                            sb.Append(ReplaceSpecialChar("Sender=\"{0}\"{1}", "系统", " "));
                            sb.Append(ReplaceSpecialChar("Receiver=\"{0}\"{1}", receiver, " "));
                            sb.Append(ReplaceSpecialChar("Content=\"{0}\"{1}", string.Format("{0}提交的单据号为【{1}】的任务单确认接收完毕，请确认该任务是否完成。", sender, hs.GetValue<string>("number")), " "));
                            sb.Append(ReplaceSpecialChar("Type=\"{0}\"{1}", 5, " "));
                            sb.Append(ReplaceSpecialChar("vchcode=\"{0}\"{1}", hs.GetValue<int>("vchcode"), " "));
                            sb.Append(ReplaceSpecialChar("vchtype=\"{0}\"{1}", 501, " "));
                            sb.Append("/>");
                        }
                        #endregion
                    }
                    string contentSender = "";
                    // active 1 builds a participate message and active 2 a decline message, each
                    // naming the comment as the reason when one was given; any other value leaves
                    // contentSender as the empty string.
                    if (hs.GetValue<int>("active") == 1)
                    {
                        if (hs.GetValue<string>("Comment") == "")
                            contentSender = string.Format("{0}确认参与单号为【{1}】的任务。", CurrentUser.GetCurrentUserName(), hs.GetValue<string>("number"));
                        else
                            contentSender = string.Format("由于【{0}】原因，{1}确认参与单号为【{2}】的任务。", hs.GetValue<string>("Comment"), CurrentUser.GetCurrentUserName(), hs.GetValue<string>("number"));
                    }
                    else if (hs.GetValue<int>("active") == 2)
                    {
                        if (hs.GetValue<string>("Comment") == "")
                        {
                            contentSender = string.Format("{0}确认不参与单号为【{1}】的任务。", CurrentUser.GetCurrentUserName(), hs.GetValue<string>("number"));
                        }
                        else
                        {
                            contentSender = string.Format("由于【{0}】原因，{1}确认不参与单号为【{2}】的任务。", hs.GetValue<string>("Comment"), CurrentUser.GetCurrentUserName(), hs.GetValue<string>("number"));
                        }
                    }
                    contentSender = ExtendFuc.ToReplaceXmlChar(contentSender);
                    // The notice goes to the task's inputno and to every type-1 partaker, so the
                    // same text can reach several receivers.
                    if (!string.IsNullOrEmpty(contentSender))
                    {
                        sb.Append("<Record ");
                        sb.Append(ReplaceSpecialChar("Sender=\"{0}\"{1}", "系统", " "));
                        sb.Append(ReplaceSpecialChar("Receiver=\"{0}\"{1}", isAddTaskCode, " "));

                        sb.Append(ReplaceSpecialChar("Content=\"{0}\"{1}", contentSender, " "));
                        sb.Append(ReplaceSpecialChar("Type=\"{0}\"{1}", 5, " "));
                        sb.Append(ReplaceSpecialChar("vchcode=\"{0}\"{1}", hs.GetValue<int>("vchcode"), " "));
                        sb.Append(ReplaceSpecialChar("vchtype=\"{0}\"{1}", 501, " "));
                        sb.Append("/>");

                        sql = @"select Etypeid from T_OA_Partaker where vchtype = 501 and vchcode = @Vchcode and PartakerType = 1";
                        dbHelper.AddParameter("@Vchcode", hs.GetValue<int>("vchcode"));

                        var dtReceiver = dbHelper.ExecuteSQL(sql);
                        for (int i = 0; i < dtReceiver.Rows.Count; i++)
                        {
                            var receiver = dtReceiver.Rows[i]["Etypeid"].ToString();
                            sb.Append("<Record ");
                            sb.Append(ReplaceSpecialChar("Sender=\"{0}\"{1}", "系统", " "));
                            sb.Append(ReplaceSpecialChar("Receiver=\"{0}\"{1}", receiver, " "));
                            sb.Append(ReplaceSpecialChar("Content=\"{0}\"{1}", contentSender, " "));
                            sb.Append(ReplaceSpecialChar("Type=\"{0}\"{1}", 5, " "));
                            sb.Append(ReplaceSpecialChar("vchcode=\"{0}\"{1}", hs.GetValue<int>("vchcode"), " "));
                            sb.Append(ReplaceSpecialChar("vchtype=\"{0}\"{1}", 501, " "));
                            sb.Append("/>");
                        }
                    }
                    sb.Append("</Root>");
                    string _sxml = sb.ToString();
                    // If no Record was appended, the XML is just the empty root and nothing is
                    // sent; otherwise all records go out in one P_BS_OA_BatchSendSysMessage call
                    // on the same dbHelper.
                    if (_sxml != "<Root></Root>")
                        OASystemProc.P_BS_OA_BatchSendSysMessage(dbHelper, _sxml,false);
                    
                }
                else if (hs.GetValue<string>("AMode") == "O")//完成按钮
                {
                    // Completion sets EState to 2 and stores the client's active value in
                    // IsOverTask, then logs the result through T_OA_OverTask with aMode 1.
                    sql = @"update T_OA_Task set EState = 2, IsOverTask = @IsOverTask where VchType = 501 and Vchcode = @Vchcode";
                    dbHelper.AddParameter("@IsOverTask", hs.GetValue<int>("active"));
                    dbHelper.AddParameter("@Vchcode", hs.GetValue<int>("vchcode"));
                    dbHelper.ExecuteIntSQL(sql);

                    //记录结束日期
                    messageParam["comment"] = hs.GetValue<string>("Comment");
                    messageParam["date"] = CurrentUser.GetCurrentLogOnDate();
                    messageParam["Vchcode"] = hs.GetValue<int>("vchcode");
                    messageParam["Etypeid"] = CurrentUser.GetCurrentUserName();
                    messageParam["active"] = hs.GetValue<int>("active");
                    messageParam["aMode"] = 1;
                    OASystemProc.T_OA_OverTask(messageParam);
                }
            }
        }
    }
}
