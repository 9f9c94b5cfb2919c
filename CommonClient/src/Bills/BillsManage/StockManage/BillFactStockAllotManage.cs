/*
 * Loads one bill of this kind from the server into FBillData on the client. The constructor sets
 * up a BillFactStockAllotXml formatter and a BillFactStockAllotManageServiceProxy, then calls
 * DoLoad. Load(TBillLoadParams) sends the load parameters as a hash to the service. Only when the
 * reply's openBill flag is true does it pass the reply to Load(IHashObject). That method copies
 * the first ndxData entry into the header fields, turns each details entry into a BillDetail
 * appended to FBillData.Details, and then hands the serialdata list to LoadSerialInfo.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillsXml.StockManage;
using CommonServer.Bills.BillsManage.StockManage.Proxy;

namespace CommonClient.Bills.BillsManage.StockManage
{
    /// <summary>
    /// ////描  述:生产入库单处理
    /// </summary>
    public class BillFactStockAllotManage : BillBaseManage
    {
        #region 加载方法
        /// <summary>
        /// 加载实例
        /// </summary>
        /// <param name="AVchType">单据类型</param>
        /// <param name="AVchCode">单据编码</param>
        public BillFactStockAllotManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            // FBillXml and Service are assigned before DoLoad runs, because Load(TBillLoadParams)
            // calls Service and needs the proxy in place first.
            FBillXml = new BillFactStockAllotXml(AVchType);
            Service = new BillFactStockAllotManageServiceProxy();
            // Called last, so that both fields above are set when it runs.
            this.DoLoad();
        }

        /// <summary>
        /// Reads the bill from the service, sending the load parameters flattened by ToHash as the
        /// request.
        /// </summary>
        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            IHashObject data = Service.LoadBillData(FBillLoadParams.ToHash());
            // When openBill is false, nothing is copied, FBillData keeps whatever it held before,
            // and no error is raised here.
            if (data.GetValue<bool>("openBill"))
            {
                this.Load(data);
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        protected override void Load(IHashObject data)
        {
            // The header is the first entry of the ndxData list, and any later entries are
            // ignored. The list must hold at least one entry, or the index fails. That entry must
            // be a HashObject, otherwise head is null and the first read below throws.
            HashObject head = data.GetValue<IList>("ndxData")[0] as HashObject;
            //加入抬头数据
            FBillData.btypeid = head.GetValue<string>("btypeid", "");
            FBillData.btypeid2 = head.GetValue<string>("btypeid2", "");
            FBillData.projectid = head.GetValue<string>("projectid", "");
            FBillData.projectid2 = head.GetValue<string>("projectid2", "");
            FBillData.etypeid = head.GetValue<string>("etypeid", "");
            FBillData.etypeid2 = head.GetValue<string>("etypeid2", "");
            FBillData.ktypeid = head.GetValue<string>("ktypeid", "");
            FBillData.ktypeid2 = head.GetValue<string>("ktypeid2", "");
            // date is the only header key read with no fallback; its string goes through
            // AppUtils.ToDateTime to fill billdate.
            FBillData.billdate = AppUtils.ToDateTime(head.GetValue<string>("date"));
            // Some reply keys differ from the field they fill: number fills billnumber, and
            // summary fills ndxsummary.
            FBillData.billnumber = head.GetValue<string>("number", "");
            FBillData.ndxsummary = head.GetValue<string>("summary", "");
            FBillData.inputno = head.GetValue<string>("inputno", "");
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
            // userdefined14 to 16 are read as doubles, unlike 01 to 13, which are strings.
            FBillData.userdefined14 = head.GetValue<double>("userdefined14", 0);
            FBillData.userdefined15 = head.GetValue<double>("userdefined15", 0);
            FBillData.userdefined16 = head.GetValue<double>("userdefined16", 0);

            // Each details entry becomes one BillDetail. The foreach casts every entry to
            // HashObject, so an entry of another type throws InvalidCastException. An empty list
            // adds no rows.
            IList details = data.GetValue<IList>("details");
            foreach (HashObject detail in details)
            {
                // Rows are appended to FBillData.Details without clearing it first, so loading
                // into a bill that already holds details adds to them.
                BillDetail item = new BillDetail();
                //填充明细
                item.rowNo = detail.GetValue<int>("rowno", 0);
                item.ktypeid = detail.GetValue<string>("ktypeid", "");
                item.ktypeid2 = detail.GetValue<string>("ktypeid2", "");
                item.position = detail.GetValue<string>("position", "");
                item.position2 = detail.GetValue<string>("position2", "");
                item.ptypeid = detail.GetValue<string>("ptypeid", "");
                item.blockno = detail.GetValue<string>("blockno", "");
                item.prodate = detail.GetValue<string>("prodate", "");
                item.ftypeid = detail.GetValue<string>("ftypeid", "");
                item.stypeid = detail.GetValue<string>("stypeid", "");
                item.c3typeid = detail.GetValue<string>("c3typeid", "");
                item.c4typeid = detail.GetValue<string>("c4typeid", "");
                item.innumber = detail.GetValue<string>("innumber", "");
                item.unit = detail.GetValue<int>("unit", 0);
                item.costmode = detail.GetValue<int>("costmode", 0);
                item.dlyorder = detail.GetValue<int>("dlyorder", 0);
                item.sourcevchcode = detail.GetValue<int>("sourcevchcode", 0);
                item.sourcevchtype = detail.GetValue<int>("sourcevchtype", 0);
                item.sourcedlyorder = detail.GetValue<int>("sourcedlyorder", 0); 
                item.invchcode = detail.GetValue<int>("invchcode", 0);
                item.invchtype = detail.GetValue<int>("invchtype", 0);
                item.indlyorder = detail.GetValue<int>("indlyorder", 0);
                item.qty = detail.GetValue<double>("qty", 0);
                item.qtyother = detail.GetValue<double>("qtyother", 0);
                item.price = detail.GetValue<double>("price", 0);
                item.discountprice = detail.GetValue<double>("discountprice", 0);
                item.taxprice = detail.GetValue<double>("taxprice", 0);
                item.total = detail.GetValue<double>("total", 0);
                item.discount = detail.GetValue<double>("discount", 0);
                item.discounttotal = detail.GetValue<double>("discounttotal", 0);
                item.tax = detail.GetValue<double>("tax", 0);
                item.taxtotal = detail.GetValue<double>("taxtotal", 0);
                item.tax_total = detail.GetValue<double>("tax_total", 0);
                item.comment = detail.GetValue<string>("comment", "");
                item.freedom01 = detail.GetValue<string>("freedom01", "");
                item.freedom02 = detail.GetValue<string>("freedom02", "");
                item.freedom03 = detail.GetValue<string>("freedom03", "");
                item.freedom04 = detail.GetValue<string>("freedom04", "");
                item.freedom05 = detail.GetValue<string>("freedom05", "");
                item.freedom06 = detail.GetValue<string>("freedom06", "");
                item.freedom07 = detail.GetValue<string>("freedom07", "");
                item.freedom08 = detail.GetValue<string>("freedom08", "");
                item.freedom09 = detail.GetValue<string>("freedom09", "");
                item.freedom10 = detail.GetValue<string>("freedom10", "");
                item.freedom11 = detail.GetValue<string>("freedom11", "");
                item.freedom12 = detail.GetValue<string>("freedom12", "");
                item.freedom13 = detail.GetValue<string>("freedom13", "");
                // freedom14 to 16 are doubles and freedomdatedif is an int, while freedom01 to 13
                // are strings.
                item.freedom14 = detail.GetValue<double>("freedom14", 0);
                item.freedom15 = detail.GetValue<double>("freedom15", 0);
                item.freedom16 = detail.GetValue<double>("freedom16", 0);
                item.freedomdatedif = detail.GetValue<int>("freedomdatedif", 0);
                // usedtype and pdetail are not read from the reply; every loaded row gets 1 and 0.
                item.usedtype = 1;
                item.pdetail = 0;
                FBillData.Details.Add(item);
            }
            // Runs after all detail rows are added. A reply without serialdata passes null, the
            // fallback given here, to LoadSerialInfo.
            LoadSerialInfo(data.GetValue<IList>("serialdata", null));
        }
        #endregion
    }
}
