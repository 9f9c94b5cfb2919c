/*
 * Loads one payment bill from the server into FBillData. The constructor installs a BillPayMentXml
 * for the bill type and a BillPayMentManageServiceProxy, then calls the base DoLoad.
 * Load(TBillLoadParams) sends the hashed parameters to LoadBillData and passes the reply on only
 * when openBill is true. Load(IHashObject) fills the header from the first ndxData entry,
 * including paired fields, amounts and a source reference. It then builds one BillDetail per
 * details entry with location, batch, unit, source, price, tax and freedom fields, and appends
 * each to FBillData.Details.
 */
using System.Collections;
using System.Collections.Generic;

using System.ServiceModel;

using ClientCommonLibrary.Bills.Common;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls.Extensions;

using CommonServer.Bills.BillsManage.CAManage.Proxy;
using CommonServer.Bills.BillsManage.CAManage;
using CommonClient.Bills.BillsXml.CAManage;

namespace CommonClient.Bills.BillsManage.CAManage {
    /// <summary>
    /// 付款单
    /// </summary>
    public class BillPayMentManage:BillBaseManage {
        /// <summary>
        /// 构造付款单
        /// </summary>
        /// <param name="AVchType">单据小类ID</param>
        /// <param name="AVchCode">单据ID</param>
        public BillPayMentManage(int AVchType,int AVchCode)
            : base(AVchType, AVchCode) {
            // Both fields are set before DoLoad, because Load relies on Service being a
            // BillPayMentManageServiceProxy. With any other type, the as-cast gives null and the
            // call throws.
            FBillXml = new BillPayMentXml(AVchType);
            Service = new BillPayMentManageServiceProxy();

            // DoLoad is called only after FBillXml and Service exist.
            DoLoad();
        }
        /// <summary>
        /// 加载单据
        /// </summary>
        /// <param name="FBillLoadParams">加载初始化参数</param>
        override protected void Load(TBillLoadParams FBillLoadParams) {
            // ToHash turns the load parameters into the hash the proxy accepts. The reply holds
            // openBill, ndxData and details.
            IHashObject result = (Service as BillPayMentManageServiceProxy).LoadBillData(FBillLoadParams.ToHash());

            // If openBill is false, no header or rows are copied and FBillData stays as it was.
            if (result.GetValue<bool>("openBill")) {
                Load(result);
            }
        }

        /// <summary>
        /// 加入单据数据
        /// </summary>
        /// <param name="data">数据对象</param>
        override protected void Load(IHashObject data) {
            // The header comes only from entry 0 of ndxData. An empty list throws at the index,
            // and an entry that is not a HashObject leaves ndx null.
            IList ndxDataList = data.GetValue<IList>("ndxData");
            HashObject ndx = ndxDataList[0] as HashObject;

            // The header has paired fields, with and without the suffix 2, for btypeid, projectid,
            // etypeid and ktypeid, each with an empty fallback.
            FBillData.btypeid = ndx.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = ndx.GetValue<string>("btypeid2", "");
            FBillData.projectid = ndx.GetValue<string>("projectid", "");
            FBillData.projectid2 = ndx.GetValue<string>("projectid2", "");
            FBillData.etypeid = ndx.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = ndx.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = ndx.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = ndx.GetValue<string>("ktypeid2", "");

            // date has no fallback, unlike every other header read, and is converted with
            // ToDateTime.
            FBillData.billdate = ndx.GetValue<string>("date").ToDateTime();
            FBillData.billnumber = ndx.GetValue<string>("number", "");
            FBillData.ndxsummary = ndx.GetValue<string>("summary", "");
            FBillData.inputno = ndx.GetValue<string>("inputno", "");
            // draft, appoint, period, canceltype and attach are read as ints that fall back to 0.
            // Here draft comes from the reply instead of being fixed.
            FBillData.draft = ndx.GetValue<int>("draft", 0);
            FBillData.appoint = ndx.GetValue<int>("appoint", 0);
            FBillData.period = ndx.GetValue<int>("period", 0);
            FBillData.canceltype = ndx.GetValue<int>("canceltype", 0);
            FBillData.attach = ndx.GetValue<int>("attach", 0);
            // total and billtotal are separate doubles, each read directly from the reply and
            // falling back to 0; neither is computed from the rows here.
            FBillData.total = ndx.GetValue<double>("total", 0);

            FBillData.billtotal = ndx.GetValue<double>("billtotal", 0);
            FBillData.notecode = ndx.GetValue<string>("notecode", "");
            // The header also keeps a single source bill reference, sourcevchcode and
            // sourcevchtype, which falls back to 0.
            FBillData.sourcevchcode = ndx.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = ndx.GetValue<int>("sourcevchtype", 0);

            // userdefined01 to userdefined13 are strings and userdefined14 to userdefined16 are
            // doubles.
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

            // details is iterated in list order, one BillDetail per element; an empty list leaves
            // Details unchanged.
            IList result = data.GetValue<IList>("details");

            foreach(object obj in result) {
                // An element that is not a HashObject becomes null, and the first read on it
                // throws.
                HashObject entry = obj as HashObject;
                BillDetail entryData = new BillDetail();
                entryData.rowNo = entry.GetValue<int>("rowno", 0);
                // Each row carries its own ktypeid and ktypeid2, read separately from the header
                // values of the same names.
                entryData.ktypeid = entry.GetValue<string>("ktypeid", "");
                entryData.ktypeid2 = entry.GetValue<string>("ktypeid2", "");
                entryData.ptypeid = entry.GetValue<string>("ptypeid", "");
                entryData.blockno = entry.GetValue<string>("blockno", "");
                entryData.prodate = entry.GetValue<string>("prodate", "");
                entryData.ftypeid = entry.GetValue<string>("ftypeid", "");
                entryData.stypeid = entry.GetValue<string>("stypeid", "");
                entryData.innumber = entry.GetValue<string>("innumber", "");

                // unit and costmode are ints with a fallback of 0.
                entryData.unit = entry.GetValue<int>("unit", 0);
                entryData.costmode = entry.GetValue<int>("costmode", 0);
                entryData.dlyorder = entry.GetValue<int>("dlyorder", 0);
                // Rows keep two references, a source set and an in set, each made of a code, a
                // type and a dlyorder, all falling back to 0.
                entryData.sourcevchcode = entry.GetValue<int>("sourcevchcode", 0);
                entryData.sourcevchtype = entry.GetValue<int>("sourcevchtype", 0);
                entryData.sourcedlyorder = entry.GetValue<int>("sourcedlyorder", 0);
                entryData.invchcode = entry.GetValue<int>("invchcode", 0);
                entryData.invchtype = entry.GetValue<int>("invchtype", 0);
                entryData.indlyorder = entry.GetValue<int>("indlyorder", 0);
                entryData.qty = entry.GetValue<double>("qty", 0);

                entryData.qtyother = entry.GetValue<double>("qtyother", 0);
                // Prices, totals, discount and tax values are read as stored and not recomputed.
                // For example, a row sent with price 10 and qty 3 but no total ends with total 0,
                // not 30.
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

                // The freedom group uses the usual split: 01 to 13 are text, 14 to 16 are doubles,
                // and freedomdatedif is an int.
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

                // These two values are constants applied to every row, and any matching keys in
                // the reply are not read.
                entryData.usedtype = 1; //非费率
                entryData.pdetail = 0;  //非组合料件

                // Each row is appended, and Details is not cleared beforehand.
                FBillData.Details.Add(entryData);
            }
        }
    }
}
