/*
 * Builds the XML strings that a commission settlement bill (扣点结算单) stores when it is added,
 * modified, deleted, drafted or settled, and writes them into FDetailXml, FToQtyXml, FOutQtyXml,
 * FCommissionXml and FJsXml. FormatDetailXml chooses between FormatNewXml and FormatModifyXml.
 * Each of these walks the bill's detail rows and fills up to four Root documents: the detail rows,
 * write-back records keyed by the source order line, write-back records keyed by the in-document
 * line, and commission records. FormatModifyXml pairs each edited row with a stored row in
 * FBackBillData by dlyorder and writes only the differences, then reverses every stored row left
 * unpaired. FMulSettledData is set through MulSettleData and supplies both the settlement XML and
 * the extra rows of the draft XML.
 */
using System;
using System.Collections;
using System.Text;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsXml.SaleManage
{
    /// <summary>
    /// 扣点结算单,保存XML
    /// </summary>
    public class BillCommissionSettleXml : BillBaseXml
    {
        /// <summary>
        /// Settled records for this bill. FormatJsXml and FormatDraftXml cast every element to
        /// TSettledRecord, so any other type in the list throws InvalidCastException when either
        /// method runs. The list starts empty. In that state FormatJsXml assigns nothing and
        /// FormatDraftXml appends no settlement rows.
        /// </summary>
        private IList FMulSettledData = new Carpa.Collections.ArrayList();
        /// <summary>
        /// Passes the voucher type straight to BillBaseXml and adds no setup of its own. The field
        /// initialiser has already given FMulSettledData an empty list, so the format methods can
        /// read Count before any caller sets MulSettleData.
        /// </summary>
        public BillCommissionSettleXml(int AVchType) : base(AVchType) { }

        /// <summary>
        /// Exposes the settled-record list by reference. The getter returns the live list, so a
        /// caller that adds to it changes what the next FormatJsXml or FormatDraftXml call writes.
        /// The setter replaces the list without a null check; a null value makes both methods throw
        /// when they read Count.
        /// </summary>
        public IList MulSettleData
        {
            get { return FMulSettledData; }
            set { FMulSettledData = value; }
        }

        /// <summary>
        /// 格式化成新增结算单XML
        /// </summary>
        /// <param name="ABillData"></param>
        private void FormatNewXml(BillData ABillData)
        {
            // Treats every detail row as having no stored counterpart. Each row yields one detail
            // record and one commission record, plus a write-back record when it names a source
            // line or an in-document line. All four builders are filled in the same pass, so their
            // records follow the row order of ABillData.Details. Each builder is wrapped in Root
            // before it is turned into a string.
            StringBuilder FDetailSB = new StringBuilder();
            StringBuilder FToQtySB = new StringBuilder();
            StringBuilder FOutQtySB = new StringBuilder();
            StringBuilder FCommissionSB = new StringBuilder();

            // These flags record whether any row produced a write-back record. Without them an
            // empty <Root></Root> would be assigned to FToQtyXml or FOutQtyXml. With them, those
            // fields keep their earlier value when no row qualifies.
            bool FIsToQtyXml = false;
            bool FIsOutQtyXml = false;

            // Every builder is opened before the loop, so an empty Details collection still yields
            // well-formed documents; the detail and commission strings then come out as
            // <Root></Root>.
            FDetailSB.Append("<Root>");
            FToQtySB.Append("<Root>");
            FOutQtySB.Append("<Root>");
            FCommissionSB.Append("<Root>");

            // The order of ABillData.Details sets the record order in all four documents. Nothing
            // here sorts or merges rows, so two rows with the same product, batch and custom
            // fields produce two separate commission records.
            foreach (BillDetail FDetail in ABillData.Details)
            {
                #region 单据明细

                // Attributes are appended one at a time through ReplaceSpecialChar. Each call gets
                // the attribute template, the value, and a trailing space that separates it from
                // the next attribute. The record is closed by the "/>" appended after DetailSign.
                FDetailSB.Append("<Record ");
                FDetailSB.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", FDetail.rowNo, " "));
                // Bill-level values (vchcode, vchtype, billdate, period, btypeid, etypeid,
                // projectid and etypeid2) are repeated on every row record, so each record carries
                // its full header context. Here ProjectID comes from the bill header;
                // FormatDraftXml takes it from the row instead.
                FDetailSB.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                FDetailSB.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));     //业务类型
                // Only the date part is written, as a four-digit year, two-digit month and
                // two-digit day, so any time of day held in billdate is dropped from the record.
                FDetailSB.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));     //单据日期
                FDetailSB.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));     //会计期间
                FDetailSB.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));     //往来单位
                FDetailSB.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));     //职员
                FDetailSB.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", FDetail.ktypeid, " "));     //仓库
                FDetailSB.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", FDetail.ktypeid2, " "));     //仓库2
                FDetailSB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FDetail.ptypeid, " "));     //存货
                FDetailSB.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));     //工程  单据级
                FDetailSB.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));     //职员2
                FDetailSB.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", FDetail.blockno, " "));     //物料批号
                // ProDate and the other date-like row values below go out in their own default
                // string form; only the bill date goes through an explicit pattern.
                FDetailSB.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", FDetail.prodate, " "));     //物料生产日期
                FDetailSB.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", FDetail.costmode, " "));     //计价方式
                FDetailSB.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", FDetail.sourcevchcode, " "));     //单据来源单号
                FDetailSB.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", FDetail.sourcevchtype, " "));     //单据来源类型
                FDetailSB.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", FDetail.sourcedlyorder, " "));     //单据来源分录号
                FDetailSB.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", FDetail.unit, " "));     //单位

                #region 数量
                // Quantities and amounts are written with their sign flipped: a row with qty 5 and
                // total 60 becomes Qty="-5" and Total="-60". Only Qty, Total, DiscountTotal,
                // TaxTotal, Tax_Total and QtyOther are negated; prices, rates, Qty2 and
                // InvoceTotal keep the sign the row holds. FormatDraftXml writes all of them
                // unnegated.
                FDetailSB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * FDetail.qty, " "));     //主数量
                // Unit prices are fixed to six decimals, so 12.5 is written as 12.500000 and
                // 0.1234567 rounds to 0.123457. DiscountPrice and TaxPrice use the same pattern.
                FDetailSB.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", FDetail.price.ToString("0.000000"), " "));     //单价
                FDetailSB.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", -1 * FDetail.total, " "));     //金额
                FDetailSB.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", FDetail.discount, " "));     //折扣
                FDetailSB.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", FDetail.discountprice.ToString("0.000000"), " "));     //折扣价
                FDetailSB.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", -1 * FDetail.discounttotal, " "));     //金额
                FDetailSB.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", FDetail.tax, " "));     //税率
                FDetailSB.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", FDetail.taxprice.ToString("0.000000"), " "));     //含税单价
                FDetailSB.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", -1 * FDetail.taxtotal, " "));     //价税合计
                FDetailSB.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", -1 * FDetail.tax_total, " "));     //金额
                FDetailSB.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", FDetail.qty2, " "));     //数量2
                FDetailSB.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", FDetail.invoicetotal, " "));     //开票金额
                FDetailSB.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", FDetail.comment, " "));     //备注
                FDetailSB.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", FDetail.usedtype, " "));     //使用方式
                FDetailSB.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", FDetail.pdetail, " "));     //对应货品行号
                FDetailSB.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", FDetail.ftypeid, " "));     //自定义字段1
                FDetailSB.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", FDetail.stypeid, " "));     //自定义字段2
                FDetailSB.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", FDetail.c3typeid, " "));     //自定义字段3
                FDetailSB.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", FDetail.c4typeid, " "));     //自定义字段4
                // QtyOther is negated like Qty, so both quantity columns carry the same sign
                // convention on the saved record.
                FDetailSB.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * FDetail.qtyother, " "));     //扣点数量
                FDetailSB.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", FDetail.wtypeid, " "));     //维修项目
                FDetailSB.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", FDetail.dlyorder, " "));     //分录号
                #endregion

                #region 供应链表头

                FDetailSB.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", FDetail.freedom01, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", FDetail.freedom02, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", FDetail.freedom03, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", FDetail.freedom04, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", FDetail.freedom05, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", FDetail.freedom06, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", FDetail.freedom07, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", FDetail.freedom08, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", FDetail.freedom09, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", FDetail.freedom10, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", FDetail.freedom11, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", FDetail.freedom12, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", FDetail.freedom13, " "));     //供应链表头
                // Freedom14 to Freedom16 are formatted to eight decimals, so 1.5 becomes
                // 1.50000000. Freedom01 to Freedom13 go out in their default string form.
                FDetailSB.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", FDetail.freedom14.ToString("0.00000000"), " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", FDetail.freedom15.ToString("0.00000000"), " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", FDetail.freedom16.ToString("0.00000000"), " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", FDetail.freedomdatedif, " "));     //自定义日期
                #endregion

                #region 进销存
                // These in-document link values are copied as they are. InDlyorder also drives the
                // write-back further down: a non-zero value adds a record to FOutQtySB for this
                // row.
                FDetailSB.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", FDetail.innumber, " "));     //进销存
                FDetailSB.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", FDetail.invchcode, " "));     //进销存
                FDetailSB.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", FDetail.invchtype, " "));     //进销存类型
                FDetailSB.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", FDetail.indlyorder, " "));     //进销存分录号
                FDetailSB.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", FDetail.offerqty, " "));     //供应量
                #endregion


                FDetailSB.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", FDetail.requiredate, " "));     //要求完工日期
                FDetailSB.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", FDetail.workhour, " "));     //作业工时
                FDetailSB.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", FDetail.sourcevchcode2, " "));     //单据来源单号2
                FDetailSB.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", FDetail.sourcevchtype2, " "));     //单据来源类型2
                FDetailSB.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", FDetail.workgroupid, " "));     //班组编号
                FDetailSB.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", FDetail.workplanvchcode, " "));     //生产计划单号
                FDetailSB.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", FDetail.finishdate, " "));     //完工日期
                FDetailSB.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", FDetail.leveal, " "));     //级次
                FDetailSB.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", FDetail.processtypeid, " "));     //工序
                FDetailSB.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", FDetail.nextprocesstypeid, " "));     //下一工序
                FDetailSB.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", FDetail.compact, " "));     //合同编号
                FDetailSB.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", FDetail.currentstep, " "));     //当前步
                FDetailSB.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", FDetail.allsteps, " "));     //总步
                FDetailSB.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", FDetail.datebegin, " "));     //生产开始时间
                FDetailSB.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", FDetail.timestamp, " "));     //时间戳
                FDetailSB.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", FDetail.fixid, " "));     //排产标记
                FDetailSB.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", FDetail.bomtype, " "));     //BOM类型
                FDetailSB.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", FDetail.refill, " "));     //补料
                FDetailSB.Append(ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", FDetail.pricetracesign, " "));     //价格追溯标志
                FDetailSB.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", FDetail.detailsign, " "));     //明细返回标志
                // The detail element is closed here, before any write-back record is built, so the
                // detail record is complete whichever of the branches below are taken or skipped.
                FDetailSB.Append("/>");

                #endregion

                #region 在途量回写

                // A non-zero sourcedlyorder marks a row linked to a source line. The row quantity
                // is passed to AppendOrderRecord unnegated: qty 5 sends 5, while the detail record
                // above carries -5. Rows with sourcedlyorder 0 add nothing to this document.
                if (FDetail.sourcedlyorder != 0)
                {
                    FIsToQtyXml = true;

                    AppendOrderRecord(FToQtySB, FDetail, FDetail.qty);
                }

                #endregion

                #region 可用量回写

                // Rows with a non-zero indlyorder add an out-quantity record identified by
                // product, indlyorder, invchtype and invchcode. The record carries the row
                // quantity unnegated. FormatDeleteXml writes the same record with the quantity
                // negated, so the two cancel out for the same row.
                if (FDetail.indlyorder != 0)
                {
                    FIsOutQtyXml = true;

                    FOutQtySB.Append("<Record ");
                    FOutQtySB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FDetail.ptypeid, " "));
                    FOutQtySB.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", FDetail.indlyorder, " "));
                    FOutQtySB.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", FDetail.invchtype, " "));
                    FOutQtySB.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", FDetail.invchcode, " "));
                    FOutQtySB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", FDetail.qty, " "));
                    FOutQtySB.Append("/>");
                }

                #endregion

                #region 扣点结算回写

                // Every row, linked or not, adds a commission record keyed by product, the bill's
                // counterparty, batch, production date and the four custom fields. Qty and
                // SettleTotal are negated, and the settle amount is the discounted total: qty 5
                // with discounttotal 45 becomes Qty="-5" and SettleTotal="-45". FormatDeleteXml
                // writes the same keys with positive values.
                FCommissionSB.Append("<Record ");
                FCommissionSB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FDetail.ptypeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", FDetail.blockno, " "));
                FCommissionSB.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", FDetail.prodate, " "));
                FCommissionSB.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", FDetail.ftypeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", FDetail.stypeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", FDetail.c3typeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", FDetail.c4typeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * FDetail.qty, " "));
                FCommissionSB.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", -1 * FDetail.discounttotal, " "));

                FCommissionSB.Append("/>");

                #endregion
            }

            FDetailSB.Append("</Root>");
            FToQtySB.Append("</Root>");
            FOutQtySB.Append("</Root>");
            FCommissionSB.Append("</Root>");

            // FDetailXml and FCommissionXml are always replaced, because every row writes to both.
            // The two write-back strings are replaced only when at least one row qualified for
            // them.
            FDetailXml = FDetailSB.ToString();
            if (FIsToQtyXml) FToQtyXml = FToQtySB.ToString();
            if (FIsOutQtyXml) FOutQtyXml = FOutQtySB.ToString();
            FCommissionXml = FCommissionSB.ToString();
        }

        /// <summary>
        /// 格式修改单据XML
        /// </summary>
        /// <param name="ABillData"></param>
        private void FormatModifyXml(BillData ABillData)
        {
            // Writes the full edited bill into the detail XML. For the three write-back documents
            // it writes only what changed against the stored rows in FBackBillData. Rows with
            // dlyorder 0 are written as in FormatNewXml. Rows with a dlyorder are paired with the
            // first unpaired stored row of the same dlyorder and written as differences. Stored
            // rows still unpaired after the loop are reversed. The compared mark on stored rows
            // carries this pairing from the main loop to the final pass.
            StringBuilder FDetailSB = new StringBuilder();
            StringBuilder FToQtySB = new StringBuilder();
            StringBuilder FOutQtySB = new StringBuilder();
            StringBuilder FCommissionSB = new StringBuilder();

            bool FIsToQtyXml = false;
            bool FIsOutQtyXml = false;
            // Unlike FormatNewXml, the commission string here is also gated by a flag. An edit in
            // which no row reaches a commission branch therefore leaves FCommissionXml unassigned
            // instead of writing an empty Root.
            bool FIsCommissionXml = false;

            FDetailSB.Append("<Root>");
            FToQtySB.Append("<Root>");
            FOutQtySB.Append("<Root>");
            FCommissionSB.Append("<Root>");

            #region 将后台数据格式转换为界面数据格式

            // This call has to come before the loop. Every comparison below reads
            // FBackBillData.Details, including btypeid, blockno and the custom fields of the
            // stored rows, and the final reversal pass reads the same collection.
            ReSetBackBillData();

            #endregion

            // Holds the stored row being compared. It is assigned from FBackBillData.Details just
            // before each use, both in the matching search and in the reversal pass, and is read
            // only after such an assignment.
            BillDetail FBackBillDetail;
            foreach (BillDetail FDetail in ABillData.Details)
            {

                #region 单据明细

                // The detail record has the same attributes and signs as the one in FormatNewXml.
                // It is written for every edited row whether or not anything changed; only the
                // write-back documents are reduced to differences.
                FDetailSB.Append("<Record ");
                FDetailSB.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", FDetail.rowNo, " "));
                FDetailSB.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                FDetailSB.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));     //业务类型
                FDetailSB.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));     //单据日期
                FDetailSB.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));     //会计期间
                FDetailSB.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));     //往来单位
                FDetailSB.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));     //职员
                FDetailSB.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", FDetail.ktypeid, " "));     //仓库
                FDetailSB.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", FDetail.ktypeid2, " "));     //仓库2
                FDetailSB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FDetail.ptypeid, " "));     //存货
                FDetailSB.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));     //工程  单据级
                FDetailSB.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));     //职员2
                FDetailSB.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", FDetail.blockno, " "));     //物料批号
                FDetailSB.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", FDetail.prodate, " "));     //物料生产日期
                FDetailSB.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", FDetail.costmode, " "));     //计价方式
                FDetailSB.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", FDetail.sourcevchcode, " "));     //单据来源单号
                FDetailSB.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", FDetail.sourcevchtype, " "));     //单据来源类型
                FDetailSB.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", FDetail.sourcedlyorder, " "));     //单据来源分录号
                FDetailSB.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", FDetail.unit, " "));     //单位

                #region 数量
                // The sign is flipped as on a new bill, so qty 12 is written as Qty="-12". The
                // differences computed further down use the unnegated row values, not these
                // written ones.
                FDetailSB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * FDetail.qty, " "));     //主数量
                FDetailSB.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", FDetail.price.ToString("0.000000"), " "));     //单价
                FDetailSB.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", -1 * FDetail.total, " "));     //金额
                FDetailSB.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", FDetail.discount, " "));     //折扣
                FDetailSB.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", FDetail.discountprice.ToString("0.000000"), " "));     //折扣价
                FDetailSB.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", -1 * FDetail.discounttotal, " "));     //金额
                FDetailSB.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", FDetail.tax, " "));     //税率
                FDetailSB.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", FDetail.taxprice.ToString("0.000000"), " "));     //含税单价
                FDetailSB.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", -1 * FDetail.taxtotal, " "));     //价税合计
                FDetailSB.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", -1 * FDetail.tax_total, " "));     //金额
                FDetailSB.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", FDetail.qty2, " "));     //数量2
                FDetailSB.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", FDetail.invoicetotal, " "));     //开票金额
                FDetailSB.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", FDetail.comment, " "));     //备注
                FDetailSB.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", FDetail.usedtype, " "));     //使用方式
                FDetailSB.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", FDetail.pdetail, " "));     //对应货品行号
                FDetailSB.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", FDetail.ftypeid, " "));     //自定义字段1
                FDetailSB.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", FDetail.stypeid, " "));     //自定义字段2
                FDetailSB.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", FDetail.c3typeid, " "));     //自定义字段3
                FDetailSB.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", FDetail.c4typeid, " "));     //自定义字段4
                FDetailSB.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", -1 * FDetail.qtyother, " "));     //扣点数量
                FDetailSB.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", FDetail.wtypeid, " "));     //维修项目
                FDetailSB.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", FDetail.dlyorder, " "));     //分录号
                #endregion

                #region 供应链表头

                FDetailSB.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", FDetail.freedom01, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", FDetail.freedom02, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", FDetail.freedom03, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", FDetail.freedom04, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", FDetail.freedom05, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", FDetail.freedom06, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", FDetail.freedom07, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", FDetail.freedom08, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", FDetail.freedom09, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", FDetail.freedom10, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", FDetail.freedom11, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", FDetail.freedom12, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", FDetail.freedom13, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", FDetail.freedom14.ToString("0.00000000"), " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", FDetail.freedom15.ToString("0.00000000"), " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", FDetail.freedom16.ToString("0.00000000"), " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", FDetail.freedomdatedif, " "));     //自定义日期
                #endregion

                #region 进销存
                FDetailSB.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", FDetail.innumber, " "));     //进销存
                FDetailSB.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", FDetail.invchcode, " "));     //进销存
                FDetailSB.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", FDetail.invchtype, " "));     //进销存类型
                FDetailSB.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", FDetail.indlyorder, " "));     //进销存分录号
                FDetailSB.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", FDetail.offerqty, " "));     //供应量
                #endregion

                FDetailSB.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", FDetail.requiredate, " "));     //要求完工日期
                FDetailSB.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", FDetail.workhour, " "));     //作业工时
                FDetailSB.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", FDetail.sourcevchcode2, " "));     //单据来源单号2
                FDetailSB.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", FDetail.sourcevchtype2, " "));     //单据来源类型2
                FDetailSB.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", FDetail.workgroupid, " "));     //班组编号
                FDetailSB.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", FDetail.workplanvchcode, " "));     //生产计划单号
                FDetailSB.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", FDetail.finishdate, " "));     //完工日期
                FDetailSB.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", FDetail.leveal, " "));     //级次
                FDetailSB.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", FDetail.processtypeid, " "));     //工序
                FDetailSB.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", FDetail.nextprocesstypeid, " "));     //下一工序
                FDetailSB.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", FDetail.compact, " "));     //合同编号
                FDetailSB.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", FDetail.currentstep, " "));     //当前步
                FDetailSB.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", FDetail.allsteps, " "));     //总步
                FDetailSB.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", FDetail.datebegin, " "));     //生产开始时间
                FDetailSB.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", FDetail.timestamp, " "));     //时间戳
                FDetailSB.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", FDetail.fixid, " "));     //排产标记
                FDetailSB.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", FDetail.bomtype, " "));     //BOM类型
                FDetailSB.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", FDetail.refill, " "));     //补料
                FDetailSB.Append(ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", FDetail.pricetracesign, " "));     //价格追溯标志
                FDetailSB.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", FDetail.detailsign, " "));     //明细返回标志
                FDetailSB.Append("/>");

                #endregion

                // A dlyorder of 0 is the test for a row with no stored counterpart to pair with.
                // Such a row writes the same three write-back records FormatNewXml would, with
                // full quantities, and it also sets FIsCommissionXml.
                if (FDetail.dlyorder == 0)
                {
                    #region 在途量回写

                    if (FDetail.sourcedlyorder != 0)
                    {
                        FIsToQtyXml = true;

                        // Full quantity, unnegated, exactly as on an add: qty 5 on a source line
                        // sends 5.
                        AppendOrderRecord(FToQtySB, FDetail, FDetail.qty);
                    }

                    #endregion

                    #region 可用量回写

                    if (FDetail.indlyorder != 0)
                    {
                        FIsOutQtyXml = true;

                        // Same out-quantity record as on an add, with the full unnegated quantity,
                        // because there is no stored amount to subtract.
                        FOutQtySB.Append("<Record ");
                        FOutQtySB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FDetail.ptypeid, " "));
                        FOutQtySB.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", FDetail.indlyorder, " "));
                        FOutQtySB.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", FDetail.invchtype, " "));
                        FOutQtySB.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", FDetail.invchcode, " "));
                        FOutQtySB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", FDetail.qty, " "));
                        FOutQtySB.Append("/>");
                    }

                    #endregion

                    #region 扣点结算回写

                    // The flag is set for each record written, so FCommissionXml is assigned only
                    // when at least one commission record exists.
                    FIsCommissionXml = true;

                    FCommissionSB.Append("<Record ");
                    FCommissionSB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FDetail.ptypeid, " "));
                    FCommissionSB.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                    FCommissionSB.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", FDetail.blockno, " "));
                    FCommissionSB.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", FDetail.prodate, " "));
                    FCommissionSB.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", FDetail.ftypeid, " "));
                    FCommissionSB.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", FDetail.stypeid, " "));
                    FCommissionSB.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", FDetail.c3typeid, " "));
                    FCommissionSB.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", FDetail.c4typeid, " "));
                    FCommissionSB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * FDetail.qty, " "));
                    FCommissionSB.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", -1 * FDetail.discounttotal, " "));

                    FCommissionSB.Append("/>");

                    #endregion
                }
                else
                {
                    #region 从后台数据中找到对应的行

                    // Linear search through the stored rows. Rows already marked compared are
                    // skipped, so each stored row pairs with at most one edited row. The first
                    // unpaired row with the same dlyorder is taken and the loop breaks. An edited
                    // row whose dlyorder no unpaired stored row shares adds only its detail record
                    // and no write-back record.
                    for (int i = 0; i < FBackBillData.Details.Count; i++)
                    {
                        if (FBackBillData.Details[i].compared == 1) continue;
                        FBackBillDetail = FBackBillData.Details[i];
                        if (FDetail.dlyorder == FBackBillDetail.dlyorder)
                        {
                            #region 差异数据

                            // The mark is set before any output, and it keeps this stored row out
                            // of the reversal pass after the main loop. Without it, the row's
                            // quantity would be counted here as a difference and reversed there as
                            // well.
                            FBackBillData.Details[i].compared = 1;

                            // Differences are edited minus stored, both in row sign, and pass
                            // through Func.ToQty and Func.ToTotal. Example: stored qty 10 edited
                            // to 12 gives FDiffQty 2, and stored discounttotal 90 edited to 108
                            // gives FDiffTotal 18.
                            double FDiffQty = Func.ToQty(FDetail.qty - FBackBillDetail.qty);
                            double FDiffQtyOther = Func.ToQty(FDetail.qtyother - FBackBillDetail.qtyother);
                            double FDiffTotal = Func.ToTotal(FDetail.discounttotal - FBackBillDetail.discounttotal);

                            #region 在途量回写

                            // The difference is written only while the row keeps the same source
                            // order line. Nothing is written when the quantity is unchanged. The
                            // 0.00001 tolerance keeps a floating-point remainder from producing an
                            // empty write-back record.
                            if (FDetail.sourcedlyorder != 0 && FDetail.sourcedlyorder == FBackBillDetail.sourcedlyorder
                                && FDetail.sourcevchcode == FBackBillDetail.sourcevchcode && Math.Abs(FDiffQty) > 0.00001)
                            {
                                FIsToQtyXml = true;

                                // With the same source line, a change from 10 to 12 sends 2 and a
                                // change from 12 to 10 sends -2, instead of sending both full
                                // quantities.
                                AppendOrderRecord(FToQtySB, FDetail, FDiffQty);
                            }
                            // The source order line changed: the new line receives the full new
                            // quantity and the old line gives back the full stored quantity.
                            else if (FDetail.sourcedlyorder != FBackBillDetail.sourcedlyorder || FDetail.sourcevchcode != FBackBillDetail.sourcevchcode)
                            {
                                // Each side is checked on its own. A row moved from no source line
                                // to a linked one posts only its new quantity. A row unlinked from
                                // a source line only sends back its old quantity, for example -10
                                // for a stored qty of 10.
                                if (FDetail.sourcedlyorder != 0)
                                {
                                    FIsToQtyXml = true;

                                    AppendOrderRecord(FToQtySB, FDetail, FDetail.qty);
                                }
                                if (FBackBillDetail.sourcedlyorder != 0)
                                {
                                    FIsToQtyXml = true;

                                    // The stored row is passed, not the edited one, so the negated
                                    // quantity goes to the source line the stored row names.
                                    AppendOrderRecord(FToQtySB, FBackBillDetail, -1 * FBackBillDetail.qty);
                                }
                            }
                            #endregion

                            #region 可用量回写

                            // The in-document link counts as unchanged only when indlyorder is
                            // non-zero and indlyorder, invchcode and invchtype all match. In that
                            // case only a difference above 0.00001 is written, so 10 edited to 12
                            // writes Qty="2" and an unchanged quantity writes nothing.
                            if (FDetail.indlyorder != 0 && FDetail.indlyorder == FBackBillDetail.indlyorder && FDetail.invchcode == FBackBillDetail.invchcode && FDetail.invchtype == FBackBillDetail.invchtype)
                            {
                                if (Math.Abs(FDiffQty) > 0.00001)
                                {
                                    FIsOutQtyXml = true;

                                    FOutQtySB.Append("<Record ");
                                    FOutQtySB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FDetail.ptypeid, " "));
                                    FOutQtySB.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", FDetail.indlyorder, " "));
                                    FOutQtySB.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", FDetail.invchtype, " "));
                                    FOutQtySB.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", FDetail.invchcode, " "));
                                    FOutQtySB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", FDiffQty, " "));
                                    FOutQtySB.Append("/>");
                                }
                            }
                            else
                            {
                                // Any link change, including both sides being 0, comes here. Each
                                // side is written only if its own indlyorder is non-zero, so when
                                // both are 0 nothing is added. A row moved between two linked
                                // lines writes its new qty against the new line and the negated
                                // stored qty against the old one.
                                if (FDetail.indlyorder != 0)
                                {
                                    FIsOutQtyXml = true;

                                    FOutQtySB.Append("<Record ");
                                    FOutQtySB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FDetail.ptypeid, " "));
                                    FOutQtySB.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", FDetail.indlyorder, " "));
                                    FOutQtySB.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", FDetail.invchtype, " "));
                                    FOutQtySB.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", FDetail.invchcode, " "));
                                    FOutQtySB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", FDetail.qty, " "));
                                    FOutQtySB.Append("/>");
                                }

                                if (FBackBillDetail.indlyorder != 0)
                                {
                                    FIsOutQtyXml = true;

                                    FOutQtySB.Append("<Record ");
                                    // Every key of this reversal comes from the stored row, so it
                                    // cancels against the line the stored row names even when the
                                    // edited row now points elsewhere.
                                    FOutQtySB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FBackBillDetail.ptypeid, " "));
                                    FOutQtySB.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", FBackBillDetail.indlyorder, " "));
                                    FOutQtySB.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", FBackBillDetail.invchtype, " "));
                                    FOutQtySB.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", FBackBillDetail.invchcode, " "));
                                    FOutQtySB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * FBackBillDetail.qty, " "));
                                    FOutQtySB.Append("/>");
                                }
                            }
                            #endregion

                            #region 扣点结算回写
                            // If the bill's counterparty, or the row's batch, production date or
                            // any of the four custom fields differs from the stored row, a single
                            // difference record cannot cover the change. The edited row is then
                            // posted in full with negated values, and the stored row is reversed
                            // with its stored values. The edited side takes btypeid from the bill
                            // header; the stored side takes it from the row.
                            if (!ABillData.btypeid.Equals(FBackBillDetail.btypeid) ||
                                !FDetail.blockno.Equals(FBackBillDetail.blockno) ||
                                !FDetail.prodate.Equals(FBackBillDetail.prodate) ||
                                !FDetail.ftypeid.Equals(FBackBillDetail.ftypeid) ||
                                !FDetail.stypeid.Equals(FBackBillDetail.stypeid) ||
                                !FDetail.c3typeid.Equals(FBackBillDetail.c3typeid) ||
                                !FDetail.c4typeid.Equals(FBackBillDetail.c4typeid))
                            {
                                FIsCommissionXml = true;

                                FCommissionSB.Append("<Record ");
                                // Example for this branch: stored qty 10 and total 90 moved to
                                // another batch with qty 12 and total 108 writes Qty="-12"
                                // SettleTotal="-108" for the new key here, then Qty="10"
                                // SettleTotal="90" for the old key in the next record.
                                FCommissionSB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FDetail.ptypeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", FDetail.blockno, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", FDetail.prodate, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", FDetail.ftypeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", FDetail.stypeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", FDetail.c3typeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", FDetail.c4typeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * FDetail.qty, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", -1 * FDetail.discounttotal, " "));
                                FCommissionSB.Append("/>");

                                FCommissionSB.Append("<Record ");
                                // The reversal takes every key from the stored row, including its
                                // own btypeid, so it targets the same key the stored row carries,
                                // and its values are written unnegated.
                                FCommissionSB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FBackBillDetail.ptypeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", FBackBillDetail.btypeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", FBackBillDetail.blockno, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", FBackBillDetail.prodate, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", FBackBillDetail.ftypeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", FBackBillDetail.stypeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", FBackBillDetail.c3typeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", FBackBillDetail.c4typeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", FBackBillDetail.qty, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", FBackBillDetail.discounttotal, " "));
                                FCommissionSB.Append("/>");
                            }
                            else
                            {
                                // The key is unchanged, so a single record carries the negated
                                // differences: 10 edited to 12 with totals 90 to 108 writes
                                // Qty="-2" SettleTotal="-18". This record is written even when
                                // both differences are zero.
                                FIsCommissionXml = true;

                                FCommissionSB.Append("<Record ");
                                FCommissionSB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FDetail.ptypeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", FDetail.blockno, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", FDetail.prodate, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", FDetail.ftypeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", FDetail.stypeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", FDetail.c3typeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", FDetail.c4typeid, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * FDiffQty, " "));
                                FCommissionSB.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", -1 * FDiffTotal, " "));
                                FCommissionSB.Append("/>");
                            }
                            #endregion

                            #endregion

                            // Stopping at the first match keeps one edited row from pairing with
                            // two stored rows that share a dlyorder.
                            break;
                        }
                    }

                    #endregion
                }

            }

            #region 冲正数据

            // Stored rows never paired in the main loop are reversed. If a row had a source line,
            // it gets a to-quantity record with its negated quantity. If it had an in-document
            // line, it gets an out-quantity record with its negated quantity. Every such row gets
            // a commission record with its stored qty and discounttotal. Example: an unpaired
            // stored row of qty 4 and total 36 sends -4 to both write-backs and writes Qty="4"
            // SettleTotal="36".
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                if (FBackBillData.Details[i].compared == 1) continue;

                FBackBillDetail = FBackBillData.Details[i];

                #region 在途量回写
                if (FBackBillDetail.sourcedlyorder != 0)
                {
                    FIsToQtyXml = true;

                    // Same negated quantity that FormatDeleteXml sends for a row, so an unpaired
                    // stored row is undone the way a deletion would undo it.
                    AppendOrderRecord(FToQtySB, FBackBillDetail, -1 * FBackBillDetail.qty);
                }
                #endregion

                #region 可用量回写
                if (FBackBillDetail.indlyorder != 0)
                {
                    FIsOutQtyXml = true;

                    FOutQtySB.Append("<Record ");
                    FOutQtySB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FBackBillDetail.ptypeid, " "));
                    FOutQtySB.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", FBackBillDetail.indlyorder, " "));
                    FOutQtySB.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", FBackBillDetail.invchtype, " "));
                    FOutQtySB.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", FBackBillDetail.invchcode, " "));
                    FOutQtySB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * FBackBillDetail.qty, " "));
                    FOutQtySB.Append("/>");
                }
                #endregion

                #region 扣点结算回写

                // The flag is set for every unpaired stored row, so even an edit that only drops
                // rows replaces FCommissionXml with their reversals.
                FIsCommissionXml = true;

                FCommissionSB.Append("<Record ");
                FCommissionSB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FBackBillDetail.ptypeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", FBackBillDetail.btypeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", FBackBillDetail.blockno, " "));
                FCommissionSB.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", FBackBillDetail.prodate, " "));
                FCommissionSB.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", FBackBillDetail.ftypeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", FBackBillDetail.stypeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", FBackBillDetail.c3typeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", FBackBillDetail.c4typeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", FBackBillDetail.qty, " "));
                FCommissionSB.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", FBackBillDetail.discounttotal, " "));
                FCommissionSB.Append("/>");

                #endregion
            }

            #endregion

            FDetailSB.Append("</Root>");
            FToQtySB.Append("</Root>");
            FOutQtySB.Append("</Root>");
            FCommissionSB.Append("</Root>");

            // Only FDetailXml is replaced on every call. The other three follow their flags, so a
            // field whose flag stayed false keeps whatever value it held before this call.
            FDetailXml = FDetailSB.ToString();
            if (FIsToQtyXml) FToQtyXml = FToQtySB.ToString();
            if (FIsOutQtyXml) FOutQtyXml = FOutQtySB.ToString();
            if (FIsCommissionXml) FCommissionXml = FCommissionSB.ToString();
        }

        /// <summary>
        /// The base class builds its part first, then a row writer is chosen. An add process always
        /// uses FormatNewXml. A bill in modify or view state uses the difference writer,
        /// FormatModifyXml. Any other state falls back to FormatNewXml. Because the add test comes
        /// first, a bill that is an add process and also in modify state is written as new.
        /// </summary>
        protected override void FormatDetailXml(BillData ABillData)
        {
            base.FormatDetailXml(ABillData);

            if (FBillProcessType == TBillProcessType.bptAdd)
            {
                FormatNewXml(ABillData);
            }
            else if (BillState == TBillState.bsModify || BillState == TBillState.bsView)
            {
                FormatModifyXml(ABillData);
            }
            else
            {
                FormatNewXml(ABillData);
            }
        }

        /// <summary>
        /// Writes one settlement record per TSettledRecord, holding its row number, dlyorder,
        /// account, total and supply-chain fields. With an empty list nothing is built and FJsXml
        /// is not assigned here, so no empty Root is produced in that case.
        /// </summary>
        protected override void FormatJsXml(BillData ABillData)
        {
            base.FormatJsXml(ABillData);

            StringBuilder FJsSB = new StringBuilder();
            if (FMulSettledData.Count > 0)
            {
                // The Root wrapper is opened only after the Count check, so FJsXml ends up either
                // as a full document or not assigned by this method.
                FJsSB.Append("<Root>");

                for (int i = 0; i < FMulSettledData.Count; i++)
                {
                    // Elements must be TSettledRecord; the direct cast throws InvalidCastException
                    // for any other type in the list.
                    TSettledRecord FSettledRecord = (TSettledRecord)FMulSettledData[i];
                    //表体1
                    FJsSB.Append("<Record ");
                    FJsSB.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", FSettledRecord.RowNo, " "));
                    FJsSB.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", FSettledRecord.DlyOrder, " "));            //分录号
                    FJsSB.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", FSettledRecord.ATypeId, " "));			    //科目
                    // The total is written exactly as the settled record holds it, without the
                    // sign flip that product rows get in FormatNewXml and FormatModifyXml.
                    FJsSB.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", FSettledRecord.Total, " "));			    //金额
                    FJsSB.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", FSettledRecord.freedom01, " "));		//供应链表头
                    FJsSB.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", FSettledRecord.freedom02, " "));		//供应链表头
                    FJsSB.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", FSettledRecord.freedom03, " "));		//供应链表头
                    FJsSB.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", FSettledRecord.freedom04, " "));		//供应链表头
                    FJsSB.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", FSettledRecord.freedom05, " "));		//供应链表头
                    FJsSB.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", FSettledRecord.freedom06, " "));		//供应链表头
                    FJsSB.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", FSettledRecord.freedom07, " "));		//供应链表头
                    FJsSB.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", FSettledRecord.freedom08, " "));		//供应链表头
                    FJsSB.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", FSettledRecord.freedom09, " "));		//供应链表头
                    FJsSB.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", FSettledRecord.freedom10, " "));		//供应链表头
                    FJsSB.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", FSettledRecord.freedom11, " "));		//供应链表头
                    FJsSB.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", FSettledRecord.freedom12, " "));		//供应链表头
                    FJsSB.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", FSettledRecord.freedom13, " "));		//供应链表头
                    FJsSB.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", FSettledRecord.freedom14.ToString("0.00000000"), " "));		//供应链表头
                    FJsSB.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", FSettledRecord.freedom15.ToString("0.00000000"), " "));		//供应链表头
                    FJsSB.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", FSettledRecord.freedom16.ToString("0.00000000"), " "));		//供应链表头
                    FJsSB.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", FSettledRecord.freedomdatedif, " "));		//自定义日期
                    FJsSB.Append("/>");
                }

                FJsSB.Append("</Root>");
                // Assigned inside the Count check, so an empty list leaves FJsXml unassigned by
                // this method.
                FJsXml = FJsSB.ToString();
            }
        }

        /// <summary>
        /// Builds only the three write-back documents; no detail XML is built here, and the base
        /// call runs first. Each record undoes what FormatNewXml wrote for the same row.
        /// To-quantity and out-quantity records carry -qty. Commission records carry positive qty
        /// and discounttotal.
        /// </summary>
        protected override void FormatDeleteXml(BillData ABillData)
        {
            base.FormatDeleteXml(ABillData);

            StringBuilder FToQtySB = new StringBuilder();
            StringBuilder FOutQtySB = new StringBuilder();
            StringBuilder FCommissionSB = new StringBuilder();

            bool FIsToQtyXml = false;
            bool FIsOutQtyXml = false;

            FToQtySB.Append("<Root>");
            FOutQtySB.Append("<Root>");
            FCommissionSB.Append("<Root>");

            foreach (BillDetail FDetail in ABillData.Details)
            {

                #region 在途量回写

                if (FDetail.sourcedlyorder != 0)
                {
                    FIsToQtyXml = true;

                    // A row of qty 5 on a source line sends -5 here, against the 5 that
                    // FormatNewXml sends for the same row.
                    AppendOrderRecord(FToQtySB, FDetail, -1 * FDetail.qty);
                }

                #endregion

                #region 可用量回写

                if (FDetail.indlyorder != 0)
                {
                    FIsOutQtyXml = true;

                    // Same key as the out-quantity record written on add, with the quantity
                    // negated, so the two cancel for the same in-document line.
                    FOutQtySB.Append("<Record ");
                    FOutQtySB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FDetail.ptypeid, " "));
                    FOutQtySB.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", FDetail.indlyorder, " "));
                    FOutQtySB.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", FDetail.invchtype, " "));
                    FOutQtySB.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", FDetail.invchcode, " "));
                    FOutQtySB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", -1 * FDetail.qty, " "));
                    FOutQtySB.Append("/>");
                }

                #endregion

                #region 扣点结算回写

                // The keys match the commission record in FormatNewXml and only the sign differs:
                // qty 5 with discounttotal 45 is written as 5 and 45, against the -5 and -45
                // written on add.
                FCommissionSB.Append("<Record ");
                FCommissionSB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FDetail.ptypeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", FDetail.blockno, " "));
                FCommissionSB.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", FDetail.prodate, " "));
                FCommissionSB.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", FDetail.ftypeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", FDetail.stypeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", FDetail.c3typeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", FDetail.c4typeid, " "));
                FCommissionSB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", FDetail.qty, " "));
                FCommissionSB.Append(ReplaceSpecialChar("SettleTotal=\"{0}\"{1}", FDetail.discounttotal, " "));

                FCommissionSB.Append("/>");

                #endregion
            }
            // The closing tags are added even when no record was appended, so any string that is
            // assigned is a complete Root document.
            FToQtySB.Append("</Root>");
            FOutQtySB.Append("</Root>");
            FCommissionSB.Append("</Root>");

            if (FIsToQtyXml) FToQtyXml = FToQtySB.ToString();
            if (FIsOutQtyXml) FOutQtyXml = FOutQtySB.ToString();
            // The commission string is always replaced, so with no rows it becomes <Root></Root>.
            // The write-back strings keep their earlier values when no row was linked.
            FCommissionXml = FCommissionSB.ToString();
        }

        /// <summary>
        /// Builds only the detail XML, with unnegated values, and appends one extra record per
        /// settled entry in FMulSettledData after the product rows. Draft records include fields
        /// the other writers leave out: ATypeID, MTypeID, Position, Position2 and DifAtype.
        /// ProjectID comes from each row rather than the bill. No write-back or commission XML is
        /// produced here.
        /// </summary>
        protected override void FormatDraftXml(BillData ABillData)
        {
            base.FormatDraftXml(ABillData);

            StringBuilder FDetailSB = new StringBuilder();
            FDetailSB.Append("<Root>");
            foreach (BillDetail FDetail in ABillData.Details)
            {
                #region 单据明细

                FDetailSB.Append("<Record ");
                FDetailSB.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", FDetail.rowNo, " "));
                FDetailSB.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                FDetailSB.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));     //业务类型
                FDetailSB.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));     //单据日期
                FDetailSB.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));     //会计期间
	            FDetailSB.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", FDetail.atypeid, " "));     //科目
                FDetailSB.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));     //往来单位
                FDetailSB.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));     //职员
                FDetailSB.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", FDetail.ktypeid, " "));     //仓库
                FDetailSB.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", FDetail.ktypeid2, " "));     //仓库2
                FDetailSB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", FDetail.ptypeid, " "));     //存货
                FDetailSB.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", FDetail.projectid, " "));     //工程  单据级
                FDetailSB.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", FDetail.mtypeid, " "));     //付款方式2

                FDetailSB.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));     //职员2
                FDetailSB.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", FDetail.position, " "));     //库位1
                FDetailSB.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", FDetail.position2, " "));     //库位2
                // The DifAtype attribute is filled from the row's orec value.
                FDetailSB.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", FDetail.orec, " "));     //损溢
                FDetailSB.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", FDetail.blockno, " "));     //物料批号
                FDetailSB.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", FDetail.prodate, " "));     //物料生产日期
                FDetailSB.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", FDetail.costmode, " "));     //计价方式
                FDetailSB.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", FDetail.sourcevchcode, " "));     //单据来源单号
                FDetailSB.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", FDetail.sourcevchtype, " "));     //单据来源类型
                FDetailSB.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", FDetail.sourcedlyorder, " "));     //单据来源分录号
                FDetailSB.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", FDetail.unit, " "));     //单位

                #region 数量
                // Values keep the sign the row holds, so qty 5 goes out as Qty="5", unlike the -5
                // written by FormatNewXml; the same holds for every amount in this record.
                FDetailSB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", FDetail.qty, " "));     //主数量
                FDetailSB.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", FDetail.price.ToString("0.000000"), " "));     //单价
                FDetailSB.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", FDetail.total, " "));     //金额
                FDetailSB.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", FDetail.discount, " "));     //折扣
                FDetailSB.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", FDetail.discountprice.ToString("0.000000"), " "));     //折扣价
                FDetailSB.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", FDetail.discounttotal, " "));     //金额
                FDetailSB.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", FDetail.tax, " "));     //税率
                FDetailSB.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", FDetail.taxprice.ToString("0.000000"), " "));     //含税单价
                FDetailSB.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", FDetail.taxtotal, " "));     //价税合计
                FDetailSB.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", FDetail.tax_total, " "));     //金额
                FDetailSB.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", FDetail.qty2, " "));     //数量2
                FDetailSB.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", FDetail.invoicetotal, " "));     //开票金额
                FDetailSB.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", FDetail.comment, " "));     //备注
                FDetailSB.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", FDetail.usedtype, " "));     //使用方式
                FDetailSB.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", FDetail.pdetail, " "));     //对应货品行号
                FDetailSB.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", FDetail.ftypeid, " "));     //自定义字段1
                FDetailSB.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", FDetail.stypeid, " "));     //自定义字段2
                FDetailSB.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", FDetail.c3typeid, " "));     //自定义字段3
                FDetailSB.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", FDetail.c4typeid, " "));     //自定义字段4
                FDetailSB.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", FDetail.qtyother, " "));     //扣点数量
                FDetailSB.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", FDetail.wtypeid, " "));     //维修项目
                FDetailSB.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", FDetail.dlyorder, " "));     //分录号
                #endregion

                #region 供应链表头

                FDetailSB.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", FDetail.freedom01, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", FDetail.freedom02, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", FDetail.freedom03, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", FDetail.freedom04, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", FDetail.freedom05, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", FDetail.freedom06, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", FDetail.freedom07, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", FDetail.freedom08, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", FDetail.freedom09, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", FDetail.freedom10, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", FDetail.freedom11, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", FDetail.freedom12, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", FDetail.freedom13, " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", FDetail.freedom14.ToString("0.00000000"), " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", FDetail.freedom15.ToString("0.00000000"), " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", FDetail.freedom16.ToString("0.00000000"), " "));     //供应链表头
                FDetailSB.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", FDetail.freedomdatedif, " "));     //自定义日期
                #endregion

                #region 进销存
                FDetailSB.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", FDetail.innumber, " "));     //进销存
                FDetailSB.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", FDetail.invchcode, " "));     //进销存
                FDetailSB.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", FDetail.invchtype, " "));     //进销存类型
                FDetailSB.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", FDetail.indlyorder, " "));     //进销存分录号
                FDetailSB.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", FDetail.offerqty, " "));     //供应量
                #endregion


                FDetailSB.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", FDetail.requiredate, " "));     //要求完工日期
                FDetailSB.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", FDetail.workhour, " "));     //作业工时
                FDetailSB.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", FDetail.sourcevchcode2, " "));     //单据来源单号2
                FDetailSB.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", FDetail.sourcevchtype2, " "));     //单据来源类型2
                FDetailSB.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", FDetail.workgroupid, " "));     //班组编号
                FDetailSB.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", FDetail.workplanvchcode, " "));     //生产计划单号
                FDetailSB.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", FDetail.finishdate, " "));     //完工日期
                FDetailSB.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", FDetail.leveal, " "));     //级次
                FDetailSB.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", FDetail.processtypeid, " "));     //工序
                FDetailSB.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", FDetail.nextprocesstypeid, " "));     //下一工序
                FDetailSB.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", FDetail.compact, " "));     //合同编号
                FDetailSB.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", FDetail.currentstep, " "));     //当前步
                FDetailSB.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", FDetail.allsteps, " "));     //总步
                FDetailSB.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", FDetail.datebegin, " "));     //生产开始时间
                FDetailSB.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", FDetail.timestamp, " "));     //时间戳
                FDetailSB.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", FDetail.fixid, " "));     //排产标记
                FDetailSB.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", FDetail.bomtype, " "));     //BOM类型
                FDetailSB.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", FDetail.refill, " "));     //补料
                FDetailSB.Append(ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", FDetail.pricetracesign, " "));     //价格追溯标志
                FDetailSB.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", FDetail.detailsign, " "));     //明细返回标志
                // Product rows are closed before any settled record is appended, so the settled
                // records always follow all product rows inside the same Root.
                FDetailSB.Append("/>");

                #endregion
            }

            //将结算项添加到结算单上来
            for (int i = 0; i < FMulSettledData.Count; i++)
            {
                // Each settled entry becomes a detail record in the same Root as the product rows.
                // RowNo and Dlyorder come from the settled record, and the header fields come from
                // the bill, as for product rows.
                TSettledRecord FSettledRecord = (TSettledRecord)FMulSettledData[i];
                //表体1
                FDetailSB.Append("<Record ");
                FDetailSB.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", FSettledRecord.RowNo, " "));

                FDetailSB.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
                FDetailSB.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));     //业务类型
                FDetailSB.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));     //单据日期
                FDetailSB.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));			    //会计期间
	            FDetailSB.Append(ReplaceSpecialChar("ATypeID=\"{0}\"{1}", FSettledRecord.ATypeId, " "));		//科目
                FDetailSB.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));			//往来单位
                FDetailSB.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));		//职员
                // Product, warehouse, batch and link fields are written as empty strings or zeros,
                // so settled records carry the same attribute set as product rows while holding
                // only identity, account, amount and supply-chain values.
                FDetailSB.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", "", " "));		//仓库
                FDetailSB.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", "", " "));		//仓库2
                FDetailSB.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", "", " "));		//存货
                FDetailSB.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", "", " "));		//工程  单据级
                FDetailSB.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", "", " "));		//付款方式2
                FDetailSB.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));    //职员2
                FDetailSB.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", "", " "));		//库位1
                FDetailSB.Append(ReplaceSpecialChar("Position2=\"{0}\"{1}", "", " "));		//库位2
                FDetailSB.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", 0, " "));		//损溢
                FDetailSB.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", "", " "));		//物料批号
                FDetailSB.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", "", " "));		//物料生产日期
                FDetailSB.Append(ReplaceSpecialChar("CostMode=\"{0}\"{1}", 0, " "));		//计价方式
                FDetailSB.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", 0, " "));		//单据来源单号
                FDetailSB.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", 0, " "));		//单据来源类型
                FDetailSB.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", 0, " "));		//单据来源分录号
                // Unit and Discount are fixed at 1 and UsedType at 2 for settled records; product
                // rows carry their own unit, discount and usedtype values.
                FDetailSB.Append(ReplaceSpecialChar("Unit=\"{0}\"{1}", 1, " "));		//单位

                #region 数量
                FDetailSB.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", 0, " "));			//主数量
                FDetailSB.Append(ReplaceSpecialChar("Price=\"{0}\"{1}", 0, " "));		//单价
                // The settled Total is written unchanged into Total, DiscountTotal and Tax_Total,
                // while Qty, Price and TaxTotal stay 0. A settled total of 30 gives Total="30",
                // DiscountTotal="30", Tax_Total="30" and TaxTotal="0".
                FDetailSB.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", FSettledRecord.Total, " "));			//金额
                FDetailSB.Append(ReplaceSpecialChar("Discount=\"{0}\"{1}", 1, " "));		//折扣
                FDetailSB.Append(ReplaceSpecialChar("DiscountPrice=\"{0}\"{1}", 0, " "));		//折扣价
                FDetailSB.Append(ReplaceSpecialChar("DiscountTotal=\"{0}\"{1}", FSettledRecord.Total, " "));		//金额
                FDetailSB.Append(ReplaceSpecialChar("Tax=\"{0}\"{1}", 0, " "));		//税率
                FDetailSB.Append(ReplaceSpecialChar("TaxPrice=\"{0}\"{1}", 0, " "));		//含税单价
                FDetailSB.Append(ReplaceSpecialChar("TaxTotal=\"{0}\"{1}", 0, " "));		//价税合计
                FDetailSB.Append(ReplaceSpecialChar("Tax_Total=\"{0}\"{1}", FSettledRecord.Total, " "));		//金额
                FDetailSB.Append(ReplaceSpecialChar("Qty2=\"{0}\"{1}", 0, " "));		//数量2
                FDetailSB.Append(ReplaceSpecialChar("InvoceTotal=\"{0}\"{1}", 0, " "));		//开票金额
                FDetailSB.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", "", " "));		//备注
                FDetailSB.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", 2, " "));		//使用方式
                FDetailSB.Append(ReplaceSpecialChar("Pdetail=\"{0}\"{1}", 0, " "));		//对应货品行号
                FDetailSB.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", "", " "));		//自定义字段1
                FDetailSB.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", "", " "));		//自定义字段2
                FDetailSB.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", "", " "));		//自定义字段3
                FDetailSB.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", "", " "));		//自定义字段4
                FDetailSB.Append(ReplaceSpecialChar("QtyOther=\"{0}\"{1}", 0, " "));		//扣点数量
                FDetailSB.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", "", " "));		//维修项目
                FDetailSB.Append(ReplaceSpecialChar("Dlyorder=\"{0}\"{1}", FSettledRecord.DlyOrder, " "));		//分录号
                #endregion

                #region 供应链表头

                FDetailSB.Append(ReplaceSpecialChar("Freedom01=\"{0}\"{1}", FSettledRecord.freedom01, " "));		//供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom02=\"{0}\"{1}", FSettledRecord.freedom02, " "));		//供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom03=\"{0}\"{1}", FSettledRecord.freedom03, " "));		//供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom04=\"{0}\"{1}", FSettledRecord.freedom04, " "));		//供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom05=\"{0}\"{1}", FSettledRecord.freedom05, " "));		//供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom06=\"{0}\"{1}", FSettledRecord.freedom06, " "));		//供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom07=\"{0}\"{1}", FSettledRecord.freedom07, " "));		//供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom08=\"{0}\"{1}", FSettledRecord.freedom08, " "));		//供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom09=\"{0}\"{1}", FSettledRecord.freedom09, " "));		//供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom10=\"{0}\"{1}", FSettledRecord.freedom10, " "));		//供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom11=\"{0}\"{1}", FSettledRecord.freedom11, " "));		//供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom12=\"{0}\"{1}", FSettledRecord.freedom12, " "));		//供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom13=\"{0}\"{1}", FSettledRecord.freedom13, " "));		//供应链表头
                // Same eight-decimal format as the product rows, so Freedom14 to Freedom16 appear
                // in the same form on settled and product records.
                FDetailSB.Append(ReplaceSpecialChar("Freedom14=\"{0}\"{1}", FSettledRecord.freedom14.ToString("0.00000000"), " "));		//供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom15=\"{0}\"{1}", FSettledRecord.freedom15.ToString("0.00000000"), " "));		//供应链表头
                FDetailSB.Append(ReplaceSpecialChar("Freedom16=\"{0}\"{1}", FSettledRecord.freedom16.ToString("0.00000000"), " "));		//供应链表头
                FDetailSB.Append(ReplaceSpecialChar("FreeDomDateDif=\"{0}\"{1}", FSettledRecord.freedomdatedif, " "));		//自定义日期
                #endregion

                #region 进销存
                FDetailSB.Append(ReplaceSpecialChar("InNumber=\"{0}\"{1}", "", " "));		//进销存
                FDetailSB.Append(ReplaceSpecialChar("InVchcode=\"{0}\"{1}", 0, " "));		//进销存
                FDetailSB.Append(ReplaceSpecialChar("InVchtype=\"{0}\"{1}", 0, " "));		//进销存类型
                FDetailSB.Append(ReplaceSpecialChar("InDlyorder=\"{0}\"{1}", 0, " "));		//进销存分录号
                FDetailSB.Append(ReplaceSpecialChar("OfferQty=\"{0}\"{1}", 0, " "));		//供应量
                #endregion

                FDetailSB.Append(ReplaceSpecialChar("RequireDate=\"{0}\"{1}", "", " "));		//要求完工日期
                FDetailSB.Append(ReplaceSpecialChar("WorkHour=\"{0}\"{1}", 0, " "));		//作业工时
                FDetailSB.Append(ReplaceSpecialChar("SourceVchCode2=\"{0}\"{1}", 0, " "));		//单据来源单号2
                FDetailSB.Append(ReplaceSpecialChar("SourceVchType2=\"{0}\"{1}", 0, " "));		//单据来源类型2
                FDetailSB.Append(ReplaceSpecialChar("WorkGroupId=\"{0}\"{1}", "", " "));		//班组编号
                FDetailSB.Append(ReplaceSpecialChar("WorkPlanVchCode=\"{0}\"{1}", 0, " "));		//生产计划单号
                FDetailSB.Append(ReplaceSpecialChar("FinishDate=\"{0}\"{1}", "", " "));		//完工日期
                FDetailSB.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", 0, " "));		//级次
                FDetailSB.Append(ReplaceSpecialChar("ProcessTypeID=\"{0}\"{1}", "", " "));		//工序
                FDetailSB.Append(ReplaceSpecialChar("NextProcessTypeID=\"{0}\"{1}", "", " "));		//下一工序
                FDetailSB.Append(ReplaceSpecialChar("ComPact=\"{0}\"{1}", "", " "));		//合同编号
                FDetailSB.Append(ReplaceSpecialChar("CurrentStep=\"{0}\"{1}", 0, " "));		//当前步
                FDetailSB.Append(ReplaceSpecialChar("AllSteps=\"{0}\"{1}", 0, " "));		//总步
                FDetailSB.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", "", " "));		//生产开始时间
                FDetailSB.Append(ReplaceSpecialChar("TimeStamp=\"{0}\"{1}", 0, " "));		//时间戳
                FDetailSB.Append(ReplaceSpecialChar("FixId=\"{0}\"{1}", "", " "));		//排产标记
                FDetailSB.Append(ReplaceSpecialChar("BomType=\"{0}\"{1}", "", " "));		//BOM类型
                FDetailSB.Append(ReplaceSpecialChar("ReFill=\"{0}\"{1}", 0, " "));		//补料
                FDetailSB.Append(ReplaceSpecialChar("PriceTraceSign=\"{0}\"{1}", 0, " "));		//价格追溯标志
                FDetailSB.Append(ReplaceSpecialChar("DetailSign=\"{0}\"{1}", 0, " "));		//明细返回标志
                FDetailSB.Append("/>");
            }
            // Closed after both loops, so an empty Details collection with an empty settled list
            // still produces a well-formed document.
            FDetailSB.Append("</Root>");

            // FDetailXml is replaced on every draft call; with no product rows and no settled
            // records it becomes <Root></Root>.
            FDetailXml = FDetailSB.ToString();
        }
    }
}
