/*
 * Selector page for Custom1 records. Custom1SelectorService sets basicinfo before base
 * initialisation, then puts a quantity flag and caption into the page context. Grid data come from
 * the serialisable Custom1SelectorPagerSource, which runs the Custom1 tree and list procedures
 * with the query parameters. GetSonData returns leaf records under a type-id prefix, and
 * GetFullPath resolves paths in the custom1 table.
 */
using System;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{
    public class Custom1SelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            // basicinfo is set first so it is in place when base.Initialize runs.
            basicinfo = new Customer1();
            base.Initialize();

            Context["ShowQty"] = selectOption.Contains((BaseSelectOption.DisplayQty).GetHashCode());
            int realvchtype = PageParams.GetValue<int>("realvchtype", 0);
            // realvchtype 26, 30, 50 or 203 selects 委托库存, and 46, 47, 48 or 202 selects 实物库存.
            // Anything else, including the default 0 when the parameter is missing, selects 库存数量.
            if (ExtendFuc.In(realvchtype, new int[] { 26, 30, 50, 203 }))
                Context["QtyCaption"] = "委托库存";
            else
            {
                int vchtype = PageParams.GetValue<int>("realvchtype", 0);
                if (ExtendFuc.In(vchtype, new int[] { 46, 47, 48, 202 }))
                    Context["QtyCaption"] = "实物库存";
                else
                    Context["QtyCaption"] = "库存数量";
            }
        }



        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            return new Custom1SelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Matches type ids that start with parid; for example "0001" matches "00010002".
                // sonnum = 0 keeps only leaf rows, and deleted = 0 drops deleted ones.
                string strSql = "select * from Custom1 where typeid like @parid and sonnum = 0 and deleted = 0";
                dbHelper.AddParameter("@parid", parid + "%");
                return DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(strSql));
            }
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("custom1", parid);
        }
    }
    /// <summary>
    /// Serialisable pager source whose tree and list queries pass the stored queryParams to the
    /// Custom1 procedures.
    /// </summary>
    [Serializable]
    public class Custom1SelectorPagerSource : BaseSelectorPagerSource
    {
        public Custom1SelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams) { }

        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetCustom1Tree(dbHelper, queryParams);
        }
        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetCustom1List(dbHelper, queryParams);
        }
    }
}
