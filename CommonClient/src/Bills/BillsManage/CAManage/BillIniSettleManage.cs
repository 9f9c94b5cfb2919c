/*
 * Reads an opening settlement voucher from the server and copies it into FBillData as a fresh,
 * unsaved voucher. The constructor sets a BillIniSettleXml builder and a
 * BillIniSettleManageServiceProxy, then calls DoLoad. Load(TBillLoadParams) converts the load
 * parameters to a hash and asks the service for the voucher. It passes the reply to
 * Load(IHashObject) only when openBill is true. That overload copies the first ndxData row into
 * the header, takes isclient from retHash, and appends one BillDetail for each details row.
 */
namespace CommonClient.Bills.BillsManage.CAManage
{
    using Carpa.Collections;
    using ClientCommonLibrary.Bills.Common;
    using ClientCommonLibrary.Common;
    using CommonClient.Bills.BillsXml.CAManage;
    using CommonServer.Bills.BillsManage.CAManage.Proxy;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Loads an opening settlement voucher. The data is read back as a new document, not as the
    /// saved one.
    /// </summary>
    public class BillIniSettleManage : BillBaseManage
    {
        /// <summary>
        /// Both codes go to the base constructor before the body runs. The body then assigns the
        /// builder and proxy, so both fields are set by the time DoLoad is called.
        /// </summary>
        public BillIniSettleManage(int AVchType, int AVchCode) : base(AVchType, AVchCode)
        {
            // The XML builder is created for the same AVchType that the base receives.
            this.FBillXml = new BillIniSettleXml(AVchType);
            // Load(TBillLoadParams) below calls LoadBillData on whatever Service holds, so this
            // assignment picks the server endpoint used for the load.
            this.Service = new BillIniSettleManageServiceProxy();
            this.DoLoad();
        }

        /// <summary>
        /// Fills FBillData from one server reply. The reply needs an ndxData list with at least one
        /// row, a details list and a retHash object. Only the first ndxData row is read, and any
        /// further rows are ignored.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            // Only row 0 is used as the header, and the cast requires it to be a HashObject. An
            // empty ndxData list makes the index throw before any field is set.
            HashObject item = (HashObject) data.GetValue<IList>("ndxData")[0];
            // The voucher type is taken from this instance, and vchcode is reset to 0. Saving
            // therefore creates a new voucher instead of updating the loaded one.
            this.FBillData.vchtype = this.FVchType;
            this.FBillData.vchcode = 0;
            // Each string key falls back to "" and each numeric key to 0, so these header fields
            // are never left null. Keys with a 2 suffix are read from their own entries and are
            // not copied from the unsuffixed ones.
            this.FBillData.btypeid = item.GetValue<string>("btypeid", "");
            this.FBillData.btypeid2 = item.GetValue<string>("btypeid2", "");
            this.FBillData.projectid = item.GetValue<string>("projectid", "");
            this.FBillData.projectid2 = item.GetValue<string>("projectid2", "");
            this.FBillData.etypeid = item.GetValue<string>("etypeid", "");
            this.FBillData.etypeid2 = item.GetValue<string>("etypeid2", "");
            this.FBillData.ktypeid = item.GetValue<string>("ktypeid", "");
            this.FBillData.ktypeid2 = item.GetValue<string>("ktypeid2", "");
            // Unlike the fields around it, date is read without a fallback, and the string is
            // handed straight to AppUtils.ToDateTime.
            this.FBillData.billdate = AppUtils.ToDateTime(item.GetValue<string>("date"));
            // The field names differ from the server keys here: number fills billnumber, and
            // summary fills ndxsummary.
            this.FBillData.billnumber = item.GetValue<string>("number", "");
            this.FBillData.ndxsummary = item.GetValue<string>("summary", "");
            this.FBillData.inputno = item.GetValue<string>("inputno", "");
            // The draft flag is forced to 2, ignoring the stored value. Other managers in this
            // family read draft from the server.
            this.FBillData.draft = 2;
            // appoint, period, canceltype and attach are integers, and each falls back to 0.
            this.FBillData.appoint = item.GetValue<int>("appoint", 0);
            this.FBillData.period = item.GetValue<int>("period", 0);
            this.FBillData.canceltype = item.GetValue<int>("canceltype", 0);
            this.FBillData.attach = item.GetValue<int>("attach", 0);
            // total and billtotal are read as doubles, and a missing key gives 0.0.
            this.FBillData.total = item.GetValue<double>("total", 0.0);
            this.FBillData.billtotal = item.GetValue<double>("billtotal", 0.0);
            this.FBillData.notecode = item.GetValue<string>("notecode", "");
            // gatheringdate is kept as a raw string, unlike billdate, which is converted with
            // AppUtils.ToDateTime.
            this.FBillData.gatheringdate = item.GetValue<string>("gatheringdate", "");
            // The source voucher code and type are copied as sent, so the new voucher keeps the
            // same source link as the loaded one.
            this.FBillData.sourcevchcode = item.GetValue<int>("sourcevchcode", 0);
            this.FBillData.sourcevchtype = item.GetValue<int>("sourcevchtype", 0);
            // The sixteen custom header fields split by type. userdefined01 to userdefined13 are
            // strings, and userdefined14 to userdefined16 are doubles.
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
            // billtype is read by this loader but not by the write-off or stock loss loaders.
            this.FBillData.billtype = item.GetValue<int>("billtype", 0);
            // This requires a retHash object that contains IsClient. No default is given for
            // IsClient, so a reply without it is not covered by a fallback here.
            this.FBillData.isclient = data.GetValue<IHashObject>("retHash").GetValue<int>("IsClient");
            // Rows are appended to the existing Details. They carry settletotal, which the other
            // loaders do not read.
            foreach (HashObject row in data.GetValue<IList>("details"))
            {
                // Every row gets usedtype 1 and pdetail 0, whatever the server sent. rowNo comes
                // from the rowno key, so a row without that key gets 0.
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
                    settletotal = row.GetValue<double>("settletotal", 0.0),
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
                // This loader does not read serial data, unlike the stock loss loader.
                this.FBillData.Details.Add(detail);
            }
        }

        /// <summary>
        /// Fetches one voucher and applies it. When openBill is false, nothing is copied and
        /// FBillData keeps its previous content.
        /// </summary>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // A single call returns the whole reply, including ndxData, details and retHash.
            IHashObject billData = this.Service.LoadBillData(FBillLoadParams.ToHash());
            if (billData.GetValue<bool>("openBill"))
            {
                // The full reply is passed on, not just its ndxData part.
                this.Load(billData);
            }
        }
    }
}
