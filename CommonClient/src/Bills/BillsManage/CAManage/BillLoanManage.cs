/*
 * Opens a bill on the client by requesting its data from BillLoanManageServiceProxy and mapping
 * the answer onto the inherited FBillData. Construction picks the XML description and proxy, then
 * calls DoLoad. Load(TBillLoadParams) makes the server call and hands the reply to
 * Load(IHashObject) only when openBill is true. That overload reads the first ndxData record as
 * the bill header and adds one BillDetail to FBillData.Details for each element of details, in
 * order. Absent keys default to "" or 0, while the date is read with no default.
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
    public class BillLoanManage : BillBaseManage
    {
        #region 构造方法
        /// <summary>
        /// The base constructor receives both numbers; AVchType also chooses the BillLoanXml
        /// instance.
        /// </summary>
        public BillLoanManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            FBillXml = new BillLoanXml(AVchType);
            Service = new BillLoanManageServiceProxy();
            // DoLoad comes last because Load below calls this.Service directly; the proxy has to
            // be assigned by then.
            DoLoad();
        }
        #endregion

        #region 加载数据

        /// <summary>
        /// The reply is applied only when its openBill flag is true. Otherwise this call returns
        /// without changing the bill model.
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
        /// Requires data to contain ndxData, with a HashObject as its first element, and details,
        /// whose elements are HashObjects.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            // Reads the header from index 0 alone; later entries are not used, and an empty
            // ndxData has no element to read.
            HashObject ndx = (data.GetValue<IList>("ndxData"))[0] as HashObject;
            FBillData.btypeid = ndx.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = ndx.GetValue<string>("btypeid2", "");
            FBillData.projectid = ndx.GetValue<string>("projectid", "");
            FBillData.projectid2 = ndx.GetValue<string>("projectid2", "");
            FBillData.etypeid = ndx.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = ndx.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = ndx.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = ndx.GetValue<string>("ktypeid2", "");
            // This is the one header lookup without a fallback, so a reply lacking date gives
            // ToDateTime nothing to convert.
            FBillData.billdate = ndx.GetValue<string>("date").ToDateTime();
            FBillData.billnumber = ndx.GetValue<string>("number", "");
            FBillData.ndxsummary = ndx.GetValue<string>("summary", "");
            FBillData.inputno = ndx.GetValue<string>("inputno", "");
            FBillData.draft = ndx.GetValue<int>("draft", 0);
            FBillData.appoint = ndx.GetValue<int>("appoint", 0);
            FBillData.period = ndx.GetValue<int>("period", 0);
            FBillData.canceltype = ndx.GetValue<int>("canceltype", 0);
            FBillData.attach = ndx.GetValue<int>("attach", 0);
            // total and billtotal are taken from the header as is; this method does not sum the
            // detail rows to check or rebuild them.
            FBillData.total = ndx.GetValue<double>("total", 0);
            FBillData.billtotal = ndx.GetValue<double>("billtotal", 0);
            FBillData.notecode = ndx.GetValue<string>("notecode", "");
            FBillData.sourcevchcode = ndx.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = ndx.GetValue<int>("sourcevchtype", 0);
            // userdefined01 to 13 default to "" and userdefined14 to 16 are doubles defaulting to
            // 0; the generic type in each call must match the FBillData member it fills.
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
            // Each element becomes a new BillDetail added to the end of FBillData.Details, which
            // is not emptied beforehand. A list of three rows loaded into a bill that already had
            // one row leaves four.
            foreach (object row in details)
            {
                HashObject detail = row as HashObject;
                BillDetail rowDetail = new BillDetail();
                // Integer keys missing from a row, rowno included, default to 0.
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
                // Numeric amounts default to 0 and are stored independently. A row sent with price
                // 8 and qty 3 but no total keeps total 0; nothing multiplies them here.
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
                // This bill reads freedom01 to freedom10 only, each as a string.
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
                // usedtype is forced to 1 and pdetail to 0 on each row, ignoring any such keys in
                // the reply.
                rowDetail.usedtype = 1;
                rowDetail.pdetail = 0;
                FBillData.Details.Add(rowDetail);
            }
        }
        #endregion
    }
}
