/*
 * Backs the stock allocation bill page. Each web method opens its own DbHelper, converts the
 * request hash into typed parameters with FromHash and calls the shared bill routine for load,
 * delete, audit or save. Checking goes to CheckBillAllot. Unlike the sales pages, loading fills
 * only the body grid and leaves the footer unset.
 */
using System.Linq;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsManage.StockManage
{
    public partial class BillAllotManageService : BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        [WebMethod, NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams loadBillParams = new TBillLoadParams();
                loadBillParams.FromHash(loadParams);
                RetBillData billData = BillProcessFunc.LoadBillData(dbHelper, loadBillParams);
                // For an opened bill, only usedtype 1 rows from listData become details, and no
                // detailsfoot is set.
                if (billData.openBill)
                    billData.details = billData.listData.Select("usedtype = 1");
                return billData;
            }
        }
        [NeedSyncProxy, WebMethod]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                return BillProcessFunc.DeleteBill(dbHelper, param);
            }
        }
        [NeedSyncProxy, WebMethod]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                // Auditing is delegated to BillProcessFunc.AuditingBill after the FromHash
                // conversion.
                return BillProcessFunc.AuditingBill(dbHelper, param);
            }
        }
        [NeedSyncProxy, WebMethod]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                return BillProcessFunc.SaveBill(dbHelper, param);
            }
        }
        [WebMethod, NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                // The allocation-specific check routine decides the result returned to the client.
                return BillCheckFunc.CheckBillAllot(dbHelper, param);
            }
        }
    }
}
