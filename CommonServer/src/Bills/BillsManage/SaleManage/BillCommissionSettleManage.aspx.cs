/*
 * Backs the commission settlement bill page. Load, delete, audit, save and check each open a
 * DbHelper, turn the incoming hash into typed parameters via FromHash and call the shared bill
 * routines. Checking goes to CheckBillCommissionSettle. Loading splits the returned rows into body
 * lines and footer lines by usedtype.
 */
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using System.Data;

namespace CommonServer.Bills.BillsManage.SaleManage
{
    public partial class BillCommissionSettleManageService : BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        [NeedSyncProxy, WebMethod]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams loadBillParams = new TBillLoadParams();
                loadBillParams.FromHash(loadParams);
                RetBillData billData = BillProcessFunc.LoadBillData(dbHelper, loadBillParams);
                if (billData.openBill)
                {
                    // Rows with usedtype 1 form the main detail grid.
                    billData.details = billData.listData.Select("usedtype = 1");

                    // The draft flag on the first ndxData row picks the footer source, and both
                    // sources are filtered to usedtype 2. Example: draft = 1 takes footer rows
                    // from listData, while draft = 0 takes them from otherData.
                    if (AppUtils.ToInt32(billData.ndxData.Rows[0]["draft"]) != 1)
                        billData.detailsfoot = billData.otherData.Select("usedtype = 2");
                    else
                        billData.detailsfoot = billData.listData.Select("usedtype = 2");
                }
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
                // Auditing uses the same FromHash conversion as save and delete, then
                // BillProcessFunc.AuditingBill.
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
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
        [NeedSyncProxy, WebMethod]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);

                // Checking uses the commission-settlement routine, not the generic bill check.
                return BillCheckFunc.CheckBillCommissionSettle(dbHelper, param);
            }
        }
    }
}
