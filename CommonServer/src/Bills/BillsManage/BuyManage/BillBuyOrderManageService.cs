/*
 * Exposes load, delete, audit, save and check calls for one bill kind. Each call opens its own
 * DbHelper in a using block, turns the incoming hash into a parameter object with FromHash, and
 * hands both to BillProcessFunc or BillCheckFunc, so the helper lasts only for that call.
 */
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillsManage.BuyManage
{
    public class BillBuyOrderManageService : CommonServer.Bills.BillsManage.BillManageService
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
                TBillLoadParams wLoadParam = new TBillLoadParams();
                wLoadParam.FromHash(loadParams);
                RetBillData wRetBillData = BillProcessFunc.LoadBillData(db, wLoadParam);
                // When the bill is opened, details becomes the DataRow array of listData rows
                // whose usedtype is 1. Otherwise it keeps whatever LoadBillData returned.
                if (wRetBillData.openBill)
                    wRetBillData.details = wRetBillData.listData.Select("usedtype = 1"); //明细
                return wRetBillData;
            }
        }

        [NeedSyncProxy, WebMethod]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                TBillProcessParam wBillParams = new TBillProcessParam();
                wBillParams.FromHash(ABillParams);
                return BillProcessFunc.DeleteBill(db, wBillParams);
            }
        }

        [NeedSyncProxy, WebMethod]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                TBillProcessParam wBillParams = new TBillProcessParam();
                wBillParams.FromHash(ABillParams);
                return BillProcessFunc.AuditingBill(db, wBillParams);
            }
        }


        [NeedSyncProxy, WebMethod]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                TBillProcessParam wBillParams = new TBillProcessParam();
                wBillParams.FromHash(ABillParams);
                return BillProcessFunc.SaveBill(db, wBillParams);
            }
        }


        [NeedSyncProxy, WebMethod]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                TBillProcessParam wBillParams = new TBillProcessParam();
                wBillParams.FromHash(ABillParams);
                // Checking goes through BillCheckFunc.CheckBillBuyOrder, while load, save, delete
                // and audit use the shared BillProcessFunc routines.
                return BillCheckFunc.CheckBillBuyOrder(db, wBillParams);
            }
        }

    }
}
