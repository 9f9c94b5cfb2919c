/*
 * Serves the web calls for one bill type. Load, delete, audit, save and check each copy the
 * incoming hash into a parameter object and pass it to a shared bill-processing or bill-checking
 * routine, using a database helper that is disposed when the call returns. Loading does more once
 * the generic load opens the bill. It reads the cancel type from the first header row and fills
 * one or two detail row sets from P_Bill_GetWlhxBalance. It also adds the current
 * receivable/payable figures for the two business units named in the header.
 */
using System.Linq;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace CommonServer.Bills.BillsManage.CAManage
{
    /// <summary>
    /// 往来核销单管理
    /// </summary>
    public class BillWlhxManageService : BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 载入单据
        /// </summary>
        /// <param name="loadParams">单据参数</param>
        /// <returns>返回值</returns>
        [WebMethod]
        [NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            using (var helper = AppUtils.CreateDBHelper())
            {
                var aLoadParams = new TBillLoadParams();
                aLoadParams.FromHash(loadParams);

                // The generic loader fills ndxData and openBill. Everything inside the next block
                // runs only when openBill is true and reads ndxData.Rows[0], so it depends on an
                // opened bill having at least one header row.
                RetBillData aRetBillData = BillProcessFunc.LoadBillData(helper, aLoadParams);
                if (aRetBillData.openBill)
                {
                    var canceltype = AppUtils.ToInt32(aRetBillData.ndxData.Rows[0]["canceltype"]);
                    if (canceltype == 3) // 如果是双向核销，就要读物2份返回结果，一份是qs回款，一份是欠款
                    {
                        // Settlement type 2 fills details here and settlement type 1 fills
                        // details2 below. In both calls the unit, goods and date arguments are
                        // sent as empty strings, and the operator is the current user.
                        helper.AddParameter("@VchCode", aLoadParams.VchCode);
                        helper.AddParameter("@SettleType", 2);
                        helper.AddParameter("@ArSettleType", aLoadParams.ArSettleType);
                        helper.AddParameter("@ApSettleType", aLoadParams.ApSettleType);
                        helper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                        helper.AddParameter("@BtypeId", "");
                        helper.AddParameter("@PtypeId", "");
                        helper.AddParameter("@BeginDate", "");
                        helper.AddParameter("@EndDate", "");
                        // Select("1 = 1") turns the returned DataTable into an array holding all
                        // of its rows.
                        aRetBillData.details = helper.ExecuteProcedure("P_Bill_GetWlhxBalance").Select("1 = 1");
                        // openBill can only turn false from here on. For a cancel type 3 bill both
                        // sets need rows: 4 rows in details and 0 in details2 leaves openBill
                        // false.
                        aRetBillData.openBill = aRetBillData.openBill && aRetBillData.details.Length > 0;

                        helper.AddParameter("@VchCode", aLoadParams.VchCode);
                        helper.AddParameter("@SettleType", 1);
                        helper.AddParameter("@ArSettleType", aLoadParams.ArSettleType);
                        helper.AddParameter("@ApSettleType", aLoadParams.ApSettleType);
                        helper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                        helper.AddParameter("@BtypeId", "");
                        helper.AddParameter("@PtypeId", "");
                        helper.AddParameter("@BeginDate", "");
                        helper.AddParameter("@EndDate", "");
                        aRetBillData.details2 = helper.ExecuteProcedure("P_Bill_GetWlhxBalance").Select("1 = 1");
                        aRetBillData.openBill = aRetBillData.openBill && aRetBillData.details2.Length > 0;

                    }
                    else
                    {
                        // Any other cancel type, such as 1 or 2, is passed straight through as the
                        // settlement type. It fills only details, and details2 is left as the
                        // generic loader set it.
                        helper.AddParameter("@VchCode", aLoadParams.VchCode);
                        helper.AddParameter("@SettleType", canceltype);
                        helper.AddParameter("@ArSettleType", aLoadParams.ArSettleType);
                        helper.AddParameter("@ApSettleType", aLoadParams.ApSettleType);
                        helper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                        helper.AddParameter("@BtypeId", "");
                        helper.AddParameter("@PtypeId", "");
                        helper.AddParameter("@BeginDate", "");
                        helper.AddParameter("@EndDate", "");
                        aRetBillData.details = helper.ExecuteProcedure("P_Bill_GetWlhxBalance").Select("1 = 1");
                        aRetBillData.openBill = aRetBillData.openBill && aRetBillData.details.Length > 0;
                    }

                    // 取得客商信息
                    aRetBillData.retHash["btypearap"] = BillFunc.GetBtypeCurrentARAP(helper, aRetBillData.ndxData.Rows[0]["btypeid"].ToString(), "");
                    // Both lookups run whenever the bill opened. They use the btypeid and btypeid2
                    // columns of the header row and store the results in retHash under separate
                    // keys.
                    aRetBillData.retHash["btypearap2"] = BillFunc.GetBtypeCurrentARAP(helper, aRetBillData.ndxData.Rows[0]["btypeid2"].ToString(), "");
                }
                return aRetBillData;
            }
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <param name="ABillParams">单据参数</param>
        /// <returns>返回值</returns>
        [WebMethod]
        [NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            // Delete, audit and save share one shape: the hash is copied into a TBillProcessParam,
            // and the shared routine's result is returned unchanged after the helper is disposed.
            using (var helper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam aBillProcessParam = new TBillProcessParam();
                aBillProcessParam.FromHash(ABillParams);
                return BillProcessFunc.DeleteBill(helper, aBillProcessParam);
            }
        }

        /// <summary>
        /// 审核单据
        /// </summary>
        /// <param name="ABillParams">单据参数</param>
        /// <returns>返回值</returns>
        [NeedSyncProxy]
        [WebMethod]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (var helper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam aBillProcessParam = new TBillProcessParam();
                aBillProcessParam.FromHash(ABillParams);
                return BillProcessFunc.AuditingBill(helper, aBillProcessParam);
            }
        }

        /// <summary>
        /// 保存单据
        /// </summary>
        /// <param name="ABillParams">单据参数</param>
        /// <returns>返回值</returns>
        [NeedSyncProxy]
        [WebMethod]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (var helper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam aBillProcessParam = new TBillProcessParam();
                aBillProcessParam.FromHash(ABillParams);
                return BillProcessFunc.SaveBill(helper, aBillProcessParam);
            }
        }

        /// <summary>
        /// 校验单据数据
        /// </summary>
        /// <param name="ABillParams">单据参数</param>
        /// <returns>返回值</returns>
        [WebMethod]
        [NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (var helper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam aBillProcessParam = new TBillProcessParam();
                aBillProcessParam.FromHash(ABillParams);
                // Validation is delegated to BillCheckFunc.CheckBillWlhx, and its result hash is
                // returned as is.
                IHashObject retHash = BillCheckFunc.CheckBillWlhx(helper, aBillProcessParam);
                return retHash;
            }
        }
    }
}
