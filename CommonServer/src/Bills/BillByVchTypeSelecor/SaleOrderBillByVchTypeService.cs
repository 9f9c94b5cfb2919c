/*
 * Serves a bill picker for sales orders. Initialize puts two data sources into the page Context:
 * NdxData for the bill list and DetailData for the lines of the chosen bills. Each source works on
 * its own copy of the page parameters. Both sources branch on the vchtype parameter. For 151, data
 * comes from the order-bill procedure and BAKDLYORDER; for any other value, it comes from the
 * buy-bill procedure and DlyBuy. DetailData is marked DelayQuery and stays empty until a
 * vchcodelist is supplied. CheckViewCost tells the client whether cost may be shown for a voucher
 * type.
 */
using System;
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using Galbenia.Web;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 销售订单
    /// </summary>
    public class SaleOrderBillByVchTypeService : BaseBillSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Both constructors clone the hash, so the keys DoQuery writes (BTypeId, Custom1,
            // Custom2, cmode) never reach PageParams or the other source.
            Context["NdxData"] = new SaleOrderBillNdxDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
            Context["DetailData"] = new SaleOrderBillDetailDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckViewCost(int vchtype)
        {
            // The voucher type is first mapped to a function number, because the cost-view
            // permission check is keyed on that number.
            int functionNo = GlobalStaticParams.GetBillFunctionNo(vchtype);
            return CommonFunc.CheckViewCost(functionNo);
        }
    }

    [Serializable]
    public class SaleOrderBillNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public SaleOrderBillNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            // The clone is needed because DoQuery overwrites keys in queryParams on every query.
            this.queryParams = (HashObject)queryParams.Clone();
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // A missing vchtype reads as 0, which takes the buy-bill branch.
            int v_vchType = queryParams.GetValue<int>("vchtype", 0);

            if (v_vchType == 151)
            {
                // BTypeId is copied from CTypeId and Custom1 is fixed at "0". Custom2 depends on
                // the MRP-Analysed system value: "1" gives "11", and any other value gives "10".
                queryParams["BTypeId"] = queryParams.GetValue<string>("CTypeId", "");
                queryParams["Custom1"] = "0";
                if (CommonFunc.GetSysValue("MRP-Analysed") == "1")
                    queryParams["Custom2"] = "11";
                else
                    queryParams["Custom2"] = "10";

                return BillProcFactory.P_JXC_GetOrderBillList(queryParams);
            }
            else
            {
                // For other voucher types, BTypeId is copied from STypeId instead and cmode is set
                // to "0" before the buy-bill list procedure runs.
                queryParams["BTypeId"] = queryParams.GetValue<string>("STypeId", "");
                queryParams["cmode"] = "0";

                return BillProcFactory.P_Jxc_GetBuyBillList(queryParams);
            }
        }
    }

    [Serializable]
    [DelayQuery]
    public class SaleOrderBillDetailDataSource : XWDbPagerDataSource<HashObject>
    {
        public SaleOrderBillDetailDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = (HashObject)queryParams.Clone();
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // A null, empty or "0" list means no bill is selected yet, so an empty table is
            // returned without querying the database.
            string vchcodelist = queryParams.GetValue<string>("vchcodelist");
            if (string.IsNullOrEmpty(vchcodelist) || vchcodelist == "0")
                return new DataTable();

            // The list is rebuilt from only those comma-separated tokens that parse as long
            // integers, because the result is spliced straight into the SQL text. For example, "
            // 12, x,34" becomes "12,34". If no token survives, the empty table below is returned.
            vchcodelist = string.Join(",", vchcodelist.Split(',')
                .Select(s => { long code; return long.TryParse(s.Trim(), out code) ? code.ToString() : null; })
                .Where(s => s != null)
                .ToArray());
            if (vchcodelist.Length == 0)
                return new DataTable();

            int vchType = queryParams.GetValue<int>("vchtype", 0);
            string sql = "";
            string status = queryParams.GetValue<string>("status", "");
            // For 151, quantities are read as absolute values: QTY is |Qty|, QTY1 is |ToQty| and
            // QTY2 is their difference. Only lines not yet fully taken (|ToQty| < |Qty|) are kept.
            // For example, Qty -10 with ToQty -4 gives QTY 10, QTY1 4 and QTY2 6.
            if (vchType == 151)
            {
                // When MRP-Analysed is "1", the query also drops lines whose DlyOrder and VchType
                // already appear in T_SC_MRP_Detail1.
                if (CommonFunc.GetSysValue("MRP-Analysed") == "1")
                {
                    sql = string.Format(
                                @"SELECT O.VCHCODE as VCHCODE, O.PTYPEID,ABS(O.QTY) AS QTY, ABS(O.TOQTY) AS QTY1,
                                            ABS(O.QTY) - ABS(O.TOQTY) AS QTY2, 
                                            NDX.NUMBER AS NUMBER, O.VCHTYPE, O.DLYORDER as DLYORDER, O.COMMENT, P.USERCODE, P.FULLNAME
                                        FROM BAKDLYORDER O 
                                            LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID 
                                            LEFT JOIN DLYNDXORDER NDX ON O.VCHCODE = NDX.VCHCODE
                                        WHERE O.VCHCODE in ({0}) AND
                                            ABS(o.ToQty) < ABS(o.Qty) AND
                                            NOT EXISTS (select 'Y' from T_SC_MRP_Detail1 d1 where d1.DlyOrder = O.DlyOrder and d1.VchType = O.VchType)
                                        ORDER BY VCHCODE, DLYORDER", vchcodelist);
                }
                else
                    sql = string.Format(
                                    @"SELECT O.VCHCODE as VCHCODE, O.PTYPEID,ABS(O.QTY) AS QTY, ABS(O.TOQTY) AS QTY1,
                                               ABS(O.QTY) - ABS(O.TOQTY) AS QTY2,
                                               NDX.NUMBER AS NUMBER, O.VCHTYPE, O.DLYORDER as DLYORDER, O.COMMENT, P.USERCODE, P.FULLNAME 
                                          FROM BAKDLYORDER O 
                                          LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID 
                                          LEFT JOIN DLYNDXORDER NDX ON O.VCHCODE = NDX.VCHCODE
                                         WHERE O.VCHCODE in ({0}) AND
                                               ABS(o.ToQty) < ABS(o.Qty)
                                         ORDER BY VCHCODE, DLYORDER",
                                   vchcodelist);
            }
            else
            {
                // Other voucher types read signed QTY from DlyBuy, together with DiscountTotal and
                // Tax_Total. A line is kept only if its ToQty is zero and its DlyOrder is not in
                // GatheringDlyJH under a bill of vchtype 34 with Draft 2.
                sql = string.Format(
                      @"SELECT O.VCHCODE as VCHCODE, O.PTYPEID, O.QTY AS QTY, 
                                          O.DiscountTotal, O.Tax_Total, 
                                          NDX.NUMBER AS NUMBER, O.VCHTYPE, O.DLYORDER as DLYORDER, O.COMMENT, P.USERCODE, P.FULLNAME 
                                          FROM DlyBuy O 
                                          LEFT JOIN PTYPE P ON O.PTYPEID = P.TYPEID 
                                          LEFT JOIN DLYNDX NDX ON O.VCHCODE = NDX.VCHCODE
                                         WHERE O.VCHCODE in ({0}) AND 
                                               ABS(o.ToQty) = 0  AND 
                                               O.DlyOrder not in
                                                (Select dlyorder From GatheringDlyJH Where VchCode in (Select VchCode From DlyNdx Where VchType = 34 and Draft = 2))
                                         ORDER BY VCHCODE, DLYORDER",
                      vchcodelist);
            }

            // Every branch orders by VCHCODE and then DLYORDER, so the lines of one bill come back
            // together.
            return dbHelper.ExecuteSQL(sql);
        }
    }
}
