/*
 * Exposes the load, delete, audit, save and check web methods for purchase bills. Each call copies
 * the incoming hash into a parameter object, opens its own DbHelper that is disposed when the call
 * ends, and delegates to BillProcessFunc or BillCheckFunc. Only LoadBillData does extra work of
 * its own. It sorts the loaded rows into detail and footer arrays by usedtype, and picks the
 * footer source from the bill's draft flag.
 */
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillsManage.BuyManage
{
    /// <summary>
    /// BillBuyManageService
    /// </summary>
    public class BillBuyManageService : BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 加载单据数据
        /// </summary>
        /// <param name="loadParams">读取单据参数</param>
        /// <returns>返回单据数据</returns>
        [NeedSyncProxy]
        [WebMethod]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            // The using block disposes the helper even when the load throws.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams param = new TBillLoadParams();
                param.FromHash(loadParams);
                RetBillData result = BillProcessFunc.LoadBillData(dbHelper, param);
                // When openBill is false, the result is returned as loaded, with details and
                // detailsfoot not set here.
                if (result.openBill)
                {
                    // DataTable.Select returns a DataRow array of the usedtype 1 rows, and the
                    // array is empty if there are none.
                    result.details = result.listData.Select("usedtype = 1");
                    // Rows[0] needs the index table to hold at least one row whenever openBill is
                    // true. A draft value of 1 takes the footer rows from listData. Any other
                    // value, 2 for example, takes them from otherData.
                    if (AppUtils.ToInt32(result.ndxData.Rows[0]["draft"]) != 1)
                    {
                        result.detailsfoot = result.otherData.Select("usedtype = 2");
                    }
                    else
                    {
                        result.detailsfoot = result.listData.Select("usedtype = 2");
                    }
                }
                return result;
            }
        }


        /// <summary>
        /// 删除单据
        /// </summary>
        /// <param name="ABillParams">单据</param>
        [WebMethod]
        [NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                // Delete, audit and save each take the same TBillProcessParam shape and differ
                // only in which BillProcessFunc method they call.
                return BillProcessFunc.DeleteBill(dbHelper, param);
            }
        }


        /// <summary>
        /// 审核单据
        /// </summary>
        /// <param name="ABillParams">单据</param>
        /// <returns>审核结果</returns>
        [WebMethod]
        [NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                return BillProcessFunc.AuditingBill(dbHelper, param);
            }
        }


        /// <summary>
        /// 保存单据
        /// </summary>
        /// <param name="ABillParams">单据</param>
        [WebMethod]
        [NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                return BillProcessFunc.SaveBill(dbHelper, param);
            }
        }


        /// <summary>
        /// 单据检验
        /// </summary>
        /// <param name="ABillParams">单据数据集</param>
        /// <returns>返回检验结果</returns>
        [NeedSyncProxy]
        [WebMethod]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                // Validation uses the purchase-specific CheckBillBuy, and its hash result is
                // returned to the client unchanged.
                return BillCheckFunc.CheckBillBuy(dbHelper, param);
            }
        }




    }
}
