/*
 * Employee picker service and its paged source, built like the other selectors. Initialize sets an
 * Employee as the base info, GetGridData wraps the query parameters in the paged source, and leaf
 * and full-path lookups read the employee table. No rights flag is added here, so tree and list
 * always come from the plain procedures.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using System;
using Galbenia.XiWa.Script;
using System.Data;
using ServerCommonLibrary.Proc;

namespace CommonServer.Selector
{
    /// <summary>
    /// 员工选择器
    /// </summary>
    public class ESelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            basicinfo = new Employee();
            base.Initialize();
        }

        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            return new ESelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Leaves are non-deleted employee rows with sonnum 0 whose typeid begins with
                // parid.
                string sql = "select * from employee where typeid like @ParId + '%' and sonnum = 0 and deleted = 0";
                dbHelper.AddParameter("@ParId", parid);
                return DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(sql));
            }
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("employee", parid);
        }

    }

    [Serializable]
    public class ESelectorPagerSource : BaseSelectorPagerSource
    {

        public ESelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetEmployeeTree(dbHelper, queryParams);
        }

        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetEmployeeList(dbHelper, queryParams);
        }
    }
}
