/*
 * Specialises the base selector for area records. It sets basicinfo to Ztype before base
 * initialization so the tree can be built, and plugs in RSelectorPagerSource, whose tree and list
 * queries call the area-type procedures. GetSonData returns undeleted leaf area rows under a
 * parent, and GetFullPath asks CommonFunc for the path in areatype.
 */
using System;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{
    public class RSelectorService : BaseSelectorService
    {
        
        public override void Initialize()
        {
            this.basicinfo = new Ztype();
            base.Initialize();           
        }

        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            return new RSelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            using (var helper = AppUtils.CreateDBHelper())
            {
                string sql = "select * from AreaType where typeid like @parid and sonnum = 0 and deleted = 0";
                // The % suffix makes this a prefix match: parid 00002 matches every typeid that
                // begins with 00002, including 00002 itself if it is a leaf.
                helper.AddParameter("@parid", parid + "%");
                return DbHelper.DataTableToObjectList(helper.ExecuteSQL(sql));
            }
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("areatype", parid);
        }
    }

    [Serializable]
    public class RSelectorPagerSource : BaseSelectorPagerSource
    {
        public RSelectorPagerSource(string value, HashObject queryParams) : base(value, queryParams) { }

        protected override System.Data.DataTable QueryTypeTree(DbHelper dbHelper)
        {
            return ServerCommonLibrary.Proc.BaseInfoProc.P_Base_GetAreaTypeTree(dbHelper, this.queryParams);
        }

        protected override System.Data.DataTable QueryTypeList(DbHelper dbHelper)
        {
            return ServerCommonLibrary.Proc.BaseInfoProc.P_Base_GetAreaTypeList(dbHelper, this.queryParams);
        }
    }
}
