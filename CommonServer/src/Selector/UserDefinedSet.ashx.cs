/*
 * Sets up the user-defined archive settings page. Initialize builds a query parameter set from the
 * page parameters, picks a mode, and fills the context with a paged data source, a category list
 * and a permission flag, then calls the base Initialize. The web methods return the category list,
 * delete an item, check whether an id exists and report the paging style.
 */
using System.Web;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{
    public class UserDefinedSetService : PageService
    {
        public override void Initialize()
        {
            HashObject param = new HashObject();
            param["id"] = 0;
            param["parId"] = 0;
            // userDefined carries the filter text only when isFilter is true.
            param["userDefined"] =
                                PageParams.GetValue<bool>("isFilter") ?
                                 PageParams.GetValue<string>("filterStr") : "";

            // Mode "Q" applies whenever filterStr has text, even if isFilter is false. Otherwise,
            // a LocationStr that resolves to an ID above 0 gives mode "S" with that ID as parId.
            // In every other case cMode stays unset and the data source chooses its own.
            if (!string.IsNullOrEmpty(PageParams.GetValue<string>("filterStr")))
            {
                param["cMode"] = "Q";
            }
            else if (!string.IsNullOrEmpty(PageParams.GetValue<string>("LocationStr")))
            {
                int ParID = GetParID(PageParams.GetValue<string>("LocationStr"));
                if (ParID > 0)
                {
                    param["parId"] =
                                    GetParID(PageParams.GetValue<string>("LocationStr"));
                    param["cMode"] = "S";
                }
            }

            Context["baseInfoCaption"] = "自定义档案";
            // GetList on the next line writes cMode "A" into param, so the data source is given
            // param.Clone() rather than param itself.
            Context["dataSource"] = new UserDefinedPagerSource(AppUtils.ConnectionString, param.Clone() as HashObject);
            Context["ListSource"] = GetList(param);

            // IsLimit is false only when IsSelect is true and the check for limit 2001 fails; in
            // every other case it is true.
            int limitId = 2001;
            if (PageParams.GetValue<bool>("IsSelect"))
            {
                if (!CommonFunc.GetLimit(limitId))
                {
                    Context["IsLimit"] = false;
                }
                else
                    Context["IsLimit"] = true;
            }
            else
                Context["IsLimit"] = true;

            base.Initialize();
        }

        /// <summary>
        /// 获取筛选类型编码
        /// </summary>
        /// <param name="szUserDefined"></param>
        /// <returns></returns>
        private int GetParID(string szUserDefined)
        {
            // Returns the ID of the first row whose UserDefined matches, or 0 when none does; the
            // caller treats 0 as no match.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@UserDefined", szUserDefined);
                DataTable dt = dbHelper.ExecuteSQL("SELECT ID FROM T_CW_UserDefined WHERE UserDefined = @UserDefined");
                if (dt.Rows.Count > 0) return int.Parse(dt.Rows[0][0].ToString());

                return 0;
            }
        }

        [WebMethod]
        public DataTable GetList(HashObject pa)
        {
            // Forces mode "A" on the hash that is passed in, which changes the caller's object.
            pa["cMode"] = "A";
            DataTable tmpDataTable = ServerCommonLibrary.Proc.BaseInfoProc.P_BS_CW_GetUserDefined(pa);

            // Inserts a placeholder row at index 0 with ID 0 and the caption 《所有自定义字段》, so the
            // list starts with an all-fields choice. The row fills five columns by position.
            DataRow newRow = tmpDataTable.NewRow();
            newRow[0] = 0;
            newRow[1] = "《所有自定义字段》";
            newRow[2] = 0;
            newRow[3] = "";
            newRow[4] = "";
            tmpDataTable.Rows.InsertAt(newRow, 0);
            return tmpDataTable;
        }

        [WebMethod]
        public void DelUserDefined(HashObject param)
        {
            ServerCommonLibrary.Proc.BaseInfoProc.P_CW_DelUserDefinedItem(param);
        }

        /// <summary>
        /// 检查自定义档案是否存在
        /// </summary>
        /// <param name="id">自定义档案ID</param>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public bool CheckUserDefinedExists(string id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The batch selects 1 when the id exists and 0 otherwise, so the method returns
                // true only when a row matches.
                var cmdText = string.Concat("if exists(select 1 from T_CW_UserDefined where id = @id)\r\n",
                                    "                                    Select 1\r\n",
                                    "                                Else\r\n",
                                    "                                    Select 0");
                dbHelper.AddParameter("@id", id);
                return dbHelper.ExecuteIntSQL(cmdText) == 1;
            }
        }

        /// <summary>
        /// 判断显示方式是否为直接分页
        /// </summary>
        /// <returns>
        /// true:直接分页
        /// false:跳转至某页
        /// </returns>
        [NeedSyncProxy, WebMethod]
        public bool IsDBToPager()
        {
            // Returns the inverse of system setting 159: true when that setting is off.
            return !CommonFunc.GetSysCon(159);
        }
    }

}
