/*
 * Fetches one stock bill through a service proxy and copies it into FBillData. The copy has three
 * parts: a header row, two detail lists kept apart by usedtype (1 for rows from "details", 2 for
 * rows from "details2"), and serial-number data. The constructor assigns the bill XML helper and
 * the proxy, then calls DoLoad. Load(TBillLoadParams) requests the data and hands it to
 * Load(IHashObject) only when the reply's openBill flag is true. The header must be filled before
 * the "details2" rows, because those rows take their warehouse ids from the header rather than
 * from the row itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillsXml.StockManage;
using CommonServer.Bills.BillsManage.StockManage;
using CommonServer.Bills.BillsManage.StockManage.Proxy;

namespace CommonClient.Bills.BillsManage.StockManage
{
    /// <summary>
    /// 组装拆卸单（bsBuildSplit）管理类
    /// </summary>
    public class BillBuildSplitManage : BillBaseManage
    {
        /// <summary>
        /// AVchType goes both to the base constructor and to BillBuildSplitXml, so both see the
        /// same bill type; AVchCode goes only to the base.
        /// </summary>
        public BillBuildSplitManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            FBillXml = new BillBuildSplitXml(AVchType);
            //WCF 代理服务
            Service = new BillBuildSplitManageServiceProxy();
            // DoLoad is called last, after FBillXml and Service are assigned here; moving it above
            // them would run the load with those members not yet set by this constructor.
            DoLoad();
        }

        /// <summary>
        /// Sends the load parameters, converted to a hash, to LoadBillData. When the reply's
        /// openBill flag is not true, nothing is copied and FBillData keeps whatever it held
        /// before.
        /// </summary>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            var result = Service.LoadBillData(FBillLoadParams.ToHash());
            if (result.GetValue<bool>("openBill"))
            {
                Load(result);
            }
        }

        /// <summary>
        /// Expects data to hold "ndxData" with at least one row (only the first is used), plus
        /// "details" and "details2" lists, and optionally "serialdata". An empty "ndxData" list
        /// fails at the [0] index. An entry that is not a HashObject leaves head null, so the first
        /// header read throws.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            HashObject head = (data.GetValue<IList>("ndxData"))[0] as HashObject;
            #region 基本信息
            // Text fields pass "" and numeric fields pass 0 as the fallback argument; only the
            // date read below passes none.
            FBillData.btypeid = head.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = head.GetValue<string>("btypeid2", "");
            FBillData.projectid = head.GetValue<string>("projectid", "");
            FBillData.projectid2 = head.GetValue<string>("projectid2", "");
            FBillData.etypeid = head.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = head.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = head.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = head.GetValue<string>("ktypeid2", "");
            // The raw "date" string is converted by AppUtils.ToDateTime; unlike the other header
            // keys it is read with no fallback value.
            FBillData.billdate = AppUtils.ToDateTime(head.GetValue<string>("date"));
            FBillData.billnumber = head.GetValue<string>("number", "");
            FBillData.ndxsummary = head.GetValue<string>("summary", "");
            FBillData.inputno = head.GetValue<string>("inputno", "");
            // draft is copied from the reply as it stands, defaulting to 0.
            FBillData.draft = head.GetValue<int>("draft", 0);
            FBillData.appoint = head.GetValue<int>("appoint", 0);
            FBillData.period = head.GetValue<int>("period", 0);
            FBillData.canceltype = head.GetValue<int>("canceltype", 0);
            FBillData.attach = head.GetValue<int>("attach", 0);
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
            FBillData.userdefined14 = head.GetValue<double>("userdefined14", 0);
            FBillData.userdefined15 = head.GetValue<double>("userdefined15", 0);
            FBillData.userdefined16 = head.GetValue<double>("userdefined16", 0);
            #endregion

            #region 明细表
            // "details" is read without a fallback and iterated directly, so the reply must carry
            // this list; an element that is not a HashObject makes nd null and the first read on
            // it throws.
            IList details = data.GetValue<IList>("details");
            foreach (Object obj in details)
            {
                HashObject nd = obj as HashObject;
                #region 明细
                BillDetail detail = new BillDetail();
                detail.rowNo = nd.GetValue<int>("rowno", 0);
                // Rows in this list carry their own warehouse ids, unlike the rows built from
                // "details2" below.
                detail.ktypeid = nd.GetValue<string>("ktypeid", "");
                detail.ktypeid2 = nd.GetValue<string>("ktypeid2", "");
                detail.ptypeid = nd.GetValue<string>("ptypeid", "");
                detail.blockno = nd.GetValue<string>("blockno", "");
                detail.prodate = nd.GetValue<string>("prodate", ""); 
                detail.ftypeid = nd.GetValue<string>("ftypeid", "");
                detail.stypeid = nd.GetValue<string>("stypeid", "");
                // Only this list reads c3typeid and c4typeid, and it stops at freedom10; freedom11
                // to freedom16 and freedomdatedif are not set for these rows.
                detail.c3typeid = nd.GetValue<string>("c3typeid", "");
                detail.c4typeid = nd.GetValue<string>("c4typeid", "");
                detail.innumber = nd.GetValue<string>("innumber", "");
                detail.unit = nd.GetValue<int>("unit", 0);
                detail.costmode = nd.GetValue<int>("costmode", 0);
                detail.dlyorder = nd.GetValue<int>("dlyorder", 0);
                detail.sourcevchcode = nd.GetValue<int>("sourcevchcode", 0);
                detail.sourcevchtype = nd.GetValue<int>("sourcevchtype", 0);
                detail.sourcedlyorder = nd.GetValue<int>("sourcedlyorder", 0);
                detail.invchcode = nd.GetValue<int>("invchcode", 0);
                detail.invchtype = nd.GetValue<int>("invchtype", 0);
                detail.indlyorder = nd.GetValue<int>("indlyorder", 0);
                detail.qty = nd.GetValue<double>("qty", 0);
                detail.qtyother = nd.GetValue<double>("qtyother", 0);
                detail.price = nd.GetValue<double>("price", 0);
                detail.discountprice = nd.GetValue<double>("discountprice", 0);
                detail.taxprice = nd.GetValue<double>("taxprice", 0);
                detail.total = nd.GetValue<double>("total", 0);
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
                // usedtype 1 marks rows that came from "details"; pdetail is set to 0 for every
                // row in both lists.
                detail.usedtype = 1;
                detail.pdetail = 0;
                #endregion
                // Rows from "details" are appended first, so in FBillData.Details they precede all
                // rows from "details2".
                FBillData.Details.Add(detail);
            }
            #endregion

            #region 明细表-成品
            // Second list, read like the first with no fallback, so the reply must carry it too.
            IList details2 = data.GetValue<IList>("details2");
            foreach (var nodefinished in details2)
            {
                HashObject nd = nodefinished as HashObject;
                #region 明细
                BillDetail detail = new BillDetail();
                detail.rowNo = nd.GetValue<int>("rowno", 0);
                // Warehouse ids come from the header, crossed over: the row's ktypeid is the
                // header's ktypeid2 and its ktypeid2 is the header's ktypeid. For example, a
                // header ktypeid "A" and ktypeid2 "B" gives each row ktypeid "B" and ktypeid2 "A".
                // Any warehouse keys in the row itself are ignored.
                detail.ktypeid = FBillData.ktypeid2;
                detail.ktypeid2 = FBillData.ktypeid;
                detail.ptypeid = nd.GetValue<string>("ptypeid", "");
                detail.blockno = nd.GetValue<string>("blockno", "");
                detail.prodate = nd.GetValue<string>("prodate", ""); 
                detail.ftypeid = nd.GetValue<string>("ftypeid", "");
                detail.stypeid = nd.GetValue<string>("stypeid", "");
                detail.innumber = nd.GetValue<string>("innumber", "");
                detail.unit = nd.GetValue<int>("unit", 0);
                detail.costmode = nd.GetValue<int>("costmode", 0);
                detail.dlyorder = nd.GetValue<int>("dlyorder", 0);
                detail.sourcevchcode = nd.GetValue<int>("sourcevchcode", 0);
                detail.sourcevchtype = nd.GetValue<int>("sourcevchtype", 0);
                detail.sourcedlyorder = nd.GetValue<int>("sourcedlyorder", 0);
                detail.invchcode = nd.GetValue<int>("invchcode", 0);
                detail.invchtype = nd.GetValue<int>("invchtype", 0);
                detail.indlyorder = nd.GetValue<int>("indlyorder", 0);
                detail.qty = nd.GetValue<double>("qty", 0);
                detail.qtyother = nd.GetValue<double>("qtyother", 0);
                detail.price = nd.GetValue<double>("price", 0);
                detail.discountprice = nd.GetValue<double>("discountprice", 0);
                detail.taxprice = nd.GetValue<double>("taxprice", 0);
                detail.total = nd.GetValue<double>("total", 0);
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
                // freedom11 to freedom16 and freedomdatedif are read only for this list; c3typeid
                // and c4typeid are not.
                detail.freedom11 = nd.GetValue<string>("freedom11", "");
                detail.freedom12 = nd.GetValue<string>("freedom12", "");
                detail.freedom13 = nd.GetValue<string>("freedom13", "");
                detail.freedom14 = nd.GetValue<double>("freedom14", 0);
                detail.freedom15 = nd.GetValue<double>("freedom15", 0);
                detail.freedom16 = nd.GetValue<double>("freedom16", 0);
                detail.freedomdatedif = nd.GetValue<int>("freedomdatedif", 0);
                // usedtype 2 is what tells these rows apart from the "details" rows once both sit
                // in the same Details collection.
                detail.usedtype = 2;
                detail.pdetail = 0;
                #endregion
                FBillData.Details.Add(detail);

            }
            #endregion

            #region 序列号
            // "serialdata" is read with a null fallback, so a reply without it passes null to
            // LoadSerialInfo. The call runs after both detail lists are already in
            // FBillData.Details.
            LoadSerialInfo(data.GetValue<IList>("serialdata", null));
            #endregion

        }
    }
}
