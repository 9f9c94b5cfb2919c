/*
 * Builds the row-level XML of a purchase fee list bill from a BillData object. FormatDetailXml and
 * FormatDraftXml each let the base class run first. Each then walks ABillData.Details, writes one
 * self-closing Record element per row inside a Root element, and stores the text in FDetailXml, so
 * whichever runs last decides what that field holds. FormatDeleteXml reuses the detail builder, so
 * a delete carries the same row list as a normal format.
 */
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.BuyManage
{
    /// <summary>
    /// Overrides only the XML builders; the voucher type goes straight to BillBaseXml.
    /// </summary>
    public class BillBuyFeeListXml : BillBaseXml
    {
        public BillBuyFeeListXml(int AVchType)
            : base(AVchType)
        {

        }

        /// <summary>
        /// Runs the base delete formatting and then rebuilds the rows. Afterwards FDetailXml holds
        /// exactly what FormatDetailXml produces for the same bill.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            base.FormatDeleteXml(ABillData);

            FormatDetailXml(ABillData);
        }

        /// <summary>
        /// Writes 84 attributes per record in a fixed order. Each attribute is produced as a name,
        /// a quoted value and a trailing space.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base call runs first. The assignment at the end of this method then replaces
            // FDetailXml with the row list built here, whatever the base step left in it.
            base.FormatDetailXml(ABillData);

            // A single builder collects all rows. With 84 appends per row, repeated string
            // concatenation would grow in cost with every attribute.
            StringBuilder LSB = new StringBuilder();
            // Root is opened before the loop, so a bill with an empty Details list yields exactly
            // <Root></Root>. A null Details makes the foreach throw.
            LSB.Append("<Root>");
            foreach (BillDetail LBillDetail in ABillData.Details)
            {
                // Attributes are appended straight after this opening tag. The space after each
                // value separates it from the next, so RowNo 1 starts a record as <Record
                // RowNo="1" followed by the other attributes.
                LSB.Append("<Record ");
                // ReplaceSpecialChar receives the pattern, the value, and a single space for the
                // {1} slot. Any edited pattern must keep the quote marks and the {1} slot, or the
                // record loses the space that separates attributes.
                LSB.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", LBillDetail.rowNo, " "));
                // Vchcode, Vchtype, Date, Period, BTypeID, ETypeID, ProjectID and ETypeID2 come
                // from the bill itself. Every record of one bill therefore repeats the same values
                // for them.
                LSB.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LSB.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The date is written as a four-digit year, a two-digit month and a two-digit day
                // joined by dashes. The time part is dropped.
                LSB.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LSB.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                LSB.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", LBillDetail.atypeid, " "));
                LSB.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LSB.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LSB.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid, " "));
                LSB.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LBillDetail.ktypeid2, " "));
                LSB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
                // ProjectID here is the bill-level project. FormatDraftXml reads it from each row
                // instead.
                LSB.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                LSB.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", LBillDetail.mtypeid, " "));
                LSB.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                // Attribute names do not always match property names. DifAtype is filled from the
                // row's orec, and UserDefined01 to UserDefined04 further down come from ftypeid,
                // stypeid, c3typeid and c4typeid.
                LSB.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", LBillDetail.orec, " "));
                LSB.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
                LSB.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
                LSB.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", LBillDetail.costmode, " "));
                LSB.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LBillDetail.sourcevchcode, " "));
                LSB.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LBillDetail.sourcevchtype, " "));
                LSB.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LBillDetail.sourcedlyorder, " "));
                LSB.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", LBillDetail.unit, " "));
                LSB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetail.qty, " "));
                // Price, DiscountPrice and TaxPrice are fixed to six decimals, and longer values
                // are rounded. For example, 12.5 becomes "12.500000" and 1.23456789 becomes
                // "1.234568". The current culture supplies the decimal separator.
                LSB.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", LBillDetail.price.ToString("0.000000"), " "));
                // Totals, quantities and discount rates get no format string here. Their text is
                // whatever ReplaceSpecialChar makes of the raw value, unlike the three price
                // fields.
                LSB.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", LBillDetail.total, " "));
                LSB.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", LBillDetail.discount, " "));
                LSB.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LBillDetail.discountprice.ToString("0.000000"), " "));
                LSB.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", LBillDetail.discounttotal, " "));
                LSB.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", LBillDetail.tax, " "));
                LSB.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LBillDetail.taxprice.ToString("0.000000"), " "));
                LSB.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", LBillDetail.taxtotal, " "));
                LSB.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", LBillDetail.tax_total, " "));
                LSB.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", LBillDetail.qty2, " "));
                LSB.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LBillDetail.invoicetotal, " "));
                LSB.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", LBillDetail.comment, " "));                
                LSB.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", LBillDetail.usedtype, " "));
                LSB.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LBillDetail.pdetail, " "));
                // The four user-defined slots are filled in numeric order from the row's ftypeid,
                // stypeid, c3typeid and c4typeid.
                LSB.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LBillDetail.ftypeid, " "));
                LSB.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LBillDetail.stypeid, " "));
                LSB.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LBillDetail.c3typeid, " "));
                LSB.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LBillDetail.c4typeid, " "));
                LSB.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetail.qtyother, " "));
                LSB.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LBillDetail.wtypeid, " "));
                LSB.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LBillDetail.dlyorder, " "));
                LSB.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LBillDetail.freedom01, " "));
                LSB.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LBillDetail.freedom02, " "));
                LSB.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LBillDetail.freedom03, " "));
                LSB.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LBillDetail.freedom04, " "));
                LSB.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LBillDetail.freedom05, " "));
                LSB.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LBillDetail.freedom06, " "));
                LSB.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LBillDetail.freedom07, " "));
                LSB.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LBillDetail.freedom08, " "));
                LSB.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LBillDetail.freedom09, " "));
                LSB.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LBillDetail.freedom10, " "));
                LSB.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LBillDetail.freedom11, " "));
                LSB.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LBillDetail.freedom12, " "));
                LSB.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LBillDetail.freedom13, " "));
                // Freedom14 to Freedom16 are fixed to eight decimals, so 0.1 becomes "0.10000000".
                // Freedom01 to Freedom13 are passed through without a format.
                LSB.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LBillDetail.freedom14.ToString("0.00000000"), " "));
                LSB.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LBillDetail.freedom15.ToString("0.00000000"), " "));
                LSB.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LBillDetail.freedom16.ToString("0.00000000"), " "));
                LSB.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LBillDetail.freedomdatedif, " "));
                LSB.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", LBillDetail.innumber, " "));
                LSB.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetail.invchcode, " "));
                LSB.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetail.invchtype, " "));
                LSB.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetail.indlyorder, " "));
                LSB.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LBillDetail.offerqty, " "));
                LSB.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LBillDetail.requiredate, " "));
                LSB.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LBillDetail.workhour, " "));
                LSB.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LBillDetail.sourcevchcode2, " "));
                LSB.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LBillDetail.sourcevchtype2, " "));
                LSB.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LBillDetail.workgroupid, " "));
                LSB.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LBillDetail.workplanvchcode, " "));
                LSB.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LBillDetail.finishdate, " "));
                LSB.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", LBillDetail.leveal, " "));
                LSB.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LBillDetail.processtypeid, " "));
                LSB.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LBillDetail.nextprocesstypeid, " "));
                LSB.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", LBillDetail.compact, " "));
                LSB.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LBillDetail.currentstep, " "));
                LSB.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LBillDetail.allsteps, " "));
                LSB.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LBillDetail.datebegin, " "));
                // This is the row's own timestamp value, written per record.
                LSB.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LBillDetail.timestamp, " "));
                LSB.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", LBillDetail.fixid, " "));
                LSB.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", LBillDetail.bomtype, " "));
                LSB.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", LBillDetail.refill, " "));
                // Closes the record. The space left by the previous attribute sits just before the
                // slash, which XML allows in a self-closing tag.
                LSB.Append("/>");
            }
            // Root is closed once, after the last row, so the result is a single top-level element
            // holding one Record per entry in Details.
            LSB.Append("</Root>");
            // This is the method's only write to FDetailXml. If the loop throws, the field keeps
            // whatever it held before this point.
            FDetailXml = LSB.ToString();
        }

        /// <summary>
        /// Builds the draft row list with 86 attributes per record. These are the 84 written by
        /// FormatDetailXml plus Position and Position2, placed after ETypeID2. ProjectID comes from
        /// the row rather than from the bill.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // As in the other overrides, the base draft formatting runs before the rows are built.
            base.FormatDraftXml(ABillData);

            // The builder, the Root wrapper and the per-record layout match FormatDetailXml, so
            // both methods yield the same shape of XML.
            StringBuilder LSB = new StringBuilder();
            LSB.Append("<Root>");
            // Details must not be null. An empty list gives <Root></Root> here as well.
            foreach (BillDetail LBillDetail in ABillData.Details)
            {
                LSB.Append("<Record ");
                LSB.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", LBillDetail.rowNo, " "));
                // Vchcode, Vchtype, Date, Period, BTypeID, ETypeID and ETypeID2 are again
                // bill-level values repeated on every record.
                LSB.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LSB.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                LSB.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LSB.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                LSB.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", LBillDetail.atypeid, " "));
                LSB.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LSB.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LSB.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetail.ktypeid, " "));
                LSB.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LBillDetail.ktypeid2, " "));
                LSB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetail.ptypeid, " "));
                // Here ProjectID is read from the row, so records of one draft can carry different
                // projects. FormatDetailXml writes the bill's single project instead.
                LSB.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", LBillDetail.projectid, " "));
                LSB.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", LBillDetail.mtypeid, " "));
                LSB.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                // Position and Position2 are written only in draft records. FormatDetailXml has no
                // such attributes.
                LSB.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetail.position, " "));
                LSB.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", LBillDetail.position2, " "));
                LSB.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", LBillDetail.orec, " "));
                LSB.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetail.blockno, " "));
                LSB.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetail.prodate, " "));
                LSB.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", LBillDetail.costmode, " "));
                LSB.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LBillDetail.sourcevchcode, " "));
                LSB.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LBillDetail.sourcevchtype, " "));
                LSB.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LBillDetail.sourcedlyorder, " "));
                LSB.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", LBillDetail.unit, " "));
                LSB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetail.qty, " "));
                // The same six-decimal, culture-dependent formatting is used for Price,
                // DiscountPrice and TaxPrice as in FormatDetailXml.
                LSB.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", LBillDetail.price.ToString("0.000000"), " "));
                LSB.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", LBillDetail.total, " "));
                LSB.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", LBillDetail.discount, " "));
                LSB.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LBillDetail.discountprice.ToString("0.000000"), " "));
                LSB.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", LBillDetail.discounttotal, " "));
                LSB.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", LBillDetail.tax, " "));
                LSB.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LBillDetail.taxprice.ToString("0.000000"), " "));
                LSB.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", LBillDetail.taxtotal, " "));
                LSB.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", LBillDetail.tax_total, " "));
                LSB.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", LBillDetail.qty2, " "));
                LSB.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LBillDetail.invoicetotal, " "));
                LSB.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", LBillDetail.comment, " "));
                LSB.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", LBillDetail.usedtype, " "));
                LSB.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LBillDetail.pdetail, " "));
                // UserDefined01 to UserDefined04 use the same source fields as in FormatDetailXml.
                LSB.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LBillDetail.ftypeid, " "));
                LSB.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LBillDetail.stypeid, " "));
                LSB.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LBillDetail.c3typeid, " "));
                LSB.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LBillDetail.c4typeid, " "));
                LSB.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetail.qtyother, " "));
                LSB.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LBillDetail.wtypeid, " "));
                LSB.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LBillDetail.dlyorder, " "));
                LSB.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LBillDetail.freedom01, " "));
                LSB.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LBillDetail.freedom02, " "));
                LSB.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LBillDetail.freedom03, " "));
                LSB.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LBillDetail.freedom04, " "));
                LSB.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LBillDetail.freedom05, " "));
                LSB.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LBillDetail.freedom06, " "));
                LSB.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LBillDetail.freedom07, " "));
                LSB.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LBillDetail.freedom08, " "));
                LSB.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LBillDetail.freedom09, " "));
                LSB.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LBillDetail.freedom10, " "));
                LSB.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LBillDetail.freedom11, " "));
                LSB.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LBillDetail.freedom12, " "));
                LSB.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LBillDetail.freedom13, " "));
                // The same eight-decimal formatting is used for Freedom14 to Freedom16 as in
                // FormatDetailXml.
                LSB.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LBillDetail.freedom14.ToString("0.00000000"), " "));
                LSB.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LBillDetail.freedom15.ToString("0.00000000"), " "));
                LSB.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LBillDetail.freedom16.ToString("0.00000000"), " "));
                LSB.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LBillDetail.freedomdatedif, " "));
                LSB.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", LBillDetail.innumber, " "));
                LSB.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetail.invchcode, " "));
                LSB.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetail.invchtype, " "));
                LSB.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetail.indlyorder, " "));
                LSB.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LBillDetail.offerqty, " "));
                LSB.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LBillDetail.requiredate, " "));
                LSB.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LBillDetail.workhour, " "));
                LSB.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LBillDetail.sourcevchcode2, " "));
                LSB.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LBillDetail.sourcevchtype2, " "));
                LSB.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LBillDetail.workgroupid, " "));
                LSB.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LBillDetail.workplanvchcode, " "));
                LSB.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LBillDetail.finishdate, " "));
                LSB.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", LBillDetail.leveal, " "));
                LSB.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LBillDetail.processtypeid, " "));
                LSB.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LBillDetail.nextprocesstypeid, " "));
                LSB.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", LBillDetail.compact, " "));
                LSB.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LBillDetail.currentstep, " "));
                LSB.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LBillDetail.allsteps, " "));
                LSB.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LBillDetail.datebegin, " "));
                // This is the row's own timestamp value, as in FormatDetailXml.
                LSB.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LBillDetail.timestamp, " "));
                LSB.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", LBillDetail.fixid, " "));
                LSB.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", LBillDetail.bomtype, " "));
                LSB.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", LBillDetail.refill, " "));
                // Each record is self-closing, with the trailing space of the last attribute
                // before the slash.
                LSB.Append("/>");
            }
            // Root is closed once after all rows.
            LSB.Append("</Root>");
            // The result goes into the same FDetailXml field that FormatDetailXml fills, so the
            // draft row list replaces any normal row list produced earlier on this instance.
            FDetailXml = LSB.ToString();
        }
    }
}
