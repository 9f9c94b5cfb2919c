/*
 * Sets up a selector page with a fixed title and two paged data sources that both call the stored
 * procedure P_XIWA_GetGJTypeTree. Initialize gives each source its own result of
 * PageParams.Clone() as its query parameters. The index source runs in "Ndx" mode with an empty
 * number. The detail source runs in "Dly" mode with the number taken from its parameters. Both
 * pass the type id, the begin, end and date values, and the current user's logon date.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Bills.BillByVchTypeSelecor;

namespace CommonServer.Selector
{
    /// <summary>
    /// 工序计划单选择器
    /// </summary>
    public class GJSelectorService : BaseBillSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["Title"] = "工序计划单";

            //重新查询
            IHashObject ndxParam = PageParams.Clone();
            // Each source receives a separate Clone result rather than sharing one parameter
            // object.
            IHashObject dlyParam = PageParams.Clone();
            Context["NdxData"] = new WorkPlanNdxDataSource(AppUtils.ConnectionString, (HashObject)ndxParam);
            Context["DetailData"] = new WorkPlanDetailDataSource(AppUtils.ConnectionString, (HashObject)dlyParam);
        }
    }

    [Serializable]
    public class WorkPlanNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public WorkPlanNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Arguments are positional and must follow the procedure's order: mode, number, type
            // id, begin date, end date, date, logon date.
            object[] param = new object[]{
                "Ndx",
                "",
                queryParams.GetValue<string>("PTypeId"),
                queryParams.GetValue<DateTime>("BeginDate"),
                queryParams.GetValue<DateTime>("EndDate"),
                queryParams.GetValue<DateTime>("Date"),
                CurrentUser.GetCurrentLogOnDate()};
            return dbHelper.ExecuteProcedure("P_XIWA_GetGJTypeTree", param);
        }
    }

    [Serializable]
    [DelayQuery]
    public class WorkPlanDetailDataSource : XWDbPagerDataSource<HashObject>
    {
        public WorkPlanDetailDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Same layout as the index query, except for the "Dly" mode and the number read from
            // the query parameters.
            object[] param = new object[]{
                "Dly",
                queryParams.GetValue<string>("number"),
                queryParams.GetValue<string>("PtypeID"),
                queryParams.GetValue<DateTime>("BeginDate"),
                queryParams.GetValue<DateTime>("EndDate"),
                queryParams.GetValue<DateTime>("Date"),
                CurrentUser.GetCurrentLogOnDate()};
            return dbHelper.ExecuteProcedure("P_XIWA_GetGJTypeTree", param);
        }
    }
}
