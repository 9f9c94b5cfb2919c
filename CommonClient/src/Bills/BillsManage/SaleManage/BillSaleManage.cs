/*
 * Fetches a sales bill through BillSaleManageServiceProxy and copies the reply into FBillData in a
 * fixed order: header fields, then one BillDetail per detail row, then the multi-currency
 * settlement lines, then serial data. Load(TBillLoadParams) sends the load parameters and passes
 * the reply to Load(IHashObject) only when the reply sets openBill. The settlement lines are kept
 * in FMulSettledData. That list is handed to the BillSaleXml formatter at the end of each load and
 * again in Process, so the formatter works from the list this manager last filled. The constructor
 * must create the formatter and the service before DoLoad starts loading.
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
    /// Loads a sales bill, including multi-currency settlement lines, and hands those lines to the
    /// XML formatter for saving.
    /// </summary>
    public class BillSaleManage : BillBaseManage
    {
        /// <summary>
        /// This one list instance is shared with BillSaleXml.MulSettleData, and it is cleared and
        /// refilled on each load rather than replaced.
        /// </summary>
        private IList FMulSettledData = new Carpa.Collections.ArrayList();
        /// <summary>
        /// AVchType goes to both the base constructor and the BillSaleXml formatter, so the manager
        /// and its formatter are built from the same value.
        /// </summary>
        public BillSaleManage(int AVchType, int AVchCode): 
            base(AVchType, AVchCode)
        {
            // FBillXml is held as the base formatter type, and Process and Load cast it back with
            // as BillSaleXml. A formatter of any other type would turn those casts into null, and
            // the MulSettleData assignments would then throw a NullReferenceException.
            FBillXml = new BillSaleXml(AVchType);
            Service = new BillSaleManageServiceProxy();
            // DoLoad runs after FBillXml and Service are created, and Load uses both of them.
            DoLoad();
        }

        /// <summary>
        /// Reattaches FMulSettledData to the formatter before base processing runs, so whatever
        /// base.Process does with FBillXml sees the settlement lines from the latest load.
        /// </summary>
        public override void Process(BillProcessHanlder OnProcess)
        {
            (FBillXml as BillSaleXml).MulSettleData = FMulSettledData;
            // OnProcess is passed on unchanged; this override adds only the list assignment above
            // it.
            base.Process(OnProcess);
        }

        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // The load parameters are sent as a hash built by ToHash. The reply is one
            // IHashObject, which Load(IHashObject) reads for ndxData, details, detailsfoot and
            // serialdata.
            IHashObject t_result = Service.LoadBillData(FBillLoadParams.ToHash());
            // The reply is applied only when openBill is true, and then the header, rows,
            // settlement lines and serial data are all loaded together.
            if (t_result.GetValue<bool>("openBill"))
                Load(t_result);
        }

        /// <summary>
        /// Expects ndxData to be a non-empty list whose first entry is the header, and details to
        /// be a list. An empty ndxData throws on the [0] index, and a null details list makes the
        /// foreach throw.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            //单据头表数据
            HashObject t_headObject = (HashObject)data.GetValue<IList>("ndxData")[0];
            // vchtype is taken from this manager's FVchType, not from the header.
            FBillData.vchtype = FVchType;
            // Apart from date, every header read passes a default: an empty string for string
            // fields and 0 for numeric ones.
            FBillData.btypeid = t_headObject.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = t_headObject.GetValue<string>("btypeid2", "");
            // settlebtypeid is read only for sales bills, not for orders.
            FBillData.settlebtypeid = t_headObject.GetValue<string>("settlebtypeid", "");
            FBillData.projectid = t_headObject.GetValue<string>("projectid", "");
            FBillData.projectid2 = t_headObject.GetValue<string>("projectid2", "");
            FBillData.etypeid = t_headObject.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = t_headObject.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = t_headObject.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = t_headObject.GetValue<string>("ktypeid2", "");
            // date is read with no default, so a missing key hands GetValue's own default straight
            // to AppUtils.ToDateTime.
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
            // The sales bill reads gatheringdate under its own key, where orders read it from
            // todate.
            FBillData.gatheringdate = t_headObject.GetValue<string>("gatheringdate", "");
            FBillData.mtypeid = t_headObject.GetValue<string>("mtypeid", "");
            // When these keys are absent, both source fields read as 0.
            FBillData.sourcevchcode = t_headObject.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = t_headObject.GetValue<int>("sourcevchtype", 0);
            // userdefined01 to userdefined13 are strings and userdefined14 to userdefined16 are
            // doubles. A new userdefined field must be read with the type FBillData declares for
            // it.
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
            // Rows are appended to the existing Details list without clearing it first.
            foreach(object t_item in t_detailArr)
            {
                // A details item that is not a HashObject becomes null here, and the first
                // GetValue below would then throw.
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
                // unit, costmode and the order and source fields are ints, while the quantities,
                // prices, discounts and taxes below are doubles defaulting to 0.
                t_billDetail.unit = t_detailObject.GetValue<int>("unit", 0);
                t_billDetail.costmode = t_detailObject.GetValue<int>("costmode", 0);
                t_billDetail.dlyorder = t_detailObject.GetValue<int>("dlyorder", 0);
                // The source fields and the in fields each form a code, type and dlyorder triple,
                // copied as sent with no check between them.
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
                t_billDetail.price = t_detailObject.GetValue<double>("price", 0);
                t_billDetail.discountprice = t_detailObject.GetValue<double>("discountprice", 0);
                t_billDetail.taxprice = t_detailObject.GetValue<double>("taxprice", 0);
                t_billDetail.total = t_detailObject.GetValue<double>("total", 0);
                t_billDetail.discount = t_detailObject.GetValue<double>("discount", 0);
                t_billDetail.discounttotal = t_detailObject.GetValue<double>("discounttotal", 0);
                t_billDetail.tax = t_detailObject.GetValue<double>("tax", 0);
                t_billDetail.taxtotal = t_detailObject.GetValue<double>("taxtotal", 0);
                t_billDetail.tax_total = t_detailObject.GetValue<double>("tax_total", 0);
                // The per-unit price fields are loaded only for sales bills.
                t_billDetail.price_unit = t_detailObject.GetValue<double>("price_unit", 0);
                t_billDetail.discountprice_unit = t_detailObject.GetValue<double>("discountprice_unit", 0);
                t_billDetail.taxprice_unit = t_detailObject.GetValue<double>("taxprice_unit", 0);
                t_billDetail.comment = t_detailObject.GetValue<string>("comment", "");
                // serialguid and manageserialno stay on the row, while the serial data itself is
                // handed to LoadSerialInfo separately at the end of Load.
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
                // Every loaded row is forced to usedtype 1 and pdetail 0.
                t_billDetail.usedtype = 1;
                t_billDetail.pdetail = 0;
                FBillData.Details.Add(t_billDetail);
            }

            //多币种相关    
            FMulSettledData.Clear();
            // detailsfoot is read with no default, and the null check below covers a reply that
            // has no value for it.
            IList t_foot = data.GetValue<IList>("detailsfoot");
            // A missing or empty detailsfoot leaves the list empty, which means the bill has no
            // multi-currency settlement lines.
            if (t_foot != null && t_foot.Count > 0)
            {
                // Entries are copied in index order. For example, a foot of two entries leaves
                // FMulSettledData with two TSettledRecord objects in that same order.
                for (int i = 0; i < t_foot.Count; i++)
                {
                    // A foot entry that is not a HashObject becomes null, and the next read would
                    // then throw.
                    var record = t_foot[i] as HashObject;
                    TSettledRecord mulrecord = new TSettledRecord();
                    // These reads pass no default, so a missing key gives whatever GetValue
                    // returns by default.
                    mulrecord.ATypeId = record.GetValue<string>("atypeid");
                    mulrecord.AUserCode = record.GetValue<string>("ausercode");
                    mulrecord.AFullName = record.GetValue<string>("afullname");
                    mulrecord.ANamePy = record.GetValue<string>("anamepy");
                    mulrecord.AComment = record.GetValue<string>("acomment");
                    // Total is read as a double for each settlement line, and the lines' totals
                    // are not compared with the header total here.
                    mulrecord.Total = record.GetValue<double>("total");
                    FMulSettledData.Add(mulrecord);
                }
            }
            (FBillXml as BillSaleXml).MulSettleData = FMulSettledData;

            // Serial data is optional, and a missing key is passed to LoadSerialInfo as null.
            LoadSerialInfo(data.GetValue<IList>("serialdata", null));
        }
    }
}
