/*
 * Builds the XML strings a purchase-return bill sends when it is saved, edited, deleted or kept as
 * a draft, by overriding the base class's Format hooks and filling its FDetailXml, FToQtyXml,
 * FOutQtyXml, FStockXml and FJsXml fields. FormatDetailXml picks either a full write of every row
 * (FormatNewXml) or a diff against the saved copy (FormatModifyXml). FormatDeleteXml reverses a
 * saved bill, and FormatDraftXml writes unsigned rows followed by settlement rows. Every override
 * calls its base first, so the fields assigned here replace what the base wrote. The settlement
 * list behind MulSettleData is read by FormatJsXml and FormatDraftXml.
 */
using System;
using System.Text;
using CommonClient.Common;
using ClientCommonLibrary.Bills.Common;
using Carpa;
using ClientCommonLibrary.Common;



namespace CommonClient.Bills.BillsXml.BuyManage
{
    /// <summary>
    /// 采购退货单文档
    /// </summary>
    public class BillBuyBackXml : BillBaseXml
    {
        /// <summary>
        /// This holds TSettledRecord items; both FormatJsXml and FormatDraftXml cast every element
        /// to that type.
        /// </summary>
        private System.Collections.IList FMulSettledData = new Carpa.Collections.ArrayList();

        /// <summary>
        /// The constructor only forwards AVchType to the base. The settlement list starts empty, so
        /// until MulSettleData is filled FormatJsXml leaves the base result alone and
        /// FormatDraftXml appends no settlement rows.
        /// </summary>
        public BillBuyBackXml(int AVchType)
            : base(AVchType)
        {

        }

        // Appends one source bill record (PTypeID, BuyVchcode, BuyDlyorder, Qty) for the row to sb.
        private void AppendBuyRecord(StringBuilder sb, BillDetail detail, double qty)
        {
            // Each caller chooses the sign of qty. New rows pass detail.qty, deletes and removed
            // rows pass its negation, and edits on the same source pass only the change. Example:
            // a row saved with qty 5 and edited to 8 arrives here as 3. The record holds the
            // product, the source voucher code and the source line, but not the source voucher
            // type.
            sb.Append("<Record ");
            // Each ReplaceSpecialChar call gets a format with one quoted attribute and a second
            // placeholder filled with a single space, so consecutive calls leave the attributes
            // space-separated inside the open Record tag.
            sb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
            sb.Append(ReplaceSpecialChar("BuyVchcode=\"{0}\"{1}", detail.sourcevchcode, " "));
            sb.Append(ReplaceSpecialChar("BuyDlyorder=\"{0}\"{1}", detail.sourcedlyorder, " "));
            // qty gets no format string here, unlike the prices in the detail records, which are
            // fixed to six decimals.
            sb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", qty, " "));
            sb.Append("/>");
        }
        /// <summary>
        /// 从属结算数据 
        /// </summary>
        public System.Collections.IList MulSettleData
        {
            // The getter returns the stored list itself. The setter stores the list object it is
            // given, not a copy, so later changes made through the caller's reference are what
            // FormatJsXml and FormatDraftXml read.
            get { return FMulSettledData; }
            set { FMulSettledData = value; }
        }
        /// <summary>
        /// 封装新增时的Xml文档
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            // One pass over the details fills four documents: the detail rows, the arrival notice
            // for rows linked to a source line, the out notice for rows linked through indlyorder,
            // and one stock record per row. All four are opened with Root below and closed only
            // after the loop.
            StringBuilder FBuilde = new StringBuilder();
            StringBuilder FToQtyBuilder = new StringBuilder();
            StringBuilder FOutQtyBuilder = new StringBuilder();
            StringBuilder FStockBuilder = new StringBuilder();

            // Arrival and out notices are only assigned when at least one row links to a source
            // line. The stock document is always assigned, even when it is an empty Root.
            Boolean emptyToQty = false;
            Boolean emptyOutQty = false;

            // If Details is empty the loop does nothing. FDetailXml and FStockXml then become a
            // bare Root element, and the two notice fields keep their earlier values because their
            // flags stay false.
            FBuilde.Append("<Root>");
            FToQtyBuilder.Append("<Root>");
            FOutQtyBuilder.Append("<Root>");
            FStockBuilder.Append("<Root>");
            // This bill is a return, so quantities and totals in the detail and stock records are
            // negated. Example: qty 5 is written as Qty -5. Prices, discount and tax rates stay
            // unsigned.
            foreach (BillDetail detailItem in ABillData.Details)
            {
                // Header values such as vchcode, date, period and the partner and employee ids
                // come from ABillData and are repeated on every record. Everything else comes from
                // the row itself.
                FBuilde.Append("<Record ");
                FBuilde.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", detailItem.rowNo, " "));
                FBuilde.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                FBuilde.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The bill date is written as a four-digit year, month and day, so any time part
                // of billdate is dropped.
                FBuilde.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                FBuilde.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                FBuilde.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detailItem.ktypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", detailItem.ktypeid2, " "));
                FBuilde.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detailItem.ptypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                FBuilde.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                FBuilde.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detailItem.blockno, " "));
                // ProDate is one of the stock keys used below and in FormatModifyXml's bucket
                // test. ProduceDate is written only to the detail record.
                FBuilde.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", detailItem.prodate, " "));
                FBuilde.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", detailItem.producedate, " "));
                FBuilde.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", detailItem.costmode, " "));
                // A nonzero SourceDlyorder is what makes a row write an arrival notice record
                // further down in this loop.
                FBuilde.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", detailItem.sourcevchcode, " "));
                FBuilde.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", detailItem.sourcevchtype, " "));
                FBuilde.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", detailItem.sourcedlyorder, " "));
                FBuilde.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", detailItem.unit, " "));
                FBuilde.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * detailItem.qty, " "));
                // Prices are fixed to six decimals; for example, a price of 12.5 is written as
                // 12.500000. Totals get no format string.
                FBuilde.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", detailItem.price.ToString("0.000000"), " "));
                FBuilde.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", -1 * detailItem.total, " "));
                FBuilde.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", detailItem.discount, " "));
                FBuilde.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", detailItem.discountprice.ToString("0.000000"), " "));
                FBuilde.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", -1 * detailItem.discounttotal, " "));
                FBuilde.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", detailItem.tax, " "));
                FBuilde.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", detailItem.taxprice.ToString("0.000000"), " "));
                FBuilde.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", -1 * detailItem.taxtotal, " "));
                // TaxTotal and Tax_Total are both negated, while Qty2 and InvoceTotal, written
                // just below, keep the row's own sign.
                FBuilde.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", -1 * detailItem.tax_total, " "));
                FBuilde.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", detailItem.qty2, " "));
                FBuilde.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", detailItem.invoicetotal, " "));
                FBuilde.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", detailItem.comment, " "));
                FBuilde.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", detailItem.usedtype, " "));
                FBuilde.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", detailItem.pdetail, " "));
                // The four UserDefined attributes carry ftypeid, stypeid, c3typeid and c4typeid.
                // The stock records write the same four values as Custom1 to Custom4, and
                // FormatModifyXml compares them to decide whether a row changed stock bucket.
                FBuilde.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", detailItem.ftypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", detailItem.stypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", detailItem.c3typeid, " "));
                FBuilde.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", detailItem.c4typeid, " "));
                // QtyOther is negated like Qty. In FormatModifyXml its change feeds only the stock
                // record's QtyOther and neither notice.
                FBuilde.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * detailItem.qtyother, " "));
                FBuilde.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", detailItem.wtypeid, " "));
                // Dlyorder is the row's saved line number. FormatModifyXml treats 0 as a row never
                // saved and uses nonzero values to pair a row with its saved copy.
                FBuilde.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", detailItem.dlyorder, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", detailItem.freedom01, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", detailItem.freedom02, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", detailItem.freedom03, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", detailItem.freedom04, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", detailItem.freedom05, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", detailItem.freedom06, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", detailItem.freedom07, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", detailItem.freedom08, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", detailItem.freedom09, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", detailItem.freedom10, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", detailItem.freedom11, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", detailItem.freedom12, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", detailItem.freedom13, " "));
                // Freedom14 to Freedom16 are fixed to eight decimals, while Freedom01 to Freedom13
                // get no format string; for example, 0.5 becomes 0.50000000.
                FBuilde.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", detailItem.freedom14.ToString("0.00000000"), " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", detailItem.freedom15.ToString("0.00000000"), " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", detailItem.freedom16.ToString("0.00000000"), " "));
                FBuilde.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", detailItem.freedomdatedif, " "));
                // A nonzero InDlyorder, together with InVchtype and InVchcode, is the link the out
                // notice record below is keyed on.
                FBuilde.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", detailItem.innumber, " "));
                FBuilde.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detailItem.invchcode, " "));
                FBuilde.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detailItem.invchtype, " "));
                FBuilde.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detailItem.indlyorder, " "));
                FBuilde.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", detailItem.offerqty, " "));
                FBuilde.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", detailItem.requiredate, " "));
                FBuilde.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", detailItem.workhour, " "));
                FBuilde.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", detailItem.sourcevchcode2, " "));
                FBuilde.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", detailItem.sourcevchtype2, " "));
                FBuilde.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", detailItem.workgroupid, " "));
                FBuilde.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", detailItem.workplanvchcode, " "));
                FBuilde.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", detailItem.finishdate, " "));
                FBuilde.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", detailItem.leveal, " "));
                FBuilde.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", detailItem.processtypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", detailItem.nextprocesstypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", detailItem.compact, " "));
                FBuilde.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", detailItem.currentstep, " "));
                FBuilde.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", detailItem.allsteps, " "));
                FBuilde.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", detailItem.datebegin, " "));
                FBuilde.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", detailItem.timestamp, " "));
                FBuilde.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", detailItem.fixid, " "));
                FBuilde.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", detailItem.bomtype, " "));
                FBuilde.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", detailItem.refill, " "));
                FBuilde.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", detailItem.btypeothercode, " "));
                FBuilde.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", detailItem.detailsign, " "));
                // The record is closed as an empty element, because all row data sits in
                // attributes.
                FBuilde.Append("/>");

                //到货通知
                if (detailItem.sourcedlyorder != 0)
                {
                    // The flag is set per matching row. A bill with five rows, only one of them
                    // linked to a source, still assigns FToQtyXml, and it holds just that one
                    // record.
                    emptyToQty = true;
                    // The notice gets the row quantity unsigned, which is the opposite sign of the
                    // detail row's Qty. For qty 5 the detail record says -5 and the notice says 5.
                    AppendBuyRecord(FToQtyBuilder, detailItem, detailItem.qty);
                }

                //出库通知
                if (detailItem.indlyorder != 0)
                {
                    // Out notice records name the linked line by indlyorder, invchtype and
                    // invchcode, and here take the row quantity as it is, positive like the
                    // arrival notice.
                    emptyOutQty = true;
                    FOutQtyBuilder.Append("<Record ");
                    FOutQtyBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detailItem.ptypeid, " "));
                    FOutQtyBuilder.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detailItem.indlyorder, " "));
                    FOutQtyBuilder.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detailItem.invchtype, " "));
                    FOutQtyBuilder.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detailItem.invchcode, " "));
                    FOutQtyBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", detailItem.qty, " "));
                    FOutQtyBuilder.Append("/>");
                }

                //现存量
                FStockBuilder.Append("<Record ");
                // The stock record is keyed on product, store, batch, production date and the four
                // custom ids. These are the same eight fields FormatModifyXml compares to detect a
                // bucket change. Only ktypeid is written here, not ktypeid2.
                FStockBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detailItem.ptypeid, " "));
                FStockBuilder.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detailItem.ktypeid, " "));
                FStockBuilder.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detailItem.blockno, " "));
                FStockBuilder.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", detailItem.prodate, " "));
                FStockBuilder.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", detailItem.ftypeid, " "));
                FStockBuilder.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", detailItem.stypeid, " "));
                FStockBuilder.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", detailItem.c3typeid, " "));
                FStockBuilder.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", detailItem.c4typeid, " "));
                // Stock goes down by the returned amount, so both quantity fields are negated
                // here.
                FStockBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * detailItem.qty, " "));
                FStockBuilder.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * detailItem.qtyother, " "));
                FStockBuilder.Append("/>");
            }
            // Closing tags go on all four builders even when a notice builder has no records; the
            // flags below decide whether those notice strings are used.
            FBuilde.Append("</Root>");
            FToQtyBuilder.Append("</Root>");
            FOutQtyBuilder.Append("</Root>");
            FStockBuilder.Append("</Root>");
            // FDetailXml is assigned unconditionally, so it always replaces whatever
            // base.FormatDetailXml set before this method ran.
            FDetailXml = FBuilde.ToString();
            if (emptyToQty)
                FToQtyXml = FToQtyBuilder.ToString();
            if (emptyOutQty)
                FOutQtyXml = FOutQtyBuilder.ToString();
            FStockXml = FStockBuilder.ToString();
        }
        /// <summary>
        /// 封装更新时的Xml文档
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            // The full detail rows are written again, but the notices and stock receive only
            // differences. Rows without a dlyorder are booked in full, saved rows still present
            // are compared field by field, and saved rows missing from the edit are reversed in
            // full by the loop after the main one.
            StringBuilder FBuilde = new StringBuilder();
            StringBuilder FToQtyBuilder = new StringBuilder();
            StringBuilder FOutQtyBuilder = new StringBuilder();
            StringBuilder FStockBuilder = new StringBuilder();

            // Each flag is set once at least one record is written. When a flag is still false,
            // the matching Xml field is not assigned at all, so it keeps whatever value it had
            // before this call.
            Boolean emptyToQty = false;
            Boolean emptyOutQty = false;
            // Stock has its own flag here, unlike in FormatNewXml. It stays false only when no row
            // is new, no row matches a saved row and no saved row is left over.
            Boolean emptyStock = false;


            FBuilde.Append("<Root>");
            FToQtyBuilder.Append("<Root>");
            FOutQtyBuilder.Append("<Root>");
            FStockBuilder.Append("<Root>");

            // This reloads the saved copy of the bill so the edit can be compared against it; it
            // has to run before the loop, because the loop marks rows of FBackBillData as compared
            // and depends on those flags being fresh.
            ReSetBackBillData();
            foreach (BillDetail detailItem in ABillData.Details)
            {
                // The detail attributes and their signs match FormatNewXml field for field, so a
                // change to one list belongs in the other as well.
                FBuilde.Append("<Record ");
                FBuilde.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", detailItem.rowNo, " "));
                FBuilde.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                FBuilde.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                FBuilde.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                FBuilde.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                FBuilde.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detailItem.ktypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", detailItem.ktypeid2, " "));
                FBuilde.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detailItem.ptypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                FBuilde.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                FBuilde.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detailItem.blockno, " "));
                FBuilde.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", detailItem.prodate, " "));
                FBuilde.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", detailItem.producedate, " "));
                FBuilde.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", detailItem.costmode, " "));
                FBuilde.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", detailItem.sourcevchcode, " "));
                FBuilde.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", detailItem.sourcevchtype, " "));
                FBuilde.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", detailItem.sourcedlyorder, " "));
                FBuilde.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", detailItem.unit, " "));
                FBuilde.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * detailItem.qty, " "));
                FBuilde.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", detailItem.price.ToString("0.000000"), " "));
                FBuilde.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", -1 * detailItem.total, " "));
                FBuilde.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", detailItem.discount, " "));
                FBuilde.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", detailItem.discountprice.ToString("0.000000"), " "));
                FBuilde.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", -1 * detailItem.discounttotal, " "));
                FBuilde.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", detailItem.tax, " "));
                FBuilde.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", detailItem.taxprice.ToString("0.000000"), " "));
                FBuilde.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", -1 * detailItem.taxtotal, " "));
                FBuilde.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", -1 * detailItem.tax_total, " "));
                FBuilde.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", detailItem.qty2, " "));
                FBuilde.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", detailItem.invoicetotal, " "));
                FBuilde.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", detailItem.comment, " "));
                FBuilde.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", detailItem.usedtype, " "));
                FBuilde.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", detailItem.pdetail, " "));
                FBuilde.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", detailItem.ftypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", detailItem.stypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", detailItem.c3typeid, " "));
                FBuilde.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", detailItem.c4typeid, " "));
                FBuilde.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * detailItem.qtyother, " "));
                FBuilde.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", detailItem.wtypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", detailItem.dlyorder, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", detailItem.freedom01, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", detailItem.freedom02, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", detailItem.freedom03, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", detailItem.freedom04, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", detailItem.freedom05, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", detailItem.freedom06, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", detailItem.freedom07, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", detailItem.freedom08, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", detailItem.freedom09, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", detailItem.freedom10, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", detailItem.freedom11, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", detailItem.freedom12, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", detailItem.freedom13, " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", detailItem.freedom14.ToString("0.00000000"), " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", detailItem.freedom15.ToString("0.00000000"), " "));
                FBuilde.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", detailItem.freedom16.ToString("0.00000000"), " "));
                FBuilde.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", detailItem.freedomdatedif, " "));
                FBuilde.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", detailItem.innumber, " "));
                FBuilde.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detailItem.invchcode, " "));
                FBuilde.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detailItem.invchtype, " "));
                FBuilde.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detailItem.indlyorder, " "));
                FBuilde.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", detailItem.offerqty, " "));
                FBuilde.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", detailItem.requiredate, " "));
                FBuilde.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", detailItem.workhour, " "));
                FBuilde.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", detailItem.sourcevchcode2, " "));
                FBuilde.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", detailItem.sourcevchtype2, " "));
                FBuilde.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", detailItem.workgroupid, " "));
                FBuilde.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", detailItem.workplanvchcode, " "));
                FBuilde.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", detailItem.finishdate, " "));
                FBuilde.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", detailItem.leveal, " "));
                FBuilde.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", detailItem.processtypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", detailItem.nextprocesstypeid, " "));
                FBuilde.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", detailItem.compact, " "));
                FBuilde.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", detailItem.currentstep, " "));
                FBuilde.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", detailItem.allsteps, " "));
                FBuilde.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", detailItem.datebegin, " "));
                FBuilde.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", detailItem.timestamp, " "));
                FBuilde.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", detailItem.fixid, " "));
                FBuilde.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", detailItem.bomtype, " "));
                FBuilde.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", detailItem.refill, " "));
                FBuilde.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", detailItem.btypeothercode, " "));
                FBuilde.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", detailItem.detailsign, " "));
                FBuilde.Append("/>");

                // A row with dlyorder 0 has never been saved, so it is treated exactly like a row
                // on a new bill. Only rows that already exist go through the comparison against
                // the saved data.
                if (detailItem.dlyorder == 0)
                {
                    //到货通知
                    if (detailItem.sourcedlyorder != 0)
                    {
                        // A row added during the edit books its full positive quantity against its
                        // source line, just as FormatNewXml does. Nothing is reversed, because no
                        // saved row exists to cancel.
                        emptyToQty = true;
                        AppendBuyRecord(FToQtyBuilder, detailItem, detailItem.qty);
                    }

                    //出库通知
                    if (detailItem.indlyorder != 0)
                    {
                        // The out notice likewise takes the added row's full quantity, unsigned.
                        emptyOutQty = true;
                        FOutQtyBuilder.Append("<Record ");
                        FOutQtyBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detailItem.ptypeid, " "));
                        FOutQtyBuilder.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detailItem.indlyorder, " "));
                        FOutQtyBuilder.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detailItem.invchtype, " "));
                        FOutQtyBuilder.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detailItem.invchcode, " "));
                        FOutQtyBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", detailItem.qty, " "));
                        FOutQtyBuilder.Append("/>");
                    }

                    //现存量
                    emptyStock = true;
                    // An added row always writes a stock record with the negated quantity, so the
                    // stock flag is set unconditionally before the record is built.
                    FStockBuilder.Append("<Record ");
                    FStockBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detailItem.ptypeid, " "));
                    FStockBuilder.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detailItem.ktypeid, " "));
                    FStockBuilder.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detailItem.blockno, " "));
                    FStockBuilder.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", detailItem.prodate, " "));
                    FStockBuilder.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", detailItem.ftypeid, " "));
                    FStockBuilder.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", detailItem.stypeid, " "));
                    FStockBuilder.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", detailItem.c3typeid, " "));
                    FStockBuilder.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", detailItem.c4typeid, " "));
                    FStockBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * detailItem.qty, " "));
                    FStockBuilder.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * detailItem.qtyother, " "));
                    FStockBuilder.Append("/>");
                }
                else
                {
                    // An edited row is matched to the saved row with the same dlyorder; each saved
                    // row is claimed at most once through compared = 1, so a duplicated dlyorder
                    // in the new details pairs with the first unclaimed saved row and any later
                    // copy finds no match and writes no notice or stock record.
                    for (int i = 0; i < FBackBillData.Details.Count; i++)
                    {
                        // Rows already claimed by an earlier edited row are skipped, so they are
                        // never diffed twice and are not reversed again in the leftover loop.
                        if (FBackBillData.Details[i].compared == 1)
                            continue;
                        // In this loop only the compared flag of a saved row is written; all its
                        // other fields are only read.
                        var oldDetail = FBackBillData.Details[i];
                        // Pairing uses dlyorder alone, so a row whose product or store was changed
                        // is still diffed against its saved self. Such changes are then handled by
                        // the stock bucket test further down.
                        if (detailItem.dlyorder == oldDetail.dlyorder)
                        {
                            // The row is marked before any branch runs, so it counts as claimed
                            // even when no branch writes a record, and the leftover loop does not
                            // reverse it as deleted.
                            FBackBillData.Details[i].compared = 1;
                            // The change is sent negated because this bill's lines are signed
                            // negative; ToQty rounds the raw difference so float noise doesn't
                            // produce a record. Example: old qty 5, new qty 8 gives FQty = -3, so
                            // the arrival notice gets Qty 3 and the stock record gets Qty -3.
                            var FQty = ClientCommonLibrary.Common.Func.ToQty(-1 * (detailItem.qty - oldDetail.qty));
                            // FOutQty is the negated change in qtyother and is used only for the
                            // stock record's QtyOther in the same-bucket branch. For qtyother
                            // saved as 2 and edited to 6 it is -1 * (6 - 2) = -4 before ToQty.
                            var FOutQty = ClientCommonLibrary.Common.Func.ToQty(-1 * (detailItem.qtyother - oldDetail.qtyother));
                            // The arrival notice gets a delta record only when the row keeps the same
                            // source and the quantity really changed; a difference within 0.00001
                            // writes nothing for this row.
                            if (detailItem.sourcedlyorder != 0 && detailItem.sourcedlyorder == oldDetail.sourcedlyorder
                                && detailItem.sourcevchcode == oldDetail.sourcevchcode && Math.Abs(FQty) > 0.00001)
                            {
                                // The test does not compare ptypeid, so when the product changed
                                // on an unchanged source line, the delta record carries the new
                                // product id.
                                emptyToQty = true;
                                // The change is flipped back to the notice's positive convention,
                                // so an increase books more against the source and a decrease
                                // books a negative amount. Example: saved 8, new 5 gives FQty 3
                                // and a notice Qty of -3.
                                AppendBuyRecord(FToQtyBuilder, detailItem, -1 * FQty);
                            }
                            // When the source changed, the new source gets the full quantity and the
                            // old one gets the full saved quantity back, as for a new and a deleted row.
                            else if (detailItem.sourcedlyorder != oldDetail.sourcedlyorder || detailItem.sourcevchcode != oldDetail.sourcevchcode)
                            {
                                // The two halves are independent. Moving from one source to
                                // another writes two records, linking a row that had no source
                                // writes one positive record, and unlinking a row writes one
                                // negative record.
                                if (detailItem.sourcedlyorder != 0)
                                {
                                    emptyToQty = true;
                                    AppendBuyRecord(FToQtyBuilder, detailItem, detailItem.qty);
                                }
                                if (oldDetail.sourcedlyorder != 0)
                                {
                                    emptyToQty = true;
                                    // The old row's own product, source code and source line go
                                    // into the record, so the reversal lands on the line the saved
                                    // quantity was first booked against.
                                    AppendBuyRecord(FToQtyBuilder, oldDetail, -1 * oldDetail.qty);
                                }
                            }

                            //出库通知
                            if (detailItem.indlyorder != 0 && detailItem.indlyorder == oldDetail.indlyorder
                                &&
                                    detailItem.invchcode == oldDetail.invchcode && detailItem.invchtype == oldDetail.invchtype)
                            {
                                // The out notice delta is driven by FQty, the change in qty, not
                                // by the change in qtyother. A row whose only edit is qtyother
                                // therefore writes no out record here.
                                if (Math.Abs(FQty) > 0.00001)
                                {
                                    emptyOutQty = true;
                                    FOutQtyBuilder.Append("<Record ");
                                    FOutQtyBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detailItem.ptypeid, " "));
                                    FOutQtyBuilder.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detailItem.indlyorder, " "));
                                    FOutQtyBuilder.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detailItem.invchtype, " "));
                                    FOutQtyBuilder.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detailItem.invchcode, " "));
                                    // Example: saved qty 5, new qty 8 gives FQty -3 and an out
                                    // record with Qty 3, the same delta the arrival notice
                                    // receives.
                                    FOutQtyBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * FQty, " "));
                                    FOutQtyBuilder.Append("/>");
                                }
                            }
                            else
                            {
                                // The new link is booked with the full positive quantity, which is
                                // the same sign FormatNewXml uses for a new row.
                                if (detailItem.indlyorder != 0)
                                {
                                    // This branch is reached when the out link differs in line,
                                    // voucher code or voucher type. It is also reached when both
                                    // the old and new indlyorder are 0, and in that case neither
                                    // check below writes anything.
                                    emptyOutQty = true;
                                    FOutQtyBuilder.Append("<Record ");
                                    FOutQtyBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detailItem.ptypeid, " "));
                                    FOutQtyBuilder.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detailItem.indlyorder, " "));
                                    FOutQtyBuilder.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detailItem.invchtype, " "));
                                    FOutQtyBuilder.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detailItem.invchcode, " "));
                                    FOutQtyBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", detailItem.qty, " "));
                                    FOutQtyBuilder.Append("/>");
                                }
                                // The old link is reversed with the full saved quantity negated,
                                // which mirrors what FormatDeleteXml writes for a deleted row.
                                if (oldDetail.indlyorder != 0)
                                {
                                    emptyOutQty = true;
                                    FOutQtyBuilder.Append("<Record ");
                                    FOutQtyBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", oldDetail.ptypeid, " "));
                                    FOutQtyBuilder.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", oldDetail.indlyorder, " "));
                                    FOutQtyBuilder.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", oldDetail.invchtype, " "));
                                    FOutQtyBuilder.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", oldDetail.invchcode, " "));
                                    FOutQtyBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * oldDetail.qty, " "));
                                    FOutQtyBuilder.Append("/>");
                                }
                            }
                            // If the row moved to another stock bucket (product, store, batch, production
                            // date or any of the four custom ids), a single delta cannot express
                            // the change. The new bucket then gets the full negated quantity and
                            // the old bucket gets its saved quantity back, unsigned.
                            if (!detailItem.ktypeid.Equals(oldDetail.ktypeid)
                                            || !detailItem.ptypeid.Equals(oldDetail.ptypeid)
                                            || !detailItem.blockno.Equals(oldDetail.blockno)
                                            || !detailItem.prodate.Equals(oldDetail.prodate)
                                            || !detailItem.ftypeid.Equals(oldDetail.ftypeid)
                                            || !detailItem.stypeid.Equals(oldDetail.stypeid)
                                            || !detailItem.c3typeid.Equals(oldDetail.c3typeid)
                                            || !detailItem.c4typeid.Equals(oldDetail.c4typeid))
                            {
                                // Example: a row moved from one store to another while qty went
                                // from 5 to 8 writes Qty -8 for the new store and Qty 5 for the
                                // old one, a net of -3.
                                emptyStock = true;
                                //现存量
                                FStockBuilder.Append("<Record ");
                                FStockBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detailItem.ptypeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detailItem.ktypeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detailItem.blockno, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", detailItem.prodate, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", detailItem.ftypeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", detailItem.stypeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", detailItem.c3typeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", detailItem.c4typeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * detailItem.qty, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * detailItem.qtyother, " "));
                                FStockBuilder.Append("/>");


                                //以前的
                                FStockBuilder.Append("<Record ");
                                // This record uses only oldDetail's values, so both its keys and
                                // its quantities are the ones the saved bill booked.
                                FStockBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", oldDetail.ptypeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", oldDetail.ktypeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", oldDetail.blockno, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", oldDetail.prodate, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", oldDetail.ftypeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", oldDetail.stypeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", oldDetail.c3typeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", oldDetail.c4typeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", oldDetail.qty, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", oldDetail.qtyother, " "));
                                FStockBuilder.Append("/>");
                            }
                            else
                            {
                                // This is the same bucket, so only the net change is posted.
                                // Example: old qty 5, new qty 8 gives Qty -3 here. Unlike the
                                // arrival and out notices, this record is written even when the
                                // change is zero.
                                emptyStock = true;
                                //现存量
                                FStockBuilder.Append("<Record ");
                                FStockBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detailItem.ptypeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detailItem.ktypeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detailItem.blockno, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", detailItem.prodate, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", detailItem.ftypeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", detailItem.stypeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", detailItem.c3typeid, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", detailItem.c4typeid, " "));
                                // FQty and FOutQty are already negated, so they are written
                                // without another sign flip.
                                FStockBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", FQty, " "));
                                FStockBuilder.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", FOutQty, " "));
                                FStockBuilder.Append("/>");
                            }
                            // Stop at the first match so that one new row consumes exactly one
                            // saved row.
                            break;
                        }
                    }
                }
            }
            //未被用过的
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                // A saved row still unclaimed has no counterpart in the edited details with its
                // dlyorder, so it is treated as deleted and reversed in full below.
                if (FBackBillData.Details[i].compared == 1)
                    continue;
                BillDetail oldDetail = FBackBillData.Details[i];
                //到货通知
                if (oldDetail.sourcedlyorder != 0)
                {
                    emptyToQty = true;
                    // The signs follow FormatDeleteXml: both notices get the negated saved qty,
                    // and stock gets the saved qty unsigned.
                    AppendBuyRecord(FToQtyBuilder, oldDetail, -1 * oldDetail.qty);
                }

                //出库通知
                if (oldDetail.indlyorder != 0)
                {
                    emptyOutQty = true;
                    FOutQtyBuilder.Append("<Record ");
                    FOutQtyBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", oldDetail.ptypeid, " "));
                    FOutQtyBuilder.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", oldDetail.indlyorder, " "));
                    FOutQtyBuilder.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", oldDetail.invchtype, " "));
                    FOutQtyBuilder.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", oldDetail.invchcode, " "));
                    FOutQtyBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * oldDetail.qty, " "));
                    FOutQtyBuilder.Append("/>");
                }

                //现存量
                emptyStock = true;
                // Example: a saved row of qty 4 removed in the edit writes arrival Qty -4 if it
                // had a source line, out Qty -4 if it had an in-line link, and stock Qty 4.
                FStockBuilder.Append("<Record ");
                FStockBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", oldDetail.ptypeid, " "));
                FStockBuilder.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", oldDetail.ktypeid, " "));
                FStockBuilder.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", oldDetail.blockno, " "));
                FStockBuilder.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", oldDetail.prodate, " "));
                FStockBuilder.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", oldDetail.ftypeid, " "));
                FStockBuilder.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", oldDetail.stypeid, " "));
                FStockBuilder.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", oldDetail.c3typeid, " "));
                FStockBuilder.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", oldDetail.c4typeid, " "));
                FStockBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", oldDetail.qty, " "));
                FStockBuilder.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", oldDetail.qtyother, " "));
                FStockBuilder.Append("/>");
            }
            FBuilde.Append("</Root>");
            FToQtyBuilder.Append("</Root>");
            FOutQtyBuilder.Append("</Root>");
            FStockBuilder.Append("</Root>");
            // FDetailXml always holds the full current rows, even when the edit produced no notice
            // or stock record.
            FDetailXml = FBuilde.ToString();
            if (emptyToQty)
                FToQtyXml = FToQtyBuilder.ToString();
            if (emptyOutQty)
                FOutQtyXml = FOutQtyBuilder.ToString();
            // Unlike FormatNewXml, an edit that produces no stock record leaves FStockXml
            // untouched instead of sending an empty Root.
            if (emptyStock)
                FStockXml = FStockBuilder.ToString();
        }

        /// <summary>
        /// Imports always take the new-bill path, even when the bill is in an edit state.
        /// Otherwise, edit and modify states are diffed against the saved bill, and every other
        /// state is written as new.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base call runs first so the fields set here override anything the base class
            // wrote.
            base.FormatDetailXml(ABillData);
            // On the edit path FormatModifyXml reads the saved rows from FBackBillData. On the new
            // path no saved data is read, so every row is booked in full.
            if (FBillProcessType == TBillProcessType.bpt_ImportNew)
                FormatNewXml(ABillData);
            else if (this.BillState == TBillState.bsEdit ||
                                this.BillState == TBillState.bsModify)
                FormatModifyXml(ABillData);
            else
                FormatNewXml(ABillData);
        }
        
        /// <summary>
        /// This writes the settlement document only when there are settlement rows. With an empty
        /// list FJsXml keeps whatever the base call set.
        /// </summary>
        protected override void FormatJsXml(BillData ABillData)
        {
            base.FormatJsXml(ABillData);
            if (FMulSettledData.Count > 0)
            {
                // Each settlement row becomes one record with its RowNo, Dlyorder, ATypeID, Total
                // and the freedom fields. No product or stock data is included.
                StringBuilder FBuilder = new StringBuilder();
                FBuilder.Append("<Root>");
                for (int i = 0; i < FMulSettledData.Count; i++)
                {
                    // An element of any other type makes this cast throw an InvalidCastException,
                    // and the settlement document is then not assigned.
                    TSettledRecord FSettled = (TSettledRecord)FMulSettledData[i];
                    FBuilder.Append("<Record ");
                    // RowNo and Dlyorder come from each settlement record itself, not from its
                    // position in the list.
                    FBuilder.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", FSettled.RowNo, " "));
                    FBuilder.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", FSettled.DlyOrder, " "));
                    FBuilder.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", FSettled.ATypeId, " "));
                    // Settlement totals are negated to match the sign of the return's detail
                    // lines.
                    FBuilder.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", -1 * FSettled.Total, " "));
                    FBuilder.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", FSettled.freedom01, " "));
                    FBuilder.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", FSettled.freedom02, " "));
                    FBuilder.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", FSettled.freedom03, " "));
                    FBuilder.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", FSettled.freedom04, " "));
                    FBuilder.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", FSettled.freedom05, " "));
                    FBuilder.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", FSettled.freedom06, " "));
                    FBuilder.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", FSettled.freedom07, " "));
                    FBuilder.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", FSettled.freedom08, " "));
                    FBuilder.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", FSettled.freedom09, " "));
                    FBuilder.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", FSettled.freedom10, " "));
                    FBuilder.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", FSettled.freedom11, " "));
                    FBuilder.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", FSettled.freedom12, " "));
                    FBuilder.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", FSettled.freedom13, " "));
                    // Freedom14 to Freedom16 get eight decimals here, just as in the detail rows,
                    // so settlement and detail records format them the same way.
                    FBuilder.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", FSettled.freedom14.ToString("0.00000000"), " "));
                    FBuilder.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", FSettled.freedom15.ToString("0.00000000"), " "));
                    FBuilder.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", FSettled.freedom16.ToString("0.00000000"), " "));
                    FBuilder.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", FSettled.freedomdatedif, " "));
                    FBuilder.Append("/>");


                }
                FBuilder.Append("</Root>");
                // FJsXml is replaced as a whole. Example: two settlement rows with totals 100 and
                // 50 give one Root holding two records, with Totals of -100 and -50.
                FJsXml = FBuilder.ToString();
            }

        }
        /// <summary>
        /// 封装删除时的Xml文档
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // A delete reverses what the save booked. The arrival and out notices are negated, and
            // stock gets the quantity back unsigned, which is the opposite sign of FormatNewXml.
            base.FormatDeleteXml(ABillData);

            // Only notice and stock builders are made. FDetailXml is not assigned in this method,
            // so whatever base.FormatDeleteXml set stays.
            StringBuilder FToQtyBuilder = new StringBuilder();
            StringBuilder FOutBuilder = new StringBuilder();
            StringBuilder FStockBuilder = new StringBuilder();

            Boolean emptyToQty = false;
            Boolean emptyOut = false;
            
            FToQtyBuilder.Append("<Root>");
            FOutBuilder.Append("<Root>");
            FStockBuilder.Append("<Root>");
            // Each record reverses one row of ABillData by that row's own quantity, so the rows
            // passed in decide exactly what gets undone.
            foreach (BillDetail detailItem in ABillData.Details)
            {
              

                //到货通知
                if (detailItem.sourcedlyorder != 0)
                {
                    emptyToQty = true;
                    // Example: a row of qty 5 linked to a source line writes arrival Qty -5,
                    // cancelling the 5 that FormatNewXml booked for it.
                    AppendBuyRecord(FToQtyBuilder, detailItem, -1 * detailItem.qty);
                }
                //出库通知
                if (detailItem.indlyorder != 0)
                {
                    emptyOut = true;
                    FOutBuilder.Append("<Record ");
                    FOutBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detailItem.ptypeid, " "));
                    FOutBuilder.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detailItem.indlyorder, " "));
                    FOutBuilder.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detailItem.invchtype, " "));
                    FOutBuilder.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detailItem.invchcode, " "));
                    // The negated quantity cancels the positive out quantity booked when the row
                    // was saved.
                    FOutBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * detailItem.qty, " "));
                    FOutBuilder.Append("/>");
                }

                //现存量
                FStockBuilder.Append("<Record ");
                FStockBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detailItem.ptypeid, " "));
                FStockBuilder.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detailItem.ktypeid, " "));
                FStockBuilder.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detailItem.blockno, " "));
                FStockBuilder.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", detailItem.prodate, " "));
                FStockBuilder.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", detailItem.ftypeid, " "));
                FStockBuilder.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", detailItem.stypeid, " "));
                FStockBuilder.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", detailItem.c3typeid, " "));
                FStockBuilder.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", detailItem.c4typeid, " "));
                // The value is positive because it cancels the -qty that was posted when the bill
                // was saved.
                FStockBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", detailItem.qty, " "));
                FStockBuilder.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", detailItem.qtyother, " "));
                FStockBuilder.Append("/>");
            }
            FToQtyBuilder.Append("</Root>");
            FOutBuilder.Append("</Root>");
            FStockBuilder.Append("</Root>");
            if (emptyToQty)
                FToQtyXml = FToQtyBuilder.ToString();

            if (emptyOut)
                FOutQtyXml = FOutBuilder.ToString();

            // As in FormatNewXml, the stock document is assigned even when there are no rows, and
            // it is then a bare Root element.
            FStockXml = FStockBuilder.ToString();
        }
        /// <summary>
        /// 封装草稿的Xml文档
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // Drafts post nothing to stock or notices. Details are written unsigned, and the
            // settlement rows are appended to the same Root as detail-shaped records.
            base.FormatDraftXml(ABillData);
            // Only FDetailXml is written here. FToQtyXml, FOutQtyXml, FStockXml and FJsXml are not
            // touched, so their values come from the base call or from earlier assignments.
            StringBuilder FBuilder = new StringBuilder();
            FBuilder.Append("<Root>");
            foreach (BillDetail detailItem in ABillData.Details)
            {
                FBuilder.Append("<Record ");
                FBuilder.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", detailItem.rowNo, " "));
                FBuilder.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                FBuilder.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                FBuilder.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                FBuilder.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // Draft records also carry ATypeID, MTypeID, Position, Position2 and DifAtype,
                // which the saved-bill detail records in this class do not write.
                FBuilder.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", detailItem.atypeid, " "));
                FBuilder.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                FBuilder.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                FBuilder.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", detailItem.ktypeid, " "));
                FBuilder.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", detailItem.ktypeid2, " "));
                FBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detailItem.ptypeid, " "));
                // ProjectID here comes from the row, whereas FormatNewXml and FormatModifyXml take
                // it from ABillData for every row.
                FBuilder.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", detailItem.projectid, " "));
                FBuilder.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", detailItem.mtypeid, " "));
                FBuilder.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                FBuilder.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", detailItem.position, " "));
                FBuilder.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", detailItem.position2, " "));
                // DifAtype is filled from orec; no other method in this class reads orec.
                FBuilder.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", detailItem.orec, " "));
                FBuilder.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", detailItem.blockno, " "));
                FBuilder.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", detailItem.prodate, " "));
                // In the draft, ProduceDate is taken from prodate rather than producedate, unlike
                // the saved-bill paths.
                FBuilder.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", detailItem.prodate, " "));
                FBuilder.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", detailItem.costmode, " "));
                FBuilder.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", detailItem.sourcevchcode, " "));
                FBuilder.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", detailItem.sourcevchtype, " "));
                FBuilder.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", detailItem.sourcedlyorder, " "));
                FBuilder.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", detailItem.unit, " "));
                // Draft amounts keep the sign they have on screen; the negation is applied only
                // when the bill is actually saved.
                FBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", detailItem.qty, " "));
                FBuilder.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", detailItem.price.ToString("0.000000"), " "));
                FBuilder.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", detailItem.total, " "));
                FBuilder.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", detailItem.discount, " "));
                FBuilder.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", detailItem.discountprice.ToString("0.000000"), " "));
                FBuilder.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", detailItem.discounttotal, " "));
                FBuilder.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", detailItem.tax, " "));
                FBuilder.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", detailItem.taxprice.ToString("0.000000"), " "));
                FBuilder.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", detailItem.taxtotal, " "));
                FBuilder.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", detailItem.tax_total, " "));
                FBuilder.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", detailItem.qty2, " "));
                FBuilder.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", detailItem.invoicetotal, " "));
                FBuilder.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", detailItem.comment, " "));
                FBuilder.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", detailItem.usedtype, " "));
                FBuilder.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", detailItem.pdetail, " "));
                FBuilder.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", detailItem.ftypeid, " "));
                FBuilder.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", detailItem.stypeid, " "));
                FBuilder.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", detailItem.c3typeid, " "));
                FBuilder.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", detailItem.c4typeid, " "));
                FBuilder.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", detailItem.qtyother, " "));
                FBuilder.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", detailItem.wtypeid, " "));
                FBuilder.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", detailItem.dlyorder, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", detailItem.freedom01, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", detailItem.freedom02, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", detailItem.freedom03, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", detailItem.freedom04, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", detailItem.freedom05, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", detailItem.freedom06, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", detailItem.freedom07, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", detailItem.freedom08, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", detailItem.freedom09, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", detailItem.freedom10, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", detailItem.freedom11, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", detailItem.freedom12, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", detailItem.freedom13, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", detailItem.freedom14.ToString("0.00000000"), " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", detailItem.freedom15.ToString("0.00000000"), " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", detailItem.freedom16.ToString("0.00000000"), " "));
                FBuilder.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", detailItem.freedomdatedif, " "));
                FBuilder.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", detailItem.innumber, " "));
                FBuilder.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", detailItem.invchcode, " "));
                FBuilder.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", detailItem.invchtype, " "));
                FBuilder.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", detailItem.indlyorder, " "));
                FBuilder.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", detailItem.offerqty, " "));
                FBuilder.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", detailItem.requiredate, " "));
                FBuilder.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", detailItem.workhour, " "));
                FBuilder.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", detailItem.sourcevchcode2, " "));
                FBuilder.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", detailItem.sourcevchtype2, " "));
                FBuilder.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", detailItem.workgroupid, " "));
                FBuilder.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", detailItem.workplanvchcode, " "));
                FBuilder.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", detailItem.finishdate, " "));
                FBuilder.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", detailItem.leveal, " "));
                FBuilder.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", detailItem.processtypeid, " "));
                FBuilder.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", detailItem.nextprocesstypeid, " "));
                FBuilder.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", detailItem.compact, " "));
                FBuilder.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", detailItem.currentstep, " "));
                FBuilder.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", detailItem.allsteps, " "));
                FBuilder.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", detailItem.datebegin, " "));
                FBuilder.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", detailItem.timestamp, " "));
                FBuilder.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", detailItem.fixid, " "));
                FBuilder.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", detailItem.bomtype, " "));
                FBuilder.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", detailItem.refill, " "));
                FBuilder.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", detailItem.btypeothercode, " "));
                FBuilder.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", detailItem.detailsign, " "));
                FBuilder.Append("/>");
            }
            // Each settlement row is written with the full detail attribute set, so the draft
            // table accepts it. Product fields are blank or zero, and the settlement amount is
            // placed in Total, DiscountTotal and Tax_Total.
            for (int i = 0; i < FMulSettledData.Count; i++)
            {
                TSettledRecord FSettled = (TSettledRecord)FMulSettledData[i];
                FBuilder.Append("<Record ");
                FBuilder.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", FSettled.RowNo, " "));
                // Vchcode, date, period and the partner and employee ids come from the bill
                // header, as for product rows, so settlement rows are tied to the same voucher.
                FBuilder.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                FBuilder.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                FBuilder.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                FBuilder.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // ATypeID takes the settlement row's ATypeId. Apart from RowNo, Total, DlyOrder
                // and the freedom fields, this is the only value that varies between settlement
                // records.
                FBuilder.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", FSettled.ATypeId, " "));
                FBuilder.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                FBuilder.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                FBuilder.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                FBuilder.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", 0, " "));
                // Unit and Discount are written as 1 rather than 0. These two and UsedType are the
                // only constant nonzero values in the record.
                FBuilder.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", 1, " "));
                FBuilder.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", 0, " "));
                // Total is unsigned here, while FormatJsXml writes the same amount negated. For a
                // settlement total of 200 the draft says 200 and the settlement document says
                // -200.
                FBuilder.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", FSettled.Total, " "));
                FBuilder.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", 1, " "));
                FBuilder.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", FSettled.Total, " "));
                FBuilder.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", FSettled.Total, " "));
                FBuilder.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", "", " "));
                // UsedType 2 marks these records as settlement rows, which keeps them apart from
                // the product rows written above.
                FBuilder.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", 2, " "));
                FBuilder.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", "", " "));
                // Dlyorder comes from the settlement row's own DlyOrder, the same value
                // FormatJsXml writes as Dlyorder.
                FBuilder.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", FSettled.DlyOrder, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", FSettled.freedom01, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", FSettled.freedom02, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", FSettled.freedom03, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", FSettled.freedom04, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", FSettled.freedom05, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", FSettled.freedom06, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", FSettled.freedom07, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", FSettled.freedom08, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", FSettled.freedom09, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", FSettled.freedom10, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", FSettled.freedom11, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", FSettled.freedom12, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", FSettled.freedom13, " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", FSettled.freedom14.ToString("0.00000000"), " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", FSettled.freedom15.ToString("0.00000000"), " "));
                FBuilder.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", FSettled.freedom16.ToString("0.00000000"), " "));
                FBuilder.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", FSettled.freedomdatedif, " "));
                FBuilder.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", 0, " "));
                FBuilder.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", "", " "));
                FBuilder.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", 0, " "));
                // The record closes after ReFill, without the BtypeOtherCode and DetailSign
                // attributes that the product records above carry.
                FBuilder.Append("/>");
            }

            FBuilder.Append("</Root>");
            // FDetailXml replaces whatever the base draft call set. With no details and no
            // settlement rows it is a bare Root element.
            FDetailXml = FBuilder.ToString();
        }
    }
}
