/*
 * Fetches a stored sales-commission bill through a service proxy and fills the inherited FBillData
 * from the reply. The constructor creates the XML builder for the parent voucher type and the
 * proxy, then calls DoLoad. Load(TBillLoadParams) forwards the reply to Load(IHashObject) only
 * when its openBill flag is true. That overload maps the first ndxData row onto the header,
 * including mtypeid, and appends one BillDetail per details entry with detailsign, serialguid,
 * manageserialno and manageposition. It finally passes serialdata to LoadSerialInfo.
 */
using System.Collections.Generic;

using Carpa.Collections;

using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

using CommonClient.Bills.BillsXml.SaleManage;
using CommonServer.Bills.BillsManage.SaleManage.Proxy;

namespace CommonClient.Bills.BillsManage.SaleManage
{
    /// <summary>
    /// Loads a stored sales-commission bill from the server into FBillData for editing.
    /// </summary>
    public class BillCommissionManage : BillBaseManage
    {
        /// <summary>
        /// The base class gets the unchanged AVchType and AVchCode; the parent type is used only
        /// for the builder.
        /// </summary>
        public BillCommissionManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            // The XML builder gets the parent voucher type from GetParVchtype, not the raw
            // AVchType, so it formats with the parent type's layout.
            FBillXml = new BillCommissionXml(GetParVchtype(AVchType));
            // Every server read in this class goes through LoadBillData on this proxy.
            Service = new BillCommissionManageServiceProxy();
            // Loading starts in the constructor, so Service and FBillXml must already be set when
            // DoLoad runs.
            DoLoad();
        }

        /// <summary>
        /// Asks the server for the bill; when openBill is false or missing, nothing is loaded and
        /// FBillData keeps its current values.
        /// </summary>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // The parameters travel as a hash built by ToHash, and the reply is read again later
            // for ndxData, details and serialdata.
            IHashObject hashObject = Service.LoadBillData(FBillLoadParams.ToHash());
            if (hashObject.GetValue<bool>("openBill"))
            {
                // The full reply is handed on, since the other overload reads the header, detail
                // and serial lists all from it.
                Load(hashObject);
            }
        }

        /// <summary>
        /// Writes the header into FBillData, adds detail rows, then loads serial info. Absent
        /// optional keys yield "" or 0, so a header row holding only number still loads with empty
        /// IDs and zero totals.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            // Only the first row of ndxData is used as the header; an empty list throws here.
            HashObject hashObject = (HashObject)data.GetValue<System.Collections.IList>("ndxData")[0];
            // Each of the paired ID fields defaults to ""; e.g. a header with btypeid but no
            // btypeid2 sets btypeid2 to an empty string.
            FBillData.btypeid = hashObject.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = hashObject.GetValue<string>("btypeid2", "");
            FBillData.projectid = hashObject.GetValue<string>("projectid", "");
            FBillData.projectid2 = hashObject.GetValue<string>("projectid2", "");
            FBillData.etypeid = hashObject.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = hashObject.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = hashObject.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = hashObject.GetValue<string>("ktypeid2", "");
            // The date is read with no default, so a missing value goes straight into ToDateTime.
            FBillData.billdate = AppUtils.ToDateTime(hashObject.GetValue<string>("date"));
            FBillData.billnumber = hashObject.GetValue<string>("number", "");
            // mtypeid is read with default "", and it is the header field this loader and the
            // reversal loader add over the purchase receipt loader.
            FBillData.mtypeid = hashObject.GetValue<string>("mtypeid", "");
            FBillData.ndxsummary = hashObject.GetValue<string>("summary", "");
            FBillData.inputno = hashObject.GetValue<string>("inputno", "");
            // The int header fields draft, appoint, period, canceltype and attach fall back to 0
            // when absent.
            FBillData.draft = hashObject.GetValue<int>("draft", 0);
            FBillData.appoint = hashObject.GetValue<int>("appoint", 0);
            FBillData.period = hashObject.GetValue<int>("period", 0);
            FBillData.canceltype = hashObject.GetValue<int>("canceltype", 0);
            FBillData.attach = hashObject.GetValue<int>("attach", 0);
            // total and billtotal are stored as received and are not rebuilt from the rows below.
            FBillData.total = hashObject.GetValue<double>("total", 0);
            FBillData.billtotal = hashObject.GetValue<double>("billtotal", 0);
            FBillData.notecode = hashObject.GetValue<string>("notecode", "");
            FBillData.sourcevchcode = hashObject.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = hashObject.GetValue<int>("sourcevchtype", 0);
            // userdefined01 to userdefined13 are read as strings, and userdefined14 to
            // userdefined16 as doubles.
            FBillData.userdefined01 = hashObject.GetValue<string>("userdefined01", "");
            FBillData.userdefined02 = hashObject.GetValue<string>("userdefined02", "");
            FBillData.userdefined03 = hashObject.GetValue<string>("userdefined03", "");
            FBillData.userdefined04 = hashObject.GetValue<string>("userdefined04", "");
            FBillData.userdefined05 = hashObject.GetValue<string>("userdefined05", "");
            FBillData.userdefined06 = hashObject.GetValue<string>("userdefined06", "");
            FBillData.userdefined07 = hashObject.GetValue<string>("userdefined07", "");
            FBillData.userdefined08 = hashObject.GetValue<string>("userdefined08", "");
            FBillData.userdefined09 = hashObject.GetValue<string>("userdefined09", "");
            FBillData.userdefined10 = hashObject.GetValue<string>("userdefined10", "");
            FBillData.userdefined11 = hashObject.GetValue<string>("userdefined11", "");
            FBillData.userdefined12 = hashObject.GetValue<string>("userdefined12", "");
            FBillData.userdefined13 = hashObject.GetValue<string>("userdefined13", "");
            FBillData.userdefined14 = hashObject.GetValue<double>("userdefined14", 0);
            FBillData.userdefined15 = hashObject.GetValue<double>("userdefined15", 0);
            FBillData.userdefined16 = hashObject.GetValue<double>("userdefined16", 0);

            // Details are required; a missing list fails at the foreach, and a non-HashObject item
            // becomes null and fails on its first read.
            System.Collections.IList list = data.GetValue<System.Collections.IList>("details");
            // Only the variables are shared across passes; a new BillDetail is made each time, so
            // the added rows never alias.
            HashObject row;
            BillDetail detail;
            foreach (object entry in list)
            {
                row = entry as HashObject;
                // Fields not assigned below keep whatever the BillDetail constructor gives them.
                detail = new BillDetail();

                // rowNo takes the server's rowno as given, and no ordering or renumbering is done,
                // so rowno 5 followed by rowno 2 stays in that order.
                detail.rowNo = row.GetValue<int>("rowno", 0);
                detail.ktypeid = row.GetValue<string>("ktypeid", "");
                detail.ktypeid2 = row.GetValue<string>("ktypeid2", "");
                detail.ptypeid = row.GetValue<string>("ptypeid", "");
                detail.blockno = row.GetValue<string>("blockno", "");
                detail.prodate = row.GetValue<string>("prodate", "");
                detail.ftypeid = row.GetValue<string>("ftypeid", "");
                detail.stypeid = row.GetValue<string>("stypeid", "");
                detail.c3typeid = row.GetValue<string>("c3typeid", "");
                detail.c4typeid = row.GetValue<string>("c4typeid", "");
                detail.innumber = row.GetValue<string>("innumber", "");
                // unit, costmode and dlyorder are copied as raw ints.
                detail.unit = row.GetValue<int>("unit", 0);
                detail.costmode = row.GetValue<int>("costmode", 0);
                detail.dlyorder = row.GetValue<int>("dlyorder", 0);
                // The source and in reference fields all default to 0, so a missing key cannot be
                // told apart from a stored 0.
                detail.sourcevchcode = row.GetValue<int>("sourcevchcode", 0);
                detail.sourcevchtype = row.GetValue<int>("sourcevchtype", 0);
                detail.sourcedlyorder = row.GetValue<int>("sourcedlyorder", 0);
                detail.invchcode = row.GetValue<int>("invchcode", 0);
                detail.invchtype = row.GetValue<int>("invchtype", 0);
                detail.indlyorder = row.GetValue<int>("indlyorder", 0);
                // Money and quantity fields are taken verbatim; e.g. qty 3, price 2 and a stored
                // total of 7 keep total at 7.
                detail.qty = row.GetValue<double>("qty", 0);
                detail.qtyother = row.GetValue<double>("qtyother", 0);
                detail.price = row.GetValue<double>("price", 0);
                detail.discountprice = row.GetValue<double>("discountprice", 0);
                detail.taxprice = row.GetValue<double>("taxprice", 0);
                detail.total = row.GetValue<double>("total", 0);
                detail.discount = row.GetValue<double>("discount", 0);
                detail.discounttotal = row.GetValue<double>("discounttotal", 0);
                detail.tax = row.GetValue<double>("tax", 0);
                detail.taxtotal = row.GetValue<double>("taxtotal", 0);
                detail.tax_total = row.GetValue<double>("tax_total", 0);
                detail.comment = row.GetValue<string>("comment", "");
                // freedom01 to freedom13 are strings and freedom14 to freedom16 are doubles,
                // matching the header's userdefined split.
                detail.freedom01 = row.GetValue<string>("freedom01", "");
                detail.freedom02 = row.GetValue<string>("freedom02", "");
                detail.freedom03 = row.GetValue<string>("freedom03", "");
                detail.freedom04 = row.GetValue<string>("freedom04", "");
                detail.freedom05 = row.GetValue<string>("freedom05", "");
                detail.freedom06 = row.GetValue<string>("freedom06", "");
                detail.freedom07 = row.GetValue<string>("freedom07", "");
                detail.freedom08 = row.GetValue<string>("freedom08", "");
                detail.freedom09 = row.GetValue<string>("freedom09", "");
                detail.freedom10 = row.GetValue<string>("freedom10", "");
                detail.freedom11 = row.GetValue<string>("freedom11", "");
                detail.freedom12 = row.GetValue<string>("freedom12", "");
                detail.freedom13 = row.GetValue<string>("freedom13", "");
                detail.freedom14 = row.GetValue<double>("freedom14", 0);
                detail.freedom15 = row.GetValue<double>("freedom15", 0);
                detail.freedom16 = row.GetValue<double>("freedom16", 0);
                detail.freedomdatedif = row.GetValue<int>("freedomdatedif", 0);
                // detailsign, serialguid, manageserialno and manageposition are read here and in
                // the reversal loader but not by the purchase receipt loader. The ints default to
                // 0 and serialguid defaults to "".
                detail.detailsign = row.GetValue<int>("detailsign", 0);
                detail.serialguid = row.GetValue<string>("serialguid", "");
                detail.manageserialno = row.GetValue<int>("manageserialno", 0);
                detail.manageposition = row.GetValue<int>("manageposition", 0);
                // Every loaded row is set to usedtype 1 and pdetail 0 whatever the server sent;
                // these fields are not read from the data.
                detail.usedtype = 1;
                detail.pdetail = 0;
                // Rows are added in the order the server returns them, after any rows already in
                // Details.
                FBillData.Details.Add(detail);
            }
            // Serial numbers are optional; when serialdata is missing, null is passed on.
            LoadSerialInfo(data.GetValue<System.Collections.IList>("serialdata", null));
        }
    }
}
