/*
 * Exposes the load, delete, audit, save and check web methods for sales invoice bills. Each call
 * copies the incoming hash into a parameter object, opens a DbHelper that is disposed when the
 * call returns, and delegates to BillProcessFunc or BillCheckFunc. LoadBillData only keeps the
 * usedtype 1 rows as details and sets no footer rows, unlike the purchase and write-off services.
 * The other four methods pass the result of the shared helpers straight back.
 */
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillsManage.SaleManage
{
    /// <summary>
    /// BillSaleInvoiceManageService
    /// 销售发票单据服务
    /// </summary>
    public class BillSaleInvoiceManageService : BillManageService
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
            // The helper lives only for this call, and the using block releases it even if loading
            // throws.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams param = new TBillLoadParams();
                param.FromHash(loadParams);
                RetBillData result = BillProcessFunc.LoadBillData(dbHelper, param);
                // When openBill is false, details stays unset, and the client gets the loaded
                // result as it is.
                if (result.openBill)
                {
                    // Only rows with usedtype 1 are kept. Rows with any other usedtype in listData
                    // do not go into details or any other array here.
                    result.details = result.listData.Select("usedtype = 1");
                }
                return result;
            }
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <param name="ABillParams">单据</param>
        [NeedSyncProxy]
        [WebMethod]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                // Each of delete, audit and save fills a TBillProcessParam from the hash and
                // returns the shared function's DefaultRetData without changing it.
                return BillProcessFunc.DeleteBill(dbHelper, param);
            }
        }

        /// <summary>
        /// 审核单据
        /// </summary>
        /// <param name="ABillParams">单据</param>
        /// <returns>审核结果</returns>
        [NeedSyncProxy]
        [WebMethod]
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
                // The invoice-specific CheckBillSaleInvoice does the validation.
                return BillCheckFunc.CheckBillSaleInvoice(dbHelper, param);
            }
        }
    }
}
