/*
 * Loads a saved commission sales price adjustment from the server into the bill model held by the
 * base class. The constructor sets the XML layout object and the service proxy, then calls DoLoad.
 * Load(TBillLoadParams) fetches the reply through Service and passes it on to Load(IHashObject)
 * only when openBill is true. That overload copies the first ndxData entry into the FBillData
 * header and turns each details entry into a BillDetail appended to FBillData.Details. Warehouse
 * ids are skipped on both header and rows, and every row gets fixed usedtype and pdetail values.
 */
using System.Collections;
using System.Windows.Controls;
using System.Windows.Browser;
using System.Windows;

using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

using Galbenia.Windows.Controls;

using Carpa.Collections;


using CommonClient.Bills.BillsXml.SaleManage;
using CommonServer.Bills.BillsManage.SaleManage.Proxy;


namespace CommonClient.Bills.BillsManage.SaleManage
{
    /// <summary>
    /// Loader for a commission sales price adjustment: fills header and rows only, with no
    /// warehouse fields.
    /// </summary>
    public class BillCommissionChangePriceManage : BillBaseManage
    {
        /// <summary>
        /// The base constructor gets AVchType and AVchCode before this body runs, so the layout,
        /// service and load steps below already work on an initialised instance.
        /// </summary>
        public BillCommissionChangePriceManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            // Unlike the settlement loader, the XML layout takes the document type directly.
            FBillXml = new BillCommissionChangePriceXml(AVchType);
            // Service must exist before DoLoad, which loads through it.
            Service = new BillCommissionChangePriceManageServiceProxy();
            // Runs last, once FBillXml and Service are both assigned, so the document is filled
            // before the caller gets the object back.
            DoLoad();

        }

        /// <summary>
        /// 回调服务端方法获取结果
        /// </summary>
        /// <param name="FBillLoadParams"></param>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // Blocking call that returns the saved price adjustment.
            IHashObject hobj = Service.LoadBillData(FBillLoadParams.ToHash());

            // With openBill false nothing is filled.
            if (hobj.GetValue<bool>("openBill"))
            {
                // The reply holds ndxData and details next to openBill, so the same hash object is
                // handed on unchanged to the overload that copies it.
                Load(hobj);
            }
        }

        /// <summary>
        /// 加载单据数据-单据XML赋值
        /// </summary>
        /// <param name="data"></param>
        protected override void Load(IHashObject data)
        {
            // First entry of ndxData is the header; an empty list throws.
            IHashObject ndxData = (IHashObject)(data.GetValue<IList>("ndxData")[0]);

            // Header warehouse fields ktypeid and ktypeid2 are not read for this document, nor is
            // vchtype set.
            FBillData.btypeid = ndxData.GetValue<string>("btypeid", "");
            // Each text field reads with an empty string as its second argument, so a missing key
            // gives "" and not a null in the header.
            FBillData.btypeid2 = ndxData.GetValue<string>("btypeid2", "");
            FBillData.projectid = ndxData.GetValue<string>("projectid", "");
            FBillData.projectid2 = ndxData.GetValue<string>("projectid2", "");
            // etypeid and etypeid2 are separate keys and both are copied, as with the btypeid and
            // projectid pairs above.
            FBillData.etypeid = ndxData.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = ndxData.GetValue<string>("etypeid2", "");
            // Date has no default and is passed to AppUtils.ToDateTime as read.
            FBillData.billdate = AppUtils.ToDateTime(ndxData.GetValue<string>("date"));
            // number, summary and inputno are kept as raw strings; only the date is converted.
            FBillData.billnumber = ndxData.GetValue<string>("number", "");
            FBillData.ndxsummary = ndxData.GetValue<string>("summary", "");
            FBillData.inputno = ndxData.GetValue<string>("inputno", "");
            // Draft comes from the reply, defaulting to 0.
            FBillData.draft = ndxData.GetValue<int>("draft", 0);
            // Integer flags such as appoint, period, canceltype and attach fall back to 0 when
            // absent.
            FBillData.appoint = ndxData.GetValue<int>("appoint", 0);
            FBillData.period = ndxData.GetValue<int>("period", 0);
            FBillData.canceltype = ndxData.GetValue<int>("canceltype", 0);
            FBillData.attach = ndxData.GetValue<int>("attach", 0);
            // total and billtotal are separate keys read as doubles and are not checked against
            // the row totals.
            FBillData.total = ndxData.GetValue<double>("total", 0);
            FBillData.billtotal = ndxData.GetValue<double>("billtotal", 0);
            FBillData.notecode = ndxData.GetValue<string>("notecode", "");
            // Source code and type point back to the document this one was made from; both stay 0
            // when the reply carries no link.
            FBillData.sourcevchcode = ndxData.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = ndxData.GetValue<int>("sourcevchtype", 0);
            FBillData.userdefined01 = ndxData.GetValue<string>("userdefined01", "");
            FBillData.userdefined02 = ndxData.GetValue<string>("userdefined02", "");
            FBillData.userdefined03 = ndxData.GetValue<string>("userdefined03", "");
            FBillData.userdefined04 = ndxData.GetValue<string>("userdefined04", "");
            FBillData.userdefined05 = ndxData.GetValue<string>("userdefined05", "");
            FBillData.userdefined06 = ndxData.GetValue<string>("userdefined06", "");
            FBillData.userdefined07 = ndxData.GetValue<string>("userdefined07", "");
            FBillData.userdefined08 = ndxData.GetValue<string>("userdefined08", "");
            FBillData.userdefined09 = ndxData.GetValue<string>("userdefined09", "");
            FBillData.userdefined10 = ndxData.GetValue<string>("userdefined10", "");
            FBillData.userdefined11 = ndxData.GetValue<string>("userdefined11", "");
            FBillData.userdefined12 = ndxData.GetValue<string>("userdefined12", "");
            FBillData.userdefined13 = ndxData.GetValue<string>("userdefined13", "");
            // Custom fields 14 to 16 are numeric and default to 0, while 01 to 13 are text and
            // default to an empty string.
            FBillData.userdefined14 = ndxData.GetValue<double>("userdefined14", 0);
            FBillData.userdefined15 = ndxData.GetValue<double>("userdefined15", 0);
            FBillData.userdefined16 = ndxData.GetValue<double>("userdefined16", 0);

            // A null details list throws in the loop; an empty list gives no rows.
            IList fDetail = data.GetValue<IList>("details");

            // Rows are added in the order the server returns them.
            foreach (object fDetailItem in fDetail)
            {
                // Non HashObject rows become null and throw on the next read.
                HashObject fDataDetail = fDetailItem as HashObject;
                // A new BillDetail per row keeps rows from sharing state; reusing one object would
                // make every entry in Details the same row.
                BillDetail fBillDetail = new BillDetail();

                // Rows carry no warehouse ids, in line with the header, which reads none either.
                fBillDetail.rowNo = fDataDetail.GetValue<int>("rowno", 0);
                fBillDetail.ptypeid = fDataDetail.GetValue<string>("ptypeid", "");
                fBillDetail.blockno = fDataDetail.GetValue<string>("blockno", "");
                fBillDetail.prodate = fDataDetail.GetValue<string>("prodate", "");
                fBillDetail.ftypeid = fDataDetail.GetValue<string>("ftypeid", "");
                fBillDetail.stypeid = fDataDetail.GetValue<string>("stypeid", "");
                fBillDetail.c3typeid = fDataDetail.GetValue<string>("c3typeid", "");
                fBillDetail.c4typeid = fDataDetail.GetValue<string>("c4typeid", "");
                fBillDetail.innumber = fDataDetail.GetValue<string>("innumber", "");
                // unit, costmode and dlyorder are integers defaulting to 0.
                fBillDetail.unit = fDataDetail.GetValue<int>("unit", 0);
                fBillDetail.costmode = fDataDetail.GetValue<int>("costmode", 0);
                fBillDetail.dlyorder = fDataDetail.GetValue<int>("dlyorder", 0);
                // The source triple links a row to a row of the source document, and the in triple
                // below is a second link of the same shape; each part is 0 when absent.
                fBillDetail.sourcevchcode = fDataDetail.GetValue<int>("sourcevchcode", 0);
                fBillDetail.sourcevchtype = fDataDetail.GetValue<int>("sourcevchtype", 0);
                fBillDetail.sourcedlyorder = fDataDetail.GetValue<int>("sourcedlyorder", 0);
                fBillDetail.invchcode = fDataDetail.GetValue<int>("invchcode", 0);
                fBillDetail.invchtype = fDataDetail.GetValue<int>("invchtype", 0);
                fBillDetail.indlyorder = fDataDetail.GetValue<int>("indlyorder", 0);
                // Quantities, prices and amounts are read as doubles with 0 as the fallback.
                // Nothing is recomputed here, so for example price 2.5 and qty 4 do not force
                // total to 10.
                fBillDetail.qty = fDataDetail.GetValue<double>("qty", 0);
                fBillDetail.qtyother = fDataDetail.GetValue<double>("qtyother", 0);
                fBillDetail.price = fDataDetail.GetValue<double>("price", 0);
                fBillDetail.discountprice = fDataDetail.GetValue<double>("discountprice", 0);
                fBillDetail.taxprice = fDataDetail.GetValue<double>("taxprice", 0);
                fBillDetail.total = fDataDetail.GetValue<double>("total", 0);
                fBillDetail.discount = fDataDetail.GetValue<double>("discount", 0);
                fBillDetail.discounttotal = fDataDetail.GetValue<double>("discounttotal", 0);
                fBillDetail.tax = fDataDetail.GetValue<double>("tax", 0);
                fBillDetail.taxtotal = fDataDetail.GetValue<double>("taxtotal", 0);
                // tax_total and taxtotal are different keys and both are copied, so a rename on
                // either side would silently leave one at 0.
                fBillDetail.tax_total = fDataDetail.GetValue<double>("tax_total", 0);
                // settleprice and settletotal are not read for this document, unlike the opening
                // outbound loader.
                fBillDetail.comment = fDataDetail.GetValue<string>("comment", "");
                fBillDetail.freedom01 = fDataDetail.GetValue<string>("freedom01", "");
                fBillDetail.freedom02 = fDataDetail.GetValue<string>("freedom02", "");
                fBillDetail.freedom03 = fDataDetail.GetValue<string>("freedom03", "");
                fBillDetail.freedom04 = fDataDetail.GetValue<string>("freedom04", "");
                fBillDetail.freedom05 = fDataDetail.GetValue<string>("freedom05", "");
                fBillDetail.freedom06 = fDataDetail.GetValue<string>("freedom06", "");
                fBillDetail.freedom07 = fDataDetail.GetValue<string>("freedom07", "");
                fBillDetail.freedom08 = fDataDetail.GetValue<string>("freedom08", "");
                fBillDetail.freedom09 = fDataDetail.GetValue<string>("freedom09", "");
                fBillDetail.freedom10 = fDataDetail.GetValue<string>("freedom10", "");
                fBillDetail.freedom11 = fDataDetail.GetValue<string>("freedom11", "");
                fBillDetail.freedom12 = fDataDetail.GetValue<string>("freedom12", "");
                fBillDetail.freedom13 = fDataDetail.GetValue<string>("freedom13", "");
                // Free fields 14 to 16 are numeric, and freedomdatedif is an integer; all default
                // to 0.
                fBillDetail.freedom14 = fDataDetail.GetValue<double>("freedom14", 0);
                fBillDetail.freedom15 = fDataDetail.GetValue<double>("freedom15", 0);
                fBillDetail.freedom16 = fDataDetail.GetValue<double>("freedom16", 0);
                fBillDetail.freedomdatedif = fDataDetail.GetValue<int>("freedomdatedif", 0);

                // Every row is given usedtype 1.
                fBillDetail.usedtype = 1;

                // pdetail is 0, the same as the opening outbound loader and unlike the settlement
                // loader's 2.
                fBillDetail.pdetail = 0;
                // Appended only after usedtype and pdetail are set, so every row in Details
                // carries both fixed values.
                FBillData.Details.Add(fBillDetail);
            }
        }

    }
}
