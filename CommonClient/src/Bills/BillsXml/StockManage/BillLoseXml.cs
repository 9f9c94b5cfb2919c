/*
 * Turns a stock-loss bill's detail rows into XML strings and stores them in FDetailXml, FOutQtyXml
 * and FStockXml, overriding the detail, delete and draft hooks of BillBaseXml. FormatDetailXml
 * first runs the base step and then picks a builder. FormatNewXml writes every row outright.
 * FormatModifyXml compares rows with FBackBillData so that only the change is posted.
 * FormatDeleteXml writes records with opposite signs that undo a posting, and FormatDraftXml
 * writes unsigned detail rows only. Each string is a Root element holding one self-closing Record
 * per entry.
 */
using System;
using System.Linq;
using System.Text;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsXml.StockManage
{
    /// <summary>
    /// Fills the inherited XML fields from a BillData. Detail and stock records carry quantities
    /// and amounts negated, so a posted row with qty 5 lowers stock by 5. OutQty records, which tie
    /// a row to a source line through indlyorder, invchcode and invchtype, carry the row's own sign
    /// when posting and the opposite sign when undoing. Every builder adds attributes through
    /// ReplaceSpecialChar with a format string and two arguments, never by formatting strings
    /// directly.
    /// </summary>
    public class BillLoseXml : BillBaseXml
    {
        /// <summary>
        /// Passes the voucher type unchanged to BillBaseXml. This class declares no fields of its
        /// own; everything it produces goes into inherited fields.
        /// </summary>
        public BillLoseXml(int AVchType)
            : base(AVchType)
        { }

        #region 私有函数

        /// <summary>
        /// Builds all three strings in one pass over ABillData.Details. The detail and stock
        /// strings get one Record per row, and the OutQty string gets one Record per row whose
        /// indlyorder is non-zero. With an empty Details list, FDetailXml and FStockXml both become
        /// an empty Root pair, and FOutQtyXml is not touched.
        /// </summary>
        private void FormatNewXml(BillData ABillData)
        {
            // The three builders are filled side by side in the same loop iteration, so the
            // detail, OutQty and stock Records of one row keep the same relative order as the rows
            // in Details.
            StringBuilder LDetailXml = new StringBuilder();
            StringBuilder LOutQtyXml = new StringBuilder();
            StringBuilder LStockXml = new StringBuilder();
            // Becomes true once the first OutQty Record is appended. Only then is FOutQtyXml
            // replaced at the end; a bill with no source-linked rows leaves that field unchanged.
            bool LInOrder = false;

            // The opening tags are written before the loop and the closing tags after it, so even
            // an empty Details list yields a well-formed Root element in each builder.
            LDetailXml.Append("<Root>");
            LOutQtyXml.Append("<Root>");
            LStockXml.Append("<Root>");

            #region 拼 XML

            // Row fields come from LDetail, while bill-level values such as vchcode, vchtype,
            // date, period, btypeid, etypeid, projectid and etypeid2 come from ABillData and are
            // repeated on every Record.
            foreach (BillDetail LDetail in ABillData.Details)
            {
                #region Detail

                // Each attribute below passes through ReplaceSpecialChar with a format whose {1}
                // slot receives a single space, so consecutive attributes come out separated and
                // the tag can be closed with a bare slash and bracket.
                LDetailXml.Append("<Record ");
                LDetailXml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", LDetail.rowNo, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                // The bill date is written as a four-digit year, two-digit month and two-digit day
                // joined by hyphens, with no time part.
                LDetailXml.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LDetail.ktypeid2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", LDetail.costmode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LDetail.sourcevchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LDetail.sourcevchtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LDetail.sourcedlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", LDetail.unit, " "));
                // Qty is written negated, so a row with qty 5 gives Qty="-5". Total,
                // DiscountTotal, TaxTotal, Tax_Total and QtyOther below are negated the same way.
                // Price, Discount, the discount and tax prices, Tax and Qty2 keep their stored
                // sign.
                LDetailXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1) * LDetail.qty, " "));
                // Unit prices are fixed at six decimals, so 2.5 is written as 2.500000.
                // DiscountPrice and TaxPrice use the same format below.
                LDetailXml.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", LDetail.price.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", (-1) * LDetail.total, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", LDetail.discount, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LDetail.discountprice.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", (-1) * LDetail.discounttotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", LDetail.tax, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LDetail.taxprice.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", (-1) * LDetail.taxtotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", (-1) * LDetail.tax_total, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", LDetail.qty2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LDetail.invoicetotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", LDetail.comment, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", LDetail.usedtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LDetail.pdetail, " "));
                // The four user-defined attributes carry ftypeid, stypeid, c3typeid and c4typeid
                // in that order. The stock Records below send the same four values as Custom1 to
                // Custom4, so both strings must read the same fields if either changes.
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LDetail.ftypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LDetail.stypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LDetail.c3typeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LDetail.c4typeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (-1) * LDetail.qtyother, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LDetail.wtypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LDetail.dlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LDetail.freedom01, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LDetail.freedom02, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LDetail.freedom03, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LDetail.freedom04, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LDetail.freedom05, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LDetail.freedom06, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LDetail.freedom07, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LDetail.freedom08, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LDetail.freedom09, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LDetail.freedom10, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LDetail.freedom11, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LDetail.freedom12, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LDetail.freedom13, " "));
                // Freedom14 to Freedom16 are fixed at eight decimals, while Freedom01 to Freedom13
                // go through the format call without an explicit number format.
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LDetail.freedom14.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LDetail.freedom15.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LDetail.freedom16.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LDetail.freedomdatedif, " "));
                // InNumber, InVchcode, InVchtype and InDlyorder describe the source line. The
                // OutQty section below writes a Record for a row only when InDlyorder is non-zero.
                LDetailXml.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", LDetail.innumber, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LDetail.offerqty, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LDetail.requiredate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LDetail.workhour, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LDetail.sourcevchcode2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LDetail.sourcevchtype2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LDetail.workgroupid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LDetail.workplanvchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LDetail.finishdate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", LDetail.leveal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LDetail.processtypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LDetail.nextprocesstypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", LDetail.compact, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LDetail.currentstep, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LDetail.allsteps, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LDetail.datebegin, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LDetail.timestamp, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", LDetail.fixid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", LDetail.bomtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", LDetail.refill, " "));
                // The Record closes as an empty element; all of its data lives in the attributes.
                LDetailXml.Append("/>");

                #endregion

                #region 生成OutQty

                // Only rows linked to a source line produce an OutQty Record. Its Qty keeps the
                // row's own sign, so qty 5 writes Qty="5" here, while the detail and stock Records
                // for the same row carry -5.
                if (LDetail.indlyorder != 0)
                {
                    LInOrder = true;
                    LOutQtyXml.Append("<Record ");
                    LOutQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                    // The source line is identified by the triple InDlyorder, InVchtype and
                    // InVchcode, together with the product. FormatModifyXml compares exactly the
                    // three in-fields to decide whether the link changed.
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty, " "));
                    LOutQtyXml.Append("/>");
                }

                #endregion

                #region 生成StockChange

                // Every row gets a stock Record keyed by product, store, block number, production
                // date and the four custom ids. FormatModifyXml compares these same eight values
                // to decide whether an edited row stayed in the same stock bucket.
                LStockXml.Append("<Record ");
                LStockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                LStockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", LDetail.ftypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", LDetail.stypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", LDetail.c3typeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", LDetail.c4typeid, " "));
                // Qty and QtyOther are negated, so a row with qty 5 and qtyother 2 writes Qty="-5"
                // and QtyOther="-2".
                LStockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1) * LDetail.qty, " "));
                LStockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (-1) * LDetail.qtyother, " "));
                LStockXml.Append("/>");

                #endregion
            }

            #endregion

            // All three builders are closed even if nothing was appended to them.
            LDetailXml.Append("</Root>");
            LOutQtyXml.Append("</Root>");
            LStockXml.Append("</Root>");

            // FDetailXml and FStockXml are always replaced here. FOutQtyXml is replaced only when
            // some row had a non-zero indlyorder; otherwise it keeps the value it held before this
            // call.
            this.FDetailXml = LDetailXml.ToString();
            if (LInOrder)
                this.FOutQtyXml = LOutQtyXml.ToString();
            this.FStockXml = LStockXml.ToString();
        }

        /// <summary>
        /// Rewrites the whole detail list, but for OutQty and stock it writes only the effect of
        /// the edit relative to FBackBillData. Rows with dlyorder 0 are posted in full. A row that
        /// pairs with a backup row of the same dlyorder posts either a difference or a reversal
        /// plus a new posting. Backup rows left unpaired are reversed as deleted. The compared flag
        /// on each backup row makes sure that one backup row pairs with at most one current row.
        /// </summary>
        private void FormatModifyXml(BillData ABillData)
        {
            StringBuilder LDetailXml = new StringBuilder();
            StringBuilder LOutQtyXml = new StringBuilder();
            StringBuilder LStockXml = new StringBuilder();
            bool LInOrder = false;
            // Set each time a stock Record is appended. Only then is FStockXml replaced, so an
            // edit whose rows all fail to pair writes no stock change.
            bool LDelStock = false;
            // These hold old minus new for qty and qtyother of a paired row. New qty 12 against
            // old qty 10 gives -2.
            double LDiffQty;
            double LDiffQtyOther;

            // As in FormatNewXml, the opening tags are written before any row so that each string
            // is a complete Root element even when nothing is appended.
            LDetailXml.Append("<Root>");
            LOutQtyXml.Append("<Root>");
            LStockXml.Append("<Root>");

            // Runs before the pairing loop reads or sets compared on the FBackBillData rows. The
            // deleted-row pass at the end treats every row still unflagged after this call's
            // pairing as removed.
            this.ReSetBackBillData();

            #region 拼 XML
            // Every current row gets a full detail Record. Only the OutQty and stock sections
            // depend on whether the row is new or paired.
            foreach (BillDetail LDetail in ABillData.Details)
            {
                #region Detail

                // This detail Record matches FormatNewXml's field for field, including the negated
                // Qty, totals and QtyOther, so an edited bill is stored the same way as a fresh
                // one.
                LDetailXml.Append("<Record ");
                LDetailXml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", LDetail.rowNo, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LDetail.ktypeid2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", LDetail.costmode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LDetail.sourcevchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LDetail.sourcevchtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LDetail.sourcedlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", LDetail.unit, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1) * LDetail.qty, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", LDetail.price.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", (-1) * LDetail.total, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", LDetail.discount, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LDetail.discountprice.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", (-1) * LDetail.discounttotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", LDetail.tax, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LDetail.taxprice.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", (-1) * LDetail.taxtotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", (-1) * LDetail.tax_total, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", LDetail.qty2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LDetail.invoicetotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", LDetail.comment, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", LDetail.usedtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LDetail.pdetail, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LDetail.ftypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LDetail.stypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LDetail.c3typeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LDetail.c4typeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (-1) * LDetail.qtyother, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LDetail.wtypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LDetail.dlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LDetail.freedom01, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LDetail.freedom02, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LDetail.freedom03, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LDetail.freedom04, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LDetail.freedom05, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LDetail.freedom06, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LDetail.freedom07, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LDetail.freedom08, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LDetail.freedom09, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LDetail.freedom10, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LDetail.freedom11, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LDetail.freedom12, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LDetail.freedom13, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LDetail.freedom14.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LDetail.freedom15.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LDetail.freedom16.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LDetail.freedomdatedif, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", LDetail.innumber, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LDetail.offerqty, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LDetail.requiredate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LDetail.workhour, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LDetail.sourcevchcode2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LDetail.sourcevchtype2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LDetail.workgroupid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LDetail.workplanvchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LDetail.finishdate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", LDetail.leveal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LDetail.processtypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LDetail.nextprocesstypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", LDetail.compact, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LDetail.currentstep, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LDetail.allsteps, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LDetail.datebegin, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LDetail.timestamp, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", LDetail.fixid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", LDetail.bomtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", LDetail.refill, " "));
                LDetailXml.Append("/>");

                #endregion

                // A zero dlyorder leaves no backup row to pair with, so the row's OutQty and stock
                // Records use the same signs as in FormatNewXml: +qty for OutQty and -qty for
                // stock.
                if (LDetail.dlyorder == 0)//新增的行，直接生成
                {
                    #region OutQty
                    // A new row linked to a source line takes its full qty on that line, for
                    // example Qty="5" for qty 5.
                    if (LDetail.indlyorder != 0)
                    {
                        LInOrder = true;
                        LOutQtyXml.Append("<Record ");
                        LOutQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                        LOutQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                        LOutQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                        LOutQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                        LOutQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty, " "));
                        LOutQtyXml.Append("/>");
                    }
                    #endregion

                    // The flag is set here because a new row always appends a stock Record,
                    // whatever its quantities.
                    LDelStock = true;

                    #region stock
                    // The stock Record for a new row uses the row's current key fields with Qty
                    // and QtyOther negated, the same as in FormatNewXml.
                    LStockXml.Append("<Record ");
                    LStockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", LDetail.ftypeid, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", LDetail.stypeid, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", LDetail.c3typeid, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", LDetail.c4typeid, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1) * LDetail.qty, " "));
                    LStockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (-1) * LDetail.qtyother, " "));
                    LStockXml.Append("/>");
                    #endregion
                }
                else//修改的行，对比
                {
                    // Scans the backup rows for the first unpaired one with the same dlyorder. If
                    // there is none, this row adds only its detail Record and no OutQty or stock
                    // Record.
                    for (int i = 0; i < FBackBillData.Details.Count;i++ )
                    {
                        // Rows already paired with an earlier current row are skipped. Two current
                        // rows with the same dlyorder therefore pair with two different backup
                        // rows, in list order.
                        if (FBackBillData.Details[i].compared == 1)
                            continue;
                        if (LDetail.dlyorder == FBackBillData.Details[i].dlyorder)
                        {
                            BillDetail LBackDetail = FBackBillData.Details[i];
                            // Flagging the backup row here keeps it out of the deleted-row pass
                            // that follows the main loop.
                            FBackBillData.Details[i].compared = 1;

                            // LDiffQty is -(new - old), that is old minus new. New 12 against old
                            // 10 gives -2, the extra stock decrease caused by the edit, because
                            // postings write -qty. LDiffQtyOther is derived the same way from
                            // qtyother. Both values go through Func.ToQty before they are used.
                            LDiffQty = Func.ToQty((-1) * (LDetail.qty - LBackDetail.qty));
                            LDiffQtyOther = Func.ToQty((-1) * (LDetail.qtyother - LBackDetail.qtyother));

                            #region OutQty
                            // When the row still points at the same source line, with equal
                            // indlyorder, invchcode and invchtype and a non-zero indlyorder, only
                            // the change in quantity is written to OutQty.
                            if ((LDetail.indlyorder != 0) && (LDetail.indlyorder == LBackDetail.indlyorder)
                                && (LDetail.invchcode == LBackDetail.invchcode) && (LDetail.invchtype == LBackDetail.invchtype))
                            {
                                // A difference of 0.00001 or less in magnitude writes no OutQty
                                // Record. Otherwise Qty is -LDiffQty, which is new minus old, so
                                // 10 raised to 12 writes Qty="2". This keeps the positive sign
                                // that FormatNewXml uses for OutQty.
                                if (Math.Abs(LDiffQty) > 0.00001)
                                {
                                    LInOrder = true;
                                    LOutQtyXml.Append("<Record ");
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1) * LDiffQty, " "));
                                    LOutQtyXml.Append("/>");
                                }
                            }
                            else
                            {
                                // The link was changed, added or removed, so each side is handled
                                // whole. The current link, if any, receives the full new qty, and
                                // the old link, if any, receives its old qty negated. An old link
                                // with 10 and a new link with 12 write -10 and 12.
                                if (LDetail.indlyorder != 0)
                                {
                                    LInOrder = true;
                                    LOutQtyXml.Append("<Record ");
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty, " "));
                                    LOutQtyXml.Append("/>");
                                }
                                // The backup row's own product and source ids are used, so the
                                // reversal lands on the line that was originally charged, even
                                // when ptypeid also changed.
                                if (LBackDetail.indlyorder != 0)
                                {
                                    LInOrder = true;
                                    LOutQtyXml.Append("<Record ");
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBackDetail.ptypeid, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBackDetail.indlyorder, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBackDetail.invchtype, " "));
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBackDetail.invchcode, " "));
                                    // Negating the old qty cancels the +qty that was posted when
                                    // the bill was first saved.
                                    LOutQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1) * LBackDetail.qty, " "));
                                    LOutQtyXml.Append("/>");
                                }
                            }
                            #endregion

                            #region stock
                            // These eight fields form the stock key. If any of them differs
                            // between the current and backup row, the old and new quantities sit
                            // in different stock buckets, and one difference Record cannot express
                            // the move.
                            if ((!LDetail.ktypeid.Equals(LBackDetail.ktypeid))
                                || (!LDetail.ptypeid.Equals(LBackDetail.ptypeid))
                                || (!LDetail.blockno.Equals(LBackDetail.blockno))
                                || (!LDetail.prodate.Equals(LBackDetail.prodate))
                                || (!LDetail.ftypeid.Equals(LBackDetail.ftypeid))
                                || (!LDetail.stypeid.Equals(LBackDetail.stypeid))
                                || (!LDetail.c3typeid.Equals(LBackDetail.c3typeid))
                                || (!LDetail.c4typeid.Equals(LBackDetail.c4typeid)))
                            {
                                // The first Record posts the row as it now stands, negated as in
                                // FormatNewXml. The second posts the backup row with its sign
                                // flipped back, undoing the earlier posting. Qty 10 in store A
                                // changed to qty 12 in store B gives Qty="-12" for B and Qty="10"
                                // for A.
                                LDelStock = true;
                                LStockXml.Append("<Record ");
                                LStockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", LDetail.ftypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", LDetail.stypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", LDetail.c3typeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", LDetail.c4typeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1) * LDetail.qty, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", (-1) * LDetail.qtyother, " "));
                                LStockXml.Append("/>");

                                // The reversal Record is built entirely from LBackDetail, so it
                                // names the old bucket, not the new one.
                                LStockXml.Append("<Record ");
                                LStockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBackDetail.ptypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBackDetail.ktypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBackDetail.blockno, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBackDetail.prodate, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBackDetail.ftypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBackDetail.stypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBackDetail.c3typeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBackDetail.c4typeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LBackDetail.qty, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBackDetail.qtyother, " "));
                                LStockXml.Append("/>");
                            }
                            else
                            {
                                // With the key unchanged, a single Record carries the difference,
                                // so 10 raised to 12 gives Qty="-2". It is written even when both
                                // differences are zero, and that also sets LDelStock.
                                LDelStock = true;
                                LStockXml.Append("<Record ");
                                LStockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", LDetail.ftypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", LDetail.stypeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", LDetail.c3typeid, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", LDetail.c4typeid, " "));
                                // The quantity fields take the values computed above rather than
                                // the row's quantities.
                                LStockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDiffQty, " "));
                                LStockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LDiffQtyOther, " "));
                                LStockXml.Append("/>");
                            }
                            #endregion

                            // Stops at the first pairing so that each current row consumes exactly
                            // one backup row.
                            break;
                        }
                    }
                }
            }
            #endregion

            #region 删除的行
            // Backup rows still unflagged had no current row with their dlyorder, so they count as
            // deleted. Their OutQty gets -qty and their stock gets +qty and +qtyother, the same
            // signs FormatDeleteXml uses to undo a posting.
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                if (FBackBillData.Details[i].compared == 1)
                    continue;
                BillDetail LBackDetail = FBackBillData.Details[i];

                #region OutQty
                // Only deleted rows that were linked to a source line give their quantity back to
                // that line.
                if (LBackDetail.indlyorder != 0)
                {
                    LInOrder = true;
                    LOutQtyXml.Append("<Record ");
                    LOutQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBackDetail.ptypeid, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LBackDetail.indlyorder, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LBackDetail.invchtype, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LBackDetail.invchcode, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1) * LBackDetail.qty, " "));
                    LOutQtyXml.Append("/>");
                }
                #endregion

                // A deleted row always produces a stock reversal, so FStockXml will be replaced
                // whenever any backup row went unpaired.
                LDelStock = true;

                #region stock
                LStockXml.Append("<Record ");
                LStockXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LBackDetail.ptypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LBackDetail.ktypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LBackDetail.blockno, " "));
                LStockXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LBackDetail.prodate, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", LBackDetail.ftypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", LBackDetail.stypeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", LBackDetail.c3typeid, " "));
                LStockXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", LBackDetail.c4typeid, " "));
                // Positive values here cancel the negated quantities written when the row was
                // posted; a deleted row that had qty 4 writes Qty="4".
                LStockXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LBackDetail.qty, " "));
                LStockXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LBackDetail.qtyother, " "));
                LStockXml.Append("/>");
                #endregion
            }
            #endregion
            // The builders are closed in the same order as they were opened.
            LDetailXml.Append("</Root>");
            LOutQtyXml.Append("</Root>");
            LStockXml.Append("</Root>");

            // FDetailXml is always replaced. FOutQtyXml and FStockXml are replaced only when a
            // Record was appended to them, so an edit that touches no source link leaves
            // FOutQtyXml as it was.
            this.FDetailXml = LDetailXml.ToString();
            if (LInOrder)
                this.FOutQtyXml = LOutQtyXml.ToString();
            if (LDelStock)
                this.FStockXml = LStockXml.ToString();

        }
        #endregion

        /// <summary>
        /// Runs the base class step first and then picks a builder. New bills always use
        /// FormatNewXml. Other bills use the comparing FormatModifyXml only when BillState is
        /// bsReject or bsPost; in every other state the whole posting is rebuilt by FormatNewXml.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            base.FormatDetailXml(ABillData);

            // The process type is checked before BillState, so a new bill never reaches the
            // comparison against FBackBillData, whatever its state.
            if (this.FBillProcessType == TBillProcessType.bpNew)
                this.FormatNewXml(ABillData);
            else
            {
                if ((this.BillState == TBillState.bsReject) || (this.BillState == TBillState.bsPost))
                    this.FormatModifyXml(ABillData);
                else
                    this.FormatNewXml(ABillData);
            }
        }

        /// <summary>
        /// Builds the reversal of a posting. OutQty Records carry -qty where FormatNewXml wrote
        /// +qty, and stock Records carry +qty and +qtyother where the posting wrote their
        /// negatives. No detail list is built, and FDetailXml is not assigned in this method.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            base.FormatDeleteXml(ABillData);

            // This builder holds stock Records despite its variable name; its content ends up in
            // FStockXml.
            StringBuilder LDetailXml = new StringBuilder();
            StringBuilder LOutQtyXml = new StringBuilder();
            // As elsewhere, this flag controls whether FOutQtyXml is replaced; rows without a
            // source link leave it unchanged.
            bool LInOrder = false;

            LDetailXml.Append("<Root>");
            LOutQtyXml.Append("<Root>");

            #region 拼 XML

            foreach (BillDetail LDetail in ABillData.Details)
            {
                #region 生成OutQty

                // A row with qty 5 and a non-zero indlyorder writes Qty="-5" here, cancelling the
                // Qty="5" written when it was posted.
                if (LDetail.indlyorder != 0)
                {
                    LInOrder = true;
                    LOutQtyXml.Append("<Record ");
                    LOutQtyXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                    LOutQtyXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", (-1) * LDetail.qty, " "));
                    LOutQtyXml.Append("/>");
                }

                #endregion

                #region 生成StockChange

                // These use the same eight key fields as the posting's stock Records, with Qty and
                // QtyOther written positive. Qty 5 writes 5, undoing the -5 posted earlier.
                LDetailXml.Append("<Record ");
                LDetailXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Custom1=\"{0}\"{1}", LDetail.ftypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Custom2=\"{0}\"{1}", LDetail.stypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Custom3=\"{0}\"{1}", LDetail.c3typeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Custom4=\"{0}\"{1}", LDetail.c4typeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LDetail.qtyother, " "));
                LDetailXml.Append("/>");

                #endregion
            }

            #endregion

            LDetailXml.Append("</Root>");
            LOutQtyXml.Append("</Root>");

            // FStockXml is always replaced, even with an empty Root when the bill has no rows.
            // FOutQtyXml is replaced only when a linked row was seen.
            if (LInOrder)
                this.FOutQtyXml = LOutQtyXml.ToString();
            this.FStockXml = LDetailXml.ToString();
        }

        /// <summary>
        /// Writes only FDetailXml, with no OutQty or stock strings, and keeps every quantity and
        /// amount at its stored sign. Compared with the posting paths it adds ATypeID, MTypeID,
        /// Position, Position2 and DifAtype, and it takes ProjectID from the row rather than from
        /// the bill header.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            base.FormatDraftXml(ABillData);

            StringBuilder LDetailXml = new StringBuilder();
            LDetailXml.Append("<Root>");

            #region 拼 DetailXml
            // Each row in Details produces exactly one Record, in list order, and no row is
            // skipped.
            foreach (BillDetail LDetail in ABillData.Details)
            {
                #region DetailInfo

                LDetailXml.Append("<Record ");

                LDetailXml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", LDetail.rowNo, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
                // ATypeID and MTypeID come from the row. The posting paths do not write either
                // attribute.
                LDetailXml.Append(this.ReplaceSpecialChar("ATypeID=\"{0}\"{1}", LDetail.atypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", LDetail.ktypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", LDetail.ktypeid2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", LDetail.ptypeid, " "));
                // ProjectID here comes from the row's projectid, whereas FormatNewXml and
                // FormatModifyXml use the bill's projectid.
                LDetailXml.Append(this.ReplaceSpecialChar("ProjectID=\"{0}\"{1}", LDetail.projectid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("MTypeID=\"{0}\"{1}", LDetail.mtypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Position=\"{0}\"{1}", LDetail.position, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Position2=\"{0}\"{1}", LDetail.position2, " "));
                // The DifAtype attribute is filled from the row's orec field.
                LDetailXml.Append(this.ReplaceSpecialChar("DifAtype=\"{0}\"{1}", LDetail.orec, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BlockNo=\"{0}\"{1}", LDetail.blockno, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProDate=\"{0}\"{1}", LDetail.prodate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("CostMode=\"{0}\"{1}", LDetail.costmode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", LDetail.sourcevchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", LDetail.sourcevchtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", LDetail.sourcedlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Unit=\"{0}\"{1}", LDetail.unit, " "));
                // Unlike the posting paths, Qty, Total, the discount and tax totals and QtyOther
                // are written without negation, so qty 5 writes Qty="5".
                LDetailXml.Append(this.ReplaceSpecialChar("Qty=\"{0}\"{1}", LDetail.qty, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Price=\"{0}\"{1}", LDetail.price.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Total=\"{0}\"{1}", LDetail.total, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Discount=\"{0}\"{1}", LDetail.discount, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", LDetail.discountprice.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", LDetail.discounttotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Tax=\"{0}\"{1}", LDetail.tax, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", LDetail.taxprice.ToString("0.000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", LDetail.taxtotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", LDetail.tax_total, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Qty2=\"{0}\"{1}", LDetail.qty2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", LDetail.invoicetotal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Comment=\"{0}\"{1}", LDetail.comment, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UsedType=\"{0}\"{1}", LDetail.usedtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Pdetail=\"{0}\"{1}", LDetail.pdetail, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", LDetail.ftypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", LDetail.stypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", LDetail.c3typeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", LDetail.c4typeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("QtyOther=\"{0}\"{1}", LDetail.qtyother, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WTypeID=\"{0}\"{1}", LDetail.wtypeid, " "));
                // Dlyorder is written as stored. FormatModifyXml treats a zero value as a row that
                // has no backup row to pair with.
                LDetailXml.Append(this.ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", LDetail.dlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom01=\"{0}\"{1}", LDetail.freedom01, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom02=\"{0}\"{1}", LDetail.freedom02, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom03=\"{0}\"{1}", LDetail.freedom03, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom04=\"{0}\"{1}", LDetail.freedom04, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom05=\"{0}\"{1}", LDetail.freedom05, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom06=\"{0}\"{1}", LDetail.freedom06, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom07=\"{0}\"{1}", LDetail.freedom07, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom08=\"{0}\"{1}", LDetail.freedom08, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom09=\"{0}\"{1}", LDetail.freedom09, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom10=\"{0}\"{1}", LDetail.freedom10, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom11=\"{0}\"{1}", LDetail.freedom11, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom12=\"{0}\"{1}", LDetail.freedom12, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom13=\"{0}\"{1}", LDetail.freedom13, " "));
                // As in the posting paths, Freedom14 to Freedom16 are fixed at eight decimals.
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom14=\"{0}\"{1}", LDetail.freedom14.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom15=\"{0}\"{1}", LDetail.freedom15.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Freedom16=\"{0}\"{1}", LDetail.freedom16.ToString("0.00000000"), " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", LDetail.freedomdatedif, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InNumber=\"{0}\"{1}", LDetail.innumber, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InVchcode=\"{0}\"{1}", LDetail.invchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InVchtype=\"{0}\"{1}", LDetail.invchtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", LDetail.indlyorder, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("OfferQty=\"{0}\"{1}", LDetail.offerqty, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("RequireDate=\"{0}\"{1}", LDetail.requiredate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkHour=\"{0}\"{1}", LDetail.workhour, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", LDetail.sourcevchcode2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", LDetail.sourcevchtype2, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", LDetail.workgroupid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", LDetail.workplanvchcode, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FinishDate=\"{0}\"{1}", LDetail.finishdate, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("Leveal=\"{0}\"{1}", LDetail.leveal, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", LDetail.processtypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", LDetail.nextprocesstypeid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ComPact=\"{0}\"{1}", LDetail.compact, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", LDetail.currentstep, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("AllSteps=\"{0}\"{1}", LDetail.allsteps, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("DateBegin=\"{0}\"{1}", LDetail.datebegin, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", LDetail.timestamp, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("FixId=\"{0}\"{1}", LDetail.fixid, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("BomType=\"{0}\"{1}", LDetail.bomtype, " "));
                LDetailXml.Append(this.ReplaceSpecialChar("ReFill=\"{0}\"{1}", LDetail.refill, " "));
                LDetailXml.Append("/>");

                #endregion
            }
            #endregion

            // FDetailXml is the only field this method assigns; FOutQtyXml and FStockXml keep
            // whatever the base step or an earlier call left in them.
            LDetailXml.Append("</Root>");
            this.FDetailXml = LDetailXml.ToString();
        }
    }
}
