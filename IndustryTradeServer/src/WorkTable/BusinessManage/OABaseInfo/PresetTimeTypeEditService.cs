/*
 * Add/edit dialog for OA reminder time types. Initialize hands the row being edited to the page.
 * AddTimeType and UpdateTimeType first run CheckExisted, then stamp pMode "T" and cMode "A" or "U"
 * onto the same HashObject and pass it to P_OA_EditOABaseType.
 */
using System.Linq;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo
{
    public class PresetTimeTypeEditService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["PresetTimeTypeDetail"] = PageParams.GetValue<IHashObject>("baseData");
            Context["Title"] = "提醒类型";
        }

        /// <summary>
        /// Produces "新增提醒类型" when isAddNew is true and "修改提醒类型" otherwise. Initialize sets a fixed
        /// Title.
        /// </summary>
        private string GetTitle()
        {
            string strTitle = "";
            strTitle = "{0}提醒类型";
            if (PageParams.GetValue<bool>("isAddNew")) strTitle = string.Format(strTitle, "新增");
            else strTitle = string.Format(strTitle, "修改");
            return strTitle;
        }

        public void CheckExisted(bool isAddNew, string exfullname, int exMinute,
                                string fullname, int minute, int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strsql = @"IF EXISTS(select 1 from T_OA_PresetTimeType where fullname = @FullName) 
                                    SELECT 1 
                                ELSE  
                                    SELECT 0";
                dbHelper.AddParameter("@FullName", fullname);
                // A name is rejected only if it already exists and differs from exfullname. Saving
                // an edit that keeps the original name therefore passes.
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strsql) == 1 && exfullname != fullname,
                        string.Format("类型\"{0}\"已存在,请重新输入！", fullname));
                if (!isAddNew)
                {
                    // Only edits check that the row with this id still exists. minute appears only
                    // in the error text, and exMinute is not read.
                    strsql = @"IF EXISTS(select ID from T_OA_PresetTimeType where id = @Id) 
                                SELECT 1 
                            ELSE  
                                SELECT 0";
                    dbHelper.AddParameter("@Id", id);
                    CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strsql) == 0,
                        string.Format("类型\"{0}-{1}分钟\"已被删除,不能修改！", fullname, minute));
                }
            }
        }

        /// <summary>
        /// 新增配置
        /// </summary>
        /// <param name="param"></param>
        [WebMethod]
        public void AddTimeType(HashObject param)
        {
            CheckExisted(true, param.GetValue<string>("exFullName"), param.GetValue<int>("exMinute"),
                                param.GetValue<string>("FullName"), param.GetValue<int>("Minute"), param.GetValue<int>("id"));
            // The mode flags are written into the caller's param, so the procedure receives them
            // with the form fields.
            param["pMode"] = "T";
            param["cMode"] = "A";
            OASystemProc.P_OA_EditOABaseType(param);
        }

        /// <summary>
        /// 修改配置
        /// </summary>
        /// <param name="param"></param>
        [WebMethod]
        public void UpdateTimeType(HashObject param)
        {
            CheckExisted(false, param.GetValue<string>("exFullName"), param.GetValue<int>("exMinute"),
                                param.GetValue<string>("FullName"), param.GetValue<int>("Minute"), param.GetValue<int>("id"));
            param["pMode"] = "T";
            param["cMode"] = "U";
            OASystemProc.P_OA_EditOABaseType(param);
        }
    }

}
