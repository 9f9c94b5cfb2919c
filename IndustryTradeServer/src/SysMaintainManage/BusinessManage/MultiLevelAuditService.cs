/*
 * Builds the paged data source for the multi-level audit page. Initialize stores a
 * MultiLevelDataSource in the page context under "dataSource", built from the connection string
 * and the page parameters. When the pager base class asks for rows, DoQuery wraps its DbHelper in
 * a DlyHelper. That helper reads the integer "Vchtypes" parameter and passes it to
 * SystemInfoProc.QueryMultiLevelProc, whose table is returned as the page data.
 */
using IndustryTradeServer.SysMaintainManage.BusinessManage;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System;
using System.Data;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class MultiLevelAuditService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            string connectionStr = AppUtils.ConnectionString;
            base.Context["dataSource"] = new MultiLevelDataSource(connectionStr, (HashObject)PageParams);
        }
    }

    #region MultiLevelDataSource

    [Serializable]
    public class MultiLevelDataSource : XWDbPagerDataSource<HashObject>
    {
        public MultiLevelDataSource(string connectionStr, HashObject queryParams)
            : base(connectionStr)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            DlyHelper dly = new DlyHelper(dbHelper);
           
            // queryParams is inherited from the base class and set once in the constructor, so
            // each query reuses the same parameters.
            return dly.QueryMultiLevelData(queryParams);
        }
    }

    #endregion

    #region DlyHelper

    public class DlyHelper
    {
        private DbHelper dbHelper;

        public DlyHelper(DbHelper dbHelper)
        {
            this.dbHelper = dbHelper;
        }
        public DataTable QueryMultiLevelData(HashObject hashObject)
        {
            // Only the Vchtypes value from the parameters is passed on.
            return SystemInfoProc.QueryMultiLevelProc(
                 hashObject.GetValue<int>("Vchtypes"));

        }
    }
    #endregion
}
