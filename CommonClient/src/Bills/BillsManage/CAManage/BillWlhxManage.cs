/*
 * Reads a write-off voucher from the server and copies its header fields into FBillData. The
 * constructor sets a BillWlhxXml builder and a BillWlhxManageServiceProxy, then calls DoLoad.
 * Load(TBillLoadParams) asks the service for the voucher and passes the reply to Load(IHashObject)
 * when openBill is true. That overload copies the first ndxData row, using "" for missing strings
 * and 0 for missing numbers. vchtype, vchcode and isclient are not set here, and no serial data is
 * read.
 */
namespace CommonClient.Bills.BillsManage.CAManage
{
    using Carpa.Collections;
    using ClientCommonLibrary.Bills.Common;
    using ClientCommonLibrary.Common;
    using CommonClient;
    using CommonClient.Bills.BillsXml.CAManage;
    using CommonServer.Bills.BillsManage.CAManage.Proxy;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Loads a write-off voucher header. Detail rows are not read here, so Details keeps whatever
    /// it held before this load.
    /// </summary>
    public class BillWlhxManage : BillBaseManage
    {
        /// <summary>
        /// Both codes go to the base constructor first. The body then sets the builder and proxy in
        /// that order.
        /// </summary>
        public BillWlhxManage(int AVchType, int AVchCode) : base(AVchType, AVchCode)
        {
            // When the voucher is saved, BillWlhxXml uses canceltype and each detail's usedtype to
            // build the cancel XML.
            this.FBillXml = new BillWlhxXml(AVchType);
            // Load(TBillLoadParams) calls LoadBillData on this proxy.
            this.Service = new BillWlhxManageServiceProxy();
            // DoLoad runs in the constructor, after the XML builder and service proxy are set.
            this.DoLoad();
        }

        /// <summary>
        /// Reads only ndxData from the reply. Any details, serialdata or retHash entries are
        /// ignored even when they are present.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            // Only the first ndxData row is used, and an empty list throws.
            HashObject item = (HashObject) data.GetValue<IList>("ndxData")[0];
            // A missing string key gives "" and a missing numeric key gives 0, so no header field
            // here is left null.
            this.FBillData.btypeid = item.GetValue<string>("btypeid", "");
            this.FBillData.btypeid2 = item.GetValue<string>("btypeid2", "");
            this.FBillData.projectid = item.GetValue<string>("projectid", "");
            this.FBillData.projectid2 = item.GetValue<string>("projectid2", "");
            this.FBillData.etypeid = item.GetValue<string>("etypeid", "");
            this.FBillData.etypeid2 = item.GetValue<string>("etypeid2", "");
            this.FBillData.ktypeid = item.GetValue<string>("ktypeid", "");
            this.FBillData.ktypeid2 = item.GetValue<string>("ktypeid2", "");
            // date has no fallback value, and the string is converted by AppUtils.ToDateTime.
            this.FBillData.billdate = AppUtils.ToDateTime(item.GetValue<string>("date"));
            this.FBillData.billnumber = item.GetValue<string>("number", "");
            this.FBillData.ndxsummary = item.GetValue<string>("summary", "");
            this.FBillData.inputno = item.GetValue<string>("inputno", "");
            // draft is taken from the server row here, unlike the opening settlement loader, which
            // always sets it to 2.
            this.FBillData.draft = item.GetValue<int>("draft", 0);
            this.FBillData.appoint = item.GetValue<int>("appoint", 0);
            this.FBillData.period = item.GetValue<int>("period", 0);
            // canceltype is kept so that BillWlhxXml can route the record sets into the receivable
            // and payable XML on save.
            this.FBillData.canceltype = item.GetValue<int>("canceltype", 0);
            this.FBillData.attach = item.GetValue<int>("attach", 0);
            // total and billtotal are doubles, with 0.0 as the fallback.
            this.FBillData.total = item.GetValue<double>("total", 0.0);
            this.FBillData.billtotal = item.GetValue<double>("billtotal", 0.0);
            this.FBillData.notecode = item.GetValue<string>("notecode", "");
            // The source voucher code and type are kept as the server sent them.
            this.FBillData.sourcevchcode = item.GetValue<int>("sourcevchcode", 0);
            this.FBillData.sourcevchtype = item.GetValue<int>("sourcevchtype", 0);
            // userdefined01 to userdefined13 are strings, and userdefined14 to userdefined16 are
            // doubles. gatheringdate and billtype are not read by this loader.
            this.FBillData.userdefined01 = item.GetValue<string>("userdefined01", "");
            this.FBillData.userdefined02 = item.GetValue<string>("userdefined02", "");
            this.FBillData.userdefined03 = item.GetValue<string>("userdefined03", "");
            this.FBillData.userdefined04 = item.GetValue<string>("userdefined04", "");
            this.FBillData.userdefined05 = item.GetValue<string>("userdefined05", "");
            this.FBillData.userdefined06 = item.GetValue<string>("userdefined06", "");
            this.FBillData.userdefined07 = item.GetValue<string>("userdefined07", "");
            this.FBillData.userdefined08 = item.GetValue<string>("userdefined08", "");
            this.FBillData.userdefined09 = item.GetValue<string>("userdefined09", "");
            this.FBillData.userdefined10 = item.GetValue<string>("userdefined10", "");
            this.FBillData.userdefined11 = item.GetValue<string>("userdefined11", "");
            this.FBillData.userdefined12 = item.GetValue<string>("userdefined12", "");
            this.FBillData.userdefined13 = item.GetValue<string>("userdefined13", "");
            this.FBillData.userdefined14 = item.GetValue<double>("userdefined14", 0.0);
            this.FBillData.userdefined15 = item.GetValue<double>("userdefined15", 0.0);
            this.FBillData.userdefined16 = item.GetValue<double>("userdefined16", 0.0);
        }

        /// <summary>
        /// Fetches the voucher through Service after converting the parameters with ToHash.
        /// </summary>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // The header is applied only when the server reports openBill as true.
            IHashObject billData = this.Service.LoadBillData(FBillLoadParams.ToHash());
            if (billData.GetValue<bool>("openBill"))
            {
                // The full reply goes to the header loader above.
                this.Load(billData);
            }
        }
    }
}
