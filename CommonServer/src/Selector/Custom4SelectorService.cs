/*
 * Selector page for Custom4 records, following the base selector pattern. Initialize assigns a
 * Customer4 as basicinfo before the base setup and then sets ShowQty from the select options. The
 * grid uses Custom4SelectorPagerSource, whose tree and list come from BaseInfoProc procedures, and
 * leaf rows under a class are read directly from dbo.Custom4.
 */
using System;
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.Selector
{
    public class Custom4SelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            basicinfo = new Customer4();
            base.Initialize();

            // selectOption is read only after base.Initialize has run; ShowQty is true when it
            // contains the DisplayQty value.
            Context["ShowQty"] = selectOption.Contains((int)BaseSelectOption.DisplayQty);
        }
        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            return new Custom4SelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }
        public override IHashObjectList GetSonData(string parid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Prefix match on typeid, limited to rows with sonnum 0 and deleted 0. A null
                // parid becomes "", which matches every such row.
                string sql = "select * from dbo.Custom4 where typeid like @ParId + '%' and sonnum = 0 and deleted = 0";
                dbHelper.AddParameter("@ParId", parid ?? "");
                return DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(sql));
            }
        }
        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("Custom4", parid);
        }
    }

    [Serializable]
    public class Custom4SelectorPagerSource : BaseSelectorPagerSource
    {
        public Custom4SelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {

        }
        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetCustom4Tree(dbHelper, queryParams);
        }

        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetCustom4List(dbHelper, queryParams);
        }

    }
}
