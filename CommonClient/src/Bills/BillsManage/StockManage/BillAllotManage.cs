/*
 * Loads a bill through BillAllotManageServiceProxy and writes the result into the inherited
 * FBillData, including its serial information. The constructor sets the BillAllotXml description
 * and the proxy, then calls DoLoad. Load(TBillLoadParams) calls the server and passes the reply to
 * Load(IHashObject) only when openBill is true. That overload stamps vchtype from this manager's
 * FVchType and fills the header from the first ndxData record. For each details entry it adds a
 * BillDetail that also carries c3typeid, c4typeid, serial-management fields and the full freedom
 * set. It finally hands the optional serialdata list to LoadSerialInfo.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Bills.BillsXml.StockManage;
using CommonServer.Bills.BillsManage.StockManage.Proxy;

namespace CommonClient.Bills.BillsManage.StockManage {
    public class BillAllotManage : BillBaseManage {
        #region 构造方法
        /// <summary>
        /// Both numbers go to the base class; AVchType also builds the XML description for this
        /// voucher type.
        /// </summary>
        public BillAllotManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            FBillXml = new BillAllotXml(AVchType);
            Service = new BillAllotManageServiceProxy();
            // DoLoad runs after Service is set, since Load below calls this.Service without
            // checking it.
            DoLoad();
        }
        #endregion

        #region 加载数据

        /// <summary>
        /// The proxy receives the parameters as a hash, and FBillData is touched only when the
        /// reply reports openBill as true.
        /// </summary>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            IHashObject retObj = this.Service.LoadBillData(FBillLoadParams.ToHash());
            if (retObj.GetValue<bool>("openBill"))
            {
                Load(retObj);
            }
        }
        /// <summary>
        /// Expects data to carry ndxData, whose first element is a HashObject, and details, made of
        /// HashObjects; serialdata may be absent.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            // Only the first header record is used; more are ignored, and an empty ndxData has no
            // index 0.
            HashObject ndx = (data.GetValue<IList>("ndxData"))[0] as HashObject;
            // vchtype comes from FVchType held by this manager, not from the reply, so the loaded
            // header always carries the manager's own type.
            FBillData.vchtype = FVchType;
            FBillData.btypeid = ndx.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = ndx.GetValue<string>("btypeid2", "");
            FBillData.projectid = ndx.GetValue<string>("projectid", "");
            FBillData.projectid2 = ndx.GetValue<string>("projectid2", "");
            FBillData.etypeid = ndx.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = ndx.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = ndx.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = ndx.GetValue<string>("ktypeid2", "");
            // date is the only header key without a fallback; the reply must supply it for
            // ToDateTime to convert.
            FBillData.billdate = ndx.GetValue<string>("date").ToDateTime();
            FBillData.billnumber = ndx.GetValue<string>("number", "");
            // mtypeid is read here with a "" fallback and is not mapped by the other bill managers
            // shown.
            FBillData.mtypeid = ndx.GetValue<string>("mtypeid", "");
            FBillData.ndxsummary = ndx.GetValue<string>("summary", "");
            FBillData.inputno = ndx.GetValue<string>("inputno", "");
            FBillData.draft = ndx.GetValue<int>("draft", 0);
            FBillData.appoint = ndx.GetValue<int>("appoint", 0);
            FBillData.period = ndx.GetValue<int>("period", 0);
            FBillData.canceltype = ndx.GetValue<int>("canceltype", 0);
            FBillData.attach = ndx.GetValue<int>("attach", 0);
            // The header's total and billtotal are copied, not recomputed from the rows.
            FBillData.total = ndx.GetValue<double>("total", 0);
            FBillData.billtotal = ndx.GetValue<double>("billtotal", 0);
            FBillData.notecode = ndx.GetValue<string>("notecode", "");
            FBillData.sourcevchcode = ndx.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = ndx.GetValue<int>("sourcevchtype", 0);
            // userdefined01 to 13 are strings and 14 to 16 are doubles, defaulting to "" and 0.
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

            IList details = data.GetValue<IList>("details");
            // Each details entry is appended in order to FBillData.Details without clearing it, so
            // a reply with three rows added to one existing row leaves four.
            foreach (object row in details)
            {
                HashObject detail = row as HashObject;
                BillDetail rowDetail = new BillDetail();
                // Missing integer keys in a row, rowno among them, become 0.
                rowDetail.rowNo = detail.GetValue<int>("rowno", 0);
                rowDetail.ktypeid = detail.GetValue<string>("ktypeid", "");
                rowDetail.ktypeid2 = detail.GetValue<string>("ktypeid2", "");
                rowDetail.ptypeid = detail.GetValue<string>("ptypeid", "");
                rowDetail.blockno = detail.GetValue<string>("blockno", "");
                rowDetail.prodate = detail.GetValue<string>("prodate", "");
                rowDetail.ftypeid = detail.GetValue<string>("ftypeid", "");
                rowDetail.stypeid = detail.GetValue<string>("stypeid", "");
                // c3typeid and c4typeid are extra row identifiers read only by this manager among
                // those shown, each defaulting to "".
                rowDetail.c3typeid = detail.GetValue<string>("c3typeid", "");
                rowDetail.c4typeid = detail.GetValue<string>("c4typeid", "");
                rowDetail.innumber = detail.GetValue<string>("innumber", "");
                rowDetail.unit = detail.GetValue<int>("unit", 0);
                rowDetail.costmode = detail.GetValue<int>("costmode", 0);
                rowDetail.dlyorder = detail.GetValue<int>("dlyorder", 0);
                rowDetail.sourcevchcode = detail.GetValue<int>("sourcevchcode", 0);
                rowDetail.sourcevchtype = detail.GetValue<int>("sourcevchtype", 0);
                rowDetail.sourcedlyorder = detail.GetValue<int>("sourcedlyorder", 0);
                rowDetail.invchcode = detail.GetValue<int>("invchcode", 0);
                rowDetail.invchtype = detail.GetValue<int>("invchtype", 0);
                rowDetail.indlyorder = detail.GetValue<int>("indlyorder", 0);
                // Amounts default to 0 one by one and are not derived from each other; qty 5 and
                // price 3 with no total key keeps total 0, not 15.
                rowDetail.qty = detail.GetValue<double>("qty", 0);
                rowDetail.qtyother = detail.GetValue<double>("qtyother", 0);
                rowDetail.price = detail.GetValue<double>("price", 0);
                rowDetail.discountprice = detail.GetValue<double>("discountprice", 0);
                rowDetail.taxprice = detail.GetValue<double>("taxprice", 0);
                rowDetail.total = detail.GetValue<double>("total", 0);
                rowDetail.discount = detail.GetValue<double>("discount", 0);
                rowDetail.discounttotal = detail.GetValue<double>("discounttotal", 0);
                rowDetail.tax = detail.GetValue<double>("tax", 0);
                rowDetail.taxtotal = detail.GetValue<double>("taxtotal", 0);
                rowDetail.tax_total = detail.GetValue<double>("tax_total", 0);
                rowDetail.comment = detail.GetValue<string>("comment", "");
                // serialguid, manageserialno and manageposition are copied per row so the serial
                // data loaded after the loop can be related to the rows; missing values become ""
                // or 0.
                rowDetail.serialguid = detail.GetValue<string>("serialguid", "");
                rowDetail.manageserialno = detail.GetValue<int>("manageserialno", 0);
                rowDetail.manageposition = detail.GetValue<int>("manageposition", 0);
                // freedom01 to 13 are strings, freedom14 to 16 are doubles and freedomdatedif is
                // an integer.
                rowDetail.freedom01 = detail.GetValue<string>("freedom01", "");
                rowDetail.freedom02 = detail.GetValue<string>("freedom02", "");
                rowDetail.freedom03 = detail.GetValue<string>("freedom03", "");
                rowDetail.freedom04 = detail.GetValue<string>("freedom04", "");
                rowDetail.freedom05 = detail.GetValue<string>("freedom05", "");
                rowDetail.freedom06 = detail.GetValue<string>("freedom06", "");
                rowDetail.freedom07 = detail.GetValue<string>("freedom07", "");
                rowDetail.freedom08 = detail.GetValue<string>("freedom08", "");
                rowDetail.freedom09 = detail.GetValue<string>("freedom09", "");
                rowDetail.freedom10 = detail.GetValue<string>("freedom10", "");
                rowDetail.freedom11 = detail.GetValue<string>("freedom11", "");
                rowDetail.freedom12 = detail.GetValue<string>("freedom12", "");
                rowDetail.freedom13 = detail.GetValue<string>("freedom13", "");
                rowDetail.freedom14 = detail.GetValue<double>("freedom14", 0);
                rowDetail.freedom15 = detail.GetValue<double>("freedom15", 0);
                rowDetail.freedom16 = detail.GetValue<double>("freedom16", 0);
                rowDetail.freedomdatedif = detail.GetValue<int>("freedomdatedif", 0);
                // usedtype 1 and pdetail 0 are forced on every row, ignoring the reply.
                rowDetail.usedtype = 1;
                rowDetail.pdetail = 0;
                FBillData.Details.Add(rowDetail);
            }

            // Runs after every row is in Details. serialdata is fetched with a null default, so a
            // reply without that key passes null to LoadSerialInfo.
            this.LoadSerialInfo(data.GetValue<IList>("serialdata", null));
        }
        #endregion
    }
}
