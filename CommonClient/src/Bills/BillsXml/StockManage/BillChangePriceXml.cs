/*
 * Serialises a bill's detail rows into an XML string shaped as Root containing one self-closing
 * Record element per row, for the bill type number given to the constructor. FormatDetailXml and
 * FormatDraftXml each call their base version first, then build their own string in a
 * StringBuilder and assign it to FDetailXml. Header values such as Vchcode, Vchtype, Date and
 * Period come from the BillData and repeat on every record; the rest come from the row. The draft
 * variant writes the same attributes plus several extra ones.
 */
using System.Windows;
using System.Text;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.StockManage
{
    /// <summary>
    /// Overrides only the two XML builders; FDetailXml and ReplaceSpecialChar come from the base
    /// class.
    /// </summary>
    public class BillChangePriceXml : BillBaseXml
    {
        /// <summary>
        /// Passes the bill type number straight to BillBaseXml and adds no state of its own.
        /// </summary>
        public BillChangePriceXml(int AVchType) : base(AVchType)
        {
            
        }

        /// <summary>
        /// Builds the saved-bill detail XML, writing rows in the order the Details collection
        /// enumerates them. With no rows the result is just the Root open and close tags.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // Runs the base formatting first; whatever FDetailXml holds afterwards is replaced by
            // the string built below.
            base.FormatDetailXml(ABillData);
            StringBuilder vSB = new StringBuilder();
            vSB.Append("<Root>");
            // Each pass reads one row and mixes its values with bill-header values inside a single
            // element.
            foreach (BillDetail vData in ABillData.Details)
            {
                // Opens the element and leaves a trailing space so the first attribute can follow
                // directly.
                vSB.Append("<Record ");
                // Each call passes a format with {0} for the value and {1} for the third argument,
                // a single space. Attributes therefore come out space-separated, and the last one
                // is also followed by a space before the closing slash. RowNo is the row's own
                // number, not a position counted here.
                vSB.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", vData.rowNo, " "));
                // Vchcode and Vchtype, like Date and Period next, are read from the bill header,
                // so every Record repeats the same values.
                vSB.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                vSB.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // Only the date part is written, as a four-digit year, two-digit month and
                // two-digit day. The fifth of March ends in -03-05, and any time of day is
                // dropped.
                vSB.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                vSB.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // BTypeID and ETypeID, and later ProjectID and ETypeID2, are header values;
                // KTypeID, KTypeID2 and PTypeID in between are per row.
                vSB.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                vSB.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                vSB.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", vData.ktypeid, " "));
                vSB.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", vData.ktypeid2, " "));
                vSB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", vData.ptypeid, " "));
                // In this builder ProjectID comes from the bill header, whereas FormatDraftXml
                // reads it from each row.
                vSB.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                vSB.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                vSB.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", vData.blockno, " "));
                // ProDate and the other date-like row values below are passed without an explicit
                // format string, unlike Date above.
                vSB.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", vData.prodate, " "));
                vSB.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", vData.costmode, " "));
                vSB.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", vData.sourcevchcode, " "));
                vSB.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", vData.sourcevchtype, " "));
                vSB.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", vData.sourcedlyorder, " "));
                vSB.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", vData.unit, " "));
                vSB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", vData.qty, " "));
                // Prices are fixed to six decimals and rounded beyond that, so 12.5 becomes
                // 12.500000 and 1.23456789 becomes 1.234568. Total, next, gets no explicit format.
                vSB.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", vData.price.ToString("0.000000"), " "));
                vSB.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", vData.total, " "));
                vSB.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", vData.discount, " "));
                // DiscountPrice, and TaxPrice below, use the same six-decimal format as Price,
                // while the matching totals and rates are passed as they are.
                vSB.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", vData.discountprice.ToString("0.000000"), " "));
                vSB.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", vData.discounttotal, " "));
                vSB.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", vData.tax, " "));
                vSB.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", vData.taxprice.ToString("0.000000"), " "));
                vSB.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", vData.taxtotal, " "));
                vSB.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", vData.tax_total, " "));
                vSB.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", vData.qty2, " "));
                // The attribute InvoceTotal carries the row's invoicetotal. The name in the format
                // string, not the property name, is what appears in the XML.
                vSB.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", vData.invoicetotal, " "));
                vSB.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", vData.comment, " "));
                vSB.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", vData.usedtype, " "));
                vSB.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", vData.pdetail, " "));
                // UserDefined01 to UserDefined04 carry ftypeid, stypeid, c3typeid and c4typeid in
                // that order, so these attribute names do not match the row property names.
                vSB.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", vData.ftypeid, " "));
                vSB.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", vData.stypeid, " "));
                vSB.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", vData.c3typeid, " "));
                vSB.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", vData.c4typeid, " "));
                vSB.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", vData.qtyother, " "));
                vSB.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", vData.wtypeid, " "));
                vSB.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", vData.dlyorder, " "));
                // Freedom01 to Freedom13 are written with no explicit format.
                vSB.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", vData.freedom01, " "));
                vSB.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", vData.freedom02, " "));
                vSB.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", vData.freedom03, " "));
                vSB.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", vData.freedom04, " "));
                vSB.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", vData.freedom05, " "));
                vSB.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", vData.freedom06, " "));
                vSB.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", vData.freedom07, " "));
                vSB.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", vData.freedom08, " "));
                vSB.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", vData.freedom09, " "));
                vSB.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", vData.freedom10, " "));
                vSB.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", vData.freedom11, " "));
                vSB.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", vData.freedom12, " "));
                vSB.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", vData.freedom13, " "));
                // Freedom14 to Freedom16 are fixed to eight decimals, so 0.5 becomes 0.50000000
                // and 2 becomes 2.00000000.
                vSB.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", vData.freedom14.ToString("0.00000000"), " "));
                vSB.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", vData.freedom15.ToString("0.00000000"), " "));
                vSB.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", vData.freedom16.ToString("0.00000000"), " "));
                vSB.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", vData.freedomdatedif, " "));
                // The In attributes, and the two SourceVch attributes ending in 2 further down,
                // are copied straight from the row like the Source ones above.
                vSB.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", vData.innumber, " "));
                vSB.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", vData.invchcode, " "));
                vSB.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", vData.invchtype, " "));
                vSB.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", vData.indlyorder, " "));
                vSB.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", vData.offerqty, " "));
                vSB.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", vData.requiredate, " "));
                vSB.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", vData.workhour, " "));
                vSB.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", vData.sourcevchcode2, " "));
                vSB.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", vData.sourcevchtype2, " "));
                vSB.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", vData.workgroupid, " "));
                vSB.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", vData.workplanvchcode, " "));
                vSB.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", vData.finishdate, " "));
                vSB.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", vData.leveal, " "));
                vSB.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", vData.processtypeid, " "));
                vSB.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", vData.nextprocesstypeid, " "));
                vSB.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", vData.compact, " "));
                vSB.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", vData.currentstep, " "));
                vSB.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", vData.allsteps, " "));
                vSB.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", vData.datebegin, " "));
                vSB.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", vData.timestamp, " "));
                vSB.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", vData.fixid, " "));
                vSB.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", vData.bomtype, " "));
                vSB.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", vData.refill, " "));
                // Self-closes the Record. Because each attribute ends with a space, the element
                // has a space before the slash, which XML allows.
                vSB.Append("/>");
            }
            vSB.Append("</Root>");
            // The finished string replaces FDetailXml in one assignment, so an exception inside
            // the loop leaves the previous value in place.
            FDetailXml = vSB.ToString();
        }

        /// <summary>
        /// Builds the draft version of the same per-row XML. It writes every attribute
        /// FormatDetailXml writes, in the same relative order, plus ATypeID, MTypeID, Position,
        /// Position2 and DifAtype. It also takes ProjectID from the row instead of the header.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // As in FormatDetailXml, the base step runs first and FDetailXml is overwritten at the
            // end.
            base.FormatDraftXml(ABillData);
            StringBuilder vSB = new StringBuilder();
            vSB.Append("<Root>");
            // Writes one Record per row, so an empty Details collection yields only the Root open
            // and close tags.
            foreach (BillDetail vData in ABillData.Details)
            {
                vSB.Append("<Record ");
                vSB.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", vData.rowNo, " "));
                vSB.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                vSB.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                vSB.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                vSB.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // ATypeID is a draft-only attribute, placed between Period and BTypeID.
                vSB.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", vData.atypeid, " "));
                vSB.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                vSB.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                vSB.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", vData.ktypeid, " "));
                vSB.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", vData.ktypeid2, " "));
                vSB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", vData.ptypeid, " "));
                // Unlike the detail builder, ProjectID here is the row's own value, so rows of one
                // draft can carry different projects.
                vSB.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", vData.projectid, " "));
                // MTypeID appears only in the draft XML.
                vSB.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", vData.mtypeid, " "));
                vSB.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                // Position and Position2 are draft-only and sit between ETypeID2 and DifAtype.
                vSB.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", vData.position, " "));
                vSB.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", vData.position2, " "));
                // The DifAtype attribute is filled from the row's orec value. It is the last
                // draft-only attribute, and from here on the order matches FormatDetailXml.
                vSB.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", vData.orec, " "));
                vSB.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", vData.blockno, " "));
                vSB.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", vData.prodate, " "));
                vSB.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", vData.costmode, " "));
                vSB.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", vData.sourcevchcode, " "));
                vSB.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", vData.sourcevchtype, " "));
                vSB.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", vData.sourcedlyorder, " "));
                vSB.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", vData.unit, " "));
                vSB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", vData.qty, " "));
                // Follows the same six-decimal rule as the detail builder, so 12.5 becomes
                // 12.500000.
                vSB.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", vData.price.ToString("0.000000"), " "));
                vSB.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", vData.total, " "));
                vSB.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", vData.discount, " "));
                vSB.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", vData.discountprice.ToString("0.000000"), " "));
                vSB.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", vData.discounttotal, " "));
                vSB.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", vData.tax, " "));
                vSB.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", vData.taxprice.ToString("0.000000"), " "));
                vSB.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", vData.taxtotal, " "));
                vSB.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", vData.tax_total, " "));
                vSB.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", vData.qty2, " "));
                vSB.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", vData.invoicetotal, " "));
                vSB.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", vData.comment, " "));
                vSB.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", vData.usedtype, " "));
                vSB.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", vData.pdetail, " "));
                vSB.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", vData.ftypeid, " "));
                vSB.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", vData.stypeid, " "));
                vSB.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", vData.c3typeid, " "));
                vSB.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", vData.c4typeid, " "));
                vSB.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", vData.qtyother, " "));
                vSB.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", vData.wtypeid, " "));
                vSB.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", vData.dlyorder, " "));
                vSB.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", vData.freedom01, " "));
                vSB.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", vData.freedom02, " "));
                vSB.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", vData.freedom03, " "));
                vSB.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", vData.freedom04, " "));
                vSB.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", vData.freedom05, " "));
                vSB.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", vData.freedom06, " "));
                vSB.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", vData.freedom07, " "));
                vSB.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", vData.freedom08, " "));
                vSB.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", vData.freedom09, " "));
                vSB.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", vData.freedom10, " "));
                vSB.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", vData.freedom11, " "));
                vSB.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", vData.freedom12, " "));
                vSB.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", vData.freedom13, " "));
                // Uses eight decimals again, so 0.125 becomes 0.12500000.
                vSB.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", vData.freedom14.ToString("0.00000000"), " "));
                vSB.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", vData.freedom15.ToString("0.00000000"), " "));
                vSB.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", vData.freedom16.ToString("0.00000000"), " "));
                vSB.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", vData.freedomdatedif, " "));
                vSB.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", vData.innumber, " "));
                vSB.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", vData.invchcode, " "));
                vSB.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", vData.invchtype, " "));
                vSB.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", vData.indlyorder, " "));
                vSB.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", vData.offerqty, " "));
                vSB.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", vData.requiredate, " "));
                vSB.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", vData.workhour, " "));
                vSB.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", vData.sourcevchcode2, " "));
                vSB.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", vData.sourcevchtype2, " "));
                vSB.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", vData.workgroupid, " "));
                vSB.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", vData.workplanvchcode, " "));
                vSB.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", vData.finishdate, " "));
                vSB.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", vData.leveal, " "));
                vSB.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", vData.processtypeid, " "));
                vSB.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", vData.nextprocesstypeid, " "));
                vSB.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", vData.compact, " "));
                vSB.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", vData.currentstep, " "));
                vSB.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", vData.allsteps, " "));
                vSB.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", vData.datebegin, " "));
                vSB.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", vData.timestamp, " "));
                vSB.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", vData.fixid, " "));
                vSB.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", vData.bomtype, " "));
                vSB.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", vData.refill, " "));
                vSB.Append("/>");
            }
            vSB.Append("</Root>");
            // Stored into FDetailXml, the same field FormatDetailXml sets, so whichever of the two
            // ran last determines its content.
            FDetailXml = vSB.ToString();
        }
    }
}
