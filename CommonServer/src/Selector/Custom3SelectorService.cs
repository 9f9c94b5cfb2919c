/*
 * Configures a selector over dbo.Custom3 rows. Initialize installs a Customer3 instance and sets
 * ShowQty from the selector options, while the pager source fetches tree and list data through
 * BaseInfoProc. GetSonData and GetFullPath serve child lookups by typeid prefix.
 */
using System;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Proc;

namespace CommonServer.Selector
{
    /// <summary>
    /// 物料类型选择器Service
    /// </summary>
    public class Custom3SelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            // Assigned ahead of the base setup, so that any use of basicinfo inside
            // base.Initialize already sees this selector's type.
            basicinfo = new Customer3();
            base.Initialize();
            // For an enum value GetHashCode returns its underlying number, so this tests whether
            // DisplayQty's value appears in selectOption.
            Context["ShowQty"]=selectOption.Contains(BaseSelectOption.DisplayQty.GetHashCode());
        }

        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            return new Custom3SelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Prefix match on typeid: parid "001" matches "001", "001002" and so on. Only leaf
                // (sonnum = 0), non-deleted rows are returned.
                string strSql = "select * from dbo.Custom3 where typeid like @parid + '%' and sonnum = 0 and deleted = 0";
                dbHelper.AddParameter("@parid", parid);
                return DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(strSql));
            }
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("Custom3", parid);
        }
    }

    [Serializable]
    public class Custom3SelectorPagerSource : BaseSelectorPagerSource
    {
        public Custom3SelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetCustom3Tree(dbHelper, queryParams);
        }

        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetCustom3List(dbHelper, queryParams);
        }
    }
}
