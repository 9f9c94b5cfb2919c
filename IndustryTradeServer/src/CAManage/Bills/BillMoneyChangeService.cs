/*
 * Loads an invoice-adjustment bill through the base loader and then splits its rows by usedtype.
 * Rows with usedtype 1 become the detail rows. Rows with usedtype 2 become the footer rows, and
 * the table they come from depends on whether the bill is a draft.
 */
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;


using CommonServer.Bills;

namespace IndustryTradeServer.CAManage.Bills
{
    /// <summary>
    /// 开票调账录入服务
    /// </summary>
    public class BillMoneyChangeService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData result = base.LoadBillData(dbHelper, FBillLoadParams);
            if (result.openBill)
            {
                // DataTable.Select returns a DataRow array, which is empty when no row has
                // usedtype 1.
                result.details = result.listData.Select("usedtype = 1");
                // Reads Rows[0], so ndxData must hold at least one row whenever openBill is true.
                // A draft (draft = 1) takes its usedtype 2 rows from listData. Any other bill
                // takes them from otherData.
                if (AppUtils.ToInt32(result.ndxData.Rows[0]["draft"]) == 1)//草稿
                    result.detailsfoot = result.listData.Select("usedtype = 2");
                else result.detailsfoot = result.otherData.Select("usedtype = 2");
            }
            return result; 

        }
       
    }

}
