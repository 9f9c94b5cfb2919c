/*
 * Serialises an adjustment bill's detail rows into a single Root XML string and stores it in the
 * inherited FDetailXml field, with one Record element per detail row. Three overrides feed this.
 * The delete path runs the base delete formatting and then the detail formatting. The detail path
 * resets back-bill data before writing. The draft path writes the same kind of string with a
 * slightly different attribute set. Each attribute comes from passing a pattern, a value and a
 * separating space to the inherited ReplaceSpecialChar, so the order of the append calls fixes the
 * attribute order in the output.
 */
using System.Text;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.CAManage
{
    /// <summary>
    /// 调账单存储 类
    /// </summary>
    public class BillMoneyChangeXml : BillBaseXml
    {
        public BillMoneyChangeXml(int AVchType) :
            base(AVchType)
        {
        }

        /// <summary>
        /// Deleting reuses the full detail serialisation, so after a delete FDetailXml holds the
        /// Record list that FormatDetailXml builds for the same bill.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            base.FormatDeleteXml(ABillData);
            FormatDetailXml(ABillData);
        }

        /// <summary>
        /// Builds the save-time detail XML. The base implementation runs first, and this method
        /// then assigns FDetailXml with its own string, so anything the base call left in that
        /// field is replaced.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            base.FormatDetailXml(ABillData);
            StringBuilder AXml = new StringBuilder();
            AXml.Append("<Root>");
            // Called once, before any Record is appended. FormatDraftXml has no matching call, so
            // the two paths differ in this step as well as in their attributes.
            ReSetBackBillData();
            // Every detail row yields exactly one Record, with no filtering on usedtype or any
            // other field. An empty Details collection still produces the shell string
            // <Root></Root>, and that shell is stored in FDetailXml.
            foreach (BillDetail ADetail in ABillData.Details)
            {
                AXml.Append("<Record ");
                // Each call passes a pattern with two placeholders: {0} receives the value and {1}
                // receives a single space that separates this attribute from the next. With rowNo
                // 3, the text handed over is RowNo="3" followed by a space, before whatever
                // processing ReplaceSpecialChar applies.
                AXml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", ADetail.rowNo, " "));
                // Vchcode, Vchtype, Date and Period come from the bill header rather than the row,
                // so every Record of one bill repeats the same values. BTypeID, ETypeID,
                // ProjectID, ETypeID2 and DifAtype below are also header values.
                AXml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                AXml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The pattern yyyy-MM-dd writes a four-digit year with a zero-padded month and day
                // and drops the time of day. A date on the ninth day of the third month therefore
                // ends in -03-09.
                AXml.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                AXml.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                AXml.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", ADetail.atypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", ADetail.ktypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", ADetail.ktypeid2, " "));
                AXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ADetail.ptypeid, " "));
                // ProjectID here is the header's projectid, repeated on every row. FormatDraftXml
                // writes each row's own projectid instead.
                AXml.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                AXml.Append(this.ReplaceSpecialChar("MTypeID=\"{0}\"{1}", ADetail.mtypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                // DifAtype here is the header's difatype. FormatDraftXml fills the same attribute
                // from each row's orec.
                AXml.Append(this.ReplaceSpecialChar("DifAtype=\"{0}\"{1}", ABillData.difatype, " "));
                AXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ADetail.blockno, " "));
                AXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", ADetail.prodate, " "));
                AXml.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", ADetail.costmode, " "));
                AXml.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", ADetail.sourcevchcode, " "));
                AXml.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", ADetail.sourcevchtype, " "));
                AXml.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", ADetail.sourcedlyorder, " "));
                AXml.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", ADetail.unit, " "));
                AXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", ADetail.qty, " "));
                // Prices are written with exactly six decimals, padded or rounded as needed: 12.5
                // becomes 12.500000 and 1.23456789 becomes 1.234568. DiscountPrice and TaxPrice
                // below use the same pattern, while totals, quantities and the other numbers use
                // their default text form.
                AXml.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", ADetail.price.ToString("0.000000"), " "));
                AXml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", ADetail.total, " "));
                AXml.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", ADetail.discount, " "));
                AXml.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", ADetail.discountprice.ToString("0.000000"), " "));
                AXml.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", ADetail.discounttotal, " "));
                AXml.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", ADetail.tax, " "));
                AXml.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", ADetail.taxprice.ToString("0.000000"), " "));
                AXml.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", ADetail.taxtotal, " "));
                AXml.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", ADetail.tax_total, " "));
                AXml.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", ADetail.qty2, " "));
                AXml.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", ADetail.invoicetotal, " "));
                AXml.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", ADetail.comment, " "));
                AXml.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", ADetail.usedtype, " "));
                AXml.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", ADetail.pdetail, " "));
                // The four UserDefined attributes carry the row's ftypeid, stypeid, c3typeid and
                // c4typeid in that order. The output names these values only by their UserDefined
                // number.
                AXml.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", ADetail.ftypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", ADetail.stypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", ADetail.c3typeid, " "));
                AXml.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", ADetail.c4typeid, " "));
                AXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", ADetail.qtyother, " "));
                AXml.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", ADetail.wtypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", ADetail.dlyorder, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", ADetail.freedom01, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", ADetail.freedom02, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", ADetail.freedom03, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", ADetail.freedom04, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", ADetail.freedom05, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", ADetail.freedom06, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", ADetail.freedom07, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", ADetail.freedom08, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", ADetail.freedom09, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", ADetail.freedom10, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", ADetail.freedom11, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", ADetail.freedom12, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", ADetail.freedom13, " "));
                // Freedom14 to Freedom16 are written with exactly eight decimals: 3 becomes
                // 3.00000000 and 0.123456789 becomes 0.12345679. Freedom01 to Freedom13 use their
                // default text form.
                AXml.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", ADetail.freedom14.ToString("0.00000000"), " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", ADetail.freedom15.ToString("0.00000000"), " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", ADetail.freedom16.ToString("0.00000000"), " "));
                AXml.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", ADetail.freedomdatedif, " "));
                AXml.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", ADetail.innumber, " "));
                AXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", ADetail.invchcode, " "));
                AXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", ADetail.invchtype, " "));
                AXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", ADetail.indlyorder, " "));
                AXml.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", ADetail.offerqty, " "));
                AXml.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", ADetail.requiredate, " "));
                AXml.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", ADetail.workhour, " "));
                AXml.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", ADetail.sourcevchcode2, " "));
                AXml.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", ADetail.sourcevchtype2, " "));
                AXml.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", ADetail.workgroupid, " "));
                AXml.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", ADetail.workplanvchcode, " "));
                AXml.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", ADetail.finishdate, " "));
                AXml.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", ADetail.leveal, " "));
                AXml.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", ADetail.processtypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", ADetail.nextprocesstypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", ADetail.compact, " "));
                AXml.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", ADetail.currentstep, " "));
                AXml.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", ADetail.allsteps, " "));
                AXml.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", ADetail.datebegin, " "));
                AXml.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", ADetail.timestamp, " "));
                AXml.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", ADetail.fixid, " "));
                AXml.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", ADetail.bomtype, " "));
                AXml.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", ADetail.refill, " "));
                // Because every attribute ends with its separating space, each Record closes with
                // a space before />. Adding an attribute needs only one more append with the same
                // trailing-space pattern before this line.
                AXml.Append("/>");
            }
            AXml.Append("</Root>");
            // FDetailXml is assigned on every call, replacing any earlier value, including when
            // the Details collection is empty.
            FDetailXml = AXml.ToString();
        }

        /// <summary>
        /// Builds the draft detail XML into the same FDetailXml field as the save path, so
        /// whichever of the two runs last determines the stored string.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // The base draft formatting runs first, and the rows are written straight after it
            // with no back-bill reset.
            base.FormatDraftXml(ABillData);
            StringBuilder AXml = new StringBuilder();
            AXml.Append("<Root>");
            // As in the save path, each detail row gives one Record and an empty Details
            // collection yields <Root></Root>.
            foreach (BillDetail ADetail in ABillData.Details)
            {
                AXml.Append("<Record ");
                AXml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", ADetail.rowNo, " "));
                AXml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                AXml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                AXml.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                AXml.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                AXml.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", ADetail.atypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", ADetail.ktypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", ADetail.ktypeid2, " "));
                AXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", ADetail.ptypeid, " "));
                // ProjectID comes from each row here, so rows of one draft may carry different
                // projects, unlike the single header value written at save time.
                AXml.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ADetail.projectid, " "));
                AXml.Append(this.ReplaceSpecialChar("MTypeID=\"{0}\"{1}", ADetail.mtypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                // Position and Position2 are written only in the draft output; the save-time
                // Record has no such attributes.
                AXml.Append(this.ReplaceSpecialChar("Position=\"{0}\"{1}", ADetail.position, " "));
                AXml.Append(this.ReplaceSpecialChar("Position2=\"{0}\"{1}", ADetail.position2, " "));
                // DifAtype is filled from the row's orec, the same source the purchase-expense fee
                // records use, rather than the header's difatype used at save time.
                AXml.Append(this.ReplaceSpecialChar("DifAtype=\"{0}\"{1}", ADetail.orec, " "));
                AXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", ADetail.blockno, " "));
                AXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", ADetail.prodate, " "));
                AXml.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", ADetail.costmode, " "));
                AXml.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", ADetail.sourcevchcode, " "));
                AXml.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", ADetail.sourcevchtype, " "));
                AXml.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", ADetail.sourcedlyorder, " "));
                AXml.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", ADetail.unit, " "));
                AXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", ADetail.qty, " "));
                // Number formatting matches the save path: six decimals for Price, DiscountPrice
                // and TaxPrice, eight for Freedom14 to Freedom16, and default text for the rest.
                AXml.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", ADetail.price.ToString("0.000000"), " "));
                AXml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", ADetail.total, " "));
                AXml.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", ADetail.discount, " "));
                AXml.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", ADetail.discountprice.ToString("0.000000"), " "));
                AXml.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", ADetail.discounttotal, " "));
                AXml.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", ADetail.tax, " "));
                AXml.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", ADetail.taxprice.ToString("0.000000"), " "));
                AXml.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", ADetail.taxtotal, " "));
                AXml.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", ADetail.tax_total, " "));
                AXml.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", ADetail.qty2, " "));
                AXml.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", ADetail.invoicetotal, " "));
                AXml.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", ADetail.comment, " "));
                AXml.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", ADetail.usedtype, " "));
                AXml.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", ADetail.pdetail, " "));
                AXml.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", ADetail.ftypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", ADetail.stypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", ADetail.c3typeid, " "));
                AXml.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", ADetail.c4typeid, " "));
                AXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", ADetail.qtyother, " "));
                AXml.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", ADetail.wtypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", ADetail.dlyorder, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", ADetail.freedom01, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", ADetail.freedom02, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", ADetail.freedom03, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", ADetail.freedom04, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", ADetail.freedom05, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", ADetail.freedom06, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", ADetail.freedom07, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", ADetail.freedom08, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", ADetail.freedom09, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", ADetail.freedom10, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", ADetail.freedom11, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", ADetail.freedom12, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", ADetail.freedom13, " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", ADetail.freedom14.ToString("0.00000000"), " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", ADetail.freedom15.ToString("0.00000000"), " "));
                AXml.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", ADetail.freedom16.ToString("0.00000000"), " "));
                AXml.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", ADetail.freedomdatedif, " "));
                AXml.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", ADetail.innumber, " "));
                AXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", ADetail.invchcode, " "));
                AXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", ADetail.invchtype, " "));
                AXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", ADetail.indlyorder, " "));
                AXml.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", ADetail.offerqty, " "));
                AXml.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", ADetail.requiredate, " "));
                AXml.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", ADetail.workhour, " "));
                AXml.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", ADetail.sourcevchcode2, " "));
                AXml.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", ADetail.sourcevchtype2, " "));
                AXml.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", ADetail.workgroupid, " "));
                AXml.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", ADetail.workplanvchcode, " "));
                AXml.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", ADetail.finishdate, " "));
                AXml.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", ADetail.leveal, " "));
                AXml.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", ADetail.processtypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", ADetail.nextprocesstypeid, " "));
                AXml.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", ADetail.compact, " "));
                AXml.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", ADetail.currentstep, " "));
                AXml.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", ADetail.allsteps, " "));
                AXml.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", ADetail.datebegin, " "));
                AXml.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", ADetail.timestamp, " "));
                AXml.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", ADetail.fixid, " "));
                AXml.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", ADetail.bomtype, " "));
                AXml.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", ADetail.refill, " "));
                AXml.Append("/>");
            }

            AXml.Append("</Root>");
            // The finished draft string replaces whatever FDetailXml held, including the output of
            // an earlier FormatDetailXml call on the same instance.
            FDetailXml = AXml.ToString();
        }
    }
}
