/*
 * Loads a bill through the base bill service, then splits the loaded rows by their usedtype column
 * into the main detail rows and the footer rows.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using CommonServer.Bills;
using System.Data;

namespace IndustryTradeServer.CAManage.Bills
{
    public class BillOtherGatheringService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 重写基类方法， 加载单据数据。
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="FBillLoadParams"></param>
        /// <returns></returns>
        protected override RetBillData LoadBillData(Galbenia.Web.Script.DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData retData =  base.LoadBillData(dbHelper, FBillLoadParams);
            if (retData.openBill) 
            { 
                // Rows with usedtype 1 from listData become the main details, whether or not the
                // bill is a draft.
                retData.details = retData.listData.Select("usedtype = 1");
                // A draft (draft = 1 in the first header row) keeps its usedtype 2 footer rows in
                // listData; any other bill takes them from otherData. ndxData must hold at least
                // one row here, since Rows[0] is read.
                if (AppUtils.ToInt32(retData.ndxData.Rows[0]["draft"]) == 1)
                    retData.detailsfoot = retData.listData.Select("usedtype = 2");
                else
                    retData.detailsfoot = retData.otherData.Select("usedtype = 2"); 
            }
            return retData;
        }
    }
}
