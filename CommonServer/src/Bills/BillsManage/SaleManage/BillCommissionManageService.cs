/*
 * Backs the server side of a bill page through the shared BillManageService overrides. Each web
 * method opens its own DbHelper and converts the incoming hash with FromHash into a load or
 * process parameter object. It then delegates to BillProcessFunc, or to
 * BillCheckFunc.CheckBillCommission for checks. LoadBillData keeps the openBill value it receives
 * and, when that value is true, sets details to the rows with usedtype 1.
 */
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsManage.SaleManage
{
    public class BillCommissionManageService : BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod, NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                var param = new TBillLoadParams();
                param.FromHash(loadParams);

                var data = BillProcessFunc.LoadBillData(db, param);
                // openBill is taken as BillProcessFunc set it. When it is false, details is left
                // as the load produced it.
                if (data.openBill)
                    data.details = data.listData.Select("usedtype = 1");
                
                return data;
            }
        }


        #region 增、改、删、查 单据

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The hash is converted into TBillProcessParam before the shared delete routine
                // runs. The DbHelper is disposed when the using block ends.
                var param = new TBillProcessParam();
                param.FromHash(ABillParams);

                return BillProcessFunc.DeleteBill(db, param);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Auditing goes through the same BillProcessFunc path as deleting and saving, with
                // its own DbHelper.
                var param = new TBillProcessParam();
                param.FromHash(ABillParams);

                return BillProcessFunc.AuditingBill(db, param);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Saving uses the same parameter conversion, and the routine's DefaultRetData is
                // returned unchanged.
                var param = new TBillProcessParam();
                param.FromHash(ABillParams);

                return BillProcessFunc.SaveBill(db, param);
            }
        }
        #endregion

        /// <summary>
        /// 检查是否能操作单据
        /// </summary>
        /// <param name="ABillParams"></param>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                var param = new TBillProcessParam();
                param.FromHash(ABillParams);

                // Checks go to the commission-specific routine in BillCheckFunc; the other
                // routines are the shared ones.
                return BillCheckFunc.CheckBillCommission(db, param);
            }
        }
    }
}
