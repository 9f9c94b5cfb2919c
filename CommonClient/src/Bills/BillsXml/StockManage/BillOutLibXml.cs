/*
 * Turns the rows of a stock-out voucher into three XML strings and stores them in the FDetailXml,
 * FOutQtyXml and FStockXml fields it shares with BillBaseXml: full detail rows, link records that
 * charge or credit inbound voucher rows, and stock-change records keyed by product, store, batch,
 * production date and four custom keys. FormatDetailXml calls base first and then picks
 * FormatNewXml or FormatModifyXml. FormatModifyXml depends on FBackBillData and its compared
 * marks, and calls ReSetBackBillData before it matches any rows. FormatDeleteXml writes records of
 * opposite sign to a save, and FormatDraftXml fills only the detail payload, with signs as
 * entered.
 */
using System;
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsXml.StockManage
{
    /// <summary>
    /// XML builder for stock-out vouchers. Each builder method fills the FDetailXml, FOutQtyXml and
    /// FStockXml fields that BillBaseXml holds for sending.
    /// </summary>
    public class BillOutLibXml : BillBaseXml
    {
        /// <summary>
        /// Passes the voucher type straight to BillBaseXml. The class declares no fields of its
        /// own, so each payload is rebuilt from the BillData handed to the Format method that
        /// produces it.
        /// </summary>
        public BillOutLibXml(Int32 AVchType)
            : base(AVchType)
        {

        }


        /// <summary>
        /// Builds the payloads for a voucher that has nothing saved yet. There is one detail record
        /// and one stock record per row, plus one link record for each row drawn from an inbound
        /// voucher.
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            // Three builders are filled in one pass over the rows, each with its own Root wrapper,
            // so the link payload can be dropped without affecting the other two.
            StringBuilder LDetailSb = new StringBuilder();
            StringBuilder LOutQtySb = new StringBuilder();
            StringBuilder LStockSb = new StringBuilder();
            // Becomes true at the first row with a non-zero indlyorder, and decides after the loop
            // whether FOutQtyXml is assigned at all.
            Boolean LJudgeOutQty = false;
            // The opening tags are written before the loop, so an empty Details collection still
            // yields '<Root></Root>' in every builder.
            LDetailSb.Append("<Root>");
            LOutQtySb.Append("<Root>");
            LStockSb.Append("<Root>");
            // Rows are handled in the order Details enumerates them, and records are appended in
            // that order in all three builders. No grouping is done, so two rows with the same
            // stock key produce two separate stock records.
            foreach (BillDetail LBillDetailTemp in ABillData.Details)
            {
                // Each detail record is one self-closing Record element. Every attribute goes
                // through ReplaceSpecialChar with the attribute pattern, the value for {0} and a
                // single space for {1}, and the space separates the attribute from the next one.
                LDetailSb.Append("<Record ");
                // RowNo comes from the row, while Vchcode and Vchtype come from the header, so
                // every record carries both its position and its voucher key.
                LDetailSb.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", LBillDetailTemp.rowNo, " "));
                // Header values are copied onto every detail record.
                LDetailSb.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LDetailSb.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The date is always written as yyyy-MM-dd, whatever the culture.
                LDetailSb.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                // Period, BTypeID and ETypeID are taken from the header. KTypeID, KTypeID2 and
                // PTypeID after them are read per row, so rows of one voucher can name different
                // stores and products.
                LDetailSb.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                LDetailSb.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetailTemp.ktypeid, " "));
                // KTypeID2 is written here only; the stock record built from the same row uses
                // KTypeID alone.
                LDetailSb.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LBillDetailTemp.ktypeid2, " "));
                LDetailSb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetailTemp.ptypeid, " "));
                // ProjectID and ETypeID2 are read from ABillData, not from the row, so every
                // record of this voucher carries the same two values.
                LDetailSb.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                LDetailSb.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                // BlockNo and ProDate come from the same row fields that the stock record uses, so
                // the detail and stock payloads name the same batch.
                LDetailSb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetailTemp.blockno, " "));
                // ProDate is passed without a format string, unlike the header Date above, so its
                // text depends on how the value itself converts.
                LDetailSb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetailTemp.prodate, " "));
                LDetailSb.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", LBillDetailTemp.costmode, " "));
                // The three Source fields are echoed into the detail record only; unlike the In
                // fields further on, they never produce link records here.
                LDetailSb.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LBillDetailTemp.sourcevchcode, " "));
                LDetailSb.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LBillDetailTemp.sourcevchtype, " "));
                LDetailSb.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LBillDetailTemp.sourcedlyorder, " "));
                // Unit is written as the row holds it; no quantity is converted between units
                // before the negation below.
                LDetailSb.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", LBillDetailTemp.unit, " "));
                // Outbound amounts go to the server as negatives: qty, total, discounttotal,
                // taxtotal, tax_total and qtyother. Prices, rates, Qty2 and InvoceTotal keep their
                // sign. Example: qty 5 is written as Qty="-5".
                LDetailSb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * (LBillDetailTemp.qty), " "));
                // Prices are written with six decimal places. Example: 2.5 becomes 2.500000.
                LDetailSb.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", LBillDetailTemp.price.ToString("0.000000"), " "));
                // Example: a row with qty 5, price 2.5 and total 12.5 writes Qty="-5",
                // Price="2.500000" and Total="-12.5".
                LDetailSb.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", -1 * (LBillDetailTemp.total), " "));
                LDetailSb.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", LBillDetailTemp.discount, " "));
                // DiscountPrice and TaxPrice use the same six-decimal format as Price, so all
                // three price attributes carry the same precision.
                LDetailSb.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LBillDetailTemp.discountprice.ToString("0.000000"), " "));
                // Discount on the previous line stays as entered, but DiscountTotal is negated
                // with the other amounts, so a discount total of 3 is written as "-3".
                LDetailSb.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", -1 * (LBillDetailTemp.discounttotal), " "));
                LDetailSb.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", LBillDetailTemp.tax, " "));
                LDetailSb.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LBillDetailTemp.taxprice.ToString("0.000000"), " "));
                LDetailSb.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", -1 * (LBillDetailTemp.taxtotal), " "));
                // Tax_Total and TaxTotal are read from separate row fields and negated
                // independently; neither is computed from the other here.
                LDetailSb.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", -1 * (LBillDetailTemp.tax_total), " "));
                LDetailSb.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", LBillDetailTemp.qty2, " "));
                // Attribute names are literal text, so this attribute goes out as InvoceTotal,
                // spelled as it stands, whatever the row field is called.
                LDetailSb.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LBillDetailTemp.invoicetotal, " "));
                // Comment is free text and goes through ReplaceSpecialChar like every other value
                // rather than being appended directly.
                LDetailSb.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", LBillDetailTemp.comment, " "));
                LDetailSb.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", LBillDetailTemp.usedtype, " "));
                // Pdetail and UsedType are copied from the row without change in every payload
                // that writes them.
                LDetailSb.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LBillDetailTemp.pdetail, " "));
                // The four custom keys ftypeid, stypeid, c3typeid and c4typeid go out as
                // UserDefined01 to UserDefined04 here, and as Custom1 to Custom4 in stock records.
                LDetailSb.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LBillDetailTemp.ftypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LBillDetailTemp.stypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LBillDetailTemp.c3typeid , " "));
                LDetailSb.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LBillDetailTemp.c4typeid , " "));
                // QtyOther is negated like Qty. The same row value later goes, also negated, into
                // the stock record's QtyOther.
                LDetailSb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}",-1 *( LBillDetailTemp.qtyother), " "));
                LDetailSb.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LBillDetailTemp.wtypeid, " "));
                // Dlyorder is the key FormatModifyXml uses: 0 marks a row that was never saved,
                // and any other value is matched against the saved rows.
                LDetailSb.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LBillDetailTemp.dlyorder, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LBillDetailTemp.freedom01, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LBillDetailTemp.freedom02 , " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LBillDetailTemp.freedom03 , " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LBillDetailTemp.freedom04, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LBillDetailTemp.freedom05 , " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LBillDetailTemp.freedom06, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LBillDetailTemp.freedom07, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LBillDetailTemp.freedom08, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LBillDetailTemp.freedom09, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LBillDetailTemp.freedom10, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LBillDetailTemp.freedom11, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LBillDetailTemp.freedom12, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LBillDetailTemp.freedom13, " "));
                // Freedom14 to Freedom16 are numbers written with eight decimal places. The other
                // Freedom fields are written as they are.
                LDetailSb.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LBillDetailTemp.freedom14.ToString("0.00000000"), " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LBillDetailTemp.freedom15.ToString("0.00000000"), " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LBillDetailTemp.freedom16.ToString("0.00000000"), " "));
                // FreeDomDateDif and the fields after it are written as the row holds them, with
                // no sign change or format.
                LDetailSb.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LBillDetailTemp.freedomdatedif, " "));
                // InNumber and the three In fields after it are written for every row, including
                // rows whose InDlyorder is 0, which get no link record.
                LDetailSb.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", LBillDetailTemp.innumber, " "));
                LDetailSb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetailTemp.invchcode, " "));
                LDetailSb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetailTemp.invchtype, " "));
                LDetailSb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetailTemp.indlyorder, " "));
                LDetailSb.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LBillDetailTemp.offerqty, " "));
                // RequireDate, like FinishDate and DateBegin below, is written without a date
                // format, unlike the header Date.
                LDetailSb.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LBillDetailTemp.requiredate, " "));
                LDetailSb.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LBillDetailTemp.workhour, " "));
                LDetailSb.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LBillDetailTemp.sourcevchcode2, " "));
                LDetailSb.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LBillDetailTemp.sourcevchtype2, " "));
                // WorkGroupId, WorkPlanVchCode and the process fields after it are copied
                // unchanged; this method never reads them itself.
                LDetailSb.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LBillDetailTemp.workgroupid, " "));
                LDetailSb.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LBillDetailTemp.workplanvchcode, " "));
                LDetailSb.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LBillDetailTemp.finishdate, " "));
                LDetailSb.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", LBillDetailTemp.leveal, " "));
                LDetailSb.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LBillDetailTemp.processtypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LBillDetailTemp.nextprocesstypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", LBillDetailTemp.compact, " "));
                LDetailSb.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LBillDetailTemp.currentstep, " "));
                LDetailSb.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LBillDetailTemp.allsteps, " "));
                LDetailSb.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LBillDetailTemp.datebegin, " "));
                // TimeStamp is copied from the row and written unchanged in the new, edited and
                // draft payloads alike.
                LDetailSb.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LBillDetailTemp.timestamp, " "));
                LDetailSb.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", LBillDetailTemp.fixid, " "));
                LDetailSb.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", LBillDetailTemp.bomtype, " "));
                LDetailSb.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", LBillDetailTemp.refill, " "));
                // BtypeOtherCode is the last attribute, so the trailing space after it sits just
                // before the closing '/>'.
                LDetailSb.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", LBillDetailTemp.btypeothercode, " "));
                // The detail record is closed before the other builders are touched, so each
                // Record element stays contiguous within its own builder.
                LDetailSb.Append("/>");

                // An InDlyorder of 0 means the row draws from no inbound voucher, so no link
                // record is written for it.
                if (LBillDetailTemp.indlyorder != 0)
                {
                    // Set only inside this branch, so a voucher whose rows all have InDlyorder 0
                    // leaves the flag false and FOutQtyXml unassigned.
                    LJudgeOutQty = true;
                    LOutQtySb.Append("<Record ");
                    // The link record names the inbound row by InDlyorder, InVchtype and
                    // InVchcode, together with the product. Example: a row with indlyorder 12 and
                    // qty 5 writes Qty="5" here, while its detail and stock records hold -5.
                    LOutQtySb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetailTemp.ptypeid, " "));
                    LOutQtySb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetailTemp.indlyorder, " "));
                    LOutQtySb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetailTemp.invchtype, " "));
                    LOutQtySb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetailTemp.invchcode, " "));
                    // The link record carries the quantity as entered, not negated. It is the
                    // amount charged against the inbound row.
                    LOutQtySb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetailTemp.qty, " "));
                    // No LJudgeStock-style flag is needed for stock in this method, because the
                    // stock record below is written for every row.
                    LOutQtySb.Append("/>");

                }
                // Stock records are keyed by product, store, batch, production date and the four
                // custom keys. KTypeID2 is not part of the key.
                LStockSb.Append("<Record ");
                // Written whether or not the row has a link, so every outbound row produces a
                // stock record.
                LStockSb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetailTemp.ptypeid, " "));
                LStockSb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetailTemp.ktypeid, " "));
                // BlockNo and ProDate are part of the stock key, so the same product in the same
                // store but in another batch is a separate record.
                LStockSb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetailTemp.blockno, " "));
                LStockSb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetailTemp.prodate, " "));
                LStockSb.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetailTemp.ftypeid, " "));
                LStockSb.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetailTemp.stypeid, " "));
                LStockSb.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetailTemp.c3typeid , " "));
                LStockSb.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetailTemp.c4typeid , " "));
                // Example: qty 5 writes Qty="-5", taking 5 out of the bucket given by the keys
                // above; qtyother 2 writes QtyOther="-2" on the next line.
                LStockSb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}",-1 * LBillDetailTemp.qty, " "));
                LStockSb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}",-1 * LBillDetailTemp.qtyother, " "));
                LStockSb.Append("/>");
            }
            // The closing tags are appended unconditionally, so the link builder is well formed
            // even when its text is discarded.
            LDetailSb.Append("</Root>");
            LOutQtySb.Append("</Root>");
            LStockSb.Append("</Root>");
            // FDetailXml is assigned on every call, so a voucher with no rows sends
            // '<Root></Root>' as its detail payload.
            FDetailXml = LDetailSb.ToString();
            // FOutQtyXml is set only when at least one row has a link. FStockXml is always set,
            // and is an empty Root element when there are no rows.
            if (LJudgeOutQty)
                FOutQtyXml = LOutQtySb.ToString();
            FStockXml = LStockSb.ToString();
        }


        /// <summary>
        /// Builds the payloads for an edit of a saved voucher. The detail XML always holds every
        /// current row. The link XML and stock XML hold only differences against FBackBillData, the
        /// copy loaded before the edit. Each edited row is paired with a saved row by dlyorder.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            // Uses the same three builders as FormatNewXml. LJudgeStock is added because here
            // stock records are written only for new, matched or removed rows.
            StringBuilder LDetailSb = new StringBuilder();
            StringBuilder LOutQtySb = new StringBuilder();
            StringBuilder LStockSb = new StringBuilder();
            Boolean LJudgeOutQty = false;
            // Every branch that writes a stock record sets LJudgeStock. It stays false only when
            // no current row is new or matched and every saved row was matched, for example when
            // both row lists are empty.
            Boolean LJudgeStock = false;
            // The opening tags are written before any matching, so each builder is well formed
            // whatever the branches below add.
            LDetailSb.Append("<Root>");
            LOutQtySb.Append("<Root>");
            LStockSb.Append("<Root>");
            // Restores the compared marks on the saved copy, so the matching below begins with
            // every saved row unmatched. This must run before the loop; otherwise rows matched on
            // an earlier pass would be taken for deleted rows.
            ReSetBackBillData();
            // The detail attributes, their order, signs and formats are the same as in
            // FormatNewXml, so a change to that attribute list has to be made in both methods, and
            // in FormatDraftXml where the fields overlap.
            foreach (BillDetail LBillDetailTemp in ABillData.Details)
            {
                LDetailSb.Append("<Record ");
                LDetailSb.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", LBillDetailTemp.rowNo, " "));
                LDetailSb.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LDetailSb.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                LDetailSb.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LDetailSb.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                LDetailSb.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetailTemp.ktypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LBillDetailTemp.ktypeid2, " "));
                LDetailSb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetailTemp.ptypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                LDetailSb.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                LDetailSb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetailTemp.blockno, " "));
                LDetailSb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetailTemp.prodate, " "));
                LDetailSb.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", LBillDetailTemp.costmode, " "));
                LDetailSb.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LBillDetailTemp.sourcevchcode, " "));
                LDetailSb.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LBillDetailTemp.sourcevchtype, " "));
                LDetailSb.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LBillDetailTemp.sourcedlyorder, " "));
                LDetailSb.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", LBillDetailTemp.unit, " "));
                // Negated as in FormatNewXml; the sign of a detail record does not depend on
                // whether the row is new, edited or unchanged.
                LDetailSb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * (LBillDetailTemp.qty), " "));
                LDetailSb.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", LBillDetailTemp.price.ToString("0.000000"), " "));
                LDetailSb.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", -1 * (LBillDetailTemp.total), " "));
                LDetailSb.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", LBillDetailTemp.discount, " "));
                LDetailSb.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LBillDetailTemp.discountprice.ToString("0.000000"), " "));
                LDetailSb.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", -1 * (LBillDetailTemp.discounttotal), " "));
                LDetailSb.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", LBillDetailTemp.tax, " "));
                LDetailSb.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LBillDetailTemp.taxprice.ToString("0.000000"), " "));
                LDetailSb.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", -1 * (LBillDetailTemp.taxtotal), " "));
                LDetailSb.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", -1 * (LBillDetailTemp.tax_total), " "));
                LDetailSb.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", LBillDetailTemp.qty2, " "));
                LDetailSb.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LBillDetailTemp.invoicetotal, " "));
                LDetailSb.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", LBillDetailTemp.comment, " "));
                LDetailSb.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", LBillDetailTemp.usedtype, " "));
                LDetailSb.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LBillDetailTemp.pdetail, " "));
                LDetailSb.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LBillDetailTemp.ftypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LBillDetailTemp.stypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LBillDetailTemp.c3typeid , " "));
                LDetailSb.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LBillDetailTemp.c4typeid , " "));
                LDetailSb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}",-1 *( LBillDetailTemp.qtyother), " "));
                LDetailSb.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LBillDetailTemp.wtypeid, " "));
                // A row added during the edit is sent with Dlyorder 0, the same value that sends
                // it through the full-record branch below.
                LDetailSb.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LBillDetailTemp.dlyorder, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LBillDetailTemp.freedom01, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LBillDetailTemp.freedom02 , " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LBillDetailTemp.freedom03 , " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LBillDetailTemp.freedom04, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LBillDetailTemp.freedom05 , " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LBillDetailTemp.freedom06, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LBillDetailTemp.freedom07, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LBillDetailTemp.freedom08, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LBillDetailTemp.freedom09, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LBillDetailTemp.freedom10, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LBillDetailTemp.freedom11, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LBillDetailTemp.freedom12, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LBillDetailTemp.freedom13, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LBillDetailTemp.freedom14.ToString("0.00000000"), " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LBillDetailTemp.freedom15.ToString("0.00000000"), " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LBillDetailTemp.freedom16.ToString("0.00000000"), " "));
                LDetailSb.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LBillDetailTemp.freedomdatedif, " "));
                LDetailSb.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", LBillDetailTemp.innumber, " "));
                LDetailSb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetailTemp.invchcode, " "));
                LDetailSb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetailTemp.invchtype, " "));
                // InDlyorder, InVchcode and InVchtype written here are the edited row's values;
                // the saved row's values are compared against them below, not written to the
                // detail record.
                LDetailSb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetailTemp.indlyorder, " "));
                LDetailSb.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LBillDetailTemp.offerqty, " "));
                LDetailSb.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LBillDetailTemp.requiredate, " "));
                LDetailSb.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LBillDetailTemp.workhour, " "));
                LDetailSb.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LBillDetailTemp.sourcevchcode2, " "));
                LDetailSb.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LBillDetailTemp.sourcevchtype2, " "));
                LDetailSb.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LBillDetailTemp.workgroupid, " "));
                LDetailSb.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LBillDetailTemp.workplanvchcode, " "));
                LDetailSb.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LBillDetailTemp.finishdate, " "));
                LDetailSb.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", LBillDetailTemp.leveal, " "));
                LDetailSb.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LBillDetailTemp.processtypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LBillDetailTemp.nextprocesstypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", LBillDetailTemp.compact, " "));
                LDetailSb.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LBillDetailTemp.currentstep, " "));
                LDetailSb.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LBillDetailTemp.allsteps, " "));
                LDetailSb.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LBillDetailTemp.datebegin, " "));
                LDetailSb.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LBillDetailTemp.timestamp, " "));
                LDetailSb.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", LBillDetailTemp.fixid, " "));
                LDetailSb.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", LBillDetailTemp.bomtype, " "));
                LDetailSb.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", LBillDetailTemp.refill, " "));
                LDetailSb.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", LBillDetailTemp.btypeothercode, " "));
                LDetailSb.Append("/>");


                // A dlyorder of 0 marks a row added during this edit: nothing was saved for it, so
                // it is sent in full, exactly as FormatNewXml would send it.
                if (LBillDetailTemp.dlyorder == 0)
                {
                    // A new row charges its full quantity to its inbound row, with the positive
                    // sign FormatNewXml uses.
                    if (LBillDetailTemp.indlyorder != 0)
                    {
                        LJudgeOutQty = true;
                        LOutQtySb.Append("<Record ");
                        LOutQtySb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetailTemp.ptypeid, " "));
                        LOutQtySb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetailTemp.indlyorder, " "));
                        LOutQtySb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetailTemp.invchtype, " "));
                        LOutQtySb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetailTemp.invchcode, " "));
                        LOutQtySb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetailTemp.qty, " "));
                        LOutQtySb.Append("/>");
                    }

                    // Set for every new row, because adding a row always produces a stock record.
                    LJudgeStock = true;
                    LStockSb.Append("<Record ");
                    LStockSb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetailTemp.ptypeid, " "));
                    LStockSb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetailTemp.ktypeid, " "));
                    LStockSb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetailTemp.blockno, " "));
                    LStockSb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetailTemp.prodate, " "));
                    LStockSb.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetailTemp.ftypeid, " "));
                    LStockSb.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetailTemp.stypeid, " "));
                    LStockSb.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetailTemp.c3typeid , " "));
                    LStockSb.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetailTemp.c4typeid , " "));
                    // Example: a row added during the edit with qty 4 writes Qty="-4" for its
                    // bucket, the same as saving it on a new voucher.
                    LStockSb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}",-1 *LBillDetailTemp.qty, " "));
                    LStockSb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}",-1 * LBillDetailTemp.qtyother, " "));
                    LStockSb.Append("/>");
                }
                else
                {
                    // Linear search over the saved rows for the one with the same dlyorder. An
                    // edited row with a non-zero dlyorder that has no match produces no link
                    // record and no stock record.
                    for (int i = 0; i < FBackBillData.Details.Count; i++)
                    {
                        // Saved rows already claimed by an earlier edited row are skipped, so one
                        // saved row is never used as the base of two differences.
                        if (FBackBillData.Details[i].compared == 1)
                            continue;
                        BillDetail LBackDetailTemp = FBackBillData.Details[i];
                        // Only dlyorder decides the pairing; the product, store and link are
                        // compared only after a pair has been found.
                        if (LBillDetailTemp.dlyorder == LBackDetailTemp.dlyorder)
                        {
                            // This mark keeps the saved row out of the removal pass after the
                            // loop; without it the row would be reversed in full as if it had been
                            // deleted.
                            FBackBillData.Details[i].compared = 1;
                            // Quantity change from the saved row to the edited row, negated
                            // because outbound quantities are stored as negatives. Example: saved
                            // qty 10, edited qty 7 gives -1 * (7 - 10) = 3, so stock gets 3 back.
                            // ToQty rounds the difference before it is used.
                            Double LModiTemp = ClientCommonLibrary.Common.Func.ToQty( -1 * (LBillDetailTemp.qty - LBackDetailTemp.qty));
                            // Same difference for the second quantity, QtyOther; it only goes into
                            // the stock record when the stock keys are unchanged.
                            Double LOutQtyModi = ClientCommonLibrary.Common.Func.ToQty( -1 * (LBillDetailTemp.qtyother - LBackDetailTemp.qtyother));
                            // The row still draws from the same inbound row (same InDlyorder,
                            // InVchcode and InVchtype), so only the change in drawn quantity is
                            // sent. Any change in the link takes the else branch, which sends the
                            // full new quantity and takes back the full old one.
                            if (LBillDetailTemp.indlyorder != 0 && LBillDetailTemp.indlyorder == LBackDetailTemp.indlyorder && LBillDetailTemp.invchcode == LBackDetailTemp.invchcode && LBillDetailTemp.invchtype == LBackDetailTemp.invchtype)
                            {
                                // A change below 0.00001 is treated as no change, so a rounding
                                // remainder from ToQty does not produce a link record.
                                if (Math.Abs(LModiTemp) > 0.00001)
                                {
                                    // Example: saved qty 4, edited to 6 on the same link:
                                    // LModiTemp is -2, and Qty="2" draws 2 more from the inbound
                                    // row. An unchanged qty writes nothing.
                                    LJudgeOutQty = true;
                                    // The link fields come from the edited row; on this branch
                                    // they are equal to the saved row's, so it makes no difference
                                    // which row supplies them.
                                    LOutQtySb.Append("<Record ");
                                    LOutQtySb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetailTemp.ptypeid, " "));
                                    LOutQtySb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetailTemp.indlyorder, " "));
                                    LOutQtySb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetailTemp.invchtype, " "));
                                    LOutQtySb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetailTemp.invchcode, " "));
                                    // -1 * LModiTemp equals new qty minus saved qty. Example: 7 -
                                    // 10 = -3 reduces the amount drawn from the inbound row by 3.
                                    LOutQtySb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * LModiTemp, " "));
                                    LOutQtySb.Append("/>");
                                }
                            }
                            else
                            {
                                // The link changed: the new inbound row is charged the full new
                                // quantity, with the same sign a new voucher uses.
                                if (LBillDetailTemp.indlyorder != 0)
                                {
                                    // Example: a row relinked from inbound row 12 to inbound row
                                    // 15, with qty 6 before and after, writes Qty="6" against 15
                                    // here and Qty="-6" against 12 below.
                                    LJudgeOutQty = true;
                                    LOutQtySb.Append("<Record ");
                                    LOutQtySb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetailTemp.ptypeid, " "));
                                    LOutQtySb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetailTemp.indlyorder, " "));
                                    LOutQtySb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetailTemp.invchtype, " "));
                                    LOutQtySb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetailTemp.invchcode, " "));
                                    LOutQtySb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetailTemp.qty, " "));
                                    LOutQtySb.Append("/>");
                                }
                                // The old inbound row is credited its full saved quantity. Its
                                // sign is the opposite of the charge above, so the two records
                                // cancel when the link is unchanged but the quantity is the same.
                                if (LBackDetailTemp.indlyorder != 0)
                                {
                                    // When the saved row had no link, this block is skipped and
                                    // only the charge above is sent. When the link was cleared,
                                    // only this credit is sent. When neither version has a link,
                                    // no link record is written.
                                    LJudgeOutQty = true;
                                    LOutQtySb.Append("<Record ");
                                    // The product, the In fields and qty all come from the saved
                                    // row, so a product change made in the same edit credits the
                                    // inbound row of the old product.
                                    LOutQtySb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBackDetailTemp.ptypeid, " "));
                                    LOutQtySb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBackDetailTemp.indlyorder, " "));
                                    LOutQtySb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBackDetailTemp.invchtype, " "));
                                    LOutQtySb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBackDetailTemp.invchcode, " "));
                                    LOutQtySb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}",-1 * LBackDetailTemp.qty, " "));
                                    LOutQtySb.Append("/>");
                                }
                            }

                            // A change in product, store, batch, production date or any of the four custom
                            // keys moves stock between two different buckets. A single difference
                            // record cannot express that, so a full outbound record for the new
                            // bucket and a full return record for the old bucket are sent instead.
                            if(!LBillDetailTemp.ptypeid.Equals(LBackDetailTemp.ptypeid) || !LBillDetailTemp.ktypeid.Equals(LBackDetailTemp.ktypeid) || !LBillDetailTemp.blockno.Equals(LBackDetailTemp.blockno) || 
                                !LBillDetailTemp.prodate.Equals(LBackDetailTemp.prodate)||!LBillDetailTemp.ftypeid.Equals(LBackDetailTemp.ftypeid)||
                                !LBillDetailTemp.stypeid.Equals(LBackDetailTemp.stypeid)||!LBillDetailTemp.c3typeid.Equals(LBackDetailTemp.c3typeid)||
                                !LBillDetailTemp.c4typeid.Equals(LBackDetailTemp.c4typeid))
                            {
                                // Example: qty 5 moved from store A to store B writes Qty="-5" for
                                // B and Qty="5" for A. The two Qty values always add up to minus
                                // the change in quantity, before ToQty rounding.
                                LJudgeStock = true;
                                // The keys of this first record come only from the edited row, so
                                // it names the new bucket even if every key changed at once.
                                LStockSb.Append("<Record ");
                                LStockSb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetailTemp.ptypeid, " "));
                                LStockSb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetailTemp.ktypeid, " "));
                                LStockSb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetailTemp.blockno, " "));
                                LStockSb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetailTemp.prodate, " "));
                                LStockSb.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetailTemp.ftypeid, " "));
                                LStockSb.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetailTemp.stypeid, " "));
                                LStockSb.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetailTemp.c3typeid , " "));
                                LStockSb.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetailTemp.c4typeid , " "));
                                // Stock record for the new bucket, negated as an outbound
                                // quantity.
                                LStockSb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * LBillDetailTemp.qty, " "));
                                LStockSb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}",-1 * LBillDetailTemp.qtyother, " "));
                                LStockSb.Append("/>");
                                // The second record uses only the saved row's keys and quantities,
                                // so the old bucket gets back exactly what the save took from it.
                                LStockSb.Append("<Record ");
                                LStockSb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBackDetailTemp.ptypeid, " "));
                                LStockSb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBackDetailTemp.ktypeid, " "));
                                LStockSb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBackDetailTemp.blockno, " "));
                                LStockSb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBackDetailTemp.prodate, " "));
                                LStockSb.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBackDetailTemp.ftypeid, " "));
                                LStockSb.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBackDetailTemp.stypeid, " "));
                                LStockSb.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBackDetailTemp.c3typeid , " "));
                                LStockSb.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBackDetailTemp.c4typeid, " "));
                                // Stock record for the old bucket, positive, so the saved quantity
                                // is returned there.
                                LStockSb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBackDetailTemp.qty, " "));
                                LStockSb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBackDetailTemp.qtyother, " "));
                                LStockSb.Append("/>");
                            }
                            else
                            {
                                // Same stock bucket: one record carries only the difference.
                                // LJudgeStock is set even when the difference is zero, so a
                                // zero-quantity record is still sent.
                                LJudgeStock = true;
                                // The keys are read from the edited row; on this branch they equal
                                // the saved row's keys.
                                LStockSb.Append("<Record ");
                                LStockSb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetailTemp.ptypeid, " "));
                                LStockSb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetailTemp.ktypeid, " "));
                                LStockSb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetailTemp.blockno, " "));
                                LStockSb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetailTemp.prodate, " "));
                                LStockSb.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetailTemp.ftypeid, " "));
                                LStockSb.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetailTemp.stypeid, " "));
                                LStockSb.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetailTemp.c3typeid , " "));
                                LStockSb.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetailTemp.c4typeid , " "));
                                // LModiTemp is already negated and rounded: saved 10, edited 12
                                // gives Qty="-2", taking 2 more out of the same bucket. QtyOther
                                // uses LOutQtyModi in the same way.
                                LStockSb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}",LModiTemp, " "));
                                LStockSb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LOutQtyModi, " "));
                                LStockSb.Append("/>");
                            }
                            // Each edited row is matched to at most one saved row. Rows already
                            // matched are marked compared = 1 and skipped, so duplicate dlyorder
                            // values pair off in order.
                            break;
                        }
                    }
                }
            }

            // Saved rows left unmatched after the loop were removed in the edit. Their inbound
            // draw and their stock are reversed in full.
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                // Only saved rows the loop did not mark get past this check. With duplicate
                // dlyorder values, any saved copies left over from the pairing end up here.
                if (FBackBillData.Details[i].compared == 1)
                    continue;
                BillDetail LBackDetailTemp = FBackBillData.Details[i];
                // A removed row without a link has nothing to give back to an inbound voucher, but
                // its stock is still restored below.
                if (LBackDetailTemp.indlyorder != 0)
                {
                    LJudgeOutQty = true;
                    LOutQtySb.Append("<Record ");
                    LOutQtySb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBackDetailTemp.ptypeid, " "));
                    LOutQtySb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBackDetailTemp.indlyorder, " "));
                    LOutQtySb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBackDetailTemp.invchtype, " "));
                    LOutQtySb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBackDetailTemp.invchcode, " "));
                    // Negated so the inbound row gets back what this removed row drew from it.
                    LOutQtySb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * LBackDetailTemp.qty, " "));
                    LOutQtySb.Append("/>");
                }
                // Every removed row writes a stock record, so LJudgeStock is always true when some
                // saved row went unmatched.
                LJudgeStock = true;
                LStockSb.Append("<Record ");
                // Keys and quantities come from the saved row, because the removed row has no
                // edited counterpart.
                LStockSb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBackDetailTemp.ptypeid, " "));
                LStockSb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBackDetailTemp.ktypeid, " "));
                LStockSb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBackDetailTemp.blockno, " "));
                LStockSb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBackDetailTemp.prodate, " "));
                LStockSb.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBackDetailTemp.ftypeid, " "));
                LStockSb.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBackDetailTemp.stypeid, " "));
                LStockSb.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBackDetailTemp.c3typeid , " "));
                LStockSb.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBackDetailTemp.c4typeid , " "));
                // Positive quantity returns the removed row's stock.
                LStockSb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBackDetailTemp.qty, " "));
                LStockSb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBackDetailTemp.qtyother, " "));
                LStockSb.Append("/>");
            }
            // The closing tags are written even for builders that the flags below will discard.
            LDetailSb.Append("</Root>");
            LOutQtySb.Append("</Root>");
            LStockSb.Append("</Root>");
            // Always assigned. A voucher edited down to no rows sends '<Root></Root>' here, while
            // its link and stock payloads carry the reversals of the removed rows.
            FDetailXml = LDetailSb.ToString();
            // FOutQtyXml and FStockXml are assigned only when a record was written. When there are
            // no differences they keep whatever value the base class left in them.
            if (LJudgeOutQty)
                FOutQtyXml = LOutQtySb.ToString();
            if (LJudgeStock)
                FStockXml = LStockSb.ToString();
        }


        /// <summary>
        /// Chooses between full and difference payloads. A copy is always sent as new, because the
        /// source voucher's saved rows must not be diffed against. Only vouchers opened in browse
        /// states bsBrowseReal or bsBrowseFinish have saved rows to compare with. Every other state
        /// is sent as new.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base class runs first. The detail, link and stock fields set here overwrite what
            // it produced.
            base.FormatDetailXml(ABillData);
            // The copy check comes before the state check, so a copied voucher is sent in full
            // even when BillState is a browse state.
            if (FBillProcessType == TBillProcessType.bptCopy)
                FormatNewXml(ABillData);
            else
            {
                // FBackBillData is read only on this branch, so it has to hold the saved rows only
                // when BillState is bsBrowseReal or bsBrowseFinish.
                if (BillState == TBillState.bsBrowseReal || BillState == TBillState.bsBrowseFinish)
                    FormatModifyXml(ABillData);
                else
                    FormatNewXml(ABillData);
            }
        }

        /// <summary>
        /// Builds the reversal payloads for deleting a voucher. Each record has the opposite sign
        /// of the one written on save, so the inbound links and the stock return to their earlier
        /// values.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // The base step runs first. This method then sets FOutQtyXml and FStockXml but never
            // assigns FDetailXml, which keeps what the base produced.
            base.FormatDeleteXml(ABillData);
            // LDeleteSb takes the place of the link builder; its text goes into FOutQtyXml, the
            // field that save writes link records to.
            StringBuilder LDeleteSb = new StringBuilder();
            StringBuilder LStockSb = new StringBuilder();
            Boolean LJudgeOutQty = false;
            LDeleteSb.Append("<Root>");
            LStockSb.Append("<Root>");
            // Each row of ABillData.Details is reversed as given, with no comparison against
            // FBackBillData, so the rows passed in decide what is given back.
            foreach (BillDetail LBillDetailTemp in ABillData.Details)
            {
                // Rows with InDlyorder 0 drew nothing from an inbound voucher on save, so they get
                // no reversal record here.
                if (LBillDetailTemp.indlyorder != 0)
                {
                    // As in the other builders, this flag decides whether the link payload is kept
                    // at all.
                    LJudgeOutQty = true;
                    LDeleteSb.Append("<Record ");
                    LDeleteSb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetailTemp.ptypeid, " "));
                    LDeleteSb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetailTemp.indlyorder, " "));
                    LDeleteSb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetailTemp.invchtype, " "));
                    LDeleteSb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetailTemp.invchcode, " "));
                    // Negated: the inbound row gets back the quantity that was charged against it
                    // on save.
                    LDeleteSb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1*(LBillDetailTemp.qty), " "));
                    LDeleteSb.Append("/>");
                }

                // Every row gets a stock record whatever its link. Example: a row saved with qty 5
                // wrote Qty="-5" to stock, and deleting it writes Qty="5".
                LStockSb.Append("<Record ");
                LStockSb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetailTemp.ptypeid, " "));
                LStockSb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetailTemp.ktypeid, " "));
                LStockSb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetailTemp.blockno, " "));
                LStockSb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetailTemp.prodate, " "));
                LStockSb.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBillDetailTemp.ftypeid, " "));
                LStockSb.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBillDetailTemp.stypeid, " "));
                LStockSb.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBillDetailTemp.c3typeid , " "));
                LStockSb.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBillDetailTemp.c4typeid, " "));
                // Positive: the stock that was taken out is returned.
                LStockSb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetailTemp.qty, " "));
                LStockSb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetailTemp.qtyother, " "));
                LStockSb.Append("/>");
            }
            // Both builders are closed before assignment. When no row had a link, the link text is
            // dropped and FOutQtyXml keeps what the base left in it.
            LDeleteSb.Append("</Root>");
            LStockSb.Append("</Root>");
            // FOutQtyXml is set only when some row has a link. FStockXml is always set.
            if (LJudgeOutQty)
                FOutQtyXml = LDeleteSb.ToString();
            FStockXml = LStockSb.ToString();

        }

        /// <summary>
        /// Builds the detail XML for a draft. It holds no link or stock records, so a draft changes
        /// neither inbound vouchers nor stock.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // Only FDetailXml is assigned in this method; FOutQtyXml and FStockXml keep whatever
            // base.FormatDraftXml left in them.
            base.FormatDraftXml(ABillData);
            StringBuilder LDetailSb = new StringBuilder();
            LDetailSb.Append("<Root>");

            // Attribute names match the save payload where the two overlap, so a field renamed in
            // one builder has to be renamed here too.
            foreach (BillDetail LBillDetailTemp in ABillData.Details)
            {
                LDetailSb.Append("<Record ");
                LDetailSb.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", LBillDetailTemp.rowNo, " "));
                LDetailSb.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LDetailSb.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The header date uses the same yyyy-MM-dd format as the save payloads.
                LDetailSb.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LDetailSb.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // A draft record carries extra fields: ATypeID, MTypeID, Position, Position2 and
                // DifAtype. ProjectID comes from the row here, but from the voucher header in the
                // other payloads.
                LDetailSb.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", LBillDetailTemp.atypeid, " "));
                // BTypeID, ETypeID and ETypeID2 still come from the header in drafts; only
                // ProjectID switches to the row.
                LDetailSb.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBillDetailTemp.ktypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LBillDetailTemp.ktypeid2, " "));
                LDetailSb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBillDetailTemp.ptypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", LBillDetailTemp.projectid, " "));
                // MTypeID, like ATypeID, Position and Position2, appears only in the draft payload
                // of this class.
                LDetailSb.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", LBillDetailTemp.mtypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                LDetailSb.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", LBillDetailTemp.position, " "));
                LDetailSb.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", LBillDetailTemp.position2, " "));
                // DifAtype is filled from orec.
                LDetailSb.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", LBillDetailTemp.orec, " "));
                LDetailSb.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBillDetailTemp.blockno, " "));
                LDetailSb.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBillDetailTemp.prodate, " "));
                LDetailSb.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", LBillDetailTemp.costmode, " "));
                LDetailSb.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LBillDetailTemp.sourcevchcode, " "));
                LDetailSb.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LBillDetailTemp.sourcevchtype, " "));
                LDetailSb.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LBillDetailTemp.sourcedlyorder, " "));
                // Unit is written as held, just as in the save payloads.
                LDetailSb.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", LBillDetailTemp.unit, " "));
                // Draft quantities and amounts are written as entered, without the negation used
                // for real vouchers.
                LDetailSb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", LBillDetailTemp.qty, " "));
                LDetailSb.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", LBillDetailTemp.price.ToString("0.000000"), " "));
                // Example: qty 5 and total 12.5 are written as Qty="5" and Total="12.5" here,
                // where a save writes -5 and -12.5.
                LDetailSb.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", LBillDetailTemp.total, " "));
                LDetailSb.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", LBillDetailTemp.discount, " "));
                LDetailSb.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LBillDetailTemp.discountprice.ToString("0.000000"), " "));
                LDetailSb.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", LBillDetailTemp.discounttotal, " "));
                LDetailSb.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", LBillDetailTemp.tax, " "));
                LDetailSb.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LBillDetailTemp.taxprice.ToString("0.000000"), " "));
                LDetailSb.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", LBillDetailTemp.taxtotal, " "));
                // TaxTotal and Tax_Total are both left unnegated, matching the other amounts in a
                // draft.
                LDetailSb.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", LBillDetailTemp.tax_total, " "));
                LDetailSb.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", LBillDetailTemp.qty2, " "));
                LDetailSb.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LBillDetailTemp.invoicetotal, " "));
                LDetailSb.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", LBillDetailTemp.comment, " "));
                LDetailSb.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", LBillDetailTemp.usedtype, " "));
                LDetailSb.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LBillDetailTemp.pdetail, " "));
                LDetailSb.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LBillDetailTemp.ftypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LBillDetailTemp.stypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LBillDetailTemp.c3typeid , " "));
                LDetailSb.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LBillDetailTemp.c4typeid , " "));
                // QtyOther is also left unnegated, matching Qty above.
                LDetailSb.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBillDetailTemp.qtyother, " "));
                LDetailSb.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LBillDetailTemp.wtypeid, " "));
                // Dlyorder is written as the row holds it; a draft compares nothing against saved
                // rows.
                LDetailSb.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LBillDetailTemp.dlyorder, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LBillDetailTemp.freedom01, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LBillDetailTemp.freedom02, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LBillDetailTemp.freedom03, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LBillDetailTemp.freedom04, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LBillDetailTemp.freedom05, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LBillDetailTemp.freedom06, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LBillDetailTemp.freedom07, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LBillDetailTemp.freedom08, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LBillDetailTemp.freedom09, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LBillDetailTemp.freedom10, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LBillDetailTemp.freedom11, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LBillDetailTemp.freedom12, " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LBillDetailTemp.freedom13, " "));
                // Freedom14 to Freedom16 keep the eight-decimal format in drafts too, so the same
                // number has the same text in a draft and in a save.
                LDetailSb.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LBillDetailTemp.freedom14.ToString("0.00000000"), " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LBillDetailTemp.freedom15.ToString("0.00000000"), " "));
                LDetailSb.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LBillDetailTemp.freedom16.ToString("0.00000000"), " "));
                LDetailSb.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LBillDetailTemp.freedomdatedif, " "));
                LDetailSb.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", LBillDetailTemp.innumber, " "));
                LDetailSb.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBillDetailTemp.invchcode, " "));
                LDetailSb.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBillDetailTemp.invchtype, " "));
                // The In fields are written into the draft record, but no link record is built
                // from them.
                LDetailSb.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBillDetailTemp.indlyorder, " "));
                LDetailSb.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LBillDetailTemp.offerqty, " "));
                LDetailSb.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LBillDetailTemp.requiredate, " "));
                LDetailSb.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LBillDetailTemp.workhour, " "));
                LDetailSb.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LBillDetailTemp.sourcevchcode2, " "));
                LDetailSb.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LBillDetailTemp.sourcevchtype2, " "));
                LDetailSb.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LBillDetailTemp.workgroupid, " "));
                LDetailSb.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LBillDetailTemp.workplanvchcode, " "));
                LDetailSb.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LBillDetailTemp.finishdate, " "));
                LDetailSb.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", LBillDetailTemp.leveal, " "));
                LDetailSb.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LBillDetailTemp.processtypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LBillDetailTemp.nextprocesstypeid, " "));
                LDetailSb.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", LBillDetailTemp.compact, " "));
                LDetailSb.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LBillDetailTemp.currentstep, " "));
                LDetailSb.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LBillDetailTemp.allsteps, " "));
                LDetailSb.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LBillDetailTemp.datebegin, " "));
                LDetailSb.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LBillDetailTemp.timestamp, " "));
                LDetailSb.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", LBillDetailTemp.fixid, " "));
                LDetailSb.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", LBillDetailTemp.bomtype, " "));
                LDetailSb.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", LBillDetailTemp.refill, " "));
                // As in the save payloads, BtypeOtherCode is the last attribute before the closing
                // '/>'.
                LDetailSb.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", LBillDetailTemp.btypeothercode, " "));
                LDetailSb.Append("/>");
            }
            LDetailSb.Append("</Root>");
            // Always assigned; a draft with no rows sends an empty Root element.
            FDetailXml = LDetailSb.ToString();

        }

    }
}
