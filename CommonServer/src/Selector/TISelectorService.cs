/*
 * Applies the Custom3SelectorService pattern to the TestItem table. Initialize installs a TestItem
 * instance before the base setup, and the pager source loads tree and list data through the
 * BaseInfoProc TestItem procedures. GetSonData returns leaf rows under a typeid prefix, and
 * GetFullPath resolves a parent path.
 */
using System;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Proc;

namespace CommonServer.Selector
{
    /// <summary>
    /// 测试项目选择器Service
    /// </summary>
    public class TISelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            basicinfo = new TestItem();
            base.Initialize();
        }

        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            return new TISelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // An empty parid matches every leaf, non-deleted row, because the pattern becomes
                // just '%'.
                string strSql = "select * from TestItem where typeid like @parid + '%' and sonnum = 0 and deleted = 0";
                dbHelper.AddParameter("@parid", parid);
                return DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(strSql));
            }
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("TestItem", parid);
        }
    }

    [Serializable]
    public class TISelectorPagerSource : BaseSelectorPagerSource
    {
        public TISelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetTestItemTree(dbHelper, queryParams);
        }

        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetTestItemList(dbHelper, queryParams);
        }
    }
}
