namespace CommonClient.Bills.BillsXml.CAManage
{
    using ClientCommonLibrary.Bills.Common;
    using ClientCommonLibrary.Common;
    using System.Text;

    /// <summary>
    /// Builds the write-off detail XML for this voucher type. Details are split by usedtype into
    /// two record sets, and canceltype decides which set lands in the receivable or payable cancel
    /// XML.
    /// </summary>
    public class BillWlhxXml : BillBaseXml
    {
        public BillWlhxXml(int AVchType) : base(AVchType)
        {
        }

        /// <summary>
        /// Delete also rebuilds the cancel XML, so the server gets the same write-off rows on
        /// delete as on save.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base call runs first, so the cancel XML set below overrides anything the base
            // left in those fields.
            base.FormatDeleteXml(ABillData);
            this.FormatDetailXml(ABillData);
        }

        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base detail XML is built first, and this method only adds the two cancel XML
            // strings.
            base.FormatDetailXml(ABillData);
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            // Both roots are always opened and closed. With no matching details the result is
            // "<Root></Root>", never an empty string.
            builder.Append("<Root>");
            builder2.Append("<Root>");
            foreach (BillDetail detail in ABillData.Details)
            {
                // Rows with usedtype 1 go to the first set and rows with usedtype 2 to the second.
                // Rows with any other usedtype are left out of both.
                if (detail.usedtype == 1)
                {
                    builder.Append("<Record ");
                    builder.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", detail.rowNo, " "));
                    builder.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", detail.sourcevchcode, " "));
                    builder.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", detail.sourcevchtype, " "));
                    builder.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", detail.sourcedlyorder, " "));
                    builder.Append(this.ReplaceSpecialChar("SourceTimeStamp=\"{0}\"{1}", detail.sourcetimestamp, " "));
                    builder.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", detail.total, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", detail.freedom01, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", detail.freedom02, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", detail.freedom03, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", detail.freedom04, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", detail.freedom05, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", detail.freedom06, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", detail.freedom07, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", detail.freedom08, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", detail.freedom09, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", detail.freedom10, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", detail.freedom11, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", detail.freedom12, " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", detail.freedom13, " "));
                    // The three numeric custom fields are written with eight fixed decimals, so
                    // 1.5 becomes "1.50000000".
                    builder.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", detail.freedom14.ToString("0.00000000"), " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", detail.freedom15.ToString("0.00000000"), " "));
                    builder.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", detail.freedom16.ToString("0.00000000"), " "));
                    builder.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", detail.freedomdatedif, " "));
                    builder.Append("/>");
                }
                if (detail.usedtype == 2)
                {
                    builder2.Append("<Record ");
                    builder2.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", detail.rowNo, " "));
                    builder2.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", detail.sourcevchcode, " "));
                    builder2.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", detail.sourcevchtype, " "));
                    builder2.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", detail.sourcedlyorder, " "));
                    builder2.Append(this.ReplaceSpecialChar("SourceTimeStamp=\"{0}\"{1}", detail.sourcetimestamp, " "));
                    builder2.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", detail.total, " "));
                    builder2.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", detail.freedom01, " "));
                    builder2.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", detail.freedom02, " "));
                    builder2.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", detail.freedom03, " "));
                    builder2.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", detail.freedom04, " "));
                    builder2.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", detail.freedom05, " "));
                    builder2.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", detail.freedom06, " "));
                    builder2.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", detail.freedom07, " "));
                    builder2.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", detail.freedom08, " "));
                    builder2.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", detail.freedom09, " "));
                    builder2.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", detail.freedom10, " "));
                    builder2.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", detail.freedom11, " "));
                    builder2.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", detail.freedom12, " "));
                    builder2.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", detail.freedom13, " "));
                    builder2.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", detail.freedom14.ToString("0.00000000"), " "));
                    builder2.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", detail.freedom15.ToString("0.00000000"), " "));
                    builder2.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", detail.freedom16.ToString("0.00000000"), " "));
                    builder2.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", detail.freedomdatedif, " "));
                    builder2.Append("/>");
                }
            }
            builder.Append("</Root>");
            builder2.Append("</Root>");
            // When canceltype is 1, the first set goes to the payable XML. When it is 2, the first
            // set goes to the receivable XML. In both cases the second set is dropped, and the
            // other cancel field keeps whatever value it had.
            if (ABillData.canceltype == 1)
            {
                this.FApCancelXml = builder.ToString();
            }
            else if (ABillData.canceltype == 2)
            {
                this.FArCancelXml = builder.ToString();
            }
            else
            {
                this.FArCancelXml = builder.ToString();
                this.FApCancelXml = builder2.ToString();
            }
        }
    }
}
