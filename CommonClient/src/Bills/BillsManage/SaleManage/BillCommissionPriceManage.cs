/*
 * Loads one saved document from the service into FBillData: a header plus a flat list of detail
 * rows. The constructor assigns the layout object and the service proxy, then calls DoLoad.
 * Load(TBillLoadParams) sends the parameters to Service.LoadBillData and hands the reply to
 * Load(IHashObject) only when the reply allows it. Load(IHashObject) copies the first "ndxData"
 * entry into the header fields and appends one BillDetail per "details" entry. Missing keys fall
 * back to empty strings or zero, except "date", "ndxData" and "details", which are read without
 * defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillsXml.SaleManage;
using CommonServer.Bills.BillsManage.SaleManage;
using CommonServer.Bills.BillsManage.SaleManage.Proxy;

namespace CommonClient.Bills.BillsManage.SaleManage
{
    /// <summary>
    /// 销售委托代销价格单（csCommissionPrice）：管理类
    /// </summary>
    public class BillCommissionPriceManage : BillBaseManage
    {
        /// <summary>
        /// Loads a consignment price document.
        /// and FBillXml and Service must be set before DoLoad.
        /// </summary>
        public BillCommissionPriceManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            // The layout object is built from the same voucher type that was passed to the base
            // constructor.
            FBillXml = new BillCommissionPriceXml(AVchType);
            //WCF 代理服务
            Service = new BillCommissionPriceManageServiceProxy();
            // Called last, so the document has already been requested by the time the constructor
            // returns, and callers make no separate load call.
            DoLoad();
        }

        /// <summary>
        /// Copies the reply only when "openBill" is true. Otherwise FBillData is untouched.
        /// </summary>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // ToHash turns the load parameters into the hash form the service takes, and the reply
            // is read back with GetValue as a hash object.
            var result = Service.LoadBillData(FBillLoadParams.ToHash());
            // The whole reply is passed on, because the second Load reads both "ndxData" and
            // "details" from this same object.
            if (result.GetValue<bool>("openBill"))
            {
                Load(result);
            }
        }

        /// <summary>
        /// Fills the header and a single list of detail rows. This loader makes no LoadSerialInfo
        /// call, so serial data in the reply, if any, is not loaded.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            // Indexing [0] requires a non-empty "ndxData" list. An empty list throws before any
            // field is set.
            HashObject head = (data.GetValue<IList>("ndxData"))[0] as HashObject;
            #region 基本信息
            // Unlike the opening-stock loader, vchtype is not set here and keeps its earlier
            // value. Each ID pair (btypeid/btypeid2 and so on) is read on separate keys, and a
            // missing key becomes an empty string, not null.
            FBillData.btypeid = head.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = head.GetValue<string>("btypeid2", "");
            FBillData.projectid = head.GetValue<string>("projectid", "");
            FBillData.projectid2 = head.GetValue<string>("projectid2", "");
            FBillData.etypeid = head.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = head.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = head.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = head.GetValue<string>("ktypeid2", "");
            // "date" has no default and is passed as is to AppUtils.ToDateTime.
            FBillData.billdate = AppUtils.ToDateTime(head.GetValue<string>("date"));
            FBillData.billnumber = head.GetValue<string>("number", "");
            FBillData.ndxsummary = head.GetValue<string>("summary", "");
            FBillData.inputno = head.GetValue<string>("inputno", "");
            // draft comes from the reply, defaulting to 0, unlike the opening-stock loader, which
            // always sets 2.
            FBillData.draft = head.GetValue<int>("draft", 0);
            FBillData.appoint = head.GetValue<int>("appoint", 0);
            FBillData.period = head.GetValue<int>("period", 0);
            FBillData.canceltype = head.GetValue<int>("canceltype", 0);
            FBillData.attach = head.GetValue<int>("attach", 0);
            // total and billtotal are copied as sent, and nothing here checks them against the sum
            // of the detail rows.
            FBillData.total = head.GetValue<double>("total", 0);
            FBillData.billtotal = head.GetValue<double>("billtotal", 0);
            FBillData.notecode = head.GetValue<string>("notecode", "");
            FBillData.sourcevchcode = head.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = head.GetValue<int>("sourcevchtype", 0);
            FBillData.userdefined01 = head.GetValue<string>("userdefined01", "");
            FBillData.userdefined02 = head.GetValue<string>("userdefined02", "");
            FBillData.userdefined03 = head.GetValue<string>("userdefined03", "");
            FBillData.userdefined04 = head.GetValue<string>("userdefined04", "");
            FBillData.userdefined05 = head.GetValue<string>("userdefined05", "");
            FBillData.userdefined06 = head.GetValue<string>("userdefined06", "");
            FBillData.userdefined07 = head.GetValue<string>("userdefined07", "");
            FBillData.userdefined08 = head.GetValue<string>("userdefined08", "");
            FBillData.userdefined09 = head.GetValue<string>("userdefined09", "");
            FBillData.userdefined10 = head.GetValue<string>("userdefined10", "");
            FBillData.userdefined11 = head.GetValue<string>("userdefined11", "");
            FBillData.userdefined12 = head.GetValue<string>("userdefined12", "");
            FBillData.userdefined13 = head.GetValue<string>("userdefined13", "");
            // userdefined14 to userdefined16 are read as double and default to 0, while
            // userdefined01 to userdefined13 are strings that default to "".
            FBillData.userdefined14 = head.GetValue<double>("userdefined14", 0);
            FBillData.userdefined15 = head.GetValue<double>("userdefined15", 0);
            FBillData.userdefined16 = head.GetValue<double>("userdefined16", 0);
            #endregion

            #region 明细表
            // "details" has no default, so a reply without it leaves details null and the loop
            // throws.
            IList details = data.GetValue<IList>("details");
            // Rows are appended in the order the reply lists them.
            foreach (Object obj in details)
            {
                // A non-HashObject entry makes nd null and the following read throws.
                HashObject nd = obj as HashObject;
                #region 明细
                // A new BillDetail is made for each row. Fields not assigned below keep the
                // BillDetail defaults. This includes serialguid and manageserialno, which the
                // opening-stock loader reads but this one does not.
                BillDetail detail = new BillDetail();
                // rowNo is taken from the row's own "rowno" key and is not renumbered, so it can
                // differ from the row's position in Details. A row without the key gets rowNo 0.
                detail.rowNo = nd.GetValue<int>("rowno", 0);
                detail.ktypeid = nd.GetValue<string>("ktypeid", "");
                detail.ktypeid2 = nd.GetValue<string>("ktypeid2", "");
                detail.ptypeid = nd.GetValue<string>("ptypeid", "");
                detail.blockno = nd.GetValue<string>("blockno", "");
                detail.prodate = nd.GetValue<string>("prodate", "");
                detail.ftypeid = nd.GetValue<string>("ftypeid", "");
                detail.stypeid = nd.GetValue<string>("stypeid", "");
                detail.c3typeid = nd.GetValue<string>("c3typeid", "");
                detail.c4typeid = nd.GetValue<string>("c4typeid", "");
                detail.innumber = nd.GetValue<string>("innumber", "");
                // unit and costmode are ints, so a missing key reads as 0.
                detail.unit = nd.GetValue<int>("unit", 0);
                detail.costmode = nd.GetValue<int>("costmode", 0);
                detail.dlyorder = nd.GetValue<int>("dlyorder", 0);
                detail.sourcevchcode = nd.GetValue<int>("sourcevchcode", 0);
                detail.sourcevchtype = nd.GetValue<int>("sourcevchtype", 0);
                detail.sourcedlyorder = nd.GetValue<int>("sourcedlyorder", 0);
                detail.invchcode = nd.GetValue<int>("invchcode", 0);
                detail.invchtype = nd.GetValue<int>("invchtype", 0);
                detail.indlyorder = nd.GetValue<int>("indlyorder", 0);
                // qty and qtyother are read independently, and neither is derived from the other
                // here.
                detail.qty = nd.GetValue<double>("qty", 0);
                detail.qtyother = nd.GetValue<double>("qtyother", 0);
                detail.price = nd.GetValue<double>("price", 0);
                detail.discountprice = nd.GetValue<double>("discountprice",0);
                detail.taxprice = nd.GetValue<double>("taxprice", 0);
                // Amounts are copied as sent and never recomputed from qty and price. A row sent
                // with qty 2, price 5 and total 0 keeps total 0.
                detail.total = nd.GetValue<double>("total", 0);
                // discount is stored next to discountprice and discounttotal without any check
                // that the three agree.
                detail.discount = nd.GetValue<double>("discount", 0);
                detail.discounttotal = nd.GetValue<double>("discounttotal", 0);
                detail.tax = nd.GetValue<double>("tax", 0);
                detail.taxtotal = nd.GetValue<double>("taxtotal", 0);
                detail.tax_total = nd.GetValue<double>("tax_total", 0);
                detail.comment = nd.GetValue<string>("comment", "");
                detail.freedom01 = nd.GetValue<string>("freedom01", "");
                detail.freedom02 = nd.GetValue<string>("freedom02", "");
                detail.freedom03 = nd.GetValue<string>("freedom03", "");
                detail.freedom04 = nd.GetValue<string>("freedom04", "");
                detail.freedom05 = nd.GetValue<string>("freedom05", "");
                detail.freedom06 = nd.GetValue<string>("freedom06", "");
                detail.freedom07 = nd.GetValue<string>("freedom07", "");
                detail.freedom08 = nd.GetValue<string>("freedom08", "");
                detail.freedom09 = nd.GetValue<string>("freedom09", "");
                detail.freedom10 = nd.GetValue<string>("freedom10", "");
                detail.freedom11 = nd.GetValue<string>("freedom11", "");
                detail.freedom12 = nd.GetValue<string>("freedom12", "");
                detail.freedom13 = nd.GetValue<string>("freedom13", "");
                // freedom14 to freedom16 are doubles and freedomdatedif is an int, the same split
                // as the header's userdefined14 to userdefined16.
                detail.freedom14 = nd.GetValue<double>("freedom14", 0);
                detail.freedom15 = nd.GetValue<double>("freedom15", 0);
                detail.freedom16 = nd.GetValue<double>("freedom16", 0);
                detail.freedomdatedif = nd.GetValue<int>("freedomdatedif", 0);
                // All rows are marked usedtype 1 with pdetail 0, the same as the opening-stock
                // rows.
                detail.usedtype = 1;
                detail.pdetail = 0;
                #endregion
                // Rows are appended without clearing Details first, so a repeated Load on the same
                // FBillData adds duplicates.
                FBillData.Details.Add(detail);
            }
            #endregion            
        }
    }
}
