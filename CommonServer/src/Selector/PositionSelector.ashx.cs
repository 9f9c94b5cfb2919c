/*
 * Sets up the position selector page. Initialize resolves full names for the ptypeid and ktypeid
 * parameters, builds a readable condition line, and runs the position query once for an initial
 * result. It also puts a paged data source built from the same parameters into the context. Two
 * web methods read and write a system setting by id.
 */
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{
    public class PositionSelectorService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            // The names are written into PageParams before GetCondition runs and before the data
            // source is built, so both see pfullname and kfullname.
            PageParams["pfullname"] = BaseLocalData.GetPtypeFullName(PageParams.GetValue<string>("ptypeid"));
            PageParams["kfullname"] = BaseLocalData.GetKtypeFullName(PageParams.GetValue<string>("ktypeid"));
            Context["formData"] = GetCondition(PageParams);

            Context["quictResult"] = GetData();
            Context["dataSource"] = new PositionSelectorPagerSoure(AppUtils.ConnectionString, PageParams as HashObject);
            Context["IsShowQtyFooter"] = CommonFunc.IsShowQtyFooter();
        }
        /// <summary>
        /// Appends a labelled part for each non-empty parameter, in a fixed order. For example,
        /// with ptypeid and blockno set the result is "存货：&lt;name&gt; 批号：&lt;blockno&gt;". Every
        /// part after the first starts with a space, so a condition without ptypeid begins with a
        /// space.
        /// </summary>
        private IHashObject GetCondition(IHashObject PageParams)
        {
            IHashObject condObject = new HashObject();
            string tmpCondition = "";
            if (!string.IsNullOrEmpty(PageParams.GetValue<string>("ptypeid", "")))
                tmpCondition = tmpCondition + "存货：" + PageParams.GetValue<string>("pfullname");
            if (!string.IsNullOrEmpty(PageParams.GetValue<string>("ktypeid", "")))
                tmpCondition = tmpCondition + " 仓库：" + PageParams.GetValue<string>("kfullname");

            // Custom fields 1 and 2 show names looked up from local data, while fields 3 and 4
            // show the raw parameter value; each caption comes from CustomConfig.
            if (!string.IsNullOrEmpty(PageParams.GetValue<string>("custom1", "")))
                tmpCondition += string.Format(" {0}：{1}", GetCustomCaption("Custom01"), BaseLocalData.GetCustom1FullName(PageParams.GetValue<string>("custom1")));
            if (!string.IsNullOrEmpty(PageParams.GetValue<string>("custom2", "")))
                tmpCondition += string.Format(" {0}：{1}", GetCustomCaption("Custom02"), BaseLocalData.GetCustom2FullName(PageParams.GetValue<string>("custom2")));
            if (!string.IsNullOrEmpty(PageParams.GetValue<string>("custom3", "")))
                tmpCondition += string.Format(" {0}：{1}", GetCustomCaption("Custom03"), PageParams.GetValue<string>("custom3"));
            if (!string.IsNullOrEmpty(PageParams.GetValue<string>("custom4", "")))
                tmpCondition += string.Format(" {0}：{1}", GetCustomCaption("Custom04"), PageParams.GetValue<string>("custom4"));
            if (!string.IsNullOrEmpty(PageParams.GetValue<string>("blockno", "")))
                tmpCondition = tmpCondition + " 批号：" + PageParams.GetValue<string>("blockno", "");
            if (!string.IsNullOrEmpty(PageParams.GetValue<string>("prodate", "")))
                tmpCondition = tmpCondition + " 到期日期：" + PageParams.GetValue<string>("prodate", "");

            condObject["Condition"] = tmpCondition;

            return condObject;
        }
        /// <summary>
        /// Opens a new helper on every call, so each custom field present costs one query; the
        /// caption is read from the first row returned.
        /// </summary>
        private string GetCustomCaption(string CustomName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@CustomName", CustomName);
                return dbHelper.ExecuteFirstRowSQL("select Caption from CustomConfig where CustomName = @CustomName")["Caption"].ToString();
            }
        }

        private DataTable GetData()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                DataTable[] tmpDataTable =
                    ServerCommonLibrary.Proc.BaseInfoProc.P_XIWA_GetPosition(dbHelper,
                                                                            PageParams);

                // Only the first result table is used for the initial result; the pager source
                // keeps the second table as its summary.
                return tmpDataTable[0];

            }
        }

        /// <summary>
        /// Both settings methods pass straight through to CommonFunc.
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public bool GetSysCon(int conId)
        {
            return CommonFunc.GetSysCon(conId);
        }

        [NeedSyncProxy]
        [WebMethod]
        public void SetSysCon(int conId, bool value)
        {
            CommonFunc.SetSysCon(conId, value);
        }


    }

}
