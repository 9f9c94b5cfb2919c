/*
 * Builds the XML strings a bill is saved with, and keeps back-fill detail rows read from hash
 * objects. FormatAllXml is the entry point: it stores the process type, adjusts vchcode and the
 * unsettled remainder, then calls the header, detail, settlement, delete, draft and serial-number
 * formatters in a set order per process type. Each formatter writes protected string fields that
 * callers read through the properties. In this class the detail, settlement, delete and draft
 * formatters only reset fields, so their content comes from overrides. SetBackDetailData fills
 * FBackBillData, which ClearBack and ReSetBackBillData later reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using System.Text;
namespace CommonClient.Bills.BillsXml
{
    /// <summary>
    /// One instance serves the single voucher type given at construction, and all output stays in
    /// fields between calls, so a formatter that is not run leaves the value from the previous
    /// FormatAllXml in place.
    /// </summary>
    public class BillBaseXml
    {
        /// <summary>
        /// Only read and written through BillState; nothing in this class changes it.
        /// </summary>
        protected TBillState FBillState = TBillState.New;

        /// <summary>
        /// Set at the start of FormatAllXml, before any formatter runs, so an override that reads
        /// it sees the current process type.
        /// </summary>
        protected TBillProcessType FBillProcessType = TBillProcessType.Add;
        /// <summary>
        /// Only its Details list is used here; the list is created in the constructor, so
        /// ClearBack, ReSetBackBillData and SetBackDetailData never meet a null list.
        /// </summary>
        protected BillData  FBackBillData = new BillData();

        /// <summary>
        /// Fixed by the constructor. Types 11 and 26 are handled apart: for them BillTotal is not
        /// overwritten by Total, and TotalZero is computed.
        /// </summary>
        protected int FVchType = 0;
        protected int FVchCode = 0;
        protected int FTimeStamp = 0;
        /// <summary>
        /// Copied from ABillData.appoint on every FormatAllXml call, whatever the process type.
        /// </summary>
        protected int FAppoint = 0;

        protected string FTitleXml = "";                      // 单据表头Xml
        protected string FDetailXml = "";                     // 单据明细Xml
        protected string FJsXml = "";                         // 结算Xml
        protected string FArCancelXml = "";                   // 应收核销Xml
        protected string FApCancelXml = "";                   // 应付核销Xml
        protected string FFeeAllotXml = "";                   // 费用项目分摊Xml
        protected string FExpenseAllotXml = "";               // 费用分摊金额Xml
        protected string FCorrespondXml = "";                 // 对账Xml
        protected string FToQtyXml = "";                      // 订单数量Xml
        protected string FToQtyXml2 = "";                     // 对帐数量Xml
        protected string FOutQtyXml = "";                     // 出库数量Xml
        protected string FStockXml = "";                      // 出库时的库存Xml
        protected string FCommissionXml = "";                 // 销售提成Xml   
        protected string FProduceStockXml = "";               // 生产产品入库单Xml
        protected string FConsignStockXml = "";               // 销售出库单关联入库记录表Xml
        protected string FSerialNoXml = "";                   // 序列号Xml

        protected double FTotalZero = 0;                      // 未核销部分(明细部分)

        /// <summary>
        /// Details must be created here because SetBackDetailData, ClearBack and ReSetBackBillData
        /// all use it without a null check.
        /// </summary>
        public BillBaseXml(int AVchType)
        {
            FVchType = AVchType;
            FBackBillData.Details = new List<BillDetail>();
        }

        public string TitleXml
        {
            get { return FTitleXml; }
        }

        public string DetailXml
        {
            get { return FDetailXml; }
        }

        public string JsXml
        {
            get { return FJsXml; }
        }

        public string ArCancelXml
        {
            get { return FArCancelXml; }
        }

        public string ApCancelXml
        {
            get { return FApCancelXml; }
        }

        public string FeeAllotXml
        {
            get { return FFeeAllotXml; }
        }

        public string ExpenseAllotXml
        {
            get { return FExpenseAllotXml; }
        }

        public string CorrespondXml
        {
            get { return FCorrespondXml; }
        }

        public string ToQtyXml
        {
            get { return FToQtyXml; }
        }

        public string ToQtyXml2
        {
            get { return FToQtyXml2; }
        }

        public string OutQtyXml
        {
            get { return FOutQtyXml; }
        }

        /// <summary>
        /// StockXml and CommissionXml are the only outputs callers can also set; a set value lasts
        /// until the next FormatDetailXml, FormatDeleteXml, FormatDraftXml or ClearXml, all of
        /// which reset both.
        /// </summary>
        public string StockXml
        {
            get { return FStockXml; }
            set { FStockXml = value; }
        }

        public string CommissionXml
        {
            get { return FCommissionXml; }
            set { FCommissionXml = value; }
        }

        public string ProduceStockXml
        {
            get { return FProduceStockXml; }
        }

        public string ConsignStockXml
        {
            get { return FConsignStockXml; }
        }

        public string SerialNoXml
        {
            get { return FSerialNoXml; }
        }

        /// <summary>
        /// Publicly settable; FormatAllXml overwrites it only for voucher types 11 and 26, so for
        /// other types a set value survives formatting.
        /// </summary>
        public double TotalZero
        {
            get { return FTotalZero; }
            set { FTotalZero = value; }
        }

        public TBillState BillState
        {
            get { return FBillState; }
            set { FBillState = value; }
        }

        public int VchCode
        {
            get { return FVchCode; }
            // Publicly settable, but the header is built from the bill's own vchcode, not from
            // this field.
            set { FVchCode = value; }
        }

        public int TimeStamp
        {
            get { return FTimeStamp; }
            set { FTimeStamp = value; }
        }

        /// <summary>
        /// Overwritten from the bill on each FormatAllXml call, so a value set here lasts only
        /// until then.
        /// </summary>
        public int Appoint
        {
            get { return FAppoint; }
            set { FAppoint = value; }
        }

        /// <summary>
        /// 替换特殊符号(需要替换的特殊符号： &  < ' ")
        /// </summary>
        /// <param name="AText">待验证文本</param>
        /// <param name="value">变量</param>
        /// <param name="spaceStr">空格替换变量</param>
        /// <returns>string</returns>
        protected string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            // Only the value is escaped before the placeholders are filled, so the template's own
            // quotes stay as they are. A value of "A&B" becomes "A&amp;B" inside the attribute.
            string AValue = Convert.ToString(value);
            // '&' must be replaced first; doing it after '<' would turn the '&' of the new "&lt;"
            // into "&amp;lt;".
            AValue = AValue.Replace("&", "&amp;");
            AValue = AValue.Replace("<", "&lt;");
            // '>' is left as it is.
            AValue = AValue.Replace("\"", "&quot;");
            // Both double and single quotes are escaped, so the value stays valid whichever quote
            // a template uses; every template in this class uses double quotes.
            AValue = AValue.Replace("'", "&apos;");
            // Slot {0} takes the escaped value and {1} takes spaceStr, which every caller here
            // passes as one space to separate attributes; e.g. the template Qty="{0}"{1} with 2.5
            // gives Qty="2.5" followed by a space. Convert.ToString turns a null value into an
            // empty string and formats numbers and dates with the current culture.
            AText = string.Format(AText, AValue, spaceStr);
            return AText;
        }

        /// <summary>
        /// Appends one source order record (PTypeID, OrderVchcode, OrderDlyorder, Qty) that moves
        /// qty on the source order line the detail was taken from.
        /// </summary>
        protected void AppendOrderRecord(StringBuilder sb, BillDetail detail, double qty)
        {
            // Writes a bare Record element with no Root wrapper, so the caller owns the
            // surrounding <Root> and </Root>.
            sb.Append("<Record ");
            sb.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", detail.ptypeid, " "));
            sb.Append(ReplaceSpecialChar("OrderVchcode=\"{0}\"{1}", detail.sourcevchcode, " "));
            sb.Append(ReplaceSpecialChar("OrderDlyorder=\"{0}\"{1}", detail.sourcedlyorder, " "));
            // The qty argument is written as given, not detail.qty, so the caller decides how much
            // of the source line is moved.
            sb.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", qty, " "));
            sb.Append("/>");
        }

        protected virtual void FormatTitleXml(BillData ABillData)
        {
            // Cleared first, and assigned again only once the whole string is built, so an
            // exception part way through leaves an empty header rather than the previous one.
            FTitleXml = "";
            // Except for voucher types 11 and 26, BillTotal is forced to equal Total, which also
            // changes the caller's BillData. For 11 and 26, FormatAllXml has already stored Total
            // minus BillTotal in FTotalZero before this runs; e.g. total 100 and billtotal 80 give
            // 20.
            if (!FVchType.In(new int[] { 11, 26 })) ABillData.billtotal = ABillData.total;
            
            StringBuilder HSB = new StringBuilder();
            // The header is one Root holding a single Record whose attributes are the bill fields;
            // the XML attribute names on the left do not always match the BillData field they are
            // read from.
            HSB.Append("<Root>");
            HSB.Append("<Record ");
            HSB.Append(ReplaceSpecialChar("Vchcode=\"{0}\"{1}", ABillData.vchcode, " "));
            HSB.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", ABillData.vchtype, " "));
            // Only the bill date gets the fixed pattern yyyy-MM-dd; other dates such as
            // GatheringDate, DateBegin and CloseDate are written through Convert.ToString.
            HSB.Append(ReplaceSpecialChar("Date=\"{0}\"{1}", ABillData.billdate.ToString("yyyy-MM-dd"), " "));
            HSB.Append(ReplaceSpecialChar("Number=\"{0}\"{1}", ABillData.billnumber, " "));
            HSB.Append(ReplaceSpecialChar("Summary=\"{0}\"{1}", ABillData.ndxsummary, " "));
            HSB.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", ABillData.btypeid, " "));
            HSB.Append(ReplaceSpecialChar("ETypeID=\"{0}\"{1}", ABillData.etypeid, " "));
            HSB.Append(ReplaceSpecialChar("KTypeID=\"{0}\"{1}", ABillData.ktypeid, " "));
            HSB.Append(ReplaceSpecialChar("KTypeID2=\"{0}\"{1}", ABillData.ktypeid2, " "));
            HSB.Append(ReplaceSpecialChar("SettleBtypeId=\"{0}\"{1}", ABillData.settlebtypeid, " "));
            HSB.Append(ReplaceSpecialChar("MTypeID=\"{0}\"{1}", ABillData.mtypeid, " "));
            HSB.Append(ReplaceSpecialChar("IfCheck=\"{0}\"{1}", ABillData.atypeid, " "));
            HSB.Append(ReplaceSpecialChar("DifAtype=\"{0}\"{1}", ABillData.difatype, " "));
            HSB.Append(ReplaceSpecialChar("Period=\"{0}\"{1}", ABillData.period, " "));
            HSB.Append(ReplaceSpecialChar("RedWord=\"{0}\"{1}", ABillData.redword, " "));
            HSB.Append(ReplaceSpecialChar("RedOld=\"{0}\"{1}", ABillData.redold, " "));
            HSB.Append(ReplaceSpecialChar("InputNo=\"{0}\"{1}", ABillData.inputno, " "));
            HSB.Append(ReplaceSpecialChar("Draft=\"{0}\"{1}", ABillData.draft, " "));
            HSB.Append(ReplaceSpecialChar("Total=\"{0}\"{1}", ABillData.total, " "));
            HSB.Append(ReplaceSpecialChar("GatheringDate=\"{0}\"{1}", ABillData.gatheringdate, " "));
            HSB.Append(ReplaceSpecialChar("ToDate=\"{0}\"{1}", ABillData.gatheringdate, " "));
            HSB.Append(ReplaceSpecialChar("ProjectID=\"{0}\"{1}", ABillData.projectid, " "));
            HSB.Append(ReplaceSpecialChar("ProjectID2=\"{0}\"{1}", ABillData.projectid2, " "));
            HSB.Append(ReplaceSpecialChar("ETypeID2=\"{0}\"{1}", ABillData.etypeid2, " "));
            HSB.Append(ReplaceSpecialChar("SourceVchcode=\"{0}\"{1}", ABillData.sourcevchcode, " "));
            HSB.Append(ReplaceSpecialChar("SourceVchtype=\"{0}\"{1}", ABillData.sourcevchtype, " "));
            HSB.Append(ReplaceSpecialChar("SourceDlyorder=\"{0}\"{1}", ABillData.sourcedlyorder, " "));
            HSB.Append(ReplaceSpecialChar("SourceTimeStamp=\"{0}\"{1}", ABillData.sourcetimestamp, " "));
            HSB.Append(ReplaceSpecialChar("BillTotal=\"{0}\"{1}", ABillData.billtotal, " "));
            HSB.Append(ReplaceSpecialChar("WTypeID=\"{0}\"{1}", ABillData.wtypeid, " "));
            HSB.Append(ReplaceSpecialChar("Compact=\"{0}\"{1}", ABillData.compact, " "));
            HSB.Append(ReplaceSpecialChar("UserDefined01=\"{0}\"{1}", ABillData.userdefined01, " "));
            HSB.Append(ReplaceSpecialChar("UserDefined02=\"{0}\"{1}", ABillData.userdefined02, " "));
            HSB.Append(ReplaceSpecialChar("UserDefined03=\"{0}\"{1}", ABillData.userdefined03, " "));
            HSB.Append(ReplaceSpecialChar("UserDefined04=\"{0}\"{1}", ABillData.userdefined04, " "));
            HSB.Append(ReplaceSpecialChar("UserDefined05=\"{0}\"{1}", ABillData.userdefined05, " "));
            HSB.Append(ReplaceSpecialChar("UserDefined06=\"{0}\"{1}", ABillData.userdefined06, " "));
            HSB.Append(ReplaceSpecialChar("UserDefined07=\"{0}\"{1}", ABillData.userdefined07, " "));
            HSB.Append(ReplaceSpecialChar("UserDefined08=\"{0}\"{1}", ABillData.userdefined08, " "));
            HSB.Append(ReplaceSpecialChar("UserDefined09=\"{0}\"{1}", ABillData.userdefined09, " "));
            HSB.Append(ReplaceSpecialChar("UserDefined10=\"{0}\"{1}", ABillData.userdefined10, " "));
            HSB.Append(ReplaceSpecialChar("UserDefined11=\"{0}\"{1}", ABillData.userdefined11, " "));
            HSB.Append(ReplaceSpecialChar("UserDefined12=\"{0}\"{1}", ABillData.userdefined12, " "));
            HSB.Append(ReplaceSpecialChar("UserDefined13=\"{0}\"{1}", ABillData.userdefined13, " "));
            // These three are written with eight decimals, e.g. 1.5 gives 1.50000000, while the
            // other user-defined fields are written as they are.
            HSB.Append(ReplaceSpecialChar("UserDefined14=\"{0}\"{1}", ABillData.userdefined14.ToString("0.00000000"), " "));
            HSB.Append(ReplaceSpecialChar("UserDefined15=\"{0}\"{1}", ABillData.userdefined15.ToString("0.00000000"), " "));
            HSB.Append(ReplaceSpecialChar("UserDefined16=\"{0}\"{1}", ABillData.userdefined16.ToString("0.00000000"), " "));
            HSB.Append(ReplaceSpecialChar("MatchQty=\"{0}\"{1}", ABillData.matchqty, " "));
            HSB.Append(ReplaceSpecialChar("AuditLeveal=\"{0}\"{1}", ABillData.auditleveal, " "));
            HSB.Append(ReplaceSpecialChar("BTypeID2=\"{0}\"{1}", ABillData.btypeid2, " "));
            HSB.Append(ReplaceSpecialChar("Appoint=\"{0}\"{1}", ABillData.appoint, " "));
            HSB.Append(ReplaceSpecialChar("NoteCode=\"{0}\"{1}", ABillData.notecode, " "));
            HSB.Append(ReplaceSpecialChar("isPreARAP=\"{0}\"{1}", ABillData.prearap, " "));
            HSB.Append(ReplaceSpecialChar("SettleType=\"{0}\"{1}", ABillData.settletype, " "));
            HSB.Append(ReplaceSpecialChar("CancelType=\"{0}\"{1}", ABillData.canceltype, " "));
            HSB.Append(ReplaceSpecialChar("Acc=\"{0}\"{1}", ABillData.attach, " "));
            HSB.Append(ReplaceSpecialChar("BillType=\"{0}\"{1}", ABillData.billtype, " "));
            HSB.Append(ReplaceSpecialChar("InvoiceNumber=\"{0}\"{1}", ABillData.invoicenumber, " "));
            HSB.Append(ReplaceSpecialChar("SourceVchname=\"{0}\"{1}", ABillData.sourcevchname, " "));
            HSB.Append(ReplaceSpecialChar("SourceNumber=\"{0}\"{1}", ABillData.sourcenumber, " "));
            HSB.Append(ReplaceSpecialChar("PlanVchType=\"{0}\"{1}", ABillData.planvchtype, " "));
            HSB.Append(ReplaceSpecialChar("DateBegin=\"{0}\"{1}", ABillData.datebegin, " "));
            HSB.Append(ReplaceSpecialChar("DateEnd=\"{0}\"{1}", ABillData.dateend, " "));
            HSB.Append(ReplaceSpecialChar("ManHour=\"{0}\"{1}", ABillData.manhour, " "));
            HSB.Append(ReplaceSpecialChar("Leveal=\"{0}\"{1}", ABillData.leveal, " "));
            HSB.Append(ReplaceSpecialChar("NormCost=\"{0}\"{1}", ABillData.normcost, " "));
            HSB.Append(ReplaceSpecialChar("CloseDate=\"{0}\"{1}", ABillData.closedate, " "));
            HSB.Append(ReplaceSpecialChar("IsQMCheck=\"{0}\"{1}", ABillData.isqmcheck, " "));
            // The last three attributes come from GlobalStaticParams, the current operator and
            // logon date, not from the bill data.
            HSB.Append(ReplaceSpecialChar("ModifyPerson=\"{0}\"{1}", GlobalStaticParams.CurrOperatorName, " "));
            HSB.Append(ReplaceSpecialChar("ModifyPersonID=\"{0}\"{1}", GlobalStaticParams.CurrOperatorId, " "));
            HSB.Append(ReplaceSpecialChar("LogOnDate=\"{0}\"{1}", GlobalStaticParams.CurrLogOnDate, " "));
            HSB.Append("/>");
            HSB.Append("</Root>");
            FTitleXml = HSB.ToString();
        }

        // 表身数据Xml格式化编辑
        protected virtual void FormatDetailXml(BillData ABillData)
        {
            // The base version only empties the eleven detail-related outputs, which overrides
            // fill. It leaves TitleXml, JsXml and SerialNoXml alone because they have their own
            // formatters.
            FDetailXml = "";
            FToQtyXml = "";
            FToQtyXml2 = "";
            FOutQtyXml = "";
            FStockXml = "";
            FCommissionXml = "";
            FArCancelXml = "";
            FApCancelXml = "";
            FFeeAllotXml = "";
            FExpenseAllotXml = "";
            FCorrespondXml = "";
        }

        // 结算Xml格式化编辑
        protected virtual void FormatJsXml(BillData ABillData)
        {
            // Empty in the base version. The Draft branch of FormatAllXml does not call it, so
            // after a draft pass JsXml keeps whatever it held before.
            FJsXml = "";
        }

        // 删除Xml格式化编辑
        protected virtual void FormatDeleteXml(BillData ABillData)
        {
            // Resets seven outputs. Unlike FormatDetailXml it keeps ArCancelXml, ApCancelXml,
            // FeeAllotXml and ExpenseAllotXml, which hold their earlier values after a Red, Modify
            // or Delete pass unless an override changes them.
            FDetailXml = "";
            FToQtyXml = "";
            FToQtyXml2 = "";
            FOutQtyXml = "";
            FStockXml = "";
            FCommissionXml = "";
            FCorrespondXml = "";
        }

        // 草稿Xml格式化编辑
        protected virtual void FormatDraftXml(BillData ABillData)
        {
            // Resets the same eleven outputs as FormatDetailXml plus SerialNoXml; FormatAllXml
            // calls FormatSerialNoXml right after, which rebuilds it.
            FDetailXml = "";
            FToQtyXml = "";
            FToQtyXml2 = "";
            FOutQtyXml = "";
            FStockXml = "";
            FCommissionXml = "";
            FArCancelXml = "";
            FApCancelXml = "";
            FFeeAllotXml = "";
            FExpenseAllotXml = "";
            FCorrespondXml = "";
            FSerialNoXml = "";
        }

        /// <summary>
        /// 序列号Xml格式化编辑
        /// </summary>
        /// <param name="ASerialNoData">序列号集合</param>
        /// <param name="ABillData">单据数据集</param>
        protected virtual void FormatSerialNoXml(List<TBillSerialInfo> ASerialNoData, BillData ABillData)
        {
            FSerialNoXml = "";
            // An empty list leaves SerialNoXml as an empty string, not an empty <Root></Root>; a
            // null list throws here on Count.
            if (ASerialNoData.Count > 0)
            {
                StringBuilder HSB = new StringBuilder();
                HSB.Append("<Root>");
                // Each serial entry becomes one Record, so entries of several detail rows share
                // one Root; VchCode and Draft come from the bill for every record, and the other
                // attributes come from the entry itself.
                foreach (TBillSerialInfo iSerialData in ASerialNoData)
                {
                    HSB.Append("<Record ");
                    HSB.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", iSerialData.RowNo, " "));
                    HSB.Append(ReplaceSpecialChar("VchCode=\"{0}\"{1}", ABillData.vchcode, " "));
                    HSB.Append(ReplaceSpecialChar("Vchtype=\"{0}\"{1}", iSerialData.VchType, " "));
                    HSB.Append(ReplaceSpecialChar("DlyOrder=\"{0}\"{1}", iSerialData.DlyOrder, " "));
                    HSB.Append(ReplaceSpecialChar("PtypeId=\"{0}\"{1}", iSerialData.PtypeId, " "));
                    HSB.Append(ReplaceSpecialChar("KtypeId=\"{0}\"{1}", iSerialData.KtypeId, " "));
                    HSB.Append(ReplaceSpecialChar("Custom1=\"{0}\"{1}", iSerialData.Custom1, " "));
                    HSB.Append(ReplaceSpecialChar("Custom2=\"{0}\"{1}", iSerialData.Custom2, " "));
                    HSB.Append(ReplaceSpecialChar("Custom3=\"{0}\"{1}", iSerialData.Custom3, " "));
                    HSB.Append(ReplaceSpecialChar("Custom4=\"{0}\"{1}", iSerialData.Custom4, " "));
                    HSB.Append(ReplaceSpecialChar("BlockNo=\"{0}\"{1}", iSerialData.BlockNo, " "));
                    HSB.Append(ReplaceSpecialChar("ProDate=\"{0}\"{1}", iSerialData.ProDate, " "));
                    HSB.Append(ReplaceSpecialChar("Position=\"{0}\"{1}", iSerialData.Position, " "));
                    HSB.Append(ReplaceSpecialChar("SN=\"{0}\"{1}", iSerialData.SN, " "));
                    HSB.Append(ReplaceSpecialChar("InOut=\"{0}\"{1}", iSerialData.InOut, " "));
                    HSB.Append(ReplaceSpecialChar("Draft=\"{0}\"{1}", ABillData.draft, " "));
                    HSB.Append(ReplaceSpecialChar("Comment=\"{0}\"{1}", iSerialData.Comment, " "));
                    HSB.Append(ReplaceSpecialChar("UsedType=\"{0}\"{1}", iSerialData.UsedType, " "));
                    HSB.Append(ReplaceSpecialChar("SourceVchCode=\"{0}\"{1}", iSerialData.SourceVchCode, " "));
                    HSB.Append(ReplaceSpecialChar("SourceVchType=\"{0}\"{1}", iSerialData.SourceVchType, " "));
                    HSB.Append(ReplaceSpecialChar("SourceDlyOrder=\"{0}\"{1}", iSerialData.SourceDlyOrder, " "));
                    HSB.Append("/>");
                }
                HSB.Append("</Root>");
                FSerialNoXml = HSB.ToString();
            }
        }

        /// <summary>
        /// A process type matched by none of the branches formats nothing; only FBillProcessType,
        /// FAppoint and, for types 11 and 26, FTotalZero change.
        /// </summary>
        public virtual void FormatAllXml(TBillProcessType ABillProcessType, BillData ABillData, List<TBillSerialInfo> ASerialData)
        {
            FBillProcessType = ABillProcessType;
            // A New bill is written with vchcode 0 in the header and serial records; this also
            // changes the caller's BillData.
            if (ABillProcessType == TBillProcessType.New) ABillData.vchcode = 0;
            // Must run before FormatTitleXml, which would otherwise have made BillTotal equal
            // Total for other types; e.g. total 100 and billtotal 80 give 20. For other types
            // FTotalZero is not touched.
            if (FVchType.In(new int[]{11,26})) FTotalZero = ABillData.total - ABillData.billtotal;
            FAppoint = ABillData.appoint;
            // Add, Alter and New build the full set: header, detail, settlement and serial
            // numbers.
            if (ABillProcessType == TBillProcessType.Add || ABillProcessType == TBillProcessType.Alter || ABillProcessType == TBillProcessType.New)
            {
                FormatTitleXml(ABillData);
                FormatDetailXml(ABillData);
                FormatJsXml(ABillData);
                FormatSerialNoXml(ASerialData,ABillData);                
            }
            else if (ABillProcessType == TBillProcessType.Red)
            {
                // Red uses the delete formatter and skips serial numbers, so SerialNoXml keeps its
                // earlier value.
                FormatTitleXml(ABillData);
                FormatDeleteXml(ABillData);
                FormatJsXml(ABillData);
            }
            else if (ABillProcessType == TBillProcessType.Modify || ABillProcessType == TBillProcessType.Delete)
            {
                // Modify and Delete run the same steps as Red and also rebuild SerialNoXml.
                FormatTitleXml(ABillData);
                FormatDeleteXml(ABillData);
                FormatJsXml(ABillData);
                FormatSerialNoXml(ASerialData, ABillData);
            }
            else if (ABillProcessType == TBillProcessType.Draft)
            {
                // Draft builds header, draft and serial output only, with no settlement pass.
                FormatTitleXml(ABillData);
                FormatDraftXml(ABillData);
                FormatSerialNoXml(ASerialData, ABillData);
            }
        }

        // 清除Xml数据及回填数据集
        public virtual void Clear()
        {
            // XML first, then the back-fill rows; neither step touches VchCode, TimeStamp,
            // Appoint, BillState or TotalZero.
            ClearXml();
            ClearBack();
        }

        // 清除Xml数据
        public virtual void ClearXml()
        {
            // Empties fourteen outputs; ProduceStockXml and ConsignStockXml are not among them.
            FTitleXml = "";
            FDetailXml = "";
            FJsXml = "";
            FArCancelXml = "";
            FApCancelXml = "";
            FFeeAllotXml = "";
            FExpenseAllotXml = "";
            FCorrespondXml = "";
            FToQtyXml = "";
            FToQtyXml2 = "";
            FOutQtyXml = "";
            FStockXml = "";
            FCommissionXml = "";
            FSerialNoXml = "";
        }

        // 清除回填数据集
        public virtual void ClearBack()
        {
            // Only the list is emptied; the BillData object and its list stay the same instances.
            FBackBillData.Details.Clear();
        }

        protected void ReSetBackBillData()
        {
            // Sets compared to 0 on every back-fill row and touches no other field; with no rows
            // it does nothing.
            for (int i = 0; i < FBackBillData.Details.Count; i++)
            {
                FBackBillData.Details[i].compared = 0;
            }
        }

        // 取回填数据
        public void SetBackDetailData(params IList[] detailDatas)
        {
            // Earlier rows are dropped first, so each call replaces the back-fill data rather than
            // adding to it.
            FBackBillData.Details.Clear();
            // Rows from all lists are joined in argument order and a null list is skipped; e.g.
            // (listA, null, listB) with 2 and 3 rows yields 5 rows.
            for (int i = 0; i < detailDatas.Length; i++)
            {
                if (detailDatas[i] != null)
                {
                    foreach (object objVal in detailDatas[i])
                    {
                        // Each item must be a HashObject: the as-cast gives null for anything
                        // else, and the next line then throws.
                        IHashObject obj = objVal as HashObject;
                        BillDetail tmp = new BillDetail();
                        // vchcode is read directly rather than through GetHashValue; every other
                        // field comes from SetAllBackDetail.
                        tmp.vchcode = obj.GetValue<int>("vchcode", 0);

                        SetAllBackDetail(obj, tmp);
                        FBackBillData.Details.Add(tmp);
                    }
                }
            }
            // Runs once after all rows are collected, with the voucher type and the whole
            // back-fill data, even when no rows were read.
            HookObject.HookBillBackDetailData(FVchType, FBackBillData);
        }

        /// <summary>
        /// A key missing from the hash leaves the field at the default given here: an empty string
        /// for ids and text, 0 for numbers, and 1 for unit and usedtype.
        /// </summary>
        private void SetAllBackDetail(IHashObject obj, BillDetail detailData)
        {
            detailData.atypeid = GetHashValue<string>(obj, "atypeid", "");
            detailData.btypeid = GetHashValue<string>(obj, "btypeid", "");
            detailData.etypeid = GetHashValue<string>(obj, "etypeid", "");
            detailData.ktypeid = GetHashValue<string>(obj, "ktypeid", "");
            // ktypeid2 alone falls back to the value the fresh BillDetail already holds rather
            // than to a literal.
            detailData.ktypeid2 = GetHashValue<string>(obj, "ktypeid2", detailData.ktypeid2);
            detailData.ptypeid = GetHashValue<string>(obj, "ptypeid", "");
            detailData.wtypeid = GetHashValue<string>(obj, "wtypeid", "");
            detailData.projectid = GetHashValue<string>(obj, "projectid", "");
            detailData.sourcevchcode = GetHashValue<int>(obj, "sourcevchcode", 0);
            detailData.sourcevchtype = GetHashValue<int>(obj, "sourcevchtype", 0);
            detailData.sourcedlyorder = GetHashValue<int>(obj, "sourcedlyorder", 0);
            detailData.unit = GetHashValue<int>(obj, "unit", 1);
            detailData.qty = GetHashValue<double>(obj, "qty", 0.0);
            detailData.discount = GetHashValue<double>(obj, "discount", 0.0);
            detailData.discounttotal = GetHashValue<double>(obj, "discounttotal", 0.0);
            detailData.total = GetHashValue<double>(obj, "total", 0.0);
            detailData.taxtotal = GetHashValue<double>(obj, "taxtotal", 0.0);
            detailData.costtotal = GetHashValue<double>(obj, "costtotal", 0.0);
            detailData.tax = GetHashValue<double>(obj, "tax", 0.0);
            detailData.tax_total = GetHashValue<double>(obj, "tax_total", 0.0);
            detailData.invoicetotal = GetHashValue<double>(obj, "invoicetotal", 0.0);
            detailData.taxprice = GetHashValue<double>(obj, "taxprice", 0.0);
            detailData.price = GetHashValue<double>(obj, "price", 0.0);
            detailData.discountprice = GetHashValue<double>(obj, "discountprice", 0.0);
            detailData.costprice = GetHashValue<double>(obj, "costprice", 0.0);
            detailData.settleprice = GetHashValue<double>(obj, "settleprice", 0.0);
            detailData.settletotal = GetHashValue<double>(obj, "settletotal", 0.0);
            detailData.toqty = GetHashValue<double>(obj, "toqty", 0.0);
            detailData.offerqty = GetHashValue<double>(obj, "offerqty", 0.0);
            detailData.comment = GetHashValue<string>(obj, "comment", "");
            detailData.blockno = GetHashValue<string>(obj, "blockno", "");
            detailData.prodate = GetHashValue<string>(obj, "prodate", "");
            detailData.requiredate = GetHashValue<string>(obj, "requiredate", "");
            detailData.usedtype = GetHashValue<int>(obj, "usedtype",1);
            detailData.qtyother = GetHashValue<double>(obj, "qtyother", 0.0);
            detailData.pdetail = GetHashValue<int>(obj, "pdetail", 0);
            detailData.dlyorder = GetHashValue<int>(obj, "dlyorder", 0);
            detailData.bomtype = GetHashValue<string>(obj, "bomtype", "");
            detailData.ftypeid = GetHashValue<string>(obj, "ftypeid", "");
            detailData.stypeid = GetHashValue<string>(obj, "stypeid", "");
            detailData.c3typeid = GetHashValue<string>(obj, "c3typeid", "");
            detailData.c4typeid = GetHashValue<string>(obj, "c4typeid", "");
            detailData.position = GetHashValue<string>(obj, "position", "");
            detailData.position2 = GetHashValue<string>(obj, "position2", "");
            detailData.freedom01 = GetHashValue<string>(obj, "freedom01", "");
            detailData.freedom02 = GetHashValue<string>(obj, "freedom02", "");
            detailData.freedom03 = GetHashValue<string>(obj, "freedom03", "");
            detailData.freedom04 = GetHashValue<string>(obj, "freedom04", "");
            detailData.freedom05 = GetHashValue<string>(obj, "freedom05", "");
            detailData.freedom06 = GetHashValue<string>(obj, "freedom06", "");
            detailData.freedom07 = GetHashValue<string>(obj, "freedom07", "");
            detailData.freedom08 = GetHashValue<string>(obj, "freedom08", "");
            detailData.freedom09 = GetHashValue<string>(obj, "freedom09", "");
            detailData.freedom10 = GetHashValue<string>(obj, "freedom10", "");
            detailData.freedom11 = GetHashValue<string>(obj, "freedom11", "");
            detailData.freedom12 = GetHashValue<string>(obj, "freedom12", "");
            detailData.freedom13 = GetHashValue<string>(obj, "freedom13", "");
            // freedom14 to freedom16 are read as doubles, unlike the text fields freedom01 to
            // freedom13.
            detailData.freedom14 = GetHashValue<double>(obj, "freedom14", 0);
            detailData.freedom15 = GetHashValue<double>(obj, "freedom15", 0);
            detailData.freedom16 = GetHashValue<double>(obj, "freedom16", 0);
            detailData.freedomdatedif = GetHashValue<int>(obj, "freedomdatedif", 0);
            detailData.invchcode = GetHashValue<int>(obj, "invchcode", 0);
            detailData.invchtype = GetHashValue<int>(obj, "invchtype", 0);
            detailData.indlyorder = GetHashValue<int>(obj, "indlyorder", 0);
        }

        /// <summary>
        /// ContainsKey is checked first, so an absent key returns defaultValue without calling
        /// GetValue; when the key exists, GetValue receives the same default.
        /// </summary>
        private T GetHashValue<T>(IHashObject obj, string key, T defaultValue)
        {
            if(obj.ContainsKey(key)) return obj.GetValue<T>(key, defaultValue);
            return defaultValue;
        }
    }
}
