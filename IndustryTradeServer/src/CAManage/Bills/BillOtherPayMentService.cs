/*
 * Loads an other-payment bill through the base loader. When the bill is opened, its rows are split
 * by usedtype: rows with usedtype 1 become the details, and rows with usedtype 2 become the footer
 * details.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary;
using CommonServer.Bills;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using System.Data;

namespace IndustryTradeServer.CAManage.Bills
{
    /// <summary>
    /// 工程类单据服务
    /// </summary>
    public class BillOtherPayMentService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData data = base.LoadBillData(dbHelper, FBillLoadParams);

            if (data.openBill)
            {
                data.details = data.listData.Select("usedtype = 1");
                // Reads only the first index row, so ndxData needs at least one row whenever
                // openBill is true. A draft value of 1 takes the footer rows from listData; any
                // other value takes them from otherData.
                if (AppUtils.ToInt32(data.ndxData.Rows[0]["draft"]) != 1)
                    data.detailsfoot = data.otherData.Select("usedtype = 2");
                else
                    data.detailsfoot = data.listData.Select("usedtype = 2");

            }
            return data;
        }

    }
}
