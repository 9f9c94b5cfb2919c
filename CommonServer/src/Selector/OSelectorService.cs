/*
 * Provides an operator selector. The basic-info object is set to an Operator before the base
 * initialization runs. Grid data comes from a pager source whose tree and list queries both call
 * P_Base_GetOperatorList with the same query parameters. Full paths are resolved with the
 * "employee" key.
 */
using System;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using System.Data;
using ServerCommonLibrary.Proc;



namespace CommonServer.Selector
{
    public class OSelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            basicinfo = new ServerCommonLibrary.Common.Operator();
            base.Initialize();
        }

        #region IBaseSelectorService 成员

        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            return new OSelectorPagerSource(ServerCommonLibrary.Common.AppUtils.ConnectionString, queryParams);
        }
        public override DataTable GetDataFromDB(string tablename)
        {
            // Returns a new empty table whatever tablename is passed.
            return new DataTable();
        }
        public override string GetFullPath(string parid)
        {
            return ServerCommonLibrary.Common.CommonFunc.GetBaseFullPath("employee", parid);
        }
        #endregion
    }

    [Serializable]
    public class OSelectorPagerSource : BaseSelectorPagerSource
    {
        public OSelectorPagerSource(string value, HashObject queryParams) :
            base(value, queryParams)
        {
        }

        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
            // The tree and list views run the same procedure, so for the same parameters they
            // return the same result set.
            return BaseInfoProc.P_Base_GetOperatorList(dbHelper, queryParams);
        }
        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetOperatorList(dbHelper, queryParams);
        }
    }
}
