/*
 * Serializes a bill's detail lines into one XML string, with one self-closing Record element per
 * detail row under a single Root element, and stores it in the inherited FDetailXml field.
 * BillLoanXml hooks into BillBaseXml by overriding three formatting steps. The detail and draft
 * steps each call their base version first and then build the row XML. The delete step runs the
 * base delete formatting and then reuses the detail formatting, so a deletion carries the same row
 * XML. Each record mixes header values read from the BillData with per-row values read from each
 * BillDetail, so the header values repeat on every row.
 */
using System.Text;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsXml.CAManage
{
    /// <summary>
    /// Declares no fields of its own; its only effect on state is what the overrides write into
    /// FDetailXml inherited from BillBaseXml.
    /// </summary>
    public class BillLoanXml : BillBaseXml
    {
        /// <summary>
        /// The voucher type goes straight to the base constructor; nothing else is set up here.
        /// </summary>
        public BillLoanXml(int AVchType):base(AVchType)
        {
        }

        /// <summary>
        /// The order matters: the base delete formatting runs first, then the virtual
        /// FormatDetailXml call reaches the most derived override, so FDetailXml ends up holding
        /// the full row XML for the bill being deleted.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            base.FormatDeleteXml(ABillData);
            FormatDetailXml(ABillData);
        }

        /// <summary>
        /// The base detail formatting runs first and the string built here is assigned last, so
        /// whatever FDetailXml held after the base call is replaced, not appended to.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            base.FormatDetailXml(ABillData);
            // A bill with two detail rows gives <Root><Record .../><Record .../></Root>; a bill
            // with no rows gives just <Root></Root>, and a null Details collection makes the
            // foreach throw a NullReferenceException.
            var builder = new StringBuilder();
            builder.Append("<Root>");

            // ReSetBackBillData is called once, before the rows are walked, and only on this
            // detail path; FormatDraftXml does not call it.
            ReSetBackBillData();
            foreach (BillDetail dr in ABillData.Details)
            {
                // The opening tag and all attributes of a record are written first, and the
                // element is closed after the last attribute.
                builder.Append("<Record ");//这里用表头类型
                // Each attribute goes through ReplaceSpecialChar with a format whose {0} takes the
                // value and {1} takes the space passed as the last argument, so attributes come
                // out separated by single spaces. Values without an explicit format use their
                // default string form.
                builder.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", dr.rowNo, " "));
                // Header fields like this one are read from ABillData rather than from the row, so
                // every record of the same bill carries the same value.
                builder.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));//这里是来自表头
                builder.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));//这里是来自表头
                // The bill date always uses the fixed yyyy-MM-dd pattern, with a four-digit year
                // and a two-digit month and day, so a day-of-month of 7 is written as 07.
                builder.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));//这里是来自表头
                builder.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));//这里是来自表头
                builder.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", dr.atypeid, " "));
                builder.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));//这里是来自表头
                builder.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));//这里是来自表头
                builder.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", dr.ktypeid, " "));
                builder.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", dr.ktypeid2, " "));
                builder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", dr.ptypeid, " "));
                // In the detail variant ProjectID comes from the header; FormatDraftXml reads it
                // from each row instead.
                builder.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));//这里是来自表头
                builder.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", dr.mtypeid, " "));
                builder.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));//这里是来自表头
                // DifAtype here is the header's difatype; FormatDraftXml fills the same attribute
                // from the row's orec field.
                builder.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", ABillData.difatype, " "));//这里是来自表头
                builder.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", dr.blockno, " "));
                builder.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", dr.prodate, " "));
                builder.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", dr.costmode, " "));
                builder.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", dr.sourcevchcode, " "));
                builder.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", dr.sourcevchtype, " "));
                builder.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", dr.sourcedlyorder, " "));

                builder.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", dr.unit, " "));
                builder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", dr.qty, " "));
                // Price, DiscountPrice and TaxPrice are fixed at six decimal places, so 12.5
                // becomes 12.500000 and 0.1234567 rounds to 0.123457; quantities and totals keep
                // their default text. Formatting without an explicit culture follows the current
                // culture, so the decimal separator can vary.
                builder.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", dr.price.ToString("0.000000"), " "));
                builder.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", dr.total, " "));
                builder.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", dr.discount, " "));
                builder.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", dr.discountprice.ToString("0.000000"), " "));
                builder.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", dr.discounttotal, " "));
                builder.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", dr.tax, " "));
                builder.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", dr.taxprice.ToString("0.000000"), " "));
                builder.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", dr.taxtotal, " "));
                builder.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", dr.tax_total, " "));
                builder.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", dr.qty2, " "));
                // Attribute names are emitted exactly as written, so a spelling such as
                // InvoceTotal is part of the output and has to match whatever reads this XML.
                builder.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", dr.invoicetotal, " "));
                builder.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", dr.comment, " "));
                builder.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", dr.usedtype, " "));
                builder.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", dr.pdetail, " "));
                // The four UserDefined attributes take ftypeid, stypeid, c3typeid and c4typeid in
                // that order; the attribute names do not follow the field names, so keep this
                // mapping when editing.
                builder.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", dr.ftypeid, " "));
                builder.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", dr.stypeid, " "));
                builder.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", dr.c3typeid, " "));
                builder.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", dr.c4typeid, " "));
                builder.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", dr.qtyother, " "));
                builder.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", dr.wtypeid, " "));
                builder.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", dr.dlyorder, " "));

                // Freedom01 through Freedom13 use default formatting; only Freedom14 to Freedom16
                // get a fixed format below.
                builder.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", dr.freedom01, " "));
                builder.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", dr.freedom02, " "));
                builder.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", dr.freedom03, " "));
                builder.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", dr.freedom04, " "));
                builder.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", dr.freedom05, " "));
                builder.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", dr.freedom06, " "));
                builder.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", dr.freedom07, " "));
                builder.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", dr.freedom08, " "));
                builder.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", dr.freedom09, " "));
                builder.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", dr.freedom10, " "));
                builder.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", dr.freedom11, " "));
                builder.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", dr.freedom12, " "));
                builder.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", dr.freedom13, " "));
                // Freedom14 to Freedom16 are fixed at eight decimals, so 3 becomes 3.00000000 and
                // 0.1 becomes 0.10000000.
                builder.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", dr.freedom14.ToString("0.00000000"), " "));
                builder.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", dr.freedom15.ToString("0.00000000"), " "));
                builder.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", dr.freedom16.ToString("0.00000000"), " "));
                builder.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", dr.freedomdatedif, " "));

                builder.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", dr.innumber, " "));
                builder.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", dr.invchcode, " "));
                builder.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", dr.invchtype, " "));
                builder.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", dr.indlyorder, " "));
                builder.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", dr.offerqty, " "));
                builder.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", dr.requiredate, " "));
                builder.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", dr.workhour, " "));
                builder.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", dr.sourcevchcode2, " "));
                builder.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", dr.sourcevchtype2, " "));
                builder.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", dr.workgroupid, " "));
                builder.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", dr.workplanvchcode, " "));
                builder.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", dr.finishdate, " "));
                builder.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", dr.leveal, " "));
                builder.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", dr.processtypeid, " "));
                builder.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", dr.nextprocesstypeid, " "));
                builder.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", dr.compact, " "));
                builder.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", dr.currentstep, " "));
                builder.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", dr.allsteps, " "));
                builder.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", dr.datebegin, " "));
                builder.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", dr.timestamp, " "));
                builder.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", dr.fixid, " "));
                builder.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", dr.bomtype, " "));
                builder.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", dr.refill, " "));

                // Closes the record as an empty element; the space after the last attribute stays
                // before the slash, giving ReFill="..." />.
                builder.Append("/>");
            }
            // Root is closed after the loop, so it appears exactly once even when Details is
            // empty.
            builder.Append("</Root>");

            // Assigning rather than appending means each call fully replaces the previous detail
            // XML.
            FDetailXml = builder.ToString();
        }


        /// <summary>
        /// Builds the same Root/Record layout as FormatDetailXml, with four differences: there is
        /// no ReSetBackBillData call, ProjectID and DifAtype are read per row, and Position and
        /// Position2 are added. A change to a shared attribute has to be repeated in both methods,
        /// or the two outputs will drift apart.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // The base draft formatting runs first; this method then overwrites FDetailXml with
            // its own row XML, as the detail path does.
            base.FormatDraftXml(ABillData);
            var builder = new StringBuilder();
            builder.Append("<Root>");
            // Rows are written in the order Details yields them, and RowNo is copied from each row
            // rather than counted here.
            foreach (BillDetail dr in ABillData.Details)
            {
                builder.Append("<Record ");//这里用表头类型
                builder.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", dr.rowNo, " "));
                builder.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));//这里是来自表头
                builder.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));//这里是来自表头
                builder.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));//这里是来自表头
                builder.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));//这里是来自表头
                builder.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", dr.atypeid, " "));
                builder.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));//这里是来自表头
                builder.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));//这里是来自表头
                builder.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", dr.ktypeid, " "));
                builder.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", dr.ktypeid2, " "));
                builder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", dr.ptypeid, " "));
                // ProjectID is read from the row here, so it can differ between records of one
                // bill.
                builder.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", dr.projectid, " "));
                builder.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", dr.mtypeid, " "));
                builder.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));//这里是来自表头

                // Position and Position2 appear only in draft output, between ETypeID2 and
                // DifAtype; attribute order in the XML follows the order of these calls.
                builder.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", dr.position, " "));
                builder.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", dr.position2, " "));

                // DifAtype takes the row's orec value here, not the header's difatype used by
                // FormatDetailXml.
                builder.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", dr.orec, " "));
                builder.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", dr.blockno, " "));
                builder.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", dr.prodate, " "));
                builder.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", dr.costmode, " "));
                builder.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", dr.sourcevchcode, " "));
                builder.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", dr.sourcevchtype, " "));
                builder.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", dr.sourcedlyorder, " "));

                builder.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", dr.unit, " "));
                builder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", dr.qty, " "));
                // Prices get the same six-decimal formatting as in FormatDetailXml.
                builder.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", dr.price.ToString("0.000000"), " "));
                builder.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", dr.total, " "));
                builder.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", dr.discount, " "));
                builder.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", dr.discountprice.ToString("0.000000"), " "));
                builder.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", dr.discounttotal, " "));
                builder.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", dr.tax, " "));
                builder.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", dr.taxprice.ToString("0.000000"), " "));
                builder.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", dr.taxtotal, " "));
                builder.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", dr.tax_total, " "));
                builder.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", dr.qty2, " "));
                builder.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", dr.invoicetotal, " "));
                builder.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", dr.comment, " "));
                builder.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", dr.usedtype, " "));
                builder.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", dr.pdetail, " "));
                builder.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", dr.ftypeid, " "));
                builder.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", dr.stypeid, " "));
                builder.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", dr.c3typeid, " "));
                builder.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", dr.c4typeid, " "));
                builder.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", dr.qtyother, " "));
                builder.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", dr.wtypeid, " "));
                builder.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", dr.dlyorder, " "));

                builder.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", dr.freedom01, " "));
                builder.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", dr.freedom02, " "));
                builder.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", dr.freedom03, " "));
                builder.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", dr.freedom04, " "));
                builder.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", dr.freedom05, " "));
                builder.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", dr.freedom06, " "));
                builder.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", dr.freedom07, " "));
                builder.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", dr.freedom08, " "));
                builder.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", dr.freedom09, " "));
                builder.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", dr.freedom10, " "));
                builder.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", dr.freedom11, " "));
                builder.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", dr.freedom12, " "));
                builder.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", dr.freedom13, " "));
                // Freedom14 to Freedom16 get the same eight-decimal formatting as in
                // FormatDetailXml.
                builder.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", dr.freedom14.ToString("0.00000000"), " "));
                builder.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", dr.freedom15.ToString("0.00000000"), " "));
                builder.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", dr.freedom16.ToString("0.00000000"), " "));
                builder.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", dr.freedomdatedif, " "));

                builder.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", dr.innumber, " "));
                builder.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", dr.invchcode, " "));
                builder.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", dr.invchtype, " "));
                builder.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", dr.indlyorder, " "));
                builder.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", dr.offerqty, " "));
                builder.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", dr.requiredate, " "));
                builder.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", dr.workhour, " "));
                builder.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", dr.sourcevchcode2, " "));
                builder.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", dr.sourcevchtype2, " "));
                builder.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", dr.workgroupid, " "));
                builder.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", dr.workplanvchcode, " "));
                builder.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", dr.finishdate, " "));
                builder.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", dr.leveal, " "));
                builder.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", dr.processtypeid, " "));
                builder.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", dr.nextprocesstypeid, " "));
                builder.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", dr.compact, " "));
                builder.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", dr.currentstep, " "));
                builder.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", dr.allsteps, " "));
                builder.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", dr.datebegin, " "));
                builder.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", dr.timestamp, " "));
                builder.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", dr.fixid, " "));
                builder.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", dr.bomtype, " "));
                builder.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", dr.refill, " "));

                // Each record closes as an empty element, matching the detail output.
                builder.Append("/>");
            }
            builder.Append("</Root>");

            // The draft result goes into the same FDetailXml field as FormatDetailXml's result, so
            // whichever of the two runs last determines its content.
            FDetailXml = builder.ToString();
        }
    }
}
