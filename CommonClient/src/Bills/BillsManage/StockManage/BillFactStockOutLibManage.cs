/*
 * Loads a saved bill of one voucher type and code from the server into the client's bill model.
 * The constructor sets an XML builder and a service proxy, then calls DoLoad. The parameter
 * overload of Load asks the service for the bill. It passes the reply to the hash overload only
 * when the reply's openBill flag is true. That overload fills FBillData's header from the first
 * ndxData row, appends one BillDetail per details entry and hands serialdata to LoadSerialInfo.
 * Absent keys fall back to empty strings or zeros.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CommonClient.Bills.BillsXml.StockManage;
using CommonServer.Bills.BillsManage.StockManage.Proxy;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsManage.StockManage
{
    public class BillFactStockOutLibManage : BillBaseManage
    {
        /// <summary>
        /// Service and FBillXml are assigned before DoLoad, so they are already set for anything
        /// DoLoad triggers, such as the Load override below that calls Service.
        /// </summary>
        public BillFactStockOutLibManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            FBillXml = new BillFactStockOutLibXml(AVchType);
            Service = new BillFactStockOutLibManageServiceProxy();
            DoLoad();
        }

        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // The load parameters go to the service as a hash. The reply carries the openBill flag
            // and the ndxData, details and serialdata that the hash overload reads.
            IHashObject result = Service.LoadBillData(FBillLoadParams.ToHash());
            // When openBill is false, nothing is copied and FBillData keeps whatever it held. No
            // error is raised here.
            if (result.GetValue<bool>("openBill"))
            {
                Load(result);
            }
        }

        /// <summary>
        /// Only the first element of ndxData is read, so any further rows are ignored, and an empty
        /// list fails at the index before any header field is set. Header and detail fields use
        /// explicit defaults, an empty string for text and 0 for numbers, so an absent key leaves a
        /// blank value rather than stopping the load. The date is the one exception.
        /// </summary>
        protected override void Load(IHashObject data)
        {
            //单据
            HashObject ndx = (HashObject)((IList)data.GetValue<IList>("ndxData"))[0];
            FBillData.btypeid = ndx.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = ndx.GetValue<string>("btypeid2", "");
            FBillData.projectid = ndx.GetValue<string>("projectid", "");
            FBillData.projectid2 = ndx.GetValue<string>("projectid2", "");
            FBillData.etypeid = ndx.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = ndx.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = ndx.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = ndx.GetValue<string>("ktypeid2", "");
            // The date is read without a default and converted by AppUtils.ToDateTime, so that
            // method's handling of a missing or malformed value decides what billdate becomes.
            FBillData.billdate = AppUtils.ToDateTime(ndx.GetValue<string>("date"));
            FBillData.billnumber = ndx.GetValue<string>("number", "");
            FBillData.ndxsummary = ndx.GetValue<string>("summary", "");
            FBillData.inputno = ndx.GetValue<string>("inputno", "");
            FBillData.draft = ndx.GetValue<int>("draft", 0);
            FBillData.appoint = ndx.GetValue<int>("appoint", 0);
            FBillData.period = ndx.GetValue<int>("period", 0);
            // canceltype is kept on FBillData. The draft classes later copy it into the process
            // parameters as CancelType.
            FBillData.canceltype = ndx.GetValue<int>("canceltype", 0);
            FBillData.attach = ndx.GetValue<int>("attach", 0);
            FBillData.total = ndx.GetValue<double>("total", 0);
            FBillData.billtotal = ndx.GetValue<double>("billtotal", 0);
            FBillData.notecode = ndx.GetValue<string>("notecode", "");
            FBillData.sourcevchcode = ndx.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = ndx.GetValue<int>("sourcevchtype", 0);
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
            // The last three user-defined header fields are numeric, unlike 01 to 13, which are
            // strings.
            FBillData.userdefined14 = ndx.GetValue<double>("userdefined14", 0);
            FBillData.userdefined15 = ndx.GetValue<double>("userdefined15", 0);
            FBillData.userdefined16 = ndx.GetValue<double>("userdefined16", 0);
            //单据明细
            IList detailDatas = data.GetValue<IList>("details");
            // One variable is reused, but a new BillDetail is created on each pass, so every row
            // added to Details is a separate object.
            BillDetail detail;
            foreach (object obj in detailDatas)
            {
                HashObject detailData = obj as HashObject;
                detail = new BillDetail();
                // rowNo comes from the stored rowno rather than from the loop position, so gaps or
                // ordering in the stored numbers carry over unchanged.
                detail.rowNo = detailData.GetValue<int>("rowno", 0);
                detail.ktypeid = detailData.GetValue<string>("ktypeid", "");
                detail.ktypeid2 = detailData.GetValue<string>("ktypeid2", "");
                detail.position = detailData.GetValue<string>("position", "");
                detail.position2 = detailData.GetValue<string>("position2", "");
                detail.ptypeid = detailData.GetValue<string>("ptypeid", "");
                detail.blockno = detailData.GetValue<string>("blockno", "");
                detail.prodate = detailData.GetValue<string>("prodate", "");
                detail.ftypeid = detailData.GetValue<string>("ftypeid", "");
                detail.stypeid = detailData.GetValue<string>("stypeid", "");
                detail.c3typeid = detailData.GetValue<string>("c3typeid", "");
                detail.c4typeid = detailData.GetValue<string>("c4typeid", "");
                detail.innumber = detailData.GetValue<string>("innumber", "");
                detail.unit = detailData.GetValue<int>("unit", 0);
                detail.costmode = detailData.GetValue<int>("costmode", 0);
                detail.dlyorder = detailData.GetValue<int>("dlyorder", 0);
                detail.sourcevchcode = detailData.GetValue<int>("sourcevchcode", 0);
                detail.sourcevchtype = detailData.GetValue<int>("sourcevchtype", 0);
                detail.sourcedlyorder = detailData.GetValue<int>("sourcedlyorder", 0);
                detail.invchcode = detailData.GetValue<int>("invchcode", 0);
                detail.invchtype = detailData.GetValue<int>("invchtype", 0);
                detail.indlyorder = detailData.GetValue<int>("indlyorder", 0);
                detail.qty = detailData.GetValue<double>("qty", 0);
                detail.qtyother = detailData.GetValue<double>("qtyother", 0);
                detail.price = detailData.GetValue<double>("price", 0);
                detail.discountprice = detailData.GetValue<double>("discountprice", 0);
                detail.taxprice = detailData.GetValue<double>("taxprice", 0);
                detail.total = detailData.GetValue<double>("total", 0);
                detail.discount = detailData.GetValue<double>("discount", 0);
                detail.discounttotal = detailData.GetValue<double>("discounttotal", 0);
                detail.tax = detailData.GetValue<double>("tax", 0);
                detail.taxtotal = detailData.GetValue<double>("taxtotal", 0);
                detail.tax_total = detailData.GetValue<double>("tax_total", 0);
                detail.comment = detailData.GetValue<string>("comment", "");
                detail.freedom01 = detailData.GetValue<string>("freedom01", "");
                detail.freedom02 = detailData.GetValue<string>("freedom02", "");
                detail.freedom03 = detailData.GetValue<string>("freedom03", "");
                detail.freedom04 = detailData.GetValue<string>("freedom04", "");
                detail.freedom05 = detailData.GetValue<string>("freedom05", "");
                detail.freedom06 = detailData.GetValue<string>("freedom06", "");
                detail.freedom07 = detailData.GetValue<string>("freedom07", "");
                detail.freedom08 = detailData.GetValue<string>("freedom08", "");
                detail.freedom09 = detailData.GetValue<string>("freedom09", "");
                detail.freedom10 = detailData.GetValue<string>("freedom10", "");
                detail.freedom11 = detailData.GetValue<string>("freedom11", "");
                detail.freedom12 = detailData.GetValue<string>("freedom12", "");
                detail.freedom13 = detailData.GetValue<string>("freedom13", "");
                // As in the header, the last three freedom fields are doubles and freedomdatedif
                // is an int. The rest are strings.
                detail.freedom14 = detailData.GetValue<double>("freedom14", 0);
                detail.freedom15 = detailData.GetValue<double>("freedom15", 0);
                detail.freedom16 = detailData.GetValue<double>("freedom16", 0);
                detail.freedomdatedif = detailData.GetValue<int>("freedomdatedif", 0);

                // These two are set to 1 and 0 for every loaded row, whatever the server sent.
                detail.usedtype = 1;
                detail.pdetail = 0;

                // Rows are appended in the order the service returned them. Details is not cleared
                // in this method, so running it again on the same FBillData adds the rows a second
                // time. Serial data is loaded once all rows are in place, and a missing serialdata
                // key passes null.
                FBillData.Details.Add(detail);
            }
            //序列号数据
            LoadSerialInfo(data.GetValue<IList>("serialdata", null));
        }
    }
}
