/*
 * Edits the receivable/payable write-off bill. Initialize lists the write-off types from HXVchType
 * for the page. LoadBillData extends the base load: for an opened bill it fetches outstanding
 * balances through P_Bill_GetWlhxBalance according to the bill's canceltype, and it adds the
 * current receivable/payable of both business units. LoadPrevNextBillDetail overwrites the
 * previous and next bill lists with bills linked through ARSettles and APSettles. The web methods
 * LoadBtypeData and LoadBtype2Data turn client parameters into TBillBalanceParams and share
 * LoadBtypeBalance.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Bills;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.CAManage.Bills
{
    /// <summary>
    /// 往来核销单据编辑类
    /// </summary>
    public class BillWlhxService : BillParentService
    {
        /// <summary>
        /// 取得业务类型
        /// </summary>
        public override void Initialize()
        {
            //直接调用父类的Initialize，以防对父类的方法加入Aop后，子类单据无法实现功能
            base.Initialize();

            // The page receives a table whose columns are aliased value and text, with one row per
            // HXVchType row.
            Context["hxtype"] = GetRoleType();
        }

        private DataTable GetRoleType()
        {
            using (DbHelper dbhelper = AppUtils.CreateDBHelper())
            {
                string sql = "select type as value, fullname as text from HXVchType";
                return dbhelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// 装载单据数据
        /// </summary>
        /// <param name="dbHelper">数据库助手</param>
        /// <param name="FBillLoadParams">单据装载参数</param>
        /// <returns>装载单据数据结果</returns>
        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            // The base load runs first. The balance queries below run only when it reports
            // openBill as true, and each query can turn openBill to false.
            RetBillData retBillData = base.LoadBillData(dbHelper, FBillLoadParams);

            if (retBillData.openBill)
            {
                // The canceltype of the first header row chooses the balance query. When openBill
                // is true, the header table must hold at least one row.
                int cancelType = AppUtils.ToInt32(retBillData.ndxData.Rows[0]["canceltype"]);
                // For wlXwhx, two balance sets are loaded: wlYfhx rows go into details and
                // wlYsYfHx rows into details2. The bill opens only if both sets are non-empty; for
                // example, 3 rows in details and 0 in details2 leave openBill false.
                if (cancelType == (int)EWLHXType.wlXwhx)
                {
                    dbHelper.AddParameter("@VchCode", FBillLoadParams.VchCode);
                    dbHelper.AddParameter("@SettleType", (int)EWLHXType.wlYfhx);
                    dbHelper.AddParameter("@ArSettleType", FBillLoadParams.ArSettleType);
                    dbHelper.AddParameter("@ApSettleType", FBillLoadParams.ApSettleType);
                    dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                    // The business unit, product and date filters are passed as empty strings.
                    // Only VchCode, the settle types and the operator come from the load.
                    dbHelper.AddParameter("@BtypeId", "");
                    dbHelper.AddParameter("@PtypeId", "");
                    dbHelper.AddParameter("@BeginDate", "");
                    dbHelper.AddParameter("@EndDate", "");
                    // DataTable.Select with the always-true filter "1 = 1" returns every row of
                    // the result as a DataRow array.
                    retBillData.details = dbHelper.ExecuteProcedure("P_Bill_GetWlhxBalance").Select("1 = 1");
                    // openBill stays true only if the base load opened the bill and at least one
                    // balance row came back.
                    retBillData.openBill = retBillData.openBill && (retBillData.details.Length > 0);

                    dbHelper.AddParameter("@VchCode", FBillLoadParams.VchCode);
                    dbHelper.AddParameter("@SettleType", (int)EWLHXType.wlYsYfHx);
                    dbHelper.AddParameter("@ArSettleType", FBillLoadParams.ArSettleType);
                    dbHelper.AddParameter("@ApSettleType", FBillLoadParams.ApSettleType);
                    dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                    dbHelper.AddParameter("@BtypeId", "");
                    dbHelper.AddParameter("@PtypeId", "");
                    dbHelper.AddParameter("@BeginDate", "");
                    dbHelper.AddParameter("@EndDate", "");
                    retBillData.details2 = dbHelper.ExecuteProcedure("P_Bill_GetWlhxBalance").Select("1 = 1");
                    retBillData.openBill = retBillData.openBill && (retBillData.details2.Length > 0);
                }
                else
                {
                    dbHelper.AddParameter("@VchCode", FBillLoadParams.VchCode);
                    // Every other cancel type is passed through unchanged as @SettleType, and its
                    // single result goes to details.
                    dbHelper.AddParameter("@SettleType", cancelType);
                    dbHelper.AddParameter("@ArSettleType", FBillLoadParams.ArSettleType);
                    dbHelper.AddParameter("@ApSettleType", FBillLoadParams.ApSettleType);
                    dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                    dbHelper.AddParameter("@BtypeId", "");
                    dbHelper.AddParameter("@PtypeId", "");
                    dbHelper.AddParameter("@BeginDate", "");
                    dbHelper.AddParameter("@EndDate", "");
                    retBillData.details = dbHelper.ExecuteProcedure("P_Bill_GetWlhxBalance").Select("1 = 1");
                    retBillData.openBill = retBillData.openBill && (retBillData.details.Length > 0);
                }

                // Runs whenever the base load opened the bill, even if the balance checks above
                // set openBill to false. The current receivable/payable of the header's btypeid
                // and btypeid2 is stored under btypearap and btypearap2.
                retBillData.retHash["btypearap"] = BillFunc.GetBtypeCurrentARAP(dbHelper, retBillData.ndxData.Rows[0]["btypeid"].ToString(), "");
                retBillData.retHash["btypearap2"] = BillFunc.GetBtypeCurrentARAP(dbHelper, retBillData.ndxData.Rows[0]["btypeid2"].ToString(), "");
            }

            return retBillData;
        }

        /// <summary>
        /// 装载上下张单据及明细数据
        /// </summary>
        /// <param name="dbHelper">数据库帮助类</param>
        /// <param name="vchcode">当前单据Vchcode</param>
        /// <param name="vchtype">当前单据Vchtype</param>
        /// <param name="retViewBill">浏览单据结果</param>
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            // The PrevBill and NextBill values set by the base call are overwritten by the two
            // queries below.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);

            // PrevBill lists bills in DlyNdx or DlyNdxArApIni that have an APSettles or ARSettles
            // row naming this bill as SettleVchcode/SettleVchtype. Group By collapses a bill found
            // by more than one branch, BillType is fixed at 0, and rows are ordered by Vchtype and
            // then Number.
            string sql = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                             Select Vchcode, Vchtype, Number From DlyNdx
                             Where exists(Select 1 From APSettles Where Vchcode = DlyNdx.Vchcode and Vchtype = DlyNdx.Vchtype and SettleVchcode = @Vchcode and SettleVchtype = @Vchtype)
                             Union All 
                             Select Vchcode, Vchtype, Number From DlyNdxArApIni
                             Where exists(Select 1 From APSettles Where Vchcode = DlyNdxArApIni.Vchcode and Vchtype = DlyNdxArApIni.Vchtype and SettleVchcode = @Vchcode and SettleVchtype = @Vchtype)
                             Union All 
                             Select Vchcode, Vchtype, Number From DlyNdx
                             Where exists(Select 1 From ARSettles Where Vchcode = DlyNdx.Vchcode and Vchtype = DlyNdx.Vchtype and SettleVchcode = @Vchcode and SettleVchtype = @Vchtype)
                             Union All 
                             Select Vchcode, Vchtype, Number From DlyNdxArApIni
                             Where exists(Select 1 From ARSettles Where Vchcode = DlyNdxArApIni.Vchcode and Vchtype = DlyNdxArApIni.Vchtype and SettleVchcode = @Vchcode and SettleVchtype = @Vchtype)
                           ) as a
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(sql);

            // NextBill follows the link the other way. It lists DlyNdx bills whose Vchcode/Vchtype
            // appear as SettleVchcode/SettleVchtype on this bill's own ARSettles or APSettles
            // rows, excludes bills of this bill's vchtype, and carries their CancelType as
            // BillType.
            sql = @"Select Vchcode, Vchtype, Number, BillType From (
                        Select n.Vchcode, n.Vchtype, n.Number, n.CancelType as BillType
                        From DlyNdx n Inner Join ARSettles ar On n.Vchcode = ar.SettleVchcode and n.Vchtype = ar.SettleVchtype
                        Where ar.Vchcode = @Vchcode and ar.Vchtype = @Vchtype and n.Vchtype <> @Vchtype
                        Union All
                        Select n.Vchcode, n.Vchtype, n.Number, n.CancelType as BillType
                        From DlyNdx n Inner Join APSettles ap On n.Vchcode = ap.SettleVchcode and n.Vchtype = ap.SettleVchtype
                        Where ap.Vchcode = @Vchcode and ap.Vchtype = @Vchtype and n.Vchtype <> @Vchtype
                    ) as a
                    Group By Vchcode, Vchtype, Number, BillType
                    Order By Vchtype, Number";
            // Empties the command's parameter list before the same two names are added again for
            // the second statement.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(sql);
        }

        /// <summary>
        /// 装载欠款单据数据
        /// </summary>
        /// <param name="bananceParams">装载往来欠款单据参数</param>
        /// <returns>返回DataTable</returns>
        [WebMethod]
        public DataTable LoadBtypeData(IHashObject bananceParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillBalanceParams FBillBalanceParams = new TBillBalanceParams();
                FBillBalanceParams.FromHash(bananceParams);

                // A wlXwhx request is mapped to wlYfhx, so this grid receives the same settle type
                // that LoadBillData loads into details.
                FBillBalanceParams.CancelType = (FBillBalanceParams.CancelType == (int)EWLHXType.wlXwhx) ? (int)EWLHXType.wlYfhx : FBillBalanceParams.CancelType;

                return LoadBtypeBalance(FBillBalanceParams);
            }
        }
        /// <summary>
        /// 装载欠款单据数据
        /// </summary>
        /// <param name="bananceParams">装载返利单据参数</param>
        /// <returns>返回DataTable</returns>
        [WebMethod]
        public DataTable LoadBtype2Data(IHashObject bananceParams)
        {
            TBillBalanceParams FBillBalanceParams = new TBillBalanceParams();
            FBillBalanceParams.FromHash(bananceParams);
            // Any cancel type sent by the client is replaced by wlYsYfHx, matching the set that
            // LoadBillData loads into details2.
            FBillBalanceParams.CancelType = (int)EWLHXType.wlYsYfHx;
            return LoadBtypeBalance(FBillBalanceParams);
        }

        private DataTable LoadBtypeBalance(TBillBalanceParams FBillBalanceParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // VchCode is fixed at 0 here. Unlike the loads in LoadBillData, the filters come
                // from the client parameters, and an extra @MtypeId is passed.
                dbHelper.AddParameter("@VchCode", 0);
                dbHelper.AddParameter("@SettleType", (FBillBalanceParams.CancelType == (int)EWLHXType.wlXwhx) ? (int)EWLHXType.wlYfhx : FBillBalanceParams.CancelType);
                dbHelper.AddParameter("@ArSettleType", FBillBalanceParams.ArSettleType);
                dbHelper.AddParameter("@ApSettleType", FBillBalanceParams.ApSettleType);
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@BtypeId", FBillBalanceParams.BtypeId);
                dbHelper.AddParameter("@PtypeId", FBillBalanceParams.PtypeId);
                dbHelper.AddParameter("@BeginDate", FBillBalanceParams.BeginDate);
                dbHelper.AddParameter("@EndDate", FBillBalanceParams.EndDate);
                dbHelper.AddParameter("@MtypeId", FBillBalanceParams.MtypeId);
                // The procedure's table is returned as is. No row check is made, so an empty
                // result reaches the client unchanged.
                return dbHelper.ExecuteProcedure("P_Bill_GetWlhxBalance");
            }
        }
    }
}
