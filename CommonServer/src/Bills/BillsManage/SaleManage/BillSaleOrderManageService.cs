/*
 * Serves the sale order bill to web clients through five web methods marked NeedSyncProxy: load,
 * delete, audit, save and check. Every call creates a fresh database helper that is disposed on
 * exit. It rebuilds a typed parameter object from the request hash with FromHash and forwards both
 * to the shared bill library, so no state is kept on the service between calls. Loading narrows
 * the detail rows, and checking calls a sale-order routine.
 */
using System.Linq;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;


using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsManage.SaleManage
{
    public class BillSaleOrderManageService : BillManageService
    {
        /// <summary>
        /// Only defers to the base initialisation; keep that call if setup is added here.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }
        #region 基础操作
        [WebMethod, NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams billLoadParams = new TBillLoadParams();
                billLoadParams.FromHash(loadParams);
                RetBillData data = ServerCommonLibrary.Bills.BillProcessFunc.LoadBillData(dbHelper, billLoadParams);
                // If the loader reports the bill as opened, details is replaced by the listData
                // rows matching the filter usedtype = 1; a bill that was not opened keeps whatever
                // details the loader produced.
                if (data.openBill)
                    data.details = data.listData.Select("usedtype = 1");
                return data;
            }
        }

        [WebMethod, NeedSyncProxy]
        public override ServerCommonLibrary.Common.DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                ServerCommonLibrary.Bills.TBillProcessParam billProcessParam = new TBillProcessParam();
                billProcessParam.FromHash(ABillParams);
                return ServerCommonLibrary.Bills.BillProcessFunc.DeleteBill(dbHelper, billProcessParam);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override ServerCommonLibrary.Common.DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                ServerCommonLibrary.Bills.TBillProcessParam billProcessParam = new TBillProcessParam();
                billProcessParam.FromHash(ABillParams);
                return ServerCommonLibrary.Bills.BillProcessFunc.AuditingBill(dbHelper, billProcessParam);
                
            }
        }

        [WebMethod, NeedSyncProxy]
        public override ServerCommonLibrary.Common.DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                ServerCommonLibrary.Bills.TBillProcessParam billProcessParam = new TBillProcessParam();
                billProcessParam.FromHash(ABillParams);
                return ServerCommonLibrary.Bills.BillProcessFunc.SaveBill(dbHelper, billProcessParam);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                ServerCommonLibrary.Bills.TBillProcessParam billProcessParam = new TBillProcessParam();
                billProcessParam.FromHash(ABillParams);

                // The check step is the only one bound to sale orders; the other operations share
                // the generic bill process functions.
                return ServerCommonLibrary.Bills.BillCheckFunc.CheckBillSaleOrder(dbHelper, billProcessParam);
            }
        }
        #endregion
    }
}
