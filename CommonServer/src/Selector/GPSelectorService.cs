/*
 * Selector page for goods property records in t_GoodsProp. GPSelectorService sets basicinfo to a
 * GPtype before base initialisation. It supplies a serialisable pager source that runs the goods
 * property tree and type list procedures. GetSonData returns leaf, non-deleted rows whose typeid
 * starts with the given parent id, and GetFullPath resolves paths in t_GoodsProp.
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
    public class GPSelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            basicinfo = new GPtype();
            base.Initialize();
        }

        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            return new GPSelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // typeid is selected explicitly ahead of *. Only leaf rows (sonnum = 0) that are
                // not deleted are returned under the parid prefix.
                string strSql = "select typeid,* from t_GoodsProp where typeid like @parid and sonnum = 0 and deleted = 0";
                dbHelper.AddParameter("@parid", parid + "%");
                return DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(strSql));
            }
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("t_GoodsProp", parid);
        }     
    }
    /// <summary>
    /// Serialisable pager source whose queries hand the stored queryParams to the goods property
    /// procedures.
    /// </summary>
    [Serializable]
    public class GPSelectorPagerSource : BaseSelectorPagerSource
    {
        public GPSelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams) { }

        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
            return BaseInfoProc.P_BS_Xiwa_GetGoodsPropTree(dbHelper, queryParams);
        }
        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            return BaseInfoProc.P_BS_Xiwa_GetGPTypeList(dbHelper, queryParams);
        }
    }
}
