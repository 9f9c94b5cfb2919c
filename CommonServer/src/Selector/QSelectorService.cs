/*
 * Specialises the base selector for brand records. It sets basicinfo to Qtype before base
 * initialization so the tree can be built, and plugs in QSelectorPagerSource, whose tree and list
 * queries call the brand-type procedures. GetSonData returns undeleted leaf brand rows under a
 * parent, and GetFullPath asks CommonFunc for the path in BrandType.
 */
using System;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{
    public class QSelectorService : BaseSelectorService
    {
        
        public override void Initialize()
        {
            this.basicinfo = new Qtype();
            base.Initialize();           
        }

        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            return new QSelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            using (var helper = AppUtils.CreateDBHelper())
            {
                string sql = "select * from BrandType where typeid like @parid and sonnum = 0 and deleted = 0";
                // The % suffix makes this a prefix match: parid 00001 matches every typeid that
                // begins with 00001, including 00001 itself if it is a leaf.
                helper.AddParameter("@parid", parid + "%");
                return DbHelper.DataTableToObjectList(helper.ExecuteSQL(sql));
            }
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("BrandType", parid);
        }
    }

    [Serializable]
    public class QSelectorPagerSource : BaseSelectorPagerSource
    {
        public QSelectorPagerSource(string value, HashObject queryParams) : base(value, queryParams) { }

        protected override System.Data.DataTable QueryTypeTree(DbHelper dbHelper)
        {
            return ServerCommonLibrary.Proc.BaseInfoProc.P_Base_GetBrandTypeTree(dbHelper, this.queryParams);
        }

        protected override System.Data.DataTable QueryTypeList(DbHelper dbHelper)
        {
            return ServerCommonLibrary.Proc.BaseInfoProc.P_Base_GetBrandTypeList(dbHelper, this.queryParams);
        }
    }
}
