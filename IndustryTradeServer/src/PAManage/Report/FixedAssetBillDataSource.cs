/*
 * Data source for the fixed asset list. DoQuery maps query keys onto the parameters of
 * P_GD_FixList, returns the first table, and keeps a second table as the sum table when one
 * exists.
 */
using System;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;
using Galbenia.Web.Script;

namespace IndustryTradeServer.PAManage.Report
{
    [Serializable]
    public class FixedAssetBillDataSource : BaseReportPagerSource
    {
        public FixedAssetBillDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper db)
        {
            // The service's SetQueryParams presets szcuroperateid and m2 to 0.
            db.AddParameter("@szCurOperateID", queryParams.GetValue<int>("szcuroperateid"));
            db.AddParameter("@lM1", queryParams.GetValue<int>("SelectIndex"));
            db.AddParameter("@lM2", queryParams.GetValue<int>("m2"));
            db.AddParameter("@forderno", queryParams.GetValue<int>("SelectIndex1"));
            string dtypeid = queryParams.GetValue<string>("DTypeId");
            // A department id of "00000" is sent as an empty string, and any other value is passed
            // through.
            if (dtypeid.Equals("00000")) dtypeid = "";
            db.AddParameter("@szDepID", dtypeid);
            // IsChanged is fixed at 0, and IsFilter is fixed at 1 so that the Filter text is
            // applied.
            db.AddParameter("@IsChanged", 0);
            db.AddParameter("@IsFilter", 1);
            db.AddParameter("@FilterText", queryParams.GetValue<string>("Filter"));
            DataTable[] dts = db.ExecuteProcedureEx("P_GD_FixList");
            if (dts.Length > 1)
                doSumTable = dts[1];
            return dts[0];
        }
    }
}
