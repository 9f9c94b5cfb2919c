/*
 * Fetches a bill from BillOtherPayMentManageServiceProxy and fills the inherited FBillData model
 * from the reply. The constructor installs the BillOtherPayMentXml description and the proxy
 * before calling DoLoad. Load(TBillLoadParams) performs the server call and forwards the reply to
 * Load(IHashObject) only if openBill is true. That overload copies the first ndxData record into
 * the header fields, then builds a BillDetail for every details entry. For each row it also reads
 * the wider freedom set, freedom01 to freedom16 plus freedomdatedif. Missing keys default to "" or
 * 0, but the date has no default.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Bills.BillsXml.CAManage;
using CommonServer.Bills.BillsManage.CAManage.Proxy;

namespace CommonClient.Bills.BillsManage.CAManage
{
    public class BillOtherPayMentManage : BillBaseManage
    {
        #region 构造方法
        /// <summary>
        /// AVchType and AVchCode are passed to the base class; AVchType also selects the XML
        /// description below.
        /// </summary>
        public BillOtherPayMentManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            FBillXml = new BillOtherPayMentXml(AVchType);
            Service = new BillOtherPayMentManageServiceProxy();
            // The proxy is set before DoLoad because the Load override uses this.Service with no
            // null check.
            DoLoad();
        }
        #endregion

        #region 加载数据

        /// <summary>
        /// Parameters are sent as a hash from ToHash. A reply whose openBill is false is dropped,
        /// and FBillData keeps its previous contents.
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
        /// Precondition: data holds ndxData, whose first element is a HashObject, and details, a
        /// list of HashObjects.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            // The header is the first ndxData element only; extra elements are skipped, and an
            // empty list has nothing at index 0.
            HashObject ndx = (data.GetValue<IList>("ndxData"))[0] as HashObject;
            FBillData.btypeid = ndx.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = ndx.GetValue<string>("btypeid2", "");
            FBillData.projectid = ndx.GetValue<string>("projectid", "");
            FBillData.projectid2 = ndx.GetValue<string>("projectid2", "");
            FBillData.etypeid = ndx.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = ndx.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = ndx.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = ndx.GetValue<string>("ktypeid2", "");
            // The date lookup has no default, unlike every other header key here, so the reply
            // must include it for ToDateTime to convert.
            FBillData.billdate = ndx.GetValue<string>("date").ToDateTime();
            FBillData.billnumber = ndx.GetValue<string>("number", "");
            FBillData.ndxsummary = ndx.GetValue<string>("summary", "");
            FBillData.inputno = ndx.GetValue<string>("inputno", "");
            FBillData.draft = ndx.GetValue<int>("draft", 0);
            FBillData.appoint = ndx.GetValue<int>("appoint", 0);
            FBillData.period = ndx.GetValue<int>("period", 0);
            FBillData.canceltype = ndx.GetValue<int>("canceltype", 0);
            FBillData.attach = ndx.GetValue<int>("attach", 0);
            // Header totals come straight from the reply and are not reconciled with the rows.
            FBillData.total = ndx.GetValue<double>("total", 0);
            FBillData.billtotal = ndx.GetValue<double>("billtotal", 0);
            FBillData.notecode = ndx.GetValue<string>("notecode", "");
            FBillData.sourcevchcode = ndx.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = ndx.GetValue<int>("sourcevchtype", 0);
            // User-defined header values 01 to 13 are strings defaulting to "", and 14 to 16 are
            // doubles defaulting to 0.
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
            // Rows are added to the end of FBillData.Details in the order the server sent them,
            // and existing rows stay. Two earlier rows plus four loaded rows make six.
            foreach (object row in details)
            {
                HashObject detail = row as HashObject;
                BillDetail rowDetail = new BillDetail();
                // rowno and the other integer keys become 0 when absent from a row.
                rowDetail.rowNo = detail.GetValue<int>("rowno", 0);
                rowDetail.ktypeid = detail.GetValue<string>("ktypeid", "");
                rowDetail.ktypeid2 = detail.GetValue<string>("ktypeid2", "");
                rowDetail.ptypeid = detail.GetValue<string>("ptypeid", "");
                rowDetail.blockno = detail.GetValue<string>("blockno", "");
                rowDetail.prodate = detail.GetValue<string>("prodate", "");
                rowDetail.ftypeid = detail.GetValue<string>("ftypeid", "");
                rowDetail.stypeid = detail.GetValue<string>("stypeid", "");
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
                // Each amount is copied on its own, defaulting to 0; a row with qty 4 and price 2
                // but no total keeps total 0 rather than 8.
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
                // This bill reads the full freedom set: 01 to 13 as strings, 14 to 16 as doubles,
                // and freedomdatedif as an integer, all defaulting to "" or 0.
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
                // The generic type switches from string to double at freedom14; a key added here
                // must use the type of its BillDetail member.
                rowDetail.freedom14 = detail.GetValue<double>("freedom14", 0);
                rowDetail.freedom15 = detail.GetValue<double>("freedom15", 0);
                rowDetail.freedom16 = detail.GetValue<double>("freedom16", 0);
                // freedomdatedif is read as an integer and becomes 0 when missing.
                rowDetail.freedomdatedif = detail.GetValue<int>("freedomdatedif", 0);
                // Every loaded row is marked usedtype 1 and pdetail 0 regardless of the reply.
                rowDetail.usedtype = 1;
                rowDetail.pdetail = 0;
                FBillData.Details.Add(rowDetail);
            }
        }
        #endregion
    }
}
