/*
 * Loads a sale-return bill from the server and keeps its multi-settlement records alongside it.
 * The constructor sets the XML builder and the service proxy, then calls DoLoad. The Load
 * overrides fetch a result hash, fill FBillData's header fields and detail rows from it, rebuild
 * the settlement list from "detailsfoot" and pass the serial data to LoadSerialInfo.
 * FMulSettledData is a single list object shared with the BillSaleBackXml builder: Load refills it
 * and hands it over, and Process hands it over again just before the base processing.
 */
using System.Collections;
using System.Collections.Generic;
using ClientCommonLibrary.Bills.Common;
using Carpa.Collections;
using CommonClient.Bills.BillsXml;
using CommonClient.Bills.BillsXml.SaleManage;
using CommonServer.Bills.BillsManage.SaleManage.Proxy;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsManage.SaleManage
{
    public class BillSaleBackManage : BillBaseManage
    {
        /// <summary>
        /// Created once and never reassigned; Load clears and refills this same instance, so
        /// anything holding the reference sees the new records.
        /// </summary>
        private IList FMulSettledData = new Carpa.Collections.ArrayList();

        public BillSaleBackManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            // The builder and the service are assigned before DoLoad is called, because the Load
            // overrides below call Service and cast FBillXml to BillSaleBackXml.
            FBillXml = new BillSaleBackXml(AVchType);
            this.Service = new BillSaleBackManageServiceProxy();
            DoLoad();
        }

        #region 操作

        /// <summary>
        /// 保存或审核
        /// </summary>
        /// <param name="OnProcess">保存或审核后事件</param>
        public override void Process(BillProcessHanlder OnProcess)
        {
            ((BillSaleBackXml)this.FBillXml).MulSettleData = FMulSettledData;
            // The settlement list is attached just before this call, so FBillXml already carries
            // the current settlement records when base processing starts. The cast assumes
            // FBillXml is still the BillSaleBackXml set in the constructor.
            base.Process(OnProcess);
        }

        #endregion

        #region  加载单据

        /// <summary>
        /// 加载数据，全局变量 FBillData 将储存加载的数据
        /// </summary>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // The request is the load parameters converted to a hash; the reply's "openBill" flag
            // decides whether anything is loaded.
            IHashObject fResultHash = Service.LoadBillData(FBillLoadParams.ToHash());
            if (fResultHash.GetValue<bool>("openBill"))
            {
                // When the flag is false, nothing is read and FBillData keeps its current
                // contents.
                Load(fResultHash);
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="data">返回的HASH结构</param>
        protected override void Load(IHashObject data)
        {
            //获取主表数据
            IList headerList = data.GetValue<IList>("ndxData");
            // Only the first header row is read, so the list is expected to hold at least one row;
            // an element that is not a HashObject becomes null here.
            HashObject fHeaderHash = headerList[0] as HashObject;

            // Each header read supplies a typed fallback: "" for text fields and 0 for int and
            // double fields.
            FBillData.btypeid = fHeaderHash.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = fHeaderHash.GetValue<string>("btypeid2", "");
            FBillData.settlebtypeid = fHeaderHash.GetValue<string>("settlebtypeid", "");
            FBillData.projectid = fHeaderHash.GetValue<string>("projectid", "");
            FBillData.projectid2 = fHeaderHash.GetValue<string>("projectid2", "");
            FBillData.etypeid = fHeaderHash.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = fHeaderHash.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = fHeaderHash.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = fHeaderHash.GetValue<string>("ktypeid2", "");
            // Unlike the other header reads, the date passes no fallback; its string is converted
            // by AppUtils.ToDateTime.
            FBillData.billdate = AppUtils.ToDateTime(fHeaderHash.GetValue<string>("date"));
            FBillData.billnumber = fHeaderHash.GetValue<string>("number", "");
            FBillData.ndxsummary = fHeaderHash.GetValue<string>("summary", "");
            FBillData.inputno = fHeaderHash.GetValue<string>("inputno", "");
            FBillData.draft = fHeaderHash.GetValue<int>("draft", 0);
            FBillData.appoint = fHeaderHash.GetValue<int>("appoint", 0);
            FBillData.period = fHeaderHash.GetValue<int>("period", 0);
            FBillData.canceltype = fHeaderHash.GetValue<int>("canceltype", 0);
            FBillData.attach = fHeaderHash.GetValue<int>("attach", 0);
            FBillData.total = fHeaderHash.GetValue<double>("total", 0);
            FBillData.billtotal = fHeaderHash.GetValue<double>("billtotal", 0);
            FBillData.notecode = fHeaderHash.GetValue<string>("notecode", "");
            FBillData.gatheringdate = fHeaderHash.GetValue<string>("gatheringdate", "");
            FBillData.mtypeid = fHeaderHash.GetValue<string>("mtypeid", "");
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
            // userdefined14 to 16 are read as doubles, while 01 to 13 are read as strings.
            FBillData.userdefined14 = fHeaderHash.GetValue<double>("userdefined14", 0);
            FBillData.userdefined15 = fHeaderHash.GetValue<double>("userdefined15", 0);
            FBillData.userdefined16 = fHeaderHash.GetValue<double>("userdefined16", 0);
            //获取单据明细信息
            IList detailsList = data.GetValue<IList>("details");
            // Each server row becomes a new BillDetail appended to FBillData.Details in the order
            // the reply lists them.
            foreach (object detailItem in detailsList)
            {
                // An element that is not a HashObject yields null here, so the reads below need
                // every detail element to be a HashObject.
                HashObject item = detailItem as HashObject;
                BillDetail fDetail = new BillDetail();
                // rowNo is copied from the data as given rather than renumbered by position.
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
                // freedom14 to 16 are read as doubles and the rest as strings, matching the
                // header's userdefined layout.
                fDetail.freedom14 = item.GetValue<double>("freedom14", 0);
                fDetail.freedom15 = item.GetValue<double>("freedom15", 0);
                fDetail.freedom16 = item.GetValue<double>("freedom16", 0);
                fDetail.freedomdatedif = item.GetValue<int>("freedomdatedif", 0);
                fDetail.detailsign = item.GetValue<int>("detailsign", 0);
                fDetail.serialguid = item.GetValue<string>("serialguid", "");
                fDetail.manageserialno = item.GetValue<int>("manageserialno", 0);
                fDetail.manageposition = item.GetValue<int>("manageposition", 0);
                fDetail.btypeothercode = item.GetValue<string>("btypeothercode", "");
                // These two values are fixed for every row and are not taken from the server data.
                fDetail.usedtype = 1;//非组合单据
                fDetail.pdetail = 0;//非组合单据
                FBillData.Details.Add(fDetail);
            }
            //加载多结算方式信息
            FMulSettledData.Clear();
            // The list was cleared just before, so a reload replaces settlement records instead of
            // accumulating them. A missing or empty "detailsfoot" leaves the list empty, and the
            // builder then receives that empty list.
            IList fMulSettleDetails = data.GetValue<IList>("detailsfoot");
            if (fMulSettleDetails != null && fMulSettleDetails.Count > 0)
            {
                for (int i = 0; i < fMulSettleDetails.Count; i++)
                {
                    // Each entry is read as a hash; these reads pass no fallback values, unlike
                    // the header and detail reads.
                    IHashObject fetch = fMulSettleDetails[i] as HashObject;

                    // One TSettledRecord is made per entry: for example, two settlement entries in
                    // the reply give two records, in the same order.
                    TSettledRecord fRecord = new TSettledRecord();
                    fRecord.ATypeId = fetch.GetValue<string>("atypeid");
                    fRecord.AUserCode = fetch.GetValue<string>("ausercode");
                    fRecord.AFullName = fetch.GetValue<string>("afullname");
                    fRecord.ANamePy = fetch.GetValue<string>("anamepy");
                    fRecord.AComment = fetch.GetValue<string>("acomment");
                    fRecord.Total = fetch.GetValue<double>("total");
                    FMulSettledData.Add(fRecord);
                }
            }
            ((BillSaleBackXml)this.FBillXml).MulSettleData = FMulSettledData;

            // Serial data is optional: when the reply has no "serialdata", the null fallback is
            // passed through to LoadSerialInfo.
            LoadSerialInfo(data.GetValue<IList>("serialdata", null));
        }
        #endregion
    }
}
