/*
 * Three page services, one per bill kind, each overriding the same five web methods of
 * BillManageService. Every method opens its own DbHelper for the call, converts the incoming hash
 * into TBillLoadParams or TBillProcessParam with FromHash, and delegates to the shared
 * BillProcessFunc routines. Only CheckBill differs between the classes, calling the matching
 * BillCheckFunc check. LoadBillData splits the loaded list rows by usedtype into the detail arrays
 * the page reads, and the expense allotment service also loads a second row set from a balance
 * procedure on the same helper.
 */
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsManage.BuyManage
{
    /// <summary>
    /// 采购订货
    /// </summary>
    public class BillBuyRequisitionManageService : BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Loads a bill and, when ret.openBill is true, keeps the list rows whose usedtype is 1 as
        /// details. Otherwise ret is returned exactly as BillProcessFunc built it.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams LParams = new TBillLoadParams();
                LParams.FromHash(loadParams);
                RetBillData ret = BillProcessFunc.LoadBillData(dbHelper, LParams);
                if (ret.openBill)
                    ret.details = ret.listData.Select("usedtype = 1");

                return ret;
            }
        }

        /// <summary>
        /// Delete, audit and save all follow one pattern: parse the hash into TBillProcessParam and
        /// return the BillProcessFunc result unchanged. The helper is disposed when the using block
        /// ends, including when the call throws.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcessParam = new TBillProcessParam();
                BillProcessParam.FromHash(ABillParams);

                return BillProcessFunc.DeleteBill(dbHelper, BillProcessParam);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcessParam = new TBillProcessParam();
                BillProcessParam.FromHash(ABillParams);

                return BillProcessFunc.AuditingBill(dbHelper, BillProcessParam);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcessParam = new TBillProcessParam();
                BillProcessParam.FromHash(ABillParams);
                return BillProcessFunc.SaveBill(dbHelper, BillProcessParam);
            }
        }

        /// <summary>
        /// Checks go through BillCheckFunc.CheckBillBuyRequisition, the one routine that sets this
        /// service apart from the other two.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcessParam = new TBillProcessParam();
                BillProcessParam.FromHash(ABillParams);

                return BillCheckFunc.CheckBillBuyRequisition(dbHelper, BillProcessParam);
            }
        }
    }

    /// <summary>
    /// 采购发票
    /// </summary>
    public class BillBuyInvoiceManageService : BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Same load as the requisition service: when the bill opens, details are the usedtype 1
        /// rows.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams LParams = new TBillLoadParams();
                LParams.FromHash(loadParams);
                RetBillData ret = BillProcessFunc.LoadBillData(dbHelper, LParams);
                if (ret.openBill)
                    ret.details = ret.listData.Select("usedtype = 1");

                return ret;
            }
        }

        /// <summary>
        /// Delete, audit and save pass the parsed parameters straight to BillProcessFunc and return
        /// its result.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcessParam = new TBillProcessParam();
                BillProcessParam.FromHash(ABillParams);

                return BillProcessFunc.DeleteBill(dbHelper, BillProcessParam);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcessParam = new TBillProcessParam();
                BillProcessParam.FromHash(ABillParams);

                return BillProcessFunc.AuditingBill(dbHelper, BillProcessParam);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcessParam = new TBillProcessParam();
                BillProcessParam.FromHash(ABillParams);

                return BillProcessFunc.SaveBill(dbHelper, BillProcessParam);
            }
        }

        /// <summary>
        /// Checks go through CheckBillBuyInvoice.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcessParam = new TBillProcessParam();
                BillProcessParam.FromHash(ABillParams);

                return BillCheckFunc.CheckBillBuyInvoice(dbHelper, BillProcessParam);
            }
        }
    }

    /// <summary>
    /// 采购费用分摊
    /// </summary>
    public class BillBuyExpenseAllotManageService : BillManageService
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
                TBillLoadParams LParams = new TBillLoadParams();
                LParams.FromHash(loadParams);

                RetBillData ret = BillProcessFunc.LoadBillData(dbHelper, LParams);
                // For an opened bill, details come from the usedtype 1 rows. details2 comes from a
                // separate balance query keyed on the bill's VchCode.
                if (ret.openBill)
                {
                    ret.details = ret.listData.Select("usedtype = 1");
                    // Runs after LoadBillData on the same helper, using the VchCode parsed from
                    // the load parameters.
                    ret.details2 = LoadJieSuanData(dbHelper, LParams.VchCode);
                }
                
                return ret;
            }
        }

        /// <summary>
        /// Returns every row of the fee allotment balance table as an array. Select("1 = 1")
        /// matches all rows, so a three-row table gives a three-element array and an empty table
        /// gives an empty array.
        /// </summary>
        private DataRow[] LoadJieSuanData(DbHelper dbHelper, int vchcode)
        {
            BillProcFactory bpFactory = new BillProcFactory(dbHelper);
            // The parameter is added on the same helper the factory was built with, just before
            // the procedure call.
            dbHelper.AddParameter("@Vchcode", vchcode);
            return bpFactory.P_Jxc_GetBuyFeeAllotBalance().Select("1 = 1");
        }

        /// <summary>
        /// Delete, audit and save are identical to the other services in this file.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcessParam = new TBillProcessParam();
                BillProcessParam.FromHash(ABillParams);

                return BillProcessFunc.DeleteBill(dbHelper, BillProcessParam);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcessParam = new TBillProcessParam();
                BillProcessParam.FromHash(ABillParams);

                return BillProcessFunc.AuditingBill(dbHelper, BillProcessParam);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcessParam = new TBillProcessParam();
                BillProcessParam.FromHash(ABillParams);

                return BillProcessFunc.SaveBill(dbHelper, BillProcessParam);
            }
        }

        /// <summary>
        /// Checks go through CheckBillBuyExpenseAllot.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcessParam = new TBillProcessParam();
                BillProcessParam.FromHash(ABillParams);

                return BillCheckFunc.CheckBillBuyExpenseAllot(dbHelper, BillProcessParam);
            }
        }
    }
}
