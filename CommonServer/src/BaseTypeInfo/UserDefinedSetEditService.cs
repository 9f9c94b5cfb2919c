/*
 * Backs the page that adds or edits user-defined fields and their categories. Initialize puts
 * three things into the page context: the passed base data, a title built from the isKind and
 * isAddNew flags, and the top-level categories. AddUserDefined and UpdateUserDefined both run the
 * incoming hash through Check, set cmodal, and pass it to the same
 * BaseInfoProc.P_CW_AddUserDefinedItem call. Check tests the required text first. Only for a field
 * (not a category) does it then query the database to confirm the chosen category still exists.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.BaseTypeInfo
{
    public class UserDefinedSetEditService : PageService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Context["UserDefinedDetail"] = PageParams.GetValue<IHashObject>("baseData");
            Context["Title"] = GetTitle();
            Context["TypeList"] = BindType();
        }

        private string GetTitle()
        {
            // The chosen pattern's {0} is filled with 新增 or 修改; for example, isKind true and
            // isAddNew false gives 修改自定义字段类别.
            string title = "";
            if (PageParams.GetValue<bool>("isKind"))
                title = "{0}自定义字段类别";
            else
                title = "{0}自定义字段";

            if (PageParams.GetValue<bool>("isAddNew"))
                title = string.Format(title, "新增");
            else
                title = string.Format(title, "修改");
            return title;
        }

        /// <summary>
        /// 绑定类别
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        private DataTable BindType()
        {
            // Categories are the rows with ParId=0, and id is aliased as sparid, the same key
            // Check reads for a field's category.
            string strSql = @"SELECT [id] as sparid,userdefined FROM T_CW_UserDefined WHERE ParId=0 ORDER BY id";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL(strSql);
            }
        }

        private void Check(HashObject param, bool isNew)
        {
            bool isKind = param.GetValue<bool>("isKind");
            // Each condition is true for bad input and is paired with its message. A category
            // needs only a name, while a field needs a category, non-empty content and content
            // without a double quote.
            CommonFunc.CheckError((isKind && param.GetValue<string>("userdefined") == string.Empty),"请输入自定义字段类别。");

            CommonFunc.CheckError((!isKind && param.GetValue<string>("sparid") == string.Empty), "请选择自定义字段类别。");
            CommonFunc.CheckError((!isKind && param.GetValue<string>("userdefined") == string.Empty),"请输入自定义字段内容。");
            CommonFunc.CheckError((!isKind && param.GetValue<string>("userdefined").Contains("\"")),"自定义字段内容不能包含以下特殊字符: \r\n\"。");

            // isExists is !isKind, so only fields pay for the database lookup of their sparid.
            CheckExists(!isKind, param.GetValue<string>("sparid"), "自定义字段类别已被删除，请重新选择。");
        }

        private void CheckExists(bool isExists, string id , string errorMessage)
        {
            if(isExists)
            {
                using(DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    string strSql = @"if exists(select 1 from T_CW_UserDefined where id = {0})
                                        Select 1
                                    Else
                                        Select 0";

                    long idValue;
                    // An unparsable id such as "abc" leaves idValue at 0, but validId is false, so
                    // the error is raised whatever the query returns. A valid "12" formats into
                    // the SQL as the number 12.
                    bool validId = long.TryParse(id, out idValue);
                    strSql = string.Format(strSql, idValue);
                    CommonFunc.CheckError((!validId || dbHelper.ExecuteIntSQL(strSql) == 0), errorMessage);
                }
            }
        }

        /// <summary>
        /// 新增自定义字段
        /// </summary>
        /// <param name="param"></param>
        [WebMethod]
        public void AddUserDefined(HashObject param)
        {
            Check(param, true);
            // cmodal is the only difference between the add and update calls to the shared
            // procedure: "A" here, "U" in UpdateUserDefined.
            param["cmodal"] = "A";
            BaseInfoProc.P_CW_AddUserDefinedItem(param);
        }

        /// <summary>
        /// 修改自定义字段
        /// </summary>
        /// <param name="param"></param>
        [WebMethod]
        public void UpdateUserDefined(HashObject param)
        {
            Check(param, false);
            param["cmodal"] = "U";
            BaseInfoProc.P_CW_AddUserDefinedItem(param);
        }
    }
}
