/*
 * Menu handlers implementing IMenu, each of which builds a fresh HashObject of page parameters
 * from the caller's MenuParameters and hands it to a page or report loader. Bill handlers set a
 * voucher type number, TBillOpenType.FormMenu and the permission string, then open a bill page
 * under the IndustryTrade folder with PageManager.ShowPage. Query and product-detail handlers pass
 * the parameters to MenuFunc.LoadDynamicCondReport. Statistics, follow-up and customer/salesperson
 * detail handlers instead build a ReportQueryCondition over a new TBasicParams and pass one of its
 * conditions to MenuFunc.LoadMenuMul. The handlers share no state, and each call depends only on
 * the parameters it receives.
 */
using System;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Carpa.Collections;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary;
using CommonClient.CommonBox;
namespace EvdaLix.MenuRegister.SaleManage
{
    #region 单据相关菜单

    /// <summary>
    /// 新建销售报价单
    /// </summary>
    public class BillSaleOfferMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// A new parameter object is built on each call, so nothing carries over between opens.
        /// string.Format puts "IndustryTrade" into {0}, which gives the path
        /// "IndustryTrade/SaleManage/Bills/BillSaleOffer.gaml".
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {

            IHashObject hashObj = new HashObject();
            // vchtype tells the bill page which voucher type to create. Among the simple bill
            // handlers in this file, only this number and the page path change.
            hashObj["vchtype"] = 143;
            // Every bill handler in this file passes this same open type, so the pages can tell
            // that the bill was opened from a menu entry.
            hashObj["BillOpenType"] = TBillOpenType.FormMenu;
            // The permission string is read from parameters.LoadParams, so a null parameters or
            // LoadParams throws here, before any page is shown.
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/SaleManage/Bills/BillSaleOffer.gaml", "IndustryTrade"), hashObj);
        }

        #endregion
    }

    /// <summary>
    /// 新建销售订单
    /// </summary>
    public class BillSaleOrderMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Same steps as the quote handler, with voucher type 151 and the BillSaleOrder page.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {

            IHashObject hashObj = new HashObject();
            hashObj["vchtype"] = 151;
            hashObj["BillOpenType"] = TBillOpenType.FormMenu;
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/SaleManage/Bills/BillSaleOrder.gaml", "IndustryTrade"), hashObj);
        }

        #endregion
    }

    /// <summary>
    /// 新建销售发货单
    /// </summary>
    public class BillSaleMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Same steps as the quote handler, with voucher type 11 and the BillSale page.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {

            IHashObject hashObj = new HashObject();
            hashObj["vchtype"] = 11;
            hashObj["BillOpenType"] = TBillOpenType.FormMenu;
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/SaleManage/Bills/BillSale.gaml", "IndustryTrade"), hashObj);

        }

        #endregion
    }

    /// <summary>
    /// 新建销售退货单
    /// </summary>
    public class BillSaleBackMenu : IMenu
    {
        /// <summary>
        /// This class has no IMenu region, but its body follows the same pattern, with voucher type
        /// 45 and the BillSaleBack page.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject hashObj = new HashObject();
            hashObj["vchtype"] = 45;
            hashObj["BillOpenType"] = TBillOpenType.FormMenu;
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/SaleManage/Bills/BillSaleBack.gaml", "IndustryTrade"), hashObj);
        }
    }

    /// <summary>
    /// 新建委托代销发货单
    /// </summary>
    public class BillCommissionMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// 新建委托代销发货单
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            // The commission bill handlers (types 25, 26, 30, 50 and 32) all follow this block,
            // and each opens the page whose name matches its class.
            IHashObject hashObj = new HashObject();
            hashObj["vchtype"] = 25;
            hashObj["BillOpenType"] = TBillOpenType.FormMenu;
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/SaleManage/Bills/BillCommission.gaml", "IndustryTrade"), hashObj);
        }

        #endregion
    }

    /// <summary>
    /// 新建委托代销结算单
    /// </summary>
    public class BillCommissionSettleMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// 新建委托代销结算单
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject hashObj = new HashObject();
            hashObj["vchtype"] = 26;
            hashObj["BillOpenType"] = TBillOpenType.FormMenu;
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/SaleManage/Bills/BillCommissionSettle.gaml", "IndustryTrade"), hashObj);
        }

        #endregion
    }

    /// <summary>
    /// 新建委托代销退货单
    /// </summary>
    public class BillCommissionBackMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// 新建委托代销退货单
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject hashObj = new HashObject();
            hashObj["vchtype"] = 30;
            hashObj["BillOpenType"] = TBillOpenType.FormMenu;
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/SaleManage/Bills/BillCommissionBack.gaml", "IndustryTrade"), hashObj);
        }

        #endregion
    }

    /// <summary>
    /// 新建特价销售单
    /// </summary>
    public class BillCommissionPriceMenu : IMenu
    {

        #region IMenu 成员

        /// <summary>
        /// 新建特价销售单
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            // The summary says special-price sales bill, but the page opened is
            // BillCommissionPrice, with voucher type 50.
            IHashObject hashObj = new HashObject();
            hashObj["vchtype"] = 50;
            hashObj["BillOpenType"] = TBillOpenType.FormMenu;
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/SaleManage/Bills/BillCommissionPrice.gaml", "IndustryTrade"), hashObj);
        }

        #endregion
    }

    /// <summary>
    /// 新建商业调价单
    /// </summary>
    public class BillCommissionChangePriceMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// 新建修改价格单
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            // The class summary and the method summary name this bill differently. The code opens
            // BillCommissionChangePrice with voucher type 32.
            IHashObject hashObj = new HashObject();
            hashObj["vchtype"] = 32;
            hashObj["BillOpenType"] = TBillOpenType.FormMenu;
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/SaleManage/Bills/BillCommissionChangePrice.gaml", "IndustryTrade"), hashObj);
        }

        #endregion

    }

    /// <summary>
    /// 新建销售发票
    /// </summary>
    public class BillSaleInvoiceMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// A modal chooser is shown first, titled to ask for the invoicing mode and offering 按单据
        /// and 按存货. The invoice page is opened only from the chooser's Ok handler, not directly by
        /// this method.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            MultiRadioBoxAction queryform = new MultiRadioBoxAction(new String[] { "按单据", "按存货" });
            queryform.PageParams["title"] = "请选择开票方式";
            queryform.Form.ShowModal();
            // The lambda captures parameters and queryform, so the permission string and the
            // chooser's result are read when Ok fires, not when LoadMenu returns.
            queryform.Form.Ok += (sender, e) =>
            {
                IHashObject hashObj = new HashObject();
                hashObj["vchtype"] = 81;
                hashObj["BillOpenType"] = TBillOpenType.FormMenu;
                hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
                // billtypemode takes the Int32 that the chooser form stored under "result", which
                // tells the invoice page which option was picked. GetValue<Int32> is used because
                // the value must be an integer mode.
                hashObj["billtypemode"] = queryform.Form.PageParams.GetValue<Int32>("result");
                PageManager.ShowPage(string.Format("{0}/SaleManage/Bills/BillSaleInvoice.gaml", "IndustryTrade"), hashObj);
            };
        }

        #endregion
    }

    #endregion

    #region 销售报价

    /// <summary>
    /// 销售报价单查询
    /// </summary>
    public class BillSaleOfferQueryMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Only the permission string is passed. The caption, the page path and the two trailing
        /// false flags go straight to LoadDynamicCondReport, which builds the condition form
        /// itself.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;

            // The caption is 销售报价单查询, but the report page opened is BillSaleQuery.gaml.
            MenuFunc.LoadDynamicCondReport("销售报价单查询", true,
                string.Format("{0}/SaleManage/Report/BillSaleQuery.gaml", "IndustryTrade"),
                hashObj, parameters.LoadParams, false, false);

        }

        #endregion
    }

    /// <summary>
    /// 销售报价明细表
    /// </summary>
    public class BillSaleOfferDetailMenu : IMenu
    {

        #region IMenu 成员

        /// <summary>
        /// This follows the quote query handler, with a different caption and the BillSaleDetail
        /// page. The flags are the same.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;

            MenuFunc.LoadDynamicCondReport("销售报价明细表", true,
                string.Format("{0}/SaleManage/Report/BillSaleDetail.gaml", "IndustryTrade"),
                hashObj, parameters.LoadParams, false, false);
        }

        #endregion
    }

    #endregion

    #region 销售订单
    /// <summary>
    /// 销售订单统计表表
    /// </summary>
    public class SaleVchOrderStatMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// No parameter object is built here. LoadOrderMul gets the mode "S", the stat page, the
        /// permission context in LoadParams, and a trailing integer of 0.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            MenuFunc.LoadOrderMul("S",
                string.Format("{0}/SaleManage/Report/VchOrderStat.gaml", "IndustryTrade"),
                true, parameters.LoadParams, false, 0);
        }

        #endregion
    }

    /// <summary>
    /// 销售订单统计表(按业务关系)
    /// </summary>
    public class SaleVchOrderStatBillDetailMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// This calls the same loader as the order stat handler, with a trailing integer of 2 and
        /// the bill-detail page. Only these two arguments differ.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            MenuFunc.LoadOrderMul("S",
                string.Format("{0}/SaleManage/Report/VchOrderStatBillDetail.gaml", "IndustryTrade"),
                true, parameters.LoadParams, false, 2);
        }

        #endregion
    }

    /// <summary>
    /// 销售订单查询
    /// </summary>
    public class SaleVchOrderQueryMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // cMode "S" is the same letter the order stat handlers pass to LoadOrderMul, so the
            // shared VchOrderQuery page knows it is in sales mode.
            hashObj["cMode"] = "S";

            MenuFunc.LoadDynamicCondReport("销售订单查询", true,
                string.Format("{0}/SaleManage/Report/VchOrderQuery.gaml", "IndustryTrade"),
                hashObj, parameters.LoadParams, false, false);

        }

        #endregion
    }

    /// <summary>
    /// 销售订单跟踪表
    /// </summary>
    public class SaleOrderFollowQueryMenu : IMenu
    {

        #region IMenu 成员

        /// <summary>
        /// The ReportQueryCondition is built over a new TBasicParams, so each open starts from
        /// default condition values. SaleOrderFollowCondition supplies the condition that goes to
        /// LoadMenuMul.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams beginParams = new TBasicParams();
            ReportQueryCondition paramsFactory = new ReportQueryCondition(beginParams);

            IHashObject paramObj = new HashObject();
            paramObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // All four type ids start as "00000". This is the same initial value that the
            // statistics handlers below give to their own single type id.
            paramObj["CTypeId"] = "00000";
            paramObj["DTypeId"] = "00000";
            paramObj["ETypeId"] = "00000";
            paramObj["PTypeId"] = "00000";

            // The trailing flag is false here and in the customer and salesperson detail handlers.
            // All the sales statistics handlers pass true.
            MenuFunc.LoadMenuMul(paramsFactory.SaleOrderFollowCondition(),
               string.Format("{0}/SaleManage/Report/SaleOrderFollow.gaml", "IndustryTrade"),
               paramObj, parameters.LoadParams, false);
        }

        #endregion
    }

    #endregion

    #region 销售统计

    /// <summary>
    /// 商品销售统计
    /// </summary>
    public class PtypeSaleArrangeMentPostMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// The letter passed to SellGatherCondition always matches cMode. It is P here, and B, E,
        /// D, H and K in the handlers below, so change both together.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams beginParams = new TBasicParams();
            ReportQueryCondition paramsFactory = new ReportQueryCondition(beginParams);

            IHashObject paramObj = new HashObject();
            paramObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            paramObj["cMode"] = "P";
            paramObj["PTypeId"] = "00000";
            // ZTypeId starts empty and ShowAll starts as the string "0". The area handler instead
            // sets ZTypeId to "00000" and ShowAll to a bool.
            paramObj["ZTypeId"] = "";
            paramObj["ShowAll"] = "0";

            MenuFunc.LoadMenuMul(paramsFactory.SellGatherCondition("P"),
               string.Format("{0}/SaleManage/Report/PTypeSaleArrangeMentPost.gaml", "IndustryTrade"),
               paramObj, parameters.LoadParams, true);
        }

        #endregion
    }

    /// <summary>
    /// 客户销售统计
    /// </summary>
    public class CtypeSaleArrangeMentPostMenu : IMenu
    {
         #region IMenu 成员

        /// <summary>
        /// Same as the product statistics handler, using mode B and the BTypeSaleArrangeMentPost
        /// page.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams beginParams = new TBasicParams();
            ReportQueryCondition paramsFactory = new ReportQueryCondition(beginParams);

            IHashObject paramObj = new HashObject();
            paramObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // The mode letter is "B", but the id key is CTypeId. The letter and the key name do
            // not share an initial, so keep them paired by hand.
            paramObj["cMode"] = "B";
            paramObj["CTypeId"] = "00000";
            paramObj["ZTypeId"] = "";
            paramObj["ShowAll"] = "0";

            MenuFunc.LoadMenuMul(paramsFactory.SellGatherCondition("B"),
               string.Format("{0}/SaleManage/Report/BTypeSaleArrangeMentPost.gaml", "IndustryTrade"),
               paramObj, parameters.LoadParams, true);
        }

        #endregion
    }
    
    /// <summary>
    /// 业务员销售统计
    /// </summary>
    public class EtypeSaleArrangeMentPostMenu : IMenu
    {

        #region IMenu 成员

        /// <summary>
        /// Same as the product statistics handler, using mode E, the ETypeId key and the
        /// ETypeSaleArrangeMentPost page.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams beginParams = new TBasicParams();
            ReportQueryCondition paramsFactory = new ReportQueryCondition(beginParams);

            IHashObject paramObj = new HashObject();
            paramObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            paramObj["cMode"] = "E";
            paramObj["ETypeId"] = "00000";
            paramObj["ZTypeId"] = "";
            paramObj["ShowAll"] = "0";

            MenuFunc.LoadMenuMul(paramsFactory.SellGatherCondition("E"),
               string.Format("{0}/SaleManage/Report/ETypeSaleArrangeMentPost.gaml", "IndustryTrade", true),
               paramObj, parameters.LoadParams, true);
        }

        #endregion
    }

    /// <summary>
    /// 部门销售统计
    /// </summary>
    public class DtypeSaleArrangeMentPostMenu : IMenu
    {

        #region IMenu 成员

        /// <summary>
        /// Same as the product statistics handler, using mode D, the DTypeId key and the
        /// DTypeSaleArrangeMentPost page.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams beginParams = new TBasicParams();
            ReportQueryCondition paramsFactory = new ReportQueryCondition(beginParams);

            IHashObject paramObj = new HashObject();
            paramObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            paramObj["cMode"] = "D";
            paramObj["DTypeId"] = "00000";
            paramObj["ZTypeId"] = "";
            paramObj["ShowAll"] = "0";

            MenuFunc.LoadMenuMul(paramsFactory.SellGatherCondition("D"),
               string.Format("{0}/SaleManage/Report/DTypeSaleArrangeMentPost.gaml", "IndustryTrade", true),
               paramObj, parameters.LoadParams, true);
        }

        #endregion
    }


    /// <summary>
    /// 品牌销售统计
    /// </summary>
    public class BrandSaleArrangeMentPostMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Same as the product statistics handler, using mode H and the HTypeSaleArrangeMentPost
        /// page.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams beginParams = new TBasicParams();
            ReportQueryCondition paramsFactory = new ReportQueryCondition(beginParams);

            IHashObject paramObj = new HashObject();
            paramObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            paramObj["cMode"] = "H";
            // The id key here is BrandTypeId, not an H-prefixed key, even though the mode and the
            // page both use H.
            paramObj["BrandTypeId"] = "00000";
            paramObj["ZTypeId"] = "";
            paramObj["ShowAll"] = "0";

            MenuFunc.LoadMenuMul(paramsFactory.SellGatherCondition("H"),
               string.Format("{0}/SaleManage/Report/HTypeSaleArrangeMentPost.gaml", "IndustryTrade", true),
               paramObj, parameters.LoadParams, true);
        }

        #endregion
    }



    /// <summary>
    /// 供应商销售统计
    /// </summary>
    public class KtypeSaleArrangeMentPostMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Same as the product statistics handler, using mode K, the KTypeId key and the
        /// KTypeSaleArrangeMentPost page.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams beginParams = new TBasicParams();
            ReportQueryCondition paramsFactory = new ReportQueryCondition(beginParams);

            IHashObject paramObj = new HashObject();
            paramObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            paramObj["cMode"] = "K";
            paramObj["KTypeId"] = "00000";
            paramObj["ZTypeId"] = "";
            paramObj["ShowAll"] = "0";

            MenuFunc.LoadMenuMul(paramsFactory.SellGatherCondition("K"),
               string.Format("{0}/SaleManage/Report/KTypeSaleArrangeMentPost.gaml", "IndustryTrade", true),
               paramObj, parameters.LoadParams, true);
        }

        #endregion
    }

    /// <summary>
    /// 大区区域销售统计
    /// </summary>
    public class AreaAreaSaleStatusQueryMenu : IMenu
    {

        #region IMenu 成员

        /// <summary>
        /// AreaSellGatherCondition takes no mode letter, so cMode "G" and lMode "0" in paramObj are
        /// the only mode settings the area page receives.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams beginParams = new TBasicParams();
            ReportQueryCondition paramsFactory = new ReportQueryCondition(beginParams);

            IHashObject paramObj = new HashObject();
            paramObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            paramObj["cMode"] = "G";
            paramObj["lMode"] = "0";
            paramObj["ZTypeId"] = "00000";
            paramObj["ShowAll"] = true;   //区分按大区区域统计和按省份统计
            
            MenuFunc.LoadMenuMul(paramsFactory.AreaSellGatherCondition(),
               string.Format("{0}/SaleManage/Report/AreaSaleStatusQuery.gaml", "IndustryTrade"),
               paramObj, parameters.LoadParams, true);
        }

        #endregion
    }

    #endregion

    #region 销售明细表
    #region 销售明细表
    /// <summary>
    /// 商品销售明细
    /// </summary>
    public class PtypeGoodsDetailMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// This opens the same PTypeSaleDetail page as the customer and salesperson detail
        /// handlers, but through LoadDynamicCondReport rather than LoadMenuMul. The three handlers
        /// differ in cMode: P, B and E.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // lMode "0" is set the same way in all three detail handlers and in the area
            // statistics handler.
            hashObj["lMode"] = "0";
            hashObj["cMode"] = "P";
            hashObj["Custom1"] = "4"; //业务类型：原来设置在后台VchKindOut属性

            MenuFunc.LoadDynamicCondReport("销售明细表", true,
                string.Format("{0}/SaleManage/Report/PTypeSaleDetail.gaml", "IndustryTrade"),
                hashObj, parameters.LoadParams, true, false);
        }

        #endregion
    }

    /// <summary>
    /// 客户销售明细
    /// </summary>
    public class CtypeGoodsDetailMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// The condition comes from ReportQueryCondition, and the page is PTypeSaleDetail, the same
        /// page the product detail opens.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams beginParams = new TBasicParams();
            ReportQueryCondition paramsFactory = new ReportQueryCondition(beginParams);

            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            hashObj["lMode"] = "0";
            hashObj["cMode"] = "B";
            hashObj["Custom1"] = "4"; //业务类型：原来设置在后台VchKindOut属性
            // SellPtypeDetailCondition takes no mode letter. cMode is the only thing that
            // separates this report from the salesperson one.
            MenuFunc.LoadMenuMul(paramsFactory.SellPtypeDetailCondition(),
               string.Format("{0}/SaleManage/Report/PTypeSaleDetail.gaml", "IndustryTrade"),
               hashObj, parameters.LoadParams, false);
        }
        #endregion
    }

    /// <summary>
    /// 业务员销售明细
    /// </summary>
    public class EtypeGoodsDetailMenu : IMenu
    {

        #region IMenu 成员

        /// <summary>
        /// This is identical to the customer detail handler except that cMode is "E".
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams beginParams = new TBasicParams();
            ReportQueryCondition paramsFactory = new ReportQueryCondition(beginParams);

            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            hashObj["lMode"] = "0";
            hashObj["cMode"] = "E";
            hashObj["Custom1"] = "4"; //业务类型：原来设置在后台VchKindOut属性
            MenuFunc.LoadMenuMul(paramsFactory.SellPtypeDetailCondition(),
               string.Format("{0}/SaleManage/Report/PTypeSaleDetail.gaml", "IndustryTrade"),
               hashObj, parameters.LoadParams, false);
        }

        #endregion
    }
    #endregion
    #endregion
}
