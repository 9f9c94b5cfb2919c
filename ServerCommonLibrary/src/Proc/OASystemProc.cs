/*
 * Wraps the OA module's database access in static calls. Most methods turn a HashObject or plain
 * arguments into named parameters and run one stored procedure. Others run a single inline SQL
 * statement against the attachment, partaker, task, message or timing-call tables. Most methods
 * open their own DbHelper from AppUtils.CreateDBHelper inside a using block, so the connection is
 * disposed when the call ends; a few take a DbHelper from the caller and leave its lifetime to
 * that caller. Attachment cleanup chains three steps: GetSQAffix or GetRWAffix picks a query by
 * mode, and DeleteAffix removes the files named in the returned rows. Where the operator matters,
 * the id or name comes from CurrentUser and not from the request parameters.
 */
using System;
using System.Data;
using ServerCommonLibrary.Common;
using Newtonsoft.Json.Linq;
using Galbenia.Web.Script;
using System.IO;

namespace ServerCommonLibrary.Proc
{
    /// <summary>
    /// Has no fields, so calls share no state beyond what each DbHelper and CurrentUser hold.
    /// </summary>
    public class OASystemProc
    {
        /// <summary>
        /// Returns the desktop table. The caller supplies only the mode and limit class; the
        /// operator id and the fixed version tag are added here.
        /// </summary>
        public static DataTable P_OA_GetDeskTop(int cmode, string szLimitClass)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cmode", cmode);
                // The operator is the logged-in user's id, so one caller cannot ask for another
                // user's desktop through this method.
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@szLimitClass", szLimitClass);
                dbHelper.AddParameter("@Version", "CMNET");
                return dbHelper.ExecuteProcedure("P_OA_GetDeskTop");
            }
        }

        /// <summary>
        ///任务日程  
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_OA_TaskBill(DbHelper dbHelper, HashObject param)
        {
            // Parameters go onto the caller's DbHelper, which this method neither creates nor
            // disposes. The caller owns the helper and must dispose it after reading the result.
            dbHelper.AddParameter("@BeginDate", param.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@EndDate", param.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OverDate", param.GetValue<string>("OverDate"));
            dbHelper.AddParameter("@Etypeid", param.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@Etypeid2", param.GetValue<string>("ETypeId2"));
            dbHelper.AddParameter("@InputNo", param.GetValue<string>("InputNo"));
            // The request key "Summary" feeds the procedure's @Subject, so the key names here do
            // not match the parameter names one to one.
            dbHelper.AddParameter("@Subject", param.GetValue<string>("Summary"));
            dbHelper.AddParameter("@EState", param.GetValue<int>("EState"));
            // "LMode" is read with -1 as its default argument and sent as @IsEarly.
            dbHelper.AddParameter("@IsEarly", param.GetValue<int>("LMode", -1));
            dbHelper.AddParameter("@szNumber", param.GetValue<string>("Number"));
            dbHelper.AddParameter("@Vchtype", param.GetValue<int>("Vchtype"));
            dbHelper.AddParameter("@oMode", param.GetValue<int>("oMode"));
            return dbHelper.ExecuteProcedure("P_BS_OA_TaskBill");
        }

        /// <summary>
        /// Runs the task-list query on the caller's DbHelper, which the caller owns. Unlike
        /// P_OA_TaskBill, the input number comes from the session and not from the request.
        /// </summary>
        public static DataTable P_BS_OA_GetTaskBill(DbHelper dbHelper, HashObject param)
        {
            dbHelper.AddParameter("@BeginDate", param.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@EndDate", param.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OverDate", param.GetValue<string>("OverDate"));
            dbHelper.AddParameter("@Subject", param.GetValue<string>("Summary"));
            dbHelper.AddParameter("@IsEarly", param.GetValue<int>("LMode", -1));
            dbHelper.AddParameter("@SelectIndex3", param.GetValue<int>("SelectIndex"));
            // @InputNo is the current user's name, not the id, and any InputNo in the request is
            // ignored.
            dbHelper.AddParameter("@InputNo", CurrentUser.GetCurrentUserName());
            dbHelper.AddParameter("@Number", param.GetValue<string>("Number"));
            return dbHelper.ExecuteProcedure("P_BS_OA_GetTaskBill");
        }

        /// <summary>
        //读取附件列表
        /// </summary>
        /// <returns></returns>
        public static DataTable P_OA_ReadAffix(HashObject param)
        {
            // The attachment code is read first so that an absent or zero code returns before any
            // connection is opened.
            int vchcode = param.GetValue<int>("vchcode");
            // A code of 0 gives an empty table with no columns, not a table with the attachment
            // schema. Callers must not rely on column names when there are no rows.
            if (vchcode == 0)
                return new DataTable();

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Rows are ordered by date. efullname is a copy of Etypeid and sizeunit is a
                // constant. The CASE gives sizes under 1024 as "<n> KB" and larger ones divided by
                // 1024.00 to two decimals as MB: 512 gives "512 KB", 2048 gives "2.00 MB" and 1536
                // gives "1.50 MB".
                string sqlCmd = @"select oa.ID,oa.Vchcode,oa.Vchtype,oa.date,oa.AffixNo,oa.AffixName,
                                       oa.url,oa.Etypeid,oa.Comment, oa.Etypeid as efullname, 'KB' as sizeunit,
                                       case when affixsize < 1024 then cast(affixsize as nvarchar) + ' KB'
                                        else cast(cast(affixsize / 1024.00 as decimal(18,2)) as nvarchar) + ' MB' end affixsize
                                from T_OA_Affix oa where oa.Vchtype = @Vchtype and oa.Vchcode = @Vchcode
                                order by oa.date";
                // The type key here is lowercase "vchtype", while the code was read from "vchcode"
                // above; both must be sent in lowercase by the caller.
                dbHelper.AddParameter("@Vchtype", param.GetValue<int>("vchtype"));
                dbHelper.AddParameter("@Vchcode", vchcode);
                return dbHelper.ExecuteSQL(sqlCmd);
            }
        }

        /// <summary>
        //修改任务日程 
        /// </summary>
        public static void P_OA_EditTaskBill(HashObject param)
        {
            // Sends every task field in one call to P_BS_OA_EditTaskBill and returns nothing, so
            // success is known only by the absence of an exception.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Key spelling is mixed ("vchcode", "Vchtype", "etypeid", "InputNo") and must
                // match exactly what the caller puts into the HashObject.
                dbHelper.AddParameter("@Vchcode",param.GetValue<int>("vchcode"));
                dbHelper.AddParameter("@Vchtype",param.GetValue<int>("Vchtype"));
                dbHelper.AddParameter("@szdate", param.GetValue<string>("date"));
                dbHelper.AddParameter("@begindatetime",param.GetValue<string>("begindatetime"));
                dbHelper.AddParameter("@enddatetime",param.GetValue<string>("enddatetime"));
                dbHelper.AddParameter("@OverDate", param.GetValue<string>("OverDate"));
                dbHelper.AddParameter("@szNumber", param.GetValue<string>("Number"));
                dbHelper.AddParameter("@IsEarly", param.GetValue<int>("IsEarly"));
                dbHelper.AddParameter("@szSubject",param.GetValue<string>("Subject"));
                dbHelper.AddParameter("@szSummary",param.GetValue<string>("Summary"));
                dbHelper.AddParameter("@szEtypeid",param.GetValue<string>("etypeid"));
                dbHelper.AddParameter("@PresetTimeType",param.GetValue<int>("PresetTimeType"));
                dbHelper.AddParameter("@szInputNo",param.GetValue<string>("InputNo"));
                dbHelper.ExecuteNonQueryProcedure("P_BS_OA_EditTaskBill");
            }
        }

        /// <summary>
        /// 保存基础资料类别(任务等级(任务类型、协作类型)、进度、日程、资讯)
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable T_OA_EditType(HashObject param)
        {
            // Saves a base category and returns whatever table P_BS_OA_EditType produces; ZMode
            // and TMode go through unchanged as strings.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szZMode", param.GetValue<string>("ZMode"));
                dbHelper.AddParameter("@szTMode", param.GetValue<string>("TMode"));
                dbHelper.AddParameter("@szFullName", param.GetValue<string>("FullName"));
                return dbHelper.ExecuteProcedure("P_BS_OA_EditType");
            }
        }

        

        /// <summary>
        /// 获取参与人员/协同人员
        /// </summary>
        /// <param name="Vchcode"></param>
        /// <param name="PartakerType"></param>
        /// <returns></returns>
        public static DataTable GetPartaker(int Vchcode ,int PartakerType)
        {
            // Lists partaker ids for one task, read from T_OA_Partaker with the given
            // PartakerType.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Vchtype is fixed at 501, the same task type the GetRWAffix queries use, so this
                // reads partakers of tasks only. The Etypeid is returned under the alias fullname
                // and no name lookup is done.
                string cmdSql = @"Select z.Etypeid as fullname from T_OA_Partaker z                                 
                                Where Vchcode = @Vchcode and Vchtype = 501 and PartakerType = @PartakerType";
                dbHelper.AddParameter("@Vchcode", Vchcode);
                dbHelper.AddParameter("@PartakerType",PartakerType);
                return dbHelper.ExecuteSQL(cmdSql);
            }
        }
        /// <summary>
        /// 保存基础资料类别(定时通知)
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable T_OA_EditTimingCall(HashObject param)
        {
            // Saves a timing-call category. Minute is passed as a string here, while
            // P_OA_EditOABaseType sends Minute as an int.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szZMode", param.GetValue<string>("ZMode"));
                dbHelper.AddParameter("@szFullName", param.GetValue<string>("FullName"));
                dbHelper.AddParameter("@szMinute", param.GetValue<string>("Minute"));
                return dbHelper.ExecuteProcedure("P_BS_OA_EditTimingCall");
            }
        }

        /// <summary>
        /// 保存任务描述
        /// </summary>
        /// <param name="param"></param>
        public static void T_OA_OverTask(HashObject param)
        {
            // Stores a task description and returns nothing. The active and aMode integers are
            // passed through unread.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@comment", param.GetValue<string>("comment"));
                dbHelper.AddParameter("@date", param.GetValue<string>("date"));
                dbHelper.AddParameter("@Vchcode",param.GetValue<int>("Vchcode"));
                dbHelper.AddParameter("@Etypeid",param.GetValue<string>("Etypeid"));
                dbHelper.AddParameter("@active", param.GetValue<int>("active"));
                dbHelper.AddParameter("@aMode", param.GetValue<int>("aMode"));
                dbHelper.ExecuteNonQueryProcedure("P_BS_OA_OverTask");
            }
        }

        /// <summary>
        /// 插入附件数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int T_OA_InsertAffix(HashObject param)
        {
            // The return value of the procedure is kept outside the using block so the helper is
            // disposed before the value goes back.
            int value;
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", param.GetValue<int>("vchcode"));
                dbHelper.AddParameter("@VchType", param.GetValue<int>("vchtype"));
                // The insert date is the server clock formatted with the current culture's default
                // DateTime.ToString, not a value from the request.
                dbHelper.AddParameter("@date", DateTime.Now.ToString());
                dbHelper.AddParameter("@AffixNo", param.GetValue<string>("affixno"));
                dbHelper.AddParameter("@AffixName", param.GetValue<string>("affixname"));
                // The size is read as a double; P_OA_ReadAffix later renders it as KB or MB.
                dbHelper.AddParameter("@AffixSize", param.GetValue<double>("affixsize"));
                dbHelper.AddParameter("@url", param.GetValue<string>("url"));
                dbHelper.AddParameter("@Comment", param.GetValue<string>("comment"));
                // The uploader stored in Etypeid is the current user's name, so rows inserted here
                // carry a name where the partaker table carries ids.
                dbHelper.AddParameter("@Etypeid", CurrentUser.GetCurrentUserName());
                value = dbHelper.ExecuteReturnValueProcedure("P_BS_OA_Affix");
            }
            return value;
        }

        /// <summary>
        /// 检查附件是否存在
        /// </summary>
        /// <param name="number"></param>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        public static int T_OA_GetAffixNo(string number,int vchtype)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Counts rows with the same attachment number and type. Zero means no such
                // attachment; any other count means at least one exists, duplicates included.
                string sqlCmd = @"select count(*) from T_OA_Affix where affixNo = @affixNo and vchtype = @Vchtype";
                dbHelper.AddParameter("@affixNo", number);
                dbHelper.AddParameter("@Vchtype", vchtype);

                return dbHelper.ExecuteIntSQL(sqlCmd);
            }
        }

        /// <summary>
        /// 删除附件
        /// </summary>
        /// <param name="ID"></param>
        public static void T_OA_DeleteAffix(int ID)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Removes only the database row for one attachment id; the file on disk is left in
                // place.
                string sqlCmd = @"delete from T_OA_Affix where ID = @Id";
                dbHelper.AddParameter("@Id", ID);
                // The row count from ExecuteIntSQL is discarded, so deleting an id that does not
                // exist completes without error.
                dbHelper.ExecuteIntSQL(sqlCmd);
            }
        }

        /// <summary>
        /// 删除附件
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="vchtype"></param>
        public static void T_OA_DeleteAllAffix(int vchcode, int vchtype)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Removes every attachment row of one document and type in a single statement,
                // without touching files on disk.
                string sqlCmd = @"delete from T_OA_Affix where vchcode = @Vchcode and vchtype = @Vchtype";
                dbHelper.AddParameter("@Vchcode", vchcode);
                dbHelper.AddParameter("@Vchtype", vchtype);

                dbHelper.ExecuteIntSQL(sqlCmd);
            }
        }

        /// <summary>
        /// 获取申请
        /// </summary>
        /// <returns></returns>
        public static DataTable GetSQAffix1()
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Type 502 attachments whose task has both estate and sstate equal to 2.
                return dbHelper.ExecuteSQL("select *  from T_OA_Affix where vchcode in (select vchcode from  T_OA_Task where vchtype=502  and estate=2 and sstate=2)");
            }
        }
        /// <summary>
        /// Covers type 502 tasks where either state differs from 2, the complement of GetSQAffix1.
        /// A task with a NULL estate or sstate matches neither query, because SQL comparisons with
        /// NULL are not true.
        /// </summary>
        public static DataTable GetSQAffix2()
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Filters only the task by type 502; the attachment rows themselves are not
                // filtered by vchtype here.
                return dbHelper.ExecuteSQL("select *  from T_OA_Affix where vchcode in (select vchcode from  T_OA_Task where vchtype=502  and (estate<>2 or sstate<>2))");
            }
        }
        /// <summary>
        /// Every attachment row of type 502, whatever the state of its task.
        /// </summary>
        public static DataTable GetSQAffix3()
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL("select *  from T_OA_Affix where vchtype=502");
            }
        }

        /// <summary>
        /// 获取任务
        /// </summary>
        /// <returns></returns>
        public static DataTable GetRWAffix1()
        {
            // Type 501 attachments whose task has estate 2 and a nonzero IsOverTask.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL("select *  from T_OA_Affix where vchcode in (select vchcode from  T_OA_Task where vchtype=501  and estate=2 and IsOverTask<>0)");
            }
        }

        /// <summary>
        /// Complement of GetRWAffix1 for type 501 tasks: estate not 2 or IsOverTask equal to 0. As
        /// with the 502 queries, rows with NULL in either column fall into neither set.
        /// </summary>
        public static DataTable GetRWAffix2()
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL("select *  from T_OA_Affix where vchcode in (select vchcode from  T_OA_Task where vchtype=501  and (estate<>2 or IsOverTask=0))");
            }
        }
        /// <summary>
        /// Every attachment row of type 501, whatever the state of its task.
        /// </summary>
        public static DataTable GetRWAffix3()
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL("select *  from T_OA_Affix where vchtype=501");
            }
        }


        /// <summary>
        /// 删除申请附件
        /// </summary>
        /// <param name="app">1 将审核通过申请附件删除 2 未通过申请附件删除 3 全部</param>
        public static void DelSQAffix(int app)
        {
            // Values other than 1, 2 or 3 give null, and DeleteAffix then does nothing. Only
            // files on disk are removed. The T_OA_Affix rows are kept.
            DeleteAffix(GetSQAffix(app));

        }

        /// <summary>
        /// 按模式获取申请附件
        /// </summary>
        /// <param name="app">1 审核通过申请附件 2 未通过申请附件 3 全部</param>
        public static DataTable GetSQAffix(int app)
        {
            // Starts as null so that any mode outside 1, 2 or 3 returns null without running a
            // query.
            DataTable dt = null;
            // Mode 1 selects GetSQAffix1, 2 selects GetSQAffix2 and 3 selects GetSQAffix3; for
            // example, 2 gives attachments of applications not passed on both states.
            if (app == 1)
                dt = GetSQAffix1();
            else if (app == 2)
                dt = GetSQAffix2();
            else if (app == 3)
                dt = GetSQAffix3();
            return dt;
        }
        /// <summary>
        /// 删除任务附件
        /// </summary>
        /// <param name="tast">1 将审核通过任务附件删除 2 未通过任务附件删除 3 全部</param>
        public static void DelRWAffix(int tast)
        {
            // Same flow as DelSQAffix for task attachments. An unknown mode yields null, which
            // DeleteAffix ignores, and the T_OA_Affix rows are not deleted.
            DeleteAffix(GetRWAffix(tast));
        }

        /// <summary>
        /// 按模式获取任务附件
        /// </summary>
        /// <param name="tast">1 审核通过任务附件 2 未通过任务附件 3 全部</param>
        public static DataTable GetRWAffix(int tast)
        {
            // Null stays the result for any mode other than 1, 2 or 3.
            DataTable dt = null;
            if (tast == 1)
                dt = GetRWAffix1();
            else if (tast == 2)
                dt = GetRWAffix2();
            else if (tast == 3)
                dt = GetRWAffix3();
            // Mode 1 maps to GetRWAffix1, 2 to GetRWAffix2 and 3 to GetRWAffix3.
            return dt;
        }

        //删除附件
        public static void DeleteAffix(DataTable dt)
        {
            // A null table, as returned for an unknown mode, ends the call with no file activity.
            if (dt == null) return;
            // The base directory is normalised to a full path ending in exactly one separator.
            // Without the trailing separator, a sibling folder whose name starts with the same
            // text, such as "app2" next to "app", would pass the prefix check below.
            string baseDir = Path.GetFullPath(CommonFunc.GetSystemDirectory()).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Each row's url column is joined to the system directory and resolved to a full path
            // before the file is deleted.
            for (int i = 0; i < dt.DefaultView.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // The url is appended directly to the system directory text and then resolved, so
                // "..\" segments are collapsed. With base "C:\app\", url "files\a.doc" resolves to
                // "C:\app\files\a.doc" and is deleted, while "..\b.txt" resolves to "C:\b.txt",
                // fails the prefix check and is skipped.
                string filePath = Path.GetFullPath(string.Format("{0}{1}", CommonFunc.GetSystemDirectory(), dr["url"].ToString()));
                //判断是否存在文件
                if (filePath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase) && File.Exists(filePath))
                    File.Delete(filePath);
            }
        }

        /// <summary>
        /// 添加定时消息
        /// </summary>
        /// <param name="param"></param>
        public static void P_BS_OA_AddTimerMessage(HashObject param)
        {
            // Adds a timed message. The next-date output is seeded with an empty string, and the
            // returned parameter set is not read.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@CallDate", param.GetValue<string>("CallDate"));
                dbHelper.AddParameter("@PresetTimeType", param.GetValue<int>("PresetTimeType"));
                dbHelper.AddParameter("@FrequencyType", param.GetValue<int>("FrequencyType"));
                dbHelper.AddParameter("@Summary", param.GetValue<string>("Summary"));
                dbHelper.AddParameter("@EtypeId", param.GetValue<string>("etypeid"));
                dbHelper.AddParameter("@Vchcode", param.GetValue<int>("vchcode"));
                dbHelper.AddParameter("@EndCallDate", param.GetValue<string>("endcalldate"));
                // @nextDate is declared input/output because the procedure expects to write it
                // back, even though the caller never reads it.
                dbHelper.AddInputOutputParameter("@nextDate", "");
                IHashObject nextParam;
                // nextParam and the procedure's return value are both discarded, so the new
                // message's next date is not reported to the caller.
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_BS_OA_AddTimerMessage", out nextParam);
            }
        }

        /// <summary>
        /// 参与人员/协同人员保存
        /// </summary>
        public static void T_BS_OA_Partaker(HashObject param)
        {
            // Saves one partaker or collaborator row from the request; PartakerType tells the two
            // kinds apart, as GetPartaker also filters on it.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@date", param.GetValue<string>("date"));
                dbHelper.AddParameter("@OverDate", param.GetValue<string>("OverDate"));
                dbHelper.AddParameter("@VchType", param.GetValue<int>("VchType"));
                dbHelper.AddParameter("@Etypeid", param.GetValue<string>("Etypeid"));
                dbHelper.AddParameter("@PartakerType", param.GetValue<int>("PartakerType"));
                dbHelper.AddParameter("@Leveal", param.GetValue<int>("Leveal"));
                dbHelper.ExecuteNonQueryProcedure("P_BS_OA_Partaker");
            }
        }

        /// <summary>
        /// 保存我的软件
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int EditMySoftWare(HashObject param)
        {
            // Stays 0 if the procedure call throws before assignment, but then the exception
            // propagates and 0 is never returned.
            int value = 0;
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Id", param.GetValue<int>("id"));
                // The owner of the software entry is always the logged-in user, whatever the
                // request holds.
                dbHelper.AddParameter("@Operator", CurrentUser.GetCurrentUserId());

                dbHelper.AddParameter("@SoftName", param.GetValue<string>("SoftName"));
                dbHelper.AddParameter("@SoftPath", param.GetValue<string>("SoftPath"));
                // The request key "cMode" is sent as @cModal.
                dbHelper.AddParameter("@cModal", param.GetValue<string>("cMode"));
                value = dbHelper.ExecuteReturnValueProcedure("[P_BS_OA_MySoftWare]");
                // Any negative return value from the procedure becomes a CommonFunc.CheckError
                // report with the message "error updating the database, please try again later".
                CommonFunc.CheckError(value < 0, "更新数据库出现错误，请稍后再试。");
            }
            return value;
        }

        /// <summary>
        /// 我的类别资料操作   Vchtype="xml/art/sch/call/task/stip"  
        /// </summary>
        /// <param name="param">  pMode="A/D/M"</param>
        /// <returns></returns>
        public static int P_OA_EditOABaseType(HashObject param)
        {
            // Same pattern as EditMySoftWare: a nonnegative return value passes through, and a
            // negative one is reported through CheckError with the same message.
            int value = 0;
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // The request keys "pMode" and "cMode" become @pModal and @cModal; the summary
                // above lists A, D and M as the pMode values.
                dbHelper.AddParameter("@pModal", param.GetValue<string>("pMode"));
                dbHelper.AddParameter("@Id", param.GetValue<int>("id"));
                dbHelper.AddParameter("@FullName", param.GetValue<string>("FullName"));
                dbHelper.AddParameter("@Minute", param.GetValue<int>("Minute"));
                dbHelper.AddParameter("@cModal", param.GetValue<string>("cMode"));
                value = dbHelper.ExecuteReturnValueProcedure("P_BS_OA_EditBaseType");
                CommonFunc.CheckError(value < 0, "更新数据库出现错误，请稍后再试。");
            }
            return value;
        }

        /// <summary>
        /// 消息资讯
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_OA_MessageQuery(DbHelper dbHelper, HashObject param)
        {
            // Uses the caller's DbHelper, which the caller owns and must dispose. The three
            // generic UserDefined fields become the @Type, @cMode and @rMode filters.
            dbHelper.AddParameter("@Modal", param.GetValue<string>("cMode"));
            // BeginDate and EndDate are read as DateTime values, unlike the string dates elsewhere
            // in this class.
            dbHelper.AddParameter("@BeginTime", param.GetValue<DateTime>("BeginDate"));
            // Moves the end to the last second of its day so that the whole end date is included:
            // an end date at midnight becomes 23:59:59 of the same day. A value that already
            // carries a time of day is pushed past that day.
            dbHelper.AddParameter("@EndTime", (param.GetValue<DateTime>("EndDate")).AddHours(23).AddMinutes(59).AddSeconds(59));
            dbHelper.AddParameter("@Type", param.GetValue<string>("UserDefined01"));
            dbHelper.AddParameter("@cMode", param.GetValue<string>("UserDefined02"));
            dbHelper.AddParameter("@rMode", param.GetValue<string>("UserDefined03"));
            dbHelper.AddParameter("@ETypeId", param.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@Content", param.GetValue<string>("Summary"));
            // Messages are filtered for the current user's name, not the id.
            dbHelper.AddParameter("@Operator", CurrentUser.GetCurrentUserName());
            return dbHelper.ExecuteProcedure("P_BS_OA_GetMessageQuery");
        }
      

        /// <summary>
        /// 在线人员
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_OA_OnlineQuery(DbHelper dbHelper, HashObject param)
        {
            // Runs the online-users procedure on the caller's DbHelper without adding any
            // parameters; param is not read.
            return dbHelper.ExecuteProcedure("P_BS_OA_OnlineQuery");
        }

        /// <summary>
        //常用收件人搜索
        /// </summary>
        /// <param name="param"></param>
        public static DataTable P_OA_EverUsedReceiver(HashObject param)
        {
            // Lists frequently used receivers for the current operator id within the DTypeId given
            // in the request.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Operator", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@DTypeId", param.GetValue<string>("DTypeId"));
                return dbHelper.ExecuteProcedure("P_BS_OA_EverUsedReceiver");
            }
        }

        /// <summary>
        /// 增加修改通讯录组
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int P_OA_AddGroup(HashObject param)
        {
            // Saves or changes an address-book group. The return value is handed back without the
            // negative check that P_OA_DelGroup applies.
            int value = 0;
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Id and GroupId are sent as strings here, while P_OA_GetGroup reads GroupId as an
                // int.
                dbHelper.AddParameter("@Id", param.GetValue<string>("id"));
                dbHelper.AddParameter("@GroupId", param.GetValue<string>("GroupId"));
                dbHelper.AddParameter("@GroupName", param.GetValue<string>("groupname"));
                dbHelper.AddParameter("@cModal", param.GetValue<string>("cMode"));
                dbHelper.AddParameter("@Operator", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@ETypeId", param.GetValue<string>("ETypeId"));
                value = dbHelper.ExecuteReturnValueProcedure("P_BS_OA_EditGroup");
            }
            return value;
        }

        /// <summary>
        /// 获取通讯录组
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_OA_GetGroup(HashObject param)
        {
            // Returns one group's contacts. A missing GroupId is sent as 0 through the default
            // argument.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@GroupId", param.GetValue<int>("GroupId",0));
                return dbHelper.ExecuteProcedure("P_BS_OA_GetGroup");
            }
        }

        /// <summary>
        /// 删除或移动常用联系人
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int P_OA_DelGroup(HashObject param)
        {
            // Deletes or moves a contact depending on cMode, and reports any negative return value
            // through CheckError with a data-update error message.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Id", param.GetValue<string>("id"));
                dbHelper.AddParameter("@GroupId", param.GetValue<string>("GroupId"));
                dbHelper.AddParameter("@cModal", param.GetValue<string>("cMode"));
                int value = dbHelper.ExecuteReturnValueProcedure("P_BS_OA_DelGroup");
                CommonFunc.CheckError(value < 0, "更新数据出现错误，请稍后再试。");
                return value;
            }
        }

        /// <summary>
        /// 提示(任务、日程、工作)
        /// </summary>
        public static DataTable P_BS_OA_Remind( int vchcode)
        {
            // Returns reminders for the current operator id; vchcode narrows them to one document.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Operator", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@Vchcode", vchcode);
                return dbHelper.ExecuteProcedure("P_BS_OA_Remind");
            }
        }

        /// <summary>
        /// 审核任务描述
        /// </summary>
        /// <param name="param"></param>
        public static void P_OA_UpEState(HashObject param)
        {
            // Sets the review state and comment of one task description. The integer values go to
            // parameters named with an "sz" prefix, and the request keys are case-sensitive
            // ("vchtype" and "vchcode" lowercase, "EState" and "Comment" capitalised).
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szVchtype", param.GetValue<int>("vchtype"));
                dbHelper.AddParameter("@szVchcode", param.GetValue<int>("vchcode"));
                dbHelper.AddParameter("@szEState", param.GetValue<int>("EState"));
                dbHelper.AddParameter("@szComment", param.GetValue<string>("Comment"));
                dbHelper.ExecuteNonQueryProcedure("P_BS_OA_UpEState");
            }
        }

        /// <summary>
        /// 我的日常任务查询
        /// </summary>
        /// <param name="para">lMode=1 我的日常任务  lMode=2 我的有效任务 QryBeginTime&QryEndTime 时间范围是系统的执行时间 
        ///                    lMode=3 历史任务， Vchcode 任务描述ID返回相应的历史任务
        /// 取提示消息时，lMode=2并且QDate为nowDate</param>
        /// <returns></returns>
        public static DataTable P_BS_OA_Memorandum(HashObject para)
        {
            // Read side of P_BS_OA_Memorandum. It sends the full parameter list used by
            // P_BS_OA_MemorandumOperate and blanks or zeros the editing fields, so the same
            // procedure can serve both query and edit.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                #region 参数赋值
                dbHelper.AddParameter("@cMode", para.GetValue<string>("cMode"));
                dbHelper.AddParameter("@lMode", para.GetValue<int>("lMode"));
                dbHelper.AddParameter("@QryBeginTime", para.GetValue<string>("QryBeginTime"));
                dbHelper.AddParameter("@QryEndTime", para.GetValue<string>("QryEndTime"));
                dbHelper.AddParameter("@VchCode", para.GetValue<int>("vchcode"));
                // This parameter is added as "ScheduleId" without the "@" prefix used everywhere
                // else and carries the request's "id".
                dbHelper.AddParameter("ScheduleId", para.GetValue<int>("id"));
                dbHelper.AddParameter("@Number","");
                dbHelper.AddParameter("@IsCall", para.GetValue<int>("iscall"));
                // Both the owner and the input operator are the current user id, so only the
                // caller's own memos are queried.
                dbHelper.AddParameter("@ETypeId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@InputNo",CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@IsOverTask", para.GetValue<int>("isovertask"));
                // QDate comes from the request here, while the edit path below always sends it
                // empty; the summary above uses it with lMode 2 to fetch reminders.
                dbHelper.AddParameter("@QDate", para.GetValue<string>("QDate"));
                // The editing fields Date through FrequencyType are blank or zero because this
                // path only reads.
                dbHelper.AddParameter("@Date", "");
                dbHelper.AddParameter("@OverDate", "");
                dbHelper.AddParameter("@Subject", "");
                dbHelper.AddParameter("@Summary", "");
                dbHelper.AddParameter("@BeginTime", "");
                dbHelper.AddParameter("@EndTime", "");
                dbHelper.AddParameter("@CallDate", "");
                dbHelper.AddParameter("@PresetTimeType", 0);
                dbHelper.AddParameter("@FrequencyType", 0);
                dbHelper.AddParameter("@BeginDateTime", para.GetValue<string>("begindatetime"));
                dbHelper.AddParameter("@EndDateTime", para.GetValue<string>("enddatetime"));
                dbHelper.AddParameter("@EndCondition", para.GetValue<int>("endcondition"));
                dbHelper.AddParameter("@EndConditionDate", para.GetValue<string>("endconditiondate"));
                #endregion
                // The table returned by the procedure is handed back as is; columns depend on
                // lMode as described in the summary above.
                DataTable dt = dbHelper.ExecuteProcedure("P_BS_OA_Memorandum");
                return dt;
            }
        }

        /// <summary>
        /// 操作日常任务
        /// </summary>
        /// <param name="para"></param>
        public static int P_BS_OA_MemorandumOperate(HashObject para)
        {
            // cMode is read once up front because it decides later which @OverDate value, if any,
            // is added.
            string cMode = para.GetValue<string>("cMode");
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                #region 参数赋值
                dbHelper.AddParameter("@cMode", cMode);
                // lMode is read as a string here, while the query path reads it as an int; both
                // reach the same procedure parameter.
                dbHelper.AddParameter("@lMode", para.GetValue<string>("lMode"));
                dbHelper.AddParameter("@QryBeginTime", para.GetValue<string>("QryBeginTime"));
                dbHelper.AddParameter("@QryEndTime", para.GetValue<string>("QryEndTime"));
                dbHelper.AddParameter("@VchCode", para.GetValue<int>("vchcode"));
                dbHelper.AddParameter("@ScheduleId", para.GetValue<int>("id"));
                dbHelper.AddParameter("@Number","");
                dbHelper.AddParameter("@IsCall", para.GetValue<int>("iscall"));
                dbHelper.AddParameter("@ETypeId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@InputNo", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@IsOverTask", para.GetValue<int>("isovertask"));
                // QDate is blank on the edit path; only the query path sends a date for it.
                dbHelper.AddParameter("@QDate", "");
                dbHelper.AddParameter("@Subject", para.GetValue<string>("subject"));
                dbHelper.AddParameter("@Summary", para.GetValue<string>("summary"));
                dbHelper.AddParameter("@BeginTime", para.GetValue<string>("begintime"));
                dbHelper.AddParameter("@EndTime", para.GetValue<string>("endtime"));
                dbHelper.AddParameter("@CallDate", para.GetValue<string>("calldate"));
                dbHelper.AddParameter("@PresetTimeType", para.GetValue<int>("presettimetype"));
                dbHelper.AddParameter("@FrequencyType", para.GetValue<int>("frequencytype"));
                // @Date is the server's current time as a DateTime value, not the string form used
                // for @OverDate below.
                dbHelper.AddParameter("@Date", DateTime.Now);
                //添加，完成状态时
                if (cMode == "W")
                {
                    // For cMode "W" the completion date depends on two flags. isovertask 1 with
                    // IsModifyOver 0 stamps the current time.
                    if (para.GetValue<int>("isovertask") == 1 && para.GetValue<int>("IsModifyOver") == 0) //完成状态为1，且任务完成日期自动生成
                    {
                        dbHelper.AddParameter("@OverDate", DateTime.Now.ToString());
                    }
                    // isovertask 1 with IsModifyOver 1 takes the caller's "overdate" string as
                    // given.
                    if (para.GetValue<int>("isovertask") == 1 && para.GetValue<int>("IsModifyOver") == 1)//完成状态为1，且任务完成日期指定
                    {
                        dbHelper.AddParameter("@OverDate", para.GetValue<string>("overdate"));
                    }
                    // Any other combination, such as isovertask 1 with IsModifyOver 2, or
                    // isovertask 2, adds no @OverDate at all.
                    if (para.GetValue<int>("isovertask") == 0)//完成状态为0，则完成日期为1801-1-1
                    {
                        // DateTime.MinValue is year 1, so adding 1800 years gives the placeholder
                        // for an unfinished task. It is formatted with the current culture.
                        dbHelper.AddParameter("@OverDate", DateTime.MinValue.AddYears(1800).ToString());
                    }
                }
                //取消状态时
                else if (cMode == "A")
                {
                    // For cMode "A" there are only two outcomes: isovertask 1 stamps now, and
                    // every other value sets the placeholder. Any cMode other than "W" or "A"
                    // sends no @OverDate.
                    if (para.GetValue<int>("isovertask") == 1)                    
                        dbHelper.AddParameter("@OverDate", DateTime.Now.ToString());                    
                    else                    
                        dbHelper.AddParameter("@OverDate", DateTime.MinValue.AddYears(1800).ToString());                    
                }
                // The recurrence range and end condition are added after @OverDate, so parameter
                // order is the same in every branch.
                dbHelper.AddParameter("@BeginDateTime", para.GetValue<string>("begindatetime"));
                dbHelper.AddParameter("@EndDateTime", para.GetValue<string>("enddatetime"));
                dbHelper.AddParameter("@EndCondition", para.GetValue<int>("endcondition"));
                dbHelper.AddParameter("@EndConditionDate", para.GetValue<string>("endconditiondate"));
                #endregion
                // The procedure's return value is handed back unchecked, unlike EditMySoftWare and
                // P_OA_EditOABaseType.
                int value = dbHelper.ExecuteReturnValueProcedure("P_BS_OA_Memorandum");
                return value;
            }
        }


        /// <summary>
        /// 批量发送消息
        /// </summary>
        /// <param name="etypeids">接收人typeid列表</param>
        /// <param name="content">消息内容</param>
        /// <param name="vchcode">关联的代码</param>
        /// <param name="vchtype">关联的类型</param>
        /// <param name="msgImage">消息图片内容</param>
        /// <param name="isCallDll">是否调用Dll</param>
        public static void P_OA_BatchSendNormalMessage(string etypeids, string content, int vchcode, int vchtype, byte[] msgImage, bool isCallDll)
        {
            // Sends one message to several receivers in one procedure call. The sender is the
            // current user's name.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Sender", CurrentUser.GetCurrentUserName());
                // Receivers travel as one string, and the procedure decides how to split it.
                dbHelper.AddParameter("@Receivers", etypeids);
                dbHelper.AddParameter("@Content", content);
                dbHelper.AddParameter("@Vchcode", vchcode);
                dbHelper.AddParameter("@Vchtype", vchtype);
                // A null image is replaced by an empty byte array so that @MsgImage is always
                // present.
                if (msgImage != null)
                    dbHelper.AddParameter("@MsgImage", msgImage);
                else
                    dbHelper.AddParameter("@MsgImage", new Byte[] { });
                // The bool is converted by ExtendFuc.ToInt because the procedure takes the flag as
                // an integer.
                dbHelper.AddParameter("@IsCallDll", ExtendFuc.ToInt(isCallDll));
                dbHelper.ExecuteNonQueryProcedure("P_OA_BatchSendNormalMessage");
            }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="receiver">接收人列表</param>
        /// <param name="content">消息内容</param>
        /// <param name="vchcode">关联编码</param>
        /// <param name="vchtype">关联类型</param>
        /// <param name="isCallDll">是否调用消息dll</param>
        /// <param name="Type">消息类型(1工作债2任务)</param>
        public static void P_BS_OA_SendSysMessage(string receiver, string content, int vchcode, int vchtype, bool isCallDll,int Type)
        {
            // Opens a helper for a single message and delegates to the overload below, which
            // disposes nothing itself; the using block here closes the connection.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                P_BS_OA_SendSysMessage(dbHelper, receiver, content, vchcode, vchtype, isCallDll,Type);
            }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="receiver">接收人列表</param>
        /// <param name="content">消息内容</param>
        /// <param name="vchcode">关联编码</param>
        /// <param name="vchtype">关联类型</param>
        /// <param name="isCallDll">是否调用消息dll</param>
        /// <param name="type">消息类型(1工作债2任务)</param>
        public static void P_BS_OA_SendSysMessage(DbHelper dbHelper, string receiver, string content, int vchcode, int vchtype, bool isCallDll,int type)
        {
            // Runs on the caller's DbHelper, so several messages can share one connection that the
            // caller opens and disposes.
            dbHelper.AddParameter("@Receiver", receiver);
            dbHelper.AddParameter("@Content", content);
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            dbHelper.AddParameter("@IsCallDll", ExtendFuc.ToInt(isCallDll));
            dbHelper.AddParameter("@Type", type);
            // @CreateTime is declared as output so the procedure can fill it, but neither it nor
            // the return value is passed back to the caller.
            dbHelper.AddOutputParameter("@CreateTime", "");
            IHashObject nextParam;
            int value = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_BS_OA_SendSysMessage", out nextParam);
        }

        /// <summary>
        /// 批量发送消息
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="xml"></param>
        /// <param name="isCallDll"></param>
        public static void P_BS_OA_BatchSendSysMessage(DbHelper dbHelper, string xml,bool isCallDll)
        {
            // The whole batch travels as one XML string; its layout is set by the
            // P_BS_OA_SendMessages procedure, not checked here.
            dbHelper.AddParameter("@MsgXML", xml);
            dbHelper.AddParameter("@IsCallDll", ExtendFuc.ToInt(isCallDll));
            dbHelper.ExecuteNonQueryProcedure("P_BS_OA_SendMessages");
        }

        /// <summary>
        /// 设置消息为已读状态
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int P_BS_OA_SetMessageRead(int id)
        {
            // Marks one message as read and returns the value that ExecuteNonQueryProcedure
            // reports.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@MessageId", id);
                return dbHelper.ExecuteNonQueryProcedure("P_BS_OA_SetMessageRead");
            }
        }

        
        /// <summary>
        /// 更新定时消息的下次接收时间
        /// </summary>
        /// <param name="param"></param>
        public static string P_BS_OA_UpdateTimerNextDate(IHashObject param)
        {
            // Recomputes a timer's next date from its frequency and the server's current time, and
            // returns it as text.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ID", param.GetValue<int>("id",0));
                dbHelper.AddParameter("@FrequencyType", param.GetValue<int>("frequencytype", 0));
                dbHelper.AddParameter("@nowDate", DateTime.Now.ToString());
                // The output parameter is seeded with the caller's current "nextdate", or an empty
                // string when the key is absent.
                dbHelper.AddOutputParameter("@nextDate", param.GetValue<string>("nextdate", ""));
                IHashObject p;
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_BS_OA_UpdateTimerNextDate", out p);
                // Reads the procedure's output back as a DateTime and formats it with a 24-hour
                // clock, so a result at half past nine in the morning ends in "09:30:00".
                string nextDay =  p.GetValue<DateTime>("@nextDate").ToString("yyyy-MM-dd HH:mm:ss");
                // The procedure signals "no further run" with that fixed midnight timestamp; it is
                // turned into an empty string so callers can test for "".
                if (nextDay.Equals("1900-01-01 00:00:00"))
                {
                    return "";
                }
                else
                {
                    return nextDay;
                }
            }
        }

        /// <summary>
        /// 获取未读消息
        /// </summary>
        /// <returns></returns>
        public static DataTable GetNoReadMessage()
        {
            // Returns every unread message with the sender's and receiver's full names. The left
            // joins keep messages whose sender or receiver has no Employee row, with a null name.
            using (var dh = AppUtils.CreateDBHelper())
            {
                return dh.ExecuteSQL(@"select ID,CreateTime,Sender,e1.FullName as sfullname,Receiver,e2.FullName as rfullname,Content,[Type],vchcode,vchtype from dbo.T_OA_NotReadMessage m
                                              left join dbo.Employee e1 on e1.typeId = m.Sender
                                              left join dbo.Employee e2 on e2.typeId = m.Receiver");
            }
        }

        /// <summary>
        /// 获取定时通知
        /// </summary>
        /// <returns></returns>
        public static DataTable GetTimingCall()
        {
            // Returns only timing calls with iscall 1. The left join keeps calls without a
            // matching preset type, and isnull turns their missing Minute into 0.
            using (var dh = AppUtils.CreateDBHelper())
            {
                return dh.ExecuteSQL("select t.ID,Vchcode,Date,NextDate,PresetTimeType,isnull(p.Minute,0) as Minute,FrequencyType,Summary,EtypeId,IsCall from dbo.T_OA_TimingCall t left join T_OA_PresetTimeType p on t.PresetTimeType = p.id where t.iscall = 1");
            }
        }

        /// <summary>
        /// 批量更新消息为已读
        /// </summary>
        /// <param name="ids"></param>
        public static void P_BS_OA_BatchSetMessageRead(string ids)
        {
            // Marks several messages as read in one call; the ids travel as one string, and the
            // procedure decides how to split it.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@MessageIDs", ids);
                dbHelper.ExecuteNonQueryProcedure("P_BS_OA_BatchSetMessageRead");
            }
        }
       
    }
}
