/*
 * Loads an existing buy requisition bill into FBillData. The constructor installs the XML builder
 * and service proxy before calling DoLoad. Load with parameters sends them to LoadBillData and
 * parses the reply only when its "openBill" flag is true. Load with data copies the first
 * "ndxData" row into the header fields. It then turns each "details" row into a BillDetail, using
 * an empty string or zero for any missing key.
 */
namespace CommonClient.Bills.BillsManage.BuyManage
{
    using Carpa.Collections;
    using ClientCommonLibrary.Bills.Common;
    using ClientCommonLibrary.Common;
    using CommonClient.Bills.BillsXml.BuyManage;
    using CommonServer.Bills.BillsManage.BuyManage.Proxy;
    using System.Collections;

    public class BillBuyRequisitionManage : BillBaseManage
    {
        public BillBuyRequisitionManage(int AVchType, int AVchCode) : base(AVchType, AVchCode)
        {
            base.FBillXml = new BillBuyRequisitionXml(AVchType);
            base.Service = new BillBuyRequisitionManageServiceProxy();
            // Called last, so FBillXml and Service are already set when loading starts.
            this.DoLoad();
        }

        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // The parameters must be a HashStructure, or this cast throws.
            IHashObject data = this.Service.LoadBillData(((HashStructure) FBillLoadParams).ToHash());
            // When openBill is false, nothing is parsed and FBillData stays as it was.
            if (data.GetValue<bool>("openBill"))
            {
                this.Load(data);
            }
        }

        protected override void Load(IHashObject data)
        {
            // Only the first header row is used, so the list must hold at least one row.
            IHashObject header = (HashObject) data.GetValue<IList>("ndxData")[0];
            base.FBillData.btypeid = header.GetValue<string>("btypeid", "");
            base.FBillData.btypeid2 = header.GetValue<string>("btypeid2", "");
            base.FBillData.projectid = header.GetValue<string>("projectid", "");
            base.FBillData.projectid2 = header.GetValue<string>("projectid2", "");
            base.FBillData.etypeid = header.GetValue<string>("etypeid", "");
            base.FBillData.etypeid2 = header.GetValue<string>("etypeid2", "");
            base.FBillData.ktypeid = header.GetValue<string>("ktypeid", "");
            base.FBillData.ktypeid2 = header.GetValue<string>("ktypeid2", "");
            // Unlike the other header fields, the date has no default and is passed straight to
            // AppUtils.ToDateTime.
            base.FBillData.billdate = AppUtils.ToDateTime(header.GetValue<string>("date"));
            base.FBillData.billnumber = header.GetValue<string>("number", "");
            base.FBillData.ndxsummary = header.GetValue<string>("summary", "");
            base.FBillData.inputno = header.GetValue<string>("inputno", "");
            base.FBillData.draft = header.GetValue<int>("draft", 0);
            base.FBillData.appoint = header.GetValue<int>("appoint", 0);
            base.FBillData.period = header.GetValue<int>("period", 0);
            base.FBillData.canceltype = header.GetValue<int>("canceltype", 0);
            base.FBillData.attach = header.GetValue<int>("attach", 0);
            base.FBillData.total = header.GetValue<double>("total", 0.0);
            base.FBillData.billtotal = header.GetValue<double>("billtotal", 0.0);
            base.FBillData.notecode = header.GetValue<string>("notecode", "");
            base.FBillData.sourcevchcode = header.GetValue<int>("sourcevchcode", 0);
            base.FBillData.sourcevchtype = header.GetValue<int>("sourcevchtype", 0);
            // Slots 01 to 13 are read as strings and 14 to 16 as doubles, matching the text/number
            // split used for these columns in SelectBillCommon.
            base.FBillData.userdefined01 = header.GetValue<string>("userdefined01", "");
            base.FBillData.userdefined02 = header.GetValue<string>("userdefined02", "");
            base.FBillData.userdefined03 = header.GetValue<string>("userdefined03", "");
            base.FBillData.userdefined04 = header.GetValue<string>("userdefined04", "");
            base.FBillData.userdefined05 = header.GetValue<string>("userdefined05", "");
            base.FBillData.userdefined06 = header.GetValue<string>("userdefined06", "");
            base.FBillData.userdefined07 = header.GetValue<string>("userdefined07", "");
            base.FBillData.userdefined08 = header.GetValue<string>("userdefined08", "");
            base.FBillData.userdefined09 = header.GetValue<string>("userdefined09", "");
            base.FBillData.userdefined10 = header.GetValue<string>("userdefined10", "");
            base.FBillData.userdefined11 = header.GetValue<string>("userdefined11", "");
            base.FBillData.userdefined12 = header.GetValue<string>("userdefined12", "");
            base.FBillData.userdefined13 = header.GetValue<string>("userdefined13", "");
            base.FBillData.userdefined14 = header.GetValue<double>("userdefined14", 0.0);
            base.FBillData.userdefined15 = header.GetValue<double>("userdefined15", 0.0);
            base.FBillData.userdefined16 = header.GetValue<double>("userdefined16", 0.0);
            // Details is not cleared here, so parsed rows are appended, in list order, after any
            // rows it already holds.
            foreach (HashObject row in data.GetValue<IList>("details"))
            {
                BillDetail item = new BillDetail();
                item.rowNo = row.GetValue<int>("rowno", 0);
                item.ktypeid = row.GetValue<string>("ktypeid", "");
                item.ktypeid2 = row.GetValue<string>("ktypeid2", "");
                item.ptypeid = row.GetValue<string>("ptypeid", "");
                item.blockno = row.GetValue<string>("blockno", "");
                item.prodate = row.GetValue<string>("prodate", "");
                item.ftypeid = row.GetValue<string>("ftypeid", "");
                item.stypeid = row.GetValue<string>("stypeid", "");
                item.c3typeid = row.GetValue<string>("c3typeid", "");
                item.c4typeid = row.GetValue<string>("c4typeid", "");
                item.innumber = row.GetValue<string>("innumber", "");
                item.unit = row.GetValue<int>("unit", 0);
                item.costmode = row.GetValue<int>("costmode", 0);
                item.dlyorder = row.GetValue<int>("dlyorder", 0);
                item.sourcevchcode = row.GetValue<int>("sourcevchcode", 0);
                item.sourcevchtype = row.GetValue<int>("sourcevchtype", 0);
                item.sourcedlyorder = row.GetValue<int>("sourcedlyorder", 0);
                item.invchcode = row.GetValue<int>("invchcode", 0);
                item.invchtype = row.GetValue<int>("invchtype", 0);
                item.indlyorder = row.GetValue<int>("indlyorder", 0);
                item.qty = row.GetValue<double>("qty", 0.0);
                item.qtyother = row.GetValue<double>("qtyother", 0.0);
                item.price = row.GetValue<double>("price", 0.0);
                item.discountprice = row.GetValue<double>("discountprice", 0.0);
                item.taxprice = row.GetValue<double>("taxprice", 0.0);
                item.total = row.GetValue<double>("total", 0.0);
                item.discount = row.GetValue<double>("discount", 0.0);
                item.discounttotal = row.GetValue<double>("discounttotal", 0.0);
                item.tax = row.GetValue<double>("tax", 0.0);
                item.taxtotal = row.GetValue<double>("taxtotal", 0.0);
                item.tax_total = row.GetValue<double>("tax_total", 0.0);
                item.comment = row.GetValue<string>("comment", "");
                item.freedom01 = row.GetValue<string>("freedom01", "");
                item.freedom02 = row.GetValue<string>("freedom02", "");
                item.freedom03 = row.GetValue<string>("freedom03", "");
                item.freedom04 = row.GetValue<string>("freedom04", "");
                item.freedom05 = row.GetValue<string>("freedom05", "");
                item.freedom06 = row.GetValue<string>("freedom06", "");
                item.freedom07 = row.GetValue<string>("freedom07", "");
                item.freedom08 = row.GetValue<string>("freedom08", "");
                item.freedom09 = row.GetValue<string>("freedom09", "");
                item.freedom10 = row.GetValue<string>("freedom10", "");
                item.freedom11 = row.GetValue<string>("freedom11", "");
                item.freedom12 = row.GetValue<string>("freedom12", "");
                item.freedom13 = row.GetValue<string>("freedom13", "");
                // As in the header, freedom14 to freedom16 are numeric and the lower slots are
                // strings.
                item.freedom14 = row.GetValue<double>("freedom14", 0.0);
                item.freedom15 = row.GetValue<double>("freedom15", 0.0);
                item.freedom16 = row.GetValue<double>("freedom16", 0.0);
                item.freedomdatedif = row.GetValue<int>("freedomdatedif", 0);
                // These two values are fixed for every row rather than read from the data.
                item.usedtype = 1;
                item.pdetail = 0;
                base.FBillData.Details.Add(item);
            }
        }
    }
}
