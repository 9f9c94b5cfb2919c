/*
 * Builds the detail XML for a purchase quality-check bill. FormatDetailXml, the override of the
 * base hook, hands straight to FormatNewXml, which walks ABillData.Details and writes one
 * self-closing Record element per detail inside a single Root element. Each Record mixes per-row
 * detail fields with the bill-level Vchcode and Vchtype, so every row carries its bill key. The
 * finished string is stored in the inherited FDetailXml field rather than returned.
 */
using System.Text;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsXml.BuyManage
{
    /// <summary>
    /// 采购质检单XML格式
    /// </summary>
    public class BillBuyQMCheckXml : BillBaseXml
    {
        /// <summary>
        /// Passes the voucher type to the base class unchanged; this class adds no state of its
        /// own.
        /// </summary>
        public BillBuyQMCheckXml(int AVchType)
            : base(AVchType)
        {
        }

        /// <summary>
        /// Writes the attributes in a fixed order for each detail row; with no details the result
        /// is just "&lt;Root&gt;&lt;/Root&gt;".
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            var builder = new StringBuilder();
            builder.Append("<Root>");
            foreach(BillDetail detail in ABillData.Details)
            {
                // The trailing space lets the first attribute follow directly, and each attribute
                // pattern puts the value inside the quotes with the third argument, a space, after
                // it, so the element ends as ... FreeDomDateDif="x" />.
                builder.Append("<Record ");
                builder.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", detail.rowNo, " "));
                // Vchcode and Vchtype come from the bill, not the detail, so the same two values
                // repeat on every row.
                builder.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                builder.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                builder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
                builder.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detail.ktypeid, " "));
                builder.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detail.blockno, " "));
                builder.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", detail.prodate, " "));
                builder.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", detail.producedate, " "));
                // UserDefined01 to UserDefined04 are filled from ftypeid, stypeid, c3typeid and
                // c4typeid in that order; the attribute names do not match the field names, so
                // whatever reads this XML depends on this pairing.
                builder.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", detail.ftypeid, " "));
                builder.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", detail.stypeid, " "));
                builder.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", detail.c3typeid, " "));
                builder.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", detail.c4typeid, " "));
                // Two separate source links are written per row: SourceVchcode, SourceVchtype and
                // SourceDlyorder, then the same three with suffix 2.
                builder.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", detail.sourcevchcode, " "));
                builder.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", detail.sourcevchtype, " "));
                builder.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", detail.sourcedlyorder, " "));
                builder.Append(ReplaceSpecialChar("SourceVchcode2=\"{0}\"{1}", detail.sourcevchcode2, " "));
                builder.Append(ReplaceSpecialChar("SourceVchtype2=\"{0}\"{1}", detail.sourcevchtype2, " "));
                builder.Append(ReplaceSpecialChar("SourceDlyorder2=\"{0}\"{1}", detail.sourcedlyorder2, " "));
                builder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", detail.qty, " "));
                builder.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", detail.qty2, " "));
                builder.Append(ReplaceSpecialChar("Qty3=\"{0}\"{1}", detail.qty3, " "));
                builder.Append(ReplaceSpecialChar("SumQty=\"{0}\"{1}", detail.sumqty, " "));
                builder.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", detail.discount, " "));
                builder.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", detail.comment, " "));
                builder.Append(ReplaceSpecialChar("Mode=\"{0}\"{1}", detail.mode, " "));
                builder.Append(ReplaceSpecialChar("QMReason=\"{0}\"{1}", detail.qmreason, " "));
                builder.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", detail.usedtype, " "));
                builder.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", detail.dlyorder, " "));
                builder.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", detail.freedom01, " "));
                builder.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", detail.freedom02, " "));
                builder.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", detail.freedom03, " "));
                builder.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", detail.freedom04, " "));
                builder.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", detail.freedom05, " "));
                builder.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", detail.freedom06, " "));
                builder.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", detail.freedom07, " "));
                builder.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", detail.freedom08, " "));
                builder.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", detail.freedom09, " "));
                builder.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", detail.freedom10, " "));
                builder.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", detail.freedom11, " "));
                builder.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", detail.freedom12, " "));
                builder.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", detail.freedom13, " "));
                // Freedom14 to Freedom16 are turned into text with eight fixed decimals before
                // formatting, e.g. 1.5 becomes "1.50000000"; the other Freedom fields are passed
                // as they are.
                builder.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", detail.freedom14.ToString("0.00000000"), " "));
                builder.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", detail.freedom15.ToString("0.00000000"), " "));
                builder.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", detail.freedom16.ToString("0.00000000"), " "));
                builder.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", detail.freedomdatedif, " "));
                builder.Append("/>");
            }
            // The Root element is closed once after the loop, so all rows share one root.
            builder.Append("</Root>");
            // Assigned only after the whole string is built.
            FDetailXml = builder.ToString();
        }

        /// <summary>
        /// Routes the base class's detail hook to FormatNewXml.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            this.FormatNewXml(ABillData);
        }
    }
}
