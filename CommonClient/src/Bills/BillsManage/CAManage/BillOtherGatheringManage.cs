/*
 * Loads a saved other-receipt bill from the server into FBillData. The constructor sets the XML
 * builder and the service proxy and then calls DoLoad. Load(TBillLoadParams) sends the load
 * parameters to the service and passes the reply on to Load(IHashObject) only when the reply's
 * openBill flag is true. That overload copies the first ndxData row into the header fields of
 * FBillData. It then turns each entry of the details list into a BillDetail appended to
 * FBillData.Details. Missing keys fall back to "" for text and 0 for numbers.
 */
using System.Collections.Generic;
using System.Collections;
using Carpa.Collections;
using CommonServer.Bills.BillsManage.CAManage.Proxy;

namespace CommonClient.Bills.BillsManage.CAManage
{
    //其他收款单管理
    public class BillOtherGatheringManage : BillBaseManage
    {
        /// <summary>
        /// The proxy must be assigned before DoLoad, because the Load override calls
        /// Service.LoadBillData; reordering these lines would leave Service unset during a load.
        /// </summary>
        public BillOtherGatheringManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            FBillXml = new BillsXml.CAManage.BillOtherGatheringXml(AVchType);
            Service = new BillOtherGatheringManageServiceProxy();
            DoLoad();
        }

        /// <summary>
        /// The parameters are sent as a hash. When openBill comes back false, nothing is copied and
        /// FBillData keeps whatever it already held.
        /// </summary>
        protected override void Load(ClientCommonLibrary.Bills.Common.TBillLoadParams FBillLoadParams)
        {
            IHashObject result = Service.LoadBillData(FBillLoadParams.ToHash());
            if (result.GetValue<bool>("openBill"))
            {
                Load(result);
            }
        }

        protected override void Load(IHashObject data)
        {
            // Only row 0 of ndxData is read and any further rows are ignored. An empty list makes
            // the index throw, and a row that is not a HashObject makes the cast throw.
            HashObject ndxHash = (HashObject)data.GetValue<IList>("ndxData")[0];
            //ndxData
            FBillData.btypeid = ndxHash.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = ndxHash.GetValue<string>("btypeid2", "");
            FBillData.projectid = ndxHash.GetValue<string>("projectid", "");
            FBillData.projectid2 = ndxHash.GetValue<string>("projectid2", "");
            FBillData.etypeid = ndxHash.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = ndxHash.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = ndxHash.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = ndxHash.GetValue<string>("ktypeid2", "");
            // Unlike the other header fields, the date has no default. The string from the reply
            // is converted by AppUtils.ToDateTime.
            FBillData.billdate = ClientCommonLibrary.Common.AppUtils.ToDateTime(ndxHash.GetValue<string>("date"));
            FBillData.billnumber = ndxHash.GetValue<string>("number", "");
            FBillData.ndxsummary = ndxHash.GetValue<string>("summary", "");
            FBillData.inputno = ndxHash.GetValue<string>("inputno", "");
            // Draft, appoint, period, canceltype and attach are read as integers defaulting to 0,
            // so a reply without canceltype loads as not cancelled.
            FBillData.draft = ndxHash.GetValue<int>("draft", 0);
            FBillData.appoint = ndxHash.GetValue<int>("appoint", 0);
            FBillData.period = ndxHash.GetValue<int>("period", 0);
            FBillData.canceltype = ndxHash.GetValue<int>("canceltype", 0);
            FBillData.attach = ndxHash.GetValue<int>("attach", 0);
            FBillData.total = ndxHash.GetValue<double>("total", 0);
            FBillData.billtotal = ndxHash.GetValue<double>("billtotal", 0);
            FBillData.notecode = ndxHash.GetValue<string>("notecode", "");
            FBillData.sourcevchcode = ndxHash.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = ndxHash.GetValue<int>("sourcevchtype", 0);
            FBillData.userdefined01 = ndxHash.GetValue<string>("userdefined01", "");
            FBillData.userdefined02 = ndxHash.GetValue<string>("userdefined02", "");
            FBillData.userdefined03 = ndxHash.GetValue<string>("userdefined03", "");
            FBillData.userdefined04 = ndxHash.GetValue<string>("userdefined04", "");
            FBillData.userdefined05 = ndxHash.GetValue<string>("userdefined05", "");
            FBillData.userdefined06 = ndxHash.GetValue<string>("userdefined06", "");
            FBillData.userdefined07 = ndxHash.GetValue<string>("userdefined07", "");
            FBillData.userdefined08 = ndxHash.GetValue<string>("userdefined08", "");
            FBillData.userdefined09 = ndxHash.GetValue<string>("userdefined09", "");
            FBillData.userdefined10 = ndxHash.GetValue<string>("userdefined10", "");
            FBillData.userdefined11 = ndxHash.GetValue<string>("userdefined11", "");
            FBillData.userdefined12 = ndxHash.GetValue<string>("userdefined12", "");
            FBillData.userdefined13 = ndxHash.GetValue<string>("userdefined13", "");
            // userdefined14 to userdefined16 are read as doubles while 01 to 13 are strings; the
            // type given to GetValue must match the field when adding or moving one.
            FBillData.userdefined14 = ndxHash.GetValue<double>("userdefined14", 0);
            FBillData.userdefined15 = ndxHash.GetValue<double>("userdefined15", 0);
            FBillData.userdefined16 = ndxHash.GetValue<double>("userdefined16", 0);

            //Details
            IList details = data.GetValue<IList>("details");
            foreach (object itemobj in details)
            {
                // The as-cast yields null for an entry that is not a HashObject, and the next
                // GetValue call then throws a NullReferenceException, so every details entry must
                // be a HashObject.
                HashObject hash = itemobj as HashObject;

                ClientCommonLibrary.Bills.Common.BillDetail item = new ClientCommonLibrary.Bills.Common.BillDetail();
                // Server keys are lowercase and can differ from the property names, for example
                // rowno fills rowNo; keep the key strings as the service sends them.
                item.rowNo = hash.GetValue<int>("rowno", 0);
                item.ktypeid = hash.GetValue<string>("ktypeid", "");
                item.ktypeid2 = hash.GetValue<string>("ktypeid2", "");
                item.ptypeid = hash.GetValue<string>("ptypeid", "");
                item.blockno = hash.GetValue<string>("blockno", "");
                item.prodate = hash.GetValue<string>("prodate", "");
                item.ftypeid = hash.GetValue<string>("ftypeid", "");
                item.stypeid = hash.GetValue<string>("stypeid", "");
                item.innumber = hash.GetValue<string>("innumber", "");
                item.unit = hash.GetValue<int>("unit", 0);
                item.costmode = hash.GetValue<int>("costmode", 0);
                item.dlyorder = hash.GetValue<int>("dlyorder", 0);
                item.sourcevchcode = hash.GetValue<int>("sourcevchcode", 0);
                item.sourcevchtype = hash.GetValue<int>("sourcevchtype", 0);
                item.sourcedlyorder = hash.GetValue<int>("sourcedlyorder", 0);
                item.invchcode = hash.GetValue<int>("invchcode", 0);
                item.invchtype = hash.GetValue<int>("invchtype", 0);
                item.indlyorder = hash.GetValue<int>("indlyorder", 0);
                item.qty = hash.GetValue<double>("qty", 0);
                item.qtyother = hash.GetValue<double>("qtyother", 0);
                item.price = hash.GetValue<double>("price", 0);
                item.discountprice = hash.GetValue<double>("discountprice", 0);
                item.taxprice = hash.GetValue<double>("taxprice", 0);
                item.total = hash.GetValue<double>("total", 0);
                item.discount = hash.GetValue<double>("discount", 0);
                item.discounttotal = hash.GetValue<double>("discounttotal", 0);
                item.tax = hash.GetValue<double>("tax", 0);
                item.taxtotal = hash.GetValue<double>("taxtotal", 0);
                item.tax_total = hash.GetValue<double>("tax_total", 0);
                item.comment = hash.GetValue<string>("comment", "");
                item.freedom01 = hash.GetValue<string>("freedom01", "");
                item.freedom02 = hash.GetValue<string>("freedom02", "");
                item.freedom03 = hash.GetValue<string>("freedom03", "");
                item.freedom04 = hash.GetValue<string>("freedom04", "");
                item.freedom05 = hash.GetValue<string>("freedom05", "");
                item.freedom06 = hash.GetValue<string>("freedom06", "");
                item.freedom07 = hash.GetValue<string>("freedom07", "");
                item.freedom08 = hash.GetValue<string>("freedom08", "");
                item.freedom09 = hash.GetValue<string>("freedom09", "");
                item.freedom10 = hash.GetValue<string>("freedom10", "");
                item.freedom11 = hash.GetValue<string>("freedom11", "");
                item.freedom12 = hash.GetValue<string>("freedom12", "");
                item.freedom13 = hash.GetValue<string>("freedom13", "");
                // As in the header, the last three free fields (freedom14 to freedom16) are
                // doubles and freedomdatedif is an integer, all defaulting to 0.
                item.freedom14 = hash.GetValue<double>("freedom14", 0);
                item.freedom15 = hash.GetValue<double>("freedom15", 0);
                item.freedom16 = hash.GetValue<double>("freedom16", 0);
                item.freedomdatedif = hash.GetValue<int>("freedomdatedif", 0);
                // usedtype is forced to 1 and pdetail to 0 on every row; neither is taken from the
                // reply, so any such value the server sends is ignored.
                item.usedtype = 1;//已核销
                item.pdetail = 0;
                // Rows are appended in the order of the details list. Details is not cleared here,
                // so rows already in it stay ahead of the loaded ones.
                FBillData.Details.Add(item);
            }
        }
    }
}
