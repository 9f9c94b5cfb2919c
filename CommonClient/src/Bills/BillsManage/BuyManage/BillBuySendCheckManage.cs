/*
 * Fetches one bill of this type from the server and fills FBillData with it. The constructor sets
 * a BillBuySendCheckXml for the given bill type and a BillBuySendCheckManageServiceProxy, then
 * hands control to the base DoLoad. Load(TBillLoadParams) calls the proxy's LoadBillData with the
 * parameters as a hash. It forwards the reply to Load(IHashObject) only when openBill is true.
 * That overload maps the first ndxData entry onto header fields and each details entry onto a new
 * BillDetail in FBillData.Details.
 */
using System.Collections;
using System.Collections.Generic;

using System.ServiceModel;

using ClientCommonLibrary.Bills.Common;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls.Extensions;

using CommonServer.Bills.BillsManage.BuyManage.Proxy;
using CommonServer.Bills.BillsManage.BuyManage;
using CommonClient.Bills.BillsXml.BuyManage;

namespace CommonClient.Bills.BillsManage.BuyManage {
    /// <summary>
    /// 委外发料
    /// </summary>
    public class BillBuySendCheckManage:BillBaseManage {
        /// <summary>
        /// 委外发料
        /// </summary>
        /// <param name="AVchType">单据小类ID</param>
        /// <param name="AVchCode">单据ID</param>
        public BillBuySendCheckManage(int AVchType,int AVchCode)
            : base(AVchType, AVchCode) {
            // Load casts Service to BillBuySendCheckManageServiceProxy, so Service must hold that
            // proxy whenever Load runs. Assigning it here, before DoLoad, keeps that order.
            FBillXml = new BillBuySendCheckXml(AVchType);
            Service = new BillBuySendCheckManageServiceProxy();

            // DoLoad runs only after FBillXml and Service are in place.
            DoLoad();
        }
        /// <summary>
        /// 加载单据
        /// </summary>
        /// <param name="FBillLoadParams">加载初始化参数</param>
        override protected void Load(TBillLoadParams FBillLoadParams) {
            // The reply is one hash holding the openBill flag, the ndxData list and the details
            // list.
            IHashObject result = (Service as BillBuySendCheckManageServiceProxy).LoadBillData(FBillLoadParams.ToHash());

            // A false openBill leaves FBillData untouched.
            if (result.GetValue<bool>("openBill")) {
                Load(result);
            }
        }

        /// <summary>
        /// 加入单据数据
        /// </summary>
        /// <param name="data">数据对象</param>
        override protected void Load(IHashObject data) {
            // Index 0 throws on an empty ndxData list, and only that first entry feeds the header.
            IList ndxDataList = data.GetValue<IList>("ndxData");
            HashObject ndx = ndxDataList[0] as HashObject;

            // The header fallbacks mean missing keys give empty strings or 0. For example, an ndx
            // without etypeid leaves FBillData.etypeid empty.
            FBillData.btypeid = ndx.GetValue<string>("btypeid", "");
            FBillData.projectid = ndx.GetValue<string>("projectid", "");
            FBillData.etypeid = ndx.GetValue<string>("etypeid", "");

            // Unlike its neighbours, date has no fallback, and its string goes through ToDateTime.
            FBillData.billdate = ndx.GetValue<string>("date").ToDateTime();
            FBillData.billnumber = ndx.GetValue<string>("number", "");
            FBillData.ndxsummary = ndx.GetValue<string>("summary", "");
            FBillData.inputno = ndx.GetValue<string>("inputno", "");
            // draft is set to the constant 2 whatever the reply holds.
            FBillData.draft = 2;
            FBillData.period = ndx.GetValue<int>("period", 0);

            // Slots 01 to 13 are strings and 14 to 16 are doubles, each with its own fallback.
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

            // Each element of details yields exactly one BillDetail, in list order; no rows are
            // added for an empty list.
            IList result = data.GetValue<IList>("details");

            foreach(object obj in result) {
                // A non-HashObject element gives a null entry, and the reads below then throw.
                HashObject entry = obj as HashObject;
                BillDetail entryData = new BillDetail();
                // Row integers fall back to 0. This bill reads one source reference per row:
                // sourcevchcode, sourcevchtype and sourcedlyorder.
                entryData.rowNo = entry.GetValue<int>("rowno", 0);
                entryData.ptypeid = entry.GetValue<string>("ptypeid", "");
                entryData.dlyorder = entry.GetValue<int>("dlyorder", 0);
                entryData.sourcevchcode = entry.GetValue<int>("sourcevchcode", 0);
                entryData.sourcevchtype = entry.GetValue<int>("sourcevchtype", 0);
                entryData.sourcedlyorder = entry.GetValue<int>("sourcedlyorder", 0);
                // Only qty and qtyother are read as quantities; other BillDetail quantity fields
                // are not set here.
                entryData.qty = entry.GetValue<double>("qty", 0);
                entryData.qtyother = entry.GetValue<double>("qtyother", 0);
                entryData.comment = entry.GetValue<string>("comment", "");

                // freedom01 to freedom13 are strings with an empty fallback, and freedom14 to
                // freedom16 are doubles falling back to 0.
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
                // freedomdatedif is the one int in the freedom group.
                entryData.freedomdatedif = entry.GetValue<int>("freedomdatedif", 0);

                // Details is appended to without being cleared first.
                FBillData.Details.Add(entryData);
            }
        }
    }
}
