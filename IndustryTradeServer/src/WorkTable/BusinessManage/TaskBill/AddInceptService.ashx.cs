/*
 * Serves the task bill page (vchtype 501). Initialize reads userFunction (A add, E edit, R view)
 * and loads the attachments and both partaker lists into Context; the web methods read, number,
 * save and delete bills. SaveTaskBill drives a save. For a new bill it first inserts a header to
 * get a vchcode, then removes and rebinds attachments, updates the bill, rewrites the partakers
 * and sends them system messages. Attachment files live under the 附件 folder of the system
 * directory, and each file path is resolved and checked against that folder before a move or
 * delete. Batches of rows go to stored procedures as one XML string.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

using Carpa;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.Web.UI.Silverlight;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

#endregion Using Directives

namespace IndustryTradeServer.WorkTable.BusinessManage.TaskBill
{
    public class AddInceptService : CommonServer.Report.BaseReportService
    {
        #region Initialize
        public override void Initialize()
        {
            // queryParams must be filled before the switch reads userFunction from it.
            SetQueryParams();
            Context["queryParams"] = queryParams;//当前主程序的params参数传给ashx页面，以供ashx文件调用主程序参数
            Context["IsGM"] = CommonFunc.IsGM();
            Context["IsCMSQ"] = CommonFunc.IsCMSQ();
            // A value other than A, E or R leaves date, joiner, principal and title unset.
            switch (queryParams.GetValue<string>("userFunction"))
            {
                case "A":
                    // GetAffix below replaces this string with the integer 501, because it sets
                    // vchtype on the same hash.
                    queryParams["vchtype"] = "501";
                    queryParams["inputdate"] = CurrentUser.GetCurrentLogOnDate();
                    Context["date"] = GetAffix((HashObject)queryParams);
                    // A new bill has no partakers yet, so both lists start as null.
                    Context["joiner"] = null;
                    Context["principal"] = null;
                    Context["title"] = "新增任务单";
                    break;
                case "E":
                    Context["date"] = GetAffix((HashObject)queryParams);
                    // PartakerType 2 is the joiner list and 1 is the principal list.
                    // SavePartakerData uses the same codes when it writes them back.
                    Context["joiner"] = GetPartaker(queryParams.GetValue<int>("vchcode"), 2);
                    Context["principal"] = GetPartaker(queryParams.GetValue<int>("vchcode"), 1);
                    Context["title"] = "修改任务单";
                    break;
                case "R":
                    Context["date"] = GetAffix((HashObject)queryParams);
                    Context["joiner"] = GetPartaker(queryParams.GetValue<int>("vchcode"), 2);
                    Context["principal"] = GetPartaker(queryParams.GetValue<int>("vchcode"), 1);
                    Context["title"] = "查看任务单";
                    break;
            }

            // This runs in every mode; for vchcode 0 GetIsOver returns 0 without a query.
            queryParams["IsOverTask"] = GetIsOver(queryParams.GetValue<int>("vchcode"));
        }
        #endregion Initialize

        #region 界面初始值
        /// <summary>
        /// 任务单初始值
        /// </summary>
        /// <param name="vchcode"></param>
        [NeedSyncProxy, WebMethod]
        public DataTable GetReadSource(int vchcode)
        {
            return ReadSource(vchcode);
        }

        private DataTable ReadSource(int vchcode)
        {
            // Reads the header row of one task bill. Because vchtype is fixed at 501, codes of
            // other bill types never match, and an unknown code gives an empty table.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"select Vchcode, Vchtype, date, OverDate, Number, TaskType, ReqType, IsEarly, IsCall, 
                                ExigenceGrade, Subject, Summary, Etypeid, InputNo, IsOverTask, BeginTime, EndTime,
                                EMode, EState, SMode, SState, Dtypeid, Total, BeginDateTime, EndDateTime, PresetTimeType
                                From T_OA_Task Where Vchtype = 501 and Vchcode = @VchCode";
                dbHelper.AddParameter("@VchCode", vchcode);
                return dbHelper.ExecuteSQL(sql);
            }
        }
        #endregion 界面初始值

        #region 日期时间改变后，刷新附件列表
        /// <summary>
        /// 更改日期时间后，附件列表刷新
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetDateRefresh(HashObject hs)
        {
            // Takes the same path as the initial page load: GetAffix stamps vchtype 501 onto hs
            // before reading.
            return GetAffix(hs);
        }

        [NeedSyncProxy, WebMethod]
        public string GetUpdateTime(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // SQL Server casts UpdateTime to int, and the integer goes back to the client as
                // text.
                string sql = "select convert(int, UpdateTime) as UpdateTime from T_OA_Task where vchcode = @VchCode and vchtype = 501";
                dbHelper.AddParameter("@VchCode", vchcode);
                return dbHelper.ExecuteIntSQL(sql).ToString();
            }
        }
        #endregion
        /// <summary>
        /// 获取时间紧急类型
        /// </summary>
        /// <param name="hs"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetExigenceType(HashObject hs)
        {
            return OASystemProc.T_OA_EditType(hs);
        }

        [NeedSyncProxy, WebMethod]
        public DataTable GetTimingCall(HashObject hs)
        {
            return OASystemProc.T_OA_EditTimingCall(hs);
        }

        /// <summary>
        /// 获取当前语音账户
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public string GetAccout()
        {
            // This is the current user's id, the same value used as EtypeId in the timing-call
            // queries.
            return CurrentUser.GetCurrentUserId();
        }

        #region 数据存储
        /// <summary>
        /// 新增任何单据时候返回明细单
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public int P_OA_NewTaskBill(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Rejects a number already used by any 501 bill. IsReNumber runs the same test so
                // the client can check before saving.
                string sql = @"IF EXISTS(SELECT 1 FROM dbo.T_OA_Task WHERE Number = @Number and vchtype = 501)
                                        SELECT 1 
                                    ELSE 
                                        SELECT 0";
                dbHelper.AddParameter("@Number", param.GetValue<string>("Number"));
                int iCount = dbHelper.ExecuteIntSQL(sql);
                CommonFunc.CheckError(iCount == 1, "已存在的任务编号！");

                // Only a skeleton header is inserted here, with grade 0 and an empty subject,
                // summary and input number. SaveTaskBill fills the real fields right after through
                // P_OA_EditTaskBill.
                dbHelper.AddParameter("@Vchtype", 501);
                dbHelper.AddParameter("@szdate", param.GetValue<string>("date"));
                dbHelper.AddParameter("@begindatetime", param.GetValue<string>("begindatetime"));
                dbHelper.AddParameter("@enddatetime", param.GetValue<string>("enddatetime"));
                dbHelper.AddParameter("@OverDate", param.GetValue<string>("OverDate"));
                dbHelper.AddParameter("@szNumber", param.GetValue<string>("Number"));
                dbHelper.AddParameter("@ExigenceGrade", 0);
                dbHelper.AddParameter("@szSubject", string.Empty);
                dbHelper.AddParameter("@szSummary", string.Empty);
                dbHelper.AddParameter("@szEtypeid", param.GetValue<string>("etypeid"));
                dbHelper.AddParameter("@szInputNo", string.Empty);
                dbHelper.AddParameter("@PresetTimeType", param.GetValue<int>("PresetTimeType"));
                // The procedure returns the new bill's code through this output parameter, which
                // is read back below from retVal under the name @vchcode.
                dbHelper.AddOutputParameter("@vchcode", string.Empty);

                IHashObject retVal = new HashObject();
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_BS_OA_InsertTaskBill", out retVal);
                return retVal.GetValue<int>("@vchcode");
            }
        }

        /// <summary>
        /// 存储并返回vchcode
        /// </summary>
        /// <param name="hs"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public int SaveTaskBill(HashObject hs, IList list1, IList list2, IList list3, IList list4)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = string.Empty;
                // In E and R modes the client's vchcode is used as it is; only mode A creates a
                // new one.
                int vchcode = hs.GetValue<int>("vchcode");
                if (hs.GetValue<string>("userFunction") == "A")
                {
                    vchcode = P_OA_NewTaskBill(hs);
                    // Writing the new code back into hs matters, because every later step reads
                    // vchcode from hs, not from the local variable.
                    hs["vchcode"] = vchcode;
                }
                // list3 holds the attachments removed while editing; each loses its T_OA_Affix row
                // and its file. Add mode skips this step.
                if (hs.GetValue<string>("userFunction") == "E")
                    DoDeleteAffixInCom(list3);
                // list4 holds the attachments kept with the bill. Each one with an id above 0 gets
                // its Vchcode set to this bill's code, which ties uploads made before the first
                // save to the new bill.
                DoDeleteAffixInSave(list4, hs, dbHelper);
                // By now hs carries a real vchcode in every mode, so the update reaches the right
                // bill.
                OASystemProc.P_OA_EditTaskBill(hs);
                // Partakers are replaced, not merged. All rows for the bill are deleted, then
                // list1 is written as type 1 (principals) and list2 as type 2 (joiners).
                sql = "Delete from T_OA_Partaker where vchtype = 501 and vchcode = @VchCode";
                dbHelper.AddParameter("@VchCode", hs.GetValue<int>("vchcode"));
                dbHelper.ExecuteIntSQL(sql);
                SavePartakerData(list1, hs.GetValue<int>("vchcode"), hs.GetValue<string>("Number"), 1);
                SavePartakerData(list2, hs.GetValue<int>("vchcode"), hs.GetValue<string>("Number"), 2);
                // This runs on every save, edits included, so the partakers are messaged again
                // each time the bill is saved.
                DoSendMessage(list1, list2, hs.GetValue<int>("vchcode"), hs.GetValue<string>("Number"));
                // After the add branch, this local value equals hs["vchcode"] in all three modes.
                return vchcode;
            }
        }
        #endregion

        #region 语音调用
        /// <summary>
        /// 判断是否有语音调用
        /// </summary>
        /// <param name="Vchcode"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool IsCallDate(int Vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Only the current user's timing calls count, so another user's call on the same
                // bill gives false.
                string sql = @"if exists(select 1 from T_OA_TimingCall where Vchcode = @Vchcode and Etypeid = @EtypeId) 
                                    SELECT 1 
                                ELSE  
                                    SELECT 0";
                dbHelper.AddParameter("@Vchcode", Vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// 删除定时叫号，下次不在叫号
        /// </summary>
        /// <param name="vchcode"></param>
        [WebMethod, NeedSyncProxy]
        public void DeleCallDate(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Unlike IsCallDate and GetTimerMessage, this has no EtypeId filter, so the timing
                // calls of every user on the bill are removed.
                string sql = "Delete from T_OA_TimingCall where Vchcode = @Vchcode";
                dbHelper.AddParameter("@Vchcode", vchcode);
                dbHelper.ExecuteIntSQL(sql);
            }
        }
        /// <summary>
        /// 叫号
        /// </summary>
        /// <param name="hs"></param>
        [WebMethod, NeedSyncProxy]
        public void SaveCallDate(HashObject hs)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // -1 means no preset type was chosen and skips the check. Any other id must still
                // exist in T_OA_PresetTimeType, or the save stops with the message.
                if (hs.GetValue<int>("PresetTimeType") != -1)
                {
                    string removeSql = @"if exists(select 1 from T_OA_PresetTimeType where Id = @Id) 
                                        SELECT 1 
                                    ELSE  
                                        SELECT 0";
                    dbHelper.AddParameter("@Id", hs.GetValue<int>("PresetTimeType"));
                    CommonFunc.CheckError(dbHelper.ExecuteIntSQL(removeSql) == 0, "该提前时间类型已被删除，请重新选择。");
                }
                // The task's PresetTimeType column receives the NdxTimeType value from hs.
                dbHelper.AddParameter("@timetype", hs.GetValue<int>("NdxTimeType"));
                dbHelper.AddParameter("@vchcode", hs.GetValue<int>("vchcode"));
                dbHelper.ExecuteNonQuerySQL("update T_OA_Task set PresetTimeType = @timetype where vchcode = @vchcode");
            }
            
            // This is called after the using block, so the timer message is added only once the
            // task row update has run.
            OASystemProc.P_BS_OA_AddTimerMessage(hs);
        }
        #endregion 语音调用

        #region 附件
        /// <summary>
        /// 获取当前的附件列表
        /// </summary>
        /// <param name="hs"></param>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public DataTable GetAffix(HashObject hs)
        {
            // This writes into the caller's hash, so vchtype stays set on it after the call; in
            // Initialize that hash is queryParams itself.
            hs["vchtype"] = 501;
            return OASystemProc.P_OA_ReadAffix(hs);
        }

        [NeedSyncProxy, WebMethod]
        public DataTable GetTimerMessage(int Vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Limited to the current user's timing calls on this bill.
                string sql = "select * from T_OA_TimingCall where Vchcode = @Vchcode and EtypeId = @EtypeId";
                dbHelper.AddParameter("@Vchcode", Vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// 当需要时附件上传并返回上传路径
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetUpload(string filename)
        {
            // The upload arrives through MultiFileReceiver, and only the first received file is
            // moved.
            string[] dstFilenames = MultiFileReceiver.ReceivedFilenames;
            string localPath = CommonFunc.GetSystemDirectory() + "附件";
            // A new GUID in front keeps two uploads with the same name apart; for example,
            // report.doc becomes 附件//<guid>report.doc. This relative path is what the client later
            // sends back as url.
            string uploadPath = @"附件//" + System.Guid.NewGuid().ToString() + filename;
            // Creates the folder on the first upload so File.Move has a target.
            if (!Directory.Exists(CommonFunc.GetSystemDirectory() + "附件"))
                Directory.CreateDirectory(CommonFunc.GetSystemDirectory() + "附件");
            string newPath = CommonFunc.GetSystemDirectory() + uploadPath;
            // A filename containing .. segments can resolve outside the folder, and such a path is
            // refused before any file moves.
            CommonFunc.CheckError(!IsInAffixFolder(newPath), "附件路径无效！");
            // The upload is refused if the target already exists, so an existing file is never
            // replaced.
            CommonFunc.CheckError(File.Exists(newPath), string.Format("{0}文件已存在或者已上传！", filename));
            File.Move(dstFilenames[0], newPath);
            return uploadPath;
        }

        /// <summary>
        /// 存入T_OA_Affix表
        /// </summary>
        /// <param name="hs"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public int UpdateAffix(HashObject hs)
        {
            return OASystemProc.T_OA_InsertAffix(hs);
        }

        /// <summary>
        /// 删除附件
        /// </summary>
        /// <param name="hs"></param>
        [WebMethod, NeedSyncProxy]
        public void DeleteAffix(IHashObject hs)
        {
            // The row is deleted first. If the file is then missing, DeleteFile reports its
            // message after the T_OA_Affix row is already gone.
            DeleteDaseAffix(hs.GetValue<int>("id"));
            DeleteFile(hs.GetValue<string>("url"));
        }

        /// <summary>
        /// 删除附件文件
        /// </summary>
        /// <param name="url"></param>
        private void DeleteFile(string url)
        {
            // url is the relative path that GetUpload returned, joined back onto the system
            // directory.
            string filepath = CommonFunc.GetSystemDirectory() + url;
            CommonFunc.CheckError(!IsInAffixFolder(filepath), "附件路径无效！");
            CommonFunc.CheckError(!File.Exists(filepath), "该文件不存在，可能已被删除！");
            File.Delete(filepath);
        }

        /// <summary>
        /// 判断路径是否位于附件目录之内
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        private bool IsInAffixFolder(string filepath)
        {
            // The trailing separator is trimmed and exactly one added back, so the prefix test
            // matches whole folder names: <sys>\附件\a.txt passes, but <sys>\附件2\a.txt does not
            // start with <sys>\附件\.
            string baseDir = Path.GetFullPath(CommonFunc.GetSystemDirectory() + "附件")
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath resolves . and .. first, so 附件\..\x.txt is compared as <sys>\x.txt and
            // fails; case is ignored in the comparison.
            return Path.GetFullPath(filepath).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 删除附件明细表
        /// </summary>
        /// <param name="id"></param>
        private void DeleteDaseAffix(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@id", id);
                dbHelper.ExecuteNonQuerySQL("Delete from T_OA_Affix where id = @id");
            }
        }

        private void DeleteDaseAffix(int vchcode, string affixno)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Delete from T_OA_Affix where vchcode = @VchCode and vchtype = 501 and Affixno = @Affixno";
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@Affixno", affixno);
                dbHelper.ExecuteIntSQL(sql);
            }
        }

        private void DoDeleteAffixInCom(IList affixes)
        {
            // Each entry needs an id and a url, the same keys DeleteAffix reads from a single
            // hash.
            foreach (IHashObject delparam in affixes)
            {
                DeleteDaseAffix(delparam.GetValue<int>("id"));
                DeleteFile(delparam.GetValue<string>("url"));
            }
        }

        private void DoDeleteAffixInSave(IList affixes, HashObject hs, DbHelper dbHelper)
        {
            foreach (HashObject param in affixes)
            {
                dbHelper.AddParameter("@VchCode", hs.GetValue<int>("vchcode"));
                dbHelper.AddParameter("@id", param.GetValue<int>("id"));
                // Only entries with a positive id are rebound; ids of 0 or less are passed over.
                if (param.GetValue<int>("id") > 0)
                    dbHelper.ExecuteNonQuerySQL("UPDATE T_OA_Affix SET Vchcode = @VchCode WHERE id = @id");
            }
        }

        /// <summary>
        /// 保存附件
        /// </summary>
        /// <param name="hs"></param>
        /// <param name="list"></param>
        [WebMethod, NeedSyncProxy]
        public void SaveAffix(IHashObject hs, IList list)
        {
            // An empty list does nothing and opens no connection.
            if (list.Count > 0)
            {
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    // The bill is found by its date and OverDate pair, not by vchcode.
                    string sql = "Select Vchcode From T_OA_Task Where Vchtype = 501 and date = @Date and OverDate = @OverDate";
                    dbHelper.AddParameter("@Date", hs.GetValue<string>("date"));
                    dbHelper.AddParameter("@OverDate", hs.GetValue<string>("OverDate"));
                    int vchcode = dbHelper.ExecuteIntSQL(sql);
                    StringBuilder Xml = new StringBuilder();
                    Xml.Append("<Root>");
                    for (int i = 0; i < list.Count; i++)
                    {
                        Xml.Append("<Record ");
                        // Each list entry is written unescaped as an Id attribute; for example, 12
                        // gives <Record Id="12" />.
                        Xml.AppendFormat("Id=\"{0}\"{1}", list[i], " ");
                        Xml.Append("/>");
                    }
                    Xml.Append("</Root>");
                    dbHelper.AddParameter("@VchCode", vchcode);
                    dbHelper.AddParameter("@Xml", Xml.ToString());
                    dbHelper.ExecuteNonQueryProcedure("P_OA_UpdateAffixCode");
                }
            }
        }
        #endregion

        #region 任务编号
        [WebMethod,NeedSyncProxy]
        public string GetNewTaskNo()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The number of 501 bills on the logon date is the starting point of the sequence.
                string sql = "Select Count(*) from T_OA_Task Where Vchtype = 501 and [date] = CONVERT(datetime, @Date)";
                dbHelper.AddParameter("@Date", CurrentUser.GetCurrentLogOnDate());
                int icount = dbHelper.ExecuteIntSQL(sql);
                // Starts at count + 1 and steps up while CheckNo finds the number taken. For
                // example, with 3 bills today and suffix 00004 already used, it returns the number
                // ending in 00005.
                do
                {
                    icount++;

                } while (CheckNo(dbHelper, GetNo(icount)));
                return GetNo(icount);
            }
        }

        private string GetNo(int i)
        {
            // Pads by putting four zeros in front and keeping the last five characters: 7 gives
            // "00007", and 123 gives "0000123", then "00123". A count of 123456 keeps only
            // "23456".
            string szNumber = ("0000" + i).ToString();
            // The middle part is whatever GetCurrentLogOnDate().ToString() yields, so the number's
            // format follows that value.
            return string.Format("RW-{0}-{1}", CurrentUser.GetCurrentLogOnDate().ToString(), szNumber.Substring(szNumber.Length - 5, 5));
        }

        private bool CheckNo(DbHelper dbHelper, string number)
        {
            string sql = @"if exists (select number from T_OA_Task where Vchtype = 501 and number = @Number) 
                                select 1 
                            else 
                                select 0";
            // Returns 1 when the number is taken, and GetNewTaskNo keeps looping while this is
            // true.
            dbHelper.AddParameter("@Number", number);
            return dbHelper.ExecuteIntSQL(sql) == 1;
        }
        #endregion 任务编号

        #region 数据回填
        [NeedSyncProxy, WebMethod]
        public DataTable GetPartaker(int Vchcode, int PartakerType)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The efullname column is filled with the raw etypeid.
                string sql = @"select [Vchcode], [VchType], [Etypeid], [Comment], [OverComment], [PartakerType], [Leveal], [Active], [Date], etypeid as efullname 
                                From T_OA_Partaker t                                 
                                Where Vchcode = @VchCode and PartakerType = @PartakerType";
                dbHelper.AddParameter("@VchCode", Vchcode);
                dbHelper.AddParameter("@PartakerType", PartakerType);
                DataTable dt = dbHelper.ExecuteSQL(sql);
                return dt;
            }
        }

        /// <summary>
        /// 人员信息存储
        /// </summary>
        /// <param name="list"></param>
        /// <param name="PartakerType">1是任务负责人</param>
        private void SavePartakerData(IList list, int vchcode, string Number, int PartakerType)
        {
            // An empty list writes nothing. SaveTaskBill has already deleted the old rows, so the
            // bill ends with no partakers of this type.
            if (list.Count > 0)
            {
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    StringBuilder Xml = new StringBuilder();
                    Xml.Append("<Root>");

                    for (int i = 0; i < list.Count; i++)
                    {
                        // RowNo is the list index, so the order of the list is carried into the
                        // XML.
                        IHashObject hs = list[i] as HashObject;

                        Xml.Append("<Record ");
                        // Values go through ReplaceSpecialChar, so quotes and ampersands in
                        // comments are escaped before they land in a quoted attribute.
                        Xml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", i, " "));
                        Xml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", vchcode, " "));
                        Xml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", 501, " "));
                        Xml.Append(ReplaceSpecialChar("EtypeId=\"{0}\"{1}", hs.GetValue<string>("etypeid", ""), " "));
                        Xml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", hs.GetValue<string>("comment"), " "));
                        Xml.Append(ReplaceSpecialChar("OverComment=\"{0}\"{1}", hs.GetValue<string>("overcomment"), " "));
                        Xml.Append(ReplaceSpecialChar("PartakerType=\"{0}\"{1}", PartakerType, " "));
                        Xml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", hs.GetValue<string>("leveal"), " "));
                        // Every partaker is written with Active 0.
                        Xml.Append(ReplaceSpecialChar("Active=\"{0}\"{1}", 0, " "));

                        // Dates are normalized to yyyy-MM-dd, and a value DateTime.Parse rejects
                        // becomes an empty string. The result holds only digits and hyphens or
                        // nothing, which is why this attribute skips ReplaceSpecialChar.
                        string str = hs.GetValue<string>("date");
                        if (!string.IsNullOrEmpty(str))
                        {
                            try
                            {
                                str = DateTime.Parse(str).ToString("yyyy-MM-dd");
                            }
                            catch (Exception) { str = ""; }

                        }
                        Xml.AppendFormat("Date=\"{0}\"{1}", str, " ");
                        Xml.Append("/>");
                    }
                    Xml.Append("</Root>");
                    dbHelper.AddParameter("@Xml", Xml.ToString());
                    dbHelper.ExecuteNonQueryProcedure("P_OA_SavePartakerData");
                }
            }
        }

        protected string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            // A null value becomes an empty attribute value.
            string text = value == null ? string.Empty : value.ToString();
            // & is replaced first so the entities added by the later replacements are not escaped
            // twice; for example, a"b&c becomes a&quot;b&amp;c.
            text = text.Replace("&", "&amp;");
            text = text.Replace("<", "&lt;");
            text = text.Replace("\"", "&quot;");
            text = text.Replace("'", "&apos;");
            // AText is a format string in which {0} takes the escaped value and {1} the trailing
            // separator; for example, RowNo="3" followed by a space.
            AText = string.Format(AText, text, spaceStr);
            return AText;
        }
        #endregion

        #region 消息接收系统消息
        private void DoSendMessage(IList leaders, IList participants, int vchcode, string Number)
        {
            // Receivers are every leader id in order, then each participant id not already
            // present: leaders [A] and participants [A, B] give [A, B]. Duplicates inside the
            // leader list are kept.
            IList receivers = new ArrayList();
            for (int i = 0; i < leaders.Count; i++)
            {
                receivers.Add((leaders[i] as HashObject).GetValue<string>("etypeid"));
            }
            for (int i = 0; i < participants.Count; i++)
            {
                if (!receivers.Contains((participants[i] as HashObject).GetValue<string>("etypeid")))
                {
                    receivers.Add((participants[i] as HashObject).GetValue<string>("etypeid"));
                }
            }
            // Nothing is sent when both lists are empty.
            if (receivers.Count > 0)
            {
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    StringBuilder Xml = new StringBuilder();
                    Xml.Append("<Root>");
                    for (int i = 0; i < receivers.Count; i++)
                    {
                        Xml.Append("<Record ");
                        Xml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", i, " "));
                        Xml.Append(ReplaceSpecialChar("Receiver=\"{0}\"{1}", receivers[i].ToString(), " "));
                        // The text puts the sender's name ({1}) before the bill number ({0}). Type
                        // 5 and vchtype 501 tie the message to this task bill.
                        Xml.Append(ReplaceSpecialChar("ContentMsg=\"{0}\"{1}", string.Format("{1}提交的单据号为【{0}】的任务单需要您接收，请注意接收。", Number, CurrentUser.GetCurrentUserName()), " "));
                        Xml.Append(ReplaceSpecialChar("Type=\"{0}\"{1}", 5, " "));
                        Xml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", vchcode, " "));
                        Xml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", 501, " "));
                        // CreateTime is written as an empty value.
                        Xml.Append(ReplaceSpecialChar("CreateTime=\"{0}\"{1}", "", " "));
                        Xml.Append("/>");
                    }
                    Xml.Append("</Root>");
                    dbHelper.AddParameter("@Xml", Xml.ToString());
                    dbHelper.ExecuteNonQueryProcedure("P_OA_SendSysMsg");
                }
            }
        }
        #endregion

        #region 删除任务单
        /// <summary>
        /// 删除当前任务单
        /// </summary>
        /// <param name="hs"></param>
        [NeedSyncProxy, WebMethod]
        public void Delete(IHashObject hs)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Only the T_OA_Task header row for this code is removed here.
                string sql = "Delete from T_OA_Task Where Vchtype = 501 and Vchcode = @Vchcode";
                dbHelper.AddParameter("@Vchcode", hs.GetValue<int>("vchcode"));
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }
        #endregion

        #region 判断任务单是否结束
        [NeedSyncProxy, WebMethod]
        public int GetIsOver(int vchcode)
        {
            // 0 is the code of a bill not saved yet, so no query is run.
            if (vchcode == 0)
                return 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Select IsOverTask from T_OA_Task Where Vchtype = 501 and Vchcode = @Vchcode";
                dbHelper.AddParameter("@Vchcode", vchcode);
                DataTable dt = dbHelper.ExecuteSQL(sql);
                // A code with no matching 501 row also gives 0.
                if (dt.Rows.Count > 0)
                    return AppUtils.ToInt32(dt.Rows[0]["IsOverTask"]);
                return 0;
            }
        }
        #endregion 

        /// <summary>
        /// 用于判断新增任务单时，编号是否已存在
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool IsReNumber(string Number)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // This is the same test P_OA_NewTaskBill makes before inserting, exposed so the
                // client can warn before a save.
                string sql = @"if exists(SELECT 1 FROM T_OA_Task WHERE Number = @Number and vchtype = 501)
                                    SELECT 1 
                                ELSE 
                                    SELECT 0";
                dbHelper.AddParameter("@Number", Number);
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }
    }
}
