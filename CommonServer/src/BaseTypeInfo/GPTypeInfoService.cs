/*
 * Serves the add and edit page for a GP type record. Initialize loads the record through
 * GetDetail, using type id 00001 when none is passed, and raises an error when cMode is non-zero
 * but no record came back. InsertGP and UpdateGP pack the posted fields into a positional
 * parameter array and run CheckAtype against ATypeCW and T_CW_JZSYCon. They then call the
 * BaseInfoProc insert or update procedure and end with RefData, which invalidates the cached
 * t_goodsprop base info.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web;
using Galbenia.Web.Script;
using System.Web.SessionState;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
namespace CommonServer.BaseTypeInfo
{
    public class GPTypeInfoService:BaseSimpleTypeInfoService
    {
        public override void Initialize()
        {
            base.Initialize();
            IHashObject TypeDetail = GetDetail("GP", this.PageParams.GetValue<string>("typeId", "00001"));
            // When cMode is 0, a missing record is not treated as an error.
            CommonFunc.CheckError(PageParams.GetValue<int>("cMode", 0) != 0 && TypeDetail == null, "该记录被删除或有误，请检查。");
            this.Context["GPTypeDetail"] = TypeDetail;

        }

        /// <summary>
        /// Called after every insert and update, so the cached t_goodsprop data is invalidated once
        /// the procedure has run.
        /// </summary>
        private void RefData()
        {
            string table_name = "t_goodsprop";
            XWProfileCache.Current.InvalidateBaseInfoCache(table_name);
        }

        /// <summary>
        /// 增加时确认保存
        /// </summary>
        [WebMethod]
        public IHashObject InsertGP(HashObject hashObject)
        {
            // The values are positional: typeid, fullname, an empty string, comment, namepy, the
            // three account ids, two empty strings, 0 and a final empty string, twelve in all.
            object[] paras = new object[] { hashObject["typeid"] ,
                                                hashObject["fullname"],
                                                "",
                                                hashObject["comment"],
                                                hashObject["namepy"],  
                                                hashObject["patypeid"], 
                                                hashObject["iatypeid"], 
                                                hashObject["oatypeid"],"","",0,""};
            // The account checks run before P_Bas_InsertGP. The method returns the procedure's
            // result object.
            CheckAtype(hashObject);
            IHashObject result = BaseInfoProc.P_Bas_InsertGP(paras);
            RefData();
            return result;

        }

        /// <summary>
        /// 修改保存时提交数据
        /// </summary>
        /// <param name="hashObject"></param>
        [WebMethod]
        public void UpdateGP(HashObject hashObject)
        {
            // Same layout as InsertGP without the trailing empty string, eleven values in all.
            // Nothing is returned to the caller.
            object[] paras = new object[] { hashObject["typeid"] ,
                                                hashObject["fullname"],
                                                "",
                                                hashObject["comment"],
                                                hashObject["namepy"],  
                                                hashObject["patypeid"], 
                                                hashObject["iatypeid"], 
                                                hashObject["oatypeid"],"","",0};
            CheckAtype(hashObject);
            BaseInfoProc.P_Bas_UpdateGP(paras);
            RefData();
        }

        /// <summary>
        /// Each of the three account ids must count above zero among undeleted ATypeCW rows and
        /// have SonNum not above zero. Only the stock account (patypeid) is also checked against
        /// T_CW_JZSYCon and against P_CW_CheckSetAtype with "5" and "6". The fullname fields feed
        /// only the messages.
        /// </summary>
        private void CheckAtype(HashObject hashObject)
        {
            CommonFunc.CheckError(GetAtypeCWCount(hashObject.GetValue<string>("patypeid")) <= 0, "存货对应科目[{0}]已被删除，请重新选择。", hashObject.GetValue<string>("pafullname"));
            CommonFunc.CheckError(GetAtypeCWSonNum(hashObject.GetValue<string>("patypeid")) > 0, "存货对应科目[{0}]已被分类，请重新选择。", hashObject.GetValue<string>("pafullname"));
            CommonFunc.CheckError(AtypeInJZConfig(hashObject.GetValue<string>("patypeid")), "存货对应科目[{0}]已在结转损益设置中使用，请重新选择。", hashObject.GetValue<string>("pafullname"));
            CommonFunc.CheckError(GetAtypeCWCount(hashObject.GetValue<string>("iatypeid")) <= 0, "收入对应科目[{0}]已被删除，请重新选择。", hashObject.GetValue<string>("iafullname"));
            CommonFunc.CheckError(GetAtypeCWSonNum(hashObject.GetValue<string>("iatypeid")) > 0, "收入对应科目[{0}]已被分类，请重新选择。", hashObject.GetValue<string>("iafullname"));
            CommonFunc.CheckError(GetAtypeCWCount(hashObject.GetValue<string>("oatypeid")) <= 0, "支出对应科目[{0}]已被删除，请重新选择。", hashObject.GetValue<string>("oafullname"));
            CommonFunc.CheckError(GetAtypeCWSonNum(hashObject.GetValue<string>("oatypeid")) > 0, "支出对应科目[{0}]已被分类，请重新选择。", hashObject.GetValue<string>("oafullname"));

            // Only these two calls trim the id; the table lookups above use it as posted.
            CommonFunc.CheckError(BaseInfoProc.P_CW_CheckSetAtype(hashObject.GetValue<string>("patypeid").Trim(), "5"), "存货对应科目不能为收支类科目。");
            CommonFunc.CheckError(BaseInfoProc.P_CW_CheckSetAtype(hashObject.GetValue<string>("patypeid").Trim(), "6"), "存货对应科目不能为收支类科目。");
        }

        private int GetAtypeCWCount(string typeid)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                // Null is replaced with an empty string, so the parameter always has a value.
                db.AddParameter("@typeid", typeid ?? string.Empty);
                return db.ExecuteIntSQL("Select Count(*) from dbo.ATypeCW where Typeid = @typeid and Deleted = 0 ");
            }
        }

        private int GetAtypeCWSonNum(string typeid)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@typeid", typeid ?? string.Empty);
                // Reads SonNum from the undeleted row with this id. CheckAtype treats any value
                // above zero as an error.
                return db.ExecuteIntSQL("Select SonNum from dbo.ATypeCW where Typeid = @typeid and Deleted = 0 ");
            }
        }

        private bool AtypeInJZConfig(string typeid)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@typeid", typeid ?? string.Empty);
                // Returns true when any row has this id as NRAtypeID. No Deleted filter is applied
                // to this table.
                return db.ExecuteIntSQL("Select Count(*) from dbo.T_CW_JZSYCon where NRAtypeID = @typeid ") > 0;
            }
        }
    }
}
