namespace CommonClient.Bills.BillsManage.BuyManage
{
    using Carpa.Collections;
    using ClientCommonLibrary.Bills.Common;
    using ClientCommonLibrary.Common;
    using CommonClient.Bills.BillsXml.BuyManage;
    using CommonServer.Bills.BillsManage.BuyManage.Proxy;
    using System.Collections;

    /// <summary>
    /// Client-side manager for purchase requisition bills: fetches a bill from the server and
    /// copies its header and detail rows into FBillData.
    /// </summary>
    public class BillBuyRequisitionManage : BillBaseManage
    {
        /// <summary>
        /// The XML builder and service proxy are set before DoLoad runs, because loading goes
        /// through this.Service and the bill XML.
        /// </summary>
        public BillBuyRequisitionManage(int AVchType, int AVchCode) : base(AVchType, AVchCode)
        {
            base.FBillXml = new BillBuyRequisitionXml(AVchType);
            base.Service = new BillBuyRequisitionManageServiceProxy();
            // Loading starts inside the constructor, so a new instance has already fetched its
            // bill by the time it is returned.
            this.DoLoad();
        }

        /// <summary>
        /// Asks the server for the bill and fills local data only when the reply has openBill set
        /// to true; otherwise FBillData keeps whatever it already held.
        /// </summary>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            IHashObject data = this.Service.LoadBillData(((HashStructure) FBillLoadParams).ToHash());
            if (data.GetValue<bool>("openBill"))
            {
                this.Load(data);
            }
        }

        /// <summary>
        /// Expects ndxData to hold at least one header row, of which only the first is read; an
        /// empty list throws here.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            IHashObject obj2 = (HashObject) data.GetValue<IList>("ndxData")[0];
            base.FBillData.btypeid = obj2.GetValue<string>("btypeid", "");
            base.FBillData.btypeid2 = obj2.GetValue<string>("btypeid2", "");
            base.FBillData.projectid = obj2.GetValue<string>("projectid", "");
            base.FBillData.projectid2 = obj2.GetValue<string>("projectid2", "");
            base.FBillData.etypeid = obj2.GetValue<string>("etypeid", "");
            base.FBillData.etypeid2 = obj2.GetValue<string>("etypeid2", "");
            base.FBillData.ktypeid = obj2.GetValue<string>("ktypeid", "");
            base.FBillData.ktypeid2 = obj2.GetValue<string>("ktypeid2", "");
            // The date is read without a default, so a reply with no date relies on
            // AppUtils.ToDateTime to handle the missing value.
            base.FBillData.billdate = AppUtils.ToDateTime(obj2.GetValue<string>("date"));
            base.FBillData.billnumber = obj2.GetValue<string>("number", "");
            base.FBillData.ndxsummary = obj2.GetValue<string>("summary", "");
            base.FBillData.inputno = obj2.GetValue<string>("inputno", "");
            // Keys absent from the reply fall back to empty strings, 0 or 0.0 rather than failing
            // the load.
            base.FBillData.draft = obj2.GetValue<int>("draft", 0);
            base.FBillData.appoint = obj2.GetValue<int>("appoint", 0);
            base.FBillData.period = obj2.GetValue<int>("period", 0);
            base.FBillData.canceltype = obj2.GetValue<int>("canceltype", 0);
            base.FBillData.attach = obj2.GetValue<int>("attach", 0);
            base.FBillData.total = obj2.GetValue<double>("total", 0.0);
            base.FBillData.billtotal = obj2.GetValue<double>("billtotal", 0.0);
            base.FBillData.notecode = obj2.GetValue<string>("notecode", "");
            base.FBillData.sourcevchcode = obj2.GetValue<int>("sourcevchcode", 0);
            base.FBillData.sourcevchtype = obj2.GetValue<int>("sourcevchtype", 0);
            // Custom fields 01 to 13 are text and 14 to 16 are numbers, the same split the bill
            // selection grid uses when it builds its columns.
            base.FBillData.userdefined01 = obj2.GetValue<string>("userdefined01", "");
            base.FBillData.userdefined02 = obj2.GetValue<string>("userdefined02", "");
            base.FBillData.userdefined03 = obj2.GetValue<string>("userdefined03", "");
            base.FBillData.userdefined04 = obj2.GetValue<string>("userdefined04", "");
            base.FBillData.userdefined05 = obj2.GetValue<string>("userdefined05", "");
            base.FBillData.userdefined06 = obj2.GetValue<string>("userdefined06", "");
            base.FBillData.userdefined07 = obj2.GetValue<string>("userdefined07", "");
            base.FBillData.userdefined08 = obj2.GetValue<string>("userdefined08", "");
            base.FBillData.userdefined09 = obj2.GetValue<string>("userdefined09", "");
            base.FBillData.userdefined10 = obj2.GetValue<string>("userdefined10", "");
            base.FBillData.userdefined11 = obj2.GetValue<string>("userdefined11", "");
            base.FBillData.userdefined12 = obj2.GetValue<string>("userdefined12", "");
            base.FBillData.userdefined13 = obj2.GetValue<string>("userdefined13", "");
            base.FBillData.userdefined14 = obj2.GetValue<double>("userdefined14", 0.0);
            base.FBillData.userdefined15 = obj2.GetValue<double>("userdefined15", 0.0);
            base.FBillData.userdefined16 = obj2.GetValue<double>("userdefined16", 0.0);
            // Each details entry becomes a new detail row appended to FBillData.Details, in server
            // order; the list is not cleared first, so loading twice appends the rows twice.
            foreach (HashObject obj3 in data.GetValue<IList>("details"))
            {
                BillDetail item = new BillDetail();
                item.rowNo = obj3.GetValue<int>("rowno", 0);
                item.ktypeid = obj3.GetValue<string>("ktypeid", "");
                item.ktypeid2 = obj3.GetValue<string>("ktypeid2", "");
                item.ptypeid = obj3.GetValue<string>("ptypeid", "");
                item.blockno = obj3.GetValue<string>("blockno", "");
                item.prodate = obj3.GetValue<string>("prodate", "");
                item.ftypeid = obj3.GetValue<string>("ftypeid", "");
                item.stypeid = obj3.GetValue<string>("stypeid", "");
                item.c3typeid = obj3.GetValue<string>("c3typeid", "");
                item.c4typeid = obj3.GetValue<string>("c4typeid", "");
                item.innumber = obj3.GetValue<string>("innumber", "");
                item.unit = obj3.GetValue<int>("unit", 0);
                item.costmode = obj3.GetValue<int>("costmode", 0);
                item.dlyorder = obj3.GetValue<int>("dlyorder", 0);
                item.sourcevchcode = obj3.GetValue<int>("sourcevchcode", 0);
                item.sourcevchtype = obj3.GetValue<int>("sourcevchtype", 0);
                item.sourcedlyorder = obj3.GetValue<int>("sourcedlyorder", 0);
                item.invchcode = obj3.GetValue<int>("invchcode", 0);
                item.invchtype = obj3.GetValue<int>("invchtype", 0);
                item.indlyorder = obj3.GetValue<int>("indlyorder", 0);
                item.qty = obj3.GetValue<double>("qty", 0.0);
                item.qtyother = obj3.GetValue<double>("qtyother", 0.0);
                item.price = obj3.GetValue<double>("price", 0.0);
                item.discountprice = obj3.GetValue<double>("discountprice", 0.0);
                item.taxprice = obj3.GetValue<double>("taxprice", 0.0);
                item.total = obj3.GetValue<double>("total", 0.0);
                item.discount = obj3.GetValue<double>("discount", 0.0);
                item.discounttotal = obj3.GetValue<double>("discounttotal", 0.0);
                item.tax = obj3.GetValue<double>("tax", 0.0);
                item.taxtotal = obj3.GetValue<double>("taxtotal", 0.0);
                item.tax_total = obj3.GetValue<double>("tax_total", 0.0);
                item.comment = obj3.GetValue<string>("comment", "");
                // Free items follow the same layout as the custom fields: 01 to 13 are text and 14
                // to 16 are numbers.
                item.freedom01 = obj3.GetValue<string>("freedom01", "");
                item.freedom02 = obj3.GetValue<string>("freedom02", "");
                item.freedom03 = obj3.GetValue<string>("freedom03", "");
                item.freedom04 = obj3.GetValue<string>("freedom04", "");
                item.freedom05 = obj3.GetValue<string>("freedom05", "");
                item.freedom06 = obj3.GetValue<string>("freedom06", "");
                item.freedom07 = obj3.GetValue<string>("freedom07", "");
                item.freedom08 = obj3.GetValue<string>("freedom08", "");
                item.freedom09 = obj3.GetValue<string>("freedom09", "");
                item.freedom10 = obj3.GetValue<string>("freedom10", "");
                item.freedom11 = obj3.GetValue<string>("freedom11", "");
                item.freedom12 = obj3.GetValue<string>("freedom12", "");
                item.freedom13 = obj3.GetValue<string>("freedom13", "");
                item.freedom14 = obj3.GetValue<double>("freedom14", 0.0);
                item.freedom15 = obj3.GetValue<double>("freedom15", 0.0);
                item.freedom16 = obj3.GetValue<double>("freedom16", 0.0);
                item.freedomdatedif = obj3.GetValue<int>("freedomdatedif", 0);
                // Every row loaded here gets usedtype 1 and pdetail 0 whatever the server sent.
                item.usedtype = 1;
                item.pdetail = 0;
                base.FBillData.Details.Add(item);
            }
        }
    }
}
