/*
 * Exposes the load, delete, audit, save and check web methods for expense write-off bills. Each
 * call copies the incoming hash into a parameter object, works on its own disposed DbHelper, and
 * delegates to BillProcessFunc or BillCheckFunc. LoadBillData splits the loaded rows into two
 * detail arrays by usedtype. When the bill points to a source bill of type 144, it also queries
 * that source bill's total and how much of it remains unbalanced, and returns that as the footer
 * rows.
 */
using System.Data;


using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillsManage.CAManage
{
    /// <summary>
    /// BillExpenseWipeOutManageService
    /// 费用冲抵单据管理服务
    /// </summary>
    public class BillExpenseWipeOutManageService : BillManageService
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
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams param = new TBillLoadParams();
                param.FromHash(loadParams);
                RetBillData result = BillProcessFunc.LoadBillData(dbHelper, param);
                // When openBill is false, none of the detail arrays are filled.
                if (result.openBill)
                {
                    result.details = result.listData.Select("usedtype = 1");
                    // The usedtype 2 rows go to details2 rather than to the footer, because the
                    // footer is kept for the source-bill rows below.
                    result.details2 = result.listData.Select("usedtype = 2");

                    // Rows[0] needs the index table to hold a row. A null or missing source field
                    // becomes whatever AppUtils.ToInt32 returns for it.
                    int sourceVchType = AppUtils.ToInt32(result.ndxData.Rows[0]["sourcevchtype"]);
                    int sourceVchCode = AppUtils.ToInt32(result.ndxData.Rows[0]["sourcevchcode"]);

                    // The footer is only queried when the source code is positive and the type is
                    // 144. In every other case detailsfoot is left unset.
                    if (sourceVchCode > 0 && sourceVchType == 144)
                    {
                        // BalanceTotal is the source bill's UsedType 1 total minus the summed
                        // UsedType 1 and 2 totals of all Draft 2 bills that name it as their
                        // source, and the bill being loaded counts once it is Draft 2. For
                        // example, a source of 1000 with 300 already written off gives 700. With
                        // no such bills, IsNull turns the sum into 0 and the result is 1000.
                        string sql = @"Select n.*, IsNull(d.Total, 0) as SourceTotal, IsNull(d.AtypeId, '') as AtypeId, IsNull(sd.Total, 0) as BalancedTotal,
                               IsNull(d.Total, 0) - IsNull(sd.Total, 0) as BalanceTotal
                               From DlyNdx n Left Join DlyA d On n.VchCode = d.VchCode
                               Left Join
                               (Select nn.SourceVchType, nn.SourceVchCode, Sum(da.Total) as Total
                               From DlyNdx nn Left Join DlyA da On nn.Vchcode = da.VchCode
                               Where da.UsedType in (1, 2) and nn.Draft = 2
                               Group By nn.SourceVchType, nn.SourceVchCode) sd
                               On n.VchCode = sd.SourceVchCode and n.VchType = sd.SourceVchType
                               Where n.VchCode = @VchCode
                               and n.VchType = @VchType
                               and d.UsedType = 1";
                        // Both values are bound as parameters on the same helper, ahead of
                        // ExecuteSQL.
                        dbHelper.AddParameter("@VchCode", sourceVchCode);
                        dbHelper.AddParameter("@VchType", sourceVchType);

                        DataTable dtSource = dbHelper.ExecuteSQL(sql);

                        // The filter "1 = 1" selects every row, which turns the table into the
                        // DataRow array that detailsfoot holds.
                        result.detailsfoot = dtSource.Select("1 = 1");
                    }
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
        [NeedSyncProxy]
        [WebMethod]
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
                // Validation uses CheckBillExpenseWipeOut rather than the checks used for other
                // bill types.
                return BillCheckFunc.CheckBillExpenseWipeOut(dbHelper, param);
            }
        }
    }
}
