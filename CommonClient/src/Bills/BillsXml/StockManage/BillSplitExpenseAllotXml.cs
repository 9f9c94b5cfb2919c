/*
 * Builds the XML strings for a bill's draft, delete and detail formatting steps by sorting its
 * detail rows on their usedtype value. Rows with usedtype 1 become Record elements of a fee
 * allotment document, and rows with usedtype 2 become Record elements of a separate expense
 * allotment document. The draft step writes only the usedtype 1 rows, with a much wider set of
 * attributes. Each override runs the base class version first and then writes its result into
 * fields inherited from BillBaseXml: FDetailXml, FFeeAllotXml and FExpenseAllotXml. The delete
 * step reuses the detail step, so deleting also rebuilds both allotment documents.
 */
using System;
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.StockManage
{
    /// <summary>
    /// Holds no state of its own, and all of its output goes into fields declared on BillBaseXml.
    /// </summary>
    public class BillSplitExpenseAllotXml : BillBaseXml
    {
        /// <summary>
        /// Passes AVchType straight to the base constructor with no further setup.
        /// </summary>
        public BillSplitExpenseAllotXml(int AVchType): base(AVchType)
        {
        }

        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base delete formatting runs first. FormatDetailXml then fills the allotment
            // fields. Because that call is virtual, a deeper subclass override would run in place
            // of the one in this class.
            base.FormatDeleteXml(ABillData);
            FormatDetailXml(ABillData);
        }

        protected override void FormatDraftXml(BillData ABillData)
        {
            // The base draft formatting runs before the draft detail document is built, so the
            // assignment to FDetailXml at the end replaces any value held there.
            base.FormatDraftXml(ABillData);
            StringBuilder StrBuilder = new StringBuilder();
            StrBuilder.Append("<Root>");

            // Only usedtype 1 rows reach the draft document, and usedtype 2 rows are left out
            // entirely, unlike in FormatDetailXml. With an empty Details the result is just
            // <Root></Root>, and a null Details makes the foreach throw.
            foreach (BillDetail Detail in ABillData.Details)
            {
                if (Detail.usedtype == 1)
                {
                    StrBuilder.Append("<Record ");
                    // Each attribute comes from ReplaceSpecialChar with a format that places the
                    // value inside the quotes and the literal space argument after them, which
                    // separates it from the next attribute.
                    StrBuilder.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", Detail.rowNo, " "));
                    // Bill-level values are repeated on every record: vchcode, vchtype, billdate,
                    // period, btypeid, etypeid and, further down, wtypeid. As a result each Record
                    // carries its header context next to the row's own fields.
                    StrBuilder.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                    StrBuilder.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", Detail.atypeid, " "));
                    StrBuilder.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                    StrBuilder.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                    StrBuilder.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", Detail.ktypeid, " "));
                    StrBuilder.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", Detail.ktypeid2, " "));
                    StrBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", Detail.ptypeid, " "));
                    StrBuilder.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", Detail.projectid, " "));
                    StrBuilder.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", Detail.mtypeid, " "));
                    StrBuilder.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", Detail.etypeid2, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", Detail.position, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", Detail.position2, " "));
                    // DifAtype is filled from the orec field, so the attribute name and its source
                    // field differ.
                    StrBuilder.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", Detail.orec, " "));
                    StrBuilder.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", Detail.blockno, " "));
                    StrBuilder.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", Detail.prodate, " "));
                    StrBuilder.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", Detail.costmode, " "));
                    StrBuilder.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", Detail.sourcevchcode, " "));
                    StrBuilder.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", Detail.sourcevchtype, " "));
                    StrBuilder.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", Detail.sourcedlyorder, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", Detail.unit, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", Detail.qty, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", Detail.price, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", Detail.total, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", Detail.discount, " "));
                    StrBuilder.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", Detail.discountprice, " "));
                    StrBuilder.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", Detail.discounttotal, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", Detail.tax, " "));
                    StrBuilder.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", Detail.taxprice, " "));
                    StrBuilder.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", Detail.taxtotal, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", Detail.tax_total, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", Detail.qty2, " "));
                    StrBuilder.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", Detail.invoicetotal, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", Detail.comment, " "));
                    StrBuilder.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", Detail.usedtype, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", Detail.pdetail, " "));
                    // UserDefined01 to UserDefined04 are filled from stypeid, ftypeid, c3typeid
                    // and c4typeid, in that order.
                    StrBuilder.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", Detail.stypeid, " "));
                    StrBuilder.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", Detail.ftypeid, " "));
                    StrBuilder.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", Detail.c3typeid, " "));
                    StrBuilder.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", Detail.c4typeid, " "));
                    StrBuilder.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", Detail.qtyother, " "));
                    StrBuilder.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", ABillData.wtypeid, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", Detail.dlyorder, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", Detail.freedom01, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", Detail.freedom02, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", Detail.freedom03, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", Detail.freedom04, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", Detail.freedom05, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", Detail.freedom06, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", Detail.freedom07, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", Detail.freedom08, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", Detail.freedom09, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", Detail.freedom10, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", Detail.freedom11, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", Detail.freedom12, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", Detail.freedom13, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", Detail.freedom14, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", Detail.freedom15, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", Detail.freedom16, " "));
                    StrBuilder.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", Detail.freedomdatedif, " "));
                    StrBuilder.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", Detail.innumber, " "));
                    StrBuilder.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", Detail.invchcode, " "));
                    StrBuilder.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", Detail.invchtype, " "));
                    StrBuilder.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", Detail.indlyorder, " "));
                    StrBuilder.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", Detail.offerqty, " "));
                    StrBuilder.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", Detail.requiredate, " "));
                    StrBuilder.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", Detail.workhour, " "));
                    StrBuilder.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", Detail.sourcevchcode2, " "));
                    StrBuilder.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", Detail.sourcevchtype2, " "));
                    StrBuilder.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", Detail.workgroupid, " "));
                    StrBuilder.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", Detail.workplanvchcode, " "));
                    StrBuilder.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", Detail.finishdate, " "));
                    StrBuilder.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", Detail.leveal, " "));
                    StrBuilder.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", Detail.processtypeid, " "));
                    StrBuilder.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", Detail.nextprocesstypeid, " "));
                    StrBuilder.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", Detail.compact, " "));
                    StrBuilder.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", Detail.currentstep, " "));
                    StrBuilder.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", Detail.allsteps, " "));
                    StrBuilder.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", Detail.datebegin, " "));
                    // TimeStamp is written as the constant 0 rather than any value taken from the
                    // detail row.
                    StrBuilder.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", 0, " "));
                    StrBuilder.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", Detail.fixid, " "));
                    StrBuilder.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", Detail.bomtype, " "));
                    StrBuilder.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", Detail.refill, " "));
                    // All data sits in attributes on the opening tag, so each record is a
                    // self-closing element with no child content.
                    StrBuilder.Append("/>");

                }
            }
            StrBuilder.Append("</Root>");
            // FDetailXml is set even when no row qualifies, in which case it holds only
            // <Root></Root>.
            FDetailXml = StrBuilder.ToString();
        }

        protected override void FormatDetailXml(BillData ABillData)
        {
            base.FormatDetailXml(ABillData);
            // Both documents are built in a single pass over Details, each with its own builder
            // and its own Root wrapper.
            StringBuilder StrBuilderFeeAllot = new StringBuilder();
            StringBuilder StrBuilderExpenAllot = new StringBuilder();
            // Records whether any usedtype 2 row was seen, which decides below whether
            // FExpenseAllotXml is replaced.
            Boolean HaveExpenAllot = false;
            StrBuilderFeeAllot.Append("<Root>");
            StrBuilderExpenAllot.Append("<Root>");

            foreach (BillDetail Detail in ABillData.Details)
            {
                // Rows whose usedtype is neither 1 nor 2 fall through both branches and appear in
                // neither document.
                if (Detail.usedtype == 1)
                {
                    StrBuilderFeeAllot.Append("<Record ");
                    StrBuilderFeeAllot.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", Detail.rowNo, " "));
                    StrBuilderFeeAllot.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                    StrBuilderFeeAllot.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                    StrBuilderFeeAllot.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate, " "));
                    StrBuilderFeeAllot.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                    StrBuilderFeeAllot.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", Detail.atypeid, " "));
                    // The fee record keeps only the row's account, amount, DifAtype, ordering and
                    // source links, a small subset of what the draft document writes for the same
                    // row.
                    StrBuilderFeeAllot.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", Detail.total, " "));
                    StrBuilderFeeAllot.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", Detail.orec, " "));
                    StrBuilderFeeAllot.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", Detail.dlyorder, " "));
                    StrBuilderFeeAllot.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", Detail.sourcevchcode, " "));
                    StrBuilderFeeAllot.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", Detail.sourcevchtype, " "));
                    StrBuilderFeeAllot.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", Detail.sourcedlyorder, " "));
                    // UsedType is written as the literal 1 rather than Detail.usedtype, and the
                    // branch condition already guarantees the two match.
                    StrBuilderFeeAllot.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", 1, " "));
                    StrBuilderFeeAllot.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", Detail.comment, " "));
                    StrBuilderFeeAllot.Append("/>");
                }
                else if (Detail.usedtype == 2)
                {
                    HaveExpenAllot = true;
                    StrBuilderExpenAllot.Append("<Record ");
                    StrBuilderExpenAllot.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", Detail.rowNo, " "));
                    StrBuilderExpenAllot.Append(ReplaceSpecialChar("DTypeID=\"{0}\"{1}", Detail.dtypeid, " "));
                    StrBuilderExpenAllot.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", Detail.total, " "));
                    StrBuilderExpenAllot.Append(ReplaceSpecialChar("FeeTypeID=\"{0}\"{1}", Detail.feetypeid, " "));
                    // The expense record spells SourceVchCode, SourceVchType and SourceDlyOrder
                    // with different casing from the fee record's SourceVchcode, SourceVchtype and
                    // SourceDlyorder. XML names are case-sensitive, so each spelling must stay as
                    // it is for whatever reads that document.
                    StrBuilderExpenAllot.Append(ReplaceSpecialChar("SourceVchCode=\"{0}\"{1}", Detail.sourcevchcode, " "));
                    StrBuilderExpenAllot.Append(ReplaceSpecialChar("SourceVchType=\"{0}\"{1}", Detail.sourcevchtype, " "));
                    StrBuilderExpenAllot.Append(ReplaceSpecialChar("SourceDlyOrder=\"{0}\"{1}", Detail.sourcedlyorder, " "));
                    StrBuilderExpenAllot.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", 2, " "));
                    // Draft comes from the bill rather than the row, so every expense record
                    // carries the same value.
                    StrBuilderExpenAllot.Append(ReplaceSpecialChar("Draft=\"{0}\"{1}", ABillData.draft, " "));
                    StrBuilderExpenAllot.Append("/>");
                }
            }
            StrBuilderFeeAllot.Append("</Root>");
            StrBuilderExpenAllot.Append("</Root>");
            // FFeeAllotXml is always replaced, and becomes <Root></Root> when no usedtype 1 row
            // exists.
            FFeeAllotXml = StrBuilderFeeAllot.ToString();
            // FExpenseAllotXml changes only when an expense row was found. For rows with usedtype
            // values 1, 2 and 1, it gets one Record and FFeeAllotXml gets two. With only usedtype
            // 1 rows, it keeps whatever it held before this call.
            if (HaveExpenAllot)
                FExpenseAllotXml = StrBuilderExpenAllot.ToString();
        }
    }
}
