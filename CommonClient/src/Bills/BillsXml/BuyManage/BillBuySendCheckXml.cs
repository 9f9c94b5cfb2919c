/*
 * Serialises a purchase inspection bill's detail rows into one XML string held in the inherited
 * FDetailXml field. The overridden FormatDetailXml hands the bill to FormatNewXml, which writes a
 * Root element with one self-closing Record element per entry in ABillData.Details. Each Record
 * mixes header values (the bill's vchcode and vchtype, repeated on every row) with that row's own
 * fields.
 */
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary;

namespace CommonClient.Bills.BillsXml.BuyManage
{
    /// <summary>
    /// 采购送检单XML
    /// </summary>
    public class BillBuySendCheckXml : BillBaseXml
    {
        /// <summary>
        /// The voucher type is passed straight to the base class; this class keeps no state of its
        /// own beyond the inherited FDetailXml.
        /// </summary>
        public BillBuySendCheckXml(int AVchType)
            : base(AVchType)
        {
        }

        /// <summary>
        /// 添加send表体XML
        /// </summary>
        /// <param name="ABillData"></param>
        private void FormatNewXml(BillData ABillData)
        {
            // The whole document is built in memory and assigned only at the end, so FDetailXml is
            // replaced in one step rather than filled in part by part.
            StringBuilder lsXml = new StringBuilder();
            lsXml.Append("<Root>");
            // A bill with no details yields just "<Root></Root>"; a null Details collection throws
            // here before FDetailXml is touched.
            foreach (BillDetail lDetail in ABillData.Details)
            {
                // Attributes are written in a fixed order, each from a format pattern that puts a
                // single space after the closing quote, so the next attribute or the final "/>" is
                // separated from it.
                lsXml.Append("<Record ");
                lsXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", lDetail.rowNo, " "));
                // Header values are copied onto every row, so each Record can be read without its
                // parent bill.
                lsXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                lsXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));

                lsXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", lDetail.ptypeid, " "));
                lsXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", lDetail.ktypeid, " "));
                lsXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", lDetail.blockno, " "));
                lsXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", lDetail.prodate, " "));
                lsXml.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", lDetail.producedate, " "));

                // Attribute names do not match the field names here or for Mode and QMReason
                // (custom1, custom2), so whatever reads this XML depends on these exact attribute
                // names, not the BillDetail property names.
                lsXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", lDetail.ftypeid, " "));
                lsXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", lDetail.stypeid, " "));
                lsXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", lDetail.c3typeid, " "));
                lsXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", lDetail.c4typeid, " "));
                lsXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", lDetail.sourcevchcode, " "));
                lsXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", lDetail.sourcevchtype, " "));
                lsXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", lDetail.sourcedlyorder, " "));
                lsXml.Append(ReplaceSpecialChar("SourceVchcode2=\"{0}\"{1}", lDetail.sourcevchcode2, " "));
                lsXml.Append(ReplaceSpecialChar("SourceVchtype2=\"{0}\"{1}", lDetail.sourcevchtype2, " "));
                lsXml.Append(ReplaceSpecialChar("SourceDlyorder2=\"{0}\"{1}", lDetail.sourcedlyorder2, " "));
                lsXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", lDetail.qty, " "));

                lsXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", lDetail.qty2, " "));
                lsXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", lDetail.discount, " "));
                lsXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", lDetail.comment, " "));
                lsXml.Append(ReplaceSpecialChar("Mode=\"{0}\"{1}", lDetail.custom1, " "));
                lsXml.Append(ReplaceSpecialChar("QMReason=\"{0}\"{1}", lDetail.custom2, " "));
                lsXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", lDetail.usedtype, " "));
                lsXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", lDetail.dlyorder, " "));
                lsXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", lDetail.freedom01, " "));
                lsXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", lDetail.freedom02, " "));
                lsXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", lDetail.freedom03, " "));
                lsXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", lDetail.freedom04, " "));
                lsXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", lDetail.freedom05, " "));
                lsXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", lDetail.freedom06, " "));
                lsXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", lDetail.freedom07, " "));
                lsXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", lDetail.freedom08, " "));
                lsXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", lDetail.freedom09, " "));
                lsXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", lDetail.freedom10, " "));
                lsXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", lDetail.freedom11, " "));
                lsXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", lDetail.freedom12, " "));
                lsXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", lDetail.freedom13, " "));
                // Freedom14 to Freedom16 are written with exactly eight decimal places, for
                // example 1.5 becomes "1.50000000" and 2 becomes "2.00000000"; the decimal
                // separator follows the current culture because no format provider is passed.
                lsXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", lDetail.freedom14.ToString("0.00000000"), " "));
                lsXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", lDetail.freedom15.ToString("0.00000000"), " "));
                lsXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", lDetail.freedom16.ToString("0.00000000"), " "));
                lsXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", lDetail.freedomdatedif, " "));
                // Each Record is closed as an empty element; rows carry all their data in
                // attributes and have no child content.
                lsXml.Append("/>");
            }
            lsXml.Append("</Root>");
            FDetailXml = lsXml.ToString();
        }

        /// <summary>
        /// Overrides the base class's detail hook and delegates to FormatNewXml, whose only effect
        /// is to set FDetailXml.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            FormatNewXml(ABillData);
        }
    }
}
