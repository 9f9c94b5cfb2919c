/*
 * Loads the detail lines of a comma-separated list of bill codes, together with how much of each
 * line has already been invoiced. A procedure named by DlyProcName does the work when one is
 * given. Otherwise cMode 0 reads sale lines, and any other cMode reads purchase lines plus
 * dlyOther lines for one btypeid. Each line is joined to the invoiced sums in T_jxc_InvoiceDly,
 * grouped by source bill type, bill code and line.
 */
using System;
using Galbenia.Web.Ajax;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    [Serializable]
    [DelayQuery]
    public class InvoiceDetailDataSource : XWDbPagerDataSource<HashObject> {
        public InvoiceDetailDataSource(string value, HashObject queryParams)
            : base(value)
        {
            // Keeps the caller's HashObject itself rather than a clone, so later changes the
            // caller makes to it are seen by DoQuery.
            this.queryParams = queryParams;
        }

        /// <summary>
        /// Same check as in the batch sale-order source: every trimmed comma-separated part must
        /// parse as a long.
        /// </summary>
        private static bool IsCodeList(string list) {
            foreach (string part in list.Split(',')) {
                long code;
                if (!long.TryParse(part.Trim(), out code)) return false;
            }
            return true;
        }

        protected override DataTable DoQuery(DbHelper dbHelper) {
            string vchcodeList = queryParams.GetValue<string>("vchcodelist");
            string upBillBTypeId = queryParams.GetValue<string>("UpBtypeId", "");
            // An empty list or "0" returns an empty table before any parameter is added.
            if(string.IsNullOrEmpty(vchcodeList) || vchcodeList == "0") return new DataTable();
            // When DlyProcName is set, that procedure runs with the cMode and the whole code list
            // as one string, and the SQL below is not used.
            if (!string.IsNullOrEmpty(queryParams.GetValue<string>("DlyProcName",""))) {
                dbHelper.AddParameter("@CMode", queryParams.GetValue<int>("cMode",0));
                dbHelper.AddParameter("@Vchcode", vchcodeList);
                return dbHelper.ExecuteProcedure(queryParams.GetValue<string>("DlyProcName"));
            } else {
                // A list that fails the numeric check gives an empty table.
                if (!IsCodeList(vchcodeList)) return new DataTable();
                string dlySql = "";
                // Sale lines have Qty and tax_total multiplied by -1, and lines never invoiced get
                // 0 through IsNull. qty2 and UnInvoiceTotal are what remains after invoicing.
                // total1 takes its sign from the line total: total 500 with 200 invoiced gives
                // 300, while total -100 with -40 invoiced gives -40 - (-100) = 60.
                if (queryParams.GetValue<int>("cMode", 0) == 0) {
                    dlySql = @"SELECT n.Vchcode, n.Vchtype, n.Number, n.[DATE], n.Summary, 
                            p.typeID AS ptypeID, p.FullName AS pFullName, p.Usercode AS pUsercode, 
                            -1 * s.Qty AS Qty, s.taxprice AS price, 
                            -1 * s.tax_total AS total, s.Dlyorder as DlyOrder,s.comment AS memo, 
                            s.Usedtype,IsNull(td.InvoiceTotal, 0) as InvoiceTotal, 
                            IsNull(td.InvoiceQty, 0) as InvoiceQty, -1 * s.Qty - IsNull(td.InvoiceQty, 0) as qty2,
                            -1 * s.tax_total - IsNull(td.InvoiceTotal, 0) as UnInvoiceTotal 
                            ,case when -1 * s.tax_total>0 then -1 * s.tax_total -IsNull(td.InvoiceTotal, 0) 
                            else IsNull(td.InvoiceTotal, 0)- -1 * s.tax_total  end as total1, S.BtypeOtherCode, 
                             S.FreeDom01, S.FreeDom02, S.FreeDom03, S.FreeDom04, S.FreeDom05, S.FreeDom06,
                             S.FreeDom07, S.FreeDom08, S.FreeDom09, S.FreeDom10, S.FreeDom11, S.FreeDom12, 
                             S.FreeDom13, S.FreeDom14, S.FreeDom15, S.FreeDom16, s.tax 
                         FROM dlyndx n 
                         INNER JOIN dlysale s ON s.Vchcode = n.Vchcode 
                         INNER JOIN ptype p ON p.typeID = s.PtypeID 
                         Left Join (Select SourceVchType, SourceVchCode, SourceDlyOrder, Sum(InvoiceTotal) as InvoiceTotal,Sum(InvoiceQty) as InvoiceQty 
                                    From T_jxc_InvoiceDly Group By SourceVchType, SourceVchCode, SourceDlyOrder) td 
                        On s.VchCode = td.SourceVchCode and s.DlyOrder = td.SourceDlyOrder and s.VchType = td.SourceVchType 
                        WHERE n.Vchcode in ({0}) 
                        ORDER BY n.Vchcode, Dlyorder ";
                } else {
                    // @UpBtypeId is used only by the dlyOther half of the union.
                    dbHelper.AddParameter("@UpBtypeId", upBillBTypeId);
                    // Purchase lines are read as stored. The dlyOther half adds OtherFeeTotal into
                    // total, computes price as that total over Qty through dbo.Divide, keeps only
                    // Usedtype 1 lines whose btypeid equals @UpBtypeId, and drops DetailSign 2
                    // lines on bills of type 184. The final ORDER BY sorts the whole union.
                    dlySql = @"SELECT n.Vchcode, n.Vchtype, n.Number, n.[DATE], n.Summary, 
                            p.typeID AS ptypeID, p.FullName AS pFullName, p.Usercode AS pUsercode, 
                            s.Qty, s.tax_total AS total, s.taxprice AS price, 
                            s.dlyorder as DlyOrder,s.comment AS memo, s.Usedtype,  
                            IsNull(td.InvoiceQty, 0) as InvoiceQty,  s.Qty - IsNull(td.InvoiceQty, 0) as qty2,
                            IsNull(td.InvoiceTotal, 0) as InvoiceTotal, s.tax_total - IsNull(td.InvoiceTotal, 0) 
                            as UnInvoiceTotal ,case when  s.tax_total>0 then  s.tax_total -IsNull(td.InvoiceTotal, 0) 
                            else IsNull(td.InvoiceTotal, 0)-s.tax_total  end as total1, 
                             S.BtypeOtherCode, 
                             S.FreeDom01, S.FreeDom02, S.FreeDom03, S.FreeDom04, S.FreeDom05, S.FreeDom06, 
                             S.FreeDom07, S.FreeDom08, S.FreeDom09, S.FreeDom10, S.FreeDom11, S.FreeDom12, 
                             S.FreeDom13, S.FreeDom14, S.FreeDom15, S.FreeDom16, s.tax 
                        FROM dlyndx n INNER JOIN dlybuy s ON s.Vchcode = n.Vchcode 
                        INNER JOIN ptype p ON p.typeID = s.PtypeID  Left Join (Select SourceVchType, 
                        SourceVchCode, SourceDlyOrder, Sum(InvoiceTotal) as InvoiceTotal 
                        , Sum(InvoiceQty) as InvoiceQty 
                        From T_jxc_InvoiceDly Group By SourceVchType, SourceVchCode, SourceDlyOrder 
                        ) td On s.VchCode = td.SourceVchCode and s.DlyOrder = td.SourceDlyOrder and 
                        s.VchType = td.SourceVchType 
                        WHERE n.Vchcode in ({0}) 
                        union all 
                        SELECT n.Vchcode, n.Vchtype, n.Number, n.[DATE], n.Summary, 
                            p.typeID AS ptypeID, p.FullName AS pFullName, p.Usercode AS pUsercode, 
                            s.Qty, s.tax_total + s.OtherFeeTotal AS total, dbo.Divide(s.tax_total + s.OtherFeeTotal, s.Qty) AS price, 
                            s.dlyorder as DlyOrder,s.comment AS memo, s.Usedtype,  
                            IsNull(td.InvoiceQty, 0) as InvoiceQty,  s.Qty - IsNull(td.InvoiceQty, 0) as qty2,
                            IsNull(td.InvoiceTotal, 0) as InvoiceTotal, s.tax_total + s.OtherFeeTotal - IsNull(td.InvoiceTotal, 0) 
                            as UnInvoiceTotal ,case when  s.tax_total + s.OtherFeeTotal>0 then  s.tax_total + s.OtherFeeTotal -IsNull(td.InvoiceTotal, 0) 
                            else IsNull(td.InvoiceTotal, 0)-(s.tax_total + s.OtherFeeTotal)  end as total1, 
                             S.BtypeOtherCode, 
                             S.FreeDom01, S.FreeDom02, S.FreeDom03, S.FreeDom04, S.FreeDom05, S.FreeDom06, 
                             S.FreeDom07, S.FreeDom08, S.FreeDom09, S.FreeDom10, S.FreeDom11, S.FreeDom12, 
                             S.FreeDom13, S.FreeDom14, S.FreeDom15, S.FreeDom16, s.tax
                        FROM dlyndx n INNER JOIN dlyOther s ON s.Vchcode = n.Vchcode 
                        INNER JOIN ptype p ON p.typeID = s.PtypeID  Left Join (Select SourceVchType, 
                        SourceVchCode, SourceDlyOrder, Sum(InvoiceTotal) as InvoiceTotal 
                        , Sum(InvoiceQty) as InvoiceQty 
                        From T_jxc_InvoiceDly Group By SourceVchType, SourceVchCode, SourceDlyOrder 
                        ) td On s.VchCode = td.SourceVchCode and s.DlyOrder = td.SourceDlyOrder and 
                        s.VchType = td.SourceVchType 
                        WHERE n.Vchcode in ({0}) and s.usedType = 1 and s.btypeid = @UpBtypeId
                        and (n.vchtype <> 184 or s.DetailSign <> 2) 
                        ORDER BY n.Vchcode, Dlyorder";
                }
                // string.Format fills every {0}, so both halves of the union get the same checked
                // list.
                dlySql = string.Format(dlySql, vchcodeList);
                return dbHelper.ExecuteSQL(dlySql);
            }
        }
    }

}
