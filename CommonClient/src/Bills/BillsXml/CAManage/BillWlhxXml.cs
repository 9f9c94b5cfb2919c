/*
 * Builds the cancel XML for a bill from its detail rows. Rows with usedtype 1 become Record
 * elements in one Root document, and rows with usedtype 2 become Record elements in a second. The
 * bill's canceltype decides which of the AP and AR cancel fields receives each document. Deleting
 * a bill runs the same detail formatting, so the cancel XML is also produced on delete. Rows with
 * any other usedtype appear in neither document.
 */
namespace CommonClient.Bills.BillsXml.CAManage
{
    using ClientCommonLibrary.Bills.Common;
    using ClientCommonLibrary.Common;
    using System.Text;

    public class BillWlhxXml : BillBaseXml
    {
        public BillWlhxXml(int AVchType) : base(AVchType)
        {
        }

        protected override void FormatDeleteXml(BillData ABillData)
        {
            // Base delete formatting runs first. Detail formatting then adds the cancel XML on top
            // of it.
            base.FormatDeleteXml(ABillData);
            this.FormatDetailXml(ABillData);
        }

        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base detail XML is built first, and this override then sets the cancel fields
            // from the same rows.
            base.FormatDetailXml(ABillData);
            StringBuilder usedType1Xml = new StringBuilder();
            StringBuilder usedType2Xml = new StringBuilder();
            // Both documents are opened here and closed after the loop. With no matching rows,
            // each one is just an empty Root element.
            usedType1Xml.Append("<Root>");
            usedType2Xml.Append("<Root>");
            foreach (BillDetail detail in ABillData.Details)
            {
                if (detail.usedtype == 1)
                {
                    // Each attribute goes through ReplaceSpecialChar with a name="value" pattern
                    // and a trailing space as the separator. Attributes follow in a fixed order,
                    // starting with the row number and the source voucher code, type, order and
                    // time stamp.
                    usedType1Xml.Append("<Record ");
                    usedType1Xml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", detail.rowNo, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", detail.sourcevchcode, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", detail.sourcevchtype, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", detail.sourcedlyorder, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("SourceTimeStamp=\"{0}\"{1}", detail.sourcetimestamp, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", detail.total, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", detail.freedom01, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", detail.freedom02, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", detail.freedom03, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", detail.freedom04, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", detail.freedom05, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", detail.freedom06, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", detail.freedom07, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", detail.freedom08, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", detail.freedom09, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", detail.freedom10, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", detail.freedom11, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", detail.freedom12, " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", detail.freedom13, " "));
                    // Freedom14 to Freedom16 are turned into text with eight decimal places before
                    // insertion, so 1.5 becomes 1.50000000. The other values are passed in as they
                    // are.
                    usedType1Xml.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", detail.freedom14.ToString("0.00000000"), " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", detail.freedom15.ToString("0.00000000"), " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", detail.freedom16.ToString("0.00000000"), " "));
                    usedType1Xml.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", detail.freedomdatedif, " "));
                    usedType1Xml.Append("/>");
                }
                // This is a separate check from the usedtype 1 test. A row can only have one
                // usedtype, so each row lands in at most one document.
                if (detail.usedtype == 2)
                {
                    // The usedtype 2 record carries the same attributes in the same order as the
                    // usedtype 1 record.
                    usedType2Xml.Append("<Record ");
                    usedType2Xml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", detail.rowNo, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", detail.sourcevchcode, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", detail.sourcevchtype, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", detail.sourcedlyorder, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("SourceTimeStamp=\"{0}\"{1}", detail.sourcetimestamp, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", detail.total, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", detail.freedom01, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", detail.freedom02, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", detail.freedom03, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", detail.freedom04, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", detail.freedom05, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", detail.freedom06, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", detail.freedom07, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", detail.freedom08, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", detail.freedom09, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", detail.freedom10, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", detail.freedom11, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", detail.freedom12, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", detail.freedom13, " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", detail.freedom14.ToString("0.00000000"), " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", detail.freedom15.ToString("0.00000000"), " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", detail.freedom16.ToString("0.00000000"), " "));
                    usedType2Xml.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", detail.freedomdatedif, " "));
                    usedType2Xml.Append("/>");
                }
            }
            usedType1Xml.Append("</Root>");
            usedType2Xml.Append("</Root>");
            // With canceltype 1, the usedtype 1 document goes to the AP cancel field only. With
            // canceltype 2, it goes to the AR field only. In both of these cases the usedtype 2
            // document is not stored, and the other field keeps its earlier value.
            if (ABillData.canceltype == 1)
            {
                this.FApCancelXml = usedType1Xml.ToString();
            }
            else if (ABillData.canceltype == 2)
            {
                this.FArCancelXml = usedType1Xml.ToString();
            }
            else
            {
                this.FArCancelXml = usedType1Xml.ToString();
                this.FApCancelXml = usedType2Xml.ToString();
            }
        }
    }
}
