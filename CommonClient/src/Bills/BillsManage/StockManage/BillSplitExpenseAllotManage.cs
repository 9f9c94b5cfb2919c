/*
 * Loads a stored split expense-allocation bill from the server into the client's bill model. The
 * constructor sets the XML builder and service proxy and then immediately calls DoLoad. That call
 * reaches the parameter overload of Load, which asks the service for the bill and passes the
 * result to the hash overload only when the server flags it as openable. The hash overload copies
 * the header record into FBillData field by field, then appends one BillDetail per returned detail
 * row.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.StockManage;
using CommonServer.Bills.BillsManage.StockManage.Proxy;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsManage.StockManage
{
    /// <summary>
    /// Bill manager for the split expense-allocation voucher; it adds only the construction and
    /// loading steps to BillBaseManage.
    /// </summary>
    public class BillSplitExpenseAllotManage : BillBaseManage
    {
        #region 构造函数

        /// <summary>
        /// Builds and loads in one step: a new instance already holds the bill data for AVchCode
        /// once construction returns.
        /// </summary>
        public BillSplitExpenseAllotManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            this.FBillXml = new BillSplitExpenseAllotXml(AVchType);
            // The service proxy must be assigned before DoLoad, because the load path calls
            // this.Service.
            this.Service = new BillSplitExpenseAllotManageServiceProxy();
            // Called last, after FBillXml and Service are set, so loading sees a fully configured
            // manager.
            this.DoLoad();
        }

        #endregion

        #region 数据加载

        /// <summary>
        /// Sends the load parameters as a hash to the service and hands the reply on only when its
        /// "openBill" value is true. Otherwise FBillData is left untouched.
        /// </summary>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            IHashObject result = this.Service.LoadBillData(FBillLoadParams.ToHash());
            if (result.GetValue<bool>("openBill"))
            {
                this.Load(result);
            }
        }

        /// <summary>
        /// Expects the reply to carry "ndxData", a list whose first entry is the header record, and
        /// "details", a list of row records.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            // Only the first ndxData entry is used, so the reply must contain at least one header
            // record. That entry must be a HashObject, or the cast throws InvalidCastException.
            HashObject ndxData = (HashObject)data.GetValue<IList>("ndxData")[0];
            // Each header read supplies a typed fallback as its second argument. The paired "...2"
            // ids are kept separately from the primary ids.
            this.FBillData.btypeid = ndxData.GetValue<string>("btypeid", "");
            this.FBillData.btypeid2 = ndxData.GetValue<string>("btypeid2", "");
            this.FBillData.projectid = ndxData.GetValue<string>("projectid", "");
            this.FBillData.projectid2 = ndxData.GetValue<string>("projectid2", "");
            this.FBillData.etypeid = ndxData.GetValue<string>("etypeid", "");
            this.FBillData.etypeid2 = ndxData.GetValue<string>("etypeid2", "");
            this.FBillData.ktypeid = ndxData.GetValue<string>("ktypeid", "");
            this.FBillData.ktypeid2 = ndxData.GetValue<string>("ktypeid2", "");
            this.FBillData.wtypeid = ndxData.GetValue<string>("wtypeid", "");
            // The date is the only header value read without a fallback; its string is converted
            // with AppUtils.ToDateTime.
            this.FBillData.billdate = AppUtils.ToDateTime(ndxData.GetValue<string>("date"));
            // Some model fields differ from their keys: billnumber reads "number" and ndxsummary
            // reads "summary".
            this.FBillData.billnumber = ndxData.GetValue<string>("number", "");
            this.FBillData.ndxsummary = ndxData.GetValue<string>("summary", "");
            this.FBillData.inputno = ndxData.GetValue<string>("inputno", "");
            this.FBillData.draft = ndxData.GetValue<int>("draft", 0);
            this.FBillData.appoint = ndxData.GetValue<int>("appoint", 0);
            this.FBillData.period = ndxData.GetValue<int>("period", 0);
            this.FBillData.canceltype = ndxData.GetValue<int>("canceltype", 0);
            this.FBillData.attach = ndxData.GetValue<int>("attach", 0);
            this.FBillData.total = ndxData.GetValue<double>("total", 0.0);
            this.FBillData.billtotal = ndxData.GetValue<double>("billtotal", 0.0);
            this.FBillData.notecode = ndxData.GetValue<string>("notecode", "");
            // gatheringdate is filled from the "todate" key, not a key named "gatheringdate".
            this.FBillData.gatheringdate = ndxData.GetValue<string>("todate", "");
            this.FBillData.sourcevchcode = ndxData.GetValue<int>("sourcevchcode", 0);
            this.FBillData.sourcevchtype = ndxData.GetValue<int>("sourcevchtype", 0);
            this.FBillData.userdefined01 = ndxData.GetValue<string>("userdefined01", "");
            this.FBillData.userdefined02 = ndxData.GetValue<string>("userdefined02", "");
            this.FBillData.userdefined03 = ndxData.GetValue<string>("userdefined03", "");
            this.FBillData.userdefined04 = ndxData.GetValue<string>("userdefined04", "");
            this.FBillData.userdefined05 = ndxData.GetValue<string>("userdefined05", "");
            this.FBillData.userdefined06 = ndxData.GetValue<string>("userdefined06", "");
            this.FBillData.userdefined07 = ndxData.GetValue<string>("userdefined07", "");
            this.FBillData.userdefined08 = ndxData.GetValue<string>("userdefined08", "");
            this.FBillData.userdefined09 = ndxData.GetValue<string>("userdefined09", "");
            this.FBillData.userdefined10 = ndxData.GetValue<string>("userdefined10", "");
            this.FBillData.userdefined11 = ndxData.GetValue<string>("userdefined11", "");
            this.FBillData.userdefined12 = ndxData.GetValue<string>("userdefined12", "");
            this.FBillData.userdefined13 = ndxData.GetValue<string>("userdefined13", "");
            // Custom fields 01 to 13 are read as strings, while 14 to 16 are numeric and read as
            // double.
            this.FBillData.userdefined14 = ndxData.GetValue<double>("userdefined14", 0.0);
            this.FBillData.userdefined15 = ndxData.GetValue<double>("userdefined15", 0.0);
            this.FBillData.userdefined16 = ndxData.GetValue<double>("userdefined16", 0.0);

            // Detail rows are processed in the order the server returns them.
            IList details = data.GetValue<IList>("details");
            foreach (object item in details)
            {
                // Each item is cast with "as", so the loop expects every entry in "details" to be
                // a HashObject.
                HashObject detail = item as HashObject;
                BillDetail billDetail = new BillDetail();
                // The "rowno" key fills the rowNo property; the other detail keys match their
                // property names.
                billDetail.rowNo = detail.GetValue<int>("rowno", 0);
                billDetail.ktypeid = detail.GetValue<string>("ktypeid", "");
                billDetail.ktypeid2 = detail.GetValue<string>("ktypeid2", "");
                billDetail.wtypeid = detail.GetValue<string>("wtypeid", "");
                billDetail.btypeid = detail.GetValue<string>("btypeid", "");
                billDetail.ptypeid = detail.GetValue<string>("ptypeid", "");
                billDetail.blockno = detail.GetValue<string>("blockno", "");
                billDetail.prodate = detail.GetValue<string>("prodate", "");
                billDetail.ftypeid = detail.GetValue<string>("ftypeid", "");
                billDetail.stypeid = detail.GetValue<string>("stypeid", "");
                billDetail.innumber = detail.GetValue<string>("innumber", "");
                billDetail.unit = detail.GetValue<int>("unit", 0);
                billDetail.costmode = detail.GetValue<int>("costmode", 0);
                billDetail.dlyorder = detail.GetValue<int>("dlyorder", 0);
                billDetail.sourcevchcode = detail.GetValue<int>("sourcevchcode", 0);
                billDetail.sourcevchtype = detail.GetValue<int>("sourcevchtype", 0);
                billDetail.sourcedlyorder = detail.GetValue<int>("sourcedlyorder", 0);
                billDetail.invchcode = detail.GetValue<int>("invchcode", 0);
                billDetail.invchtype = detail.GetValue<int>("invchtype", 0);
                billDetail.indlyorder = detail.GetValue<int>("indlyorder", 0);
                // Quantities, prices, discounts, taxes and totals are taken as stored, not
                // recalculated from one another.
                billDetail.qty = detail.GetValue<double>("qty", 0.0);
                billDetail.qtyother = detail.GetValue<double>("qtyother", 0.0);
                billDetail.price = detail.GetValue<double>("price", 0.0);
                billDetail.discountprice = detail.GetValue<double>("discountprice", 0.0);
                billDetail.taxprice = detail.GetValue<double>("taxprice", 0.0);
                billDetail.total = detail.GetValue<double>("total", 0.0);
                billDetail.discount = detail.GetValue<double>("discount", 0.0);
                billDetail.discounttotal = detail.GetValue<double>("discounttotal", 0.0);
                billDetail.tax = detail.GetValue<double>("tax", 0.0);
                billDetail.taxtotal = detail.GetValue<double>("taxtotal", 0.0);
                billDetail.tax_total = detail.GetValue<double>("tax_total", 0.0);
                billDetail.comment = detail.GetValue<string>("comment", "");
                billDetail.freedom01 = detail.GetValue<string>("freedom01", "");
                billDetail.freedom02 = detail.GetValue<string>("freedom02", "");
                billDetail.freedom03 = detail.GetValue<string>("freedom03", "");
                billDetail.freedom04 = detail.GetValue<string>("freedom04", "");
                billDetail.freedom05 = detail.GetValue<string>("freedom05", "");
                billDetail.freedom06 = detail.GetValue<string>("freedom06", "");
                billDetail.freedom07 = detail.GetValue<string>("freedom07", "");
                billDetail.freedom08 = detail.GetValue<string>("freedom08", "");
                billDetail.freedom09 = detail.GetValue<string>("freedom09", "");
                billDetail.freedom10 = detail.GetValue<string>("freedom10", "");
                billDetail.freedom11 = detail.GetValue<string>("freedom11", "");
                billDetail.freedom12 = detail.GetValue<string>("freedom12", "");
                billDetail.freedom13 = detail.GetValue<string>("freedom13", "");
                // As in the header, free fields 14 to 16 are numeric and the earlier ones are
                // strings.
                billDetail.freedom14 = detail.GetValue<double>("freedom14", 0.0);
                billDetail.freedom15 = detail.GetValue<double>("freedom15", 0.0);
                billDetail.freedom16 = detail.GetValue<double>("freedom16", 0.0);
                billDetail.freedomdatedif = detail.GetValue<int>("freedomdatedif", 0);
                // usedtype and pdetail are fixed to 1 and 0 for every row, whatever the server
                // sent. Rows are then added to the existing Details collection, which is not
                // cleared here, so loading twice would repeat them.
                billDetail.usedtype = 1;
                billDetail.pdetail = 0;
                ((ICollection<BillDetail>)this.FBillData.Details).Add(billDetail);
            }
        }
        #endregion
    }
}
