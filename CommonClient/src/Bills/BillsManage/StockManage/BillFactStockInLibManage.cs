/*
 * Loads a stored bill from the server into FBillData. The constructor sets the XML builder and the
 * service proxy, then calls DoLoad. Load(TBillLoadParams) asks the service for the bill and passes
 * the reply on to Load(IHashObject) only when the reply's openBill flag is true. Load(IHashObject)
 * copies the single header row and each detail row into FBillData, then hands the serial-number
 * rows to LoadSerialInfo. Keys missing from the reply fall back to empty strings or zeros.
 */
using System.Collections;
using System.Collections.Generic;
using ClientCommonLibrary.Bills.Common;
using Carpa.Collections;
using CommonClient.Bills.BillsXml.StockManage;
using CommonServer.Bills.BillsManage.StockManage.Proxy;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsManage.StockManage
{
    public class BillFactStockInLibManage : BillBaseManage
    {
        /// <summary>
        /// FBillXml and Service are assigned before DoLoad, so a load started from here finds both
        /// already in place.
        /// </summary>
        public BillFactStockInLibManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            FBillXml = new BillFactStockInLibXml(AVchType);
            Service = new BillFactStockInLibManageServiceProxy();
            DoLoad();
        }
        /// <summary>
        /// Only a reply whose openBill flag is true is copied into FBillData; otherwise the method
        /// returns and FBillData keeps what it held.
        /// </summary>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            IHashObject ds = Service.LoadBillData(FBillLoadParams.ToHash()) as IHashObject;
            if (ds.GetValue<bool>("openBill"))
            {
                Load(ds);
            }
        }

        /// <summary>
        /// Expects a reply with an ndxData list whose first element is the bill header, a details
        /// list, and an optional serialdata list.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            // Only element 0 of ndxData is read; an empty list fails at the indexer, and an
            // element that is not a HashObject leaves ndxData null.
            HashObject ndxData = data.GetValue<IList>("ndxData")[0] as HashObject;
            FBillData.btypeid = ndxData.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = ndxData.GetValue<string>("btypeid2", "");
            FBillData.projectid = ndxData.GetValue<string>("projectid", "");
            FBillData.projectid2 = ndxData.GetValue<string>("projectid2", "");
            FBillData.etypeid = ndxData.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = ndxData.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = ndxData.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = ndxData.GetValue<string>("ktypeid2", "");
            // The date is read without a default, so a missing date reaches AppUtils.ToDateTime as
            // whatever GetValue returns for an absent key.
            FBillData.billdate = AppUtils.ToDateTime(ndxData.GetValue<string>("date"));
            FBillData.billnumber = ndxData.GetValue<string>("number", "");
            FBillData.ndxsummary = ndxData.GetValue<string>("summary", "");
            FBillData.inputno = ndxData.GetValue<string>("inputno", "");
            // Draft is taken from the stored header here, unlike BillIniFactStockManage, which
            // forces it to 2. This method also never sets FBillData.vchtype.
            FBillData.draft = ndxData.GetValue<int>("draft", 0);
            FBillData.appoint = ndxData.GetValue<int>("appoint", 0);
            FBillData.period = ndxData.GetValue<int>("period", 0);
            FBillData.canceltype = ndxData.GetValue<int>("canceltype", 0);
            FBillData.attach = ndxData.GetValue<int>("attach", 0);
            FBillData.total = ndxData.GetValue<double>("total", 0.0);
            FBillData.billtotal = ndxData.GetValue<double>("billtotal", 0.0);
            FBillData.notecode = ndxData.GetValue<string>("notecode", "");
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
            // userdefined14 to userdefined16 are numeric, so their default is 0.0 rather than an
            // empty string.
            FBillData.userdefined14 = ndxData.GetValue<double>("userdefined14", 0.0);
            FBillData.userdefined15 = ndxData.GetValue<double>("userdefined15", 0.0);
            FBillData.userdefined16 = ndxData.GetValue<double>("userdefined16", 0.0);

            // Rows are appended to FBillData.Details, which this method does not clear, so loading
            // twice into the same FBillData would duplicate rows. An empty details list adds none.
            IList arrDetails = data.GetValue<IList>("details");
            foreach (object obj in arrDetails)
            {
                HashObject det = obj as HashObject;
                BillDetail detail = new BillDetail();
                // Missing numeric keys give 0 and missing text keys give an empty string. For
                // example, a row holding only rowno 3 and qty 2 becomes rowNo 3, qty 2, price 0.0
                // and comment "".
                detail.rowNo = det.GetValue<int>("rowno", 0);
                detail.ktypeid = det.GetValue<string>("ktypeid", "");
                detail.ktypeid2 = det.GetValue<string>("ktypeid2", "");
                detail.position = det.GetValue<string>("position", "");
                detail.position2 = det.GetValue<string>("position2", "");
                detail.ptypeid = det.GetValue<string>("ptypeid", "");
                detail.blockno = det.GetValue<string>("blockno", "");
                detail.prodate = det.GetValue<string>("prodate", "");
                detail.ftypeid = det.GetValue<string>("ftypeid", "");
                detail.stypeid = det.GetValue<string>("stypeid", "");
                detail.c3typeid = det.GetValue<string>("c3typeid", "");
                detail.c4typeid = det.GetValue<string>("c4typeid", "");
                detail.innumber = det.GetValue<string>("innumber", "");
                detail.unit = det.GetValue<int>("unit", 0);
                detail.costmode = det.GetValue<int>("costmode", 0);
                detail.dlyorder = det.GetValue<int>("dlyorder", 0);
                detail.sourcevchcode = det.GetValue<int>("sourcevchcode", 0);
                detail.sourcevchtype = det.GetValue<int>("sourcevchtype", 0);
                detail.sourcedlyorder = det.GetValue<int>("sourcedlyorder", 0);
                detail.invchcode = det.GetValue<int>("invchcode", 0);
                detail.invchtype = det.GetValue<int>("invchtype", 0);
                detail.indlyorder = det.GetValue<int>("indlyorder", 0);
                detail.qty = det.GetValue<double>("qty", 0.0);
                detail.qtyother = det.GetValue<double>("qtyother", 0.0);
                detail.price = det.GetValue<double>("price", 0.0);
                detail.discountprice = det.GetValue<double>("discountprice", 0.0);
                detail.taxprice = det.GetValue<double>("taxprice", 0.0);
                detail.total = det.GetValue<double>("total", 0.0);
                detail.discount = det.GetValue<double>("discount", 0.0);
                detail.discounttotal = det.GetValue<double>("discounttotal", 0.0);
                detail.tax = det.GetValue<double>("tax", 0.0);
                detail.taxtotal = det.GetValue<double>("taxtotal", 0.0);
                detail.tax_total = det.GetValue<double>("tax_total", 0.0);
                detail.comment = det.GetValue<string>("comment", "");
                detail.freedom01 = det.GetValue<string>("freedom01", "");
                detail.freedom02 = det.GetValue<string>("freedom02", "");
                detail.freedom03 = det.GetValue<string>("freedom03", "");
                detail.freedom04 = det.GetValue<string>("freedom04", "");
                detail.freedom05 = det.GetValue<string>("freedom05", "");
                detail.freedom06 = det.GetValue<string>("freedom06", "");
                detail.freedom07 = det.GetValue<string>("freedom07", "");
                detail.freedom08 = det.GetValue<string>("freedom08", "");
                detail.freedom09 = det.GetValue<string>("freedom09", "");
                detail.freedom10 = det.GetValue<string>("freedom10", "");
                detail.freedom11 = det.GetValue<string>("freedom11", "");
                detail.freedom12 = det.GetValue<string>("freedom12", "");
                detail.freedom13 = det.GetValue<string>("freedom13", "");
                detail.freedom14 = det.GetValue<double>("freedom14", 0.0);
                detail.freedom15 = det.GetValue<double>("freedom15", 0.0);
                detail.freedom16 = det.GetValue<double>("freedom16", 0.0);
                detail.freedomdatedif = det.GetValue<int>("freedomdatedif", 0);
                // usedtype and pdetail are not read from the reply; every loaded row gets 1 and 0.
                detail.usedtype = 1;
                detail.pdetail = 0;
                FBillData.Details.Add(detail);
            }
            // serialdata is optional: when the key is absent, LoadSerialInfo receives the default,
            // null.
            LoadSerialInfo(data.GetValue<IList>("serialdata", null));
        }
    }
}
