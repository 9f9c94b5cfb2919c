/*
 * Serves the sales invoice bill by adding sales-specific steps to the base bill service. When a
 * bill is opened, its details are narrowed to usedtype 1 rows. Its previous-bill list is built
 * from the sales bills named as sources in T_Jxc_InvoiceDly. LoadOtherBill fetches candidate sales
 * bills with their invoiced and uninvoiced amounts, either as one summary row per bill or as one
 * row per sale line. Caller-supplied code lists are reduced to plain integers by ToIntList before
 * they are placed in the SQL text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Bills;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SaleManage.Bills
{
    /// <summary>
    /// 收票单（销售）
    /// </summary>
    [Description("收票单（销售）"), AjaxNamespace("BillSaleInvoiceService")]
    public class BillSaleInvoiceService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Relies on the base loader for all bill data and only narrows details when openBill is
        /// set; a closed bill keeps whatever details the base call produced.
        /// </summary>
        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData ret = base.LoadBillData(dbHelper, FBillLoadParams);
            
            // Only detail rows with usedtype 1 are shown on an open bill; these are the sales
            // lines this bill works on.
            if (ret.openBill) 
                ret.details = ret.listData.Select("usedtype = 1");

            return ret;
        }

        /// <summary>
        /// The base call runs first, and PrevBill is then replaced by this query's result, so any
        /// previous-bill list the base produced is overwritten.
        /// </summary>
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);

            // The sales bills this invoice bill drew from, listed once each as previous bills.
            String sql = @"Select Vchcode, Vchtype, Number, 0 as BillType From DlyNdx
                           Where exists(Select 1 From T_Jxc_InvoiceDly Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";

            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);

            // BillType is a constant 0 on every row, and the Group By collapses repeats, so three
            // invoice lines drawn from sales bill 501 yield a single 501 entry.
            retViewBill.PrevBill = dbHelper.ExecuteSQL(sql);
        }

        #region 获取其他单据

        /// <summary>
        /// Returns sales bills to pick into an invoice bill: invoicemode 0 gives one summary row
        /// per bill, and any other value gives one row per sale line. Amounts and quantities are
        /// negated from the stored sale values, so a line stored with tax_total -1000 appears as
        /// 1000.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public RetBillData LoadOtherBill(String vchcodelist, String dlyorders, Int32 invoicemode, Int32 sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData ret = new RetBillData();

                // For each bill, BillTotal sums the negated line totals and InvoiceTotal is
                // everything already invoiced against that bill code, and UnInvoiceTotal is their
                // difference. Lines of 600 and 400 with 250 invoiced give 1000, 250 and 750.
                if (invoicemode == 0)
                {
                    // {0} is filled with the cleaned code list from ToIntList, and Select("1 = 1")
                    // then returns every row of the result as an array.
                    String sql = @"SELECT n.Vchcode, n.Vchtype, n.SettleBtypeId as BtypeId, n.Number, n.[DATE], n.Summary, n.MtypeId, 
                                        IsNull(b.FullName, '') as bFullName,
                                        IsNull(m.FullName, '') as mFullName,
                                        IsNull(d.FullName, '') as dFullName,
                                        IsNull(e.FullName, '') as eFullName,
                                        b1.UserCode as ReceiveBUserCode, b1.FullName as ReceiveBFullName,
                                        CAST(n.pubufts AS INT) AS SourceTimeStamp,
		 	                            SUM(-1 * s.tax_total) AS BillTotal,
		 	                            ISNULL(vi.InvoiceTotal, 0) AS InvoiceTotal,  
		 	                            SUM(-1 * s.tax_total) - ISNULL(vi.InvoiceTotal, 0) AS UnInvoiceTotal,
                                        n.UserDefined01,n.UserDefined02,n.UserDefined03,n.UserDefined04,n.UserDefined05,n.UserDefined06,
                                        n.UserDefined07,n.UserDefined08,n.UserDefined09,n.UserDefined10,n.UserDefined11,n.UserDefined12, 
                                        n.UserDefined13,n.UserDefined14,n.UserDefined15,n.UserDefined16,n.ProjectId,n.EtypeId
		                             FROM dlyndx n
                                        Left Join Btype b On n.SettleBtypeId = b.TypeId
                                        Left Join Btype b1 On n.BtypeId = b1.TypeId
                                        Left Join Mtype m On n.MtypeId = m.TypeId
                                        Left Join Department d On n.ProjectId = d.TypeId
                                        Left Join Employee e On n.EtypeId = e.TypeId
		 	                            INNER JOIN Dlysale s ON n.Vchcode = s.Vchcode 
		 	                            LEFT JOIN (SELECT SourceVchcode, SUM(InvoiceTotal) InvoiceTotal 
		 		                            FROM T_jxc_InvoiceDly
		 		                            GROUP BY SourceVchcode) vi ON n.Vchcode = vi.SourceVchcode
                                     Where n.VchCode in ({0})
		                             GROUP BY n.VchCode, n.VchType, n.SettleBtypeId, n.Number, n.[Date], n.Summary, b.FullName, n.pubufts, vi.InvoiceTotal, b1.UserCode, b1.FullName, n.MtypeId, m.FullName,
                                        n.UserDefined01,n.UserDefined02,n.UserDefined03,n.UserDefined04,n.UserDefined05,n.UserDefined06,
                                        n.UserDefined07,n.UserDefined08,n.UserDefined09,n.UserDefined10,n.UserDefined11,n.UserDefined12, 
                                        n.UserDefined13,n.UserDefined14,n.UserDefined15,n.UserDefined16,n.ProjectId,n.EtypeId,d.FullName,e.FullName
                                     Order By n.Date, n.VchCode";

                    // In this mode an empty or fully invalid list reaches the query as an empty IN
                    // clause.
                    ret.details = dbHelper.ExecuteSQL(String.Format(sql, ToIntList(vchcodelist))).Select("1 = 1");
                }
                else
                {
                    // Each row is one sale line with UsedType 1, and its InvoiceTotal and
                    // InvoiceQty are summed over invoice rows matching its bill type, bill code
                    // and line order. UnInvoiceQty follows the same rule as the totals, so a line
                    // of 10 with 4 invoiced leaves 6. The dlyorder list filters lines across all
                    // bills in the code list; it is not paired with any one bill.
                    String sql = @"SELECT n.Vchcode, n.Vchtype, n.SettleBtypeId as BtypeId, n.Number, n.[DATE], n.Summary, n.MtypeId, 
                                    IsNull(b.FullName, '') as bFullName,
                                    b1.UserCode as ReceiveBUserCode, b1.FullName as ReceiveBFullName,
                                    IsNull(m.FullName, '') as mFullName,
                                    IsNull(d.FullName, '') as dFullName,
                                    IsNull(e.FullName, '') as eFullName,
                                    CAST(n.pubufts AS INT) AS SourceTimeStamp,
                                    p.typeID AS ptypeID, p.FullName AS pFullName, p.Usercode AS pUsercode, 
                                    IsNull(p.Standard, '') as pStandard, IsNull(p.Type, '') as pType,
                                    -1 * s.Qty AS Qty, s.taxprice AS price, -1 * s.tax_total AS total, s.Dlyorder as DlyOrder, s.comment AS memo, 
                                    s.Usedtype, s.RowNo AS RowNo, 
                                    IsNull(td.InvoiceTotal, 0) as InvoiceTotal, -1 * s.tax_total - IsNull(td.InvoiceTotal, 0) as UnInvoiceTotal, 
                                    IsNull(td.InvoiceQty, 0) as InvoiceQty, -1 * s.Qty - IsNull(td.InvoiceQty, 0) as UnInvoiceQty, s.BtypeOtherCode,
                                        n.UserDefined01,n.UserDefined02,n.UserDefined03,n.UserDefined04,n.UserDefined05,n.UserDefined06,
                                        n.UserDefined07,n.UserDefined08,n.UserDefined09,n.UserDefined10,n.UserDefined11,n.UserDefined12, 
                                        n.UserDefined13,n.UserDefined14,n.UserDefined15,n.UserDefined16,n.ProjectId,n.EtypeId
                                    FROM dlyndx n 
                                        Left Join Btype b On n.SettleBtypeId = b.TypeId
                                        Left Join Btype b1 On n.BtypeId = b1.TypeId
                                        Left Join Mtype m On n.MtypeId = m.TypeId
                                        Left Join Department d On n.ProjectId = d.TypeId
                                        Left Join Employee e On n.EtypeId = e.TypeId
                                        INNER JOIN dlysale s ON s.Vchcode = n.Vchcode 
                                        INNER JOIN ptype p ON p.typeID = s.PtypeID 
                                        Left Join (Select SourceVchType, SourceVchCode, SourceDlyOrder, Sum(InvoiceTotal) as InvoiceTotal, 
                                                    Sum(InvoiceQty) as InvoiceQty From T_jxc_InvoiceDly Group By SourceVchType, SourceVchCode, SourceDlyOrder 
                                                ) td On s.VchCode = td.SourceVchCode and s.DlyOrder = td.SourceDlyOrder and s.VchType = td.SourceVchType 
                                    WHERE n.Vchcode in ({0}) and s.DlyOrder in ({1}) and s.UsedType = 1 
                                    ORDER BY n.Date, n.VchCode, s.RowNo, s.Dlyorder";

                    // Line mode needs both lists; if either is missing no details are returned.
                    if (String.IsNullOrEmpty(vchcodelist) || String.IsNullOrEmpty(dlyorders)) ret.details = null;
                    else ret.details = dbHelper.ExecuteSQL(String.Format(sql, ToIntList(vchcodelist), ToIntList(dlyorders))).Select("1 = 1");
                }

                // Only details is set here; the other fields keep the values a new RetBillData
                // starts with. Callers must read the columns of the mode they asked for.
                return ret;
            }
        }

        /// <summary>
        /// Turns a comma-separated string into an integer list for an SQL IN clause. Each piece is
        /// trimmed, kept only if it parses as an int, and written back with ToString, so " 12,
        /// abc,007" becomes "12,7".
        /// </summary>
        private static String ToIntList(String values)
        {
            List<String> items = new List<String>();
            // A null input gives an empty string. An empty input splits into one empty piece that
            // fails to parse, so it also ends empty.
            if (values == null) return String.Empty;
            foreach (String item in values.Split(','))
            {
                int value;
                // Values outside the int range, such as 3000000000, fail TryParse and are dropped
                // without error, like any other non-numeric piece.
                if (int.TryParse(item.Trim(), out value)) items.Add(value.ToString());
            }
            return String.Join(",", items.ToArray());
        }

        #endregion       
    }
}
