/*
 * Loads one price-change bill from the server into FBillData. The constructor creates a
 * BillChangePriceXml for the bill type and a BillChangePriceManageServiceProxy, then calls the
 * base DoLoad. Load(TBillLoadParams) passes the hashed parameters to LoadBillData and forwards the
 * reply only when its openBill flag is true. Load(IHashObject) maps the first ndxData entry onto
 * header fields and each details entry onto a BillDetail, copying stored amounts without
 * recomputing them. The rows end up in FBillData.Details in the order received.
 */
using System.Collections;
using System.Collections.Generic;

using System.ServiceModel;

using ClientCommonLibrary.Bills.Common;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls.Extensions;

using CommonServer.Bills.BillsManage.StockManage.Proxy;
using CommonServer.Bills.BillsManage.StockManage;
using CommonClient.Bills.BillsXml.StockManage;

namespace CommonClient.Bills.BillsManage.StockManage {
    /// <summary>
    /// 调价单
    /// </summary>
    public class BillChangePriceManage:BillBaseManage {
        /// <summary>
        /// 构造调价单
        /// </summary>
        /// <param name="AVchType">单据小类ID</param>
        /// <param name="AVchCode">单据ID</param>
        public BillChangePriceManage(int AVchType,int AVchCode)
            : base(AVchType, AVchCode) {
            // FBillXml and Service are assigned before DoLoad. Load casts Service to
            // BillChangePriceManageServiceProxy with "as", which yields null for any other type.
            FBillXml = new BillChangePriceXml(AVchType);
            Service = new BillChangePriceManageServiceProxy();

            // DoLoad follows the two assignments so that both objects already exist when it runs.
            DoLoad();
        }
        /// <summary>
        /// 加载单据
        /// </summary>
        /// <param name="FBillLoadParams">加载初始化参数</param>
        override protected void Load(TBillLoadParams FBillLoadParams) {
            // The parameters go over as a hash from ToHash. The reply is read for openBill here
            // and for ndxData and details in the other overload.
            IHashObject result = (Service as BillChangePriceManageServiceProxy).LoadBillData(FBillLoadParams.ToHash());

            // Without a true openBill, the method returns having copied nothing.
            if (result.GetValue<bool>("openBill")) {
                Load(result);
            }
        }

        /// <summary>
        /// 加入单据数据
        /// </summary>
        /// <param name="data">数据对象</param>
        override protected void Load(IHashObject data) {
            // Only the first ndxData entry is used. An empty list throws at index 0, and a
            // non-HashObject entry makes ndx null so the reads below throw.
            IList ndxDataList = data.GetValue<IList>("ndxData");
            HashObject ndx = ndxDataList[0] as HashObject;

            // The four paired header fields, with and without the suffix 2, are read
            // independently, each defaulting to an empty string.
            FBillData.btypeid = ndx.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = ndx.GetValue<string>("btypeid2", "");
            FBillData.projectid = ndx.GetValue<string>("projectid", "");
            FBillData.projectid2 = ndx.GetValue<string>("projectid2", "");
            FBillData.etypeid = ndx.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = ndx.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = ndx.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = ndx.GetValue<string>("ktypeid2", "");

            // date is read without a fallback and converted by ToDateTime, while every other
            // header field has a default.
            FBillData.billdate = ndx.GetValue<string>("date").ToDateTime();
            FBillData.billnumber = ndx.GetValue<string>("number", "");
            FBillData.ndxsummary = ndx.GetValue<string>("summary", "");
            FBillData.inputno = ndx.GetValue<string>("inputno", "");
            // draft is taken from the reply with a fallback of 0, as are appoint, period,
            // canceltype and attach.
            FBillData.draft = ndx.GetValue<int>("draft", 0);
            FBillData.appoint = ndx.GetValue<int>("appoint", 0);
            FBillData.period = ndx.GetValue<int>("period", 0);
            FBillData.canceltype = ndx.GetValue<int>("canceltype", 0);
            FBillData.attach = ndx.GetValue<int>("attach", 0);
            // total and billtotal come straight from the reply as doubles. For example, a header
            // missing billtotal gets 0 even if total is set.
            FBillData.total = ndx.GetValue<double>("total", 0);

            FBillData.billtotal = ndx.GetValue<double>("billtotal", 0);
            FBillData.notecode = ndx.GetValue<string>("notecode", "");
            // The header's source reference, sourcevchcode and sourcevchtype, falls back to 0 when
            // absent.
            FBillData.sourcevchcode = ndx.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = ndx.GetValue<int>("sourcevchtype", 0);

            // Slots 01 to 13 hold text and slots 14 to 16 hold doubles.
            FBillData.userdefined01 = ndx.GetValue<string>("userdefined01", "");
            FBillData.userdefined02 = ndx.GetValue<string>("userdefined02", "");
            FBillData.userdefined03 = ndx.GetValue<string>("userdefined03", "");
            FBillData.userdefined04 = ndx.GetValue<string>("userdefined04", "");
            FBillData.userdefined05 = ndx.GetValue<string>("userdefined05", "");
            FBillData.userdefined06 = ndx.GetValue<string>("userdefined06", "");
            FBillData.userdefined07 = ndx.GetValue<string>("userdefined07", "");
            FBillData.userdefined08 = ndx.GetValue<string>("userdefined08", "");
            FBillData.userdefined09 = ndx.GetValue<string>("userdefined09", "");
            FBillData.userdefined10 = ndx.GetValue<string>("userdefined10", "");
            FBillData.userdefined11 = ndx.GetValue<string>("userdefined11", "");
            FBillData.userdefined12 = ndx.GetValue<string>("userdefined12", "");
            FBillData.userdefined13 = ndx.GetValue<string>("userdefined13", "");
            FBillData.userdefined14 = ndx.GetValue<double>("userdefined14", 0);
            FBillData.userdefined15 = ndx.GetValue<double>("userdefined15", 0);
            FBillData.userdefined16 = ndx.GetValue<double>("userdefined16", 0);

            // Rows follow the order of the details list, one BillDetail each; an empty list adds
            // none.
            IList result = data.GetValue<IList>("details");

            foreach(object obj in result) {
                // A non-HashObject element is turned into null by the as-cast, and the following
                // GetValue throws.
                HashObject entry = obj as HashObject;
                BillDetail entryData = new BillDetail();
                entryData.rowNo = entry.GetValue<int>("rowno", 0);
                // Per-row ktypeid and ktypeid2 are kept separately from the header's fields of the
                // same names.
                entryData.ktypeid = entry.GetValue<string>("ktypeid", "");
                entryData.ktypeid2 = entry.GetValue<string>("ktypeid2", "");
                entryData.ptypeid = entry.GetValue<string>("ptypeid", "");
                entryData.blockno = entry.GetValue<string>("blockno", "");
                entryData.prodate = entry.GetValue<string>("prodate", "");
                entryData.ftypeid = entry.GetValue<string>("ftypeid", "");
                entryData.stypeid = entry.GetValue<string>("stypeid", "");
                // c3typeid and c4typeid are extra row fields read as text with an empty fallback.
                entryData.c3typeid = entry.GetValue<string>("c3typeid", "");
                entryData.c4typeid = entry.GetValue<string>("c4typeid", "");
                entryData.innumber = entry.GetValue<string>("innumber", "");

                // unit and costmode are ints that fall back to 0.
                entryData.unit = entry.GetValue<int>("unit", 0);
                entryData.costmode = entry.GetValue<int>("costmode", 0);
                entryData.dlyorder = entry.GetValue<int>("dlyorder", 0);
                // Two row references are read, a source set and an in set, each made of a code, a
                // type and a dlyorder, all falling back to 0.
                entryData.sourcevchcode = entry.GetValue<int>("sourcevchcode", 0);
                entryData.sourcevchtype = entry.GetValue<int>("sourcevchtype", 0);
                entryData.sourcedlyorder = entry.GetValue<int>("sourcedlyorder", 0);
                entryData.invchcode = entry.GetValue<int>("invchcode", 0);
                entryData.invchtype = entry.GetValue<int>("invchtype", 0);
                entryData.indlyorder = entry.GetValue<int>("indlyorder", 0);
                entryData.qty = entry.GetValue<double>("qty", 0);

                entryData.qtyother = entry.GetValue<double>("qtyother", 0);
                // Price, discount and tax figures are copied as stored. For example, a row with
                // price 8, qty 2 and no total keeps total 0.
                entryData.price = entry.GetValue<double>("price", 0);
                entryData.discountprice = entry.GetValue<double>("discountprice", 0);
                entryData.taxprice = entry.GetValue<double>("taxprice", 0);
                entryData.total = entry.GetValue<double>("total", 0);
                entryData.discount = entry.GetValue<double>("discount", 0);
                entryData.discounttotal = entry.GetValue<double>("discounttotal", 0);
                entryData.tax = entry.GetValue<double>("tax", 0);
                entryData.taxtotal = entry.GetValue<double>("taxtotal", 0);
                entryData.tax_total = entry.GetValue<double>("tax_total", 0);
                entryData.comment = entry.GetValue<string>("comment", "");

                // freedom01 to freedom13 are strings, freedom14 to freedom16 are doubles, and
                // freedomdatedif is an int.
                entryData.freedom01 = entry.GetValue<string>("freedom01", "");
                entryData.freedom02 = entry.GetValue<string>("freedom02", "");
                entryData.freedom03 = entry.GetValue<string>("freedom03", "");
                entryData.freedom04 = entry.GetValue<string>("freedom04", "");
                entryData.freedom05 = entry.GetValue<string>("freedom05", "");
                entryData.freedom06 = entry.GetValue<string>("freedom06", "");
                entryData.freedom07 = entry.GetValue<string>("freedom07", "");
                entryData.freedom08 = entry.GetValue<string>("freedom08", "");
                entryData.freedom09 = entry.GetValue<string>("freedom09", "");
                entryData.freedom10 = entry.GetValue<string>("freedom10", "");
                entryData.freedom11 = entry.GetValue<string>("freedom11", "");
                entryData.freedom12 = entry.GetValue<string>("freedom12", "");
                entryData.freedom13 = entry.GetValue<string>("freedom13", "");
                entryData.freedom14 = entry.GetValue<double>("freedom14", 0);
                entryData.freedom15 = entry.GetValue<double>("freedom15", 0);
                entryData.freedom16 = entry.GetValue<double>("freedom16", 0);
                entryData.freedomdatedif = entry.GetValue<int>("freedomdatedif", 0);

                // Both values are set as constants on every row instead of being read from the
                // entry.
                entryData.usedtype = 1; //非费率
                entryData.pdetail = 0;  //非组合料件

                // Rows are appended to whatever Details already holds.
                FBillData.Details.Add(entryData);
            }
        }
    }
}
