/*
 * Exposes web-callable load, save, delete, audit and check operations for surplus stock documents,
 * each of which copies the incoming hash into a parameter object and passes it to shared
 * bill-processing routines. Every call opens its own database helper inside a using block, so no
 * connection or state is shared between calls and the helper is disposed when the method returns.
 * Only loading and checking add behaviour of their own: loading narrows the detail rows of an
 * opened document, and checking calls the surplus-specific routine.
 */
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsManage.StockManage
{
    /// <summary>
    /// 溢余单单据管理
    /// </summary>
    public class BillGainManageService : BillManageService
    {
        /// <summary>
        /// Performs only the base initialization and adds nothing of its own.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 加载单据
        /// </summary>
        /// <param name="loadParams"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams billParam = new TBillLoadParams();
                // The raw hash is copied into a typed parameter object before any database work,
                // the same pattern every method here follows.
                billParam.FromHash(loadParams);
                RetBillData retData = BillProcessFunc.LoadBillData(dbHelper, billParam);
                // When the document opens, only lines with usedtype 1 are shown as details.
                if (retData.openBill)
                    retData.details = retData.listData.Select("usedtype = 1");

                // When openBill is false, details is returned exactly as the shared loader
                // produced it.
                return retData;
            }
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <param name="ABillParams"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam billParams = new TBillProcessParam();
                billParams.FromHash(ABillParams);

                // Delete, audit and save add no surplus-specific logic, so the outcome, including
                // any failure, is whatever the shared routine reports in its return data.
                DefaultRetData retData = BillProcessFunc.DeleteBill(dbHelper, billParams);

                return retData;
            }
        }

        /// <summary>
        /// 审核单据
        /// </summary>
        /// <param name="ABillParams"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam billParams = new TBillProcessParam();
                billParams.FromHash(ABillParams);
                DefaultRetData retData = BillProcessFunc.AuditingBill(dbHelper, billParams);

                return retData;
            }
        }
        /// <summary>
        /// 保存单据
        /// </summary>
        /// <param name="ABillParams"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam billParams = new TBillProcessParam();
                billParams.FromHash(ABillParams);
                DefaultRetData retData = BillProcessFunc.SaveBill(dbHelper, billParams);

                return retData;
            }
        }

        /// <summary>
        /// 检查单据
        /// </summary>
        /// <param name="ABillParams"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public override Galbenia.Web.Script.IHashObject CheckBill(Galbenia.Web.Script.IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam billParams = new TBillProcessParam();
                billParams.FromHash(ABillParams);
                // Uses the surplus-specific check rather than a general document check.
                IHashObject retData = BillCheckFunc.CheckBillGain(dbHelper, billParams);

                // The check result is a hash object rather than DefaultRetData, so callers read
                // its fields by key.
                return retData;
            }
        }
    }
}
