/*
 * Turns a sale bill's BillData into XML text payloads held in inherited fields: a detail payload,
 * write-backs against source sale order lines and against inbound lines, a stock payload and a
 * settlement payload. FormatDetailXml chooses between a full build for new bills and a difference
 * build for edited ones. The difference build pairs current rows with the stored rows in
 * FBackBillData by Dlyorder and records each pairing through the compared mark. FormatDeleteXml
 * writes the sign-flipped reversal, FormatDraftXml writes unnegated draft rows followed by
 * settlement rows, and FormatJsXml writes the settlement rows alone, both reading the list
 * supplied through MulSettleData. Every override calls its base implementation first and then
 * overwrites some of the inherited fields, so any field it leaves alone keeps whatever the base
 * call or an earlier build put there.
 */
namespace CommonClient.Bills.BillsXml.SaleManage
{
    using ClientCommonLibrary.Bills.Common;
    using ClientCommonLibrary.Common;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Sale bill payload builder. Sales quantities and amounts leave the client negated, and an
    /// edited bill sends only the differences against the stored rows.
    /// </summary>
    public class BillSaleXml : BillBaseXml
    {
        /// <summary>
        /// Split settlement entries. Each item must be a TSettledRecord, and the list starts empty.
        /// </summary>
        private IList FMulSettledData = new Carpa.Collections.ArrayList();

        /// <summary>
        /// Passes the voucher type straight to BillBaseXml and adds no setup of its own.
        /// FMulSettledData is already an empty list from its field initializer, so FormatJsXml and
        /// FormatDraftXml can read Count before MulSettleData is ever assigned.
        /// </summary>
        public BillSaleXml(int AVchType) : base(AVchType)
        {
        }

        /// <summary>
        /// Builds the payloads for a bill saved for the first time. There are four payloads: full
        /// detail rows, write-backs to source order lines, write-backs to inbound lines, and stock
        /// changes. Each one is a single &lt;Root&gt; element holding one &lt;Record&gt; element
        /// per row.
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            // The four builders are filled in a single pass over the rows, so the side records of
            // each row appear in the same order as the detail records that produced them.
            StringBuilder detailXml = new StringBuilder();
            StringBuilder toQtyXml = new StringBuilder();
            StringBuilder outQtyXml = new StringBuilder();
            StringBuilder stockXml = new StringBuilder();
            // These flags decide at the end whether the two write-back payloads are published.
            // Stock needs no flag in this method because every row writes a stock record.
            bool hasToQty = false;
            bool hasOutQty = false;
            // The root tags open before the loop and close after it, so an empty Details list
            // still produces four well-formed <Root></Root> strings rather than empty text.
            detailXml.Append("<Root>");
            toQtyXml.Append("<Root>");
            outQtyXml.Append("<Root>");
            stockXml.Append("<Root>");
            // Rows are visited in the order of ABillData.Details. Each record mixes per-row
            // values, such as stock keys, links and amounts, with header values, such as voucher
            // code, type, date, period, BTypeID and ETypeID, which repeat unchanged on every
            // record.
            foreach (BillDetail detail in ABillData.Details)
            {
                // Every attribute is appended through ReplaceSpecialChar with a pattern of the
                // form Name="{0}"{1} and a single space as the last argument, so the {1} slot is
                // what separates one attribute from the next before the record closes with />.
                detailXml.Append("<Record ");
                detailXml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", detail.rowNo, " "));
                detailXml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                detailXml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The bill date is formatted as yyyy-MM-dd with no time part. ProDate,
                // RequireDate, FinishDate and DateBegin are passed through as the row holds them,
                // without a format string.
                detailXml.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                detailXml.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                detailXml.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail.ktypeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", detail.ktypeid2, " "));
                detailXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                // ProjectID is taken from the bill header here, so every row of a saved bill
                // carries the same project even when rows hold their own projectid.
                detailXml.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                detailXml.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                detailXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail.blockno, " "));
                detailXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail.prodate, " "));
                detailXml.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", detail.costmode, " "));
                // These three source fields are the same values that the order write-back test
                // after this record checks, namely a nonzero SourceDlyorder together with a
                // SourceVchtype of VchType.SaleOrderBill.
                detailXml.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", detail.sourcevchcode, " "));
                detailXml.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", detail.sourcevchtype, " "));
                detailXml.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", detail.sourcedlyorder, " "));
                detailXml.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", detail.unit, " "));
                // Sales leave stock, so quantities and amounts are sent negated here and in the
                // stock payload. Prices are not negated. Example: qty 3 at price 10 gives Qty=-3,
                // Total=-30, Price=10.000000.
                detailXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * detail.qty, " "));
                // All prices use six fixed decimals. Freedom14 to Freedom16 below use eight.
                detailXml.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", detail.price.ToString("0.000000"), " "));
                // Total, DiscountTotal, TaxTotal, Tax_Total and QtyOther follow the same negation
                // as Qty. Qty2, InvoceTotal and OfferQty are written with the row's own sign.
                detailXml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", -1.0 * detail.total, " "));
                // Discount and Tax are written unchanged; only the quantity and total attributes
                // are flipped.
                detailXml.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", detail.discount, " "));
                detailXml.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", detail.discountprice.ToString("0.000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", -1.0 * detail.discounttotal, " "));
                detailXml.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", detail.tax, " "));
                detailXml.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", detail.taxprice.ToString("0.000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", -1.0 * detail.taxtotal, " "));
                detailXml.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", -1.0 * detail.tax_total, " "));
                detailXml.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", detail.qty2, " "));
                detailXml.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", detail.invoicetotal, " "));
                detailXml.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", detail.comment, " "));
                detailXml.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", detail.usedtype, " "));
                detailXml.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", detail.pdetail, " "));
                // The four custom keys are sent as UserDefined01 to UserDefined04 here and as
                // Custom1 to Custom4 in the stock payload, taken from ftypeid, stypeid, c3typeid
                // and c4typeid in that order.
                detailXml.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", detail.ftypeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", detail.stypeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", detail.c3typeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", detail.c4typeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1.0 * detail.qtyother, " "));
                detailXml.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", detail.wtypeid, " "));
                // Dlyorder is the value FormatModifyXml later uses to pair an edited row with its
                // stored row. A value of 0 is what makes that method treat a row as newly added.
                detailXml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", detail.dlyorder, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", detail.freedom01, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", detail.freedom02, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", detail.freedom03, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", detail.freedom04, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", detail.freedom05, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", detail.freedom06, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", detail.freedom07, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", detail.freedom08, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", detail.freedom09, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", detail.freedom10, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", detail.freedom11, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", detail.freedom12, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", detail.freedom13, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", detail.freedom14.ToString("0.00000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", detail.freedom15.ToString("0.00000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", detail.freedom16.ToString("0.00000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", detail.freedomdatedif, " "));
                // This group of four In* fields is repeated, apart from InNumber, in the inbound
                // write-back written after this record whenever InDlyorder is nonzero.
                detailXml.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", detail.innumber, " "));
                detailXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detail.invchcode, " "));
                detailXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detail.invchtype, " "));
                detailXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detail.indlyorder, " "));
                detailXml.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", detail.offerqty, " "));
                detailXml.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", detail.requiredate, " "));
                detailXml.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", detail.workhour, " "));
                detailXml.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", detail.sourcevchcode2, " "));
                detailXml.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", detail.sourcevchtype2, " "));
                detailXml.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", detail.workgroupid, " "));
                detailXml.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", detail.workplanvchcode, " "));
                detailXml.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", detail.finishdate, " "));
                detailXml.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", detail.leveal, " "));
                detailXml.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", detail.processtypeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", detail.nextprocesstypeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", detail.compact, " "));
                detailXml.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", detail.currentstep, " "));
                detailXml.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", detail.allsteps, " "));
                detailXml.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", detail.datebegin, " "));
                detailXml.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", detail.timestamp, " "));
                detailXml.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", detail.fixid, " "));
                detailXml.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", detail.bomtype, " "));
                detailXml.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", detail.refill, " "));
                detailXml.Append(this.ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", detail.btypeothercode, " "));
                detailXml.Append(this.ReplaceSpecialChar("DetailSign=\"{0}\"{1}", detail.detailsign, " "));
                detailXml.Append(this.ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", detail.price_unit.ToString("0.000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", detail.discountprice_unit.ToString("0.000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", detail.taxprice_unit.ToString("0.000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", detail.pricetracesign, " "));
                // The detail record is closed before any side payload is considered, so every row
                // gets a detail record whether or not it produces write-backs.
                detailXml.Append("/>");
                // Only rows drawn from a sale order (VchType.SaleOrderBill) that carry a source line number get
                // an order write-back. Its quantity is positive, unlike the negated detail
                // quantity.
                if ((detail.sourcedlyorder != 0) && (detail.sourcevchtype == VchType.SaleOrderBill))
                {
                    hasToQty = true;
                    // AppendOrderRecord receives the builder, the row and the quantity to send.
                    // Across this class only that quantity argument changes: the row quantity
                    // here, the difference on an edit, and the negated quantity when reversing.
                    // Example: a row of qty 3 drawn from a sale order line sends 3.
                    this.AppendOrderRecord(toQtyXml, detail, detail.qty);
                }
                // A row linked to an inbound line sends that link's quantity, positive, so the
                // inbound line's outstanding amount can be adjusted.
                if (detail.indlyorder != 0)
                {
                    // Setting the flag on any one row is enough to publish FOutQtyXml at the end;
                    // later rows only add more records.
                    hasOutQty = true;
                    // An inbound record holds only the product, the three link fields and a
                    // quantity, none of the amounts or other keys of the detail record.
                    outQtyXml.Append("<Record ");
                    outQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                    outQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detail.indlyorder, " "));
                    outQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detail.invchtype, " "));
                    outQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detail.invchcode, " "));
                    // The quantity is unnegated. Example: a row of qty 3 linked to an inbound line
                    // gives Qty=3 in this payload, while its detail record shows Qty=-3.
                    outQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", detail.qty, " "));
                    outQtyXml.Append("/>");
                }
                // Every row adds a stock record, negated, keyed by product, store, batch,
                // production date and the four custom keys.
                stockXml.Append("<Record ");
                stockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                // KTypeID is the only store id in the stock key. KTypeID2 from the detail record
                // is not written to stock.
                stockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail.ktypeid, " "));
                stockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail.blockno, " "));
                stockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail.prodate, " "));
                stockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", detail.ftypeid, " "));
                stockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", detail.stypeid, " "));
                stockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", detail.c3typeid, " "));
                stockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", detail.c4typeid, " "));
                // Both quantities are negated, as in the detail record. Example: qty 3 and
                // qtyother 2 give Qty=-3 and QtyOther=-2 for that stock key.
                stockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * detail.qty, " "));
                stockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1.0 * detail.qtyother, " "));
                stockXml.Append("/>");
            }
            detailXml.Append("</Root>");
            toQtyXml.Append("</Root>");
            outQtyXml.Append("</Root>");
            stockXml.Append("</Root>");
            // The detail and stock payloads are always replaced, even when there are no rows, in
            // which case they hold an empty <Root></Root>. The two write-back payloads are
            // assigned only when a record was written.
            this.FDetailXml = detailXml.ToString();
            if (hasToQty)
            {
                this.FToQtyXml = toQtyXml.ToString();
            }
            if (hasOutQty)
            {
                this.FOutQtyXml = outQtyXml.ToString();
            }
            this.FStockXml = stockXml.ToString();
        }

        /// <summary>
        /// Builds the payloads for an edited bill. Detail rows go out in full, as on a new bill.
        /// The order write-back, inbound write-back and stock payloads carry only what changed
        /// against the stored rows in FBackBillData, so that applying them on top of the earlier
        /// save gives the same totals as saving the edited bill from scratch.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            // Used only by the leftover pass after the main loop, where it holds the stored row
            // being reversed.
            BillDetail detail;
            StringBuilder detailXml = new StringBuilder();
            StringBuilder toQtyXml = new StringBuilder();
            StringBuilder outQtyXml = new StringBuilder();
            StringBuilder stockXml = new StringBuilder();
            bool hasToQty = false;
            bool hasOutQty = false;
            // Unlike FormatNewXml, stock needs a flag here. Stock records are written only for
            // new, paired or deleted rows, so a bill whose rows all carry a nonzero Dlyorder with
            // no stored partner, and which has no leftover stored rows, leaves FStockXml as it
            // was.
            bool hasStock = false;
            detailXml.Append("<Root>");
            toQtyXml.Append("<Root>");
            outQtyXml.Append("<Root>");
            stockXml.Append("<Root>");
            // Runs before any row is matched, because the loop below reads FBackBillData.Details
            // and relies on each row's compared mark to pair rows and to find old rows that were
            // removed.
            this.ReSetBackBillData();
            // Each current row always yields a detail record. What it adds to the side payloads
            // depends on whether it is new, paired with a stored row, or left unpaired.
            foreach (BillDetail row in ABillData.Details)
            {
                // Assigned only inside the pairing loop, to the stored row whose Dlyorder matched
                // the current row.
                BillDetail storedRow;
                detailXml.Append("<Record ");
                // This detail record is built exactly as in FormatNewXml, with the same negations
                // and formats, so the full and difference builds send the same detail payload for
                // the same rows.
                detailXml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", row.rowNo, " "));
                detailXml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                detailXml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                detailXml.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                detailXml.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                detailXml.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", row.ktypeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", row.ktypeid2, " "));
                detailXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", row.ptypeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                detailXml.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                detailXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", row.blockno, " "));
                detailXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", row.prodate, " "));
                detailXml.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", row.costmode, " "));
                detailXml.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", row.sourcevchcode, " "));
                detailXml.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", row.sourcevchtype, " "));
                detailXml.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", row.sourcedlyorder, " "));
                detailXml.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", row.unit, " "));
                detailXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * row.qty, " "));
                detailXml.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", row.price.ToString("0.000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", -1.0 * row.total, " "));
                detailXml.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", row.discount, " "));
                detailXml.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", row.discountprice.ToString("0.000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", -1.0 * row.discounttotal, " "));
                detailXml.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", row.tax, " "));
                detailXml.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", row.taxprice.ToString("0.000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", -1.0 * row.taxtotal, " "));
                detailXml.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", -1.0 * row.tax_total, " "));
                detailXml.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", row.qty2, " "));
                detailXml.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", row.invoicetotal, " "));
                detailXml.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", row.comment, " "));
                detailXml.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", row.usedtype, " "));
                detailXml.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", row.pdetail, " "));
                detailXml.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", row.ftypeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", row.stypeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", row.c3typeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", row.c4typeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1.0 * row.qtyother, " "));
                detailXml.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", row.wtypeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", row.dlyorder, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", row.freedom01, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", row.freedom02, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", row.freedom03, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", row.freedom04, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", row.freedom05, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", row.freedom06, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", row.freedom07, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", row.freedom08, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", row.freedom09, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", row.freedom10, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", row.freedom11, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", row.freedom12, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", row.freedom13, " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", row.freedom14.ToString("0.00000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", row.freedom15.ToString("0.00000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", row.freedom16.ToString("0.00000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", row.freedomdatedif, " "));
                detailXml.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", row.innumber, " "));
                detailXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", row.invchcode, " "));
                detailXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", row.invchtype, " "));
                detailXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", row.indlyorder, " "));
                detailXml.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", row.offerqty, " "));
                detailXml.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", row.requiredate, " "));
                detailXml.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", row.workhour, " "));
                detailXml.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", row.sourcevchcode2, " "));
                detailXml.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", row.sourcevchtype2, " "));
                detailXml.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", row.workgroupid, " "));
                detailXml.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", row.workplanvchcode, " "));
                detailXml.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", row.finishdate, " "));
                detailXml.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", row.leveal, " "));
                detailXml.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", row.processtypeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", row.nextprocesstypeid, " "));
                detailXml.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", row.compact, " "));
                detailXml.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", row.currentstep, " "));
                detailXml.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", row.allsteps, " "));
                detailXml.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", row.datebegin, " "));
                detailXml.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", row.timestamp, " "));
                detailXml.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", row.fixid, " "));
                detailXml.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", row.bomtype, " "));
                detailXml.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", row.refill, " "));
                detailXml.Append(this.ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", row.btypeothercode, " "));
                detailXml.Append(this.ReplaceSpecialChar("DetailSign=\"{0}\"{1}", row.detailsign, " "));
                detailXml.Append(this.ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", row.price_unit.ToString("0.000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", row.discountprice_unit.ToString("0.000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", row.taxprice_unit.ToString("0.000000"), " "));
                detailXml.Append(this.ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", row.pricetracesign, " "));
                detailXml.Append("/>");
                // A Dlyorder of 0 marks a row added during this edit. It has no stored
                // counterpart, so it is written to all three side payloads exactly as FormatNewXml
                // would write it.
                if (row.dlyorder == 0)
                {
                    if ((row.sourcedlyorder != 0) && (row.sourcevchtype == VchType.SaleOrderBill))
                    {
                        hasToQty = true;
                        // New rows send their whole quantity to the source order line. Example: a
                        // row of qty 4 added during the edit and drawn from a sale order line
                        // sends 4.
                        this.AppendOrderRecord(toQtyXml, row, row.qty);
                    }
                    if (row.indlyorder != 0)
                    {
                        // A new row linked to an inbound line sends its full positive quantity,
                        // the same as on a first save.
                        hasOutQty = true;
                        outQtyXml.Append("<Record ");
                        outQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", row.ptypeid, " "));
                        outQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", row.indlyorder, " "));
                        outQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", row.invchtype, " "));
                        outQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", row.invchcode, " "));
                        outQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", row.qty, " "));
                        outQtyXml.Append("/>");
                    }
                    // Set for every new row, because each new row always adds a stock record.
                    hasStock = true;
                    stockXml.Append("<Record ");
                    stockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", row.ptypeid, " "));
                    stockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", row.ktypeid, " "));
                    stockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", row.blockno, " "));
                    stockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", row.prodate, " "));
                    stockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", row.ftypeid, " "));
                    stockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", row.stypeid, " "));
                    stockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", row.c3typeid, " "));
                    stockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", row.c4typeid, " "));
                    // The new row takes its whole quantity out of stock. Example: qty 4 gives
                    // Qty=-4.
                    stockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * row.qty, " "));
                    stockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1.0 * row.qtyother, " "));
                    stockXml.Append("/>");
                }
                else
                {
                    // Pairs this row with the first stored row that has the same Dlyorder and is
                    // not yet marked compared. A row with a nonzero Dlyorder that finds no partner
                    // adds nothing to the side payloads; only its detail record is written.
                    int index = 0;
                    // Count is read on each pass. The loop never adds or removes stored rows; it
                    // only changes their compared marks.
                    while (index < this.FBackBillData.Details.Count)
                    {
                        // Stored rows already marked are skipped. If two current rows share a
                        // Dlyorder, they therefore pair with two different stored rows, taken in
                        // list order.
                        if (this.FBackBillData.Details[index].compared != 1)
                        {
                            storedRow = this.FBackBillData.Details[index];
                            // Rows are paired by Dlyorder alone. Product, store, batch and links
                            // may all differ between the pair, and the branches below deal with
                            // each of those differences.
                            if (row.dlyorder == storedRow.dlyorder)
                            {
                                // These hold the values written by whichever of the two stock
                                // branches below runs.
                                double stockQty;
                                double stockQtyOther;
                                // Marking the partner stops it from pairing with a second row. It
                                // also keeps the partner out of the leftover pass after the loop,
                                // which reverses stored rows that are no longer on the bill.
                                this.FBackBillData.Details[index].compared = 1;
                                // Differences are taken as new minus old and then negated, the
                                // same sign rule used for sales rows. Example: old qty 5, new qty
                                // 8 gives qtyChange = -3 and qtyOtherChange likewise for the other quantity.
                                double qtyChange = -1.0 * (row.qty - storedRow.qty);
                                double qtyOtherChange = -1.0 * (row.qtyother - storedRow.qtyother);
                                // Rows whose quantity moved by 1E-05 or less add no order
                                // write-back, so rounding noise does not create records. Only a
                                // row still linked to the same source order sends the change.
                                if (((row.sourcedlyorder != 0) && (row.sourcevchtype == VchType.SaleOrderBill)) && (row.sourcedlyorder == storedRow.sourcedlyorder)
                                    && (row.sourcevchcode == storedRow.sourcevchcode) && (Math.Abs(qtyChange) > 1E-05))
                                {
                                    // This flag is set here and in the relink branch; either one
                                    // is enough to publish FToQtyXml at the end.
                                    hasToQty = true;
                                    // Negating qtyChange again gives the plain increase. Example: old
                                    // 5, new 8 sends Qty=3 against the source order line.
                                    this.AppendOrderRecord(toQtyXml, row, -1.0 * qtyChange);
                                }
                                // A row relinked to another source order gives the new source its
                                // whole quantity and takes the saved quantity off the old one.
                                else if ((row.sourcedlyorder != storedRow.sourcedlyorder) || (row.sourcevchcode != storedRow.sourcevchcode))
                                {
                                    if ((row.sourcedlyorder != 0) && (row.sourcevchtype == VchType.SaleOrderBill))
                                    {
                                        hasToQty = true;
                                        this.AppendOrderRecord(toQtyXml, row, row.qty);
                                    }
                                    if ((storedRow.sourcedlyorder != 0) && (storedRow.sourcevchtype == VchType.SaleOrderBill))
                                    {
                                        hasToQty = true;
                                        this.AppendOrderRecord(toQtyXml, storedRow, -1.0 * storedRow.qty);
                                    }
                                }
                                // The inbound link counts as unchanged only when line, type and
                                // code all match. In that case only the quantity change is sent,
                                // using the same 1E-05 threshold.
                                if (((row.indlyorder != 0) && (row.indlyorder == storedRow.indlyorder)) && ((row.invchcode == storedRow.invchcode) && (row.invchtype == storedRow.invchtype)))
                                {
                                    // Example: same inbound link, old qty 5 and new qty 8, gives a
                                    // qtyChange of -3, so the record sends Qty=3. A change of
                                    // 1E-05 or less sends no record.
                                    if (Math.Abs(qtyChange) > 1E-05)
                                    {
                                        hasOutQty = true;
                                        outQtyXml.Append("<Record ");
                                        outQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", row.ptypeid, " "));
                                        outQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", row.indlyorder, " "));
                                        outQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", row.invchtype, " "));
                                        outQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", row.invchcode, " "));
                                        outQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * qtyChange, " "));
                                        outQtyXml.Append("/>");
                                    }
                                }
                                else
                                {
                                    // Reached when either row has no inbound link or any of the
                                    // three link fields differs. Each side is then handled on its
                                    // own, as for order links.
                                    if (row.indlyorder != 0)
                                    {
                                        hasOutQty = true;
                                        outQtyXml.Append("<Record ");
                                        outQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", row.ptypeid, " "));
                                        outQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", row.indlyorder, " "));
                                        outQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", row.invchtype, " "));
                                        outQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", row.invchcode, " "));
                                        outQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", row.qty, " "));
                                        outQtyXml.Append("/>");
                                    }
                                    // A current row that dropped its inbound link lands here with
                                    // nothing for the new side, so only the stored link is
                                    // reversed.
                                    if (storedRow.indlyorder != 0)
                                    {
                                        hasOutQty = true;
                                        outQtyXml.Append("<Record ");
                                        outQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", storedRow.ptypeid, " "));
                                        outQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", storedRow.indlyorder, " "));
                                        outQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", storedRow.invchtype, " "));
                                        outQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", storedRow.invchcode, " "));
                                        outQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * storedRow.qty, " "));
                                        outQtyXml.Append("/>");
                                    }
                                }
                                // A change in product, store, batch, production date or any of the four
                                // custom keys means the stock moved between two different stock
                                // keys, so a net difference would land on the wrong key.
                                if (!row.ptypeid.Equals(storedRow.ptypeid) || !row.ktypeid.Equals(storedRow.ktypeid) || (!row.blockno.Equals(storedRow.blockno) || (!row.prodate.Equals(storedRow.prodate) || (!row.ftypeid.Equals(storedRow.ftypeid) || (!row.stypeid.Equals(storedRow.stypeid) || (!row.c3typeid.Equals(storedRow.c3typeid) || !row.c4typeid.Equals(storedRow.c4typeid)))))))
                                {
                                    hasStock = true;
                                    // Full reversal across keys. The new key takes the new
                                    // quantity negated and the old key gets the old quantity back.
                                    // Example: old 5 in K1, new 8 in K2 gives Qty=-8 for K2 and
                                    // Qty=5 for K1.
                                    stockQty = -1.0 * row.qty;
                                    stockQtyOther = -1.0 * row.qtyother;
                                    // This first record charges the new key with the current
                                    // quantities, negated as on a first save.
                                    stockXml.Append("<Record ");
                                    stockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", row.ptypeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", row.ktypeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", row.blockno, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", row.prodate, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", row.ftypeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", row.stypeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", row.c3typeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", row.c4typeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", stockQty, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", stockQtyOther, " "));
                                    stockXml.Append("/>");
                                    // This second record returns the stored quantities to the
                                    // stored key, unnegated, which undoes what the earlier save
                                    // took from that key.
                                    stockXml.Append("<Record ");
                                    stockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", storedRow.ptypeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", storedRow.ktypeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", storedRow.blockno, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", storedRow.prodate, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", storedRow.ftypeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", storedRow.stypeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", storedRow.c3typeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", storedRow.c4typeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", storedRow.qty, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", storedRow.qtyother, " "));
                                    stockXml.Append("/>");
                                }
                                else
                                {
                                    // The stock key is unchanged, so one record with the net
                                    // change is enough. This record is written even when the
                                    // change is zero. Example: old 5, new 8 gives Qty=-3.
                                    hasStock = true;
                                    // Example with the other quantity: old qtyother 2 and new
                                    // qtyother 1 give a stockQtyOther of 1, which puts one unit
                                    // back on the same key.
                                    stockQty = -1.0 * (row.qty - storedRow.qty);
                                    stockQtyOther = -1.0 * (row.qtyother - storedRow.qtyother);
                                    stockXml.Append("<Record ");
                                    stockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", row.ptypeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", row.ktypeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", row.blockno, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", row.prodate, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", row.ftypeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", row.stypeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", row.c3typeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", row.c4typeid, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", stockQty, " "));
                                    stockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", stockQtyOther, " "));
                                    stockXml.Append("/>");
                                }
                                // Stops the search once a partner is found, so each current row
                                // pairs with at most one stored row.
                                break;
                            }
                        }
                        // The index advances only when no partner is found at this position,
                        // because a match leaves the loop through break before this line.
                        index++;
                    }
                }
            }
            // Leftover pass. Stored rows still unmarked were deleted in this edit, so each one is
            // fully reversed: the order and inbound write-backs send the old quantity negated, and
            // stock gets the old quantity back positive.
            int storedIndex = 0;
            while (storedIndex < this.FBackBillData.Details.Count)
            {
                if (this.FBackBillData.Details[storedIndex].compared != 1)
                {
                    // Here detail is the stored row, not a current one, so its own link and key
                    // fields decide what gets reversed.
                    detail = this.FBackBillData.Details[storedIndex];
                    if ((detail.sourcedlyorder != 0) && (detail.sourcevchtype == VchType.SaleOrderBill))
                    {
                        hasToQty = true;
                        this.AppendOrderRecord(toQtyXml, detail, -1.0 * detail.qty);
                    }
                    if (detail.indlyorder != 0)
                    {
                        hasOutQty = true;
                        outQtyXml.Append("<Record ");
                        outQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                        outQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detail.indlyorder, " "));
                        outQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detail.invchtype, " "));
                        outQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detail.invchcode, " "));
                        outQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * detail.qty, " "));
                        outQtyXml.Append("/>");
                    }
                    // Every leftover stored row adds a stock record, so a deletion alone is enough
                    // to publish FStockXml.
                    hasStock = true;
                    stockXml.Append("<Record ");
                    stockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                    stockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail.ktypeid, " "));
                    stockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail.blockno, " "));
                    stockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail.prodate, " "));
                    stockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", detail.ftypeid, " "));
                    stockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", detail.stypeid, " "));
                    stockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", detail.c3typeid, " "));
                    stockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", detail.c4typeid, " "));
                    // Stock goes back in with a positive sign because the original save sent this
                    // row's quantity negated.
                    stockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", detail.qty, " "));
                    stockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", detail.qtyother, " "));
                    stockXml.Append("/>");
                }
                storedIndex++;
            }
            detailXml.Append("</Root>");
            toQtyXml.Append("</Root>");
            outQtyXml.Append("</Root>");
            stockXml.Append("</Root>");
            // The detail payload is always replaced. Each side payload is assigned only when at
            // least one record was written; otherwise that field keeps whatever value it already
            // had.
            this.FDetailXml = detailXml.ToString();
            if (hasToQty)
            {
                this.FToQtyXml = toQtyXml.ToString();
            }
            if (hasOutQty)
            {
                this.FOutQtyXml = outQtyXml.ToString();
            }
            if (hasStock)
            {
                this.FStockXml = stockXml.ToString();
            }
        }

        /// <summary>
        /// Builds the payloads that reverse a deleted bill. Compared with a new save, every sign is
        /// flipped: the order and inbound write-backs send the quantity negated, and stock gets the
        /// quantity back positive.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base implementation runs first. This method then replaces FToQtyXml and
            // FOutQtyXml only when it has records for them, and always replaces FStockXml.
            base.FormatDeleteXml(ABillData);
            // This override writes no detail payload, so FDetailXml keeps whatever the base call
            // left in it.
            StringBuilder toQtyXml = new StringBuilder();
            StringBuilder outQtyXml = new StringBuilder();
            StringBuilder stockXml = new StringBuilder();
            bool hasToQty = false;
            bool hasOutQty = false;
            toQtyXml.Append("<Root>");
            outQtyXml.Append("<Root>");
            stockXml.Append("<Root>");
            // The gates are the same as in FormatNewXml: a sale order source with a line number, a
            // nonzero inbound line, and a stock record for every row. Only the signs are opposite.
            // Example: a row of qty 3 gives -3 to the order, -3 to the inbound line and Qty=3 to
            // stock.
            foreach (BillDetail detail in ABillData.Details)
            {
                if ((detail.sourcedlyorder != 0) && (detail.sourcevchtype == VchType.SaleOrderBill))
                {
                    hasToQty = true;
                    // Negated so that the quantity this bill had written back to the source order
                    // line is taken off again.
                    this.AppendOrderRecord(toQtyXml, detail, -1.0 * detail.qty);
                }
                if (detail.indlyorder != 0)
                {
                    hasOutQty = true;
                    outQtyXml.Append("<Record ");
                    outQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                    outQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detail.indlyorder, " "));
                    outQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detail.invchtype, " "));
                    outQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detail.invchcode, " "));
                    // This is the reverse of the positive inbound quantity sent on a first save.
                    outQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", -1.0 * detail.qty, " "));
                    outQtyXml.Append("/>");
                }
                stockXml.Append("<Record ");
                stockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                stockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail.ktypeid, " "));
                stockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail.blockno, " "));
                stockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail.prodate, " "));
                stockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", detail.ftypeid, " "));
                stockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", detail.stypeid, " "));
                stockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", detail.c3typeid, " "));
                stockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", detail.c4typeid, " "));
                // Positive quantities return the stock that the original save had sent negated.
                stockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", detail.qty, " "));
                stockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", detail.qtyother, " "));
                stockXml.Append("/>");
            }
            toQtyXml.Append("</Root>");
            outQtyXml.Append("</Root>");
            stockXml.Append("</Root>");
            // When no row has a matching link, the write-back fields stay as the base call left
            // them.
            if (hasToQty)
            {
                this.FToQtyXml = toQtyXml.ToString();
            }
            if (hasOutQty)
            {
                this.FOutQtyXml = outQtyXml.ToString();
            }
            // Stock is always replaced here, so a bill with no rows gives <Root></Root>.
            this.FStockXml = stockXml.ToString();
        }

        /// <summary>
        /// Chooses between full and difference payloads. The bppNew process type always gets the
        /// full build. Otherwise a bill in modify or browse state gets the difference build, and
        /// every other state falls back to the full build.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base call runs before either build. Both builds then overwrite FDetailXml in
            // every case, so the detail payload always comes from this class.
            base.FormatDetailXml(ABillData);
            // FBillProcessType is checked before BillState, so bppNew takes the full build even
            // when the bill is in modify or browse state.
            if (this.FBillProcessType == TBillProcessType.bppNew)
            {
                this.FormatNewXml(ABillData);
            }
            else if ((this.BillState == TBillState.bsModify) || (this.BillState == TBillState.bsBrowse))
            {
                // The browse state also takes this path, so the stored rows in FBackBillData must
                // be available in that state too.
                this.FormatModifyXml(ABillData);
            }
            else
            {
                // Any other state, combined with a process type other than bppNew, gets the full
                // build and so sends whole quantities rather than differences.
                this.FormatNewXml(ABillData);
            }
        }

        /// <summary>
        /// Builds the payload for a bill kept as a draft. Quantities and amounts keep the signs
        /// they have on screen instead of being negated. The rows also carry ATypeID, MTypeID,
        /// Position, Position2 and DifAtype, which the saved payloads do not, and ProjectID comes
        /// from the row here rather than from the bill.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // The base call runs first, and FDetailXml is replaced as a whole at the end of this
            // method, so any detail payload set by the base call does not survive.
            base.FormatDraftXml(ABillData);
            // A single builder holds both the detail rows and the settlement rows, so they share
            // one <Root> element.
            StringBuilder builder = new StringBuilder();
            builder.Append("<Root>");
            foreach (BillDetail detail in ABillData.Details)
            {
                builder.Append("<Record ");
                builder.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", detail.rowNo, " "));
                builder.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                builder.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                builder.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                builder.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // ATypeID comes from each row here. The settlement rows appended later take it
                // from the settlement record instead.
                builder.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", detail.atypeid, " "));
                builder.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                builder.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                builder.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail.ktypeid, " "));
                builder.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", detail.ktypeid2, " "));
                builder.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                builder.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", detail.projectid, " "));
                builder.Append(this.ReplaceSpecialChar("MTypeID=\"{0}\"{1}", detail.mtypeid, " "));
                builder.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                builder.Append(this.ReplaceSpecialChar("Position=\"{0}\"{1}", detail.position, " "));
                builder.Append(this.ReplaceSpecialChar("Position2=\"{0}\"{1}", detail.position2, " "));
                // DifAtype is filled from orec.
                builder.Append(this.ReplaceSpecialChar("DifAtype=\"{0}\"{1}", detail.orec, " "));
                builder.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail.blockno, " "));
                builder.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail.prodate, " "));
                builder.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", detail.costmode, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", detail.sourcevchcode, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", detail.sourcevchtype, " "));
                builder.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", detail.sourcedlyorder, " "));
                builder.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", detail.unit, " "));
                // Not negated, unlike the saved payloads. A draft stores the values as they were
                // entered.
                builder.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", detail.qty, " "));
                builder.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", detail.price.ToString("0.000000"), " "));
                // Total, DiscountTotal, TaxTotal, Tax_Total and QtyOther also keep the row's sign.
                // Prices use the same six-decimal format as in the saved payloads.
                builder.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", detail.total, " "));
                builder.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", detail.discount, " "));
                builder.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", detail.discountprice.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", detail.discounttotal, " "));
                builder.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", detail.tax, " "));
                builder.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", detail.taxprice.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", detail.taxtotal, " "));
                builder.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", detail.tax_total, " "));
                builder.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", detail.qty2, " "));
                builder.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", detail.invoicetotal, " "));
                builder.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", detail.comment, " "));
                builder.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", detail.usedtype, " "));
                builder.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", detail.pdetail, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", detail.ftypeid, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", detail.stypeid, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", detail.c3typeid, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", detail.c4typeid, " "));
                builder.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", detail.qtyother, " "));
                builder.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", detail.wtypeid, " "));
                // Dlyorder is written as the row holds it, including 0 for rows not yet given a
                // line number.
                builder.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", detail.dlyorder, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", detail.freedom01, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", detail.freedom02, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", detail.freedom03, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", detail.freedom04, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", detail.freedom05, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", detail.freedom06, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", detail.freedom07, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", detail.freedom08, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", detail.freedom09, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", detail.freedom10, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", detail.freedom11, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", detail.freedom12, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", detail.freedom13, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", detail.freedom14.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", detail.freedom15.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", detail.freedom16.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", detail.freedomdatedif, " "));
                builder.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", detail.innumber, " "));
                builder.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detail.invchcode, " "));
                builder.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detail.invchtype, " "));
                builder.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detail.indlyorder, " "));
                builder.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", detail.offerqty, " "));
                builder.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", detail.requiredate, " "));
                builder.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", detail.workhour, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", detail.sourcevchcode2, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", detail.sourcevchtype2, " "));
                builder.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", detail.workgroupid, " "));
                builder.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", detail.workplanvchcode, " "));
                builder.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", detail.finishdate, " "));
                builder.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", detail.leveal, " "));
                builder.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", detail.processtypeid, " "));
                builder.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", detail.nextprocesstypeid, " "));
                builder.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", detail.compact, " "));
                builder.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", detail.currentstep, " "));
                builder.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", detail.allsteps, " "));
                builder.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", detail.datebegin, " "));
                builder.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", detail.timestamp, " "));
                builder.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", detail.fixid, " "));
                builder.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", detail.bomtype, " "));
                builder.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", detail.refill, " "));
                builder.Append(this.ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", detail.btypeothercode, " "));
                builder.Append(this.ReplaceSpecialChar("DetailSign=\"{0}\"{1}", detail.detailsign, " "));
                builder.Append(this.ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", detail.price_unit.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", detail.discountprice_unit.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", detail.taxprice_unit.ToString("0.000000"), " "));
                builder.Append(this.ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", detail.pricetracesign, " "));
                builder.Append("/>");
            }
            // Split settlement rows are appended to the same <Root> after the detail rows. Every
            // attribute a detail row has is filled, either with a fixed default or with a value
            // from the settlement record, so that both kinds of row can be read the same way.
            int i = 0;
            // Settlement rows follow every detail row in list order, starting at index 0. When the
            // list is empty, only the detail rows are written.
            while (i < this.FMulSettledData.Count)
            {
                // Each entry of FMulSettledData must be a TSettledRecord. Any other object makes
                // this cast throw InvalidCastException.
                TSettledRecord record = (TSettledRecord) this.FMulSettledData[i];
                builder.Append("<Record ");
                // RowNo is read from the settlement record, not counted on from the last detail
                // row.
                builder.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", record.RowNo, " "));
                builder.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                builder.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                builder.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                builder.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // ATypeID is the only account id these rows take from the record. The product,
                // store, project, MTypeID and position ids are written as empty strings.
                builder.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", record.ATypeId, " "));
                builder.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                builder.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                builder.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("MTypeID=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                builder.Append(this.ReplaceSpecialChar("Position=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("Position2=\"{0}\"{1}", "", " "));
                // DifAtype is 0 on these rows, where detail rows take it from orec.
                builder.Append(this.ReplaceSpecialChar("DifAtype=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", 0, " "));
                // A settlement row carries money only. Qty and Price are 0, while Unit and
                // Discount are 1, so that Total, DiscountTotal and Tax_Total all equal the settled
                // amount.
                builder.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", 1, " "));
                builder.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", 0, " "));
                // Example: a settled entry of 200 gives Total=200, DiscountTotal=200 and
                // Tax_Total=200, with Qty=0, Price=0 and TaxTotal=0. The amount is written
                // unnegated, as in FormatJsXml.
                builder.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", record.Total, " "));
                builder.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", 1, " "));
                builder.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", record.Total, " "));
                builder.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", record.Total, " "));
                builder.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", "", " "));
                // UsedType 2 is what tells these settlement rows apart from goods rows in the same
                // payload.
                builder.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", 2, " "));
                builder.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", "", " "));
                // Dlyorder and RowNo come from the settlement record, not from a detail row, so
                // they must not collide with the line numbers of the detail rows.
                builder.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", record.DlyOrder, " "));
                // The Freedom fields come from the settlement record with the same formats the
                // detail rows use, including eight decimals for Freedom14 to Freedom16.
                builder.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", record.freedom01, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", record.freedom02, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", record.freedom03, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", record.freedom04, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", record.freedom05, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", record.freedom06, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", record.freedom07, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", record.freedom08, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", record.freedom09, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", record.freedom10, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", record.freedom11, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", record.freedom12, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", record.freedom13, " "));
                builder.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", record.freedom14.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", record.freedom15.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", record.freedom16.ToString("0.00000000"), " "));
                builder.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", record.freedomdatedif, " "));
                builder.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", "", " "));
                // The inbound link fields are 0, like the source fields above, so these rows carry
                // neither an order link nor an inbound link.
                builder.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", "", " "));
                // TimeStamp is written as 0 on these rows, while detail rows pass through their
                // own value.
                builder.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", 0, " "));
                builder.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", "", " "));
                builder.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", "", " "));
                // These rows end at ReFill. They carry no BtypeOtherCode, DetailSign, unit prices
                // or PriceTraceSign attributes.
                builder.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", 0, " "));
                builder.Append("/>");
                // i advances at the end of the body, and Count is read again on each pass.
                i++;
            }
            builder.Append("</Root>");
            // FDetailXml is replaced even when Details and FMulSettledData are both empty, in
            // which case it becomes <Root></Root>.
            this.FDetailXml = builder.ToString();
        }

        /// <summary>
        /// Builds the settlement payload from FMulSettledData. When the list is empty, FJsXml is
        /// left as the base implementation set it.
        /// </summary>
        protected override void FormatJsXml(BillData ABillData)
        {
            // The base call runs first. The settlement payload below replaces FJsXml only when
            // there is at least one entry.
            base.FormatJsXml(ABillData);
            if (this.FMulSettledData.Count > 0)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("<Root>");
                // One record per settled entry, with its row number, line number, account, amount
                // and free fields. Amounts are sent as stored, without negation.
                for (int i = 0; i < this.FMulSettledData.Count; i++)
                {
                    // This is the same cast as in FormatDraftXml, so an entry that is not a
                    // TSettledRecord fails here as well.
                    TSettledRecord record = (TSettledRecord) this.FMulSettledData[i];
                    builder.Append("<Record ");
                    // RowNo, Dlyorder, ATypeID and Total carry the same values as the settlement
                    // rows in the draft payload. Example: an entry with RowNo 5 and an amount of
                    // 200 gives RowNo=5 and Total=200 in both.
                    builder.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", record.RowNo, " "));
                    builder.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", record.DlyOrder, " "));
                    builder.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", record.ATypeId, " "));
                    builder.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", record.Total, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", record.freedom01, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", record.freedom02, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", record.freedom03, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", record.freedom04, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", record.freedom05, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", record.freedom06, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", record.freedom07, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", record.freedom08, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", record.freedom09, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", record.freedom10, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", record.freedom11, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", record.freedom12, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", record.freedom13, " "));
                    // Freedom14 to Freedom16 use eight decimals, matching the detail and draft
                    // payloads.
                    builder.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", record.freedom14.ToString("0.00000000"), " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", record.freedom15.ToString("0.00000000"), " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", record.freedom16.ToString("0.00000000"), " "));
                    builder.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", record.freedomdatedif, " "));
                    builder.Append("/>");
                }
                builder.Append("</Root>");
                // FJsXml is assigned only inside this branch, so each build with entries replaces
                // it completely rather than adding to it.
                this.FJsXml = builder.ToString();
            }
        }

        /// <summary>
        /// The list read by FormatDraftXml and FormatJsXml. The setter replaces the list itself
        /// rather than copying its items, so later changes the caller makes to that list show up in
        /// the next build. Assigning null makes both builders throw when they read Count.
        /// </summary>
        public IList MulSettleData
        {
            get
            {
                // Returns the list itself, so entries a caller adds through this reference are
                // read by the next FormatDraftXml or FormatJsXml call.
                return this.FMulSettledData;
            }
            set
            {
                this.FMulSettledData = value;
            }
        }
    }
}
