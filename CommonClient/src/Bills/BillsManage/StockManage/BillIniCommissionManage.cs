/*
 * Loads an existing bill into client-side state through BillIniCommissionManageServiceProxy. The
 * constructor builds a BillIniCommissionXml for AVchType, sets the proxy and calls DoLoad.
 * Load(TBillLoadParams) fetches the bill as one hash and passes it to Load(IHashObject) only when
 * its openBill flag is true. That overload copies the first ndxData row into FBillData's header,
 * with vchtype and draft forced to fixed values instead of read. It then converts each details
 * entry, including its settleprice and settletotal, into a BillDetail appended to
 * FBillData.Details.
 */
using System.Collections;
using System.Windows.Controls;
using System.Windows.Browser;
using System.Windows;

using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

using Galbenia.Windows.Controls;

using Carpa.Collections;


using CommonClient.Bills.BillsXml.StockManage;
using CommonServer.Bills.BillsManage.StockManage.Proxy;


namespace CommonClient.Bills.BillsManage.StockManage
{
    /// <summary>
    /// 期初暂估出库单过滤后在单据层业务逻辑处理类
    /// </summary>
    public class BillIniCommissionManage : BillBaseManage
    {
        /// <summary>
        /// Both arguments go unchanged to BillBaseManage, and the XML object below also receives
        /// AVchType directly.
        /// </summary>
        public BillIniCommissionManage(int AVchType, int AVchCode):base(AVchType,AVchCode)
        {
            //单据包含Xml的对象
            FBillXml = new BillIniCommissionXml(AVchType);
            Service = new BillIniCommissionManageServiceProxy();
            // Service and FBillXml are assigned before DoLoad because both Load overrides use
            // them.
            DoLoad();
           
        }

        /// <summary>
        /// 回调服务端方法获取结果
        /// </summary>
        /// <param name="FBillLoadParams"></param>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // ToHash flattens the load parameters for the service call. The returned hash carries
            // openBill next to the ndxData and details lists read below.
            IHashObject hobj = Service.LoadBillData(FBillLoadParams.ToHash());

            // When openBill is false the method returns without touching FBillData.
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
            // Only the first entry of ndxData is used as the header. The list must hold at least
            // one entry.
            IHashObject ndxData = (IHashObject)(data.GetValue<IList>("ndxData")[0]);

            // vchtype is set from FVchType rather than from ndxData, so the loaded bill carries
            // this manager's own type.
            FBillData.vchtype = FVchType;
            FBillData.btypeid = ndxData.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = ndxData.GetValue<string>("btypeid2", "");
            FBillData.projectid = ndxData.GetValue<string>("projectid", "");
            FBillData.projectid2 = ndxData.GetValue<string>("projectid2", "");
            FBillData.etypeid = ndxData.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = ndxData.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = ndxData.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = ndxData.GetValue<string>("ktypeid2", "");
            // date is read without a fallback and converted by AppUtils.ToDateTime. The other
            // header fields fall back to "" or 0.
            FBillData.billdate = AppUtils.ToDateTime(ndxData.GetValue<string>("date"));
            FBillData.billnumber = ndxData.GetValue<string>("number", "");
            FBillData.ndxsummary = ndxData.GetValue<string>("summary", "");
            FBillData.inputno = ndxData.GetValue<string>("inputno", "");
            // draft is fixed at 2 for every loaded bill, whatever ndxData holds.
            FBillData.draft = 2;
            FBillData.appoint = ndxData.GetValue<int>("appoint", 0);
            FBillData.period = ndxData.GetValue<int>("period", 0);
            FBillData.canceltype = ndxData.GetValue<int>("canceltype", 0);
            FBillData.attach = ndxData.GetValue<int>("attach", 0);
            FBillData.total = ndxData.GetValue<double>("total", 0);
            FBillData.billtotal = ndxData.GetValue<double>("billtotal", 0);
            FBillData.notecode = ndxData.GetValue<string>("notecode", "");
            // No settlebtypeid, gatheringdate or mtypeid values are read for this bill.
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
                // settleprice and settletotal are copied for each row, each falling back to 0.
                fBillDetail.settleprice = fDataDetail.GetValue<double>("settleprice", 0);
                fBillDetail.settletotal = fDataDetail.GetValue<double>("settletotal", 0);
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

                // usedtype 1 and pdetail 0 are set on every row instead of being read from the
                // data.
                fBillDetail.usedtype = 1;

                fBillDetail.pdetail = 0;
                // Rows are appended in the order the server sent them. No detailsfoot list is read
                // for this bill, so loading ends once the last row is added.
                FBillData.Details.Add(fBillDetail);
            }
        }

    }
}
