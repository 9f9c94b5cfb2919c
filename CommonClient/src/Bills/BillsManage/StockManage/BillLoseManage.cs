/*
 * Reads a saved stock loss voucher from the server into FBillData. The constructor sets a
 * BillLoseXml builder and a BillLoseManageServiceProxy, then calls DoLoad. Load(TBillLoadParams)
 * converts the load parameters to a hash, asks the service for the voucher, and passes the reply
 * to Load(IHashObject) only when openBill is true. That overload copies the first ndxData row into
 * the header and appends one BillDetail for each details row. Last, it hands any serialdata list
 * to the base LoadSerialInfo.
 */
namespace CommonClient.Bills.BillsManage.StockManage
{
    using Carpa.Collections;
    using ClientCommonLibrary.Bills.Common;
    using ClientCommonLibrary.Common;
    using CommonClient.Bills.BillsXml.StockManage;
    using CommonServer.Bills.BillsManage.StockManage.Proxy;
    using System.Collections;

    /// <summary>
    /// Loads a saved stock loss voucher from the server into FBillData for editing or viewing.
    /// </summary>
    public class BillLoseManage : BillBaseManage
    {
        /// <summary>
        /// Both codes go to the base constructor before the body runs.
        /// </summary>
        public BillLoseManage(int AVchType, int AVchCode) : base(AVchType, AVchCode)
        {
            // BillLoseXml is created for the same voucher type that the base receives.
            this.FBillXml = new BillLoseXml(AVchType);
            // Load(TBillLoadParams) calls LoadBillData on this proxy.
            this.Service = new BillLoseManageServiceProxy();
            // The constructor loads at once, so FBillXml and Service must be set before DoLoad
            // runs.
            this.DoLoad();
        }

        /// <summary>
        /// Takes one server reply with ndxData, details and an optional serialdata list. Unlike the
        /// opening settlement loader, it leaves vchtype and vchcode as they were, reads draft from
        /// the row, and does not set isclient.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            // This assumes ndxData holds at least one row. Only the first row is read as the
            // header, and an empty list throws.
            HashObject item = (HashObject) data.GetValue<IList>("ndxData")[0];
            // Missing string keys fall back to "" and missing numbers fall back to 0, so absent
            // fields never leave nulls in FBillData.
            this.FBillData.btypeid = item.GetValue<string>("btypeid", "");
            // Keys with a 2 suffix, such as btypeid2, are read from their own entries and are not
            // derived from the unsuffixed ones.
            this.FBillData.btypeid2 = item.GetValue<string>("btypeid2", "");
            this.FBillData.projectid = item.GetValue<string>("projectid", "");
            this.FBillData.projectid2 = item.GetValue<string>("projectid2", "");
            this.FBillData.etypeid = item.GetValue<string>("etypeid", "");
            this.FBillData.etypeid2 = item.GetValue<string>("etypeid2", "");
            this.FBillData.ktypeid = item.GetValue<string>("ktypeid", "");
            this.FBillData.ktypeid2 = item.GetValue<string>("ktypeid2", "");
            // The date has no default, so it goes straight to AppUtils.ToDateTime.
            this.FBillData.billdate = AppUtils.ToDateTime(item.GetValue<string>("date"));
            // The field names differ from the server keys here: number fills billnumber, and
            // summary fills ndxsummary.
            this.FBillData.billnumber = item.GetValue<string>("number", "");
            this.FBillData.ndxsummary = item.GetValue<string>("summary", "");
            this.FBillData.inputno = item.GetValue<string>("inputno", "");
            // draft comes from the server row, and it is 0 if the key is missing.
            this.FBillData.draft = item.GetValue<int>("draft", 0);
            this.FBillData.appoint = item.GetValue<int>("appoint", 0);
            this.FBillData.period = item.GetValue<int>("period", 0);
            // canceltype is copied like any other integer, and nothing in this loader acts on it.
            this.FBillData.canceltype = item.GetValue<int>("canceltype", 0);
            this.FBillData.attach = item.GetValue<int>("attach", 0);
            // total and billtotal are doubles, and a missing key gives 0.0.
            this.FBillData.total = item.GetValue<double>("total", 0.0);
            this.FBillData.billtotal = item.GetValue<double>("billtotal", 0.0);
            this.FBillData.notecode = item.GetValue<string>("notecode", "");
            // The source voucher code and type are copied as sent, with 0 if either key is
            // missing.
            this.FBillData.sourcevchcode = item.GetValue<int>("sourcevchcode", 0);
            this.FBillData.sourcevchtype = item.GetValue<int>("sourcevchtype", 0);
            // userdefined01 to userdefined13 are strings, and userdefined14 to userdefined16 are
            // doubles.
            this.FBillData.userdefined01 = item.GetValue<string>("userdefined01", "");
            this.FBillData.userdefined02 = item.GetValue<string>("userdefined02", "");
            this.FBillData.userdefined03 = item.GetValue<string>("userdefined03", "");
            this.FBillData.userdefined04 = item.GetValue<string>("userdefined04", "");
            this.FBillData.userdefined05 = item.GetValue<string>("userdefined05", "");
            this.FBillData.userdefined06 = item.GetValue<string>("userdefined06", "");
            this.FBillData.userdefined07 = item.GetValue<string>("userdefined07", "");
            this.FBillData.userdefined08 = item.GetValue<string>("userdefined08", "");
            this.FBillData.userdefined09 = item.GetValue<string>("userdefined09", "");
            this.FBillData.userdefined10 = item.GetValue<string>("userdefined10", "");
            this.FBillData.userdefined11 = item.GetValue<string>("userdefined11", "");
            this.FBillData.userdefined12 = item.GetValue<string>("userdefined12", "");
            this.FBillData.userdefined13 = item.GetValue<string>("userdefined13", "");
            this.FBillData.userdefined14 = item.GetValue<double>("userdefined14", 0.0);
            this.FBillData.userdefined15 = item.GetValue<double>("userdefined15", 0.0);
            this.FBillData.userdefined16 = item.GetValue<double>("userdefined16", 0.0);
            // Each server detail row is appended to Details. Nothing is cleared first, so a second
            // load on the same instance would duplicate the rows.
            foreach (HashObject row in data.GetValue<IList>("details"))
            {
                // Every loaded row gets usedtype 1 and pdetail 0, whatever the server sent.
                BillDetail detail = new BillDetail {
                    rowNo = row.GetValue<int>("rowno", 0),
                    ktypeid = row.GetValue<string>("ktypeid", ""),
                    ktypeid2 = row.GetValue<string>("ktypeid2", ""),
                    ptypeid = row.GetValue<string>("ptypeid", ""),
                    blockno = row.GetValue<string>("blockno", ""),
                    prodate = row.GetValue<string>("prodate", ""),
                    ftypeid = row.GetValue<string>("ftypeid", ""),
                    stypeid = row.GetValue<string>("stypeid", ""),
                    c3typeid = row.GetValue<string>("c3typeid", ""),
                    c4typeid = row.GetValue<string>("c4typeid", ""),
                    innumber = row.GetValue<string>("innumber", ""),
                    unit = row.GetValue<int>("unit", 0),
                    costmode = row.GetValue<int>("costmode", 0),
                    dlyorder = row.GetValue<int>("dlyorder", 0),
                    sourcevchcode = row.GetValue<int>("sourcevchcode", 0),
                    sourcevchtype = row.GetValue<int>("sourcevchtype", 0),
                    sourcedlyorder = row.GetValue<int>("sourcedlyorder", 0),
                    invchcode = row.GetValue<int>("invchcode", 0),
                    invchtype = row.GetValue<int>("invchtype", 0),
                    indlyorder = row.GetValue<int>("indlyorder", 0),
                    qty = row.GetValue<double>("qty", 0.0),
                    qtyother = row.GetValue<double>("qtyother", 0.0),
                    price = row.GetValue<double>("price", 0.0),
                    discountprice = row.GetValue<double>("discountprice", 0.0),
                    taxprice = row.GetValue<double>("taxprice", 0.0),
                    total = row.GetValue<double>("total", 0.0),
                    discount = row.GetValue<double>("discount", 0.0),
                    discounttotal = row.GetValue<double>("discounttotal", 0.0),
                    tax = row.GetValue<double>("tax", 0.0),
                    taxtotal = row.GetValue<double>("taxtotal", 0.0),
                    tax_total = row.GetValue<double>("tax_total", 0.0),
                    comment = row.GetValue<string>("comment", ""),
                    freedom01 = row.GetValue<string>("freedom01", ""),
                    freedom02 = row.GetValue<string>("freedom02", ""),
                    freedom03 = row.GetValue<string>("freedom03", ""),
                    freedom04 = row.GetValue<string>("freedom04", ""),
                    freedom05 = row.GetValue<string>("freedom05", ""),
                    freedom06 = row.GetValue<string>("freedom06", ""),
                    freedom07 = row.GetValue<string>("freedom07", ""),
                    freedom08 = row.GetValue<string>("freedom08", ""),
                    freedom09 = row.GetValue<string>("freedom09", ""),
                    freedom10 = row.GetValue<string>("freedom10", ""),
                    freedom11 = row.GetValue<string>("freedom11", ""),
                    freedom12 = row.GetValue<string>("freedom12", ""),
                    freedom13 = row.GetValue<string>("freedom13", ""),
                    freedom14 = row.GetValue<double>("freedom14", 0.0),
                    freedom15 = row.GetValue<double>("freedom15", 0.0),
                    freedom16 = row.GetValue<double>("freedom16", 0.0),
                    freedomdatedif = row.GetValue<int>("freedomdatedif", 0),
                    usedtype = 1,
                    pdetail = 0
                };
                // Rows are added in the order the server lists them. rowNo comes from the rowno
                // key, not from this position. Unlike the opening settlement loader, settletotal
                // is not set on these rows.
                this.FBillData.Details.Add(detail);
            }
            // Serial data is optional. If it is absent, null is passed through to the base.
            base.LoadSerialInfo(data.GetValue<IList>("serialdata", null));
        }

        /// <summary>
        /// Fetches one voucher through Service, using the parameters converted by ToHash.
        /// </summary>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // The server reply is only applied when openBill is true. Otherwise FBillData is left
            // as it was.
            IHashObject billData = this.Service.LoadBillData(FBillLoadParams.ToHash());
            if (billData.GetValue<bool>("openBill"))
            {
                // Runs the IHashObject overload, which fills the header and details and also
                // passes the serial data to the base.
                this.Load(billData);
            }
        }
    }
}
