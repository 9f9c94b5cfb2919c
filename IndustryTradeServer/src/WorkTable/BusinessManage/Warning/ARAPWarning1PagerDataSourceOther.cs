/*
 * Server-pager variant of the AR/AP warning source. It applies the same four-permission check,
 * returning an empty table when none is granted, and otherwise returns only the first table from
 * P_XIWA_WarningInfo_AP. Its footer adds six column names after whatever the base class adds.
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
    public class ARAPWarning1PagerDataSourceOther : BaseReportPagerSourceOther
    {
        public ARAPWarning1PagerDataSourceOther(String value, HashObject queryParams)
            : base(value, queryParams)
        { }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            IHashObject obj = new HashObject();
            obj["34"] = CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo((int)SaleBillType.ComBill));
            obj["6"] = CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo((int)PurchaseBillType.ComBill));
            obj["37"] = CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo((int)OldChangeNewBillType.ComBill));
            obj["204"] = CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo((int)CheckBillType.ComBill));
            // As in the other source, the procedure is skipped only when all four cost-view
            // permissions are false.
            if (!obj.GetValue<bool>("34") && !obj.GetValue<bool>("6") && !obj.GetValue<bool>("37") && !obj.GetValue<bool>("204"))
            {
                return new DataTable();
            }
            DataTable[] data = WarningProc.P_XIWA_WarningInfo_AP(dbHelper, (HashObject)this.queryParams);

            return data[0];
        }

		public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
		{
			// The base items are added first; the six column names below are appended after them.
			base.AddSummaryItems (items);
			
			items.Add ("total");
			items.Add ("artotal");
			items.Add ("gatheringtotal");

			items.Add ("userdefined14");
			items.Add ("userdefined15");
            items.Add ("userdefined16");
		}

    }
}
