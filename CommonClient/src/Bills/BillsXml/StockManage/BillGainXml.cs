/*
 * Turns a stock-gain voucher's rows into up to three XML strings. Each is a Root element of
 * self-closing Record elements: a full row list, quantity changes on linked source order lines,
 * and stock quantity changes. FormatDetailXml chooses between a full-quantity build for new
 * vouchers and a difference build. The difference build pairs current rows with the saved copy in
 * FBackBillData by dlyorder, using each saved row's compared flag to track which saved rows are
 * already paired. Deletion writes the same source-order and stock records as a new voucher with
 * the signs negated, and a draft writes only the row list. Every path hands its result to the
 * inherited FDetailXml, FOutQtyXml and FStockXml fields rather than returning it.
 */
using System;
using System.Text;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsXml.StockManage
{
    /// <summary>
    /// Builds the server XML for a stock-gain voucher. The inherited fields FDetailXml, FOutQtyXml
    /// and FStockXml are filled by the Format* overrides, each of which calls its base version
    /// first.
    /// </summary>
    public class BillGainXml : BillBaseXml
    {
        /// <summary>
        /// The class keeps no state of its own. The voucher type goes unchanged to BillBaseXml, and
        /// everything the Format methods read, such as FBackBillData, FBillProcessType and
        /// BillState, is declared outside this class.
        /// </summary>
        public BillGainXml(int AVchType)
            : base(AVchType)
        { 
        }

        /// <summary>
        /// Builds the XML for a voucher with no saved version. Every row is booked at its full
        /// quantity into the detail, source-order and stock XML.
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            // There is one builder per output string. They are local, so if the loop throws
            // partway nothing half-built reaches the inherited fields; those are assigned only
            // after every Root is closed.
            var LTaDetail = new StringBuilder();
            var LOutQtyXml = new StringBuilder();
            var LStockXml = new StringBuilder();
            // Records whether any row wrote a source-order record. That alone decides below
            // whether FOutQtyXml is replaced at all.
            bool LExitsOrder = false;
            // Each Root is opened before the loop, so an empty Details list still yields
            // "<Root></Root>" in all three builders.
            LTaDetail.Append("<Root>");
            LOutQtyXml.Append("<Root>");
            LStockXml.Append("<Root>");
            // Rows are written in the order Details yields them. Each row adds exactly one record
            // to the detail XML and one to the stock XML, so in this path those two Roots always
            // hold the same number of records.
            foreach (var d in ABillData.Details)
            {
                // The tag is left open here. Each attribute call below adds one name and value
                // pair, and the record is closed with "/>" only after the last attribute.
                LTaDetail.Append("<Record ");
                // Every attribute goes through ReplaceSpecialChar with a format holding two
                // placeholders. {0} takes the value and {1} takes a single space, which keeps each
                // pair apart from the next one inside the tag.
                LTaDetail.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", d.rowNo, " "));
                // Vchcode, Vchtype, Date and Period come from the voucher header, so every record
                // of one voucher repeats the same four values.
                LTaDetail.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LTaDetail.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The bill date is written as yyyy-MM-dd. The three price fields are written with
                // six decimals and Freedom14 to Freedom16 with eight. Other values go through
                // their default formatting.
                LTaDetail.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LTaDetail.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // BTypeID, ETypeID, ProjectID and ETypeID2 are also header values, while KTypeID,
                // KTypeID2 and PTypeID come from the row itself.
                LTaDetail.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                // KTypeID is also part of the stock key written to the stock record below.
                // KTypeID2 appears only in the detail XML.
                LTaDetail.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", d.ktypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", d.ktypeid2, " "));
                LTaDetail.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                LTaDetail.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                LTaDetail.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", d.blockno, " "));
                LTaDetail.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", d.prodate, " "));
                // ProDate and ProduceDate both carry d.prodate.
                LTaDetail.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", d.prodate, " "));
                LTaDetail.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", d.costmode, " "));
                // The Source fields are copied into the detail XML only. The source-order XML is
                // driven solely by the In fields written further down, so changing a Source value
                // never alters what is booked against a source order line.
                LTaDetail.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", d.sourcevchcode, " "));
                LTaDetail.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", d.sourcevchtype, " "));
                LTaDetail.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", d.sourcedlyorder, " "));
                LTaDetail.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", d.unit, " "));
                // Qty goes out with default formatting, unlike the price fields, so it carries
                // whatever digits its type's ToString produces.
                LTaDetail.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", d.qty, " "));
                // The custom format "0.000000" rounds to six decimals and pads with zeros. A price
                // of 12.3456789 becomes 12.345679, and 5 becomes 5.000000. The decimal separator
                // follows the current culture.
                LTaDetail.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", d.price.ToString("0.000000"), " "));
                // Total, DiscountTotal, TaxTotal and Tax_Total are given no format, so only the
                // three unit prices are pinned to six decimals.
                LTaDetail.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", d.total, " "));
                LTaDetail.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", d.discount, " "));
                LTaDetail.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", d.discountprice.ToString("0.000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", d.discounttotal, " "));
                LTaDetail.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", d.tax, " "));
                LTaDetail.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", d.taxprice.ToString("0.000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", d.taxtotal, " "));
                LTaDetail.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", d.tax_total, " "));
                LTaDetail.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", d.qty2, " "));
                LTaDetail.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", d.invoicetotal, " "));
                LTaDetail.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", d.comment, " "));
                LTaDetail.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", d.usedtype, " "));
                LTaDetail.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", d.pdetail, " "));
                // UserDefined01 to UserDefined04 carry ftypeid, stypeid, c3typeid and c4typeid.
                // The stock XML sends the same four values as Custom1 to Custom4.
                LTaDetail.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", d.ftypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", d.stypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", d.c3typeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", d.c4typeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", d.qtyother, " "));
                LTaDetail.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", d.wtypeid, " "));
                // Dlyorder is written as the row holds it. In FormatModifyXml the same field
                // decides whether a row counts as newly added (zero) or gets paired with a saved
                // row.
                LTaDetail.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", d.dlyorder, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", d.freedom01, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", d.freedom02, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", d.freedom03, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", d.freedom04, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", d.freedom05, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", d.freedom06, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", d.freedom07, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", d.freedom08, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", d.freedom09, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", d.freedom10, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", d.freedom11, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", d.freedom12, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", d.freedom13, " "));
                // Freedom14 to Freedom16 use eight decimals, so 0.123456789 becomes 0.12345679 and
                // 2 becomes 2.00000000. Freedom01 to Freedom13 keep default formatting.
                LTaDetail.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", d.freedom14.ToString("0.00000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", d.freedom15.ToString("0.00000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", d.freedom16.ToString("0.00000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", d.freedomdatedif, " "));
                LTaDetail.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", d.innumber, " "));
                // InVchcode, InVchtype and InDlyorder identify the source order line. The same
                // three values, plus PTypeID, make up each source-order record written after this
                // tag.
                LTaDetail.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", d.invchcode, " "));
                LTaDetail.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", d.invchtype, " "));
                LTaDetail.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", d.indlyorder, " "));
                LTaDetail.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", d.offerqty, " "));
                LTaDetail.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", d.requiredate, " "));
                LTaDetail.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", d.workhour, " "));
                LTaDetail.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", d.sourcevchcode2, " "));
                LTaDetail.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", d.sourcevchtype2, " "));
                LTaDetail.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", d.workgroupid, " "));
                LTaDetail.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", d.workplanvchcode, " "));
                LTaDetail.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", d.finishdate, " "));
                LTaDetail.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", d.leveal, " "));
                LTaDetail.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", d.processtypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", d.nextprocesstypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", d.compact, " "));
                LTaDetail.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", d.currentstep, " "));
                LTaDetail.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", d.allsteps, " "));
                LTaDetail.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", d.datebegin, " "));
                LTaDetail.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", d.timestamp, " "));
                LTaDetail.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", d.fixid, " "));
                LTaDetail.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", d.bomtype, " "));
                LTaDetail.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", d.refill, " "));

                // Closing the element here completes one detail record. The source-order and stock
                // records for the same row follow in their own builders.
                LTaDetail.Append("/>");
                // Only rows linked to a source order line (indlyorder nonzero) affect that order's
                // quantity. On a new voucher the full row quantity is sent.
                if (d.indlyorder != 0)
                {
                    // Setting the flag here is what later lets FOutQtyXml be replaced. A voucher
                    // with no linked rows leaves that field as it was before the call.
                    LExitsOrder = true;
                    LOutQtyXml.Append("<Record ");
                    // A source-order record carries only the product, the three In keys and a
                    // quantity. qtyother is never sent to the source order.
                    LOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                    LOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", d.indlyorder, " "));
                    LOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", d.invchtype, " "));
                    LOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", d.invchcode, " "));
                    // On a new voucher the whole row quantity is booked against its source line.
                    // For example, a row of 8 linked to a line writes Qty 8 for that line.
                    LOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", d.qty, " "));
                    LOutQtyXml.Append("/>");
                }

                // Every row produces a stock record at its full qty and qtyother, keyed by
                // product, store, block number, production date and the four custom types.
                LStockXml.Append("<Record ");
                // The eight attributes before Qty form the stock key. FormatModifyXml compares
                // that same key field by field when a saved row is edited.
                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", d.ktypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", d.blockno, " "));
                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", d.prodate, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", d.ftypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", d.stypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", d.c3typeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", d.c4typeid, " "));
                // Qty and QtyOther are written with no sign change. FormatDeleteXml writes the
                // same record with both values negated.
                LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", d.qty, " "));
                LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", d.qtyother, " "));
                LStockXml.Append("/>");
            }
            // The Roots are closed only after the loop, so the per-row records sit directly inside
            // each Root in row order.
            LTaDetail.Append("</Root>");
            LOutQtyXml.Append("</Root>");
            LStockXml.Append("</Root>");
            // FDetailXml is replaced on every call of this path, even when Details is empty.
            FDetailXml = LTaDetail.ToString();
            // FOutQtyXml is set only if some row links to a source order (indlyorder nonzero).
            // FStockXml is always set, even to an empty Root when there are no details.
            if (LExitsOrder)
                FOutQtyXml = LOutQtyXml.ToString();

            FStockXml = LStockXml.ToString();
        }

        /// <summary>
        /// Builds the XML for saving changes to an existing voucher. FDetailXml gets every current
        /// row in full, while the source-order and stock XML carry only the changes against the
        /// saved rows in FBackBillData. Rows are paired by dlyorder.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            // i and r are declared outside both loops because the final loop over unpaired saved
            // rows reuses them. lPrevQty holds the quantity difference of the current pair.
            int i;
            BillDetail r;
            double lPrevQty;

            var LTaDetail = new StringBuilder();
            var LOutQtyXml = new StringBuilder();
            var LStockXml = new StringBuilder();
            bool LExitsOrder = false;
            // Unlike FormatNewXml, the stock XML has its own flag here, because on an edit a row
            // can produce no stock record at all. That happens when a row has a nonzero dlyorder
            // but no saved row matches it.
            bool LExitsFStock = false;
            // The Roots are opened before the saved copy is reset and before either loop. Records
            // from paired rows come first, and reversals of removed rows are appended after them.
            LTaDetail.Append("<Root>");
            LOutQtyXml.Append("<Root>");
            LStockXml.Append("<Root>");
            // ReSetBackBillData runs before pairing, ahead of any read of the compared flags on
            // FBackBillData.Details.
            ReSetBackBillData();
            // Current rows are visited in Details order, and each pairs with at most one saved
            // row, so the order decides which saved row each current row gets when dlyorders
            // repeat. For example, two current rows with dlyorder 3 pair with the first and then
            // the second saved row holding 3.
            foreach (var d in ABillData.Details)
            {
                // The detail record matches FormatNewXml attribute for attribute. Changing one
                // list without the other would make new and edited vouchers send rows of different
                // shape.
                LTaDetail.Append("<Record ");
                LTaDetail.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", d.rowNo, " "));
                LTaDetail.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LTaDetail.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                LTaDetail.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LTaDetail.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                LTaDetail.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", d.ktypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", d.ktypeid2, " "));
                LTaDetail.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                LTaDetail.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                LTaDetail.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", d.blockno, " "));
                LTaDetail.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", d.prodate, " "));
                LTaDetail.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", d.prodate, " "));
                LTaDetail.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", d.costmode, " "));
                LTaDetail.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", d.sourcevchcode, " "));
                LTaDetail.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", d.sourcevchtype, " "));
                LTaDetail.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", d.sourcedlyorder, " "));
                LTaDetail.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", d.unit, " "));
                // The detail XML always carries the full current quantity. Only the source-order
                // and stock XML below carry differences.
                LTaDetail.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", d.qty, " "));
                LTaDetail.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", d.price.ToString("0.000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", d.total, " "));
                LTaDetail.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", d.discount, " "));
                LTaDetail.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", d.discountprice.ToString("0.000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", d.discounttotal, " "));
                LTaDetail.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", d.tax, " "));
                LTaDetail.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", d.taxprice.ToString("0.000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", d.taxtotal, " "));
                LTaDetail.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", d.tax_total, " "));
                LTaDetail.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", d.qty2, " "));
                LTaDetail.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", d.invoicetotal, " "));
                LTaDetail.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", d.comment, " "));
                LTaDetail.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", d.usedtype, " "));
                LTaDetail.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", d.pdetail, " "));
                LTaDetail.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", d.ftypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", d.stypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", d.c3typeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", d.c4typeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", d.qtyother, " "));
                LTaDetail.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", d.wtypeid, " "));
                // The dlyorder written here is the same value tested below to tell a newly added
                // row (zero) from a saved one.
                LTaDetail.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", d.dlyorder, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", d.freedom01, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", d.freedom02, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", d.freedom03, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", d.freedom04, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", d.freedom05, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", d.freedom06, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", d.freedom07, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", d.freedom08, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", d.freedom09, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", d.freedom10, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", d.freedom11, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", d.freedom12, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", d.freedom13, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", d.freedom14.ToString("0.00000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", d.freedom15.ToString("0.00000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", d.freedom16.ToString("0.00000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", d.freedomdatedif, " "));
                LTaDetail.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", d.innumber, " "));
                LTaDetail.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", d.invchcode, " "));
                LTaDetail.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", d.invchtype, " "));
                LTaDetail.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", d.indlyorder, " "));
                LTaDetail.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", d.offerqty, " "));
                LTaDetail.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", d.requiredate, " "));
                LTaDetail.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", d.workhour, " "));
                LTaDetail.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", d.sourcevchcode2, " "));
                LTaDetail.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", d.sourcevchtype2, " "));
                LTaDetail.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", d.workgroupid, " "));
                LTaDetail.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", d.workplanvchcode, " "));
                LTaDetail.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", d.finishdate, " "));
                LTaDetail.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", d.leveal, " "));
                LTaDetail.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", d.processtypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", d.nextprocesstypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", d.compact, " "));
                LTaDetail.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", d.currentstep, " "));
                LTaDetail.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", d.allsteps, " "));
                LTaDetail.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", d.datebegin, " "));
                LTaDetail.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", d.timestamp, " "));
                LTaDetail.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", d.fixid, " "));
                LTaDetail.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", d.bomtype, " "));
                LTaDetail.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", d.refill, " "));

                LTaDetail.Append("/>");
                // A dlyorder of 0 is treated as a row added during this edit. It has no saved
                // counterpart, so it is booked in full, exactly as on a new voucher.
                if (d.dlyorder == 0)
                {
                    // A new row linked to a source line is booked against it for its whole
                    // quantity, the same as in FormatNewXml.
                    if (d.indlyorder != 0)
                    {
                        LExitsOrder = true;
                        LOutQtyXml.Append("<Record ");
                        LOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                        LOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", d.indlyorder, " "));
                        LOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", d.invchtype, " "));
                        LOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", d.invchcode, " "));
                        LOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", d.qty, " "));
                        LOutQtyXml.Append("/>");
                    }
                    // Every added row writes a stock record, so this flag is set whenever the edit
                    // contains at least one added row.
                    LExitsFStock = true;
                    LStockXml.Append("<Record ");
                    LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                    LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", d.ktypeid, " "));
                    LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", d.blockno, " "));
                    LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", d.prodate, " "));
                    LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", d.ftypeid, " "));
                    LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", d.stypeid, " "));
                    LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", d.c3typeid, " "));
                    LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", d.c4typeid, " "));
                    // The full quantity is used, not a difference, because there is no saved row
                    // to subtract.
                    LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", d.qty, " "));
                    LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", d.qtyother, " "));
                    LStockXml.Append("/>");
                }
                else
                {
                    // Rows with a nonzero dlyorder were loaded from the saved voucher, so each one
                    // is paired with the first saved row (FBackBillData) that has the same
                    // dlyorder and has not yet been paired. If no saved row matches, this row adds
                    // nothing to the stock or source-order XML.
                    for (i = 0; i < FBackBillData.Details.Count; i++)
                    {
                        // The compared flag stops one saved row from being paired twice. It also
                        // marks the rows the final loop must not reverse as deleted.
                        if (FBackBillData.Details[i].compared == 1)
                            continue;
                        // r is only a candidate. It takes part in the records below only once its
                        // dlyorder matches.
                        r = FBackBillData.Details[i];
                        // Pairing uses dlyorder alone. Product, store, custom types and source
                        // link may all differ within a pair, and the branches below sort out those
                        // cases.
                        if (d.dlyorder == r.dlyorder)
                        {
                            // The saved row is marked before any record is written. This is what
                            // lets the final loop tell paired rows apart from removed ones.
                            FBackBillData.Details[i].compared = 1;
                            // These are differences, not totals. For example, saved qty 10 and new
                            // qty 12 give 2, so only the 2 extra units are booked. Func.ToQty is
                            // applied to both differences before use.
                            lPrevQty = Func.ToQty(d.qty - r.qty);
                            // The qtyother difference is used only in the stock record, since
                            // source-order records never carry qtyother.
                            double lPrevQty2 = Func.ToQty(d.qtyother - r.qtyother);
                            // The quantity delta is only valid if the row still points at the same
                            // source order line, matched on indlyorder, invchcode and invchtype.
                            // If the link changed, the old link is reversed in full and the new
                            // one is charged in full, in the else branch below.
                            if (d.indlyorder != 0 && d.indlyorder == r.indlyorder && d.invchcode == r.invchcode && d.invchtype == r.invchtype)
                            {
                                // A change under 1e-05 counts as no change, so floating-point
                                // noise never produces a source-order record.
                                if (Math.Abs(lPrevQty) > 1e-05)
                                {
                                    // Only a change above the threshold sets the flag on this
                                    // branch. An unchanged linked row contributes nothing to
                                    // FOutQtyXml.
                                    LExitsOrder = true;
                                    LOutQtyXml.Append("<Record ");
                                    // The three In values here equal the saved row's, as tested
                                    // above. PTypeID is the current row's and is not part of that
                                    // test.
                                    LOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                                    LOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", d.indlyorder, " "));
                                    LOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", d.invchtype, " "));
                                    LOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", d.invchcode, " "));
                                    // The delta can be negative. For example, saved 10 and new 7
                                    // send -3, which gives quantity back to the source order line.
                                    LOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lPrevQty, " "));
                                    LOutQtyXml.Append("/>");
                                }
                            }
                            else
                            {
                                // The else branch is also reached when neither row is linked (both
                                // indlyorder 0). Both checks then fail and nothing is written.
                                // When only the link changed, for example from line A holding
                                // saved 10 to line B with new 12, this writes +12 for B and the
                                // next block writes -10 for A.
                                if (d.indlyorder != 0)
                                {
                                    LExitsOrder = true;
                                    LOutQtyXml.Append("<Record ");
                                    LOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                                    LOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", d.indlyorder, " "));
                                    LOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", d.invchtype, " "));
                                    LOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", d.invchcode, " "));
                                    // The current line is charged the full current quantity,
                                    // because the saved quantity was booked against a different
                                    // line or against none.
                                    LOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", d.qty, " "));
                                    LOutQtyXml.Append("/>");
                                }
                                // This reversal runs even when the current row has no link, so
                                // unlinking a row gives its saved quantity back. For example,
                                // saved qty 6 on line A with no link now writes -6 for A only.
                                if (r.indlyorder != 0)
                                {
                                    LExitsOrder = true;
                                    LOutQtyXml.Append("<Record ");
                                    // The reversal record is built entirely from the saved row,
                                    // including PTypeID, so it lands on the same line and product
                                    // the saved row names.
                                    LOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", r.ptypeid, " "));
                                    LOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", r.indlyorder, " "));
                                    LOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", r.invchtype, " "));
                                    LOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", r.invchcode, " "));
                                    // The old source line gets back the full saved quantity,
                                    // because this row no longer draws from it.
                                    LOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * r.qty, " "));
                                    LOutQtyXml.Append("/>");
                                }
                            }
                            // If any stock key changed (product, store, block number, production
                            // date or one of the four custom types), a net delta would land on the
                            // wrong stock bucket. So the new key gets the full new quantity and the old
                            // key gets the full saved quantity reversed.
                            if (!d.ptypeid.Equals(r.ptypeid) || !d.ktypeid.Equals(r.ktypeid) || !d.blockno.Equals(r.blockno) || !d.prodate.Equals(r.prodate)
                                 || !d.ftypeid.Equals(r.ftypeid) || !d.stypeid.Equals(r.stypeid) || !d.c3typeid.Equals(r.c3typeid)
                                 || !d.c4typeid.Equals(r.c4typeid))
                            {
                                // For example, if the store changed with saved 10 and new 12, this
                                // writes +12 under the new key and then -10 under the old key. The
                                // two records move the stock between buckets rather than booking a
                                // difference of 2.
                                LExitsFStock = true;
                                LStockXml.Append("<Record ");
                                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", d.ktypeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", d.blockno, " "));
                                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", d.prodate, " "));
                                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", d.ftypeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", d.stypeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", d.c3typeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", d.c4typeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", d.qty, " "));
                                LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", d.qtyother, " "));
                                LStockXml.Append("/>");

                                // This second record is built entirely from the saved row's key,
                                // so the reversal hits the bucket the saved row named.
                                LStockXml.Append("<Record ");
                                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", r.ptypeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", r.ktypeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", r.blockno, " "));
                                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", r.prodate, " "));
                                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", r.ftypeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", r.stypeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", r.c3typeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", r.c4typeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * r.qty, " "));
                                // QtyOther is reversed alongside Qty, so both measures leave the
                                // old bucket together.
                                LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * r.qtyother, " "));
                                LStockXml.Append("/>");
                            }
                            else
                            {
                                // The stock key is unchanged, so only the net difference is
                                // booked. This includes a zero difference, which still sets
                                // LExitsFStock.
                                LExitsFStock = true;
                                // The key written here comes from the current row, and it equals
                                // the saved row's key because the comparison above found no
                                // difference.
                                LStockXml.Append("<Record ");
                                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", d.ktypeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", d.blockno, " "));
                                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", d.prodate, " "));
                                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", d.ftypeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", d.stypeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", d.c3typeid, " "));
                                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", d.c4typeid, " "));
                                // lPrevQty already went through Func.ToQty above. Saved 12 and new
                                // 7 write -5, and saved 10 and new 10 write 0 in a record of its
                                // own.
                                LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lPrevQty, " "));
                                LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lPrevQty2, " "));
                                LStockXml.Append("/>");
                            }
                            // Only one saved row is paired per current row.
                            break;
                        }
                    }
                }
            }
            // Any saved row still unpaired was removed from the voucher in this edit. Its full
            // quantity is reversed on both the source order line and stock. This must run after
            // the main loop has set every compared flag.
            for (i = 0; i < FBackBillData.Details.Count; i++)
            {
                if (FBackBillData.Details[i].compared == 1)
                    continue;
                // Any r reaching here was never matched by a current row, so its saved values are
                // the only ones left to reverse.
                r = FBackBillData.Details[i];
                // Only linked removed rows touch the source-order XML. An unlinked removed row
                // writes a stock reversal alone.
                if (r.indlyorder != 0)
                {
                    LExitsOrder = true;
                    LOutQtyXml.Append("<Record ");
                    LOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", r.ptypeid, " "));
                    LOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", r.indlyorder, " "));
                    LOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", r.invchtype, " "));
                    LOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", r.invchcode, " "));
                    // For example, a removed row with saved qty 4 on a linked line writes -4 for
                    // that line.
                    LOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * r.qty, " "));
                    LOutQtyXml.Append("/>");
                }
                // Every removed row reverses its stock, whether or not it was linked.
                LExitsFStock = true;
                LStockXml.Append("<Record ");
                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", r.ptypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", r.ktypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", r.blockno, " "));
                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", r.prodate, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", r.ftypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", r.stypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", r.c3typeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", r.c4typeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * r.qty, " "));
                LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * r.qtyother, " "));
                LStockXml.Append("/>");
            }
            // The Roots are closed after both loops, so the reversals of removed rows follow all
            // records from paired and added rows.
            LTaDetail.Append("</Root>");
            LOutQtyXml.Append("</Root>");
            LStockXml.Append("</Root>");
            FDetailXml = LTaDetail.ToString();
            // FOutQtyXml and FStockXml are assigned only when at least one record was written.
            // Otherwise they keep the value they held before this call, so an edit with no changes
            // sends no empty Root for them. FDetailXml, by contrast, is always replaced with the
            // full row list.
            if (LExitsOrder)
                FOutQtyXml = LOutQtyXml.ToString();
            if (LExitsFStock)
                FStockXml = LStockXml.ToString();
        }

        /// <summary>
        /// An add always uses the full-quantity path. Otherwise the difference path is used only in
        /// the ReadyToModify or Modifyed state, and any other state falls back to full quantities.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base call runs first, so the path chosen below decides the final FDetailXml.
            // FOutQtyXml, and on the edit path also FStockXml, keep any value the base left
            // whenever the chosen path does not assign them.
            base.FormatDetailXml(ABillData);

            // The add check comes first, so a new voucher never reaches FormatModifyXml whatever
            // BillState holds, and FBackBillData is not read for it.
            if (FBillProcessType == TBillProcessType.AddNewBillData)
                FormatNewXml(ABillData);
            else
            {
                if (BillState == TBillState.ReadyToModify || BillState == TBillState.Modifyed)
                    FormatModifyXml(ABillData);
                else
                    FormatNewXml(ABillData);
            }
        }

        /// <summary>
        /// Deleting a voucher reverses every row's full quantity and qtyother with a negated value,
        /// the mirror of FormatNewXml. No detail XML is built here.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base call runs before the records are built. The assignments below therefore
            // override anything it sets in FStockXml, and in FOutQtyXml when some row is linked.
            base.FormatDeleteXml(ABillData);
            var LOutQtyXml = new StringBuilder();
            var LStockXml = new StringBuilder();
            // As in FormatNewXml, only the source-order XML has a flag, and the stock XML is
            // assigned on every call.
            bool LExitsOrder = false;
            LOutQtyXml.Append("<Root>");
            LStockXml.Append("<Root>");
            // Rows come from the BillData passed in, not from FBackBillData. The reversal
            // therefore uses whatever quantities and keys the caller supplies.
            foreach (var d in ABillData.Details)
            {
                // Unlinked rows skip the source-order XML but still get the stock reversal below.
                if (d.indlyorder != 0)
                {
                    LExitsOrder = true;
                    LOutQtyXml.Append("<Record ");
                    LOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                    LOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", d.indlyorder, " "));
                    LOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", d.invchtype, " "));
                    LOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", d.invchcode, " "));
                    // The sign is negated so the source order line gets back what this voucher had
                    // taken from it.
                    LOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * d.qty, " "));
                    LOutQtyXml.Append("/>");
                }

                // Every row reverses its stock, linked or not. For example, a row with qty 5 and
                // qtyother 2 writes Qty -5 and QtyOther -2 under its own stock key.
                LStockXml.Append("<Record ");
                LStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", d.ktypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", d.blockno, " "));
                LStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", d.prodate, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", d.ftypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", d.stypeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", d.c3typeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", d.c4typeid, " "));
                LStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * d.qty, " "));
                LStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * d.qtyother, " "));
                LStockXml.Append("/>");
            }
            LOutQtyXml.Append("</Root>");
            LStockXml.Append("</Root>");
            if (LExitsOrder)
                FOutQtyXml = LOutQtyXml.ToString();

            // An empty Details list still assigns FStockXml as "<Root></Root>", while FOutQtyXml
            // is left unassigned.
            FStockXml = LStockXml.ToString();
        }

        /// <summary>
        /// A draft builds only the detail XML, with no source-order or stock records, so saving a
        /// draft changes neither stock nor linked orders. Unlike the other paths, it also writes
        /// ATypeID, MTypeID, Position, Position2 and DifAtype, and it takes ProjectID from the row
        /// instead of the voucher header.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            base.FormatDraftXml(ABillData);

            var LTaDetail = new StringBuilder();
            // This is the only Root built here, so a draft with no rows still sends an empty Root
            // as its detail XML.
            LTaDetail.Append("<Root>");
            foreach (var d in ABillData.Details)
            {
                LTaDetail.Append("<Record ");
                LTaDetail.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", d.rowNo, " "));
                LTaDetail.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LTaDetail.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                LTaDetail.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LTaDetail.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // ATypeID comes from the row, as do MTypeID, Position and Position2 below.
                LTaDetail.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", d.atypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", d.ktypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", d.ktypeid2, " "));
                LTaDetail.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", d.ptypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", d.projectid, " "));
                LTaDetail.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", d.mtypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                LTaDetail.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", d.position, " "));
                LTaDetail.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", d.position2, " "));
                // The DifAtype attribute takes its value from the row field orec.
                LTaDetail.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", d.orec, " "));
                LTaDetail.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", d.blockno, " "));
                LTaDetail.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", d.prodate, " "));
                LTaDetail.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", d.prodate, " "));
                LTaDetail.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", d.costmode, " "));
                LTaDetail.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", d.sourcevchcode, " "));
                LTaDetail.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", d.sourcevchtype, " "));
                LTaDetail.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", d.sourcedlyorder, " "));
                LTaDetail.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", d.unit, " "));
                // Qty is the full row quantity. This path never reads FBackBillData, so no
                // differences exist here.
                LTaDetail.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", d.qty, " "));
                LTaDetail.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", d.price.ToString("0.000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", d.total, " "));
                LTaDetail.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", d.discount, " "));
                LTaDetail.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", d.discountprice.ToString("0.000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", d.discounttotal, " "));
                LTaDetail.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", d.tax, " "));
                LTaDetail.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", d.taxprice.ToString("0.000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", d.taxtotal, " "));
                LTaDetail.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", d.tax_total, " "));
                LTaDetail.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", d.qty2, " "));
                LTaDetail.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", d.invoicetotal, " "));
                LTaDetail.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", d.comment, " "));
                LTaDetail.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", d.usedtype, " "));
                LTaDetail.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", d.pdetail, " "));
                LTaDetail.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", d.ftypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", d.stypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", d.c3typeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", d.c4typeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", d.qtyother, " "));
                LTaDetail.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", d.wtypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", d.dlyorder, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", d.freedom01, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", d.freedom02, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", d.freedom03, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", d.freedom04, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", d.freedom05, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", d.freedom06, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", d.freedom07, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", d.freedom08, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", d.freedom09, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", d.freedom10, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", d.freedom11, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", d.freedom12, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", d.freedom13, " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", d.freedom14.ToString("0.00000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", d.freedom15.ToString("0.00000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", d.freedom16.ToString("0.00000000"), " "));
                LTaDetail.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", d.freedomdatedif, " "));
                LTaDetail.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", d.innumber, " "));
                LTaDetail.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", d.invchcode, " "));
                LTaDetail.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", d.invchtype, " "));
                LTaDetail.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", d.indlyorder, " "));
                LTaDetail.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", d.offerqty, " "));
                LTaDetail.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", d.requiredate, " "));
                LTaDetail.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", d.workhour, " "));
                LTaDetail.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", d.sourcevchcode2, " "));
                LTaDetail.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", d.sourcevchtype2, " "));
                LTaDetail.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", d.workgroupid, " "));
                LTaDetail.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", d.workplanvchcode, " "));
                LTaDetail.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", d.finishdate, " "));
                LTaDetail.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", d.leveal, " "));
                LTaDetail.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", d.processtypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", d.nextprocesstypeid, " "));
                LTaDetail.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", d.compact, " "));
                LTaDetail.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", d.currentstep, " "));
                LTaDetail.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", d.allsteps, " "));
                LTaDetail.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", d.datebegin, " "));
                LTaDetail.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", d.timestamp, " "));
                LTaDetail.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", d.fixid, " "));
                LTaDetail.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", d.bomtype, " "));
                LTaDetail.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", d.refill, " "));
                LTaDetail.Append("/>");
            }
            LTaDetail.Append("</Root>");
            // Only FDetailXml is assigned in this method. FOutQtyXml and FStockXml keep whatever
            // the base call or an earlier call placed there.
            FDetailXml = LTaDetail.ToString();
        }
    }
}
