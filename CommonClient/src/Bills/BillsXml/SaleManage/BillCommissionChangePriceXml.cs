/*
 * Turns the rows of a bill into one XML string of the form <Root><Record .../>...</Root>, with one
 * Record element per entry of ABillData.Details, and stores it in FDetailXml. FormatDetailXml and
 * FormatDraftXml each call their base version first and then build the string; both assign
 * FDetailXml. Each attribute comes from ReplaceSpecialChar, given a name="{0}"{1} pattern, a row
 * or header value, and a single space. The two builders share most attributes in the same order.
 * The draft output adds ATypeID, MTypeID, Position, Position2 and DifAtype, and it takes ProjectID
 * from the row instead of the bill header.
 */
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.SaleManage
{
    /// <summary>
    /// Apart from its constructor, the class only overrides the two Format methods below;
    /// everything else is inherited from BillBaseXml.
    /// </summary>
    public class BillCommissionChangePriceXml : BillBaseXml
    {
        /// <summary>
        /// AVchType goes straight to the base constructor, and no further state is set here.
        /// </summary>
        public BillCommissionChangePriceXml(int AVchType)
            : base(AVchType)
        {

        }

        /// <summary>
        /// Builds the detail XML from the header and rows of ABillData, writing one Record per
        /// detail row.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // Base runs first. The string built below then replaces whatever FDetailXml held, and
            // this override assigns no other field.
            base.FormatDetailXml(ABillData);
            // The whole document is assembled in one StringBuilder and assigned once at the end.
            // If a row throws midway, FDetailXml keeps the value it had after the base call.
            StringBuilder ltmpData = new StringBuilder();
            ltmpData.Append("<Root>");
            // An empty Details list yields just <Root></Root>. The loop needs Details to be
            // non-null, since foreach on null throws.
            foreach (var item in ABillData.Details)
            {
                // The Record tag is opened but not closed here. Attributes follow, each ending in
                // the separator passed as {1}, and the /> at the end of the loop body closes it.
                ltmpData.Append("<Record ");
                // In each pattern, the value fills {0} inside the quotes and the third argument, a
                // single space, fills {1} to separate attributes. For rowNo 3, the pattern asks
                // for RowNo="3" followed by a space.
                ltmpData.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", item.rowNo, " "));
                // Vchcode, Vchtype, Date, Period, BTypeID and ETypeID come from the bill header,
                // so every Record repeats the same values for them.
                ltmpData.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                ltmpData.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // billdate is written with the yyyy-MM-dd pattern: a four-digit year and a
                // two-digit month and day, with no time part.
                ltmpData.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                ltmpData.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                ltmpData.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                // KTypeID and KTypeID2 come from each row, so they can differ from one Record to
                // the next.
                ltmpData.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                ltmpData.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                // ProjectID and ETypeID2 are taken from the bill header here; the draft builder
                // takes ProjectID from the row instead.
                ltmpData.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                ltmpData.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                ltmpData.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                ltmpData.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                ltmpData.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                ltmpData.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                ltmpData.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                ltmpData.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                // Unit, Qty and most other numbers are passed without a format string; only the
                // three price fields and Freedom14 to 16 get a fixed format.
                ltmpData.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                ltmpData.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                // Prices are fixed at six decimals, so 12.5 is written as 12.500000 and 0 as
                // 0.000000. A custom numeric format like this uses the current culture's decimal
                // separator.
                ltmpData.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                ltmpData.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                ltmpData.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                // DiscountPrice uses the same six-decimal format as Price, and so does TaxPrice
                // below.
                ltmpData.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                ltmpData.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", item.discounttotal, " "));
                ltmpData.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                ltmpData.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                ltmpData.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", item.taxtotal, " "));
                ltmpData.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", item.tax_total, " "));
                ltmpData.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                // The attribute name is InvoceTotal, and its value comes from the field
                // invoicetotal.
                ltmpData.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                ltmpData.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));

                // UsedType and Pdetail are written as they stand on the row; this builder does not
                // set them.
                ltmpData.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                ltmpData.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));

                // UserDefined01 to 04 are filled from ftypeid, stypeid, c3typeid and c4typeid, not
                // from fields with matching names.
                ltmpData.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                ltmpData.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));

                // QtyOther, WTypeID and Dlyorder come from the row unformatted.
                ltmpData.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                ltmpData.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                // Freedom14 to 16 get eight decimals: 3 becomes 3.00000000, and 0.125 becomes
                // 0.12500000.
                ltmpData.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                // FreeDomDateDif is the int freedomdatedif written as is.
                ltmpData.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                ltmpData.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                ltmpData.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                ltmpData.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                ltmpData.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));

                // OfferQty through ReFill carry the remaining row fields without a format string;
                // each still ends with the separator space.
                ltmpData.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                ltmpData.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                ltmpData.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                ltmpData.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                ltmpData.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                ltmpData.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                ltmpData.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                ltmpData.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                ltmpData.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                ltmpData.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                ltmpData.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                ltmpData.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                ltmpData.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                ltmpData.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                ltmpData.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));
                ltmpData.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                ltmpData.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                // Closes this Record. Because the last pattern ends with the separator, the
                // self-closing marker follows that space.
                ltmpData.Append("/>");
            }
            // The root is closed once after the loop, so that all Records sit inside one element.
            // Only then is the finished string assigned.
            ltmpData.Append("</Root>");
            FDetailXml = ltmpData.ToString();
        }

        /// <summary>
        /// Builds the draft form of the detail XML. It follows FormatDetailXml attribute by
        /// attribute, apart from the additions and sources noted below, and it also stores its
        /// result in FDetailXml.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // Base draft formatting runs first; this override then assigns only FDetailXml.
            base.FormatDraftXml(ABillData);
            StringBuilder ltmpData = new StringBuilder();
            ltmpData.Append("<Root>");
            foreach (var item in ABillData.Details)
            {
                ltmpData.Append("<Record ");
                ltmpData.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", item.rowNo, " "));
                ltmpData.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                ltmpData.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                ltmpData.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                ltmpData.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // ATypeID appears only in the draft output, and it comes from the row.
                ltmpData.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", item.atypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                ltmpData.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                // ProjectID here is the row's projectid, whereas FormatDetailXml writes the
                // header's projectid. MTypeID, on the next line, is written only in the draft
                // output.
                ltmpData.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", item.projectid, " "));
                ltmpData.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", item.mtypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                // Position and Position2 are written only in the draft output; both come from the
                // row.
                ltmpData.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", item.position, " "));
                ltmpData.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", item.position2, " "));
                // The attribute named DifAtype is filled from item.orec.
                ltmpData.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", item.orec, " "));
                ltmpData.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                ltmpData.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                ltmpData.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                ltmpData.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                ltmpData.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                ltmpData.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                ltmpData.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                ltmpData.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                // Uses the same six-decimal price format as FormatDetailXml, as do DiscountPrice
                // and TaxPrice below.
                ltmpData.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                ltmpData.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                ltmpData.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                ltmpData.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                ltmpData.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", item.discounttotal, " "));
                ltmpData.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                ltmpData.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                ltmpData.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", item.taxtotal, " "));
                ltmpData.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", item.tax_total, " "));
                ltmpData.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                ltmpData.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                ltmpData.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));

                ltmpData.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                ltmpData.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));

                // Uses the same mapping as the detail builder: UserDefined01 to 04 carry ftypeid,
                // stypeid, c3typeid and c4typeid.
                ltmpData.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                ltmpData.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));

                ltmpData.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                ltmpData.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                // Freedom14 to 16 again get eight decimals, matching FormatDetailXml.
                ltmpData.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                ltmpData.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                ltmpData.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                ltmpData.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                ltmpData.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                ltmpData.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                ltmpData.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                // From OfferQty on, the attributes match FormatDetailXml in order and source.
                ltmpData.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                ltmpData.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                ltmpData.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                ltmpData.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                ltmpData.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                ltmpData.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                ltmpData.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                ltmpData.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                ltmpData.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                ltmpData.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                ltmpData.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                ltmpData.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                ltmpData.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                ltmpData.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                ltmpData.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                ltmpData.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));
                ltmpData.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                ltmpData.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                // Closes this Record after the trailing separator of the last attribute.
                ltmpData.Append("/>");
            }
            ltmpData.Append("</Root>");
            // Assigns FDetailXml, the same field FormatDetailXml sets, so whichever of the two
            // builders is called last decides its contents.
            FDetailXml = ltmpData.ToString();
        }
    }
}
