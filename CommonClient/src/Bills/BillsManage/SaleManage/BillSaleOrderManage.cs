/*
 * Fetches a sales order through BillSaleOrderManageServiceProxy and copies the reply into
 * FBillData: header fields first, then one BillDetail appended to Details for each detail row.
 * Load(TBillLoadParams) sends the parameters and passes the reply on to Load(IHashObject) only
 * when openBill is set. The order loader reads no settlement lines and no serial data, and it has
 * no Process override. Besides the shared header and row fields, it reads a per-row todate.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillsXml.SaleManage;
using CommonServer.Bills.BillsManage.SaleManage.Proxy;
using Carpa.Collections;

namespace CommonClient.Bills.BillsManage.SaleManage
{
    /// <summary>
    /// Loads a sales order from the server into FBillData. The constructor creates the XML
    /// formatter and the service before DoLoad runs.
    /// </summary>
    public class BillSaleOrderManage : BillBaseManage
    {
        /// <summary>
        /// AVchType goes to both the base constructor and the BillSaleOrderXml formatter, so both
        /// work from the same value.
        /// </summary>
        public BillSaleOrderManage(int AVchType, int AVchCode): 
            base(AVchType, AVchCode)
        {
            // The formatter is created here and is not touched again in this class, since no extra
            // data such as settlement lines is fed to it.
            FBillXml = new BillSaleOrderXml(AVchType);
            // Service is a base-class member, and the only call made on it here is LoadBillData.
            Service = new BillSaleOrderManageServiceProxy();
            // DoLoad is called last because loading uses Service and FBillXml, which must already
            // be set.
            DoLoad();
        }

        /// <summary>
        /// FBillLoadParams is turned into a hash by ToHash. The reply must carry openBill, read as
        /// bool, which decides whether anything is applied.
        /// </summary>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // The server reply is applied only when openBill is true. Otherwise FBillData keeps
            // whatever state it had before.
            IHashObject t_result = Service.LoadBillData(FBillLoadParams.ToHash());
            if (t_result.GetValue<bool>("openBill"))
                Load(t_result);
        }

        /// <summary>
        /// The reply must hold a non-empty ndxData list, and its first entry is taken as the
        /// header. An empty list throws on the [0] index.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            //单据头表数据
            HashObject t_headObject = (HashObject)data.GetValue<IList>("ndxData")[0];
            // vchtype comes from this manager, not from the server header.
            FBillData.vchtype = FVchType;
            // Apart from date, every header read passes a default: an empty string for string
            // fields and 0 for numeric ones.
            FBillData.btypeid = t_headObject.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = t_headObject.GetValue<string>("btypeid2", "");
            FBillData.projectid = t_headObject.GetValue<string>("projectid", "");
            FBillData.projectid2 = t_headObject.GetValue<string>("projectid2", "");
            FBillData.etypeid = t_headObject.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = t_headObject.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = t_headObject.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = t_headObject.GetValue<string>("ktypeid2", "");
            // The date has no default here, so a missing value is passed as it is to
            // AppUtils.ToDateTime.
            FBillData.billdate = AppUtils.ToDateTime(t_headObject.GetValue<string>("date"));
            FBillData.billnumber = t_headObject.GetValue<string>("number", "");
            FBillData.ndxsummary = t_headObject.GetValue<string>("summary", "");
            FBillData.inputno = t_headObject.GetValue<string>("inputno", "");
            // The header flags are ints. total and billtotal are doubles, copied as sent with no
            // check against the sum of the detail rows.
            FBillData.draft = t_headObject.GetValue<int>("draft", 0);
            FBillData.appoint = t_headObject.GetValue<int>("appoint", 0);
            FBillData.period = t_headObject.GetValue<int>("period", 0);
            FBillData.canceltype = t_headObject.GetValue<int>("canceltype", 0);
            FBillData.attach = t_headObject.GetValue<int>("attach", 0);
            FBillData.total = t_headObject.GetValue<double>("total", 0);
            FBillData.billtotal = t_headObject.GetValue<double>("billtotal", 0);
            FBillData.notecode = t_headObject.GetValue<string>("notecode", "");
            // For orders, gatheringdate is read from the header key todate, while the sales bill
            // reads the key gatheringdate.
            FBillData.gatheringdate = t_headObject.GetValue<string>("todate", "");
            // The order header skips settlebtypeid, which the sales bill loader reads, so this
            // method leaves FBillData.settlebtypeid unset.
            FBillData.mtypeid = t_headObject.GetValue<string>("mtypeid", "");
            FBillData.sourcevchcode = t_headObject.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = t_headObject.GetValue<int>("sourcevchtype", 0);
            // userdefined01 to userdefined13 are strings and userdefined14 to userdefined16 are
            // doubles. A new field must use the type FBillData declares for it.
            FBillData.userdefined01 = t_headObject.GetValue<string>("userdefined01", "");
            FBillData.userdefined02 = t_headObject.GetValue<string>("userdefined02", "");
            FBillData.userdefined03 = t_headObject.GetValue<string>("userdefined03", "");
            FBillData.userdefined04 = t_headObject.GetValue<string>("userdefined04", "");
            FBillData.userdefined05 = t_headObject.GetValue<string>("userdefined05", "");
            FBillData.userdefined06 = t_headObject.GetValue<string>("userdefined06", "");
            FBillData.userdefined07 = t_headObject.GetValue<string>("userdefined07", "");
            FBillData.userdefined08 = t_headObject.GetValue<string>("userdefined08", "");
            FBillData.userdefined09 = t_headObject.GetValue<string>("userdefined09", "");
            FBillData.userdefined10 = t_headObject.GetValue<string>("userdefined10", "");
            FBillData.userdefined11 = t_headObject.GetValue<string>("userdefined11", "");
            FBillData.userdefined12 = t_headObject.GetValue<string>("userdefined12", "");
            FBillData.userdefined13 = t_headObject.GetValue<string>("userdefined13", "");
            FBillData.userdefined14 = t_headObject.GetValue<double>("userdefined14", 0);
            FBillData.userdefined15 = t_headObject.GetValue<double>("userdefined15", 0);
            FBillData.userdefined16 = t_headObject.GetValue<double>("userdefined16", 0);
            //单据体数据
            IList t_detailArr = data.GetValue<IList>("details");
            // Both locals are reassigned on each pass. Because a new BillDetail is created per
            // item, every row added to Details is a separate object.
            HashObject t_detailObject;
            BillDetail t_billDetail;
            foreach(object t_item in t_detailArr)
            {
                // The as cast gives null for an item that is not a HashObject, and the next
                // GetValue call would then throw.
                t_detailObject = t_item as HashObject;
                t_billDetail = new BillDetail();
                //公共字段
                t_billDetail.rowNo = t_detailObject.GetValue<int>("rowno", 0);
                t_billDetail.ktypeid = t_detailObject.GetValue<string>("ktypeid", "");
                t_billDetail.ktypeid2 = t_detailObject.GetValue<string>("ktypeid2", "");
                t_billDetail.ptypeid = t_detailObject.GetValue<string>("ptypeid", "");
                t_billDetail.blockno = t_detailObject.GetValue<string>("blockno", "");
                t_billDetail.prodate = t_detailObject.GetValue<string>("prodate", "");
                //自定义项
                t_billDetail.ftypeid = t_detailObject.GetValue<string>("ftypeid", "");
                t_billDetail.stypeid = t_detailObject.GetValue<string>("stypeid", "");
                t_billDetail.c3typeid = t_detailObject.GetValue<string>("c3typeid", "");
                t_billDetail.c4typeid = t_detailObject.GetValue<string>("c4typeid", "");
                t_billDetail.innumber = t_detailObject.GetValue<string>("innumber", "");
                // Missing numeric fields default to 0 and missing string fields default to an
                // empty string, so a sparse row still loads.
                t_billDetail.unit = t_detailObject.GetValue<int>("unit", 0);
                t_billDetail.costmode = t_detailObject.GetValue<int>("costmode", 0);
                // The source fields and the in fields each form a code, type and dlyorder triple,
                // copied as sent with no check between them.
                t_billDetail.dlyorder = t_detailObject.GetValue<int>("dlyorder", 0);
                t_billDetail.sourcevchcode = t_detailObject.GetValue<int>("sourcevchcode", 0);
                t_billDetail.sourcevchtype = t_detailObject.GetValue<int>("sourcevchtype", 0);
                t_billDetail.sourcedlyorder = t_detailObject.GetValue<int>("sourcedlyorder", 0);
                t_billDetail.invchcode = t_detailObject.GetValue<int>("invchcode", 0);
                t_billDetail.invchtype = t_detailObject.GetValue<int>("invchtype", 0);
                t_billDetail.indlyorder = t_detailObject.GetValue<int>("indlyorder", 0);
                // Amounts are copied as sent: total, discounttotal, taxtotal and tax_total are not
                // recomputed from qty and the prices here.
                t_billDetail.qty = t_detailObject.GetValue<double>("qty", 0);
                t_billDetail.qtyother = t_detailObject.GetValue<double>("qtyother", 0);
                // Unlike the sales bill loader, this one reads no price_unit, discountprice_unit
                // or taxprice_unit. Those BillDetail fields keep whatever value a new BillDetail
                // starts with.
                t_billDetail.price = t_detailObject.GetValue<double>("price", 0);
                t_billDetail.discountprice = t_detailObject.GetValue<double>("discountprice", 0);
                t_billDetail.taxprice = t_detailObject.GetValue<double>("taxprice", 0);
                t_billDetail.total = t_detailObject.GetValue<double>("total", 0);
                t_billDetail.discount = t_detailObject.GetValue<double>("discount", 0);
                t_billDetail.discounttotal = t_detailObject.GetValue<double>("discounttotal", 0);
                t_billDetail.tax = t_detailObject.GetValue<double>("tax", 0);
                t_billDetail.taxtotal = t_detailObject.GetValue<double>("taxtotal", 0);
                t_billDetail.tax_total = t_detailObject.GetValue<double>("tax_total", 0);
                t_billDetail.comment = t_detailObject.GetValue<string>("comment", "");
                // serialguid and the manage flags are copied onto the row, but this loader makes
                // no LoadSerialInfo call.
                t_billDetail.serialguid = t_detailObject.GetValue<string>("serialguid", "");
                t_billDetail.manageserialno = t_detailObject.GetValue<int>("manageserialno", 0);
                t_billDetail.manageposition = t_detailObject.GetValue<int>("manageposition", 0);
                //自由项
                t_billDetail.freedom01 = t_detailObject.GetValue<string>("freedom01", "");
                t_billDetail.freedom02 = t_detailObject.GetValue<string>("freedom02", "");
                t_billDetail.freedom03 = t_detailObject.GetValue<string>("freedom03", "");
                t_billDetail.freedom04 = t_detailObject.GetValue<string>("freedom04", "");
                t_billDetail.freedom05 = t_detailObject.GetValue<string>("freedom05", "");
                t_billDetail.freedom06 = t_detailObject.GetValue<string>("freedom06", "");
                t_billDetail.freedom07 = t_detailObject.GetValue<string>("freedom07", "");
                t_billDetail.freedom08 = t_detailObject.GetValue<string>("freedom08", "");
                t_billDetail.freedom09 = t_detailObject.GetValue<string>("freedom09", "");
                t_billDetail.freedom10 = t_detailObject.GetValue<string>("freedom10", "");
                t_billDetail.freedom11 = t_detailObject.GetValue<string>("freedom11", "");
                t_billDetail.freedom12 = t_detailObject.GetValue<string>("freedom12", "");
                t_billDetail.freedom13 = t_detailObject.GetValue<string>("freedom13", "");
                t_billDetail.freedom14 = t_detailObject.GetValue<double>("freedom14", 0);
                t_billDetail.freedom15 = t_detailObject.GetValue<double>("freedom15", 0);
                t_billDetail.freedom16 = t_detailObject.GetValue<double>("freedom16", 0);
                t_billDetail.freedomdatedif = t_detailObject.GetValue<int>("freedomdatedif", 0);
                t_billDetail.detailsign = t_detailObject.GetValue<int>("detailsign", 0);
                // todate is read per row only for orders. The sales bill loader does not read it.
                t_billDetail.todate = t_detailObject.GetValue<string>("todate", "");

                // Every loaded row is marked usedtype 1 and pdetail 0 on the client, whatever the
                // server sent.
                t_billDetail.usedtype = 1;
                t_billDetail.pdetail = 0;
                // Rows are appended without clearing Details first, so each call adds one
                // BillDetail per item in details to whatever Details already holds.
                FBillData.Details.Add(t_billDetail);
            }
        }
    }
}
