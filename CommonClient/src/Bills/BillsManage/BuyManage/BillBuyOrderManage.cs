/*
 * Loads an existing purchase order into FBillData. The constructor attaches the purchase-order XML
 * builder and its service proxy, then calls DoLoad. Load with load parameters sends them as a hash
 * to LoadBillData and passes the reply on only when its openBill flag is true. Load with the reply
 * copies the header fields from the first ndxData row and turns each details row into a
 * BillDetail, using an empty string or 0 wherever a key is missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using CommonClient.Bills.BillsXml.BuyManage;
using CommonServer.Bills.BillsManage.BuyManage.Proxy;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsManage.BuyManage
{
    /// <summary>
    /// 采购订单
    /// </summary>
    public class BillBuyOrderManage : BillBaseManage
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="AVchType">单据类型</param>
        /// <param name="AVchCode">单据号</param>
        public BillBuyOrderManage(int AVchType, int AVchCode)
            : base(AVchType, AVchCode)
        {
            FBillXml = new BillBuyOrderXml(AVchType);
            // Service is assigned before DoLoad runs, because Load with load parameters calls it.
            this.Service = new BillBuyOrderManageServiceProxy();
            DoLoad();
        }
        #endregion

        protected override void Load(TBillLoadParams FBillLoadParams)
        {
            // The load parameters must be a HashStructure for this cast to succeed; any other type
            // throws InvalidCastException.
            IHashObject hashObject = Service.LoadBillData(((HashStructure)FBillLoadParams).ToHash());
            // When openBill is not true, FBillData is left as it was.
            if (hashObject.GetValue<bool>("openBill"))
                Load(hashObject);
        }

        /// <summary>  
        /// 单据初始化/载入数据
        /// </summary>
        /// <param name="data">Hash,从数据库载入的数据</param>
        protected override void Load(IHashObject data)
        {
            // Only the first ndxData row is read, so the reply needs at least one row there.
            HashObject billInfoHash = (HashObject)data.GetValue<IList>("ndxData")[0];

            // The voucher type comes from this instance, not from the loaded row.
            FBillData.vchtype = FVchType; //单据类型
            FBillData.btypeid = billInfoHash.GetValue<string>("btypeid", ""); //往来单位
            FBillData.btypeid2 = billInfoHash.GetValue<string>("btypeid2", ""); //往来单位2
            FBillData.projectid = billInfoHash.GetValue<string>("projectid", ""); //项目
            FBillData.projectid2 = billInfoHash.GetValue<string>("projectid2", ""); //项目2
            FBillData.etypeid = billInfoHash.GetValue<string>("etypeid", ""); //人员
            FBillData.etypeid2 = billInfoHash.GetValue<string>("etypeid2", ""); //人员2
            FBillData.ktypeid = billInfoHash.GetValue<string>("ktypeid", ""); //仓库
            FBillData.ktypeid2 = billInfoHash.GetValue<string>("ktypeid2", ""); //仓库2
            // Unlike the other header fields, the date is read without a default and converted by
            // AppUtils.ToDateTime.
            FBillData.billdate = AppUtils.ToDateTime(billInfoHash.GetValue<string>("date")); //单据日期
            FBillData.billnumber = billInfoHash.GetValue<string>("number", ""); //单据编号
            FBillData.ndxsummary = billInfoHash.GetValue<string>("summary", ""); //摘要
            FBillData.inputno = billInfoHash.GetValue<string>("inputno", ""); //客户单据
            // draft, appoint, period, canceltype and attach are integer flags and counts, 0 when
            // missing.
            FBillData.draft = billInfoHash.GetValue<int>("draft", 0); //草稿
            FBillData.appoint = billInfoHash.GetValue<int>("appoint", 0); //预审标志
            FBillData.period = billInfoHash.GetValue<int>("period", 0); //会计期间
            FBillData.canceltype = billInfoHash.GetValue<int>("canceltype", 0); //取消标志
            FBillData.attach = billInfoHash.GetValue<int>("attach", 0); //附件张数
            FBillData.total = billInfoHash.GetValue<double>("total", 0); //总金额
            // billtotal is kept apart from total; both default to 0.
            FBillData.billtotal = billInfoHash.GetValue<double>("billtotal", 0);
            FBillData.notecode = billInfoHash.GetValue<string>("notecode", "");//单据标签
            // The header key todate feeds gatheringdate; detail rows read todate into their own
            // todate field.
            FBillData.gatheringdate = billInfoHash.GetValue<string>("todate", ""); //交货日期
            FBillData.mtypeid = billInfoHash.GetValue<string>("mtypeid", ""); //结算卡

            // These link to the source bill and are 0 when it is absent.
            FBillData.sourcevchcode = billInfoHash.GetValue<int>("sourcevchcode", 0);//源单内码
            FBillData.sourcevchtype = billInfoHash.GetValue<int>("sourcevchtype", 0);//源单类型
            // userdefined01 to 13 are read as text and 14 to 16 as numbers.
            FBillData.userdefined01 = billInfoHash.GetValue<string>("userdefined01", "");
            FBillData.userdefined02 = billInfoHash.GetValue<string>("userdefined02", "");
            FBillData.userdefined03 = billInfoHash.GetValue<string>("userdefined03", "");
            FBillData.userdefined04 = billInfoHash.GetValue<string>("userdefined04", "");
            FBillData.userdefined05 = billInfoHash.GetValue<string>("userdefined05", "");
            FBillData.userdefined06 = billInfoHash.GetValue<string>("userdefined06", "");
            FBillData.userdefined07 = billInfoHash.GetValue<string>("userdefined07", "");
            FBillData.userdefined08 = billInfoHash.GetValue<string>("userdefined08", "");
            FBillData.userdefined09 = billInfoHash.GetValue<string>("userdefined09", "");
            FBillData.userdefined10 = billInfoHash.GetValue<string>("userdefined10", "");
            FBillData.userdefined11 = billInfoHash.GetValue<string>("userdefined11", "");
            FBillData.userdefined12 = billInfoHash.GetValue<string>("userdefined12", "");
            FBillData.userdefined13 = billInfoHash.GetValue<string>("userdefined13", "");
            FBillData.userdefined14 = billInfoHash.GetValue<double>("userdefined14", 0);
            FBillData.userdefined15 = billInfoHash.GetValue<double>("userdefined15", 0);
            FBillData.userdefined16 = billInfoHash.GetValue<double>("userdefined16", 0);

            // Each details row becomes one BillDetail appended to FBillData.Details in list order;
            // this method does not clear Details first.
            IList hdata = data.GetValue<IList>("details");
            foreach (Object o in hdata)
            {
                HashObject h = o as HashObject;
                BillDetail bili = new BillDetail();
                // The row key rowno maps to rowNo; the other keys match the field names.
                bili.rowNo = h.GetValue<int>("rowno", 0); //行号
                bili.ktypeid = h.GetValue<string>("ktypeid", ""); //仓库
                bili.ktypeid2 = h.GetValue<string>("ktypeid2", ""); //仓库2
                bili.ptypeid = h.GetValue<string>("ptypeid", ""); //商品
                bili.blockno = h.GetValue<string>("blockno", ""); //批号
                bili.prodate = h.GetValue<string>("prodate", ""); //生产日期
                bili.ftypeid = h.GetValue<string>("ftypeid", ""); //辅助属性
                bili.stypeid = h.GetValue<string>("stypeid", ""); //自定义类别
                bili.c3typeid = h.GetValue<string>("c3typeid", ""); //自定义类别3
                bili.c4typeid = h.GetValue<string>("c4typeid", ""); //自定义类别4
                bili.innumber = h.GetValue<string>("innumber", ""); //入库单号
                bili.unit = h.GetValue<int>("unit", 0); //计价单位
                bili.costmode = h.GetValue<int>("costmode", 0); //收费模式
                bili.dlyorder = h.GetValue<int>("dlyorder", 0); //序号
                bili.sourcevchcode = h.GetValue<int>("sourcevchcode", 0); //源单内码
                bili.sourcevchtype = h.GetValue<int>("sourcevchtype", 0); //源单单据类型
                bili.sourcedlyorder = h.GetValue<int>("sourcedlyorder", 0); //源单序号
                // invchcode, invchtype and indlyorder are read like the source fields, each
                // defaulting to 0.
                bili.invchcode = h.GetValue<int>("invchcode", 0);
                bili.invchtype = h.GetValue<int>("invchtype", 0);
                bili.indlyorder = h.GetValue<int>("indlyorder", 0); //序号
                bili.qty = h.GetValue<double>("qty", 0); //数量
                bili.qtyother = h.GetValue<double>("qtyother", 0); //副计量数量
                // Price, discount and tax amounts are taken as stored, with no recalculation here.
                bili.price = h.GetValue<double>("price", 0);
                bili.discountprice = h.GetValue<double>("discountprice", 0);
                bili.taxprice = h.GetValue<double>("taxprice", 0);
                bili.total = h.GetValue<double>("total", 0); //总金额
                bili.discount = h.GetValue<double>("discount", 0);
                bili.discounttotal = h.GetValue<double>("discounttotal", 0);
                bili.tax = h.GetValue<double>("tax", 0);
                bili.taxtotal = h.GetValue<double>("taxtotal", 0);
                bili.tax_total = h.GetValue<double>("tax_total", 0);
                bili.comment = h.GetValue<string>("comment", ""); //备注
                // serialguid, manageserialno and manageposition carry the row's serial-number
                // settings as loaded.
                bili.serialguid = h.GetValue<string>("serialguid", "");//序列号唯一标识
                bili.manageserialno = h.GetValue<int>("manageserialno", 0);//是否启用序列号管理
                bili.manageposition = h.GetValue<int>("manageposition", 0);//序列号管理位置

                // freedom01 to 13 are text and 14 to 16 are numbers, the same split as the
                // header's user-defined fields.
                bili.freedom01 = h.GetValue<string>("freedom01", ""); //自由项
                bili.freedom02 = h.GetValue<string>("freedom02", ""); //自由项
                bili.freedom03 = h.GetValue<string>("freedom03", ""); //自由项
                bili.freedom04 = h.GetValue<string>("freedom04", ""); //自由项
                bili.freedom05 = h.GetValue<string>("freedom05", ""); //自由项
                bili.freedom06 = h.GetValue<string>("freedom06", ""); //自由项
                bili.freedom07 = h.GetValue<string>("freedom07", ""); //自由项
                bili.freedom08 = h.GetValue<string>("freedom08", ""); //自由项
                bili.freedom09 = h.GetValue<string>("freedom09", ""); //自由项
                bili.freedom10 = h.GetValue<string>("freedom10", ""); //自由项
                bili.freedom11 = h.GetValue<string>("freedom11", ""); //自由项
                bili.freedom12 = h.GetValue<string>("freedom12", ""); //自由项
                bili.freedom13 = h.GetValue<string>("freedom13", ""); //自由项
                bili.freedom14 = h.GetValue<double>("freedom14", 0); //自由项
                bili.freedom15 = h.GetValue<double>("freedom15", 0); //自由项
                bili.freedom16 = h.GetValue<double>("freedom16", 0);//自由项

                bili.freedomdatedif = h.GetValue<int>("freedomdatedif", 0);  
                bili.detailsign = h.GetValue<int>("detailsign", 0);
                bili.todate = h.GetValue<string>("todate", ""); 

                // usedtype and pdetail are not read from the reply: every loaded row gets 1 and 0.
                bili.usedtype = 1;
                bili.pdetail = 0;

                FBillData.Details.Add(bili);
            }
        }
    }
}
