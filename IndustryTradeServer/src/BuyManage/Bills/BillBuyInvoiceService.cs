/*
 * Purchase-invoice bill service. It narrows an opened invoice to usedtype = 1 detail rows and
 * lists the source bills an invoice draws on. LoadOtherBill fetches candidate source purchase
 * bills to invoice from. With invoicemode 0 that method returns one summary row per bill with its
 * total, invoiced and uninvoiced amounts. Any other mode returns one row per purchase line with
 * amounts and quantities. Both modes pass the comma-separated id lists through ToNumberList before
 * formatting them into IN clauses, and both turn the result table into DataRow[] through Select("1
 * = 1").
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;
using CommonServer.Bills;

namespace IndustryTradeServer.BuyManage.Bills
{
    public class BillBuyInvoiceService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// The base loader fills listData. When the bill is opened, details is replaced with only
        /// the rows whose usedtype is 1; otherwise it keeps whatever the base set.
        /// </summary>
        protected override RetBillData LoadBillData(DbHelper dbHelper , TBillLoadParams FBillLoadParams)
        {
            RetBillData retBillData = base.LoadBillData(dbHelper, FBillLoadParams);
            if (retBillData.openBill)
                retBillData.details = retBillData.listData.Select("usedtype = 1");

            return retBillData;
        }

        /// <summary>
        /// The PrevBill that the base method set is overwritten. It now holds the source bills
        /// named by this invoice's T_Jxc_InvoiceDly rows. GROUP BY collapses many invoice lines
        /// pointing at one source bill into a single row, and BillType is always 0.
        /// </summary>
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);

            string sSql = @"Select Vchcode, Vchtype, Number, 0 as BillType From DlyNdx
                           Where exists(Select 1 From T_Jxc_InvoiceDly Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);

            retViewBill.PrevBill = dbHelper.ExecuteSQL(sSql);
        }

        /// <summary>
        /// Each item is parsed as a 64-bit integer and written back in invariant form. Example: "
        /// 12, 007 " becomes "12,7". An empty or non-numeric item makes Int64.Parse throw
        /// FormatException, so an empty list throws too. A null list throws on Split.
        /// </summary>
        private static string ToNumberList(string list)
        {
            string[] items = list.Split(',');
            for (int i = 0; i < items.Length; i++)
                items[i] = Int64.Parse(items[i].Trim(), System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
            return String.Join(",", items);
        }

        [WebMethod, NeedSyncProxy]
        public RetBillData LoadOtherBill(string vchcodelist, string dlyorders, int invoicemode, int sourcevchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retBillData = new RetBillData();
                string sqlCommand;

                // Mode 0 unions Dlybuy lines (using tax_total) with DLYA rows where usedtype = 1
                // (using total), then sums BillTotal per bill. InvoiceTotal is summed per
                // SourceVchcode in the subquery and sits in the outer GROUP BY, so it is not
                // multiplied by the line count. Example: lines of 100 and 50 with 60 already
                // invoiced give BillTotal 150, InvoiceTotal 60 and UnInvoiceTotal 90.
                if (invoicemode == 0)
                {
                     sqlCommand = @"SELECT n.Vchcode, n.Vchtype, n.BtypeId, n.Number, n.[DATE], n.Summary, n.SourceTimeStamp, n.MtypeId,
                                        IsNull(b.FullName, '') as bFullName,
                                        IsNull(m.FullName, '') as mFullName,
                                        IsNull(d.FullName, '') as dFullName,
                                        IsNull(e.FullName, '') as eFullName,
		                                SUM(BillTotal) AS BillTotal,
		                                ISNULL(InvoiceTotal, 0) AS InvoiceTotal,  
		                                SUM(BillTotal) - ISNULL(InvoiceTotal, 0) AS UnInvoiceTotal,
                                        n.UserDefined01,n.UserDefined02,n.UserDefined03,n.UserDefined04,n.UserDefined05,n.UserDefined06,
                                        n.UserDefined07,n.UserDefined08,n.UserDefined09,n.UserDefined10,n.UserDefined11,n.UserDefined12, 
                                        n.UserDefined13,n.UserDefined14,n.UserDefined15,n.UserDefined16,n.ProjectId,n.EtypeId
	                                FROM
	                                ( 
		                                SELECT n.Vchcode, n.Vchtype, n.SettleBtypeId as BtypeId, n.Number, n.[DATE], n.Summary, n.MtypeId, 
                                            CAST(n.pubufts AS INT) AS SourceTimeStamp,
			                                s.tax_total AS BillTotal,
			                                vi.InvoiceTotal,
                                        n.UserDefined01,n.UserDefined02,n.UserDefined03,n.UserDefined04,n.UserDefined05,n.UserDefined06,
                                        n.UserDefined07,n.UserDefined08,n.UserDefined09,n.UserDefined10,n.UserDefined11,n.UserDefined12, 
                                        n.UserDefined13,n.UserDefined14,n.UserDefined15,n.UserDefined16,n.ProjectId,n.EtypeId  
		                                FROM dlyndx n 
		                                INNER JOIN Dlybuy s ON n.Vchcode = s.Vchcode 
		                                LEFT JOIN (	SELECT SourceVchcode, SUM(InvoiceTotal) InvoiceTotal 
		 	                                FROM T_jxc_InvoiceDly
		 	                                GROUP BY SourceVchcode) vi ON n.Vchcode = vi.SourceVchcode
                                        Where n.VchCode in ({0})
		                                UNION ALL
		                                SELECT n.Vchcode, n.Vchtype, n.SettleBtypeId as BtypeId, n.Number, n.[DATE], n.Summary, n.MtypeId, 
                                            CAST(n.pubufts AS INT) AS SourceTimeStamp,
			                                s.total AS BillTotal,
			                                vi.InvoiceTotal ,
                                        n.UserDefined01,n.UserDefined02,n.UserDefined03,n.UserDefined04,n.UserDefined05,n.UserDefined06,
                                        n.UserDefined07,n.UserDefined08,n.UserDefined09,n.UserDefined10,n.UserDefined11,n.UserDefined12, 
                                        n.UserDefined13,n.UserDefined14,n.UserDefined15,n.UserDefined16,n.ProjectId,n.EtypeId 
		                                FROM dlyndx n 
		                                INNER JOIN DLYA s ON n.Vchcode = s.Vchcode AND s.usedtype=1
		                                LEFT JOIN (	SELECT SourceVchcode, SUM(InvoiceTotal) InvoiceTotal 
		 	                                FROM T_jxc_InvoiceDly
		 	                                GROUP BY SourceVchcode) vi ON n.Vchcode = vi.SourceVchcode
                                        Where n.VchCode in ({0})
	                                ) n
                                    Left Join Btype b On n.BtypeId = b.TypeId
                                    Left Join Mtype m On n.MtypeId = m.TypeId
                                    Left Join Department d On n.ProjectId = d.TypeId
                                    Left Join Employee e On n.EtypeId = e.TypeId
	                                GROUP BY n.VchCode, n.VchType, n.BtypeId, n.Number, n.[Date], n.Summary, n.SourceTimeStamp, b.FullName, n.MtypeId, m.FullName, InvoiceTotal,
                                        n.UserDefined01,n.UserDefined02,n.UserDefined03,n.UserDefined04,n.UserDefined05,n.UserDefined06,
                                        n.UserDefined07,n.UserDefined08,n.UserDefined09,n.UserDefined10,n.UserDefined11,n.UserDefined12, 
                                        n.UserDefined13,n.UserDefined14,n.UserDefined15,n.UserDefined16,n.ProjectId,n.EtypeId,d.FullName,e.FullName
                                    Order By n.Date, n.VchCode";

                    // Select("1 = 1") returns every row as a DataRow array. This branch has no
                    // empty-list check, so an empty vchcodelist reaches ToNumberList.
                    retBillData.details = dbHelper.ExecuteSQL(String.Format(sqlCommand, ToNumberList(vchcodelist))).Select("1 = 1");
                }
                else
                {
                    // Invoiced amounts are grouped per source type, bill and line
                    // (SourceDlyOrder), so each purchase line gets its own remainder. Example: Qty
                    // 10 with InvoiceQty 4 gives UnInvoiceQty 6. The DlyOrder list applies to
                    // every bill in the list, not to bill and line pairs.
                    sqlCommand = @"SELECT n.Vchcode, n.Vchtype, n.SettleBtypeId as BtypeId, n.Number, n.[DATE], n.Summary, n.MtypeId, 
                                        IsNull(b.FullName, '') as bFullName,
                                        IsNull(m.FullName, '') as mFullName,
                                        IsNull(d.FullName, '') as dFullName,
                                        IsNull(e.FullName, '') as eFullName,
                                        CAST(n.pubufts AS INT) AS SourceTimeStamp,
                                        p.typeID AS ptypeID, p.FullName AS pFullName, p.Usercode AS pUsercode, 
                                        IsNull(p.Standard, '') as pStandard, IsNull(p.Type, '') as pType,
                                        s.Qty, s.taxprice AS price, s.tax_total AS total, s.dlyorder as DlyOrder, s.comment AS memo, 
                                        s.Usedtype, s.RowNo AS RowNo, 
                                        IsNull(td.InvoiceTotal, 0) as InvoiceTotal, s.tax_total - IsNull(td.InvoiceTotal, 0) as UnInvoiceTotal, 
                                        IsNull(td.InvoiceQty, 0) as InvoiceQty, s.Qty - IsNull(td.InvoiceQty, 0) as UnInvoiceQty, s.BtypeOtherCode,
                                        n.UserDefined01,n.UserDefined02,n.UserDefined03,n.UserDefined04,n.UserDefined05,n.UserDefined06,
                                        n.UserDefined07,n.UserDefined08,n.UserDefined09,n.UserDefined10,n.UserDefined11,n.UserDefined12, 
                                        n.UserDefined13,n.UserDefined14,n.UserDefined15,n.UserDefined16,n.ProjectId,n.EtypeId 
                                    FROM dlyndx n 
                                    Left Join Btype b On n.SettleBtypeId = b.TypeId
                                    Left Join Mtype m On n.MtypeId = m.TypeId
                                    Left Join Department d On n.ProjectId = d.TypeId
                                    Left Join Employee e On n.EtypeId = e.TypeId
                                    INNER JOIN dlybuy s ON s.Vchcode = n.Vchcode 
                                    INNER JOIN ptype p ON p.typeID = s.PtypeID 
                                    Left Join (Select SourceVchType, SourceVchCode, SourceDlyOrder, Sum(InvoiceTotal) as InvoiceTotal, 
					                                    Sum(InvoiceQty) as InvoiceQty From T_jxc_InvoiceDly Group By SourceVchType, SourceVchCode, SourceDlyOrder 
					                                    ) td On s.VchCode = td.SourceVchCode and s.DlyOrder = td.SourceDlyOrder and s.VchType = td.SourceVchType 
                                    WHERE n.Vchcode in ({0}) and s.DlyOrder in ({1}) and s.UsedType = 1 
                                    ORDER BY n.Date, n.VchCode, s.RowNo, s.Dlyorder";

                    // If either list is null or empty, details is set to null and no SQL runs.
                    // ToNumberList is only reached in the else branch.
                    if (String.IsNullOrEmpty(vchcodelist) || String.IsNullOrEmpty(dlyorders))
                        retBillData.details = null;
                    else
                        retBillData.details = dbHelper.ExecuteSQL(String.Format(sqlCommand, ToNumberList(vchcodelist), ToNumberList(dlyorders))).Select("1 = 1");
                }

                return retBillData;
            }
        }
    }
}
