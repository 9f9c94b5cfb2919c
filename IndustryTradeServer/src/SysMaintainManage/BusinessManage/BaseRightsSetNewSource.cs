/*
 * Supplies the rights grid for the node chosen in the left tree. DoQuery branches on IsGroup: for
 * 0 it returns empty tables, for 3 the rights of one operator and for 2 the rights of one group.
 * The operator and group rights are fetched through SystemInfoProc with cMode, Parid and EtypeId.
 * The first returned table feeds the grid, and a second, if present, becomes the summary table.
 */
using System;
using System.Data;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    [Serializable]
    public class BaseRightsSetNewSource : BaseReportPagerSource
    {
        public BaseRightsSetNewSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // For IsGroup 0, both the summary and the result are new empty tables and no procedure
            // runs.
            if (this.queryParams.GetValue<int>("IsGroup") == 0)
            {
                base.doSumTable = new DataTable();
                return new DataTable();
            }

            DataTable[] dtTemp = null;
            // Both the operator branch and the group branch pass the same three parameters.
            // EtypeId holds either the operator id or the group key, which DisLeftTree stores as
            // EtypeID on both kinds of node.
            if (this.queryParams.GetValue<int>("IsGroup") == 3)
                dtTemp = ServerCommonLibrary.Proc.SystemInfoProc.GetBaseRightsByEmployee(dbHelper, this.queryParams.GetValue<string>("cMode")
                                                                                        , this.queryParams.GetValue<string>("Parid")
                                                                                        , this.queryParams.GetValue<string>("EtypeId"));

            else if (this.queryParams.GetValue<int>("IsGroup") == 2)
                dtTemp = ServerCommonLibrary.Proc.SystemInfoProc.GetBaseRightsByGroup(dbHelper, this.queryParams.GetValue<string>("cMode")
                                                                                    , this.queryParams.GetValue<string>("Parid")
                                                                                    , this.queryParams.GetValue<string>("EtypeId"));

            if (dtTemp.Length > 1)
                base.doSumTable = dtTemp[1];

            return dtTemp[0];
        }
    }
}
