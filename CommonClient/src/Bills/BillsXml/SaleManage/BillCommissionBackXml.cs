/*
 * Turns a commission sales return bill into XML record sets: one for the bill lines, and others
 * for the quantities the bill moves on source order lines, outbound lines, warehouse stock and the
 * commission account keyed by the bill's BTypeID. FormatDetailXml, FormatDeleteXml and
 * FormatDraftXml override hooks of BillBaseXml. Each calls the base hook first and then fills the
 * inherited F...Xml fields, which are the only state these methods share apart from FBackBillData.
 * A save goes one of two ways. FormatNewXml posts every line in full, and FormatModifyXml posts
 * only the change against the saved copy held in FBackBillData. Delete writes the order, outbound,
 * stock and commission records of a full save with every signed value reversed, and a draft writes
 * bill lines only. On save, order, outbound and stock quantities go out as entered, while the
 * commission account receives quantity and discounttotal negated.
 */
using System;
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsXml.SaleManage
{
    /// <summary>
    /// Builds the XML record sets for a commission sales return. Each set is a "&lt;Root&gt;"
    /// element holding one self-closed "&lt;Record .../&gt;" per entry, with attribute text passed
    /// through ReplaceSpecialChar. The sets are the bill lines (FDetailXml), source order
    /// quantities (FToQtyXml), outbound stock quantities (FOutQtyXml), warehouse stock (FStockXml)
    /// and the sales agent's commission account (FCommissionXml).
    /// </summary>
    public class BillCommissionBackXml : BillBaseXml
    {
        /// <summary>
        /// AVchType is handed unchanged to BillBaseXml. This class declares no fields of its own,
        /// so construction adds nothing beyond what the base sets up.
        /// </summary>
        public BillCommissionBackXml(int AVchType)
            : base(AVchType)
        {

        }

        #region 格式化函数
        /// <summary>
        /// Posts every line of the bill in full, as for a bill saved for the first time. Bill
        /// lines, stock and commission are always assigned, even when Details is empty; in that
        /// case each one is just "&lt;Root&gt;&lt;/Root&gt;". The source order and outbound sets
        /// are assigned only when some line refers to them, and otherwise the fields keep their
        /// previous value.
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            // The five builders are filled side by side in a single pass over Details, so each set
            // lists its records in the order of the bill lines. The order and outbound sets skip
            // lines that do not refer to them.
            StringBuilder detailXml = new StringBuilder();
            StringBuilder toQtyXml = new StringBuilder();
            StringBuilder outQtyXml = new StringBuilder();
            StringBuilder stockXml = new StringBuilder();
            // The commission builder is the one set whose quantity and amount are written negated
            // on save. The other sets write the line's values as they stand.
            StringBuilder commissionXml = new StringBuilder();
            // These flags record whether any line wrote a source order or outbound record, so that
            // an empty set never overwrites the field.
            bool BFillToQty = false;
            bool BFillOutQty = false;

            // All five roots are opened before the loop, so the closing appends after it can run
            // without any check. Nothing inside the loop writes outside a Record element.
            detailXml.Append("<Root>");
            toQtyXml.Append("<Root>");
            outQtyXml.Append("<Root>");
            stockXml.Append("<Root>");
            commissionXml.Append("<Root>");

            // Every line adds one bill record, one stock record and one commission record. It also
            // adds a source order record when sourcedlyorder is set, and an outbound record when
            // indlyorder is set.
            foreach (BillDetail item in ABillData.Details)
            {
                // Vchcode, Vchtype, Date, Period, BTypeID, ETypeID, ProjectID and ETypeID2 come
                // from ABillData and are copied onto every line's record, so all records of one
                // bill carry the same values for them. Every other attribute comes from the line
                // itself.
                detailXml.Append("<Record ");
                // Each attribute is formatted with a trailing space as the separator. This keeps
                // "<Record " followed by the attributes and "/>" well formed without any further
                // joining.
                detailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", item.rowNo, " "));
                detailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                // Vchtype on the record is read from the bill data, not from the AVchType passed
                // to the constructor.
                detailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The bill date is written as yyyy-MM-dd, for example 2015-03-07, so the text does
                // not depend on the client culture.
                detailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                detailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // This is the same bill BTypeID that keys every commission record below. All lines
                // of one bill therefore post to a single commission account, whatever else differs
                // between them.
                detailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                detailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                // KTypeID is one of the fields that key the stock record. KTypeID2 is written only
                // to the bill line set and is never compared or posted to stock.
                detailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                detailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                detailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                detailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                detailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                detailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                detailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                detailXml.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", item.producedate, " "));
                detailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                detailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                detailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                // SourceDlyorder is written here as it is. The same value decides further down
                // whether the line also produces a source order record, and a value of 0 means it
                // does not.
                detailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                detailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                // Qty is the line quantity as entered. The same value feeds the order, outbound
                // and stock records unchanged, and the commission record negated.
                detailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                // Unit prices are fixed to six decimals, so 1.5 is written as 1.500000. Totals and
                // quantities use default formatting.
                detailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                detailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                detailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                // DiscountPrice, TaxPrice and CostPrice share Price's six-decimal format, so 2.25
                // is written as 2.250000. DiscountTotal, which the commission record uses as
                // SettleTotal, is passed without a format.
                detailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                detailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", item.discounttotal, " "));
                detailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                detailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                detailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", item.taxtotal, " "));
                detailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", item.tax_total, " "));
                detailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                // The attribute is named InvoceTotal while its value is item.invoicetotal. All
                // three line builders in this class write the attribute under that same name.
                detailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                detailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));
                detailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                detailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));
                // The four custom type ids appear twice for each line: here as UserDefined01 to
                // UserDefined04, and in the stock and commission records as Custom1 to Custom4.
                detailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                detailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                detailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                detailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));
                detailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                detailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                // FormatModifyXml treats a Dlyorder of 0 as a line added during the edit. Any
                // other value is paired with the saved line that carries the same dlyorder.
                detailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                // Freedom14 to Freedom16 are numeric and fixed to eight decimals. Freedom01 to
                // Freedom13 go out as they are.
                detailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                detailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                detailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                detailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                // InVchcode, InVchtype and InDlyorder are copied here and again into the outbound
                // record when InDlyorder is nonzero. In the modify path, all three must match the
                // saved line for a plain difference to be posted instead of a move.
                detailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                detailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                detailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                detailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                detailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                detailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                detailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                detailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                detailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                detailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                detailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                detailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                detailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                detailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                detailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                detailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                detailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                detailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                detailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                detailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                detailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));
                detailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                detailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                detailXml.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", item.btypeothercode, " "));
                detailXml.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", item.detailsign, " "));
                detailXml.Append(ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", item.pricetracesign, " "));
                // CostPrice is fixed to six decimals like the other unit prices. CostTotal, like
                // the other totals, is not formatted.
                detailXml.Append(ReplaceSpecialChar("CostPrice=\"{0}\"{1}", item.costprice.ToString("0.000000"), " "));
                detailXml.Append(ReplaceSpecialChar("CostTotal=\"{0}\"{1}", item.costtotal, " "));
                detailXml.Append("/>");

                //到货单
                if (item.sourcedlyorder != 0)
                {
                    // AppendOrderRecord takes the builder, the line and the signed quantity as
                    // separate arguments. That lets one call serve a full post (qty), a reversal
                    // (-qty) and, in FormatModifyXml, a difference.
                    BFillToQty = true;
                    // The full line quantity is posted here. Delete posts the same quantity with
                    // its sign flipped, which cancels it.
                    AppendOrderRecord(toQtyXml, item, item.qty);
                }

                //出库单
                if (item.indlyorder != 0)
                {
                    // Unlike the order record, the outbound record is built inline from just five
                    // attributes: the product, the three In references and the quantity. Two lines
                    // that point at the same outbound line therefore give two separate records.
                    BFillOutQty = true;
                    outQtyXml.Append("<Record ");
                    outQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                    outQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                    outQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                    outQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                    // The line's quantity is written unchanged here. FormatDeleteXml writes the
                    // same record with -qty.
                    outQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                    outQtyXml.Append("/>");
                }

                //查询所有仓库库存
                stockXml.Append("<Record ");
                // Stock is keyed by product, warehouse, batch, ProDate and the four custom types.
                // An edit that changes any of these must move the quantity between keys.
                stockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                stockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                stockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                // ProDate is part of the stock key. Two lines with the same product, warehouse and
                // batch but different ProDate values post to separate stock entries.
                stockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                stockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                stockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                stockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                stockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                // Both Qty and QtyOther go to stock positive on save. QtyOther is sent to no other
                // quantity set: order, outbound and commission all ignore it.
                stockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                stockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                stockXml.Append("/>");

                //调整促销员库存账
                commissionXml.Append("<Record ");
                // Unlike the stock record, the commission record has no KTypeID and no QtyOther.
                // It carries SettleTotal, taken from discounttotal, in their place.
                commissionXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                // The commission account is keyed by the bill's BTypeID rather than by a
                // warehouse. The other key fields match the stock record.
                commissionXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                commissionXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                commissionXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                commissionXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                commissionXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                commissionXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                commissionXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                // Quantity and settle total are posted to the commission account with their signs
                // flipped: a line of qty 4 and discounttotal 100 writes Qty -4 and SettleTotal
                // -100. Delete writes +4 and +100, so a save followed by a delete nets to zero.
                commissionXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * item.qty), " "));
                // SettleTotal comes from discounttotal, not from total or taxtotal. A line with
                // total 120 and discounttotal 100 moves 100 on the commission account, written as
                // -100.
                commissionXml.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", (-1 * item.discounttotal), " "));
                commissionXml.Append("/>");
            }

            detailXml.Append("</Root>");
            // The closing tags are added to every builder, including those whose field is not
            // assigned below. Those builders are simply dropped when the method returns.
            toQtyXml.Append("</Root>");
            outQtyXml.Append("</Root>");
            stockXml.Append("</Root>");
            commissionXml.Append("</Root>");

            // FDetailXml is replaced on every call, so it holds only the lines passed in this time
            // and none from an earlier call.
            FDetailXml = detailXml.ToString();
            // The source order and outbound fields are set only when at least one record was
            // written. Stock and commission are always set here.
            if (BFillToQty) FToQtyXml = toQtyXml.ToString();
            // With no outbound references on any line, FOutQtyXml keeps whatever it held before
            // this call, including a value left by an earlier bill formatted by the same object.
            if (BFillOutQty) FOutQtyXml = outQtyXml.ToString();
            FStockXml = stockXml.ToString();
            FCommissionXml = commissionXml.ToString();
        }

        /// <summary>
        /// Posts only the change between the edited bill and the saved copy in FBackBillData. New
        /// lines (dlyorder 0) post in full. Matched lines post a difference, or a reversal and a
        /// repost when their key changed. Saved lines left unmatched are reversed in the pass after
        /// the main loop. The bill line set is always rebuilt in full. The other four sets are
        /// assigned only when they received a record.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            // These are the same five builders as in FormatNewXml. Here the bill line set gets a
            // record for every edited line, while the other four get records only for changes.
            StringBuilder detailXml = new StringBuilder();
            StringBuilder toQtyXml = new StringBuilder();
            StringBuilder outQtyXml = new StringBuilder();
            StringBuilder stockXml = new StringBuilder();
            StringBuilder commissionXml = new StringBuilder();
            bool BFillToQty = false;
            bool BFillOutQty = false;
            // Unlike the new-bill path, stock and commission are also guarded by flags here. If
            // nothing changed for them, their fields keep their previous value.
            bool BFillStock = false;
            bool BFillCommission = false;

            detailXml.Append("<Root>");
            toQtyXml.Append("<Root>");
            outQtyXml.Append("<Root>");
            stockXml.Append("<Root>");
            commissionXml.Append("<Root>");

            // This must run before the matching loop. Both that loop and the leftover pass below
            // read and set the compared marks on FBackBillData.Details.
            ReSetBackBillData();

            // FBackBillData.Details must hold the saved lines before this loop starts, because
            // every lookup for an edited line reads it. ABillData.Details holds the lines as
            // edited.
            foreach (BillDetail item in ABillData.Details)
            {
                // This block writes the same attributes in the same order as the FormatNewXml
                // block, so bill lines look alike whether the bill is new or modified. Keep the
                // two blocks in step when changing either one.
                detailXml.Append("<Record ");
                detailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", item.rowNo, " "));
                detailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                detailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                detailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                detailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                detailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                detailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                detailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                detailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                detailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                detailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                detailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                detailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                detailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                detailXml.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", item.producedate, " "));
                detailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                detailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                detailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                detailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                detailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                detailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                detailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                detailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                detailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                detailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                detailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", item.discounttotal, " "));
                detailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                detailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                detailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", item.taxtotal, " "));
                detailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", item.tax_total, " "));
                detailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                detailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                detailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));
                detailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                detailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));
                detailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                detailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                detailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                detailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));
                detailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                detailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                // This is the same dlyorder that the branch below tests. A value of 0 sends the
                // line down the path for added lines.
                detailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                detailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                detailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                detailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                detailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                detailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                detailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                detailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                detailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                detailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                detailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                detailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                detailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                detailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                detailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                detailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                detailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                detailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                detailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                detailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                detailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                detailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                detailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                detailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                detailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));
                detailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                detailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                detailXml.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", item.btypeothercode, " "));
                detailXml.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", item.detailsign, " "));
                detailXml.Append(ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", item.pricetracesign, " "));
                detailXml.Append(ReplaceSpecialChar("CostPrice=\"{0}\"{1}", item.costprice.ToString("0.000000"), " "));
                detailXml.Append(ReplaceSpecialChar("CostTotal=\"{0}\"{1}", item.costtotal, " "));
                // From here on, the line is handled according to its dlyorder. Nothing above
                // depends on whether the line is new or edited.
                detailXml.Append("/>");

                // A dlyorder of zero marks a line added during this edit, with no saved
                // counterpart, so it is posted exactly like a line on a new bill.
                if (item.dlyorder == 0)
                {
                    //新增
                    //到货单
                    if (item.sourcedlyorder != 0)
                    {
                        // An added line posts exactly what FormatNewXml would post for it. The
                        // difference is that the stock and commission flags must also be raised
                        // here, because this method guards those fields.
                        BFillToQty = true;
                        AppendOrderRecord(toQtyXml, item, item.qty);
                    }

                    //出库单
                    if (item.indlyorder != 0)
                    {
                        // For an added line, the outbound record carries the full qty on its
                        // InDlyorder, the same record FormatNewXml writes.
                        BFillOutQty = true;
                        outQtyXml.Append("<Record ");
                        outQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                        outQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                        outQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                        outQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                        outQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                        outQtyXml.Append("/>");
                    }

                    //查询所有仓库库存
                    BFillStock = true;
                    // An added line writes its full Qty and QtyOther under its own key, as in
                    // FormatNewXml. For example, an added line of qty 3 raises stock by 3.
                    stockXml.Append("<Record ");
                    stockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                    stockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                    stockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                    stockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                    stockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                    stockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                    stockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                    stockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                    stockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                    stockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                    stockXml.Append("/>");

                    //调整促销员库存账
                    BFillCommission = true;
                    // The same negation as on a new bill: an added line with qty 2 and
                    // discounttotal 50 writes Qty -2 and SettleTotal -50.
                    commissionXml.Append("<Record ");
                    commissionXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                    commissionXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                    commissionXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                    commissionXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                    commissionXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                    commissionXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                    commissionXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                    commissionXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                    commissionXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * item.qty), " "));
                    commissionXml.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", (-1 * item.discounttotal), " "));
                    commissionXml.Append("/>");
                }
                else
                {
                    //修改
                    for (int i = 0; i < FBackBillData.Details.Count; i++)
                    {
                        // A saved line that is already paired is skipped, so it is never counted
                        // twice.
                        if (FBackBillData.Details[i].compared == 1) continue;
                        BillDetail storedItem = FBackBillData.Details[i];
                        // Pairing uses dlyorder alone. An edited line whose dlyorder has no
                        // unmarked saved line, such as a second edited line sharing a number with
                        // one already paired, finds no match and writes only its bill line record.
                        if (item.dlyorder == storedItem.dlyorder)
                        {
                            // The mark keeps this saved line out of the leftover pass, which would
                            // otherwise reverse it as deleted.
                            FBackBillData.Details[i].compared = 1;
                            // The differences are new minus old and are rounded by Func.ToQty and
                            // Func.ToTotal. For example, qty 5 edited to 8 gives dflQty 3, and
                            // discounttotal 100 edited to 160 gives 60.
                            double dflQty = ClientCommonLibrary.Common.Func.ToQty(item.qty - storedItem.qty);
                            // QtyOther gets a difference of its own because stock posts it
                            // alongside Qty. Order, outbound and commission use only dflQty.
                            double dflQtyOther = ClientCommonLibrary.Common.Func.ToQty(item.qtyother - storedItem.qtyother);
                            // discounttotal goes through ToTotal rather than ToQty, and the result
                            // feeds only the commission SettleTotal. Changing a line's price
                            // without changing its qty gives dflQty 0 but a nonzero
                            // dflDiscountTotal.
                            double dflDiscountTotal = ClientCommonLibrary.Common.Func.ToTotal(item.discounttotal - storedItem.discounttotal);

                            //到货单 (the difference only while the source line is unchanged)
                            if (item.sourcedlyorder != 0 && item.sourcedlyorder == storedItem.sourcedlyorder
                                && item.sourcevchcode == storedItem.sourcevchcode && Math.Abs(dflQty) > 0.00001)
                            {
                                // The source line is unchanged and the qty changed, so only the
                                // difference goes to the order. Qty 5 edited to 8 posts 3, and 8
                                // edited to 5 posts -3.
                                BFillToQty = true;
                                AppendOrderRecord(toQtyXml, item, dflQty);
                            }
                            // The source line changed: the new one gets the full qty, the old one
                            // the saved qty negated.
                            else if (item.sourcedlyorder != storedItem.sourcedlyorder || item.sourcevchcode != storedItem.sourcevchcode)
                            {
                                // Going from no source (0) to a source writes only the new record,
                                // going from a source to 0 writes only the reversal, and moving
                                // between two sources writes both. If the source is unchanged and
                                // qty moved by no more than 0.00001, neither this branch nor the
                                // one above writes anything.
                                if (item.sourcedlyorder != 0)
                                {
                                    BFillToQty = true;
                                    AppendOrderRecord(toQtyXml, item, item.qty);
                                }
                                if (storedItem.sourcedlyorder != 0)
                                {
                                    BFillToQty = true;
                                    // The reversal uses the saved line's own references and its
                                    // saved quantity. A saved qty of 5 on the old source posts -5
                                    // there, while the new source gets the full new qty.
                                    AppendOrderRecord(toQtyXml, storedItem, (-1 * storedItem.qty));
                                }
                            }

                            //出库单
                            if ((item.indlyorder != 0 && item.indlyorder == storedItem.indlyorder && item.invchcode == storedItem.invchcode && item.invchtype == storedItem.invchtype))
                            {
                                // If the difference is under 0.00001, this line writes no outbound
                                // record.
                                if (Math.Abs(dflQty) > 0.00001)
                                {
                                    // The outbound line is the same and qty 10 was edited to 7, so
                                    // Qty -3 is posted on it.
                                    BFillOutQty = true;
                                    outQtyXml.Append("<Record ");
                                    outQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                    outQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                                    outQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                                    outQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                                    outQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", dflQty, " "));
                                    outQtyXml.Append("/>");
                                }
                            }
                            else
                            {
                                // When the outbound reference changed, was added or was removed,
                                // the new reference gets the full new quantity.
                                if (item.indlyorder != 0)
                                {
                                    // Worked case: saved outbound reference A with qty 5, edited
                                    // to reference B with qty 6, writes +6 on B here and -5 on A
                                    // in the next record. If only invchcode differs, the same two
                                    // records are written against the same InDlyorder.
                                    BFillOutQty = true;
                                    outQtyXml.Append("<Record ");
                                    outQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                    outQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                                    outQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                                    outQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                                    outQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                                    outQtyXml.Append("/>");
                                }
                                // The old reference gets its full old quantity with the sign
                                // flipped. Together with the record above, this moves the whole
                                // quantity from the old reference to the new one.
                                if (storedItem.indlyorder != 0)
                                {
                                    //旧数据为出库单
                                    BFillOutQty = true;
                                    // The old reference is described entirely from storedItem, so
                                    // a change of product between the saved and edited line is
                                    // reversed under the saved PTypeID.
                                    outQtyXml.Append("<Record ");
                                    outQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", storedItem.ptypeid, " "));
                                    outQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", storedItem.indlyorder, " "));
                                    outQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", storedItem.invchtype, " "));
                                    outQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", storedItem.invchcode, " "));
                                    outQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * storedItem.qty), " "));
                                    outQtyXml.Append("/>");
                                }
                            }

                            //查询所有仓库库存
                            if (!item.ptypeid.Equals(storedItem.ptypeid) || !item.ktypeid.Equals(storedItem.ktypeid) || !item.blockno.Equals(storedItem.blockno)
                                || !item.prodate.Equals(storedItem.prodate) || !item.ftypeid.Equals(storedItem.ftypeid)
                                || !item.stypeid.Equals(storedItem.stypeid) || !item.c3typeid.Equals(storedItem.c3typeid)
                                || !item.c4typeid.Equals(storedItem.c4typeid))
                            {
                                // The key test calls Equals on each of the eight fields. Any
                                // single difference, even in BlockNo or one custom type alone,
                                // moves the whole quantity. For example, saved qty 4 in warehouse
                                // K1 edited to qty 6 in K2 writes +6 under K2 and -4 under K1.
                                BFillStock = true;
                                stockXml.Append("<Record ");
                                stockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                stockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                                stockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                                stockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                                stockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                                stockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                                stockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                                stockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                                stockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                                stockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                                stockXml.Append("/>");
                                // The second record reverses the saved line under its saved key,
                                // with both Qty and QtyOther negated, so nothing of the old
                                // posting remains on that key.
                                stockXml.Append("<Record ");
                                stockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", storedItem.ptypeid, " "));
                                stockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", storedItem.ktypeid, " "));
                                stockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", storedItem.blockno, " "));
                                stockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", storedItem.prodate, " "));
                                stockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", storedItem.ftypeid, " "));
                                stockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", storedItem.stypeid, " "));
                                stockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", storedItem.c3typeid, " "));
                                stockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", storedItem.c4typeid, " "));
                                stockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * storedItem.qty), " "));
                                stockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (-1 * storedItem.qtyother), " "));
                                stockXml.Append("/>");
                            }
                            else
                            {
                                // When the stock key is unchanged, only the differences are
                                // posted. A stock record is written even when both are zero.
                                BFillStock = true;
                                // The record carries dflQty and dflQtyOther under the unchanged
                                // key. For example, qty 5 to 8 with qtyother 1 to 0 writes Qty 3
                                // and QtyOther -1.
                                stockXml.Append("<Record ");
                                stockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                stockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                                stockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                                stockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                                stockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                                stockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                                stockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                                stockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                                stockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", dflQty, " "));
                                stockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", dflQtyOther, " "));
                                stockXml.Append("/>");
                            }

                            //调整促销员库存账
                            if (!item.ptypeid.Equals(storedItem.ptypeid) || !ABillData.btypeid.Equals(storedItem.btypeid) || !item.blockno.Equals(storedItem.blockno)
                                || !item.prodate.Equals(storedItem.prodate) || !item.ftypeid.Equals(storedItem.ftypeid)
                                || !item.stypeid.Equals(storedItem.stypeid) || !item.c3typeid.Equals(storedItem.c3typeid)
                                || !item.c4typeid.Equals(storedItem.c4typeid))
                            {
                                // The commission key compares ABillData.btypeid with the saved
                                // line's btypeid. Changing the bill's BTypeID therefore moves
                                // every matched line to the new account, even when the line itself
                                // is unchanged.
                                BFillCommission = true;
                                commissionXml.Append("<Record ");
                                commissionXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                                commissionXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                                commissionXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * item.qty), " "));
                                commissionXml.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", (-1 * item.discounttotal), " "));
                                commissionXml.Append("/>");
                                // The second record undoes the saved line's earlier posting under
                                // its saved key. Saving wrote -qty and -discounttotal, so the
                                // reversal writes them positive, for example +5 and +100.
                                commissionXml.Append("<Record ");
                                commissionXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", storedItem.ptypeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", storedItem.btypeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", storedItem.blockno, " "));
                                commissionXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", storedItem.prodate, " "));
                                commissionXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", storedItem.ftypeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", storedItem.stypeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", storedItem.c3typeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", storedItem.c4typeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", storedItem.qty, " "));
                                commissionXml.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", storedItem.discounttotal, " "));
                                commissionXml.Append("/>");
                            }
                            else
                            {
                                // When the commission key is unchanged, the negated differences
                                // are posted. For example, qty 5 to 8 and discounttotal 100 to 160
                                // writes Qty -3 and SettleTotal -60.
                                BFillCommission = true;
                                commissionXml.Append("<Record ");
                                commissionXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                                commissionXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                                commissionXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                                commissionXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                                // ToQty and ToTotal are applied to the differences before they are
                                // negated here, so the written values are the rounded differences
                                // with their sign flipped.
                                commissionXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * dflQty), " "));
                                commissionXml.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", (-1 * dflDiscountTotal), " "));
                                commissionXml.Append("/>");
                            }
                            // Stops at the first match, so one edited line consumes at most one
                            // saved line.
                            break;
                        }
                    }
                }
            }

            // Any saved line still unmarked has no edited counterpart and was removed from the
            // bill. Every set that the save posted to is reversed for it: order, outbound and
            // stock get the negated quantity, and commission gets the positive values. This
            // mirrors FormatDeleteXml for that line.
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                if (FBackBillData.Details[i].compared == 1) continue;
                // Every value below comes from the saved line, including its own BTypeID, because
                // the removed line no longer exists in ABillData.
                BillDetail storedItem = FBackBillData.Details[i];
                if (storedItem.sourcedlyorder != 0)
                {
                    BFillToQty = true;
                    // A removed saved line with qty 4 on a source order posts -4 there.
                    AppendOrderRecord(toQtyXml, storedItem, (-1 * storedItem.qty));
                }

                if (storedItem.indlyorder != 0)
                {
                    // A removed line that referred to an outbound line gives that line its saved
                    // qty back negated, against the saved InVchcode, InVchtype and InDlyorder.
                    BFillOutQty = true;
                    outQtyXml.Append("<Record ");
                    outQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", storedItem.ptypeid, " "));
                    outQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", storedItem.indlyorder, " "));
                    outQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", storedItem.invchtype, " "));
                    outQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", storedItem.invchcode, " "));
                    outQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * storedItem.qty), " "));
                    outQtyXml.Append("/>");
                }

                // Stock for a removed line is reversed under its saved key. For example, saved qty
                // 4 and qtyother 1 write -4 and -1.
                BFillStock = true;
                stockXml.Append("<Record ");
                stockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", storedItem.ptypeid, " "));
                stockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", storedItem.ktypeid, " "));
                stockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", storedItem.blockno, " "));
                stockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", storedItem.prodate, " "));
                stockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", storedItem.ftypeid, " "));
                stockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", storedItem.stypeid, " "));
                stockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", storedItem.c3typeid, " "));
                stockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", storedItem.c4typeid, " "));
                stockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * storedItem.qty), " "));
                stockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (-1 * storedItem.qtyother), " "));
                stockXml.Append("/>");

                // A removed line with qty 4 and discounttotal 80 writes Qty 4 and SettleTotal 80,
                // which cancels the -4 and -80 posted when it was saved.
                BFillCommission = true;
                commissionXml.Append("<Record ");
                commissionXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", storedItem.ptypeid, " "));
                commissionXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", storedItem.btypeid, " "));
                commissionXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", storedItem.blockno, " "));
                commissionXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", storedItem.prodate, " "));
                commissionXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", storedItem.ftypeid, " "));
                commissionXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", storedItem.stypeid, " "));
                commissionXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", storedItem.c3typeid, " "));
                commissionXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", storedItem.c4typeid, " "));
                commissionXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", storedItem.qty, " "));
                commissionXml.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", storedItem.discounttotal, " "));
                commissionXml.Append("/>");
            }

            detailXml.Append("</Root>");
            toQtyXml.Append("</Root>");
            outQtyXml.Append("</Root>");
            stockXml.Append("</Root>");
            commissionXml.Append("</Root>");

            // The bill line set is always replaced, so it holds only the edited lines. Lines
            // removed during the edit simply do not appear in it.
            FDetailXml = detailXml.ToString();
            if (BFillToQty) FToQtyXml = toQtyXml.ToString();
            if (BFillOutQty) FOutQtyXml = outQtyXml.ToString();
            // Stock and commission stay unassigned when no record was written. The new-bill path
            // assigns them unconditionally.
            if (BFillStock) FStockXml = stockXml.ToString();
            if (BFillCommission) FCommissionXml = commissionXml.ToString();
        }
        #endregion

        #region 重载函数
        /// <summary>
        /// Runs the base formatting first, then picks a path. The BillProcessDit process type
        /// always posts in full. Otherwise, the Modify and RedEdit states post differences against
        /// the saved copy, and every other state posts in full.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            // The base hook runs before either path. Wherever the base and the path below both
            // assign a field, the value from the path below is the one kept.
            base.FormatDetailXml(ABillData);
            // BillProcessDit is tested before BillState, so with that process type even a Modify
            // or RedEdit bill is posted in full.
            if (FBillProcessType == TBillProcessType.BillProcessDit)
                FormatNewXml(ABillData);
            else
            {
                // Only these two states reach FormatModifyXml, which reads FBackBillData. Every
                // other state, including a first save, goes to FormatNewXml.
                if (BillState == TBillState.BillStateModify || BillState == TBillState.BillStateRedEdit)
                    FormatModifyXml(ABillData);
                else
                    FormatNewXml(ABillData);
            }
        }

        /// <summary>
        /// Reverses a saved bill. Order, outbound and stock get the line quantities negated. The
        /// commission account gets the quantity and discounttotal positive, because saving posted
        /// them negated. FDetailXml is not set here.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            // As in the other hooks, the base runs first. This method then fills only the four
            // quantity sets.
            base.FormatDeleteXml(ABillData);

            // No detail builder is created. The four builders match those of FormatNewXml, and
            // each record here has the same keys as its save counterpart.
            StringBuilder toQtyXml = new StringBuilder();
            StringBuilder outQtyXml = new StringBuilder();
            StringBuilder stockXml = new StringBuilder();
            StringBuilder commissionXml = new StringBuilder();
            bool BFillToQty = false;
            bool BFillOutQty = false;

            toQtyXml.Append("<Root>");
            outQtyXml.Append("<Root>");
            stockXml.Append("<Root>");
            commissionXml.Append("<Root>");

            // The reversal is built from ABillData.Details, the lines as passed in, not from
            // FBackBillData. It cancels what the save posted only when those lines match what was
            // saved.
            foreach (BillDetail item in ABillData.Details)
            {
                //到货单
                if (item.sourcedlyorder != 0)
                {
                    BFillToQty = true;
                    // A line of qty 5 on a source order posts -5, which cancels the +5 that the
                    // save wrote.
                    AppendOrderRecord(toQtyXml, item, (-1 * item.qty));
                }

                //出库单
                if (item.indlyorder != 0)
                {
                    // Outbound reversal: a line with InDlyorder set and qty 6 writes -6 against
                    // the same InVchcode, InVchtype and InDlyorder that the save used.
                    BFillOutQty = true;
                    outQtyXml.Append("<Record ");
                    outQtyXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                    outQtyXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                    outQtyXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                    outQtyXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                    outQtyXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * item.qty), " "));
                    outQtyXml.Append("/>");
                }

                //查询所有仓库库存
                stockXml.Append("<Record ");
                // The stock key fields are the line's own, as FormatNewXml wrote them, so the
                // reversal lands on the same stock entry the save raised.
                stockXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                stockXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                stockXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                stockXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                stockXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                stockXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                stockXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                stockXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                // Both stock quantities are negated: qty 3 and qtyother 1 write -3 and -1.
                stockXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1 * item.qty), " "));
                stockXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (-1 * item.qtyother), " "));
                stockXml.Append("/>");

                //调整促销员库存账
                commissionXml.Append("<Record ");
                commissionXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                // The bill's current BTypeID is used, so the reversal lands on the account the
                // bill holds at delete time.
                commissionXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                // The remaining commission key fields mirror those FormatNewXml writes for the
                // line, so a save record and its reversal here share a single key.
                commissionXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                commissionXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                commissionXml.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", item.ftypeid, " "));
                commissionXml.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", item.stypeid, " "));
                commissionXml.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", item.c3typeid, " "));
                commissionXml.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", item.c4typeid, " "));
                commissionXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                commissionXml.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", item.discounttotal, " "));
                commissionXml.Append("/>");
            }

            toQtyXml.Append("</Root>");
            outQtyXml.Append("</Root>");
            stockXml.Append("</Root>");
            commissionXml.Append("</Root>");

            // As in the save path, the order and outbound fields are assigned only if some line
            // wrote to them. Stock and commission are always replaced, with an empty Root when
            // Details is empty.
            if (BFillToQty) FToQtyXml = toQtyXml.ToString();
            if (BFillOutQty) FOutQtyXml = outQtyXml.ToString();
            FStockXml = stockXml.ToString();
            FCommissionXml = commissionXml.ToString();
        }

        /// <summary>
        /// A draft only stores bill lines. No order, outbound, stock or commission sets are built.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            // The base draft hook runs first. This method then sets FDetailXml and none of the
            // quantity fields.
            base.FormatDraftXml(ABillData);
            StringBuilder detailXml = new StringBuilder();
            detailXml.Append("<Root>");
            foreach (BillDetail item in ABillData.Details)
            {
                // ATypeID comes after Period, MTypeID after ProjectID, and Position, Position2 and
                // DifAtype after ETypeID2. Every other attribute appears in the same order as in
                // the save paths.
                detailXml.Append("<Record ");
                detailXml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", item.rowNo, " "));
                detailXml.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                detailXml.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                detailXml.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                detailXml.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // Drafts carry more attributes than the save paths: ATypeID, MTypeID, Position,
                // Position2 and DifAtype. ProjectID here comes from the line, while the save paths
                // use the bill's projectid.
                detailXml.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", item.atypeid, " "));
                detailXml.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                detailXml.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                detailXml.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", item.ktypeid, " "));
                detailXml.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", item.ktypeid2, " "));
                detailXml.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", item.ptypeid, " "));
                detailXml.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", item.projectid, " "));
                detailXml.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", item.mtypeid, " "));
                detailXml.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                detailXml.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", item.position, " "));
                detailXml.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", item.position2, " "));
                // The DifAtype attribute takes its value from orec.
                detailXml.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", item.orec, " "));
                detailXml.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", item.blockno, " "));
                detailXml.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", item.prodate, " "));
                detailXml.Append(ReplaceSpecialChar("ProduceDate=\"{0}\"{1}", item.producedate, " "));
                detailXml.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", item.costmode, " "));
                detailXml.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", item.sourcevchcode, " "));
                detailXml.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", item.sourcevchtype, " "));
                detailXml.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", item.sourcedlyorder, " "));
                detailXml.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", item.unit, " "));
                detailXml.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.qty, " "));
                detailXml.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", item.price.ToString("0.000000"), " "));
                detailXml.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", item.total, " "));
                detailXml.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", item.discount, " "));
                detailXml.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", item.discountprice.ToString("0.000000"), " "));
                detailXml.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", item.discounttotal, " "));
                detailXml.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", item.tax, " "));
                detailXml.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", item.taxprice.ToString("0.000000"), " "));
                detailXml.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", item.taxtotal, " "));
                detailXml.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", item.tax_total, " "));
                detailXml.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", item.qty2, " "));
                detailXml.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", item.invoicetotal, " "));
                detailXml.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", item.comment, " "));
                detailXml.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", item.usedtype, " "));
                detailXml.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", item.pdetail, " "));
                detailXml.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", item.ftypeid, " "));
                detailXml.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", item.stypeid, " "));
                detailXml.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", item.c3typeid, " "));
                detailXml.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", item.c4typeid, " "));
                detailXml.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", item.qtyother, " "));
                detailXml.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", item.wtypeid, " "));
                // Dlyorder is written to the draft as well, with the same value the line carries
                // in the save paths.
                detailXml.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", item.dlyorder, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", item.freedom01, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", item.freedom02, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", item.freedom03, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", item.freedom04, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", item.freedom05, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", item.freedom06, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", item.freedom07, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", item.freedom08, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", item.freedom09, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", item.freedom10, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", item.freedom11, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", item.freedom12, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", item.freedom13, " "));
                detailXml.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", item.freedom14.ToString("0.00000000"), " "));
                detailXml.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", item.freedom15.ToString("0.00000000"), " "));
                detailXml.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", item.freedom16.ToString("0.00000000"), " "));
                detailXml.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", item.freedomdatedif, " "));
                detailXml.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", item.innumber, " "));
                detailXml.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", item.invchcode, " "));
                detailXml.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", item.invchtype, " "));
                detailXml.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", item.indlyorder, " "));
                detailXml.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", item.offerqty, " "));
                detailXml.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", item.requiredate, " "));
                detailXml.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", item.workhour, " "));
                detailXml.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", item.sourcevchcode2, " "));
                detailXml.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", item.sourcevchtype2, " "));
                detailXml.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", item.workgroupid, " "));
                detailXml.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", item.workplanvchcode, " "));
                detailXml.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", item.finishdate, " "));
                detailXml.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", item.leveal, " "));
                detailXml.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", item.processtypeid, " "));
                detailXml.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", item.nextprocesstypeid, " "));
                detailXml.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", item.compact, " "));
                detailXml.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", item.currentstep, " "));
                detailXml.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", item.allsteps, " "));
                detailXml.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", item.datebegin, " "));
                detailXml.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", item.timestamp, " "));
                detailXml.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", item.fixid, " "));
                detailXml.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", item.bomtype, " "));
                detailXml.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", item.refill, " "));
                detailXml.Append(ReplaceSpecialChar("BtypeOtherCode=\"{0}\"{1}", item.btypeothercode, " "));
                detailXml.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", item.detailsign, " "));
                detailXml.Append(ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", item.pricetracesign, " "));
                detailXml.Append(ReplaceSpecialChar("CostPrice=\"{0}\"{1}", item.costprice.ToString("0.000000"), " "));
                detailXml.Append(ReplaceSpecialChar("CostTotal=\"{0}\"{1}", item.costtotal, " "));
                detailXml.Append("/>");
            }
            detailXml.Append("</Root>");

            // FDetailXml is the only field this hook sets. The order, outbound, stock and
            // commission fields keep whatever they held before the call.
            FDetailXml = detailXml.ToString();
        }
        #endregion
    }
}
