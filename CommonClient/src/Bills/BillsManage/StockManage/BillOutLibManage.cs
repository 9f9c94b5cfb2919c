/*
 * Loads an outbound stock bill from the server into FBillData. The constructor installs a
 * BillOutLibXml builder and a service proxy, then calls DoLoad. Load(TBillLoadParams) sends the
 * load parameters as a hash, and only when the reply's "openBill" is true does Load(IHashObject)
 * copy the first header row, each detail row and the serial data into the bill. Unlike the
 * sale-return manager, there is no settlement list, and the bill's vchtype is set from this
 * manager rather than from the reply.
 */
using System.Collections;
using System.Collections.Generic;
using ClientCommonLibrary.Bills.Common;
using Carpa.Collections;
using CommonClient.Bills.BillsXml;
using CommonClient.Bills.BillsXml.StockManage;
using CommonServer.Bills.BillsManage.StockManage.Proxy;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsManage.StockManage
{
    /// <summary>
    /// 出库单处理之类，
    /// </summary>
    public class BillOutLibManage : BillBaseManage
    {

        public BillOutLibManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            // Both the builder and the service are set before DoLoad, since the Load overrides
            // call Service.
            FBillXml = new BillOutLibXml(AVchType);
            this.Service = new BillOutLibManageServiceProxy();
            DoLoad();
        }

        /// <summary>
        /// The whole reply hash, not just part of it, is handed to the second Load, which picks out
        /// "ndxData", "details" and "serialdata".
        /// </summary>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // The reply's "openBill" flag gates the copy; when it is false, FBillData keeps its
            // current contents.
            IHashObject fResultHash = Service.LoadBillData(FBillLoadParams.ToHash());
            if (fResultHash.GetValue<bool>("openBill"))
            {
                Load(fResultHash);
            }
        }

        /// <summary>
        /// Fills FBillData in three stages: header fields, then detail rows, then serial info. No
        /// multi-settlement data is read for this bill type.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            //获取主表数据
            IList headerList = data.GetValue<IList>("ndxData");
            // Only the first header row is used, so at least one row is expected; an element that
            // is not a HashObject gives null here.
            HashObject fHeaderHash = headerList[0] as HashObject;
            // Taken from the manager's own FVchType rather than read from the header.
            FBillData.vchtype = this.FVchType;
            // Each read passes a typed fallback: "" for text fields and 0 for int and double
            // fields.
            FBillData.btypeid = fHeaderHash.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = fHeaderHash.GetValue<string>("btypeid2", "");
            FBillData.projectid = fHeaderHash.GetValue<string>("projectid", "");
            FBillData.projectid2 = fHeaderHash.GetValue<string>("projectid2", "");
            FBillData.etypeid = fHeaderHash.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = fHeaderHash.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = fHeaderHash.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = fHeaderHash.GetValue<string>("ktypeid2", "");
            // The date alone passes no fallback; its string goes through AppUtils.ToDateTime.
            FBillData.billdate = AppUtils.ToDateTime(fHeaderHash.GetValue<string>("date"));
            FBillData.billnumber = fHeaderHash.GetValue<string>("number", "");
            FBillData.mtypeid = fHeaderHash.GetValue<string>("mtypeid", "");
            FBillData.ndxsummary = fHeaderHash.GetValue<string>("summary", "");
            FBillData.inputno = fHeaderHash.GetValue<string>("inputno", "");
            FBillData.draft = fHeaderHash.GetValue<int>("draft", 0);
            FBillData.appoint = fHeaderHash.GetValue<int>("appoint", 0);
            FBillData.period = fHeaderHash.GetValue<int>("period", 0);
            FBillData.canceltype = fHeaderHash.GetValue<int>("canceltype", 0);
            FBillData.attach = fHeaderHash.GetValue<int>("attach", 0);
            // total and billtotal are read separately as doubles, and nothing here checks them
            // against the detail totals.
            FBillData.total = fHeaderHash.GetValue<double>("total", 0);
            FBillData.billtotal = fHeaderHash.GetValue<double>("billtotal", 0);
            FBillData.notecode = fHeaderHash.GetValue<string>("notecode", "");
            FBillData.atypeid = fHeaderHash.GetValue<string>("atypeid", "");
            FBillData.difatype = fHeaderHash.GetValue<int>("difatype", 0);
            FBillData.sourcevchcode = fHeaderHash.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = fHeaderHash.GetValue<int>("sourcevchtype", 0);
            FBillData.userdefined01 = fHeaderHash.GetValue<string>("userdefined01", "");
            FBillData.userdefined02 = fHeaderHash.GetValue<string>("userdefined02", "");
            FBillData.userdefined03 = fHeaderHash.GetValue<string>("userdefined03", "");
            FBillData.userdefined04 = fHeaderHash.GetValue<string>("userdefined04", "");
            FBillData.userdefined05 = fHeaderHash.GetValue<string>("userdefined05", "");
            FBillData.userdefined06 = fHeaderHash.GetValue<string>("userdefined06", "");
            FBillData.userdefined07 = fHeaderHash.GetValue<string>("userdefined07", "");
            FBillData.userdefined08 = fHeaderHash.GetValue<string>("userdefined08", "");
            FBillData.userdefined09 = fHeaderHash.GetValue<string>("userdefined09", "");
            FBillData.userdefined10 = fHeaderHash.GetValue<string>("userdefined10", "");
            FBillData.userdefined11 = fHeaderHash.GetValue<string>("userdefined11", "");
            FBillData.userdefined12 = fHeaderHash.GetValue<string>("userdefined12", "");
            FBillData.userdefined13 = fHeaderHash.GetValue<string>("userdefined13", "");
            // userdefined14 to 16 are numeric and read as doubles; 01 to 13 are strings.
            FBillData.userdefined14 = fHeaderHash.GetValue<double>("userdefined14", 0);
            FBillData.userdefined15 = fHeaderHash.GetValue<double>("userdefined15", 0);
            FBillData.userdefined16 = fHeaderHash.GetValue<double>("userdefined16", 0);
            //获取单据明细信息
            IList detailsList = data.GetValue<IList>("details");
            // Every returned row becomes a new BillDetail appended to FBillData.Details in reply
            // order, keeping the server's rowno.
            foreach (object detailItem in detailsList)
            {
                // An element that is not a HashObject becomes null here, and the first read on it
                // cannot succeed.
                HashObject item = detailItem as HashObject;
                BillDetail fDetail = new BillDetail();
                fDetail.rowNo = item.GetValue<int>("rowno", 0);
                fDetail.ktypeid = item.GetValue<string>("ktypeid", "");
                fDetail.ktypeid2 = item.GetValue<string>("ktypeid2", "");
                fDetail.ptypeid = item.GetValue<string>("ptypeid", "");
                fDetail.blockno = item.GetValue<string>("blockno", "");
                fDetail.prodate = item.GetValue<string>("prodate", "");
                fDetail.ftypeid = item.GetValue<string>("ftypeid", "");
                fDetail.stypeid = item.GetValue<string>("stypeid", "");
                fDetail.c3typeid = item.GetValue<string>("c3typeid", "");
                fDetail.c4typeid = item.GetValue<string>("c4typeid", "");
                fDetail.innumber = item.GetValue<string>("innumber", "");
                fDetail.unit = item.GetValue<int>("unit", 0);
                fDetail.costmode = item.GetValue<int>("costmode", 0);
                // dlyorder and the source and in link fields are ints copied as given, with a
                // fallback of 0.
                fDetail.dlyorder = item.GetValue<int>("dlyorder", 0);
                fDetail.sourcevchcode = item.GetValue<int>("sourcevchcode", 0);
                fDetail.sourcevchtype = item.GetValue<int>("sourcevchtype", 0);
                fDetail.sourcedlyorder = item.GetValue<int>("sourcedlyorder", 0);
                fDetail.invchcode = item.GetValue<int>("invchcode", 0);
                fDetail.invchtype = item.GetValue<int>("invchtype", 0);
                fDetail.indlyorder = item.GetValue<int>("indlyorder", 0);
                // Quantities, prices and amounts are copied as the server computed them; nothing
                // here recalculates totals from qty and price.
                fDetail.qty = item.GetValue<double>("qty", 0);
                fDetail.qtyother = item.GetValue<double>("qtyother", 0);
                fDetail.price = item.GetValue<double>("price", 0);
                fDetail.discountprice = item.GetValue<double>("discountprice", 0);
                fDetail.taxprice = item.GetValue<double>("taxprice", 0);
                fDetail.total = item.GetValue<double>("total", 0);
                fDetail.discount = item.GetValue<double>("discount", 0);
                fDetail.discounttotal = item.GetValue<double>("discounttotal", 0);
                fDetail.tax = item.GetValue<double>("tax", 0);
                fDetail.taxtotal = item.GetValue<double>("taxtotal", 0);
                fDetail.tax_total = item.GetValue<double>("tax_total", 0);
                fDetail.comment = item.GetValue<string>("comment", "");
                // The serial-number fields are read before the freedom fields here, but their
                // order has no effect, because each assignment writes a separate field.
                fDetail.serialguid = item.GetValue<string>("serialguid", "");
                fDetail.manageserialno = item.GetValue<int>("manageserialno", 0);
                fDetail.manageposition = item.GetValue<int>("manageposition", 0);
                fDetail.freedom01 = item.GetValue<string>("freedom01", "");
                fDetail.freedom02 = item.GetValue<string>("freedom02", "");
                fDetail.freedom03 = item.GetValue<string>("freedom03", "");
                fDetail.freedom04 = item.GetValue<string>("freedom04", "");
                fDetail.freedom05 = item.GetValue<string>("freedom05", "");
                fDetail.freedom06 = item.GetValue<string>("freedom06", "");
                fDetail.freedom07 = item.GetValue<string>("freedom07", "");
                fDetail.freedom08 = item.GetValue<string>("freedom08", "");
                fDetail.freedom09 = item.GetValue<string>("freedom09", "");
                fDetail.freedom10 = item.GetValue<string>("freedom10", "");
                fDetail.freedom11 = item.GetValue<string>("freedom11", "");
                fDetail.freedom12 = item.GetValue<string>("freedom12", "");
                fDetail.freedom13 = item.GetValue<string>("freedom13", "");
                // freedom14 to 16 are doubles, matching the numeric userdefined header fields.
                fDetail.freedom14 = item.GetValue<double>("freedom14", 0);
                fDetail.freedom15 = item.GetValue<double>("freedom15", 0);
                fDetail.freedom16 = item.GetValue<double>("freedom16", 0);
                fDetail.freedomdatedif = item.GetValue<int>("freedomdatedif", 0);
                // Fixed values for every row, not read from the reply.
                fDetail.usedtype = 1;//非组合单据
                fDetail.pdetail = 0;//非组合单据
                FBillData.Details.Add(fDetail);
            }
            // Serial data is optional; when "serialdata" is absent, the null fallback goes to
            // LoadSerialInfo.
            LoadSerialInfo(data.GetValue<IList>("serialdata", null));
        }
    }
}
