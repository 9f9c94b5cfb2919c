/*
 * Turns the lines of a sales order into XML strings for four cases: saving a new order, saving an
 * edited one, deleting one, and saving a draft. FormatDetailXml picks the builder. FormatNewXml
 * writes full line quantities. FormatModifyXml writes only the differences against the saved copy
 * held in FBackBillData. FormatDeleteXml writes negated quantities, and FormatDraftXml writes line
 * records only. The three overrides call their base method first, then assign some of FDetailXml,
 * FToQtyXml and FOutQtyXml, which this class inherits rather than declares. FormatModifyXml needs
 * ReSetBackBillData to clear the compared flags before it pairs current lines with saved lines by
 * dlyorder, and it then makes a second pass over the saved lines that stayed unpaired.
 */
using System;
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;


namespace CommonClient.Bills.BillsXml.SaleManage
{
    /// <summary>
    /// Builds the XML sent for a sales order: one Record per detail line, plus two quantity lists.
    /// FToQtyXml carries changes against the source order lines (SourceDlyorder) and FOutQtyXml
    /// carries changes against the stock-in lines (InDlyorder).
    /// </summary>
    public class BillSaleOrderXml : BillBaseXml
    {
        /// <summary>
        /// AVchType is passed straight to the base class, which holds the document type used when
        /// the XML is built.
        /// </summary>
        public BillSaleOrderXml(int AVchType)
            : base(AVchType)
        {
        }

        #region 灌入到Xml

        /// <summary>
        /// Builds the XML for a document saved for the first time. Each linked line sends its full
        /// quantity as a positive change. For example, a new line of 10 taken from a source order
        /// line adds 10 to that line.
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            // 处理Detail的Xml验证
            StringBuilder loSb = new StringBuilder();
            // Each Record lists the source order line a detail came from. It goes to FToQtyXml
            // only if at least one detail has a source line.
            StringBuilder loSbOrder = new StringBuilder();
            // Each Record lists the stock-in line a detail draws on. It goes to FOutQtyXml only if
            // at least one detail has one.
            StringBuilder loSbQty = new StringBuilder();
            // These flags stop an empty "<Root></Root>" from being assigned. With no linked lines,
            // FToQtyXml and FOutQtyXml keep whatever value they held before this call.
            bool lbFlagOrder = false;
            // lbFlagQty does for loSbQty what lbFlagOrder does for loSbOrder. Both flags start
            // false on every call, so a flag set in an earlier call cannot carry over into this
            // one.
            bool lbFlagQty = false;
            // All three roots are opened before the loop. An order with no detail lines therefore
            // still gives FDetailXml the value "<Root></Root>", and neither quantity flag is set.
            loSb.Append("<Root>");
            loSbOrder.Append("<Root>");
            loSbQty.Append("<Root>");
            // Records are appended in the order Details yields its lines. Nothing here sorts or
            // skips a line, so the detail XML holds exactly one Record per line.
            foreach (BillDetail tmpBillDetail in ABillData.Details)
            {
                // Every detail line gets a Record here, whether or not it is linked to a source
                // order or a stock-in line. The link checks further down only decide what goes
                // into the two quantity lists.
                loSb.Append("<Record ");
                // Every attribute template ends with the separator " " in {1}, so the attributes
                // stay apart inside the Record tag. A template without it would run two attributes
                // together.
                loSb.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", tmpBillDetail.rowNo, " "));
                // Vchcode and Vchtype come from the document header, not from the line, so every
                // Record built in one call repeats the same pair.
                loSb.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                loSb.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The bill date is written as yyyy-MM-dd. The other dates in the record are
                // formatted by ReplaceSpecialChar.
                loSb.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                // Period, BTypeID and ETypeID are also header values copied onto each Record.
                // KTypeID, KTypeID2 and PTypeID below are read from the line itself.
                loSb.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                loSb.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                loSb.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                // KTypeID and KTypeID2 are per-line values, so two lines of the same order can
                // carry different ones.
                loSb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", tmpBillDetail.ktypeid, " "));
                loSb.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", tmpBillDetail.ktypeid2, " "));
                loSb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", tmpBillDetail.ptypeid, " "));
                // ProjectID and ETypeID2 are taken from the header here, so a project set on an
                // individual line is not written in this form.
                loSb.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                loSb.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                loSb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", tmpBillDetail.blockno, " "));
                loSb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", tmpBillDetail.prodate, " "));
                loSb.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", tmpBillDetail.costmode, " "));
                // SourceVchcode, SourceVchtype and SourceDlyorder together name the source order
                // line. SourceDlyorder is also the value tested after the Record to decide whether
                // a Record goes to the order list.
                loSb.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", tmpBillDetail.sourcevchcode, " "));
                loSb.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", tmpBillDetail.sourcevchtype, " "));
                loSb.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", tmpBillDetail.sourcedlyorder, " "));
                loSb.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", tmpBillDetail.unit, " "));
                // Qty is handed over as the raw number, without the fixed format string that Price
                // gets. The stock-in list below passes the same qty field, so both strings carry
                // the quantity in the same form.
                loSb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", tmpBillDetail.qty, " "));
                // Unit prices are written with six fixed decimals so the precision is kept. For
                // example, 1.5 becomes "1.500000".
                loSb.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", tmpBillDetail.price.ToString("0.000000"), " "));
                // Totals, the discount and the tax amounts are passed without a format string.
                // Only the price fields are forced to six decimals.
                loSb.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", tmpBillDetail.total, " "));
                loSb.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", tmpBillDetail.discount, " "));
                loSb.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", tmpBillDetail.discountprice.ToString("0.000000"), " "));
                loSb.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", tmpBillDetail.discounttotal, " "));
                loSb.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", tmpBillDetail.tax, " "));
                loSb.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", tmpBillDetail.taxprice.ToString("0.000000"), " "));
                loSb.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", tmpBillDetail.taxtotal, " "));
                loSb.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", tmpBillDetail.tax_total, " "));
                loSb.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", tmpBillDetail.qty2, " "));
                loSb.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", tmpBillDetail.invoicetotal, " "));
                loSb.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", tmpBillDetail.comment, " "));
                loSb.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", tmpBillDetail.usedtype, " "));
                loSb.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", tmpBillDetail.pdetail, " "));
                // The four UserDefined attributes are filled from ftypeid, stypeid, c3typeid and
                // c4typeid, in that order. Reordering these calls changes which line field the
                // receiver sees under each attribute name.
                loSb.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", tmpBillDetail.ftypeid, " "));
                loSb.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", tmpBillDetail.stypeid, " "));
                loSb.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", tmpBillDetail.c3typeid, " "));
                loSb.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", tmpBillDetail.c4typeid, " "));
                loSb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", tmpBillDetail.qtyother, " "));
                loSb.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", tmpBillDetail.wtypeid, " "));
                // Dlyorder is written straight from the line. FormatModifyXml uses this same field
                // to pair an edited line with its saved copy.
                loSb.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", tmpBillDetail.dlyorder, " "));
                loSb.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", tmpBillDetail.freedom01, " "));
                loSb.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", tmpBillDetail.freedom02, " "));
                loSb.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", tmpBillDetail.freedom03, " "));
                loSb.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", tmpBillDetail.freedom04, " "));
                loSb.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", tmpBillDetail.freedom05, " "));
                loSb.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", tmpBillDetail.freedom06, " "));
                loSb.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", tmpBillDetail.freedom07, " "));
                loSb.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", tmpBillDetail.freedom08, " "));
                loSb.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", tmpBillDetail.freedom09, " "));
                loSb.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", tmpBillDetail.freedom10, " "));
                loSb.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", tmpBillDetail.freedom11, " "));
                loSb.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", tmpBillDetail.freedom12, " "));
                loSb.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", tmpBillDetail.freedom13, " "));
                // Freedom14 to Freedom16 are written with eight fixed decimals, unlike the prices,
                // which use six.
                loSb.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", tmpBillDetail.freedom14.ToString("0.00000000"), " "));
                loSb.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", tmpBillDetail.freedom15.ToString("0.00000000"), " "));
                loSb.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", tmpBillDetail.freedom16.ToString("0.00000000"), " "));
                loSb.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", tmpBillDetail.freedomdatedif, " "));
                // InNumber, InVchcode, InVchtype and InDlyorder describe the stock-in line.
                // InDlyorder is the field the loop tests before it adds anything to loSbQty.
                loSb.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", tmpBillDetail.innumber, " "));
                loSb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", tmpBillDetail.invchcode, " "));
                loSb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", tmpBillDetail.invchtype, " "));
                loSb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", tmpBillDetail.indlyorder, " "));
                loSb.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", tmpBillDetail.offerqty, " "));
                loSb.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", tmpBillDetail.requiredate, " "));
                loSb.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", tmpBillDetail.workhour, " "));
                loSb.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", tmpBillDetail.sourcevchcode2, " "));
                loSb.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", tmpBillDetail.sourcevchtype2, " "));
                loSb.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", tmpBillDetail.workgroupid, " "));
                loSb.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", tmpBillDetail.workplanvchcode, " "));
                loSb.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", tmpBillDetail.finishdate, " "));
                loSb.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", tmpBillDetail.leveal, " "));
                loSb.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", tmpBillDetail.processtypeid, " "));
                loSb.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", tmpBillDetail.nextprocesstypeid, " "));
                loSb.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", tmpBillDetail.compact, " "));
                loSb.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", tmpBillDetail.currentstep, " "));
                loSb.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", tmpBillDetail.allsteps, " "));
                loSb.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", tmpBillDetail.datebegin, " "));
                // TimeStamp is copied from the line like the neighbouring fields, with no
                // conversion in this method.
                loSb.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", tmpBillDetail.timestamp, " "));
                loSb.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", tmpBillDetail.fixid, " "));
                loSb.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", tmpBillDetail.bomtype, " "));
                loSb.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", tmpBillDetail.refill, " "));
                loSb.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", tmpBillDetail.btypeothercode, " "));
                loSb.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", tmpBillDetail.detailsign, " "));
                loSb.Append(ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", tmpBillDetail.pricetracesign, " "));
                loSb.Append(ReplaceSpecialChar("ToDate=\"{0}\"{1}", tmpBillDetail.todate, " "));
                // The three per-unit prices use the same six-decimal format as Price,
                // DiscountPrice and TaxPrice.
                loSb.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", tmpBillDetail.price_unit.ToString("0.000000"), " "));
                loSb.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", tmpBillDetail.discountprice_unit.ToString("0.000000"), " "));
                loSb.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", tmpBillDetail.taxprice_unit.ToString("0.000000"), " "));
                // The Record is closed as a self-closing element, so it holds attributes only and
                // has no child nodes.
                loSb.Append("/>");

                //明细表用于 仓存检查合并的数据
                if (tmpBillDetail.sourcedlyorder != 0)
                {
                    // Setting this flag is what later lets loSbOrder replace FToQtyXml. A line
                    // whose sourcedlyorder is 0 leaves the flag unchanged.
                    lbFlagOrder = true;
                    // On a new document the whole line quantity is the change, because no earlier
                    // value exists to compare against.
                    AppendOrderRecord(loSbOrder, tmpBillDetail, tmpBillDetail.qty);
                }
                // An indlyorder of 0 means the line is not tied to a stock-in line.
                if (tmpBillDetail.indlyorder != 0)
                {
                    lbFlagQty = true;
                    loSbQty.Append("<Record ");
                    loSbQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", tmpBillDetail.ptypeid, " "));
                    loSbQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", tmpBillDetail.indlyorder, " "));
                    loSbQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", tmpBillDetail.invchtype, " "));
                    loSbQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", tmpBillDetail.invchcode, " "));
                    // The full line quantity is sent here. It is the same value that
                    // AppendOrderRecord receives for the order list.
                    loSbQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", tmpBillDetail.qty, " "));
                    loSbQty.Append("/>");
                }
            }

            // All three roots are closed after every line has been visited, so each string holds
            // its Records inside a single Root element.
            loSb.Append("</Root>");
            loSbOrder.Append("</Root>");
            loSbQty.Append("</Root>");
            // FDetailXml is assigned without any flag check, so it is replaced on every call, even
            // when Details is empty.
            FDetailXml = loSb.ToString();
            if (lbFlagOrder)
                FToQtyXml = loSbOrder.ToString();
            if (lbFlagQty)
                FOutQtyXml = loSbQty.ToString();

        }

        /// <summary>
        /// Builds the XML for an existing document that has been edited. Only the differences from
        /// the saved copy in FBackBillData are sent as quantity changes. This keeps the linked
        /// quantities from being counted twice.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            // 处理Detail的Xml验证
            StringBuilder loSb = new StringBuilder();
            // loSbOrder and loSbQty play the same roles as in FormatNewXml. Here they collect
            // changes, which can be positive differences, negative differences or full amounts,
            // depending on how each line compares with its saved copy.
            StringBuilder loSbOrder = new StringBuilder();
            StringBuilder loSbQty = new StringBuilder();
            // Both flags start false. Any Record added to a list sets that list's flag, and that
            // includes the negative reversals written for deleted lines.
            bool lbFlagOrder = false;
            bool lbFlagQty = false;
            // The roots opened here are closed only after the deleted-line pass, so the reversals
            // for removed lines end up in the same strings as the edits.
            loSb.Append("<Root>");
            loSbOrder.Append("<Root>");
            loSbQty.Append("<Root>");
            // This runs before the matching loop. The loop skips saved lines whose compared flag
            // is 1 and sets that flag itself, so the flags must start out cleared.
            ReSetBackBillData();
            // The detail Records in this loop match those of FormatNewXml field for field. Only
            // the handling of the quantity lists differs.
            foreach (BillDetail tmpBillDetail in ABillData.Details)
            {
                loSb.Append("<Record ");
                loSb.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", tmpBillDetail.rowNo, " "));
                loSb.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                loSb.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                loSb.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                loSb.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                loSb.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                loSb.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                loSb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", tmpBillDetail.ktypeid, " "));
                loSb.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", tmpBillDetail.ktypeid2, " "));
                loSb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", tmpBillDetail.ptypeid, " "));
                loSb.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                loSb.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                loSb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", tmpBillDetail.blockno, " "));
                loSb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", tmpBillDetail.prodate, " "));
                loSb.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", tmpBillDetail.costmode, " "));
                loSb.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", tmpBillDetail.sourcevchcode, " "));
                loSb.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", tmpBillDetail.sourcevchtype, " "));
                loSb.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", tmpBillDetail.sourcedlyorder, " "));
                loSb.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", tmpBillDetail.unit, " "));
                // Qty is the edited quantity. The saved quantity is never written to the detail
                // XML; it is used only for the differences below.
                loSb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", tmpBillDetail.qty, " "));
                loSb.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", tmpBillDetail.price.ToString("0.000000"), " "));
                loSb.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", tmpBillDetail.total, " "));
                loSb.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", tmpBillDetail.discount, " "));
                loSb.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", tmpBillDetail.discountprice.ToString("0.000000"), " "));
                loSb.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", tmpBillDetail.discounttotal, " "));
                loSb.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", tmpBillDetail.tax, " "));
                loSb.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", tmpBillDetail.taxprice.ToString("0.000000"), " "));
                loSb.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", tmpBillDetail.taxtotal, " "));
                loSb.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", tmpBillDetail.tax_total, " "));
                loSb.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", tmpBillDetail.qty2, " "));
                loSb.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", tmpBillDetail.invoicetotal, " "));
                loSb.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", tmpBillDetail.comment, " "));
                loSb.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", tmpBillDetail.usedtype, " "));
                loSb.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", tmpBillDetail.pdetail, " "));
                loSb.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", tmpBillDetail.ftypeid, " "));
                loSb.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", tmpBillDetail.stypeid, " "));
                loSb.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", tmpBillDetail.c3typeid, " "));
                loSb.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", tmpBillDetail.c4typeid, " "));
                loSb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", tmpBillDetail.qtyother, " "));
                loSb.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", tmpBillDetail.wtypeid, " "));
                // This is the Dlyorder value that is matched against the lines of FBackBillData
                // further down.
                loSb.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", tmpBillDetail.dlyorder, " "));
                loSb.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", tmpBillDetail.freedom01, " "));
                loSb.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", tmpBillDetail.freedom02, " "));
                loSb.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", tmpBillDetail.freedom03, " "));
                loSb.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", tmpBillDetail.freedom04, " "));
                loSb.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", tmpBillDetail.freedom05, " "));
                loSb.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", tmpBillDetail.freedom06, " "));
                loSb.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", tmpBillDetail.freedom07, " "));
                loSb.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", tmpBillDetail.freedom08, " "));
                loSb.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", tmpBillDetail.freedom09, " "));
                loSb.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", tmpBillDetail.freedom10, " "));
                loSb.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", tmpBillDetail.freedom11, " "));
                loSb.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", tmpBillDetail.freedom12, " "));
                loSb.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", tmpBillDetail.freedom13, " "));
                loSb.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", tmpBillDetail.freedom14.ToString("0.00000000"), " "));
                loSb.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", tmpBillDetail.freedom15.ToString("0.00000000"), " "));
                loSb.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", tmpBillDetail.freedom16.ToString("0.00000000"), " "));
                loSb.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", tmpBillDetail.freedomdatedif, " "));
                loSb.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", tmpBillDetail.innumber, " "));
                loSb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", tmpBillDetail.invchcode, " "));
                loSb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", tmpBillDetail.invchtype, " "));
                loSb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", tmpBillDetail.indlyorder, " "));
                loSb.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", tmpBillDetail.offerqty, " "));
                loSb.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", tmpBillDetail.requiredate, " "));
                loSb.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", tmpBillDetail.workhour, " "));
                loSb.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", tmpBillDetail.sourcevchcode2, " "));
                loSb.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", tmpBillDetail.sourcevchtype2, " "));
                loSb.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", tmpBillDetail.workgroupid, " "));
                loSb.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", tmpBillDetail.workplanvchcode, " "));
                loSb.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", tmpBillDetail.finishdate, " "));
                loSb.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", tmpBillDetail.leveal, " "));
                loSb.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", tmpBillDetail.processtypeid, " "));
                loSb.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", tmpBillDetail.nextprocesstypeid, " "));
                loSb.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", tmpBillDetail.compact, " "));
                loSb.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", tmpBillDetail.currentstep, " "));
                loSb.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", tmpBillDetail.allsteps, " "));
                loSb.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", tmpBillDetail.datebegin, " "));
                loSb.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", tmpBillDetail.timestamp, " "));
                loSb.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", tmpBillDetail.fixid, " "));
                loSb.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", tmpBillDetail.bomtype, " "));
                loSb.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", tmpBillDetail.refill, " "));
                loSb.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", tmpBillDetail.btypeothercode, " "));
                loSb.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", tmpBillDetail.detailsign, " "));
                loSb.Append(ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", tmpBillDetail.pricetracesign, " "));
                loSb.Append(ReplaceSpecialChar("ToDate=\"{0}\"{1}", tmpBillDetail.todate, " "));
                loSb.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", tmpBillDetail.price_unit.ToString("0.000000"), " "));
                loSb.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", tmpBillDetail.discountprice_unit.ToString("0.000000"), " "));
                loSb.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", tmpBillDetail.taxprice_unit.ToString("0.000000"), " "));
                loSb.Append("/>");

                //明细表用于 仓存检查合并的数据
                if (tmpBillDetail.dlyorder == 0)
                {
                    if (tmpBillDetail.sourcedlyorder != 0)
                    {
                        lbFlagOrder = true;
                        AppendOrderRecord(loSbOrder, tmpBillDetail, tmpBillDetail.qty);
                    }
                    if (tmpBillDetail.indlyorder != 0)
                    {
                        lbFlagQty = true;
                        // This is the same Record as in FormatNewXml: PTypeID, the three In fields
                        // and the full qty.
                        loSbQty.Append("<Record ");
                        loSbQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", tmpBillDetail.ptypeid, " "));
                        loSbQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", tmpBillDetail.indlyorder, " "));
                        loSbQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", tmpBillDetail.invchtype, " "));
                        loSbQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", tmpBillDetail.invchcode, " "));
                        loSbQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", tmpBillDetail.qty, " "));
                        loSbQty.Append("/>");
                    }
                }
                else
                {
                    // This finds the saved line with the same dlyorder. Lines already matched are
                    // skipped, so each saved line pairs with at most one current line.
                    for (int i = 0; i < FBackBillData.Details.Count; i++)
                    {
                        // If no unmatched saved line has the same dlyorder, the loop ends without
                        // a match, and this current line adds nothing to either quantity list.
                        if (FBackBillData.Details[i].compared == 1)
                            continue;
                        BillDetail tmpBackBillDetail = FBackBillData.Details[i];
                        // Only dlyorder decides the pairing. The product, source and stock-in
                        // references are compared afterwards and do not affect which saved line is
                        // chosen.
                        if (tmpBillDetail.dlyorder == tmpBackBillDetail.dlyorder)
                        {
                            // Marking the saved line as matched keeps it out of the deleted-line
                            // pass after the main loop.
                            FBackBillData.Details[i].compared = 1;
                            // The change is the new quantity minus the saved one. For example,
                            // saved 10 and new 7 gives -3, which hands 3 back to the linked line.
                            // Saved 10 and new 12 gives +2.
                            double lfDiffQty = Func.ToQty(tmpBillDetail.qty - tmpBackBillDetail.qty);
                            double lfDiffQtyOther = Func.ToQty(tmpBillDetail.qtyother - tmpBackBillDetail.qtyother);
                            // Differences of 0.00001 or less count as no change, so rounding noise
                            // does not produce a Record. This branch is taken only while the
                            // source reference is the same as the saved one.
                            if (tmpBillDetail.sourcedlyorder != 0 && tmpBillDetail.sourcedlyorder == tmpBackBillDetail.sourcedlyorder
                                && tmpBillDetail.sourcevchcode == tmpBackBillDetail.sourcevchcode && Math.Abs(lfDiffQty) > 0.00001)
                            {
                                // Same source line, changed quantity: only the signed difference
                                // is sent. For example, saved 4 and new 9 sends +5. When both
                                // sourcedlyorder values are 0 and sourcevchcode is unchanged,
                                // neither this branch nor the next one runs, and no order Record
                                // is written.
                                lbFlagOrder = true;
                                AppendOrderRecord(loSbOrder, tmpBillDetail, lfDiffQty);
                            }
                            else if (tmpBillDetail.sourcedlyorder != tmpBackBillDetail.sourcedlyorder
                                || tmpBillDetail.sourcevchcode != tmpBackBillDetail.sourcevchcode)
                            {
                                // This branch is reached when sourcedlyorder differs, or when only
                                // sourcevchcode differs. A line that now has a source gets its
                                // full new quantity recorded against that source.
                                if (tmpBillDetail.sourcedlyorder != 0)
                                {
                                    lbFlagOrder = true;
                                    AppendOrderRecord(loSbOrder, tmpBillDetail, tmpBillDetail.qty);
                                }
                                if (tmpBackBillDetail.sourcedlyorder != 0)
                                {
                                    lbFlagOrder = true;
                                    // The saved detail is passed here, not the current one, so the
                                    // Record names the old source reference.
                                    AppendOrderRecord(loSbOrder, tmpBackBillDetail, -1 * tmpBackBillDetail.qty);
                                }
                            }
                            // If the stock-in reference (line, document code and type) is
                            // unchanged, only the quantity difference is sent.
                            if (tmpBillDetail.indlyorder != 0 && tmpBillDetail.indlyorder == tmpBackBillDetail.indlyorder
                                && tmpBillDetail.invchcode == tmpBackBillDetail.invchcode && tmpBillDetail.invchtype == tmpBackBillDetail.invchtype)
                            {
                                // An unchanged quantity on an unchanged stock-in line needs no
                                // Record.
                                if (Math.Abs(lfDiffQty) > 0.00001)
                                {
                                    // lfDiffQty is computed from qty alone, so an edit that
                                    // changes other fields but keeps qty writes no stock-in Record
                                    // on this path.
                                    lbFlagQty = true;
                                    loSbQty.Append("<Record ");
                                    loSbQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", tmpBillDetail.ptypeid, " "));
                                    loSbQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", tmpBillDetail.indlyorder, " "));
                                    loSbQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", tmpBillDetail.invchtype, " "));
                                    loSbQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", tmpBillDetail.invchcode, " "));
                                    // The Record carries the signed difference. For example, saved
                                    // 6 and new 2 on the same stock-in line sends -4.
                                    loSbQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lfDiffQty, " "));
                                    loSbQty.Append("/>");
                                }
                            }
                            else
                            {
                                // The stock-in reference changed. The current stock-in line
                                // receives the full new quantity here.
                                if (tmpBillDetail.indlyorder != 0)
                                {
                                    // This else branch also runs when both indlyorder values are
                                    // 0, but then neither Record below is written. Unlike the
                                    // source check, a different invchtype alone is enough to reach
                                    // this branch.
                                    lbFlagQty = true;
                                    loSbQty.Append("<Record ");
                                    loSbQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", tmpBillDetail.ptypeid, " "));
                                    loSbQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", tmpBillDetail.indlyorder, " "));
                                    loSbQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", tmpBillDetail.invchtype, " "));
                                    loSbQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", tmpBillDetail.invchcode, " "));
                                    // The full current quantity is written here, not lfDiffQty.
                                    loSbQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", tmpBillDetail.qty, " "));
                                    loSbQty.Append("/>");
                                }
                                // The saved stock-in line gets its full saved quantity back as a
                                // negative change. For example, moving 5 from stock-in line A to B
                                // sends -5 for A and +5 for B.
                                if (tmpBackBillDetail.indlyorder != 0)
                                {
                                    lbFlagQty = true;
                                    loSbQty.Append("<Record ");
                                    // The saved line's own fields fill this Record, so it names
                                    // the stock-in line and the product the document drew on
                                    // before the edit.
                                    loSbQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", tmpBackBillDetail.ptypeid, " "));
                                    loSbQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", tmpBackBillDetail.indlyorder, " "));
                                    loSbQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", tmpBackBillDetail.invchtype, " "));
                                    loSbQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", tmpBackBillDetail.invchcode, " "));
                                    loSbQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * tmpBackBillDetail.qty, " "));
                                    loSbQty.Append("/>");
                                }
                            }
                            // Stops at the first match, so later saved lines with the same
                            // dlyorder stay unmatched and are treated as deleted.
                            break;
                        }
                    }
                }
            }
            // Saved lines that no current line matched were removed in this edit. Their whole
            // quantity is reversed.
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                // Only saved lines whose compared flag is not 1 reach the reversal below. The main
                // loop set that flag on every saved line it paired.
                if (FBackBillData.Details[i].compared == 1)
                    continue;
                //剩下的则为删除行，数据回退
                BillDetail tmpBackBillDetail = FBackBillData.Details[i];
                // The saved detail supplies both the reference and the quantity, because a removed
                // line has no current counterpart to read them from.
                if (tmpBackBillDetail.sourcedlyorder != 0)
                {
                    lbFlagOrder = true;
                    // This sends the negative of the saved quantity. For example, a removed line
                    // of 4 sends -4 to its source order line.
                    AppendOrderRecord(loSbOrder, tmpBackBillDetail, -1 * tmpBackBillDetail.qty);
                }
                if (tmpBackBillDetail.indlyorder != 0)
                {
                    lbFlagQty = true;
                    loSbQty.Append("<Record ");
                    loSbQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", tmpBackBillDetail.ptypeid, " "));
                    loSbQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", tmpBackBillDetail.indlyorder, " "));
                    loSbQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", tmpBackBillDetail.invchtype, " "));
                    loSbQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", tmpBackBillDetail.invchcode, " "));
                    loSbQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * tmpBackBillDetail.qty, " "));
                    loSbQty.Append("/>");
                }
            }

            // Both passes are finished before the roots are closed, so edits and reversals share
            // one Root in each list.
            loSb.Append("</Root>");
            loSbOrder.Append("</Root>");
            loSbQty.Append("</Root>");
            // As in FormatNewXml, FDetailXml is replaced unconditionally, while each of the two
            // quantity strings is assigned only if its flag is set.
            FDetailXml = loSb.ToString();
            if (lbFlagOrder)
                FToQtyXml = loSbOrder.ToString();
            if (lbFlagQty)
                FOutQtyXml = loSbQty.ToString();
        }

        /// <summary>
        /// Chooses how the detail XML is built. A new document and any state other than the two
        /// browse states use the full-quantity form. The two browse states use the difference form
        /// against the saved copy. The base method runs first.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // Each helper below assigns FDetailXml after this base call, so the detail XML left in
            // that field is the one built in this class.
            base.FormatDetailXml(ABillData);
            // New-document processing takes priority over the bill state, so the difference form
            // is never used for a new document.
            if (FBillProcessType == TBillProcessType.sppvNew)
            {
                FormatNewXml(ABillData);
            }
            else if (BillState == TBillState.sbsBrowseModify || BillState == TBillState.sbsBrowseNewAdd)
            {
                // FormatModifyXml reads FBackBillData.Details without a null check, so the saved
                // copy has to be loaded already whenever BillState is one of the two browse
                // states.
                FormatModifyXml(ABillData);
            }
            else
            {
                FormatNewXml(ABillData);
            }
        }
        #endregion
        /// <summary>
        /// 格式化删除单据的Xml
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base method runs first. This override adds only the quantity reversal lists.
            base.FormatDeleteXml(ABillData);

            // Unlike FormatModifyXml, this method consults no saved copy. The lines in ABillData
            // are reversed just as they stand.
            StringBuilder loSbOrder = new StringBuilder();
            StringBuilder loSbQty = new StringBuilder();
            // Both flags start false, so a document with no linked lines leaves FToQtyXml and
            // FOutQtyXml untouched by the delete.
            bool lbFlagOrder = false;
            bool lbFlagQty = false;
            
            loSbOrder.Append("<Root>");
            loSbQty.Append("<Root>");
            // Deleting a document returns the full quantity of every linked line. For example, a
            // line of 6 from a source order sends -6. No detail XML is rebuilt here.
            foreach (BillDetail tmpBillDetail in ABillData.Details)
            {
                // The same sourcedlyorder test as on the save path decides which lines are
                // reversed in the order list.
                if (tmpBillDetail.sourcedlyorder != 0)
                {
                    lbFlagOrder = true;
                    // The value is negated so the server subtracts what this document had added.
                    AppendOrderRecord(loSbOrder, tmpBillDetail, -1 * tmpBillDetail.qty);
                }
                if (tmpBillDetail.indlyorder != 0)
                {
                    // A line linked to both a source order and a stock-in line is reversed in both
                    // lists, once in each.
                    lbFlagQty = true;
                    loSbQty.Append("<Record ");
                    loSbQty.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", tmpBillDetail.ptypeid, " "));
                    loSbQty.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", tmpBillDetail.indlyorder, " "));
                    loSbQty.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", tmpBillDetail.invchtype, " "));
                    loSbQty.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", tmpBillDetail.invchcode, " "));
                    loSbQty.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * tmpBillDetail.qty, " "));
                    loSbQty.Append("/>");
                }
            }

            // The roots are closed after the loop, and each string is assigned only if its flag
            // was set during the loop.
            loSbOrder.Append("</Root>");
            loSbQty.Append("</Root>");
            if (lbFlagOrder)
                FToQtyXml = loSbOrder.ToString();
            if (lbFlagQty)
                FOutQtyXml = loSbQty.ToString();

        }

        /// <summary>
        /// 格式化草稿单据的Xml
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // Draft saving builds only the detail XML. No quantity lists are produced, so linked
            // source and stock-in lines are not changed for a draft.
            base.FormatDraftXml(ABillData);

            // 处理Detail的Xml验证
            StringBuilder loSb = new StringBuilder();
            // No quantity builders or flags exist on this path, and FBackBillData is never read.
            // The source and stock-in fields appear only as attributes of the Record.
            loSb.Append("<Root>");
            // One Record is written per detail line, in Details order, inside the same Root
            // wrapper used on the save path.
            foreach (BillDetail tmpBillDetail in ABillData.Details)
            {
                loSb.Append("<Record ");
                loSb.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", tmpBillDetail.rowNo, " "));
                // The header values Vchcode, Vchtype, Date, Period, BTypeID, ETypeID and ETypeID2
                // are repeated on each Record, as on the save path.
                loSb.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                loSb.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The bill date uses the same yyyy-MM-dd form as in the save and edit records.
                loSb.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                loSb.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // The draft record also carries ATypeID, MTypeID, Position, Position2 and
                // DifAtype, which the save and edit records do not write.
                loSb.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", tmpBillDetail.atypeid, " "));
                loSb.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                loSb.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                loSb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", tmpBillDetail.ktypeid, " "));
                loSb.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", tmpBillDetail.ktypeid2, " "));
                loSb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", tmpBillDetail.ptypeid, " "));
                // The draft takes ProjectID from the detail line, whereas the save and edit
                // records take it from the document header.
                loSb.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", tmpBillDetail.projectid, " "));
                loSb.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", tmpBillDetail.mtypeid, " "));
                loSb.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                loSb.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", tmpBillDetail.position, " "));
                loSb.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", tmpBillDetail.position2, " "));
                // DifAtype is filled from the orec field of the detail line.
                loSb.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", tmpBillDetail.orec, " "));
                // From BlockNo onward, the attribute list and its number formats match the save
                // and edit records line for line.
                loSb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", tmpBillDetail.blockno, " "));
                loSb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", tmpBillDetail.prodate, " "));
                loSb.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", tmpBillDetail.costmode, " "));
                loSb.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", tmpBillDetail.sourcevchcode, " "));
                loSb.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", tmpBillDetail.sourcevchtype, " "));
                loSb.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", tmpBillDetail.sourcedlyorder, " "));
                loSb.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", tmpBillDetail.unit, " "));
                loSb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", tmpBillDetail.qty, " "));
                // Price fields keep six decimals here too, so drafts and saved documents write
                // prices in the same form.
                loSb.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", tmpBillDetail.price.ToString("0.000000"), " "));
                loSb.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", tmpBillDetail.total, " "));
                loSb.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", tmpBillDetail.discount, " "));
                loSb.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", tmpBillDetail.discountprice.ToString("0.000000"), " "));
                loSb.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", tmpBillDetail.discounttotal, " "));
                loSb.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", tmpBillDetail.tax, " "));
                loSb.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", tmpBillDetail.taxprice.ToString("0.000000"), " "));
                loSb.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", tmpBillDetail.taxtotal, " "));
                loSb.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", tmpBillDetail.tax_total, " "));
                loSb.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", tmpBillDetail.qty2, " "));
                loSb.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", tmpBillDetail.invoicetotal, " "));
                loSb.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", tmpBillDetail.comment, " "));
                loSb.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", tmpBillDetail.usedtype, " "));
                loSb.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", tmpBillDetail.pdetail, " "));
                loSb.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", tmpBillDetail.ftypeid, " "));
                loSb.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", tmpBillDetail.stypeid, " "));
                loSb.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", tmpBillDetail.c3typeid, " "));
                loSb.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", tmpBillDetail.c4typeid, " "));
                loSb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", tmpBillDetail.qtyother, " "));
                loSb.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", tmpBillDetail.wtypeid, " "));
                // Dlyorder is written as an attribute, but this method does not compare lines with
                // any saved copy.
                loSb.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", tmpBillDetail.dlyorder, " "));
                loSb.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", tmpBillDetail.freedom01, " "));
                loSb.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", tmpBillDetail.freedom02, " "));
                loSb.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", tmpBillDetail.freedom03, " "));
                loSb.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", tmpBillDetail.freedom04, " "));
                loSb.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", tmpBillDetail.freedom05, " "));
                loSb.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", tmpBillDetail.freedom06, " "));
                loSb.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", tmpBillDetail.freedom07, " "));
                loSb.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", tmpBillDetail.freedom08, " "));
                loSb.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", tmpBillDetail.freedom09, " "));
                loSb.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", tmpBillDetail.freedom10, " "));
                loSb.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", tmpBillDetail.freedom11, " "));
                loSb.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", tmpBillDetail.freedom12, " "));
                loSb.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", tmpBillDetail.freedom13, " "));
                // Freedom14 to Freedom16 keep their eight-decimal format in the draft as well.
                loSb.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", tmpBillDetail.freedom14.ToString("0.00000000"), " "));
                loSb.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", tmpBillDetail.freedom15.ToString("0.00000000"), " "));
                loSb.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", tmpBillDetail.freedom16.ToString("0.00000000"), " "));
                loSb.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", tmpBillDetail.freedomdatedif, " "));
                loSb.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", tmpBillDetail.innumber, " "));
                loSb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", tmpBillDetail.invchcode, " "));
                loSb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", tmpBillDetail.invchtype, " "));
                loSb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", tmpBillDetail.indlyorder, " "));
                loSb.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", tmpBillDetail.offerqty, " "));
                loSb.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", tmpBillDetail.requiredate, " "));
                loSb.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", tmpBillDetail.workhour, " "));
                loSb.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", tmpBillDetail.sourcevchcode2, " "));
                loSb.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", tmpBillDetail.sourcevchtype2, " "));
                loSb.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", tmpBillDetail.workgroupid, " "));
                loSb.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", tmpBillDetail.workplanvchcode, " "));
                loSb.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", tmpBillDetail.finishdate, " "));
                loSb.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", tmpBillDetail.leveal, " "));
                loSb.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", tmpBillDetail.processtypeid, " "));
                loSb.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", tmpBillDetail.nextprocesstypeid, " "));
                loSb.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", tmpBillDetail.compact, " "));
                loSb.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", tmpBillDetail.currentstep, " "));
                loSb.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", tmpBillDetail.allsteps, " "));
                loSb.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", tmpBillDetail.datebegin, " "));
                loSb.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", tmpBillDetail.timestamp, " "));
                loSb.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", tmpBillDetail.fixid, " "));
                loSb.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", tmpBillDetail.bomtype, " "));
                loSb.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", tmpBillDetail.refill, " "));
                loSb.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", tmpBillDetail.btypeothercode, " "));
                loSb.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", tmpBillDetail.detailsign, " "));
                loSb.Append(ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", tmpBillDetail.pricetracesign, " "));
                loSb.Append(ReplaceSpecialChar("ToDate=\"{0}\"{1}", tmpBillDetail.todate, " "));
                loSb.Append(ReplaceSpecialChar("Price_Unit=\"{0}\"{1}", tmpBillDetail.price_unit.ToString("0.000000"), " "));
                loSb.Append(ReplaceSpecialChar("DiscountPrice_Unit=\"{0}\"{1}", tmpBillDetail.discountprice_unit.ToString("0.000000"), " "));
                loSb.Append(ReplaceSpecialChar("TaxPrice_Unit=\"{0}\"{1}", tmpBillDetail.taxprice_unit.ToString("0.000000"), " "));
                // Each draft Record is self-closed, like the Records on the other paths.
                loSb.Append("/>");
            }
            // With no detail lines, the draft XML is "<Root></Root>".
            loSb.Append("</Root>");
            // Only FDetailXml is assigned here. FToQtyXml and FOutQtyXml are not touched by this
            // method.
            FDetailXml = loSb.ToString();
        }
        
    }
}
