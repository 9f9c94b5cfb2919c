/*
 * Turns a bill and its detail rows into one flat XML string and stores it in FDetailXml. Each
 * detail row becomes a Record element inside a single Root element. Every override first calls its
 * base version and then builds its own detail XML, so the string written here is what FDetailXml
 * holds afterwards. Deleting a bill reuses the saved-bill layout. Drafts use a near-copy that adds
 * two position attributes and takes ProjectID and DifAtype from different sources. Bill-level
 * values such as voucher code, type, date and period are copied onto every record.
 */
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.CAManage
{
    /// <summary>
    /// Subclass of BillBaseXml that adds no fields of its own and only replaces how the detail XML
    /// is produced, leaving the rest of each step to the base methods it calls first.
    /// </summary>
    public class BillOtherPayMentXml:BillBaseXml
    {
        /// <summary>
        /// The voucher type is passed straight to the base constructor; nothing is stored or
        /// checked here.
        /// </summary>
        public BillOtherPayMentXml(int AVchType)
            : base(AVchType)
        {

        }

        /// <summary>
        /// Delete output carries the same per-row XML as a normal save: after the base delete
        /// formatting, the detail rows are rendered with the FormatDetailXml layout.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            base.FormatDeleteXml(ABillData);
            // FormatDetailXml is virtual, so this runs the override below, or a further subclass's
            // override if one exists; the base delete step has already run before FDetailXml is
            // rebuilt.
            FormatDetailXml(ABillData);
        }

        /// <summary>
        /// Builds the saved-bill detail XML. Each detail row becomes one self-closing Record
        /// element whose attributes mix bill-level values from ABillData with row values from
        /// LBillDetail, in a fixed order that FormatDraftXml repeats apart from the differences
        /// noted there.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base call runs first; any FDetailXml it may set is replaced by the assignment at
            // the end of this method.
            base.FormatDetailXml(ABillData);

            var LSb = new StringBuilder();
            // A single StringBuilder collects the whole document; with no detail rows the result
            // is just the empty Root element, <Root></Root>.
            LSb.Append("<Root>");

            // Called once, before any row is written; FormatDraftXml does not make this call.
            ReSetBackBillData();

            // ABillData.Details must not be null, because foreach over a null collection throws a
            // NullReferenceException. Rows are written in the order the collection enumerates
            // them.
            foreach (BillDetail LBillDetail in ABillData.Details)
            {
                // Every attribute below passes a space as its {1} argument, so the element reads
                // like <Record RowNo="1" Vchcode="5" ... ReFill="0" /> with one space after each
                // attribute.
                LSb.Append("<Record ");

                // ReplaceSpecialChar receives the format string and two arguments, {0} for the
                // value and {1} for the separating space, and the text it returns is appended
                // unchanged.
                LSb.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", LBillDetail.rowNo, " "));
                // Vchcode, Vchtype, Date and Period come from the bill, not the row, so the same
                // values repeat on every Record.
                LSb.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LSb.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The date is turned into a year-month-day string with no time part before it
                // reaches ReplaceSpecialChar.
                LSb.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LSb.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // From here the source alternates: ATypeID, KTypeID, KTypeID2, PTypeID and MTypeID
                // are per row, while BTypeID, ETypeID, ProjectID, ETypeID2 and DifAtype come from
                // the bill.
                LSb.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", LBillDetail.atypeid, " "));
                LSb.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LSb.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LSb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid, " "));
                LSb.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LBillDetail.ktypeid2, " "));
                LSb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
                // ProjectID here is the bill's projectid; the draft layout uses the row's
                // projectid instead.
                LSb.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                LSb.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", LBillDetail.mtypeid, " "));
                LSb.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                // DifAtype is the bill's difatype here, whereas FormatDraftXml fills the same
                // attribute from the row's orec.
                LSb.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", ABillData.difatype, " "));
                LSb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
                LSb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
                LSb.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", LBillDetail.costmode, " "));
                LSb.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LBillDetail.sourcevchcode, " "));
                LSb.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LBillDetail.sourcevchtype, " "));
                LSb.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LBillDetail.sourcedlyorder, " "));
                LSb.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", LBillDetail.unit, " "));
                LSb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetail.qty, " "));
                // Price, DiscountPrice and TaxPrice are pre-formatted with exactly six decimals:
                // 12.5 becomes 12.500000 and 0.1234567 rounds to 0.123457. The other amounts are
                // passed unformatted.
                LSb.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", LBillDetail.price.ToString("0.000000"), " "));
                LSb.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", LBillDetail.total, " "));
                LSb.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", LBillDetail.discount, " "));
                LSb.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LBillDetail.discountprice.ToString("0.000000"), " "));
                LSb.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", LBillDetail.discounttotal, " "));
                LSb.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", LBillDetail.tax, " "));
                LSb.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LBillDetail.taxprice.ToString("0.000000"), " "));
                LSb.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", LBillDetail.taxtotal, " "));
                LSb.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", LBillDetail.tax_total, " "));
                LSb.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", LBillDetail.qty2, " "));
                // The attribute is spelled InvoceTotal while its value is the row's invoicetotal;
                // both methods use the same spelling.
                LSb.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LBillDetail.invoicetotal, " "));
                LSb.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", LBillDetail.comment, " "));
                LSb.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", LBillDetail.usedtype, " "));
                LSb.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LBillDetail.pdetail, " "));
                // UserDefined01 to UserDefined04 carry the row's ftypeid, stypeid, c3typeid and
                // c4typeid, in that order.
                LSb.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LBillDetail.ftypeid, " "));
                LSb.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LBillDetail.stypeid, " "));
                LSb.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LBillDetail.c3typeid, " "));
                LSb.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LBillDetail.c4typeid, " "));
                LSb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetail.qtyother, " "));
                LSb.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LBillDetail.wtypeid, " "));
                LSb.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LBillDetail.dlyorder, " "));
                LSb.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LBillDetail.freedom01, " "));
                LSb.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LBillDetail.freedom02, " "));
                LSb.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LBillDetail.freedom03, " "));
                LSb.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LBillDetail.freedom04, " "));
                LSb.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LBillDetail.freedom05, " "));
                LSb.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LBillDetail.freedom06, " "));
                LSb.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LBillDetail.freedom07, " "));
                LSb.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LBillDetail.freedom08, " "));
                LSb.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LBillDetail.freedom09, " "));
                LSb.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LBillDetail.freedom10, " "));
                LSb.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LBillDetail.freedom11, " "));
                LSb.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LBillDetail.freedom12, " "));
                LSb.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LBillDetail.freedom13, " "));
                // Freedom14 to Freedom16 are formatted to eight decimals, so 0.1 becomes
                // 0.10000000; Freedom01 to Freedom13 go through unformatted.
                LSb.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LBillDetail.freedom14.ToString("0.00000000"), " "));
                LSb.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LBillDetail.freedom15.ToString("0.00000000"), " "));
                LSb.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LBillDetail.freedom16.ToString("0.00000000"), " "));
                LSb.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LBillDetail.freedomdatedif, " "));
                LSb.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", LBillDetail.innumber, " "));
                LSb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetail.invchcode, " "));
                LSb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetail.invchtype, " "));
                LSb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetail.indlyorder, " "));
                LSb.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LBillDetail.offerqty, " "));
                // This line appends two attributes, RequireDate and then WorkHour, so WorkHour
                // sits between RequireDate and SourceVchCode2 in the output.
                LSb.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LBillDetail.requiredate, " ")); LSb.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LBillDetail.workhour, " "));
                LSb.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LBillDetail.sourcevchcode2, " "));
                LSb.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LBillDetail.sourcevchtype2, " "));
                LSb.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LBillDetail.workgroupid, " "));
                LSb.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LBillDetail.workplanvchcode, " "));
                LSb.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LBillDetail.finishdate, " "));
                LSb.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", LBillDetail.leveal, " "));
                LSb.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LBillDetail.processtypeid, " "));
                LSb.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LBillDetail.nextprocesstypeid, " "));
                LSb.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", LBillDetail.compact, " "));
                LSb.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LBillDetail.currentstep, " "));
                LSb.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LBillDetail.allsteps, " "));
                LSb.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LBillDetail.datebegin, " "));
                LSb.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LBillDetail.timestamp, " "));
                LSb.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", LBillDetail.fixid, " "));
                LSb.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", LBillDetail.bomtype, " "));
                LSb.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", LBillDetail.refill, " "));
                // Closes the Record; the last attribute's trailing space leaves a space before the
                // closing slash.
                LSb.Append("/>");
            }
            // The closing tag is written once, after the loop, so every Record sits inside one
            // Root element.
            LSb.Append("</Root>");
            // The finished string replaces FDetailXml whole; nothing is added to a previous value.
            this.FDetailXml = LSb.ToString();
        }

        /// <summary>
        /// Builds the detail XML for a draft with the same Record layout and formatting as
        /// FormatDetailXml, with three differences. Position and Position2 are added after
        /// ETypeID2, ProjectID comes from the row, and DifAtype is filled from the row's orec.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // As in FormatDetailXml, the base call runs first and any FDetailXml it sets is
            // overwritten below.
            base.FormatDraftXml(ABillData);

            var LSb = new StringBuilder();
            // Empty Details again gives <Root></Root>, and a null Details throws when the loop
            // starts.
            LSb.Append("<Root>");
            foreach (BillDetail LBillDetail in ABillData.Details)
            {
                LSb.Append("<Record ");

                LSb.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", LBillDetail.rowNo, " "));
                LSb.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LSb.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                LSb.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LSb.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                LSb.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", LBillDetail.atypeid, " "));
                LSb.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LSb.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LSb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid, " "));
                LSb.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LBillDetail.ktypeid2, " "));
                LSb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
                // Uses the row's projectid, unlike the saved layout, which uses the bill's value.
                LSb.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", LBillDetail.projectid, " "));
                LSb.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", LBillDetail.mtypeid, " "));
                LSb.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                // Position and Position2 appear only in the draft layout; saved and deleted bills
                // do not carry them.
                LSb.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position, " "));
                LSb.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", LBillDetail.position2, " "));
                // Same attribute name as in the saved layout, but its value is the row's orec
                // rather than the bill's difatype.
                LSb.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", LBillDetail.orec, " "));
                LSb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
                LSb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
                LSb.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", LBillDetail.costmode, " "));
                LSb.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LBillDetail.sourcevchcode, " "));
                LSb.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LBillDetail.sourcevchtype, " "));
                LSb.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LBillDetail.sourcedlyorder, " "));
                LSb.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", LBillDetail.unit, " "));
                LSb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetail.qty, " "));
                // The six-decimal format for the three price fields matches FormatDetailXml, so
                // both layouts render a given price with the same text.
                LSb.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", LBillDetail.price.ToString("0.000000"), " "));
                LSb.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", LBillDetail.total, " "));
                LSb.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", LBillDetail.discount, " "));
                LSb.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LBillDetail.discountprice.ToString("0.000000"), " "));
                LSb.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", LBillDetail.discounttotal, " "));
                LSb.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", LBillDetail.tax, " "));
                LSb.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LBillDetail.taxprice.ToString("0.000000"), " "));
                LSb.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", LBillDetail.taxtotal, " "));
                LSb.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", LBillDetail.tax_total, " "));
                LSb.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", LBillDetail.qty2, " "));
                LSb.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LBillDetail.invoicetotal, " "));
                LSb.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", LBillDetail.comment, " "));
                LSb.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", LBillDetail.usedtype, " "));
                LSb.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LBillDetail.pdetail, " "));
                LSb.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LBillDetail.ftypeid, " "));
                LSb.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LBillDetail.stypeid, " "));
                LSb.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LBillDetail.c3typeid, " "));
                LSb.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LBillDetail.c4typeid, " "));
                LSb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetail.qtyother, " "));
                LSb.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LBillDetail.wtypeid, " "));
                LSb.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LBillDetail.dlyorder, " "));
                LSb.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LBillDetail.freedom01, " "));
                LSb.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LBillDetail.freedom02, " "));
                LSb.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LBillDetail.freedom03, " "));
                LSb.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LBillDetail.freedom04, " "));
                LSb.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LBillDetail.freedom05, " "));
                LSb.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LBillDetail.freedom06, " "));
                LSb.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LBillDetail.freedom07, " "));
                LSb.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LBillDetail.freedom08, " "));
                LSb.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LBillDetail.freedom09, " "));
                LSb.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LBillDetail.freedom10, " "));
                LSb.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LBillDetail.freedom11, " "));
                LSb.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LBillDetail.freedom12, " "));
                LSb.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LBillDetail.freedom13, " "));
                // Same eight-decimal format for Freedom14 to Freedom16 as in the saved layout.
                LSb.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LBillDetail.freedom14.ToString("0.00000000"), " "));
                LSb.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LBillDetail.freedom15.ToString("0.00000000"), " "));
                LSb.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LBillDetail.freedom16.ToString("0.00000000"), " "));
                LSb.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LBillDetail.freedomdatedif, " "));
                LSb.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", LBillDetail.innumber, " "));
                LSb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetail.invchcode, " "));
                LSb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetail.invchtype, " "));
                LSb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetail.indlyorder, " "));
                LSb.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LBillDetail.offerqty, " "));
                // WorkHour is appended on the same line as RequireDate, which keeps the attribute
                // order in step with FormatDetailXml.
                LSb.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LBillDetail.requiredate, " ")); LSb.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LBillDetail.workhour, " "));
                LSb.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LBillDetail.sourcevchcode2, " "));
                LSb.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LBillDetail.sourcevchtype2, " "));
                LSb.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LBillDetail.workgroupid, " "));
                LSb.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LBillDetail.workplanvchcode, " "));
                LSb.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LBillDetail.finishdate, " "));
                LSb.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", LBillDetail.leveal, " "));
                LSb.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LBillDetail.processtypeid, " "));
                LSb.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LBillDetail.nextprocesstypeid, " "));
                LSb.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", LBillDetail.compact, " "));
                LSb.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LBillDetail.currentstep, " "));
                LSb.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LBillDetail.allsteps, " "));
                LSb.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LBillDetail.datebegin, " "));
                LSb.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LBillDetail.timestamp, " "));
                LSb.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", LBillDetail.fixid, " "));
                LSb.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", LBillDetail.bomtype, " "));
                LSb.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", LBillDetail.refill, " "));

                // Each row closes its own element, so Root holds only sibling Record elements with
                // no nesting.
                LSb.Append("/>");
            }
            LSb.Append("</Root>");
            // Draft output goes into the same FDetailXml field as the saved layout and replaces
            // whatever it held.
            this.FDetailXml = LSb.ToString();
        }
    }
}
