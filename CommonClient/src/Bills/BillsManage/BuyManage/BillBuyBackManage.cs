/*
 * Loads and processes a saved purchase-return bill. The constructor installs the BillBuyBackXml
 * builder and the service proxy, then calls DoLoad. The parameter overload of Load fetches the
 * bill from the server and passes it to the data overload only when "openBill" is set. The data
 * overload fills the header from the first "ndxData" row and adds one BillDetail per "details"
 * row. It also rebuilds the settlement-account list from "detailsfoot" and passes on any serial
 * data. That settlement list lives in FMulSettledData and is handed to the XML builder on load and
 * again before each Process, so the builder works from the list this instance holds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Carpa.Common;

using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

using CommonClient.Common;
using CommonClient.Bills.BillsXml.BuyManage;
using CommonServer.Bills.BillsManage.BuyManage.Proxy;

namespace CommonClient.Bills.BillsManage.BuyManage
{
    /// <summary>
    /// 采购退货单
    /// </summary>
    public class BillBuyBackManage : BillBaseManage
    {
        public BillBuyBackManage(int AVchType, int AVchCode)
            :base(AVchType, AVchCode)
        {
            // FBillXml and Service are both assigned before DoLoad runs.
            FBillXml = new BillBuyBackXml(AVchType);
            Service = new BillBuyBackManageServiceProxy();
            DoLoad();
        }

        /// <summary>
        /// Settlement-account rows read from "detailsfoot". The list object is kept and cleared on
        /// each load rather than replaced.
        /// </summary>
        private IList FMulSettledData = new ArrayList();

        /// <summary>
        /// Reattaches the settlement list to the builder so processing uses this instance's list,
        /// then continues with the base processing.
        /// </summary>
        public override void Process(BillProcessHanlder OnProcess)
        {
            (FBillXml as BillBuyBackXml).MulSettleData = FMulSettledData;
            base.Process(OnProcess);
        }

        /// <summary>
        /// 加载单据数据
        /// </summary>
        /// <param name="FBillLoadParams"></param>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            //加载单据数据
            IHashObject result = Service.LoadBillData(FBillLoadParams.ToHash());

            // When the server result does not set "openBill", nothing is copied into the bill.
            if (result.GetValue<bool>("openBill"))
            {
                Load(result);
            }
        }

        //加载单据数据
        protected override void Load(IHashObject data)
        {
            //表头加载
            HashObject titleData = (HashObject)data.GetValue<IList>("ndxData")[0];
            FBillData.btypeid = titleData.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = titleData.GetValue<string>("btypeid2", "");
            FBillData.settlebtypeid = titleData.GetValue<string>("settlebtypeid", "");
            FBillData.projectid = titleData.GetValue<string>("projectid", "");
            FBillData.projectid2 = titleData.GetValue<string>("projectid2", "");
            FBillData.etypeid = titleData.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = titleData.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = titleData.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = titleData.GetValue<string>("ktypeid2", "");
            // Unlike the other header fields, the date has no default; the "date" text is
            // converted with ToDateTime.
            FBillData.billdate = titleData.GetValue<string>("date").ToDateTime();
            FBillData.billnumber = titleData.GetValue<string>("number", "");
            FBillData.ndxsummary = titleData.GetValue<string>("summary", "");
            FBillData.inputno = titleData.GetValue<string>("inputno", "");
            FBillData.draft = titleData.GetValue<int>("draft", 0);
            FBillData.appoint = titleData.GetValue<int>("appoint", 0);
            FBillData.period = titleData.GetValue<int>("period", 0);
            FBillData.canceltype = titleData.GetValue<int>("canceltype", 0);
            FBillData.attach = titleData.GetValue<int>("attach", 0);
            FBillData.total = titleData.GetValue<double>("total", 0);
            FBillData.billtotal = titleData.GetValue<double>("billtotal", 0);
            FBillData.notecode = titleData.GetValue<string>("notecode", "");
            FBillData.gatheringdate = titleData.GetValue<string>("gatheringdate", "");
            FBillData.mtypeid = titleData.GetValue<string>("mtypeid", "");
            FBillData.sourcevchcode = titleData.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = titleData.GetValue<int>("sourcevchtype", 0);
            FBillData.userdefined01 = titleData.GetValue<string>("userdefined01", "");
            FBillData.userdefined02 = titleData.GetValue<string>("userdefined02", "");
            FBillData.userdefined03 = titleData.GetValue<string>("userdefined03", "");
            FBillData.userdefined04 = titleData.GetValue<string>("userdefined04", "");
            FBillData.userdefined05 = titleData.GetValue<string>("userdefined05", "");
            FBillData.userdefined06 = titleData.GetValue<string>("userdefined06", "");
            FBillData.userdefined07 = titleData.GetValue<string>("userdefined07", "");
            FBillData.userdefined08 = titleData.GetValue<string>("userdefined08", "");
            FBillData.userdefined09 = titleData.GetValue<string>("userdefined09", "");
            FBillData.userdefined10 = titleData.GetValue<string>("userdefined10", "");
            FBillData.userdefined11 = titleData.GetValue<string>("userdefined11", "");
            FBillData.userdefined12 = titleData.GetValue<string>("userdefined12", "");
            FBillData.userdefined13 = titleData.GetValue<string>("userdefined13", "");
            // The last three user-defined header fields are numeric; the others are text.
            FBillData.userdefined14 = titleData.GetValue<double>("userdefined14", 0);
            FBillData.userdefined15 = titleData.GetValue<double>("userdefined15", 0);
            FBillData.userdefined16 = titleData.GetValue<double>("userdefined16", 0);

            //明细加载
            IList details = data.GetValue<IList>("details");
            // Each detail row becomes one BillDetail appended to FBillData.Details, with missing
            // values defaulting to "" or 0.
            foreach (object obj in details)
            {
                HashObject hash = obj as HashObject;
                BillDetail item = new BillDetail();

                item.rowNo = hash.GetValue<int>("rowno", 0);
                item.ktypeid = hash.GetValue<string>("ktypeid", "");
                item.ktypeid2 = hash.GetValue<string>("ktypeid2", "");
                item.ptypeid = hash.GetValue<string>("ptypeid", "");
                item.blockno = hash.GetValue<string>("blockno", "");
                item.prodate = hash.GetValue<string>("prodate", "");
                item.ftypeid = hash.GetValue<string>("ftypeid", "");
                item.stypeid = hash.GetValue<string>("stypeid", "");
                item.c3typeid = hash.GetValue<string>("c3typeid", "");
                item.c4typeid = hash.GetValue<string>("c4typeid", "");
                item.innumber = hash.GetValue<string>("innumber", "");
                item.unit = hash.GetValue<int>("unit", 0);
                item.costmode = hash.GetValue<int>("costmode", 0);
                item.dlyorder = hash.GetValue<int>("dlyorder", 0);
                item.sourcevchcode = hash.GetValue<int>("sourcevchcode", 0);
                item.sourcevchtype = hash.GetValue<int>("sourcevchtype", 0);
                item.sourcedlyorder = hash.GetValue<int>("sourcedlyorder", 0);

                // Keys of the inbound bill line this row refers to, 0 when absent.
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
                // As in the header, the last three free fields are numeric.
                item.freedom14 = hash.GetValue<double>("freedom14", 0);
                item.freedom15 = hash.GetValue<double>("freedom15", 0);
                item.freedom16 = hash.GetValue<double>("freedom16", 0);
                item.freedomdatedif = hash.GetValue<int>("freedomdatedif", 0);
                item.detailsign = hash.GetValue<int>("detailsign", 0);
                item.serialguid = hash.GetValue<string>("serialguid", "");
                item.manageserialno = hash.GetValue<int>("manageserialno", 0);
                item.manageposition = hash.GetValue<int>("manageposition", 0);
                // These two values are fixed for every loaded row rather than read from the data.
                item.usedtype = 1;
                item.pdetail = 0;
                
                FBillData.Details.Add(item);
            }

            //加载表尾
            FMulSettledData.Clear();
            //财务加载
            IList detailsFoot = data.GetValue<IList>("detailsfoot");
            // A null or empty footer leaves the just-cleared list empty. Example: two footer rows
            // with totals 100 and 50 give two TSettledRecord entries with those totals.
            if ((detailsFoot != null) && (detailsFoot.Count > 0))
            {
                for (int i = 0; i < detailsFoot.Count; i++)
                {
                    IHashObject foot = detailsFoot[i] as HashObject;
                    TSettledRecord record = new TSettledRecord();

                    // Footer fields are read without explicit defaults.
                    record.ATypeId = foot.GetValue<string>("atypeid");
                    record.AUserCode = foot.GetValue<string>("ausercode");
                    record.AFullName = foot.GetValue<string>("afullname");
                    record.ANamePy = foot.GetValue<string>("anamepy");
                    record.AComment = foot.GetValue<string>("acomment");
                    record.Total = foot.GetValue<double>("total");

                    FMulSettledData.Add(record);
                }
            }

            (FBillXml as BillBuyBackXml).MulSettleData = FMulSettledData;
            // Serial-number rows are optional; null is passed when "serialdata" is absent.
            LoadSerialInfo(data.GetValue<IList>("serialdata", null));
        }
    }
}
