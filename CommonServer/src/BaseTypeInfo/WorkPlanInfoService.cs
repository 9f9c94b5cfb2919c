/*
 * Serves a page that edits a work-plan header with its list of detail rows, plus a small page for
 * summary categories. On load, Initialize fills the form from GetWorkPlanList and the grid from
 * GetGridData. Both read P_BAS_GetWorkPlanDetail, with the "L" and "G" flags. AddWorkPlan saves
 * the header through P_BAS_InsertGJNdx and each grid row through P_BAS_InsertGJDly inside one
 * transaction, rolling back on the first negative result. Other web methods produce the next free
 * plan number, move an uploaded attachment into place, and report whether a plan is referenced by
 * ptype or DlySC rows, while SummaryTypeInfoService checks a T_CW_Abstract row still exists before
 * an update and saves through P_CW_AddAbstractItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;
using Galbenia.Web.UI.Silverlight;
using System.IO;
using Galbenia.Web.Ajax;

namespace CommonServer.BaseTypeInfo
{
    /// <summary>
    /// 工序计划
    /// </summary>
    public class WorkPlanInfoService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // operateMode decides whether the grid is loaded at all and, cast to int, whether the
            // header is read from the database or filled with defaults.
            OperationMode cMode = PageParams.GetValue<OperationMode>("operateMode");

            Context["formdata"] = GetWorkPlanList(PageParams.GetValue<string>("number"), (int)cMode);
            Context["dataSource"] = GetGridData(PageParams.GetValue<string>("number"), cMode);
        }
        /// <summary>
        /// 刷新/修改/复制时需要，查询工序明细信息
        /// </summary>
        /// <returns></returns>
        private DataTable GetGridData(string vchcode, OperationMode operateMode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // In Add mode there is no stored plan yet, so an empty table with no columns is
                // returned without querying; every other mode loads the detail rows with the "G"
                // flag.
                if (operateMode != OperationMode.Add)
                    return dbHelper.ExecuteProcedure("P_BAS_GetWorkPlanDetail", vchcode, "G");
                else                   
                    return new System.Data.DataTable();
            }

        }
        /// <summary>
        /// 工序计划列表
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public IHashObject GetWorkPlanList(string vchcode, int mode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject hash = new HashObject();
                DataTable dt = dbHelper.ExecuteProcedure("P_BAS_GetWorkPlanDetail", vchcode, "L");
                hash = DbHelper.DataTableFirstRowToObject(dt);
                // The "L" query always runs, but its first row is kept only when mode is 1. Any
                // other mode discards it and starts a new header stamped with the logged-on date
                // and user, so the form opens pre-filled for a new entry.
                if (mode != 1)
                {
                    hash = new HashObject();
                    hash["createdate"] = CurrentUser.GetCurrentLogOnDate();
                    hash["workdate"] = CurrentUser.GetCurrentLogOnDate();
                    hash["inputno"] = CurrentUser.GetCurrentUserId();
                    hash["efullname"] = CurrentUser.GetCurrentUserName();
                }
                return hash;
            }
        }  
        [Galbenia.Web.Ajax.WebMethod]
        public int AddWorkPlan(IHashObject hash, IList list,string cMode , string lMode) 
        {
            // ret carries each procedure's return value. After a full run it holds the last detail
            // insert's result, or the header's result when list is empty.
            int ret = 0;
            using (DbHelper myDb = AppUtils.CreateDBHelper())
            {
                // The header and every detail row share one transaction, so a failure on any row
                // also undoes the header.
                myDb.BeginTransaction();

                //保存工序计划信息           
                object[] cParam = new object[8];
                // lParam is reused for every detail row; all twelve slots are rewritten on each
                // pass, so no value carries over from the previous row.
                object[] lParam = new object[12];

                cParam[0] = hash.GetValue<string>("number");
                // oldnumber falls back to an empty string when the hash lacks it; it is sent
                // together with number to both procedures.
                cParam[1] = hash.GetValue<string>("oldnumber", "");
                cParam[2] = hash.GetValue<string>("ptypeid");
                cParam[3] = hash.GetValue<string>("createdate");
                cParam[4] = hash.GetValue<string>("workdate");
                cParam[5] = hash.GetValue<string>("inputno");
                cParam[6] = hash.GetValue<string>("summary");
                cParam[7] = cMode;

                //return -11 存货被删除  -12 存货被分类  -13 拟定人被删除  -14 拟定人被分类 
                ret = myDb.ExecuteReturnValueProcedure("P_BAS_InsertGJNdx", cParam);
                //回滚，返回
                if (ret < 0)
                {
                    // Rollback runs before any message check, so the transaction is undone
                    // whichever code came back. Codes -11 to -14 map to the stock item or drafter
                    // having been deleted or reclassified by another user, and any other negative
                    // code is simply returned.
                    myDb.RollbackTransaction();
                    CommonFunc.CheckError(ret == -11, string.Format("存货\"{0}\"被其它用户删除，请重新选择。", hash.GetValue<string>("pfullname")));
                    CommonFunc.CheckError(ret == -12, string.Format("存货\"{0}\"被其它用户分类，请重新选择。", hash.GetValue<string>("pfullname")));
                    CommonFunc.CheckError(ret == -13, string.Format("拟定人\"{0}\"被其它用户删除，请重新选择。", hash.GetValue<string>("efullname")));
                    CommonFunc.CheckError(ret == -14, string.Format("拟定人\"{0}\"被其它用户分类，请重新选择。", hash.GetValue<string>("efullname")));
                    return ret;
                }

                //保存工序信息
                for (int ilist = 0; ilist < list.Count; ilist++)
                {
                    // Each grid row supplies its own type ids and quantity, while the header's
                    // number, oldnumber and cMode are repeated on every row; slot 3 is always an
                    // empty string.
                    IHashObject obj = list[ilist] as HashObject;
                    lParam[0] = hash.GetValue<string>("number");
                    lParam[1] = hash.GetValue<string>("oldnumber", "");
                    lParam[2] = cMode;
                    lParam[3] = "";
                    lParam[4] = obj.GetValue<string>("gxtypeid");
                    lParam[5] = obj.GetValue<string>("wtypeid");
                    lParam[6] = obj.GetValue<string>("gztypeid");
                    lParam[7] = obj.GetValue<string>("perproamount");
                    // ftypeid and orderno are read as int, and the other row values as strings.
                    lParam[8] = obj.GetValue<int>("ftypeid");
                    lParam[9] = obj.GetValue<string>("gxtypeid2", "");
                    lParam[10] = obj.GetValue<string>("etypeid");
                    lParam[11] = obj.GetValue<int>("orderno");

                    //    -15   工序被删除，
                    //    -16   工序被分类，
                    //    -17   工作组被删除，
                    //    -18   车间被删除，
                    //    -19   车间被分类，
                    //    -20   设备被删除，
                    //    -21   负责人被删除，
                    //    -22   负责人被分类
                    ret = myDb.ExecuteReturnValueProcedure("P_BAS_InsertGJDly", lParam);
                    //回滚，返回
                    if (ret < 0)
                    {
                        // Same pattern as the header: roll back first, then map -15 to -22 onto a
                        // message naming the process, work group, workshop, equipment or person in
                        // charge that another user deleted or reclassified. The loop stops at the
                        // first failing row.
                        myDb.RollbackTransaction();
                        CommonFunc.CheckError(ret == -15, string.Format("工序\"{0}\"被其它用户删除，请重新选择。", obj.GetValue<string>("gxfullname")));
                        CommonFunc.CheckError(ret == -16, string.Format("工序\"{0}\"被其它用户分类，请重新选择。", obj.GetValue<string>("gxfullname")));
                        CommonFunc.CheckError(ret == -17, string.Format("工作组\"{0}\"被其它用户删除，请重新选择。", obj.GetValue<string>("gzfullname")));
                        CommonFunc.CheckError(ret == -18, string.Format("车间\"{0}\"被其它用户删除，请重新选择。", obj.GetValue<string>("wfullname")));
                        CommonFunc.CheckError(ret == -19, string.Format("车间\"{0}\"被其它用户分类，请重新选择。", obj.GetValue<string>("wfullname")));
                        CommonFunc.CheckError(ret == -20, string.Format("设备\"{0}\"被其它用户删除，请重新选择。", obj.GetValue<string>("ffullname")));
                        CommonFunc.CheckError(ret == -21, string.Format("负责人\"{0}\"被其它用户删除，请重新选择。", obj.GetValue<string>("efullname")));
                        CommonFunc.CheckError(ret == -22, string.Format("负责人\"{0}\"被其它用户分类，请重新选择。", obj.GetValue<string>("efullname")));
                        return ret;
                    }
                }
                // Reached only when the header and every row returned non-negative values.
                CommonFunc.CommitTransaction(myDb);
                return ret;
            }
        }
        //获取第一个任务单流水
        [WebMethod, NeedSyncProxy]
        public string GetFirstTaskNo(DateTime dtime)
        {
            int month = dtime.Month;
            int year = dtime.Year;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Counts plans created in the same month and year as dtime to get a starting
                // sequence; for example, 3 plans this month gives a first candidate of 4.
                string strSql = " select count(*) from WorkPlan " +
                      " WHERE Month([createdate]) ='" + month + "' and Year([createdate]) = '" + year + "'";

                int num = dbHelper.ExecuteIntSQL(strSql);
                // Pre-increments and probes WorkPlan until a candidate is unused, so if 4 is taken
                // the loop tries 5, and so on. The count is per month, while the generated number
                // embeds the full day.
                while (CheckNo(dbHelper, GetNo(++num, dtime)))
                { };
                // num already holds the free value found by the loop, so the number is rebuilt
                // without another increment.
                return GetNo(num, dtime);
            }
        }
        private string GetNo(int i, DateTime dtime)
        {
            // Left-pads by prefixing four zeros and keeping the last five characters: 7 gives
            // "00007", and 123 gives "0000123" and then "00123". The result takes the form
            // GXJH-yyyy-MM-dd-00123.
            string a = ("0000" + i).ToString();
            return string.Format("GXJH-{0}-{1}", dtime.ToString("yyyy-MM-dd"), a.Substring(a.Length - 5, 5));
        }
        private bool CheckNo(DbHelper dbHelper, string number)
        {
            string strSql = string.Format("if exists (select Vchcode from WorkPlan where number='{0}' ) select 1 else select 0", number);
            // True when a WorkPlan row already carries this number.
            return dbHelper.ExecuteIntSQL(strSql) == 1;
        }

        //刷新数据
        public void CheckData(IHashObject rowdata)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // pubufts is cast to int in SQL and compared with the value the client loaded. Any
                // difference means the plan changed since it was read, and CheckError reports that
                // it can no longer be modified.
                string strSql = "SELECT CAST([pubufts] AS INT) FROM workplan WHERE vchcode = @vchcode";
                dbHelper.AddParameter("@vchcode", rowdata.GetValue<string>("vchcode"));
                int pubufts = AppUtils.ToInt32(dbHelper.ExecuteScalerSQL(strSql));
                CommonFunc.CheckError(pubufts != rowdata.GetValue<int>("pubufts"), "当前所选工序计划已变更，不能修改，请刷新数据重新操作.");
            }
        }

        //上传附件
        [WebMethod, NeedSyncProxy]
        public string GetUpload(string filename)
        {
            string[] uploadedFiles = MultiFileReceiver.ReceivedFilenames;
            string DirecPath = CommonFunc.GetSystemDirectory() + "附件";
           
            // A new GUID is prefixed to the client's filename, so repeated uploads of the same
            // name get distinct stored names. The returned value is this path relative to the
            // system directory.
            string filetemp =@"附件//" + System.Guid.NewGuid().ToString() + filename;

            if (!Directory.Exists(CommonFunc.GetSystemDirectory() + "附件"))
                Directory.CreateDirectory(CommonFunc.GetSystemDirectory() + "附件");

            string realname = CommonFunc.GetSystemDirectory() + filetemp;
            // Both paths are resolved to absolute form, and the target must start with the
            // attachment folder plus a trailing separator. A filename whose ".." segments climb
            // out of that folder is therefore rejected.
            string basePath = Path.GetFullPath(DirecPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(realname);
            CommonFunc.CheckError(!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase), string.Format("{0}文件名无效！", filename));
            CommonFunc.CheckError(File.Exists(realname), string.Format("{0}文件已存在或者已上传！", filename));
            // Only the first received file is moved, under the name built above.
            File.Move(uploadedFiles[0], realname);
            return filetemp;
        }

        [Galbenia.Web.Ajax.WebMethod, NeedSyncProxy]
        public bool IsUsedInBills(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // True when any ptype row or any DlySC row refers to this plan through
                // workplanvchcode; the same id fills both placeholders.
                string strSql = string.Format("IF (EXISTS(SELECT * FROM ptype WHERE workplanvchcode = {0}) OR EXISTS(SELECT * FROM DlySC WHERE workplanvchcode = {1})) SELECT 1 ELSE SELECT 0 ", vchcode, vchcode);
                bool isUsed = dbHelper.ExecuteIntSQL(strSql) == 1;
                return isUsed;
            }
        }
    }

    /// <summary>
    /// 摘要类别
    /// </summary>
    public class SummaryTypeInfoService : BaseSimpleTypeInfoService
    {
        public override void Initialize()
        {
            string cmode = PageParams.GetValue<string>("cmode");
            int typeId = PageParams.GetValue<int>("typeId");
            // In update mode ("U") the category must still exist in T_CW_Abstract, otherwise an
            // error says it was deleted and cannot be modified.
            if (cmode == "U")
                CommonFunc.CheckError(!CheckIsDeleteSummary(typeId), "摘要类别已被删除，不能修改。");
            // baseData from the caller is handed straight to the page, and the title follows the
            // same cmode test.
            Context["SummaryTypeDetail"] = PageParams.GetValue<IHashObject>("baseData");
            if (PageParams.GetValue<string>("cmode") == "U")
                Context["Title"] = "修改摘要类别";
            else
                Context["Title"] = "新增摘要类别";
        }
        [WebMethod]
        public bool STType(string typeid, string parid, string szAbstract, string namepy, string usercode, string cMode)
        {
            // The second argument is the constant 0, and a non-negative procedure result counts as
            // success.
            int i = BaseInfoProc.P_CW_AddAbstractItem(typeid, 0, szAbstract, namepy, usercode, cMode);
            return i >= 0;
        }
        /// <summary>
        /// 检查摘要类别是否已被删除
        /// </summary>
        /// <returns></returns>
        private bool CheckIsDeleteSummary(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSql = @"if exists(select 1 from T_CW_Abstract where id = {0})
                                    Select 1
                                Else
                                    Select 0";
                strSql = string.Format(strSql, id);
                // Returns true while the id is still present, that is, when the category has not
                // been deleted.
                return dbHelper.ExecuteIntSQL(strSql) == 1;
            }
        }
    }
}
