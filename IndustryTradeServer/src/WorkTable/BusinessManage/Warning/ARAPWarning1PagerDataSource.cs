/*
 * Warning report data source that first checks the cost-view permission for four bill kinds. If
 * none is granted it returns an empty table without calling the database; otherwise it runs
 * P_XIWA_WarningInfo_AP, returns the first table and keeps a second one, if any, as the summary
 * source.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.WorkTable.BusinessManage.Warning
{
    [Serializable]
    public class ARAPWarning1PagerDataSource : BaseReportPagerSource
    {
        public ARAPWarning1PagerDataSource(String value, HashObject queryParams)
            : base(value, queryParams)
        { }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            IHashObject obj = new HashObject();
            obj["34"] = CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo((int)SaleBillType.ComBill));
            obj["6"] = CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo((int)PurchaseBillType.ComBill));
            obj["37"] = CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo((int)OldChangeNewBillType.ComBill));
            obj["204"] = CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo((int)CheckBillType.ComBill));
            // The query runs if at least one of the four permissions is granted; only when all
            // four are false is the empty table returned.
            if (!obj.GetValue<bool>("34") && !obj.GetValue<bool>("6") && !obj.GetValue<bool>("37") && !obj.GetValue<bool>("204"))
            {
                return new DataTable(); //无查看成本权限时返回空表
            }
            DataTable[] data = WarningProc.P_XIWA_WarningInfo_AP(dbHelper, (HashObject)this.queryParams);
            // doSumTable is set only when the procedure returns more than one table.
            if (data.Length > 1) doSumTable = data[1];
            return data[0];
        }
    }
}
