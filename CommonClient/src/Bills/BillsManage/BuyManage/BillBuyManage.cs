/*
 * Loads a purchase bill from the server into FBillData and keeps its multiple-settlement records
 * for later processing. The constructor wires a BillBuyXml formatter and a service proxy before
 * DoLoad. Load with parameters fetches the bill and passes it to Load with data only when the
 * server reports it can be opened. That overload fills the header from the first ndxData row, adds
 * one detail per details row, rebuilds the settlement list from detailsfoot and then loads serial
 * data. The settlement list is the same object held by the formatter, and Process hands it over
 * again before the base processing.
 */
using System.Collections;
using ClientCommonLibrary.Bills.Common;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using CommonClient.Bills.BillsXml.BuyManage;
using CommonServer.Bills.BillsManage.BuyManage.Proxy;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsManage.BuyManage
{
    /// <summary>
    /// 购货单据
    /// </summary>
    public class BillBuyManage : BillBaseManage
    {
        /// <summary>
        /// Holds the settlement records from the most recent Load. The same list object is assigned
        /// to the BillBuyXml formatter, so clearing and refilling it here is seen there too.
        /// </summary>
        private IList FMulSettledData = new ArrayList();
        /// <summary>
        /// Service and FBillXml are assigned before DoLoad because the Load overloads below call
        /// the service and cast the formatter to BillBuyXml.
        /// </summary>
        public BillBuyManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            FBillXml = new BillBuyXml(AVchType);
            Service = new BillBuyManageServiceProxy();
            DoLoad();
        }

        /// <summary>
        /// Gives the formatter this instance's settlement list right before the base processing, so
        /// the records from the last Load are used when the bill is processed.
        /// </summary>
        public override void Process(BillProcessHanlder OnProcess)
        {
            ((BillBuyXml)FBillXml).MulSettleData = FMulSettledData;
            base.Process(OnProcess);
        }

        /// <summary>
        /// The load parameters are sent as a hash. If openBill comes back false, nothing is copied
        /// and FBillData keeps its previous contents.
        /// </summary>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            IHashObject BillData = this.Service.LoadBillData(FBillLoadParams.ToHash());
            if (BillData.GetValue<bool>("openBill"))
            {
                Load(BillData);
            }
        }

        protected override void Load(IHashObject data)
        {
            // The header is the first item of ndxData. A null or empty list, or a first item that
            // is not a HashObject, throws here before any field is set.
            var FBillInfo = (HashObject)(data.GetValue<IList>("ndxData"))[0];

            // The voucher type comes from this instance rather than from the loaded data.
            FBillData.vchtype = FVchType;
            // Header fields are read with an explicit default of empty string or zero, so absent
            // keys yield those values.
            FBillData.btypeid = FBillInfo.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = FBillInfo.GetValue<string>("btypeid2", "");
            FBillData.settlebtypeid = FBillInfo.GetValue<string>("settlebtypeid", "");
            FBillData.projectid = FBillInfo.GetValue<string>("projectid", "");
            FBillData.projectid2 = FBillInfo.GetValue<string>("projectid2", "");
            FBillData.etypeid = FBillInfo.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = FBillInfo.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = FBillInfo.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = FBillInfo.GetValue<string>("ktypeid2", "");
            // The date is the only header field read without a default; its text is converted by
            // AppUtils.ToDateTime.
            FBillData.billdate = AppUtils.ToDateTime(FBillInfo.GetValue<string>("date"));
            FBillData.billnumber = FBillInfo.GetValue<string>("number", "");
            FBillData.ndxsummary = FBillInfo.GetValue<string>("summary", "");
            FBillData.inputno = FBillInfo.GetValue<string>("inputno", "");
            FBillData.draft = FBillInfo.GetValue<int>("draft", 0);
            FBillData.appoint = FBillInfo.GetValue<int>("appoint", 0);
            FBillData.period = FBillInfo.GetValue<int>("period", 0);
            FBillData.canceltype = FBillInfo.GetValue<int>("canceltype", 0);
            FBillData.attach = FBillInfo.GetValue<int>("attach", 0);
            FBillData.total = FBillInfo.GetValue<double>("total", 0);
            FBillData.billtotal = FBillInfo.GetValue<double>("billtotal", 0);
            FBillData.notecode = FBillInfo.GetValue<string>("notecode", "");
            FBillData.gatheringdate = FBillInfo.GetValue<string>("gatheringdate", "");
            FBillData.mtypeid = FBillInfo.GetValue<string>("mtypeid", "");
            FBillData.sourcevchcode = FBillInfo.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = FBillInfo.GetValue<int>("sourcevchtype", 0);
            FBillData.userdefined01 = FBillInfo.GetValue<string>("userdefined01", "");
            FBillData.userdefined02 = FBillInfo.GetValue<string>("userdefined02", "");
            FBillData.userdefined03 = FBillInfo.GetValue<string>("userdefined03", "");
            FBillData.userdefined04 = FBillInfo.GetValue<string>("userdefined04", "");
            FBillData.userdefined05 = FBillInfo.GetValue<string>("userdefined05", "");
            FBillData.userdefined06 = FBillInfo.GetValue<string>("userdefined06", "");
            FBillData.userdefined07 = FBillInfo.GetValue<string>("userdefined07", "");
            FBillData.userdefined08 = FBillInfo.GetValue<string>("userdefined08", "");
            FBillData.userdefined09 = FBillInfo.GetValue<string>("userdefined09", "");
            FBillData.userdefined10 = FBillInfo.GetValue<string>("userdefined10", "");
            FBillData.userdefined11 = FBillInfo.GetValue<string>("userdefined11", "");
            FBillData.userdefined12 = FBillInfo.GetValue<string>("userdefined12", "");
            FBillData.userdefined13 = FBillInfo.GetValue<string>("userdefined13", "");
            // The last three user-defined fields are numeric, unlike the string fields 01 to 13.
            FBillData.userdefined14 = FBillInfo.GetValue<double>("userdefined14", 0);
            FBillData.userdefined15 = FBillInfo.GetValue<double>("userdefined15", 0);
            FBillData.userdefined16 = FBillInfo.GetValue<double>("userdefined16", 0);

            // A null details list makes the loop below throw. Every row creates its own
            // BillDetail, which is appended to FBillData.Details.
            IList RowList = data.GetValue<IList>("details");
            HashObject row;
            BillDetail FBillDetail;
            foreach (object obj in RowList)
            {
                // A row that is not a HashObject leaves row null, and the next line throws.
                row = obj as HashObject;
                FBillDetail = new BillDetail();
                FBillDetail.rowNo = row.GetValue<int>("rowno", 0);
                FBillDetail.ktypeid = row.GetValue<string>("ktypeid", "");
                FBillDetail.ktypeid2 = row.GetValue<string>("ktypeid2", "");
                FBillDetail.ptypeid = row.GetValue<string>("ptypeid", "");
                FBillDetail.blockno = row.GetValue<string>("blockno", "");
                FBillDetail.prodate = row.GetValue<string>("prodate", "");
                FBillDetail.ftypeid = row.GetValue<string>("ftypeid", "");
                FBillDetail.stypeid = row.GetValue<string>("stypeid", "");
                FBillDetail.c3typeid = row.GetValue<string>("c3typeid", "");
                FBillDetail.c4typeid = row.GetValue<string>("c4typeid", "");
                FBillDetail.innumber = row.GetValue<string>("innumber", "");
                FBillDetail.unit = row.GetValue<int>("unit", 0);
                FBillDetail.costmode = row.GetValue<int>("costmode", 0);
                FBillDetail.dlyorder = row.GetValue<int>("dlyorder", 0);
                FBillDetail.sourcevchcode = row.GetValue<int>("sourcevchcode", 0);
                FBillDetail.sourcevchtype = row.GetValue<int>("sourcevchtype", 0);
                FBillDetail.sourcedlyorder = row.GetValue<int>("sourcedlyorder", 0);
                FBillDetail.sourcevchcode2 = row.GetValue<int>("sourcevchcode2", 0);
                FBillDetail.sourcevchtype2 = row.GetValue<int>("sourcevchtype2", 0);
                FBillDetail.sourcedlyorder2 = row.GetValue<int>("sourcedlyorder2", 0);
                FBillDetail.invchcode = row.GetValue<int>("invchcode", 0);
                FBillDetail.invchtype = row.GetValue<int>("invchtype", 0);
                FBillDetail.indlyorder = row.GetValue<int>("indlyorder", 0);
                FBillDetail.qty = row.GetValue<double>("qty", 0);
                FBillDetail.qtyother = row.GetValue<double>("qtyother", 0);
                FBillDetail.price = row.GetValue<double>("price", 0);
                FBillDetail.discountprice = row.GetValue<double>("discountprice", 0);
                FBillDetail.taxprice = row.GetValue<double>("taxprice", 0);
                FBillDetail.total = row.GetValue<double>("total", 0);
                FBillDetail.discount = row.GetValue<double>("discount", 0);
                FBillDetail.discounttotal = row.GetValue<double>("discounttotal", 0);
                FBillDetail.tax = row.GetValue<double>("tax", 0);
                FBillDetail.taxtotal = row.GetValue<double>("taxtotal", 0);
                FBillDetail.tax_total = row.GetValue<double>("tax_total", 0);
                FBillDetail.price_unit = row.GetValue<double>("price_unit", 0);
                FBillDetail.discountprice_unit = row.GetValue<double>("discountprice_unit", 0);
                FBillDetail.taxprice_unit = row.GetValue<double>("taxprice_unit", 0);
                FBillDetail.comment = row.GetValue<string>("comment", "");
                FBillDetail.serialguid = row.GetValue<string>("serialguid", "");
                FBillDetail.manageserialno = row.GetValue<int>("manageserialno", 0);
                FBillDetail.manageposition = row.GetValue<int>("manageposition", 0);
                FBillDetail.freedom01 = row.GetValue<string>("freedom01", "");               
                FBillDetail.freedom02 = row.GetValue<string>("freedom02", "");                
                FBillDetail.freedom03 = row.GetValue<string>("freedom03", "");                
                FBillDetail.freedom04 = row.GetValue<string>("freedom04", "");                
                FBillDetail.freedom05 = row.GetValue<string>("freedom05", "");                
                FBillDetail.freedom06 = row.GetValue<string>("freedom06", "");                
                FBillDetail.freedom07 = row.GetValue<string>("freedom07", "");                
                FBillDetail.freedom08 = row.GetValue<string>("freedom08", "");
                FBillDetail.freedom09 = row.GetValue<string>("freedom09", "");
                FBillDetail.freedom10 = row.GetValue<string>("freedom10", "");
                FBillDetail.freedom11 = row.GetValue<string>("freedom11", "");
                FBillDetail.freedom12 = row.GetValue<string>("freedom12", "");
                FBillDetail.freedom13 = row.GetValue<string>("freedom13", "");                
                // As in the header, freedom fields 14 to 16 are doubles and 01 to 13 are strings.
                FBillDetail.freedom14 = row.GetValue<double>("freedom14", 0);
                FBillDetail.freedom15 = row.GetValue<double>("freedom15", 0);
                FBillDetail.freedom16 = row.GetValue<double>("freedom16", 0);
                FBillDetail.freedomdatedif = row.GetValue<int>("freedomdatedif", 0);
                FBillDetail.detailsign = row.GetValue<int>("detailsign", 0);
                // These two values are fixed for every loaded row rather than read from the data.
                FBillDetail.usedtype = 1;
                FBillDetail.pdetail = 0;
                FBillData.Details.Add(FBillDetail);
            }

            //多结算
            FMulSettledData.Clear();
            // The list was cleared just before, so a null or empty detailsfoot leaves no
            // settlement records from an earlier load.
            IList mulsettle = data.GetValue<IList>("detailsfoot");
            if (mulsettle != null && mulsettle.Count > 0)
            {
                for (int i = 0; i < mulsettle.Count; i++)
                {
                    // An item that is not a HashObject leaves item null, and the next read throws.
                    HashObject item = mulsettle[i] as HashObject;
                    TSettledRecord record = new TSettledRecord();
                    // The six settlement fields are read without defaults, unlike the header and
                    // detail fields.
                    record.ATypeId = item.GetValue<string>("atypeid");
                    record.AUserCode = item.GetValue<string>("ausercode");
                    record.AFullName = item.GetValue<string>("afullname");
                    record.ANamePy = item.GetValue<string>("anamepy");
                    record.AComment = item.GetValue<string>("acomment");
                    record.Total = item.GetValue<double>("total");
                    FMulSettledData.Add(record);
                }
            }
            ((BillBuyXml)FBillXml).MulSettleData = FMulSettledData;

            // Serial data is loaded last, after the header, details and settlement list are in
            // place. A missing serialdata key is passed on as null.
            LoadSerialInfo(data.GetValue<IList>("serialdata", null));
        }
    }
}
