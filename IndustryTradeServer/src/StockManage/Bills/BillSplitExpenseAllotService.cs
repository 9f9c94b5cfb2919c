/*
 * Loads and views split expense-allocation bills on top of BillParentService. LoadBillData takes
 * the base bill data and, for an opened bill, puts the expense rows (usedtype = 1) into details
 * and the allocation balance rows from P_Bill_GetSplitExpenseAllotBalance into details2.
 * LoadPrevNextBillDetail replaces PrevBill with the source bills linked through SplitGatheringDly.
 * The LoadProduceCheckAcceptVchType web method lists DlyOther rows for the given voucher and row
 * ids, with ToIdList turning the comma-separated ids into integer-only lists for the IN clauses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Carpa;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using CommonServer.Bills;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace IndustryTradeServer.StockManage.Bills {
    /// <summary>
    /// 拆分费用分摊单
    /// </summary>
    public class BillSplitExpenseAllotService : BillParentService {

        public override void Initialize() {
            base.Initialize();
        }

        #region 父类重载
        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams) {
            RetBillData retBillData = base.LoadBillData(dbHelper, FBillLoadParams);
            // Both detail sets are filled only when openBill is true; otherwise the base result is
            // returned unchanged.
            if (retBillData.openBill) {
                //费用数据放在主表
                retBillData.details = retBillData.listData.Select("usedtype = 1");
                //如果是明细加载，则返回费用分摊明细数据
                retBillData.details2 = GetBalanceData(dbHelper, FBillLoadParams.VchCode);
            }
            return retBillData;
        }
        #endregion

        private DataRow[] GetBalanceData(DbHelper dbHelper, int vchcode) {
            // The parameter is added before the procedure call so the call carries it, and
            // Select("1 = 1") returns every row of the result as a DataRow array.
            dbHelper.AddParameter("@VchCode", vchcode);
            DataTable dtResult = dbHelper.ExecuteProcedure("P_Bill_GetSplitExpenseAllotBalance");
            return dtResult.Select("1 = 1");
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill) {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            // This runs after the base method and overwrites any PrevBill it set with the source
            // bills whose SplitGatheringDly rows point at this bill. The GROUP BY yields one row
            // per bill even when several rows link to it, and BillType is a constant 0.
            string sql = @"Select Vchcode, Vchtype, Number, 0 as BillType From DlyNdx
                           Where exists(Select 1 From SplitGatheringDly Where SourceVchcode = DlyNdx.Vchcode and GatheringVchcode = @Vchcode)
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";
            dbHelper.AddParameter("@Vchcode", vchcode);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(sql);

        }

        /// <summary>
        /// 获取产品检测通知单对应出货单调用的相关单据类型单据详细信息
        /// </summary>
        /// <param name="vchcodeList"></param>
        /// <param name="dlyorderList"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable LoadProduceCheckAcceptVchType(string vchcodeList, string dlyorderList) {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {

            // Only rows with a zero ToQty are returned, ordered by voucher and row number. The
            // cost-mode code is turned into its Chinese name, and codes not listed give an empty
            // string.
            string strSqlSelect = @"SELECT O.VCHCODE as SourceVchCode, O.PTYPEID, O.QTY, 
                                    O.DiscountTotal, O.Tax_Total as totalstuff, 
                                    NDX.NUMBER AS number, NDX.DATE AS DATE, O.VCHTYPE as SourceVchType, 
                                    O.DLYORDER as SourceDlyOrder, O.COMMENT, 
                                    Ndx.BTypeId, B.USERCODE AS BUserCode, B.FullName as BFullName, 
                                    p.fullname AS pfullname, p.usercode AS pusercode, p.[name] AS pname, p.namepy AS pnamepy,p.unit1,p.standard,P.Type,p.area AS parea,
                                    p.safedaycount AS psafedaycount,p.comment AS pcomment,p.barcode,P.Unit2, P.Unit3, dbo.fn_ClsZero(P.UnitRate1) AS UnitRate1, 
                                    dbo.fn_ClsZero(P.UnitRate2) AS UnitRate2, P.UnitFz,p.unitother AS punitother,
                                    p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8,IsNull(br.FullName, '') as pbrandtypename,
                                    case p.CostMode WHEN 0 THEN '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode
                               FROM DlyOther O 
                               LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID
                               Left Join BrandType br On p.BrandTypeId = br.TypeId
                               LEFT JOIN DLYNDX NDX ON O.VCHCODE = NDX.VCHCODE
                               LEFT JOIN BTYPE B ON NDX.BTYPEID = B.TYPEID
                                    WHERE O.VCHCODE in ({0}) AND
                                    o.DlyOrder in ({1}) and
                                    ABS(o.ToQty) = 0 
                               ORDER BY O.VchCode, RowNo";

            return dbHelper.ExecuteSQL(string.Format(strSqlSelect, ToIdList(vchcodeList), ToIdList(dlyorderList)));

            }
        }

        /// <summary>
        /// 将逗号分隔的编号列表转换为只含整数的列表
        /// </summary>
        private static string ToIdList(string list) {
            List<string> ids = new List<string>();
            if (!string.IsNullOrEmpty(list)) {
                // Each token is trimmed of spaces and single quotes and kept only if it parses as
                // a long. Example: "12, '34',abc" gives "12,34". If nothing parses, the result is
                // NULL, so IN (NULL) matches no rows.
                foreach (string item in list.Split(',')) {
                    long id;
                    if (long.TryParse(item.Trim().Trim('\''), out id))
                        ids.Add(id.ToString());
                }
            }
            return ids.Count > 0 ? string.Join(",", ids.ToArray()) : "NULL";
        }

    }
}
