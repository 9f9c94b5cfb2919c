/*
 * Builds XML strings from a BillData by overriding the formatting hooks of BillBaseXml, and keeps
 * the results in the inherited FDetailXml and FJsXml fields. Each override runs its base version
 * first. It then builds a <Root> element that holds one self-closing <Record> per detail row,
 * repeating bill-level values on every record. Rows whose jsdetail is 1 go only to FJsXml, keyed
 * by their source row's codes; every other row goes to FDetailXml. The draft form puts all rows,
 * unfiltered, into FDetailXml, and delete formatting rebuilds the detail XML after its base step.
 */
using ClientCommonLibrary.Bills.Common;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CommonClient.Bills.BillsXml.CAManage
{
    /// <summary>
    /// Relies on the inherited members ReplaceSpecialChar, ReSetBackBillData, FDetailXml and
    /// FJsXml, and adds no fields of its own. Everything these overrides produce lands in those two
    /// inherited strings, so a later format call replaces an earlier one's result.
    /// </summary>
    public class BillPayMentXml : BillBaseXml
    {
        /// <summary>
        /// AVchType is only passed on to BillBaseXml; this class keeps no state of its own.
        /// </summary>
        public BillPayMentXml(int AVchType)
            : base(AVchType)
        {

        }
        /// <summary>
        /// Produces the delete output and leaves FDetailXml holding only the rows whose jsdetail is
        /// not 1.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base delete step runs before the detail rebuild. Swapping the two would let
            // anything the base step writes to FDetailXml replace the filtered records.
            base.FormatDeleteXml(ABillData);
            // Called through this, so the override below runs, which on this path also calls
            // base.FormatDetailXml and ReSetBackBillData.
            this.FormatDetailXml(ABillData);
        }

        /// <summary>
        /// Builds FDetailXml from every row whose jsdetail is not 1, mixing per-row values from
        /// LDetail with bill-level values from ABillData.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base call runs first, and whatever it leaves in FDetailXml is overwritten by the
            // assignment at the end of this method.
            base.FormatDetailXml(ABillData);
            // One builder collects the 84 attribute appends per row, instead of creating a new
            // string on each append.
            StringBuilder LRs = new StringBuilder();
            LRs.Append("<Root>");
            // ReSetBackBillData runs once per call, after the base step and before any record is
            // written. Neither FormatJsXml nor FormatDraftXml calls it.
            this.ReSetBackBillData();

            // A null Details makes this foreach throw NullReferenceException before FDetailXml is
            // assigned.
            foreach (BillDetail LDetail in ABillData.Details)
            {
                // Rows flagged jsdetail 1 are left to FormatJsXml. For rows with jsdetail 0, 1 and
                // 2, this loop writes the 0 and 2 rows and FormatJsXml writes the 1 row, so each
                // row lands in exactly one of the two strings.
                if (LDetail.jsdetail == 1)
                {
                    continue;
                }
                // Every format string below ends in {1}, which receives a space, so the attributes
                // stay separated and the record reads <Record RowNo="..." ... ReFill="..." /> once
                // closed.
                LRs.Append("<Record ");
                // ReplaceSpecialChar gets a format with {0} for the value inside quotes and {1}
                // for the separator, plus the value and a space. New attributes should keep this
                // same three-argument shape.
                LRs.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", LDetail.rowNo, " "));
                // Vchcode, Vchtype, Date and Period come from the bill header, so the same values
                // repeat on every record.
                LRs.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LRs.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // Only the day part is written, as a four-digit year, two-digit month and
                // two-digit day joined by hyphens; any time of day on billdate is dropped.
                LRs.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LRs.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // ATypeID is taken per row, while BTypeID and ETypeID that follow are taken from
                // the bill header.
                LRs.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", LDetail.atypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LDetail.ktypeid2, " "));
                LRs.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                // ProjectID here comes from ABillData.projectid. FormatDraftXml takes it from the
                // row's own projectid instead, so the two outputs can differ for the same bill.
                LRs.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                LRs.Append(this.ReplaceSpecialChar("MTypeID=\"{0}\"{1}", LDetail.mtypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                // DifAtype here is ABillData.difatype, whereas FormatDraftXml fills the same
                // attribute from LDetail.orec.
                LRs.Append(this.ReplaceSpecialChar("DifAtype=\"{0}\"{1}", ABillData.difatype, " "));
                LRs.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                // ProDate, like RequireDate, FinishDate and DateBegin further down, is passed
                // without a format string, unlike Date above.
                LRs.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                LRs.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", LDetail.costmode, " "));
                // The row's source keys are written here under Source names, while FormatJsXml
                // writes the same three values under the plain names Vchcode, Vchtype and
                // Dlyorder.
                LRs.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LDetail.sourcevchcode, " "));
                LRs.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LDetail.sourcevchtype, " "));
                LRs.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LDetail.sourcedlyorder, " "));
                LRs.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", LDetail.unit, " "));
                LRs.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty, " "));
                // Price is fixed at six decimals, so 12.5 becomes 12.500000 and 1.23456789 rounds
                // to 1.234568. DiscountPrice and TaxPrice use the same format; Qty, Total and the
                // other amounts go in unformatted.
                LRs.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", LDetail.price.ToString("0.000000"), " "));
                LRs.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", LDetail.total, " "));
                LRs.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", LDetail.discount, " "));
                LRs.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LDetail.discountprice.ToString("0.000000"), " "));
                LRs.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", LDetail.discounttotal, " "));
                LRs.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", LDetail.tax, " "));
                LRs.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LDetail.taxprice.ToString("0.000000"), " "));
                LRs.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", LDetail.taxtotal, " "));
                LRs.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", LDetail.tax_total, " "));
                LRs.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", LDetail.qty2, " "));
                // Attribute names are literal text in the output, so renaming one changes the XML.
                // InvoceTotal is filled from invoicetotal.
                LRs.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LDetail.invoicetotal, " "));
                LRs.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", LDetail.comment, " "));
                LRs.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", LDetail.usedtype, " "));
                LRs.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LDetail.pdetail, " "));
                // UserDefined01 to UserDefined04 are filled by position from ftypeid, stypeid,
                // c3typeid and c4typeid.
                LRs.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LDetail.ftypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LDetail.stypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LDetail.c3typeid, " "));
                LRs.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LDetail.c4typeid, " "));
                LRs.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LDetail.qtyother, " "));
                LRs.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LDetail.wtypeid, " "));
                // Dlyorder is the row's own value here; SourceDlyorder above carries the source
                // row's.
                LRs.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LDetail.dlyorder, " "));
                // Freedom01 to Freedom13 pass through unformatted; only Freedom14 to Freedom16 get
                // a number format.
                LRs.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LDetail.freedom01, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LDetail.freedom02, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LDetail.freedom03, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LDetail.freedom04, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LDetail.freedom05, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LDetail.freedom06, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LDetail.freedom07, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LDetail.freedom08, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LDetail.freedom09, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LDetail.freedom10, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LDetail.freedom11, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LDetail.freedom12, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LDetail.freedom13, " "));
                // Freedom14 to Freedom16 are fixed at eight decimals, so 0.5 becomes 0.50000000
                // and 2 becomes 2.00000000.
                LRs.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LDetail.freedom14.ToString("0.00000000"), " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LDetail.freedom15.ToString("0.00000000"), " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LDetail.freedom16.ToString("0.00000000"), " "));
                LRs.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LDetail.freedomdatedif, " "));
                LRs.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", LDetail.innumber, " "));
                LRs.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                LRs.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                LRs.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                LRs.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LDetail.offerqty, " "));
                LRs.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LDetail.requiredate, " "));
                LRs.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LDetail.workhour, " "));
                LRs.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LDetail.sourcevchcode2, " "));
                LRs.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LDetail.sourcevchtype2, " "));
                LRs.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LDetail.workgroupid, " "));
                LRs.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LDetail.workplanvchcode, " "));
                LRs.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LDetail.finishdate, " "));
                LRs.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", LDetail.leveal, " "));
                LRs.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LDetail.processtypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LDetail.nextprocesstypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", LDetail.compact, " "));
                LRs.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LDetail.currentstep, " "));
                LRs.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LDetail.allsteps, " "));
                LRs.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LDetail.datebegin, " "));
                // TimeStamp is the row's own value, whereas FormatJsXml writes sourcetimestamp
                // under SourceTimeStamp.
                LRs.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LDetail.timestamp, " "));
                LRs.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", LDetail.fixid, " "));
                LRs.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", LDetail.bomtype, " "));
                LRs.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", LDetail.refill, " "));
                // Closes the record as a self-closing element right after the last attribute's
                // trailing space.
                LRs.Append("/>");
            }
            // Root is closed after the loop, so an empty list, or one where every row has jsdetail
            // 1, still gives <Root></Root>.
            LRs.Append("</Root>");
            // FormatDraftXml writes this same field, so whichever of the two runs last decides its
            // content.
            this.FDetailXml = LRs.ToString();
        }

        /// <summary>
        /// Builds FJsXml from the rows FormatDetailXml skips, those with jsdetail 1. Each record
        /// holds the source row's keys and timestamp, the row total and the Freedom fields.
        /// </summary>
        protected override void FormatJsXml(BillData ABillData)
        {
            // Base first, as in the other overrides; FJsXml is then replaced by the assignment at
            // the end.
            base.FormatJsXml(ABillData);
            StringBuilder LRs = new StringBuilder();
            LRs.Append("<Root>");
            // Unlike FormatDetailXml, no ReSetBackBillData call comes before this loop. An empty
            // list, or one with no jsdetail 1 rows, yields <Root></Root>, and a null Details
            // throws here.
            foreach (BillDetail LDetail in ABillData.Details)
            {
                // This is the exact complement of the filter in FormatDetailXml; changing one
                // without the other would drop rows or write them twice.
                if (LDetail.jsdetail != 1)
                {
                    continue;
                }
                LRs.Append("<Record ");
                LRs.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", LDetail.rowNo, " "));
                // Vchcode, Vchtype and Dlyorder are filled from the row's source fields, not from
                // ABillData, so under these names each record carries the source row's keys rather
                // than this bill's own.
                LRs.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", LDetail.sourcevchcode, " "));
                LRs.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", LDetail.sourcevchtype, " "));
                LRs.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LDetail.sourcedlyorder, " "));
                // SourceTimeStamp appears only in this output; the detail and draft records carry
                // the row's own timestamp instead.
                LRs.Append(this.ReplaceSpecialChar("SourceTimeStamp=\"{0}\"{1}", LDetail.sourcetimestamp, " "));
                // Total is the only amount attribute here; these records have no Qty, Price, tax,
                // date or type ID attributes.
                LRs.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", LDetail.total, " "));
                // The Freedom attributes use the same formats as in the detail record, with eight
                // decimals for Freedom14 to Freedom16.
                LRs.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LDetail.freedom01, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LDetail.freedom02, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LDetail.freedom03, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LDetail.freedom04, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LDetail.freedom05, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LDetail.freedom06, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LDetail.freedom07, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LDetail.freedom08, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LDetail.freedom09, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LDetail.freedom10, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LDetail.freedom11, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LDetail.freedom12, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LDetail.freedom13, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LDetail.freedom14.ToString("0.00000000"), " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LDetail.freedom15.ToString("0.00000000"), " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LDetail.freedom16.ToString("0.00000000"), " "));
                LRs.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LDetail.freedomdatedif, " "));
                LRs.Append("/>");
            }
            LRs.Append("</Root>");

            // This method itself writes only FJsXml and leaves FDetailXml as the other methods
            // produced it.
            this.FJsXml = LRs.ToString();
        }

        /// <summary>
        /// Builds FDetailXml from every row, jsdetail 1 rows included, with nearly the same
        /// attributes as FormatDetailXml.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // Base draft step first. This override does not call ReSetBackBillData before writing
            // records.
            base.FormatDraftXml(ABillData);
            StringBuilder LRs = new StringBuilder();
            LRs.Append("<Root>");
            // There is no jsdetail filter here, so a row with jsdetail 1 appears as a full record,
            // whereas FormatDetailXml leaves it to FJsXml.
            foreach (BillDetail LDetail in ABillData.Details)
            {
                LRs.Append("<Record ");
                LRs.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", LDetail.rowNo, " "));
                LRs.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LRs.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                LRs.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LRs.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                LRs.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", LDetail.atypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LDetail.ktypeid2, " "));
                LRs.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                // ProjectID is taken per row here, not from the header value used by
                // FormatDetailXml.
                LRs.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", LDetail.projectid, " "));
                LRs.Append(this.ReplaceSpecialChar("MTypeID=\"{0}\"{1}", LDetail.mtypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                // Position and Position2 appear only in this output, so each draft record has 86
                // attributes, two more than a detail record.
                LRs.Append(this.ReplaceSpecialChar("Position=\"{0}\"{1}", LDetail.position, " "));
                LRs.Append(this.ReplaceSpecialChar("Position2=\"{0}\"{1}", LDetail.position2, " "));
                // DifAtype is filled from the row's orec field here, not from ABillData.difatype.
                LRs.Append(this.ReplaceSpecialChar("DifAtype=\"{0}\"{1}", LDetail.orec, " "));
                LRs.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                LRs.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                LRs.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", LDetail.costmode, " "));
                LRs.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LDetail.sourcevchcode, " "));
                LRs.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LDetail.sourcevchtype, " "));
                LRs.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LDetail.sourcedlyorder, " "));
                LRs.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", LDetail.unit, " "));
                LRs.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty, " "));
                LRs.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", LDetail.price.ToString("0.000000"), " "));
                LRs.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", LDetail.total, " "));
                LRs.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", LDetail.discount, " "));
                LRs.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LDetail.discountprice.ToString("0.000000"), " "));
                LRs.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", LDetail.discounttotal, " "));
                LRs.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", LDetail.tax, " "));
                LRs.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LDetail.taxprice.ToString("0.000000"), " "));
                LRs.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", LDetail.taxtotal, " "));
                LRs.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", LDetail.tax_total, " "));
                LRs.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", LDetail.qty2, " "));
                LRs.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LDetail.invoicetotal, " "));
                LRs.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", LDetail.comment, " "));
                LRs.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", LDetail.usedtype, " "));
                LRs.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LDetail.pdetail, " "));
                LRs.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LDetail.ftypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LDetail.stypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LDetail.c3typeid, " "));
                LRs.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LDetail.c4typeid, " "));
                LRs.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LDetail.qtyother, " "));
                LRs.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LDetail.wtypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LDetail.dlyorder, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LDetail.freedom01, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LDetail.freedom02, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LDetail.freedom03, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LDetail.freedom04, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LDetail.freedom05, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LDetail.freedom06, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LDetail.freedom07, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LDetail.freedom08, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LDetail.freedom09, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LDetail.freedom10, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LDetail.freedom11, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LDetail.freedom12, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LDetail.freedom13, " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LDetail.freedom14.ToString("0.00000000"), " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LDetail.freedom15.ToString("0.00000000"), " "));
                LRs.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LDetail.freedom16.ToString("0.00000000"), " "));
                LRs.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LDetail.freedomdatedif, " "));
                LRs.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", LDetail.innumber, " "));
                LRs.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                LRs.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                LRs.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                LRs.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LDetail.offerqty, " "));
                LRs.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LDetail.requiredate, " "));
                LRs.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LDetail.workhour, " "));
                LRs.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LDetail.sourcevchcode2, " "));
                LRs.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LDetail.sourcevchtype2, " "));
                LRs.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LDetail.workgroupid, " "));
                LRs.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LDetail.workplanvchcode, " "));
                LRs.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LDetail.finishdate, " "));
                LRs.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", LDetail.leveal, " "));
                LRs.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LDetail.processtypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LDetail.nextprocesstypeid, " "));
                LRs.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", LDetail.compact, " "));
                LRs.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LDetail.currentstep, " "));
                LRs.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LDetail.allsteps, " "));
                LRs.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LDetail.datebegin, " "));
                LRs.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LDetail.timestamp, " "));
                LRs.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", LDetail.fixid, " "));
                LRs.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", LDetail.bomtype, " "));
                LRs.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", LDetail.refill, " "));
                LRs.Append("/>");
            }           
            // Closing Root after the loop gives <Root></Root> for an empty Details list.
            LRs.Append("</Root>");
            // Stored in FDetailXml, the same field FormatDetailXml fills, so a caller that needs
            // both forms has to read the field between the two calls.
            this.FDetailXml = LRs.ToString();
        }
    }
}
