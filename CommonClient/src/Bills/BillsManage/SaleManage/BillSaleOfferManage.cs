/*
 * Fetches one bill's data through a service proxy and copies it into the inherited FBillData as a
 * header plus detail rows. The constructor sets up the XML layout object for the given voucher
 * type and the service proxy, then calls DoLoad. The Load(TBillLoadParams) override turns its
 * parameters into a hash, asks the service for the bill and, when the reply's "openBill" flag is
 * true, passes the reply to Load(IHashObject). That overload reads header values from the first
 * "ndxData" entry and builds one BillDetail per "details" entry.
 */
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.SaleManage;
using CommonServer.Bills.BillsManage.SaleManage.Proxy;

namespace CommonClient.Bills.BillsManage.SaleManage
{
    /// <summary>
    /// 报价单
    /// </summary>
    public class BillSaleOfferManage : BillBaseManage
    {
        #region"构造函数及实现体"

        /// <summary>
        /// 构造函数
        /// </summary>
        public BillSaleOfferManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            // Both fields are assigned before DoLoad, so any load path that reaches
            // Load(TBillLoadParams) during construction finds Service already set.
            FBillXml = new BillSaleOfferXml(AVchType);
            Service = new BillSaleOfferManageServiceProxy();//新建连接HASH服务
            DoLoad();//执行读取单据
        }

        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // The whole load is one service round trip. The parameters go out as a hash, and the
            // reply holds the "openBill" flag and, when that flag is true, the "ndxData" and
            // "details" lists.
            IHashObject TempResult = Service.LoadBillData(FBillLoadParams.ToHash()); 
            // When the flag is false, FBillData is left exactly as it was and no detail rows are
            // added.
            if (TempResult.GetValue<bool>("openBill"))
            {
                Load(TempResult);//接口类执行Load子函数方法
            }
        }

        protected override void Load(IHashObject data)
        {
            #region 取出data中的对象
            // Requires "ndxData" to be a list whose first item is a HashObject; only that first
            // item is read and any later items are ignored.
            HashObject indexHash = (HashObject)data.GetValue<System.Collections.IList>("ndxData")[0];//取出表头数据
            #endregion

            #region 填充FBillData单据头部数据
            // Each read passes a fallback that matches the field's type: an empty string for ids
            // and text, 0 for flags and counts, 0.0 for amounts.
            FBillData.btypeid = indexHash.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = indexHash.GetValue<string>("btypeid2", "");
            FBillData.projectid = indexHash.GetValue<string>("projectid", "");
            FBillData.projectid2 = indexHash.GetValue<string>("projectid2", "");
            FBillData.etypeid = indexHash.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = indexHash.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = indexHash.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = indexHash.GetValue<string>("ktypeid2", "");
            // Unlike the other header reads, the date has no fallback and goes through
            // AppUtils.ToDateTime, so its result depends on how that helper treats the returned
            // string.
            FBillData.billdate = AppUtils.ToDateTime(indexHash.GetValue<string>("date"));        //单据日期
            FBillData.billnumber = indexHash.GetValue<string>("number", "");
            FBillData.ndxsummary = indexHash.GetValue<string>("summary", "");
            FBillData.inputno = indexHash.GetValue<string>("inputno", "");
            FBillData.draft = indexHash.GetValue<int>("draft", 0);
            FBillData.appoint = indexHash.GetValue<int>("appoint", 0);
            FBillData.period = indexHash.GetValue<int>("period", 0);
            FBillData.canceltype = indexHash.GetValue<int>("canceltype", 0);
            FBillData.attach = indexHash.GetValue<int>("attach", 0);
            // Both amounts are copied as received; nothing here recomputes them from the detail
            // rows.
            FBillData.total = indexHash.GetValue<double>("total", (double)0);
            FBillData.billtotal = indexHash.GetValue<double>("billtotal", (double)0);

            // The note code and source voucher code/type link this bill to the voucher it came
            // from; 0 means no source is given.
            FBillData.notecode = indexHash.GetValue<string>("notecode", "");
            FBillData.sourcevchcode = indexHash.GetValue<int>("sourcevchcode", 0);
            FBillData.sourcevchtype = indexHash.GetValue<int>("sourcevchtype", 0);

            // 表头自定义
            FBillData.userdefined01 = indexHash.GetValue<string>("userdefined01", "");
            FBillData.userdefined02 = indexHash.GetValue<string>("userdefined02", "");
            FBillData.userdefined03 = indexHash.GetValue<string>("userdefined03", "");
            FBillData.userdefined04 = indexHash.GetValue<string>("userdefined04", "");
            FBillData.userdefined05 = indexHash.GetValue<string>("userdefined05", "");
            FBillData.userdefined06 = indexHash.GetValue<string>("userdefined06", "");
            FBillData.userdefined07 = indexHash.GetValue<string>("userdefined07", "");
            FBillData.userdefined08 = indexHash.GetValue<string>("userdefined08", "");
            FBillData.userdefined09 = indexHash.GetValue<string>("userdefined09", "");
            FBillData.userdefined10 = indexHash.GetValue<string>("userdefined10", "");
            FBillData.userdefined11 = indexHash.GetValue<string>("userdefined11", "");
            FBillData.userdefined12 = indexHash.GetValue<string>("userdefined12", "");
            FBillData.userdefined13 = indexHash.GetValue<string>("userdefined13", "");
            // Header custom fields 01–13 are strings and 14–16 are doubles, so a change to the
            // server's types for these keys must be matched here.
            FBillData.userdefined14 = indexHash.GetValue<double>("userdefined14", (double)0);
            FBillData.userdefined15 = indexHash.GetValue<double>("userdefined15", (double)0);
            FBillData.userdefined16 = indexHash.GetValue<double>("userdefined16", (double)0);
            #endregion

            #region 填充FBillData单据表体数据
            // The "details" list must be present, and every entry must be a HashObject, because
            // the "as" cast yields null for any other type and the next read would then fail. Rows
            // are appended to FBillData.Details, which this method does not clear first.
            System.Collections.IList details = data.GetValue<System.Collections.IList>("details");
            foreach (object obj in details)
            {
                HashObject detailHash = obj as HashObject;
                BillDetail detail = new BillDetail();
                // The hash key is lowercase "rowno" while the field is rowNo; the row number is
                // taken from the data, not from the entry's position in the list.
                detail.rowNo = detailHash.GetValue<int>("rowno", 0);
                detail.ktypeid = detailHash.GetValue<string>("ktypeid", "");
                detail.ktypeid2 = detailHash.GetValue<string>("ktypeid2", "");
                detail.ptypeid = detailHash.GetValue<string>("ptypeid", "");
                detail.blockno = detailHash.GetValue<string>("blockno", "");
                detail.prodate = detailHash.GetValue<string>("prodate", "");
                detail.ftypeid = detailHash.GetValue<string>("ftypeid", "");
                detail.stypeid = detailHash.GetValue<string>("stypeid", "");
                detail.c3typeid = detailHash.GetValue<string>("c3typeid", "");
                detail.c4typeid = detailHash.GetValue<string>("c4typeid", "");
                detail.innumber = detailHash.GetValue<string>("innumber", "");
                detail.unit = detailHash.GetValue<int>("unit", 0);
                detail.costmode = detailHash.GetValue<int>("costmode", 0);
                detail.dlyorder = detailHash.GetValue<int>("dlyorder", 0);
                // Source and "in" voucher code, type and row order link the row to rows on other
                // vouchers; 0 is stored when a key is missing.
                detail.sourcevchcode = detailHash.GetValue<int>("sourcevchcode", 0);
                detail.sourcevchtype = detailHash.GetValue<int>("sourcevchtype", 0);
                detail.sourcedlyorder = detailHash.GetValue<int>("sourcedlyorder", 0);
                detail.invchcode = detailHash.GetValue<int>("invchcode", 0);
                detail.invchtype = detailHash.GetValue<int>("invchtype", 0);
                detail.indlyorder = detailHash.GetValue<int>("indlyorder", 0);
                // All quantity, price, discount and tax figures are copied as sent; none are
                // derived from one another here.
                detail.qty = detailHash.GetValue<double>("qty", (double)0);
                detail.qtyother = detailHash.GetValue<double>("qtyother", (double)0);
                detail.price = detailHash.GetValue<double>("price", (double)0);
                detail.discountprice = detailHash.GetValue<double>("discountprice", (double)0);
                detail.taxprice = detailHash.GetValue<double>("taxprice", (double)0);
                detail.total = detailHash.GetValue<double>("total", (double)0);
                detail.discount = detailHash.GetValue<double>("discount", (double)0);
                detail.discounttotal = detailHash.GetValue<double>("discounttotal", (double)0);
                detail.tax = detailHash.GetValue<double>("tax", (double)0);
                detail.taxtotal = detailHash.GetValue<double>("taxtotal", (double)0);
                detail.tax_total = detailHash.GetValue<double>("tax_total", (double)0);
                detail.comment = detailHash.GetValue<string>("comment", "");
                //表体自定义数据
                detail.freedom01 = detailHash.GetValue<string>("freedom01", "");
                detail.freedom02 = detailHash.GetValue<string>("freedom02", "");
                detail.freedom03 = detailHash.GetValue<string>("freedom03", "");
                detail.freedom04 = detailHash.GetValue<string>("freedom04", "");
                detail.freedom05 = detailHash.GetValue<string>("freedom05", "");
                detail.freedom06 = detailHash.GetValue<string>("freedom06", "");
                detail.freedom07 = detailHash.GetValue<string>("freedom07", "");
                detail.freedom08 = detailHash.GetValue<string>("freedom08", "");
                detail.freedom09 = detailHash.GetValue<string>("freedom09", "");
                detail.freedom10 = detailHash.GetValue<string>("freedom10", "");
                detail.freedom11 = detailHash.GetValue<string>("freedom11", "");
                detail.freedom12 = detailHash.GetValue<string>("freedom12", "");
                detail.freedom13 = detailHash.GetValue<string>("freedom13", "");
                // As in the header, row custom fields 01–13 are strings, 14–16 are doubles, and
                // the date difference is an integer.
                detail.freedom14 = detailHash.GetValue<double>("freedom14", (double)0);
                detail.freedom15 = detailHash.GetValue<double>("freedom15", (double)0);
                detail.freedom16 = detailHash.GetValue<double>("freedom16", (double)0);
                detail.freedomdatedif = detailHash.GetValue<int>("freedomdatedif", 0);
                // These two values are fixed for every loaded row and ignore anything the server
                // sent under those names.
                detail.usedtype = 1;
                detail.pdetail = 0;
                // Rows keep the order of the server's list, whatever their rowNo values are.
                FBillData.Details.Add(detail);
            }
            #endregion
        }

        #endregion
    }
}
