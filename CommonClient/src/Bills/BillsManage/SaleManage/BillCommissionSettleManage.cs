/*
 * Loads an existing bill into client-side state and keeps an extra list of settled records beside
 * it. The constructor sets up a BillCommissionSettleXml and a
 * BillCommissionSettleManageServiceProxy, then calls DoLoad. Load(TBillLoadParams) asks the
 * service for the whole bill as one hash and passes it on only when its openBill flag is true.
 * Load(IHashObject) copies the first ndxData row into FBillData's header fields and turns each
 * details entry into a BillDetail appended to FBillData.Details. It then rebuilds FMulSettledData
 * from detailsfoot as TSettledRecord objects and hands that same list to the XML object through
 * MulSettleData.
 */
using System.Collections;
using System.Windows.Controls;
using System.Windows.Browser;
using System.Windows;

using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

using Galbenia.Windows.Controls;

using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;


using CommonClient.Bills.BillsXml.SaleManage;
using CommonServer.Bills.BillsManage.SaleManage.Proxy;


namespace CommonClient.Bills.BillsManage.SaleManage
{
    /// <summary>
    /// Overrides both Load overloads of BillBaseManage; beyond the inherited state its only field
    /// is FMulSettledData.
    /// </summary>
    public class BillCommissionSettleManage : BillBaseManage
    {
        /// <summary>
        /// Holds the TSettledRecord rows read from detailsfoot. It is created once and then only
        /// cleared and refilled on each load, so the reference given to the XML object's
        /// MulSettleData always points at this one list.
        /// </summary>
        private IList FMulSettledData = new ArrayList();
        public BillCommissionSettleManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            // The XML object receives the vchtype returned by GetParVchtype, not AVchType itself.
            // Load(IHashObject) later casts FBillXml back to BillCommissionSettleXml, so it must
            // stay that type.
            FBillXml = new BillCommissionSettleXml(GetParVchtype(AVchType));
            Service = new BillCommissionSettleManageServiceProxy();
            // Service and FBillXml are both assigned before DoLoad because the Load overrides
            // below call Service and cast FBillXml.
            DoLoad();

        }

        /// <summary>
        /// 回调服务端方法获取结果
        /// </summary>
        /// <param name="FBillLoadParams"></param>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // ToHash flattens the load parameters for the service call. The returned hash carries
            // the openBill flag next to the ndxData, details and detailsfoot lists read below.
            IHashObject hobj = Service.LoadBillData(FBillLoadParams.ToHash());

            // When openBill is false nothing is copied, and FBillData keeps whatever it held
            // before the call.
            if (hobj.GetValue<bool>("openBill"))
            {
                // hobj is typed IHashObject, so this call resolves to the data overload below and
                // is not a recursive call.
                Load(hobj);
            }
        }

        /// <summary>
        /// 加载单据数据-单据XML赋值
        /// </summary>
        /// <param name="data"></param>
        protected override void Load(IHashObject data)
        {
            // ndxData is a list whose first entry holds the header. It must contain at least one
            // entry, and any later entries are ignored.
            IHashObject ndxData = (IHashObject)(data.GetValue<IList>("ndxData")[0]);

            // Header fields are copied one by one by key, with "" as the fallback for text and 0
            // for numbers. userdefined01 to 13 are strings, while 14 to 16 are read as doubles.
            FBillData.btypeid = ndxData.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = ndxData.GetValue<string>("btypeid2", "");
            FBillData.settlebtypeid = ndxData.GetValue<string>("settlebtypeid", "");
            FBillData.projectid = ndxData.GetValue<string>("projectid", "");
            FBillData.projectid2 = ndxData.GetValue<string>("projectid2", "");
            FBillData.etypeid = ndxData.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = ndxData.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = ndxData.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = ndxData.GetValue<string>("ktypeid2", "");
            // date is the only header value read without a fallback. Its string is converted by
            // AppUtils.ToDateTime.
            FBillData.billdate = AppUtils.ToDateTime(ndxData.GetValue<string>("date"));
            FBillData.billnumber = ndxData.GetValue<string>("number", "");
            FBillData.ndxsummary = ndxData.GetValue<string>("summary", "");
            FBillData.inputno = ndxData.GetValue<string>("inputno", "");
            // draft is taken from the data as sent; settlebtypeid, gatheringdate and mtypeid are
            // also read for this bill.
            FBillData.draft = ndxData.GetValue<int>("draft", 0);
            FBillData.appoint = ndxData.GetValue<int>("appoint", 0);
            FBillData.period = ndxData.GetValue<int>("period", 0);
            FBillData.canceltype = ndxData.GetValue<int>("canceltype", 0);
            FBillData.attach = ndxData.GetValue<int>("attach", 0);
            FBillData.total = ndxData.GetValue<double>("total", 0);
            FBillData.billtotal = ndxData.GetValue<double>("billtotal", 0);
            FBillData.notecode = ndxData.GetValue<string>("notecode", "");
            FBillData.gatheringdate = ndxData.GetValue<string>("gatheringdate", "");
            FBillData.mtypeid = ndxData.GetValue<string>("mtypeid", "");
            FBillData.sourcevchcode = ndxData.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = ndxData.GetValue<int>("sourcevchtype", 0);
            FBillData.userdefined01 = ndxData.GetValue<string>("userdefined01", "");
            FBillData.userdefined02 = ndxData.GetValue<string>("userdefined02", "");
            FBillData.userdefined03 = ndxData.GetValue<string>("userdefined03", "");
            FBillData.userdefined04 = ndxData.GetValue<string>("userdefined04", "");
            FBillData.userdefined05 = ndxData.GetValue<string>("userdefined05", "");
            FBillData.userdefined06 = ndxData.GetValue<string>("userdefined06", "");
            FBillData.userdefined07 = ndxData.GetValue<string>("userdefined07", "");
            FBillData.userdefined08 = ndxData.GetValue<string>("userdefined08", "");
            FBillData.userdefined09 = ndxData.GetValue<string>("userdefined09", "");
            FBillData.userdefined10 = ndxData.GetValue<string>("userdefined10", "");
            FBillData.userdefined11 = ndxData.GetValue<string>("userdefined11", "");
            FBillData.userdefined12 = ndxData.GetValue<string>("userdefined12", "");
            FBillData.userdefined13 = ndxData.GetValue<string>("userdefined13", "");
            FBillData.userdefined14 = ndxData.GetValue<double>("userdefined14", 0);
            FBillData.userdefined15 = ndxData.GetValue<double>("userdefined15", 0);
            FBillData.userdefined16 = ndxData.GetValue<double>("userdefined16", 0);

            // details must be present, because a null list would fail in the foreach.
            IList fDetail = data.GetValue<IList>("details");

            foreach (object fDetailItem in fDetail)
            {
                // Each entry is expected to be a HashObject, since the as cast gives null for
                // anything else.
                HashObject fDataDetail = fDetailItem as HashObject;
                BillDetail fBillDetail = new BillDetail();

                // rowNo comes from each row's own rowno value, not from its position in the list.
                fBillDetail.rowNo = fDataDetail.GetValue<int>("rowno", 0);
                fBillDetail.ktypeid = fDataDetail.GetValue<string>("ktypeid", "");
                fBillDetail.ktypeid2 = fDataDetail.GetValue<string>("ktypeid2", "");
                fBillDetail.ptypeid = fDataDetail.GetValue<string>("ptypeid", "");
                fBillDetail.blockno = fDataDetail.GetValue<string>("blockno", "");
                fBillDetail.prodate = fDataDetail.GetValue<string>("prodate", "");
                fBillDetail.ftypeid = fDataDetail.GetValue<string>("ftypeid", "");
                fBillDetail.stypeid = fDataDetail.GetValue<string>("stypeid", "");
                fBillDetail.c3typeid = fDataDetail.GetValue<string>("c3typeid", "");
                fBillDetail.c4typeid = fDataDetail.GetValue<string>("c4typeid", "");
                fBillDetail.innumber = fDataDetail.GetValue<string>("innumber", "");
                fBillDetail.unit = fDataDetail.GetValue<int>("unit", 0);
                fBillDetail.costmode = fDataDetail.GetValue<int>("costmode", 0);
                fBillDetail.dlyorder = fDataDetail.GetValue<int>("dlyorder", 0);
                fBillDetail.sourcevchcode = fDataDetail.GetValue<int>("sourcevchcode", 0);
                fBillDetail.sourcevchtype = fDataDetail.GetValue<int>("sourcevchtype", 0);
                fBillDetail.sourcedlyorder = fDataDetail.GetValue<int>("sourcedlyorder", 0);
                fBillDetail.invchcode = fDataDetail.GetValue<int>("invchcode", 0);
                fBillDetail.invchtype = fDataDetail.GetValue<int>("invchtype", 0);
                fBillDetail.indlyorder = fDataDetail.GetValue<int>("indlyorder", 0);
                fBillDetail.qty = fDataDetail.GetValue<double>("qty", 0);
                fBillDetail.qtyother = fDataDetail.GetValue<double>("qtyother", 0);
                fBillDetail.price = fDataDetail.GetValue<double>("price", 0);
                fBillDetail.discountprice = fDataDetail.GetValue<double>("discountprice", 0);
                fBillDetail.taxprice = fDataDetail.GetValue<double>("taxprice", 0);
                fBillDetail.total = fDataDetail.GetValue<double>("total", 0);
                fBillDetail.discount = fDataDetail.GetValue<double>("discount", 0);
                fBillDetail.discounttotal = fDataDetail.GetValue<double>("discounttotal", 0);
                fBillDetail.tax = fDataDetail.GetValue<double>("tax", 0);
                fBillDetail.taxtotal = fDataDetail.GetValue<double>("taxtotal", 0);
                fBillDetail.tax_total = fDataDetail.GetValue<double>("tax_total", 0);
                fBillDetail.comment = fDataDetail.GetValue<string>("comment", "");
                fBillDetail.freedom01 = fDataDetail.GetValue<string>("freedom01", "");
                fBillDetail.freedom02 = fDataDetail.GetValue<string>("freedom02", "");
                fBillDetail.freedom03 = fDataDetail.GetValue<string>("freedom03", "");
                fBillDetail.freedom04 = fDataDetail.GetValue<string>("freedom04", "");
                fBillDetail.freedom05 = fDataDetail.GetValue<string>("freedom05", "");
                fBillDetail.freedom06 = fDataDetail.GetValue<string>("freedom06", "");
                fBillDetail.freedom07 = fDataDetail.GetValue<string>("freedom07", "");
                fBillDetail.freedom08 = fDataDetail.GetValue<string>("freedom08", "");
                fBillDetail.freedom09 = fDataDetail.GetValue<string>("freedom09", "");
                fBillDetail.freedom10 = fDataDetail.GetValue<string>("freedom10", "");
                fBillDetail.freedom11 = fDataDetail.GetValue<string>("freedom11", "");
                fBillDetail.freedom12 = fDataDetail.GetValue<string>("freedom12", "");
                fBillDetail.freedom13 = fDataDetail.GetValue<string>("freedom13", "");
                fBillDetail.freedom14 = fDataDetail.GetValue<double>("freedom14", 0);
                fBillDetail.freedom15 = fDataDetail.GetValue<double>("freedom15", 0);
                fBillDetail.freedom16 = fDataDetail.GetValue<double>("freedom16", 0);
                fBillDetail.freedomdatedif = fDataDetail.GetValue<int>("freedomdatedif", 0);

                // Every loaded row gets usedtype 1 and pdetail 2 whatever the server sent. Neither
                // value is read from the data.
                fBillDetail.usedtype = 1;

                fBillDetail.pdetail = 2;
                // Rows are appended in the order the server listed them.
                FBillData.Details.Add(fBillDetail);
            }

            // The list is cleared in place instead of replaced, so the same instance stays shared
            // with the XML object across reloads.
            FMulSettledData.Clear();
            IList fDetailsFoot = data.GetValue<IList>("detailsfoot");
            // A missing or empty detailsfoot leaves FMulSettledData empty, and the XML object then
            // receives an empty list.
            if (fDetailsFoot != null && fDetailsFoot.Count > 0)
            {
                for (int i = 0; i < fDetailsFoot.Count; i++)
                {
                    HashObject fDetailsFootItem = fDetailsFoot[i] as HashObject;
                    TSettledRecord fSettledRecord = new TSettledRecord();

                    // Foot fields are read by key without fallbacks, unlike the header and detail
                    // fields.
                    fSettledRecord.ATypeId = fDetailsFootItem.GetValue<string>("atypeid");
                    fSettledRecord.AUserCode = fDetailsFootItem.GetValue<string>("ausercode");
                    fSettledRecord.AFullName = fDetailsFootItem.GetValue<string>("afullname");
                    fSettledRecord.ANamePy = fDetailsFootItem.GetValue<string>("anamepy");
                    fSettledRecord.AComment = fDetailsFootItem.GetValue<string>("acomment");
                    fSettledRecord.Total = fDetailsFootItem.GetValue<double>("total");

                    // Once the loop ends, the filled list is assigned to the XML object's
                    // MulSettleData. That cast depends on the constructor having set FBillXml to a
                    // BillCommissionSettleXml.
                    FMulSettledData.Add(fSettledRecord);
                }
            }

            ((BillCommissionSettleXml)this.FBillXml).MulSettleData = FMulSettledData;
        }
    }
}
