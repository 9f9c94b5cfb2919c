/*
 * Turns the rows of a stock transfer bill into three XML strings held in inherited fields: detail
 * rows in FDetailXml, inbound batch links in FOutQtyXml, and warehouse movements in FStockXml.
 * FormatDetailXml runs its base version and then takes one of two paths. FormatNewXml posts every
 * row in full. FormatModifyXml compares the edited rows with the saved rows in FBackBillData and
 * posts only differences and reversals. FormatDeleteXml writes movements that cancel a full build,
 * and FormatDraftXml writes detail rows only. FOutQtyXml, and FStockXml during edits, are assigned
 * only when a record exists, so earlier values can survive a call.
 */
using System;
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.StockManage
{
    /// <summary>
    /// Builds the XML payloads for a stock transfer bill. Each detail moves a product from ktypeid
    /// to ktypeid2. The detail, batch-outbound and stock payloads are kept in the fields inherited
    /// from BillBaseXml.
    /// </summary>
    public class BillAllotXml : BillBaseXml
    {
        /// <summary>
        /// The constructor only forwards AVchType to BillBaseXml. This class declares no fields.
        /// FDetailXml, FOutQtyXml, FStockXml, FBackBillData, FBillProcessType and BillState are
        /// used here but declared elsewhere, and the payload fields keep their values from one call
        /// to the next on the same instance.
        /// </summary>
        public BillAllotXml(int AVchType)
            : base(AVchType)
        {
        }

        /// <summary>
        /// Builds the payloads for a document posted for the first time, or one posted whole.
        /// FDetailXml holds every detail attribute. FOutQtyXml holds full-quantity batch links.
        /// FStockXml holds the two stock movements of each row.
        /// </summary>
        void FormatNewXml(BillData ABillData)
        {
            // Despite its name, lStockXml gathers the detail rows that end up in FDetailXml, while
            // lStockXml2 gathers the warehouse movements that end up in FStockXml. With three
            // separate builders, a single pass over the rows can feed all three payloads.
            StringBuilder lStockXml = new StringBuilder();
            StringBuilder lOutQtyXml = new StringBuilder();
            StringBuilder lStockXml2 = new StringBuilder();

            // Starts false and turns true at the first row with a nonzero InDlyorder. Nothing sets
            // it back, so one linked row anywhere in the bill is enough for the outbound payload
            // to be published.
            bool lDlyorderExists = false;
            // All three payloads open their Root element before the loop, so each can be closed
            // and assigned even when no record is added.
            lStockXml.Append("<Root>");
            // The outbound Root is opened unconditionally, but the finished string is used only
            // when lDlyorderExists is true. For a bill with no linked rows, this builder is simply
            // discarded.
            lOutQtyXml.Append("<Root>");
            lStockXml2.Append("<Root>");
            // Rows are written in the order of ABillData.Details. An empty list still yields
            // well-formed Root elements.
            foreach (BillDetail lBillDetail in ABillData.Details)
            {
                // Each attribute is formatted as name="value" followed by a space, so the record
                // is closed with /> with no separator needed.
                lStockXml.Append("<Record ");
                //缺省的字段
                lStockXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", lBillDetail.rowNo, " "));

                // Vchcode, Vchtype, Date, Period, BTypeID, ETypeID, ProjectID and ETypeID2 come
                // from the bill header, so every Record of one bill repeats the same values for
                // them. The remaining attributes come from the current detail row.
                lStockXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}",  ABillData.vchcode, " "));
                lStockXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The bill date is always written as yyyy-MM-dd, independent of the culture's date
                // format.
                lStockXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                lStockXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                lStockXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                // KTypeID and KTypeID2 are the row's two warehouses. The same two values reappear
                // as the KTypeID of the first and second stock record below, which is how the
                // transfer is expressed as a pair of movements.
                lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", lBillDetail.ktypeid2, " "));
                lStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                lStockXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                lStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                // ProDate is handed to ReplaceSpecialChar as it is, without the yyyy-MM-dd pattern
                // applied to the bill date. Its text therefore depends on the field's own type and
                // on how ReplaceSpecialChar formats it.
                lStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                lStockXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", lBillDetail.costmode, " "));
                // SourceVchcode, SourceVchtype and SourceDlyorder are copied from the row as they
                // are. Nothing here checks that the three form a consistent reference.
                lStockXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", lBillDetail.sourcevchcode, " "));
                lStockXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", lBillDetail.sourcevchtype, " "));
                lStockXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", lBillDetail.sourcedlyorder, " "));
                lStockXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", lBillDetail.unit, " "));
                // Qty is passed unformatted, unlike Price, DiscountPrice and TaxPrice, which are
                // turned into six-decimal strings before ReplaceSpecialChar sees them.
                lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetail.qty, " "));
                // Unit prices are fixed to six decimals. A price of 1.5 is sent as 1.500000.
                lStockXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", lBillDetail.price.ToString("0.000000"), " "));//收购价
                // Total, DiscountTotal, TaxTotal and Tax_Total are passed without a format string.
                // Unlike the unit prices, their decimal places are whatever the value and
                // ReplaceSpecialChar produce.
                lStockXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", lBillDetail.total, " "));
                lStockXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", lBillDetail.discount, " "));
                // DiscountPrice uses the same six-decimal pattern as Price, so a value of 2 is
                // written as 2.000000 and a value of 0.1234567 is rounded to 0.123457.
                lStockXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", lBillDetail.discountprice.ToString("0.000000"), " "));//实际单价
                lStockXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", lBillDetail.discounttotal, " "));
                lStockXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", lBillDetail.tax, " "));
                lStockXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", lBillDetail.taxprice.ToString("0.000000"), " "));//税后单价
                lStockXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", lBillDetail.taxtotal, " "));
                lStockXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", lBillDetail.tax_total, " "));
                // Qty2 is written only in the detail payload. The stock payloads move Qty and
                // QtyOther and nothing else.
                lStockXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", lBillDetail.qty2, " "));
                lStockXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", lBillDetail.invoicetotal, " "));
                lStockXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", lBillDetail.comment, " "));
                lStockXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", lBillDetail.usedtype, " "));
                lStockXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", lBillDetail.pdetail, " "));
                // The four custom type IDs are written here as UserDefined01 to UserDefined04.
                // They appear again in the stock payload as Custom1 to Custom4, where, together
                // with PTypeID, BlockNo and ProDate, they identify the stock bucket a movement
                // lands in.
                lStockXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", lBillDetail.stypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                lStockXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                // QtyOther is the second quantity that the stock records move alongside Qty. In
                // the detail payload it is written as the row holds it, while the stock payload
                // writes it with the same sign as Qty on each record.
                lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lBillDetail.qtyother, " "));
                lStockXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", lBillDetail.wtypeid, " "));
                // Dlyorder is the value FormatModifyXml uses to pair an edited row with a saved
                // row in FBackBillData. A Dlyorder of 0 sends a row down the full-posting path
                // there.
                lStockXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", lBillDetail.dlyorder, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", lBillDetail.freedom01, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", lBillDetail.freedom02, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", lBillDetail.freedom03, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", lBillDetail.freedom04, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", lBillDetail.freedom05, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", lBillDetail.freedom06, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", lBillDetail.freedom07, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", lBillDetail.freedom08, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", lBillDetail.freedom09, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", lBillDetail.freedom10, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", lBillDetail.freedom11, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", lBillDetail.freedom12, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", lBillDetail.freedom13, " "));
                // These three values are fixed to eight decimals, unlike the other Freedom fields,
                // which use default formatting.
                lStockXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", lBillDetail.freedom14.ToString("0.00000000"), " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", lBillDetail.freedom15.ToString("0.00000000"), " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", lBillDetail.freedom16.ToString("0.00000000"), " "));
                lStockXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", lBillDetail.freedomdatedif, " "));
                // InNumber, InVchcode, InVchtype and InDlyorder describe the inbound line this row
                // draws from. InVchcode, InVchtype and InDlyorder are repeated in the outbound
                // record below when InDlyorder is nonzero.
                lStockXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", lBillDetail.innumber, " "));
                lStockXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetail.invchcode, " "));
                lStockXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetail.invchtype, " "));
                lStockXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetail.indlyorder, " "));
                lStockXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", lBillDetail.offerqty, " "));
                lStockXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", lBillDetail.requiredate, " "));
                lStockXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", lBillDetail.workhour, " "));
                lStockXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", lBillDetail.sourcevchcode2, " "));
                lStockXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", lBillDetail.sourcevchtype2, " "));
                lStockXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", lBillDetail.workgroupid, " "));
                lStockXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", lBillDetail.workplanvchcode, " "));
                lStockXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", lBillDetail.finishdate, " "));
                lStockXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", lBillDetail.leveal, " "));
                lStockXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", lBillDetail.processtypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", lBillDetail.nextprocesstypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", lBillDetail.compact, " "));
                lStockXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", lBillDetail.currentstep, " "));
                lStockXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", lBillDetail.allsteps, " "));
                lStockXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", lBillDetail.datebegin, " "));
                lStockXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", lBillDetail.timestamp, " "));
                lStockXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", lBillDetail.fixid, " "));
                lStockXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", lBillDetail.bomtype, " "));
                lStockXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", lBillDetail.refill, " "));
                lStockXml.Append("/>");

                // Only rows linked to an inbound batch line, meaning a nonzero InDlyorder, produce
                // an outbound-quantity record. That record carries the full row Qty.
                if (lBillDetail.indlyorder != 0)
                {
                    lDlyorderExists = true;
                    // The outbound record names only the product and the inbound line through
                    // InDlyorder, InVchtype and InVchcode. The warehouses of the transfer are not
                    // part of it.
                    lOutQtyXml.Append("<Record ");
                    lOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                    lOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetail.indlyorder, " "));
                    lOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetail.invchtype, " "));
                    lOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetail.invchcode, " "));
                    // The row's full, positive Qty is posted here. FormatDeleteXml posts -Qty for
                    // the same link, so a bill that is posted and then deleted with unchanged rows
                    // nets to zero on each inbound line.
                    lOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetail.qty, " "));
                    lOutQtyXml.Append("/>");
                }

                // Every detail produces exactly two stock records. The source warehouse ktypeid
                // gets +Qty and +QtyOther, and the target ktypeid2 gets the negated values. Both
                // share the product, batch, production date and custom keys.
                lStockXml2.Append("<Record ");
                // PTypeID, BlockNo, ProDate and Custom1 to Custom4 are the seven keys that
                // FormatModifyXml compares to decide whether a saved row's movement can be
                // adjusted by a difference. KTypeID is compared separately there.
                lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetail.stypeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetail.qty, " "));
                lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lBillDetail.qtyother, " "));
                lStockXml2.Append("/>");
                // The second record repeats every key of the first except KTypeID, which is
                // ktypeid2, and carries both quantities with the sign flipped. The two records of
                // one row therefore always sum to zero across the two warehouses.
                lStockXml2.Append("<Record ");
                lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid2, " "));
                lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetail.stypeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                // The target record negates both quantities. Qty 5 posts as -5 and QtyOther 2
                // posts as -2.
                lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lBillDetail.qty, " "));
                lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * lBillDetail.qtyother, " "));
                lStockXml2.Append("/>");
            }

            lStockXml.Append("</Root>");
            lOutQtyXml.Append("</Root>");
            lStockXml2.Append("</Root>");

            // FDetailXml is replaced on every call, so the detail payload reflects exactly the
            // rows in ABillData, even when that list is empty.
            FDetailXml = lStockXml.ToString();
            // FOutQtyXml is assigned only when some row has a nonzero InDlyorder. Otherwise it
            // keeps its earlier value.
            if (lDlyorderExists)
                FOutQtyXml = lOutQtyXml.ToString();
            // Unlike FOutQtyXml, this is always assigned. With no details it holds just the Root
            // element.
            FStockXml = lStockXml2.ToString();
        }

        /// <summary>
        /// Builds payloads for an edited document so that only the change from the saved version
        /// FBackBillData is posted. The first pass writes all detail rows and handles edited rows.
        /// The third pass reverses saved rows that are no longer present.
        /// </summary>
        void FormatModifyXml(BillData ABillData)
        {
            // The builders play the same roles as in FormatNewXml. Here, though, the outbound and
            // stock builders receive signed differences, full reversals or full postings,
            // depending on how each edited row compares with its saved row.
            StringBuilder lStockXml = new StringBuilder();
            StringBuilder lOutQtyXml = new StringBuilder();
            StringBuilder lStockXml2 = new StringBuilder();

            // Like lDlyorderExists, it is never reset. One stock record written in either pass
            // publishes the whole stock payload, including every other record gathered alongside
            // it.
            bool lDlyorderExists = false;
            // Tracks whether any stock record was written, because an edit that changes no
            // quantities or keys should leave FStockXml untouched.
            bool lStockWritten = false;
            // All three Roots are opened before any pass. The reversals written by the third pass
            // therefore land in the same builders, after the first pass's records, and share one
            // closing tag.
            lStockXml.Append("<Root>");
            lOutQtyXml.Append("<Root>");
            lStockXml2.Append("<Root>");

            //第一遍处理
            ReSetBackBillData();
            // For each edited row the detail record is written first. After that, a row with
            // Dlyorder 0 is posted in full and skips pairing, while any other row looks for an
            // unpaired saved row with the same Dlyorder. The compared marks set during pairing are
            // what the third pass reads after this loop ends.
            foreach (BillDetail lBillDetail in ABillData.Details)
            {
                // Every edited row is written to the detail payload in full, whether or not it
                // changed. Only the stock and outbound payloads carry differences.
                lStockXml.Append("<Record ");
                //缺省的字段
                lStockXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", lBillDetail.rowNo, " "));

                // The detail attributes repeat FormatNewXml's list in the same order, header
                // values included. FormatDraftXml uses the same list with several extra attributes
                // interleaved.
                lStockXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                lStockXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                lStockXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                lStockXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                lStockXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", lBillDetail.ktypeid2, " "));
                lStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                lStockXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                lStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                lStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                lStockXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", lBillDetail.costmode, " "));
                lStockXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", lBillDetail.sourcevchcode, " "));
                lStockXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", lBillDetail.sourcevchtype, " "));
                lStockXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", lBillDetail.sourcedlyorder, " "));
                lStockXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", lBillDetail.unit, " "));
                lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetail.qty, " "));
                lStockXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", lBillDetail.price.ToString("0.000000"), " "));//收购价
                lStockXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", lBillDetail.total, " "));
                lStockXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", lBillDetail.discount, " "));
                lStockXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", lBillDetail.discountprice.ToString("0.000000"), " "));//实际单价
                lStockXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", lBillDetail.discounttotal, " "));
                lStockXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", lBillDetail.tax, " "));
                lStockXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", lBillDetail.taxprice.ToString("0.000000"), " "));//税后单价
                lStockXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", lBillDetail.taxtotal, " "));
                lStockXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", lBillDetail.tax_total, " "));
                lStockXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", lBillDetail.qty2, " "));
                lStockXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", lBillDetail.invoicetotal, " "));
                lStockXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", lBillDetail.comment, " "));
                lStockXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", lBillDetail.usedtype, " "));
                lStockXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", lBillDetail.pdetail, " "));
                lStockXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", lBillDetail.stypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                lStockXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lBillDetail.qtyother, " "));
                lStockXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", lBillDetail.wtypeid, " "));
                // The detail record is written before the branch below. A row whose Dlyorder
                // matches no saved row therefore still appears in FDetailXml, even though it
                // produces no stock or outbound record.
                lStockXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", lBillDetail.dlyorder, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", lBillDetail.freedom01, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", lBillDetail.freedom02, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", lBillDetail.freedom03, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", lBillDetail.freedom04, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", lBillDetail.freedom05, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", lBillDetail.freedom06, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", lBillDetail.freedom07, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", lBillDetail.freedom08, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", lBillDetail.freedom09, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", lBillDetail.freedom10, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", lBillDetail.freedom11, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", lBillDetail.freedom12, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", lBillDetail.freedom13, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", lBillDetail.freedom14.ToString("0.00000000"), " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", lBillDetail.freedom15.ToString("0.00000000"), " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", lBillDetail.freedom16.ToString("0.00000000"), " "));
                lStockXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", lBillDetail.freedomdatedif, " "));
                lStockXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", lBillDetail.innumber, " "));
                lStockXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetail.invchcode, " "));
                lStockXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetail.invchtype, " "));
                // The inbound link is written to the detail payload whatever happens below.
                // Whether an outbound record follows depends on the Dlyorder branch and on the
                // comparison with the saved row.
                lStockXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetail.indlyorder, " "));
                lStockXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", lBillDetail.offerqty, " "));
                lStockXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", lBillDetail.requiredate, " "));
                lStockXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", lBillDetail.workhour, " "));
                lStockXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", lBillDetail.sourcevchcode2, " "));
                lStockXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", lBillDetail.sourcevchtype2, " "));
                lStockXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", lBillDetail.workgroupid, " "));
                lStockXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", lBillDetail.workplanvchcode, " "));
                lStockXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", lBillDetail.finishdate, " "));
                lStockXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", lBillDetail.leveal, " "));
                lStockXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", lBillDetail.processtypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", lBillDetail.nextprocesstypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", lBillDetail.compact, " "));
                lStockXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", lBillDetail.currentstep, " "));
                lStockXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", lBillDetail.allsteps, " "));
                lStockXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", lBillDetail.datebegin, " "));
                lStockXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", lBillDetail.timestamp, " "));
                lStockXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", lBillDetail.fixid, " "));
                lStockXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", lBillDetail.bomtype, " "));
                lStockXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", lBillDetail.refill, " "));
                lStockXml.Append("/>");

                //从从单明细表进来的不需要记FIFO进库存
                if (lBillDetail.dlyorder == 0)
                {
                    // With Dlyorder 0 the row has no saved counterpart to subtract, so everything
                    // is posted in full exactly as FormatNewXml would. The full Qty goes against a
                    // linked inbound line, and a full pair of stock records is written.
                    if (lBillDetail.indlyorder != 0)
                    {
                        lDlyorderExists = true;
                        lOutQtyXml.Append("<Record ");
                        lOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                        lOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetail.indlyorder, " "));
                        lOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetail.invchtype, " "));
                        lOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetail.invchcode, " "));
                        lOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetail.qty, " "));
                        lOutQtyXml.Append("/>");
                    }
                    // Set unconditionally in this branch, so a row with Dlyorder 0 publishes
                    // FStockXml even when its Qty and QtyOther are both 0.
                    lStockWritten = true;
                    //输出仓，负数
                    lStockXml2.Append("<Record ");
                    lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                    lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid, " "));
                    lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                    lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                    lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                    lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetail.stypeid, " "));
                    lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                    lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                    // As in FormatNewXml, ktypeid gets +Qty here and ktypeid2 gets -Qty in the
                    // next record. For Qty 4 the pair is 4 and -4.
                    lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetail.qty, " "));
                    lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lBillDetail.qtyother, " "));
                    lStockXml2.Append("/>");
                    //输入仓，正数
                    lStockXml2.Append("<Record ");
                    lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                    lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid2, " "));
                    lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                    lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                    lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                    lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetail.stypeid, " "));
                    lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                    lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                    lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lBillDetail.qty, " "));
                    lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * lBillDetail.qtyother, " "));
                    lStockXml2.Append("/>");
                    // Skips the pairing loop, which would otherwise compare this Dlyorder of 0
                    // against saved rows.
                    continue;
                }
                //第二遍循环，也可以直接调用第二清处理
                for (int i = 0; i < FBackBillData.Details.Count; i++)
                {
                    // A saved row already paired with an earlier edited row is skipped, so each
                    // saved row is matched at most once even if several edited rows share its
                    // Dlyorder.
                    if (FBackBillData.Details[i].compared == 1)
                        continue;
                    // Reaching here means the saved row is still unpaired. Saved rows are tried in
                    // list order, so when several unpaired saved rows share a Dlyorder, the
                    // earliest one is taken.
                    BillDetail lOldBillDetail = FBackBillData.Details[i];
                    // Rows are paired only by Dlyorder. If an edited row with a nonzero Dlyorder
                    // finds no uncompared saved row, the loop ends without writing any outbound or
                    // stock record for it.
                    if (lBillDetail.dlyorder == lOldBillDetail.dlyorder)
                    {
                        // The mark has two jobs. It stops a later edited row from pairing with
                        // this saved row, and it keeps the third pass from reversing it as a
                        // deleted row.
                        FBackBillData.Details[i].compared = 1;

                        // The difference is new minus saved. For example, saved 10 and edited 7
                        // give -3; saved 4 and edited 6 give +2. The signed value is reused below
                        // for both the batch-linked outbound record and the stock records.
                        double lQty = lBillDetail.qty - lOldBillDetail.qty;                //差量
                        // QtyOther gets its own difference in the same way, so saved 3 and edited
                        // 1 give -2. lQty also drives the outbound difference below. Neither
                        // difference is used when the seven keys change, because that branch
                        // reposts full quantities.
                        double lQtyOther = lBillDetail.qtyother - lOldBillDetail.qtyother;          //差量2

                        //生成表97，source_B。负数为增加出库量，正数为减少出库量
                        //判断是否需要记录本次与前次的出入库量
                        if (lBillDetail.indlyorder != 0 && lBillDetail.indlyorder == lOldBillDetail.indlyorder
                            && lBillDetail.invchcode == lOldBillDetail.invchcode && lBillDetail.invchtype == lOldBillDetail.invchtype)
                        {
                            // Only a change larger than 0.00001 is posted, so rounding noise
                            // between two equal quantities produces no record. For example, saved
                            // Qty 10 and edited Qty 7 give lQty = -3, and -3 is posted against the
                            // same inbound batch.
                            if (Math.Abs(lQty) > 0.00001)
                            {
                                // Reached only when the edited and saved rows point at the same
                                // inbound line, meaning the same nonzero InDlyorder and the same
                                // InVchcode and InVchtype. Saved 10 and edited 12 post +2 against
                                // that line, while saved 10 and edited 10 post nothing.
                                lDlyorderExists = true;
                                lOutQtyXml.Append("<Record ");
                                lOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                                lOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetail.indlyorder, " "));
                                lOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetail.invchtype, " "));
                                lOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetail.invchcode, " "));
                                // lQty can be negative. Of all the outbound records in this class,
                                // this is the only one whose Qty is a difference rather than a
                                // full quantity or its negation.
                                lOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lQty, " "));
                                lOutQtyXml.Append("/>");
                            }
                        }
                        else
                        {
                            // A row that loses its link posts nothing for the new side, because
                            // its InDlyorder is now 0.
                            if (lBillDetail.indlyorder != 0)
                            {
                                // Here the link changed, or at least one side has none. A linked
                                // edited row posts its full new Qty against its new inbound line,
                                // and the block below takes the full saved Qty back from the old
                                // one. Saved 10 on line A and edited 7 on line B post +7 on B and
                                // -10 on A. When both rows have InDlyorder 0, neither record is
                                // written.
                                lDlyorderExists = true;
                                lOutQtyXml.Append("<Record ");
                                lOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                                lOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetail.indlyorder, " "));
                                lOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetail.invchtype, " "));
                                lOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetail.invchcode, " "));
                                lOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetail.qty, " "));
                                lOutQtyXml.Append("/>");
                            }
                            // The saved link is undone only if there was one, so a row that gains
                            // a link for the first time posts only the new full quantity.
                            if (lOldBillDetail.indlyorder != 0)
                            {
                                // The reversing record takes PTypeID and the link keys from the
                                // saved row. It therefore lands on the inbound line the saved row
                                // was posted against, even if the product changed too.
                                lDlyorderExists = true;
                                lOutQtyXml.Append("<Record ");
                                lOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lOldBillDetail.ptypeid, " "));
                                lOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lOldBillDetail.indlyorder, " "));
                                lOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lOldBillDetail.invchtype, " "));
                                lOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lOldBillDetail.invchcode, " "));
                                // -saved Qty: saved 10 on line A posts -10 on A, cancelling the
                                // +10 that the original posting wrote there.
                                lOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lOldBillDetail.qty, " "));
                                lOutQtyXml.Append("/>");
                            }
                        }
                        // A change in any of these seven keys makes the row a different stock
                        // bucket, so a difference cannot be posted. Equals is called on the edited
                        // row's values, so those values must not be null here.
                        if (!lBillDetail.ptypeid.Equals(lOldBillDetail.ptypeid)
                            || !lBillDetail.blockno.Equals(lOldBillDetail.blockno)
                            || !lBillDetail.prodate.Equals(lOldBillDetail.prodate)
                            || !lBillDetail.ftypeid.Equals(lOldBillDetail.ftypeid)
                            || !lBillDetail.stypeid.Equals(lOldBillDetail.stypeid)
                            || !lBillDetail.c3typeid.Equals(lOldBillDetail.c3typeid)
                            || !lBillDetail.c4typeid.Equals(lOldBillDetail.c4typeid)
                            )
                        {
                            // This writes four records: the new source gets +new Qty, the saved
                            // source gets -saved Qty, the new target gets -new Qty and the saved
                            // target gets +saved Qty. For example, saved 10 and edited 8 in the
                            // same warehouses net to -2 on the source and +2 on the target.
                            lStockWritten = true;
                            //输入新仓，则先退出原有的仓库

                            //退出旧仓的数量
                            lStockXml2.Append("<Record ");
                            // lQty and lQtyOther are not used in this branch. The edited row is
                            // posted with its full quantities and the saved row is reversed with
                            // its full quantities, even if Qty itself did not change.
                            lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                            lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetail.stypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                            // +new Qty goes on the edited row's ktypeid with the edited keys. If
                            // the edited Qty is 0, this record is still written and carries 0.
                            lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetail.qty, " "));
                            lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lBillDetail.qtyother, " "));
                            lStockXml2.Append("/>");
                            //退出旧仓的数量
                            lStockXml2.Append("<Record ");
                            // Every key of this reversing record, KTypeID included, comes from the
                            // saved row. The old bucket is therefore cleared even when it differs
                            // from the new one in several keys at once.
                            lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lOldBillDetail.ptypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lOldBillDetail.ktypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lOldBillDetail.blockno, " "));
                            lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lOldBillDetail.prodate, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lOldBillDetail.ftypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lOldBillDetail.stypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lOldBillDetail.c3typeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lOldBillDetail.c4typeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lOldBillDetail.qty, " "));
                            lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * lOldBillDetail.qtyother, " "));
                            lStockXml2.Append("/>");

                            //同时将新仓也加上该数量
                            lStockXml2.Append("<Record ");
                            // The new target record uses the edited row's ktypeid2 and keys with
                            // -new Qty. Together, the four records equal a full posting of the new
                            // row plus a full reversal of the saved row.
                            lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid2, " "));
                            lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                            lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetail.stypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lBillDetail.qty, " "));
                            lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * lBillDetail.qtyother, " "));
                            lStockXml2.Append("/>");
                            //输入旧仓的数量
                            lStockXml2.Append("<Record ");
                            // +saved Qty on the saved ktypeid2 cancels the -saved Qty that
                            // warehouse received when the saved row was posted. With saved Qty 10
                            // and edited Qty 8, the four records are +8, -10, -8 and +10.
                            lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lOldBillDetail.ptypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lOldBillDetail.ktypeid2, " "));
                            lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lOldBillDetail.blockno, " "));
                            lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lOldBillDetail.prodate, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lOldBillDetail.ftypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lOldBillDetail.stypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lOldBillDetail.c3typeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lOldBillDetail.c4typeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lOldBillDetail.qty, " "));
                            lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lOldBillDetail.qtyother, " "));
                            lStockXml2.Append("/>");
                        }
                        else if (!lBillDetail.ktypeid.Equals(lOldBillDetail.ktypeid) || !lBillDetail.ktypeid2.Equals(lOldBillDetail.ktypeid2))
                        {
                            // These record which side was already reposted in full, so that the
                            // difference records below are written only for the unchanged side.
                            bool lOutWritten = false;
                            bool lInWritten = false;
                            // Reached when all seven keys are equal but at least one warehouse
                            // changed. Take saved ktypeid A, ktypeid2 T and Qty 10, edited to
                            // ktypeid B, ktypeid2 T and Qty 12. A gets -10 and B gets +12 from the
                            // block below, and T gets -2 from the difference record because its
                            // side was not reposted in full.
                            lStockWritten = true;
                            //输出仓改变了,退出原来的仓库
                            if (!lBillDetail.ktypeid.Equals(lOldBillDetail.ktypeid))
                            {
                                lOutWritten = true;
                                //退出旧仓的数量
                                lStockXml2.Append("<Record ");
                                lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                                lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetail.stypeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                                // +new Qty goes on the new ktypeid, and the next record takes
                                // -saved Qty off the saved ktypeid. Keys other than KTypeID are
                                // equal on both rows in this branch, so only the warehouse differs
                                // between the two records.
                                lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetail.qty, " "));
                                lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lBillDetail.qtyother, " "));
                                lStockXml2.Append("/>");
                                //退出旧仓的数量
                                lStockXml2.Append("<Record ");
                                lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lOldBillDetail.ptypeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lOldBillDetail.ktypeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lOldBillDetail.blockno, " "));
                                lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lOldBillDetail.prodate, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lOldBillDetail.ftypeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lOldBillDetail.stypeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lOldBillDetail.c3typeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lOldBillDetail.c4typeid, " "));
                                // -saved Qty on the saved ktypeid: for a saved Qty of 10 this
                                // writes -10 there, undoing the +10 the source received at
                                // posting.
                                lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lOldBillDetail.qty, " "));
                                lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * lOldBillDetail.qtyother, " "));
                                lStockXml2.Append("/>");
                            }

                            //输入仓改变了
                            if (!lBillDetail.ktypeid2.Equals(lOldBillDetail.ktypeid2))
                            {
                                lInWritten = true;
                                //退出旧仓的数量
                                lStockXml2.Append("<Record ");
                                // For a changed ktypeid2 the signs are the reverse of the source
                                // side: -new Qty on the new ktypeid2 and +saved Qty on the saved
                                // one. Saved 10 into T and edited 10 into U give +10 on T and -10
                                // on U.
                                lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid2, " "));
                                lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                                lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetail.stypeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lBillDetail.qty, " "));
                                lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * lBillDetail.qtyother, " "));
                                lStockXml2.Append("/>");
                                //退出旧仓的数量
                                lStockXml2.Append("<Record ");
                                lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lOldBillDetail.ptypeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lOldBillDetail.ktypeid2, " "));
                                lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lOldBillDetail.blockno, " "));
                                lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lOldBillDetail.prodate, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lOldBillDetail.ftypeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lOldBillDetail.stypeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lOldBillDetail.c3typeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lOldBillDetail.c4typeid, " "));
                                lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lOldBillDetail.qty, " "));
                                lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lOldBillDetail.qtyother, " "));
                                lStockXml2.Append("/>");
                            }
                            //输出新仓
                            if (Math.Abs(lQty) > 0 || Math.Abs(lQtyOther) > 0)
                            {
                                // Difference records are written only when Qty or QtyOther changed
                                // at all. Any nonzero difference counts here, without the 0.00001
                                // margin used for the outbound record. A side already reposted in
                                // full is skipped so that its quantity is not counted twice.
                                if (!lOutWritten)
                                {
                                    // Written only when the source warehouse did not change.
                                    // ktypeid is then the same on both rows, and the difference
                                    // alone adjusts it.
                                    lStockXml2.Append("<Record ");
                                    lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}",
                                        lBillDetail.ptypeid, " "));
                                    lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}",
                                        lBillDetail.ktypeid, " "));
                                    lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}",
                                        lBillDetail.blockno, " "));
                                    lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}",
                                        lBillDetail.prodate, " "));
                                    lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}",
                                        lBillDetail.ftypeid, " "));
                                    lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}",
                                        lBillDetail.stypeid, " "));
                                    lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}",
                                        lBillDetail.c3typeid, " "));
                                    lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}",
                                        lBillDetail.c4typeid, " "));
                                    // The source side gets the signed difference. Saved 10 and
                                    // edited 12 give +2.
                                    lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lQty, " "));
                                    lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}",
                                        lQtyOther, " "));
                                    lStockXml2.Append("/>");
                                }
                                // If both warehouses changed, both flags are true and no
                                // difference record is written, because the full records above
                                // already carry the new quantities.
                                if (!lInWritten)
                                {
                                    lStockXml2.Append("<Record ");
                                    lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}",
                                        lBillDetail.ptypeid, " "));
                                    lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}",
                                        lBillDetail.ktypeid2, " "));
                                    lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}",
                                        lBillDetail.blockno, " "));
                                    lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}",
                                        lBillDetail.prodate, " "));
                                    lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}",
                                        lBillDetail.ftypeid, " "));
                                    lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}",
                                        lBillDetail.stypeid, " "));
                                    lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}",
                                        lBillDetail.c3typeid, " "));
                                    lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}",
                                        lBillDetail.c4typeid, " "));
                                    // The target side gets the negated difference, so a Qty change
                                    // of +2 posts -2 here.
                                    lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lQty, " "));
                                    lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}",
                                        -1 * lQtyOther, " "));
                                    lStockXml2.Append("/>");
                                }
                            }
                        }
                        else if (Math.Abs(lQty) > 0 || Math.Abs(lQtyOther) > 0)
                        {
                            // All keys and both warehouses are unchanged, so only the difference
                            // moves. Saved 10 and edited 7 give lQty -3, so ktypeid gets -3 and
                            // ktypeid2 gets +3. If neither quantity changed, this row adds no
                            // stock record and leaves lStockWritten as it was.
                            lStockWritten = true;
                            //输出仓，负数
                            lStockXml2.Append("<Record ");
                            // Both records use the edited row's keys, which in this branch equal
                            // the saved row's keys and warehouses.
                            lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                            lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetail.stypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lQty, " "));
                            lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lQtyOther, " "));
                            lStockXml2.Append("/>");
                            //输入仓，正数
                            lStockXml2.Append("<Record ");
                            lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid2, " "));
                            lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                            lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetail.stypeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                            lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                            // The target side takes the difference negated. For lQty -3 and
                            // lQtyOther 1, this writes 3 and -1.
                            lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lQty, " "));
                            lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * lQtyOther, " "));
                            lStockXml2.Append("/>");
                        }
                        // Only the first matching saved row is used. Without the break, a second
                        // saved row with the same Dlyorder would be consumed and then missed by
                        // the third pass.
                        break;
                    }
                }
            }

            //第三遍
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                // Saved rows still unmarked after the first pass are reversed as deleted. Pairing
                // is one to one, so this includes a saved row whose Dlyorder matched only edited
                // rows that had already paired with an earlier saved row.
                if (FBackBillData.Details[i].compared == 1)
                    continue;
                BillDetail lOldBillDetail = FBackBillData.Details[i];
                // Returns the saved row's outbound quantity to its inbound batch by posting minus
                // the saved Qty.
                if (lOldBillDetail.indlyorder != 0)
                {
                    // The link is undone with the saved row's own keys and -saved Qty. This is the
                    // same record the first pass writes when a saved link is replaced.
                    lDlyorderExists = true;
                    lOutQtyXml.Append("<Record ");
                    lOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lOldBillDetail.ptypeid, " "));
                    lOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lOldBillDetail.indlyorder, " "));
                    lOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lOldBillDetail.invchtype, " "));
                    lOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lOldBillDetail.invchcode, " "));
                    lOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lOldBillDetail.qty, " "));
                    lOutQtyXml.Append("/>");
                }
                // The signs are the opposite of a new document: the source gets -saved Qty and the
                // target gets +saved Qty, so together they cancel the saved posting.
                lStockWritten = true;
                //定义红字Row
                lStockXml2.Append("<Record ");
                lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lOldBillDetail.ptypeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lOldBillDetail.ktypeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lOldBillDetail.blockno, " "));
                lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lOldBillDetail.prodate, " "));
                lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lOldBillDetail.ftypeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lOldBillDetail.stypeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lOldBillDetail.c3typeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lOldBillDetail.c4typeid, " "));
                // Saved Qty 6 moved from A to T is reversed as -6 on A and +6 on T, the exact
                // opposite of what FormatNewXml wrote for it.
                lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lOldBillDetail.qty, " "));
                lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * lOldBillDetail.qtyother, " "));
                lStockXml2.Append("/>");
                lStockXml2.Append("<Record ");
                lStockXml2.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lOldBillDetail.ptypeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lOldBillDetail.ktypeid2, " "));
                lStockXml2.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lOldBillDetail.blockno, " "));
                lStockXml2.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lOldBillDetail.prodate, " "));
                lStockXml2.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lOldBillDetail.ftypeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lOldBillDetail.stypeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lOldBillDetail.c3typeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lOldBillDetail.c4typeid, " "));
                lStockXml2.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lOldBillDetail.qty, " "));
                lStockXml2.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lOldBillDetail.qtyother, " "));
                lStockXml2.Append("/>");
            }

            lStockXml.Append("</Root>");
            lOutQtyXml.Append("</Root>");
            lStockXml2.Append("</Root>");

            // FDetailXml lists only the edited rows. Rows removed in the edit appear nowhere in it
            // and survive only as the reversing records of the third pass.
            FDetailXml = lStockXml.ToString();
            // FOutQtyXml is assigned only when a batch-linked record exists. Otherwise its earlier
            // value is left in place.
            if (lDlyorderExists)
                FOutQtyXml = lOutQtyXml.ToString();
            // FStockXml is assigned only when at least one stock record was written. Otherwise it
            // keeps whatever value it already held, rather than becoming an empty Root.
            if (lStockWritten)
                FStockXml = lStockXml2.ToString();
        }

        /// <summary>
        /// The base class runs first. After that, an add always builds full payloads, an edit of a
        /// new or updated bill builds difference payloads, and every other state falls back to full
        /// payloads.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base call comes before either builder. Anything it writes to FDetailXml is
            // always replaced afterwards. Values it leaves in FOutQtyXml or FStockXml can survive
            // when the chosen builder assigns nothing to them.
            base.FormatDetailXml(ABillData);
            //处理新增数据
            if (FBillProcessType == TBillProcessType.bptAdd)
                FormatNewXml(ABillData);
            //处理修改数据
            else if (BillState == TBillState.bsNew || BillState == TBillState.bsUpdate)
                FormatModifyXml(ABillData);
            else
            {
                //如果是直接打开单据，点了删除，则走的也是新的流程
                FormatNewXml(ABillData);
            }
        }

        /// <summary>
        /// Reverses a posted document. The outbound quantity is returned to each inbound batch, the
        /// source warehouse gets -Qty and the target gets +Qty, which is exactly the negation of
        /// what FormatNewXml posts.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base call runs first. Unlike the build methods, this one leaves FDetailXml alone
            // and writes only the outbound and stock payloads.
            base.FormatDeleteXml(ABillData);

            // Here lStockXML collects warehouse movements for FStockXml. It is not the detail
            // builder that the similar name stands for in the other methods.
            StringBuilder lStockXML = new StringBuilder();
            StringBuilder lOutQtyXml = new StringBuilder();

            // Set by the first linked row, so FOutQtyXml is replaced only for bills that hold at
            // least one inbound link.
            bool lDlyorderExists = false;
            lStockXML.Append("<Root>");
            lOutQtyXml.Append("<Root>");
            // Each row is reversed from ABillData alone, using its full quantities. FBackBillData
            // is not consulted, so the rows passed in determine exactly what is cancelled.
            foreach (BillDetail lBillDetail in ABillData.Details)
            {
                // Only rows with a nonzero InDlyorder have a batch link to release. Minus Qty is
                // posted so the inbound line's outbound quantity goes back down.
                if (lBillDetail.indlyorder != 0)
                {
                    lDlyorderExists = true;
                    // The record has the same four attributes as the outbound record of
                    // FormatNewXml and differs only in the sign of Qty.
                    lOutQtyXml.Append("<Record ");
                    lOutQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                    lOutQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}",lBillDetail.indlyorder, " "));
                    lOutQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetail.invchtype, " "));
                    lOutQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetail.invchcode, " "));
                    lOutQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * lBillDetail.qty, " "));
                    lOutQtyXml.Append("/>");
                }
                //输出仓，负数
                lStockXML.Append("<Record ");
                // The keys are taken from the row exactly as FormatNewXml takes them, so each
                // reversal addresses the same warehouse and bucket as the matching posting record.
                lStockXML.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                lStockXML.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid, " "));
                lStockXML.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                lStockXML.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                lStockXML.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                lStockXML.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetail.stypeid, " "));
                lStockXML.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                lStockXML.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                // The source warehouse gets the negated quantity. Qty 5 posts -5, cancelling the
                // +5 written when the document was posted.
                lStockXML.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1*lBillDetail.qty, " "));
                lStockXML.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1*lBillDetail.qtyother, " "));
                lStockXML.Append("/>");
                //输入仓，正数
                lStockXML.Append("<Record ");
                // The target record mirrors the source one except for KTypeID and sign. A row of
                // Qty 5 and QtyOther 2 ends as -5 and -2 on ktypeid and as 5 and 2 on ktypeid2.
                lStockXML.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                lStockXML.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid2, " "));
                lStockXML.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                lStockXML.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                lStockXML.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                lStockXML.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", lBillDetail.stypeid, " "));
                lStockXML.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                lStockXML.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                // The target warehouse gets the positive quantity, cancelling the negated amount
                // it received at posting.
                lStockXML.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetail.qty, " "));
                lStockXML.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lBillDetail.qtyother, " "));
                lStockXML.Append("/>");
            }

            lStockXML.Append("</Root>");
            lOutQtyXml.Append("</Root>");

            // FOutQtyXml is set only when some row had a batch link, while FStockXml is always
            // set, even to an empty Root.
            if (lDlyorderExists)
                FOutQtyXml = lOutQtyXml.ToString();
            FStockXml = lStockXML.ToString();
        }

        /// <summary>
        /// A draft writes only the detail payload, so saving a draft posts no stock movement and no
        /// batch outbound quantity.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // After the base call, only FDetailXml is assigned. FOutQtyXml and FStockXml keep
            // whatever they held before, including any values left by the base call.
            base.FormatDraftXml(ABillData);

            // lStockXml here is again the detail builder, as in FormatNewXml.
            StringBuilder lStockXml = new StringBuilder();
            lStockXml.Append("<Root>");
            // An empty Details list gives a detail payload of just the Root element. Every row
            // gets one Record, whatever its Dlyorder or link.
            foreach (BillDetail lBillDetail in ABillData.Details)
            {
                lStockXml.Append("<Record ");
                //缺省的字段
                lStockXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", lBillDetail.rowNo, " "));

                // After Period, the attribute order differs from FormatNewXml because draft-only
                // attributes are interleaved with the shared ones. The shared attributes keep the
                // same values and formats.
                lStockXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                lStockXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                lStockXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                lStockXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // The draft detail carries fields the posted detail lacks: ATypeID, MTypeID, the
                // two positions, and DifAtype, which is taken from orec.
                lStockXml.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", lBillDetail.atypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lBillDetail.ktypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", lBillDetail.ktypeid2, " "));
                lStockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lBillDetail.ptypeid, " "));
                // In a draft, ProjectID comes from the detail row, whereas the posted payloads
                // take it from the bill header.
                lStockXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", lBillDetail.projectid, " "));
                lStockXml.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", lBillDetail.mtypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                lStockXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", lBillDetail.position, " "));
                lStockXml.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", lBillDetail.position2, " "));
                lStockXml.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", lBillDetail.orec, " "));
                lStockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lBillDetail.blockno, " "));
                lStockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lBillDetail.prodate, " "));
                lStockXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", lBillDetail.costmode, " "));
                lStockXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", lBillDetail.sourcevchcode, " "));
                lStockXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", lBillDetail.sourcevchtype, " "));
                lStockXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", lBillDetail.sourcedlyorder, " "));
                lStockXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", lBillDetail.unit, " "));
                // From Qty onward, the attributes and their formats match the posted detail
                // record: prices use six decimals, and Freedom14 to Freedom16 use eight.
                lStockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lBillDetail.qty, " "));
                lStockXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", lBillDetail.price.ToString("0.000000"), " "));//收购价
                lStockXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", lBillDetail.total, " "));
                lStockXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", lBillDetail.discount, " "));
                lStockXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", lBillDetail.discountprice.ToString("0.000000"), " "));//实际单价
                lStockXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", lBillDetail.discounttotal, " "));
                lStockXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", lBillDetail.tax, " "));
                lStockXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", lBillDetail.taxprice.ToString("0.000000"), " "));//税后单价
                lStockXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", lBillDetail.taxtotal, " "));
                lStockXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", lBillDetail.tax_total, " "));
                lStockXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", lBillDetail.qty2, " "));
                lStockXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", lBillDetail.invoicetotal, " "));
                lStockXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", lBillDetail.comment, " "));
                lStockXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", lBillDetail.usedtype, " "));
                lStockXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", lBillDetail.pdetail, " "));
                lStockXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", lBillDetail.ftypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", lBillDetail.stypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", lBillDetail.c3typeid, " "));
                lStockXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", lBillDetail.c4typeid, " "));
                lStockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", lBillDetail.qtyother, " "));
                lStockXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", lBillDetail.wtypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", lBillDetail.dlyorder, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", lBillDetail.freedom01, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", lBillDetail.freedom02, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", lBillDetail.freedom03, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", lBillDetail.freedom04, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", lBillDetail.freedom05, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", lBillDetail.freedom06, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", lBillDetail.freedom07, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", lBillDetail.freedom08, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", lBillDetail.freedom09, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", lBillDetail.freedom10, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", lBillDetail.freedom11, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", lBillDetail.freedom12, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", lBillDetail.freedom13, " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", lBillDetail.freedom14.ToString("0.00000000"), " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", lBillDetail.freedom15.ToString("0.00000000"), " "));
                lStockXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", lBillDetail.freedom16.ToString("0.00000000"), " "));
                lStockXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", lBillDetail.freedomdatedif, " "));
                lStockXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", lBillDetail.innumber, " "));
                lStockXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", lBillDetail.invchcode, " "));
                lStockXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", lBillDetail.invchtype, " "));
                // InDlyorder is written, but unlike in the posting methods, a nonzero value
                // produces no outbound record in a draft.
                lStockXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", lBillDetail.indlyorder, " "));
                lStockXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", lBillDetail.offerqty, " "));
                lStockXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", lBillDetail.requiredate, " "));
                lStockXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", lBillDetail.workhour, " "));
                lStockXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", lBillDetail.sourcevchcode2, " "));
                lStockXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", lBillDetail.sourcevchtype2, " "));
                lStockXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", lBillDetail.workgroupid, " "));
                lStockXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", lBillDetail.workplanvchcode, " "));
                lStockXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", lBillDetail.finishdate, " "));
                lStockXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", lBillDetail.leveal, " "));
                lStockXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", lBillDetail.processtypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", lBillDetail.nextprocesstypeid, " "));
                lStockXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", lBillDetail.compact, " "));
                lStockXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", lBillDetail.currentstep, " "));
                lStockXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", lBillDetail.allsteps, " "));
                lStockXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", lBillDetail.datebegin, " "));
                lStockXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", lBillDetail.timestamp, " "));
                lStockXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", lBillDetail.fixid, " "));
                lStockXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", lBillDetail.bomtype, " "));
                lStockXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", lBillDetail.refill, " "));
                lStockXml.Append("/>");
            }

            lStockXml.Append("</Root>");

            // FDetailXml is replaced on every draft save, even when the bill has no rows.
            FDetailXml = lStockXml.ToString();
        }
    }
}
