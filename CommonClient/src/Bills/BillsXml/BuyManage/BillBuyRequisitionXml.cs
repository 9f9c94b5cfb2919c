/*
 * Turns a bill's detail rows into XML strings kept in base-class fields: one detail document
 * (FDetailXml) and two quantity-adjustment documents, one for rows linked to a source order row
 * (FToQtyXml) and one for rows linked to an In row (FOutQtyXml). FormatDetailXml picks between
 * FormatNewXml, which books each linked row's full quantity, and FormatModifyXml, which pairs the
 * edited rows with the saved copy in FBackBillData by dlyorder and books only differences,
 * reversals and rows that no longer appear. FormatDeleteXml books the negative full quantity of
 * every linked row, and FormatDraftXml writes only a detail document with a few extra columns.
 * Each override calls its base method first and then overwrites the fields it builds. An
 * adjustment field is assigned only when at least one record went into it.
 */
using System;
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.BuyManage
{
    /// <summary>
    ///  采购请购单处理基础
    /// </summary>
    public class BillBuyRequisitionXml : BillBaseXml
    {
        /// <summary>
        ///  构造函数
        /// </summary>
        public BillBuyRequisitionXml(int AVchType)
            : base(AVchType)
        {
            
        }

        /// <summary>
        /// Builds the XML for a bill whose rows all count as new. Every row is written to the
        /// detail document, and each row's full quantity is booked against its source order row and
        /// its In row wherever those links are nonzero. Nothing is read from FBackBillData, so a
        /// previously saved quantity is never subtracted on this path.
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            // All three buffers are filled in a single pass over the rows: one for detail records,
            // one for In-link records and one for source-link records.
            StringBuilder lDetailXml = new StringBuilder();
            StringBuilder lInOrderXml = new StringBuilder();
            StringBuilder lOutOrderXml = new StringBuilder();
            // These flags record whether any adjustment record was added. Each matching field is
            // assigned only when its flag is set.
            bool lIsInBOrder = false;     //是否需要生产计划
            bool lIsOutBOrder = false;    //是否需要采购订单

            // Each document is wrapped in a single Root element, so an empty Details list still
            // yields "<Root></Root>" for the detail field.
            lDetailXml.Append("<Root>");
            lInOrderXml.Append("<Root>");
            lOutOrderXml.Append("<Root>");

            // Writes one Record element per detail row, in list order.
            foreach (BillDetail lDetail in ABillData.Details)
            {
                // Every attribute goes through ReplaceSpecialChar with a name="{0}" pattern and a
                // single space as the second argument. The attributes therefore end up separated
                // by one space each before the closing "/>".
                lDetailXml.Append("<Record ");
                lDetailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", lDetail.rowNo, " "));
                // Header values such as vchcode, vchtype, the date, period, btypeid, etypeid,
                // projectid and etypeid2 are repeated on every row. All Records of one bill
                // therefore carry identical header attributes.
                lDetailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                lDetailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // Only the date part is written, as four-digit year, month and day. The time of
                // day on billdate is dropped.
                lDetailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                lDetailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                lDetailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                // Store, product and batch values come from the row itself, so two rows of one
                // bill can differ here.
                lDetailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lDetail.ktypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", lDetail.ktypeid2, " "));
                lDetailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                lDetailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                lDetailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lDetail.blockno, " "));
                lDetailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lDetail.prodate, " "));
                lDetailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", lDetail.costmode, " "));
                // The three source attributes identify the linked source order row. SourceDlyorder
                // is the same value that decides, below, whether a source-link record is written.
                lDetailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", lDetail.sourcevchcode, " "));
                lDetailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", lDetail.sourcevchtype, " "));
                lDetailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", lDetail.sourcedlyorder, " "));
                lDetailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", lDetail.unit, " "));
                // Qty, Total, Discount, the discount and tax totals and Qty2 use default
                // formatting. Only the three price attributes are fixed to six decimals.
                lDetailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lDetail.qty, " "));
                // For example, a price of 12.5 is written as 12.500000, and 3.1234567 rounds to
                // 3.123457.
                lDetailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", lDetail.price.ToString("0.000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", lDetail.total, " "));
                lDetailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", lDetail.discount, " "));
                lDetailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", lDetail.discountprice.ToString("0.000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", lDetail.discounttotal, " "));
                lDetailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", lDetail.tax, " "));
                lDetailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", lDetail.taxprice.ToString("0.000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", lDetail.taxtotal, " "));
                lDetailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", lDetail.tax_total, " "));
                lDetailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", lDetail.qty2, " "));
                lDetailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", lDetail.invoicetotal, " "));
                lDetailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", lDetail.comment, " "));
                lDetailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", lDetail.usedtype, " "));
                lDetailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", lDetail.pdetail, " "));
                // Attribute names need not match field names. InvoceTotal carries invoicetotal,
                // and UserDefined01 to UserDefined04 carry ftypeid, stypeid, c3typeid and
                // c4typeid.
                lDetailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", lDetail.ftypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", lDetail.stypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", lDetail.c3typeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", lDetail.c4typeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lDetail.qtyother, " "));
                lDetailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", lDetail.wtypeid, " "));
                // Dlyorder is the key FormatModifyXml uses to pair an edited row with its saved
                // copy. A zero value there marks a row with no saved counterpart.
                lDetailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", lDetail.dlyorder, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", lDetail.freedom01, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", lDetail.freedom02, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", lDetail.freedom03, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", lDetail.freedom04, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", lDetail.freedom05, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", lDetail.freedom06, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", lDetail.freedom07, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", lDetail.freedom08, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", lDetail.freedom09, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", lDetail.freedom10, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", lDetail.freedom11, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", lDetail.freedom12, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", lDetail.freedom13, " "));
                // Freedom14 to Freedom16 use eight decimals, for example 0.5 becomes 0.50000000.
                // Freedom01 to Freedom13 use default formatting.
                lDetailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", lDetail.freedom14.ToString("0.00000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", lDetail.freedom15.ToString("0.00000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", lDetail.freedom16.ToString("0.00000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", lDetail.freedomdatedif, " "));
                // The In attributes identify the linked In row. InDlyorder is the value tested
                // below to decide whether an In-link record is written.
                lDetailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", lDetail.innumber, " "));
                lDetailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                lDetailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                lDetailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                lDetailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", lDetail.offerqty, " "));
                lDetailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", lDetail.requiredate, " "));
                lDetailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", lDetail.workhour, " "));
                lDetailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", lDetail.sourcevchcode2, " "));
                lDetailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", lDetail.sourcevchtype2, " "));
                lDetailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", lDetail.workgroupid, " "));
                lDetailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", lDetail.workplanvchcode, " "));
                lDetailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", lDetail.finishdate, " "));
                lDetailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", lDetail.leveal, " "));
                lDetailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", lDetail.processtypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", lDetail.nextprocesstypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", lDetail.compact, " "));
                lDetailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", lDetail.currentstep, " "));
                lDetailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", lDetail.allsteps, " "));
                lDetailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", lDetail.datebegin, " "));
                lDetailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", lDetail.timestamp, " "));
                lDetailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", lDetail.fixid, " "));
                lDetailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", lDetail.bomtype, " "));
                lDetailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", lDetail.refill, " "));
                // Closes the self-closing Record. Every attribute before it already ended with a
                // space, so the element reads like <Record RowNo="..." ... ReFill="..." />.
                lDetailXml.Append("/>");

                // A nonzero sourcedlyorder links the row to a source order row. Its full quantity
                // is booked there, for example qty 10 gives an adjustment of 10.
                if (lDetail.sourcedlyorder != 0)
                {
                    lIsOutBOrder = true;
                    // AppendOrderRecord writes one record for this row using the quantity passed
                    // as the third argument, which here is the full qty.
                    AppendOrderRecord(lOutOrderXml, lDetail, lDetail.qty);
                }

                // A nonzero indlyorder links the row to an In row. The record carries the product,
                // the three In keys and the full quantity.
                if (lDetail.indlyorder != 0)
                {
                    lIsInBOrder = true;
                    lInOrderXml.Append("<Record ");
                    lInOrderXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                    lInOrderXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                    lInOrderXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                    lInOrderXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                    // The quantity is the row's whole qty, because nothing was booked for it
                    // before on this path.
                    lInOrderXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lDetail.qty, " "));
                    lInOrderXml.Append("/>");
                }
            }
            // Closing tags are added to all three buffers even when an adjustment buffer holds no
            // records. An empty buffer is then never copied to its field.
            lDetailXml.Append("</Root>");
            lInOrderXml.Append("</Root>");
            lOutOrderXml.Append("</Root>");

            // The detail document is always assigned, replacing whatever the base call left in
            // FDetailXml.
            FDetailXml = lDetailXml.ToString();
            
            // Source-link records go to FToQtyXml and In-link records go to FOutQtyXml. When no
            // row carried that link, the field keeps the value it held before this call.
            if (lIsOutBOrder == true)
                FToQtyXml = lOutOrderXml.ToString();

            if (lIsInBOrder == true)
                FOutQtyXml = lInOrderXml.ToString();
        }

        /// <summary>
        /// Builds the same detail document as FormatNewXml, but books only changes in the quantity
        /// documents by pairing each edited row with its saved copy in FBackBillData. Rows with
        /// dlyorder zero are booked in full. Paired rows are booked by their difference, or by a
        /// full reversal when their link changed. Saved rows left unpaired after the loop are
        /// reversed in full.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            StringBuilder lDetailXml = new StringBuilder();
            StringBuilder lInOrderXml = new StringBuilder();
            StringBuilder lOutOrderXml = new StringBuilder();
            bool lIsInBOrder = false;     //是否需要生产计划
            bool lIsOutBOrder = false;    //是否需要采购订单

            lDetailXml.Append("<Root>");
            lInOrderXml.Append("<Root>");
            lOutOrderXml.Append("<Root>");

            // Runs before the pairing loop. That loop marks saved rows with compared = 1 as they
            // are paired and skips any row already marked.
            ReSetBackBillData();

            foreach (BillDetail lDetail in ABillData.Details)
            {
                // Uses the same attribute list and formats as FormatNewXml. A column added to one
                // of these two methods needs the same change in the other to keep both documents
                // alike.
                lDetailXml.Append("<Record ");
                lDetailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", lDetail.rowNo, " "));
                lDetailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                lDetailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                lDetailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                lDetailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                lDetailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lDetail.ktypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", lDetail.ktypeid2, " "));
                lDetailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                lDetailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                lDetailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lDetail.blockno, " "));
                lDetailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lDetail.prodate, " "));
                lDetailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", lDetail.costmode, " "));
                lDetailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", lDetail.sourcevchcode, " "));
                lDetailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", lDetail.sourcevchtype, " "));
                lDetailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", lDetail.sourcedlyorder, " "));
                lDetailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", lDetail.unit, " "));
                lDetailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lDetail.qty, " "));
                lDetailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", lDetail.price.ToString("0.000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", lDetail.total, " "));
                lDetailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", lDetail.discount, " "));
                lDetailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", lDetail.discountprice.ToString("0.000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", lDetail.discounttotal, " "));
                lDetailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", lDetail.tax, " "));
                lDetailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", lDetail.taxprice.ToString("0.000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", lDetail.taxtotal, " "));
                lDetailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", lDetail.tax_total, " "));
                lDetailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", lDetail.qty2, " "));
                lDetailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", lDetail.invoicetotal, " "));
                lDetailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", lDetail.comment, " "));
                lDetailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", lDetail.usedtype, " "));
                lDetailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", lDetail.pdetail, " "));
                lDetailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", lDetail.ftypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", lDetail.stypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", lDetail.c3typeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", lDetail.c4typeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lDetail.qtyother, " "));
                lDetailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", lDetail.wtypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", lDetail.dlyorder, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", lDetail.freedom01, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", lDetail.freedom02, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", lDetail.freedom03, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", lDetail.freedom04, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", lDetail.freedom05, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", lDetail.freedom06, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", lDetail.freedom07, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", lDetail.freedom08, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", lDetail.freedom09, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", lDetail.freedom10, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", lDetail.freedom11, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", lDetail.freedom12, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", lDetail.freedom13, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", lDetail.freedom14.ToString("0.00000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", lDetail.freedom15.ToString("0.00000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", lDetail.freedom16.ToString("0.00000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", lDetail.freedomdatedif, " "));
                lDetailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", lDetail.innumber, " "));
                lDetailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                lDetailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                lDetailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                lDetailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", lDetail.offerqty, " "));
                lDetailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", lDetail.requiredate, " "));
                lDetailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", lDetail.workhour, " "));
                lDetailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", lDetail.sourcevchcode2, " "));
                lDetailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", lDetail.sourcevchtype2, " "));
                lDetailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", lDetail.workgroupid, " "));
                lDetailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", lDetail.workplanvchcode, " "));
                lDetailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", lDetail.finishdate, " "));
                lDetailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", lDetail.leveal, " "));
                lDetailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", lDetail.processtypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", lDetail.nextprocesstypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", lDetail.compact, " "));
                lDetailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", lDetail.currentstep, " "));
                lDetailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", lDetail.allsteps, " "));
                lDetailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", lDetail.datebegin, " "));
                lDetailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", lDetail.timestamp, " "));
                lDetailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", lDetail.fixid, " "));
                lDetailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", lDetail.bomtype, " "));
                lDetailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", lDetail.refill, " "));

                lDetailXml.Append("/>");

                // A zero dlyorder means the row has no saved counterpart. It is booked like a new
                // row, with the full quantity for each nonzero link.
                if (lDetail.dlyorder == 0)
                {
                    //新增的明细

                    if (lDetail.sourcedlyorder != 0)
                    {
                        lIsOutBOrder = true;
                        // Books the full current quantity, since no earlier amount exists to
                        // subtract.
                        AppendOrderRecord(lOutOrderXml, lDetail, lDetail.qty);
                    }

                    if (lDetail.indlyorder != 0)
                    {
                        // The In link of a new row is booked in full, the same way as in
                        // FormatNewXml.
                        lIsInBOrder = true;
                        lInOrderXml.Append("<Record ");
                        lInOrderXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                        lInOrderXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                        lInOrderXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                        lInOrderXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                        lInOrderXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lDetail.qty, " "));
                        lInOrderXml.Append("/>");
                    }
                }
                else
                {
                    //已有的明细
                    for (int i = 0; i < FBackBillData.Details.Count; i++)
                    {
                        // Each saved row can pair with at most one edited row. Once marked, it is
                        // skipped for every later row.
                        if (FBackBillData.Details[i].compared == 1)
                            continue;

                        BillDetail lBackDetail = FBackBillData.Details[i];
                        // Rows are paired by equal dlyorder. If no saved row matches a nonzero
                        // dlyorder, the loop ends without writing any adjustment for that row.
                        if (lDetail.dlyorder == lBackDetail.dlyorder)
                        {
                            // This mark also keeps the saved row out of the reversal loop that
                            // runs after the main loop.
                            FBackBillData.Details[i].compared = 1;
                            // The difference is current minus saved. For example, saved 10 and
                            // current 8 give -2, and current 12 gives +2.
                            double lQty = lDetail.qty - lBackDetail.qty;

                            // A source order row gets a delta record only when the row keeps the
                            // same source and the quantity really changed. The 1e-05 tolerance keeps
                            // floating-point noise, such as 9.999999999 against 10, from sending a
                            // near-zero adjustment.
                            if (lDetail.sourcedlyorder != 0 && lDetail.sourcedlyorder == lBackDetail.sourcedlyorder
                                && lDetail.sourcevchcode == lBackDetail.sourcevchcode && (Math.Abs(lQty) > 1e-05))
                            {
                                lIsOutBOrder = true;
                                // Books only the difference on the unchanged source row, for
                                // example -2 when qty fell from 10 to 8.
                                AppendOrderRecord(lOutOrderXml, lDetail, lQty);
                            }
                            // The source link changed: the new source row receives the full current
                            // quantity and the old one gives back its full saved quantity.
                            else if (lDetail.sourcedlyorder != lBackDetail.sourcedlyorder || lDetail.sourcevchcode != lBackDetail.sourcevchcode)
                            {
                                // The current link, if any, receives the full current quantity.
                                // For example, moving a row of qty 6 from source row A to source
                                // row B books +6 on B. When the links are unchanged and the
                                // difference is within the tolerance, neither branch runs and
                                // nothing is booked.
                                if (lDetail.sourcedlyorder != 0)
                                {
                                    lIsOutBOrder = true;
                                    AppendOrderRecord(lOutOrderXml, lDetail, lDetail.qty);
                                }
                                if (lBackDetail.sourcedlyorder != 0)
                                {
                                    lIsOutBOrder = true;
                                    // The saved row's own source keys go into the record, so the
                                    // reversal lands on the old link. A saved qty of 10 books -10
                                    // there.
                                    AppendOrderRecord(lOutOrderXml, lBackDetail, -1 * lBackDetail.qty);
                                }
                            }
                            //数量为变化为0时，就不处理生产计划了
                            if (lDetail.indlyorder != 0 && lDetail.indlyorder == lBackDetail.indlyorder &&
                                lDetail.invchcode == lBackDetail.invchcode && lDetail.invchtype == lBackDetail.invchtype)
                            {
                                // The In link is unchanged here because indlyorder, invchcode and
                                // invchtype all match. Only a difference beyond 1e-05 is booked,
                                // the same tolerance used for the source link.
                                if (Math.Abs(lQty) > 1e-05)
                                {
                                    lIsInBOrder = true;
                                    lInOrderXml.Append("<Record ");
                                    lInOrderXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                                    lInOrderXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                                    lInOrderXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                                    lInOrderXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                                    // Writes the difference lQty rather than the row's qty. For
                                    // example, saved 10 and current 7 book -3.
                                    lInOrderXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lQty, " "));
                                    lInOrderXml.Append("/>");
                                }
                            }
                            else
                            {
                                // Reached when any of the three In keys differ, or when the
                                // current indlyorder is zero. The current link gets +qty and the
                                // saved link gets -saved qty. For example, a saved link with qty
                                // 10 replaced by another link with qty 6 books +6 and -10. When
                                // both indlyorder values are zero, nothing is written.
                                if (lDetail.indlyorder != 0)
                                {
                                    lIsInBOrder = true;
                                    lInOrderXml.Append("<Record ");
                                    lInOrderXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                                    lInOrderXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                                    lInOrderXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                                    lInOrderXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                                    lInOrderXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lDetail.qty, " "));
                                    lInOrderXml.Append("/>");
                                }

                                if (lBackDetail.indlyorder != 0)
                                {
                                    lIsInBOrder = true;
                                    lInOrderXml.Append("<Record ");
                                    // The record uses the saved row's product and In keys, not the
                                    // edited row's values.
                                    lInOrderXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBackDetail.ptypeid, " "));
                                    lInOrderXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBackDetail.indlyorder, " "));
                                    lInOrderXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBackDetail.invchtype, " "));
                                    lInOrderXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBackDetail.invchcode, " "));
                                    lInOrderXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lBackDetail.qty, " "));
                                    lInOrderXml.Append("/>");
                                }
                            }
                            // Stops at the first match. The remaining unmarked saved rows stay
                            // available for later edited rows and for the reversal loop.
                            break;
                        }
                    }
                }
            }

            // Saved rows still unmarked here had no edited row with their dlyorder. Their whole
            // saved quantities are reversed on every nonzero link.
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                if (FBackBillData.Details[i].compared == 1)
                    continue;

                BillDetail lDetail = FBackBillData.Details[i];

                if (lDetail.sourcedlyorder != 0)
                {
                    lIsOutBOrder = true;
                    // A saved row of qty 4 books -4 on its source row.
                    AppendOrderRecord(lOutOrderXml, lDetail, -1 * lDetail.qty);
                }

                if (lDetail.indlyorder != 0)
                {
                    lIsInBOrder = true;
                    lInOrderXml.Append("<Record ");
                    lInOrderXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                    lInOrderXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                    lInOrderXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                    lInOrderXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                    // The In link of an unpaired saved row is given back in full, for example -4
                    // for qty 4.
                    lInOrderXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lDetail.qty, " "));
                    lInOrderXml.Append("/>");
                }
            }

            lDetailXml.Append("</Root>");
            lInOrderXml.Append("</Root>");
            lOutOrderXml.Append("</Root>");

            // The assignment rules are the same as in FormatNewXml: the detail field is always
            // replaced, and each adjustment field only when it received records.
            FDetailXml = lDetailXml.ToString();
            if (lIsOutBOrder == true)
                FToQtyXml = lOutOrderXml.ToString();
            if (lIsInBOrder == true)
                FOutQtyXml = lInOrderXml.ToString();
        }

        /// <summary>
        ///  格式化明细Xml
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base method runs first. The branch below then replaces FDetailXml and may
            // replace the two quantity fields.
            base.FormatDetailXml(ABillData);

            // A new processing type always takes the full-quantity path, whatever BillState is.
            // Otherwise the change and draft states use the difference-based path, and every other
            // state falls back to FormatNewXml.
            if (FBillProcessType == TBillProcessType.bptNew)
                FormatNewXml(ABillData);
            else if (BillState == TBillState.bstChange || BillState == TBillState.bstDraft)
                FormatModifyXml(ABillData);
            else
                FormatNewXml(ABillData);
        }

        /// <summary>
        /// Books the reversal of every linked row in ABillData: each nonzero sourcedlyorder or
        /// indlyorder gets -qty. No detail document is built here, and the passed rows are used
        /// rather than FBackBillData.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base method runs first. The two quantity fields below are then replaced only
            // when records were added.
            base.FormatDeleteXml(ABillData);

            StringBuilder lOutOrderXml = new StringBuilder();
            StringBuilder lInOrderXml = new StringBuilder();
            bool lIsOutBOrder = false;        // 是否需要调整订单数量
            bool lIsInBOrder = false;         // 是否需要调整工单数量

            lOutOrderXml.Append("<Root>");
            lInOrderXml.Append("<Root>");

            // For example, a row with qty 5 linked both ways writes -5 to the source-link document
            // and -5 to the In-link document.
            foreach (BillDetail lDetail in ABillData.Details)
            {
                if (lDetail.sourcedlyorder != 0)
                {
                    lIsOutBOrder = true;
                    // The negative full quantity is passed, the same way as for unpaired saved
                    // rows in FormatModifyXml.
                    AppendOrderRecord(lOutOrderXml, lDetail, -1 * lDetail.qty);
                }

                if (lDetail.indlyorder != 0)
                {
                    lIsInBOrder = true;
                    lInOrderXml.Append("<Record ");
                    lInOrderXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                    lInOrderXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                    lInOrderXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                    lInOrderXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                    lInOrderXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lDetail.qty, " "));
                    lInOrderXml.Append("/>");
                }
            }

            lOutOrderXml.Append("</Root>");
            lInOrderXml.Append("</Root>");

            // When no row carried a link, the field keeps whatever the base call or an earlier
            // call left in it.
            if (lIsOutBOrder == true)
                FToQtyXml = lOutOrderXml.ToString();

            if (lIsInBOrder == true)
                FOutQtyXml = lInOrderXml.ToString();
        }

        /// <summary>
        /// Writes only a detail document for a draft. No quantity documents are built here, so
        /// FToQtyXml and FOutQtyXml keep the values they already held.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // The base method runs first. FDetailXml is then replaced by the document built below.
            base.FormatDraftXml(ABillData);

            StringBuilder lDetailXml = new StringBuilder();
            lDetailXml.Append("<Root>");

            foreach (BillDetail lDetail in ABillData.Details)
            {
                lDetailXml.Append("<Record ");
                lDetailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", lDetail.rowNo, " "));
                lDetailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                lDetailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                lDetailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                lDetailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // Unlike the new and modify documents, this one adds ATypeID, MTypeID, Position,
                // Position2 and DifAtype.
                lDetailXml.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", lDetail.atypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lDetail.ktypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", lDetail.ktypeid2, " "));
                lDetailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                // ProjectID comes from the row here, whereas the other two detail documents take
                // it from the bill header.
                lDetailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", lDetail.projectid, " "));
                lDetailXml.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", lDetail.mtypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                lDetailXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", lDetail.position, " "));
                lDetailXml.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", lDetail.position2, " "));
                // DifAtype is filled from the row's orec value.
                lDetailXml.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", lDetail.orec, " "));
                lDetailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lDetail.blockno, " "));
                lDetailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lDetail.prodate, " "));
                lDetailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", lDetail.costmode, " "));
                lDetailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", lDetail.sourcevchcode, " "));
                lDetailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", lDetail.sourcevchtype, " "));
                lDetailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", lDetail.sourcedlyorder, " "));
                lDetailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", lDetail.unit, " "));
                lDetailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lDetail.qty, " "));
                // The prices are fixed to six decimals and Freedom14 to Freedom16 to eight, the
                // same as in the other detail documents.
                lDetailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", lDetail.price.ToString("0.000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", lDetail.total, " "));
                lDetailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", lDetail.discount, " "));
                lDetailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", lDetail.discountprice.ToString("0.000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", lDetail.discounttotal, " "));
                lDetailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", lDetail.tax, " "));
                lDetailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", lDetail.taxprice.ToString("0.000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", lDetail.taxtotal, " "));
                lDetailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", lDetail.tax_total, " "));
                lDetailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", lDetail.qty2, " "));
                lDetailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", lDetail.invoicetotal, " "));
                lDetailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", lDetail.comment, " "));
                lDetailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", lDetail.usedtype, " "));
                lDetailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", lDetail.pdetail, " "));
                lDetailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", lDetail.ftypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", lDetail.stypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", lDetail.c3typeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", lDetail.c4typeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lDetail.qtyother, " "));
                lDetailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", lDetail.wtypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", lDetail.dlyorder, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", lDetail.freedom01, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", lDetail.freedom02, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", lDetail.freedom03, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", lDetail.freedom04, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", lDetail.freedom05, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", lDetail.freedom06, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", lDetail.freedom07, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", lDetail.freedom08, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", lDetail.freedom09, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", lDetail.freedom10, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", lDetail.freedom11, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", lDetail.freedom12, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", lDetail.freedom13, " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", lDetail.freedom14.ToString("0.00000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", lDetail.freedom15.ToString("0.00000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", lDetail.freedom16.ToString("0.00000000"), " "));
                lDetailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", lDetail.freedomdatedif, " "));
                lDetailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", lDetail.innumber, " "));
                lDetailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lDetail.invchcode, " "));
                lDetailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lDetail.invchtype, " "));
                lDetailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lDetail.indlyorder, " "));
                lDetailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", lDetail.offerqty, " "));
                lDetailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", lDetail.requiredate, " "));
                lDetailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", lDetail.workhour, " "));
                lDetailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", lDetail.sourcevchcode2, " "));
                lDetailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", lDetail.sourcevchtype2, " "));
                lDetailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", lDetail.workgroupid, " "));
                lDetailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", lDetail.workplanvchcode, " "));
                lDetailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", lDetail.finishdate, " "));
                lDetailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", lDetail.leveal, " "));
                lDetailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", lDetail.processtypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", lDetail.nextprocesstypeid, " "));
                lDetailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", lDetail.compact, " "));
                lDetailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", lDetail.currentstep, " "));
                lDetailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", lDetail.allsteps, " "));
                lDetailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", lDetail.datebegin, " "));
                lDetailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", lDetail.timestamp, " "));
                lDetailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", lDetail.fixid, " "));
                lDetailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", lDetail.bomtype, " "));
                lDetailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", lDetail.refill, " "));
                lDetailXml.Append("/>");
            }
            // An empty Details list gives "<Root></Root>" here as well.
            lDetailXml.Append("</Root>");

            // The whole detail field is replaced, including anything the base call stored in it.
            FDetailXml = lDetailXml.ToString();           
        }
    }
}
