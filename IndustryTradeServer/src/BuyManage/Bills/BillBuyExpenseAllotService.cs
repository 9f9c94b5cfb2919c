/*
 * Serves the purchase expense allocation bill. Loading a bill adds its usedtype 1 rows and an
 * allocation balance from a stored procedure, and navigation adds a query for the bills it draws
 * from. The reference loaders receive comma-separated id lists from the client. ToIntList reduces
 * each list to integer items before it is placed inside an SQL IN clause, and an empty result
 * becomes "0".
 */
namespace IndustryTradeServer.BuyManage.Bills
{
    using CommonServer.Bills;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using ServerCommonLibrary.Bills;
    using ServerCommonLibrary.Common;
    using System;
    using System.Data;
    using System.Linq;
    using System.Web;

    /// <summary>
    /// 采购费用分摊单后台服务
    /// </summary>
    public class BillBuyExpenseAllotService : BillParentService
    {
        #region override function
        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// 获取单据数据
        /// </summary>
        /// <param name="dbHelper">DbHelper对象</param>
        /// <param name="FBillLoadParams">TBillLoadParams</param>
        /// <returns>RetBillData</returns>
        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData retData = base.LoadBillData(dbHelper, FBillLoadParams);
            // Extra detail sets are only attached when the base load marked the bill as opened.
            if (retData.openBill)
            {
                //保存区表
                retData.details = retData.listData.Select("usedtype = 1");
                //已分摊金额数据
                retData.details2 = LoadJieSuanData(dbHelper, FBillLoadParams.VchCode);
            }
            return retData;
        }
        /// <summary>
        /// 获取前后单据
        /// </summary>
        /// <param name="dbHelper">DbHelper对象</param>
        /// <param name="vchcode">单据内码</param>
        /// <param name="vchtype">单据类型</param>
        /// <param name="retViewBill">RetViewBill</param>
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            // The PrevBill assigned below replaces any value the base call put there.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            //上张单据
            string preSql = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                                Select Vchcode, Vchtype, Number From DlyNdx
                                Where exists(Select 1 From GatheringDlyJh Where Vchcode = DlyNdx.Vchcode and GatheringVchcode = @Vchcode)
                                Union All
                                Select n.Vchcode, n.Vchtype, n.Number 
                                From DlyNdx n Inner Join DlyA d On n.Vchcode = d.Vchcode
                                Where exists(Select 1 From DlyA Where SourceDlyOrder = d.DlyOrder and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           ) as a
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);

            retViewBill.PrevBill = dbHelper.ExecuteSQL(preSql);
        }
        #endregion

        /// <summary>
        /// 加载分摊金额数据
        /// </summary>
        /// <param name="dbHelper">DbHelper对象</param>
        /// <param name="vchcode">单据内码</param>
        private DataRow[] LoadJieSuanData(DbHelper dbHelper, int vchcode)
        {
            // The factory is built on the same dbHelper, so the @Vchcode added next is on that
            // helper's command when the procedure runs.
            BillProcFactory billProcFactory = new BillProcFactory(dbHelper);
            dbHelper.AddParameter("@Vchcode", vchcode);
            // Select("1 = 1") returns every row of the procedure result as a DataRow array.
            return billProcFactory.P_Jxc_GetBuyFeeAllotBalance().Select("1 = 1");
        }

        /// <summary>
        /// 只保留逗号分隔列表中的整数项
        /// </summary>
        /// <param name="ids">逗号分隔的内码</param>
        private static string ToIntList(string ids)
        {
            // Null and empty input come back unchanged. Callers treat both as empty and substitute
            // "0".
            if (string.IsNullOrEmpty(ids))
                return ids;
            // Each item is trimmed and kept only if long.TryParse accepts it, so signs are
            // allowed. For example, " 12, x,-3, ,7" becomes "12,-3,7". If no item parses, the
            // result is an empty string.
            return string.Join(",", ids.Split(',').Select(s => s.Trim()).Where(s => { long value; return long.TryParse(s, out value); }));
        }

        #region 引用数据加载

        /// <summary>
        /// 加载采购费用单列表数据
        /// </summary>
        /// <param name="vchcodes">明细行号</param>
        [WebMethod]
        public DataTable LoadBuyFeeList(string vchcodes)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The values passed in are matched against a.Dlyorder. Only usedtype 1 rows of
                // bills with Draft 2, on fee types 00001 to 00004 with Difatype VchType '37', are
                // returned. toptotalcurrentallot is the remainder Total - ToTotal, clamped to 0
                // when it crosses the sign of Total. With Total 100 and ToTotal 30 it is 70. With
                // Total 100 and ToTotal 120 it is 0. With Total -50 and ToTotal -60, ToTotal -
                // Total is -10, so it is 0.
                string sqlFormat = @"SELECT n.VchType as SourceVchType, n.VchCode as SourceVchCode, n.Number, a.ATypeID, a.Comment, 
                                        a.DlyOrder as sourcedlyorder, d.Rec as oRec, d.Memo as oFullName, d.FeeTypeID,
                                       dbo.fn_CW_AtypePath(a.atypeID,'') as AFullName, c.UserCode as AUserCode, a.Total AS TopTotal,
                                       CASE WHEN a.Total>0 AND (a.Total-a.ToTotal)<0 OR a.Total<0 AND (a.ToTotal-a.Total)<0  THEN 0 ELSE (a.Total-a.ToTotal) END as toptotalcurrentallot,
                                       a.ToTotal as toptotaladdupallot,
                                       n.BTypeId, B.USERCODE AS BUserCode, B.FullName as BFullName,B2.USERCODE AS SettleUserCode, B2.FullName as SettleFullName
                                FROM DLYA a inner join Difatype d On a.Difatype = d.Rec
                                    , DlyNdx n
                                LEFT JOIN BTYPE B ON n.BTYPEID = B.TYPEID
                                LEFT JOIN BTYPE B2 ON n.SETTLEBTYPEID = B2.TYPEID,
                                AtypeCw c
                                WHERE a.UsedType = 1 And n.Draft = 2
                                      AND d.FeeTypeId in ('00001', '00002', '00003', '00004')
                                      AND a.VchCode = n.VchCode
                                      AND c.TypeID = d.AType
                                      AND d.VchType = '37'
                                      AND a.Dlyorder in ({0})";

                // An empty or all-invalid list becomes "0" so the IN clause stays valid and no
                // rows are returned.
                string dlyorders = ToIntList(vchcodes);
                return dbHelper.ExecuteSQL(string.Format(sqlFormat, string.IsNullOrEmpty(dlyorders) ? "0" : dlyorders));
            }
        }

        /// <summary>
        /// 加载入库、采购明细
        /// </summary>
        /// <param name="vchcodes">按单据类型的单据内码</param>
        /// <param name="dlyorders">按单据类型的明细行号</param>
        [WebMethod]
        public DataTable LoadBuyOrInLibDetail(HashObject vchcodes, HashObject dlyorders)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Both HashObjects are keyed by bill type as text: "34" selects DlyBuy rows and
                // "140" selects DlyOther rows. A missing key falls back to an empty string, which
                // later becomes "0".
                string buyvchcodes = ToIntList(vchcodes.GetValue<string>(34.ToString(), string.Empty));
                string buydlyorders = ToIntList(dlyorders.GetValue<string>(34.ToString(), string.Empty));
                string inlibvchcodes = ToIntList(vchcodes.GetValue<string>(140.ToString(), string.Empty));
                string inlibdlyorders = ToIntList(dlyorders.GetValue<string>(140.ToString(), string.Empty));

                // Within each branch a row must match both lists: its VCHCODE in one and its
                // DlyOrder in the other. Only rows whose ToQty is zero are returned. Both branches
                // produce the same columns, so UNION ALL can stack them. The result is ordered by
                // date, bill type, bill and row number.
                string sqlFormat = @"SELECT O.VCHCODE as SourceVchCode, O.RowNo, O.PTYPEID, O.QTY,
                                    O.DiscountTotal, O.Tax_Total,
                                    NDX.NUMBER AS number, NDX.DATE AS DATE, O.VCHTYPE as sourcevchtype,
                                    O.dlyorder as sourcedlyorder, O.COMMENT, 0 as dlyorder,
                                    Ndx.BTypeId, B.USERCODE AS BUserCode, B.FullName as BFullName,B2.USERCODE AS SettleUserCode, B2.FullName as SettleFullName,
                                    p.fullname AS pfullname, p.usercode AS pusercode, p.[name] AS pname, p.namepy AS pnamepy,p.unit1,p.standard,P.Type,p.area AS parea,
                                    p.safedaycount AS psafedaycount,p.comment AS pcomment,p.barcode,P.Unit2, P.Unit3, dbo.fn_ClsZero(P.UnitRate1) AS UnitRate1, 
                                    dbo.fn_ClsZero(P.UnitRate2) AS UnitRate2, P.UnitFz,p.unitother AS punitother,
                                    p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8,IsNull(br.FullName, '') as pbrandtypename,
                                    case p.CostMode WHEN 0 THEN '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode
                               FROM DlyBuy O
                               LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID
                               LEFT JOIN DLYNDX NDX ON O.VCHCODE = NDX.VCHCODE
                               LEFT JOIN BTYPE B ON NDX.BTYPEID = B.TYPEID
                               LEFT JOIN BTYPE B2 ON NDX.SETTLEBTYPEID = B2.TYPEID
                               Left Join BrandType br On p.BrandTypeId = br.TypeId
                              WHERE O.VchType = 34 AND O.VCHCODE in ({0}) AND
                                    O.DlyOrder in ({1}) AND ABS(o.ToQty) = 0
                              UNION ALL 
                              SELECT O.VCHCODE as SourceVchCode, O.RowNo, O.PTYPEID, O.QTY,
                                    O.DiscountTotal, O.Tax_Total,
                                    NDX.NUMBER AS number, NDX.DATE AS DATE, O.VCHTYPE as sourcevchtype,
                                    O.dlyorder as sourcedlyorder, O.COMMENT, 0 as dlyorder,
                                    Ndx.BTypeId, B.USERCODE AS BUserCode, B.FullName as BFullName,isnull(B2.USERCODE,'') AS SettleUserCode, isnull(B2.FullName,'') as SettleFullName,
                                    p.fullname AS pfullname, p.usercode AS pusercode, p.[name] AS pname, p.namepy AS pnamepy,p.unit1,p.standard,P.Type,p.area AS parea,
                                    p.safedaycount AS psafedaycount,p.comment AS pcomment,p.barcode,P.Unit2, P.Unit3, dbo.fn_ClsZero(P.UnitRate1) AS UnitRate1, 
                                    dbo.fn_ClsZero(P.UnitRate2) AS UnitRate2, P.UnitFz,p.unitother AS punitother,
                                    p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8,IsNull(br.FullName, '') as pbrandtypename,
                                    case p.CostMode WHEN 0 THEN '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode
                               FROM DlyOther O
                               LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID
                               LEFT JOIN DLYNDX NDX ON O.VCHCODE = NDX.VCHCODE
                               LEFT JOIN BTYPE B ON NDX.BTYPEID = B.TYPEID
                               LEFT JOIN BTYPE B2 ON NDX.SETTLEBTYPEID = B2.TYPEID
                               Left Join BrandType br On p.BrandTypeId = br.TypeId
                              WHERE O.VchType = 140 AND O.VCHCODE in ({2}) AND
                                    O.DlyOrder in ({3}) AND ABS(o.ToQty) = 0
                              ORDER BY ndx.Date, O.VchType, O.vchcode, O.RowNo";
                // Each empty list is replaced by "0" so every IN clause has an item. A type with
                // no ids then only matches vchcode or dlyorder 0.
                return dbHelper.ExecuteSQL(string.Format(sqlFormat,
                    string.IsNullOrEmpty(buyvchcodes) ? "0" : buyvchcodes,
                    string.IsNullOrEmpty(buydlyorders) ? "0" : buydlyorders,
                    string.IsNullOrEmpty(inlibvchcodes) ? "0" : inlibvchcodes,
                    string.IsNullOrEmpty(inlibdlyorders) ? "0" : inlibdlyorders));
            }
        }

        #endregion
    }
}
