/*
 * Holds the program-wide groups of bill type numbers: integer constants name each bill type, and
 * static integer lists record which types share a behaviour, such as using several warehouses,
 * refusing drafts or showing stock. The lists start empty and are filled only when IniVchTypeList
 * runs, so that call must come before any property is read. IniVchTypeList calls one private
 * initializer per list, and each initializer touches only its own list. The properties hand out
 * the same list objects that the initializers fill. A reference taken before initialization
 * therefore sees the values once IniVchTypeList has run.
 */
using System.Collections.Generic;

namespace ClientCommonLibrary.Bills.Common
{
    /// <summary>
    /// All state is static and shared by every caller in the process. Nothing here locks, so
    /// initialization and any reads of the lists share no synchronization.
    /// </summary>
    public class BillBasicConfig
    {
        #region 私有变量

        /// <summary>
        /// Every list field is created once here and never reassigned. The initializers only call
        /// Clear and Add on these objects, so references already handed out by the properties stay
        /// valid.
        /// </summary>
        private static List<int> pgoodsvchtypes = new List<int>();
        private static List<int> canusemultistockvchtypes = new List<int>();
        private static List<int> canuseqtyzerovchtypes = new List<int>();
        private static List<int> pfootvchtypes = new List<int>();
        private static List<int> dontsavedraftvchtypes = new List<int>();
        private static List<int> rightmodifypricevchtypes = new List<int>();
        private static List<int> dynamicpricebitvchtypes = new List<int>();
        private static List<int> invoicevchtypes = new List<int>();
        private static List<int> costviewvchtypes = new List<int>();
        private static List<int> onlytotalvchtypes = new List<int>();
        private static List<int> autobuildsummaryvchtypes = new List<int>();
        private static List<int> allnoncalcvchtypes = new List<int>();
        private static List<int> allshowqtyvchtypes = new List<int>();
        private static List<int> dontrefreshaccountvchtypes = new List<int>();
        private static List<int> maingridcansortvchtypes = new List<int>();
        private static List<int> othergridcansortvchtypes = new List<int>();
        /// <summary>
        /// Unlike the other fields, this one and the next have no "vchtypes" suffix, but they hold
        /// bill type numbers in the same way.
        /// </summary>
        private static List<int> allmaingridshowptypeinfotip = new List<int>();
        private static List<int> allothergridshowptypeinfotip = new List<int>();
        private static List<int> allnoauditingvchtypes = new List<int>();
        private static List<int> allinivchtypes = new List<int>();
        private static List<int> allmaingridinserialnovchtypes = new List<int>();
        private static List<int> allothergridinserialnovchtypes = new List<int>();
        private static List<int> allshowgoodsstockvchtypes = new List<int>();
        private static List<int> allmaingridprintptypeimagevchtypes = new List<int>();
        private static List<int> allothergridprintptypeimagevchtypes = new List<int>();
        private static List<int> nonshowloadbillvchtypes = new List<int>();
        private static List<int> allgiftsvchtypes = new List<int>();
        private static List<int> allshowhistorypricevchtypes = new List<int>();
        #endregion

        #region 单据类型枚举

        /// <summary>
        /// 销售单据类型
        /// </summary>
        public const int Sale_Vchtype = 11;

        /// <summary>
        /// 销售退货
        /// </summary>
        public const int Saleback_Vchtype = 45;

        /// <summary>
        /// 采购单据
        /// </summary>
        public const int Buy_Vchtype = 34;

        /// <summary>
        /// 采购退货
        /// </summary>
        public const int Buyback_Vchtype = 6;

        /// <summary>
        /// 送货单 146
        /// </summary>
        public const int Buy_Send_Check = 146;

        /// <summary>
        /// 请购单	采购订单	销售订单	报价单	
        /// </summary>
        public const int Buy_QMCheck = 147;

        /// <summary>
        /// 调价单 
        /// </summary>
        public const int Price_Allot_Vchtype = 21;

        /// <summary>
        /// 变价单 
        /// </summary>
        public const int Change_Price_Vchtype = 57;

        /// <summary>
        /// 报损单
        /// </summary>
        public const int Lose_Vchtype = 9;

        /// <summary>
        /// 报溢单
        /// </summary>
        public const int Get_Vchtype = 14;

        /// <summary>
        /// 入库单
        /// </summary>
        public const int Inlib_Vchtype = 140;

        /// <summary>
        /// 出库单
        /// </summary>
        public const int Outlib_Vchtype = 141;

        /// <summary>
        /// 费用单
        /// </summary>
        public const int Expense_Vchtype = 36;

        /// <summary>
        /// 其它收入单
        /// </summary>
        public const int Other_Income_Vchtype = 93;

        /// <summary>
        /// 货币转账单
        /// </summary>
        public const int Money_Change_Vchtype = 77;

        /// <summary>
        /// 收款单
        /// </summary>
        public const int Gathering_Vchtype = 4;

        /// <summary>
        /// 付款单
        /// </summary>
        public const int Payment_Vchtype = 66;

        /// <summary>
        /// 代销入单据
        /// </summary>
        public const int Commission_Vchtype = 25;

        /// <summary>
        /// 代销结算单
        /// </summary>
        public const int Commission_Js_Vchtype = 26;

        /// <summary>
        /// 代销退货单
        /// </summary>
        public const int Commission_Back_Vchtype = 30;

        /// <summary>
        /// 更新代销价
        /// </summary>
        public const int Commission_Price_Vchtype = 50;

        /// <summary>
        /// 调整代销价
        /// </summary>
        public const int Commission_Change_Price_Vchtype = 32;

        /// <summary>
        /// 采购费用单
        /// </summary>
        public const int Buy_Fee_Vchtype = 37;

        /// <summary>
        /// 采购费用分摊
        /// </summary>
        public const int Buy_Expensesallot_Vchtype = 38;

        /// <summary>
        /// 销售物流发票
        /// </summary>
        public const int Invoice_Salebill = 81;

        /// <summary>
        /// 采购物流发票
        /// </summary>
        public const int Invoice_Buybill = 82;

        /// <summary>
        /// 物流核销
        /// </summary>
        public const int Wlhx_Vchtype = 83;

        /// <summary>
        /// 生产加工单
        /// </summary>
        public const int Produce_Vchtype = 16;

        /// <summary>
        /// 拆分费用单
        /// </summary>
        public const int SplitExpenseAllot_Vchtype = 19;

        /// <summary>
        /// 借款单
        /// </summary>
        public const int Loan_Vchtype = 144;

        /// <summary>
        /// 费用冲销单
        /// </summary>
        public const int Expensewipeout_Vchtype = 145;

        /// <summary>
        /// 请采购单单据类型
        /// </summary>
        public const int Buy_Requisition_VchType = 142;

        /// <summary>
        /// 报价单单据类型
        /// </summary>
        public const int Sale_Offer_VchType = 143;

        /// <summary>
        /// 盘点批次
        /// </summary>
        public const int Count_Vchtype = 125;

        /// <summary>
        /// 采购订单
        /// </summary>
        public const int Order_Buy_Vchtype = 150;

        /// <summary>
        /// 销售订单
        /// </summary>
        public const int Order_Sale_Vchtype = 151;

        /// <summary>
        /// 入暂估入库单
        /// </summary>
        public const int Instock_Value_Vchtype = 161;

        /// <summary>
        /// 先款后货入库
        /// </summary>
        public const int Factstock_Inlib_Vchtype = 46;

        /// <summary>
        /// 先款后货出库
        /// </summary>
        public const int Factstock_Outlib_Vchtype = 47;

        /// <summary>
        /// 先款后货拨货 
        /// </summary>
        public const int Factstock_Allot_Vchtype = 48;

        /// <summary>
        /// 期初商品库存
        /// </summary>
        public const int Ini_GoodsStock_VCHTYPE = 201;

        /// <summary>
        /// 期初先款后货库存
        /// </summary>
        public const int Ini_FactStock_VCHTYPE = 202;

        /// <summary>
        /// 期初代销库存
        /// </summary>
        public const int Ini_Commission_VCHTYPE = 203;

        /// <summary>
        /// 往来余额期初单
        /// </summary>
        public const int Ini_Settle_VCHTYPE = 204;

        #endregion

        #region 静态字段

        /// <summary>
        /// 商品单据类型集合
        /// </summary>
        public static List<int> PGoodsVchTypes
        {
            // Returns the live shared list, not a copy. Any Add or Remove by a caller changes what
            // every other caller sees, until IniVchTypeList rebuilds the list.
            get { return BillBasicConfig.pgoodsvchtypes; }
        }

        /// <summary>
        /// 可使用多仓库的单据类型集合
        /// </summary>
        public static List<int> CanUseMultiStockVchTypes
        {
            get
            {
                // Same pattern as the other properties: the returned list stays empty until
                // IniVchTypeList has run. Before that, a test such as Contains(11) returns false.
                return BillBasicConfig.canusemultistockvchtypes;
            }
        }

        /// <summary>
        /// 可以显示库存为0的商品单据组 
        /// </summary>
        public static List<int> CanUseQtyZeroVchTypes
        {
            get { return BillBasicConfig.canuseqtyzerovchtypes; }
        }

        /// <summary>
        /// 收、付款单据类型集合
        /// </summary>
        public static List<int> PFootVchTypes
        {
            get { return BillBasicConfig.pfootvchtypes; }
        }

        /// <summary>
        /// 不能保存为草稿的单据类型集合
        /// </summary>
        public static List<int> DontSaveToDraftVchtypes
        {
            get { return BillBasicConfig.dontsavedraftvchtypes; }
        }

        /// <summary>
        /// 单据类型有取想应价格权限列表
        /// </summary>
        public static List<int> RightModifyPriceVchtypes
        {
            get { return BillBasicConfig.rightmodifypricevchtypes; }
        }

        /// <summary>
        /// 单据类型有取动态库价格标志列表
        /// </summary>
        public static List<int> DynamicPriceBitVchtypes
        {
            get { return BillBasicConfig.dynamicpricebitvchtypes; }
        }

        /// <summary>
        /// 开票类型单据类型集合
        /// </summary>
        public static List<int> InvoiceVchtypes
        {
            get { return BillBasicConfig.invoicevchtypes; }
        }

        /// <summary>
        /// 查询成本价确认状态单据类型
        /// </summary>
        public static List<int> CostViewVchTypes
        {
            get { return BillBasicConfig.costviewvchtypes; }
        }

        /// <summary>
        /// 表尾合计只计算数量和金额不计算标准数量和基本数量的单据类型集合
        /// </summary>
        public static List<int> OnlyTotalVchTypes
        {
            // Reads the field without the class-name qualifier the other getters use. Both forms
            // refer to the same static field.
            get { return onlytotalvchtypes; }
        }

        /// <summary>
        /// 采购型单据类型
        /// </summary>
        public static List<int> AutoBuildSummaryVchTypes
        {
            get { return BillBasicConfig.autobuildsummaryvchtypes; }
        }

        /// <summary>
        /// 所有不参与计价的单据类型
        /// </summary>
        public static List<int> AllNoCalcVchTypes
        {
            get { return BillBasicConfig.allnoncalcvchtypes; }
        }

        /// <summary>
        /// 所有不能审核的单据类型
        /// </summary>
        public static List<int> AllNoAuditingVchTypes
        {
            get { return BillBasicConfig.allnoauditingvchtypes; }
        }

        /// <summary>
        /// 所有类型的期初单据类型
        /// </summary>
        public static List<int> AllIniVchTypes
        {
            get { return BillBasicConfig.allinivchtypes; }
        }

        /// <summary>
        /// 所有单据只显示数量列
        /// </summary>
        public static List<int> AllShowQtyVchTypes
        {
            get { return BillBasicConfig.allshowqtyvchtypes; }
        }

        /// <summary>
        /// 费用分摊不刷新有关帐款
        /// </summary>
        public static List<int> DontRefreshAccountVchTypes
        {
            get { return BillBasicConfig.dontrefreshaccountvchtypes; }
        }

        /// <summary>
        /// 明细行不杉序
        /// </summary>
        public static List<int> MainGridCantSortVchTypes
        {
            // The property name says "Cant" while the backing field says "cansort". The list holds
            // the numbers that IniMainGridCantSortVchTypes adds, which is only 83.
            get { return BillBasicConfig.maingridcansortvchtypes; }
        }

        /// <summary>
        /// 表尾不杉序
        /// </summary>
        public static List<int> OtherGridCantSortVchTypes
        {
            // Backed by othergridcansortvchtypes, which IniOtherGridCantSortVchTypes fills with
            // five values.
            get { return BillBasicConfig.othergridcansortvchtypes; }
        }

        /// <summary>
        /// 明细表显示商品详细信息的单据类型
        /// </summary>
        public static List<int> AllMainGridShowPtypeInfoTip
        {
            get { return BillBasicConfig.allmaingridshowptypeinfotip; }
        }

        /// <summary>
        /// 表尾显示商品详细信息的单据类型
        /// </summary>
        public static List<int> AllOtherGridShowPtypeInfoTip
        {
            get { return BillBasicConfig.allothergridshowptypeinfotip; }
        }

        /// <summary>
        /// 明细表有序列号的单据类型
        /// </summary>
        public static List<int> AllMainGridInSerialNoVchTypes
        {
            get { return BillBasicConfig.allmaingridinserialnovchtypes; }
        }

        /// <summary>
        /// 表尾有序列号的单据
        /// </summary>
        public static List<int> AllOtherGridInSerialNoVchTypes
        {
            get { return BillBasicConfig.allothergridinserialnovchtypes; }
        }

        /// <summary>
        /// 表尾明细显示货位及库存的单据
        /// </summary>
        public static List<int> AllShowGoodsStockVchTypes
        {
            get { return BillBasicConfig.allshowgoodsstockvchtypes; }
        }

        /// <summary>
        /// 明细行打印商品图片的单据类型
        /// </summary>
        public static List<int> AllMainGridPrintPtypeImageVchtypes
        {
            get { return BillBasicConfig.allmaingridprintptypeimagevchtypes; }
        }

        /// <summary>
        /// 表尾打印商品图片的单据类型
        /// </summary>
        public static List<int> AllOtherGridPrintPtypeImageVchtyhpes
        {
            // The property name is spelled "Vchtyhpes", so callers must use that exact spelling.
            // It returns the list filled by IniAllOtherGridPrintPtypeImageVchtypes.
            get { return BillBasicConfig.allothergridprintptypeimagevchtypes; }
        }

        /// <summary>
        /// 不要显示载入单据界面的单据类型集合
        /// </summary>
        public static List<int> NonShowLoadBillVchTypes
        {
            get { return BillBasicConfig.nonshowloadbillvchtypes; }
        }

        /// <summary>
        /// 所有单据都可录入赠品单据类型
        /// </summary>
        public static List<int> AllBillHaveGiftVchtypes
        {
            get { return BillBasicConfig.allgiftsvchtypes; }
        }

        /// <summary>
        /// 需要显示历史成本价单据类型 采购单据类型34、代销入单据类型25、销货退货单类型45、代销退货单30、销货销售单类型11、销售退货单测45、代销出30、代销结算26
        /// </summary>
        public static List<int> AllBillShowHistoryPriceVchtypes
        {
            // Returns the list built by IniAllBillShowHistoryPriceVchtypes. Read that method for
            // the values actually stored.
            get { return BillBasicConfig.allshowhistorypricevchtypes; }
        }

        #endregion

        #region 静态方法

        /// <summary>
        /// 初始化单据集合
        /// </summary>
        public static void IniVchTypeList()
        {
            // Each initializer fills only its own list and none reads another list, so the order
            // of these calls does not change any result. The lists that are cleared first get the
            // same contents on every run. The initializers without a Clear append their values
            // again on each call.
            BillBasicConfig.IniGoodsVchTypes();
            BillBasicConfig.IniMultiStockVchTypes();
            BillBasicConfig.IniUseQtyZeroVchTypes();
            BillBasicConfig.IniFootVchTypes();
            BillBasicConfig.IniDontSaveDraftVchTypes();
            BillBasicConfig.IniRightModifyPriceVchTypes();
            BillBasicConfig.IniDynamicPriceBitVchTypes();
            BillBasicConfig.IniInvoiceVchTypes();
            BillBasicConfig.IniCostViewVchTypes();
            BillBasicConfig.IniOnlyTtoalVchTypes();
            BillBasicConfig.IniAutoBuildSummaryVchTypes();
            BillBasicConfig.IniAllNoCalcVchTypes();
            BillBasicConfig.IniAllShowQtyVchTypes();
            BillBasicConfig.IniDontRefreshAccountVchTypes();
            BillBasicConfig.IniMainGridCantSortVchTypes();
            BillBasicConfig.IniOtherGridCantSortVchTypes();
            BillBasicConfig.IniAllMainGridShowPtypeInfo();
            BillBasicConfig.IniAllOtherGridShowPtypeInfo();
            BillBasicConfig.IniAllNoAuditingVchType();
            BillBasicConfig.IniAllIniVchtypes();
            BillBasicConfig.IniAllMainGridInSerialNoVchtypes();
            BillBasicConfig.IniAllOtherGridInSerialNoVchtypes();
            BillBasicConfig.IniAllShowGoodsStockVchtypes();
            BillBasicConfig.IniAllMainGridPrintPtypeImageVchtypes();
            BillBasicConfig.IniAllOtherGridPrintPtypeImageVchtypes();
            BillBasicConfig.IniNonShowLoadBillVchTypes();
            BillBasicConfig.IniAllBillHaveGiftVchtypes();
            BillBasicConfig.IniAllBillShowHistoryPriceVchtypes();
        }

        /// <summary>
        /// 初始化商品单据类型集合
        /// </summary>
        private static void IniGoodsVchTypes()
        {
            // Clearing first means a second IniVchTypeList call rebuilds this list instead of
            // appending to it. After any number of calls the list holds exactly the 12 values
            // below.
            pgoodsvchtypes.Clear();
            // The literals match constants declared above: 34 Buy_Vchtype, 11 Sale_Vchtype, 6
            // Buyback_Vchtype, 45 Saleback_Vchtype. The values that follow also appear as
            // constants, such as 140 and 141 for Inlib_Vchtype and Outlib_Vchtype.
            pgoodsvchtypes.Add(34);
            pgoodsvchtypes.Add(11);
            pgoodsvchtypes.Add(6);
            pgoodsvchtypes.Add(45);
            pgoodsvchtypes.Add(21);
            pgoodsvchtypes.Add(9);
            pgoodsvchtypes.Add(14);
            pgoodsvchtypes.Add(140);
            pgoodsvchtypes.Add(141);
            pgoodsvchtypes.Add(25);
            pgoodsvchtypes.Add(26);
            pgoodsvchtypes.Add(30);
        }

        /// <summary>
        /// 初始化多仓库单据类型集合
        /// </summary>
        private static void IniMultiStockVchTypes()
        {
            // Cleared first, like most lists here, so repeated initialization leaves the same 17
            // entries.
            canusemultistockvchtypes.Clear();

            //销售订单	销售类型单据	采购订单	采购类型单据	入暂估入库单	出入库单	生产加工单	先款后货出入库	期初商品库存	期初先款后货库存	往来余额期初单	代销入及退货

            canusemultistockvchtypes.Add(151);
            // The values follow the order of the Chinese comment above. 151 and 150 are the order
            // types Order_Sale_Vchtype and Order_Buy_Vchtype, and 161 is Instock_Value_Vchtype.
            canusemultistockvchtypes.Add(11);
            canusemultistockvchtypes.Add(45);
            canusemultistockvchtypes.Add(150);
            canusemultistockvchtypes.Add(34);
            canusemultistockvchtypes.Add(6);
            canusemultistockvchtypes.Add(161);
            canusemultistockvchtypes.Add(140);
            canusemultistockvchtypes.Add(141);
            canusemultistockvchtypes.Add(16);
            // 46 and 47 equal Factstock_Inlib_Vchtype and Factstock_Outlib_Vchtype.
            // Factstock_Allot_Vchtype (48) is not added.
            canusemultistockvchtypes.Add(46);
            canusemultistockvchtypes.Add(47);

            // Opening-balance group: 201, 202 and 204 are added, while Ini_Commission_VCHTYPE
            // (203) is left out of this list.
            canusemultistockvchtypes.Add(201);
            canusemultistockvchtypes.Add(202);
            canusemultistockvchtypes.Add(204);

            // 25 and 30 equal Commission_Vchtype and Commission_Back_Vchtype.
            // Commission_Js_Vchtype (26) is not in this list.
            canusemultistockvchtypes.Add(25);
            canusemultistockvchtypes.Add(30);
        }

        /// <summary>
        /// 初始化显示库存为0的商品的单据组 
        /// </summary>
        private static void IniUseQtyZeroVchTypes()
        {
            // Only four types end up here: 11, 45, 34 and 6, the sale, sale-return, buy and
            // buy-return constants.
            canuseqtyzerovchtypes.Clear();
            canuseqtyzerovchtypes.Add(11);
            canuseqtyzerovchtypes.Add(45);
            canuseqtyzerovchtypes.Add(34);
            canuseqtyzerovchtypes.Add(6);
        }

        /// <summary>
        /// 初始化收、付款单据集合
        /// </summary>
        private static void IniFootVchTypes()
        {
            // The resulting list holds 66 (Payment_Vchtype) and 4 (Gathering_Vchtype), in that
            // order.
            pfootvchtypes.Clear();
            pfootvchtypes.Add(66);
            pfootvchtypes.Add(4);
        }

        /// <summary>
        /// 初始化草稿单据类型集合
        /// </summary>
        private static void IniDontSaveDraftVchTypes()
        {
            // Cleared and refilled with 13 values. Several equal named constants: 57
            // Change_Price_Vchtype, 161 Instock_Value_Vchtype, 38 Buy_Expensesallot_Vchtype, 81–83
            // the logistics invoice and write-off types, 201–204 the opening-balance types, 146
            // Buy_Send_Check, 147 Buy_QMCheck and 32 Commission_Change_Price_Vchtype.
            dontsavedraftvchtypes.Clear();
            dontsavedraftvchtypes.Add(57);
            dontsavedraftvchtypes.Add(161);
            dontsavedraftvchtypes.Add(38);
            dontsavedraftvchtypes.Add(81);
            dontsavedraftvchtypes.Add(82);
            dontsavedraftvchtypes.Add(83);
            dontsavedraftvchtypes.Add(201);
            dontsavedraftvchtypes.Add(202);
            dontsavedraftvchtypes.Add(203);
            dontsavedraftvchtypes.Add(204);
            dontsavedraftvchtypes.Add(146);
            dontsavedraftvchtypes.Add(147);
            dontsavedraftvchtypes.Add(32);
        }

        /// <summary>
        /// 初始化单据类型有取想应价格权限集合
        /// </summary>
        private static void IniRightModifyPriceVchTypes()
        {
            // Nine types: both order types, buy and sale with their returns, 161, and the
            // commission in and return types 25 and 30.
            rightmodifypricevchtypes.Clear();
            rightmodifypricevchtypes.Add(150);
            rightmodifypricevchtypes.Add(151);
            rightmodifypricevchtypes.Add(11);
            rightmodifypricevchtypes.Add(45);
            rightmodifypricevchtypes.Add(34);
            rightmodifypricevchtypes.Add(6);
            rightmodifypricevchtypes.Add(161);
            rightmodifypricevchtypes.Add(25);
            rightmodifypricevchtypes.Add(30);
        }

        /// <summary>
        /// 初始化单据类型有取动态库价格标志集合
        /// </summary>
        private static void IniDynamicPriceBitVchTypes()
        {
            // Holds the same nine types as the previous list plus 26 (Commission_Js_Vchtype), 142
            // (Buy_Requisition_VchType) and 143 (Sale_Offer_VchType), for 12 entries.
            dynamicpricebitvchtypes.Clear();
            dynamicpricebitvchtypes.Add(150);
            dynamicpricebitvchtypes.Add(34);
            dynamicpricebitvchtypes.Add(6);
            dynamicpricebitvchtypes.Add(161);
            dynamicpricebitvchtypes.Add(151);
            dynamicpricebitvchtypes.Add(11);
            dynamicpricebitvchtypes.Add(45);
            dynamicpricebitvchtypes.Add(25);
            dynamicpricebitvchtypes.Add(30);
            dynamicpricebitvchtypes.Add(26);
            dynamicpricebitvchtypes.Add(142);
            dynamicpricebitvchtypes.Add(143);
        }

        /// <summary>
        /// 初始化开票单据类型集合
        /// </summary>
        private static void IniInvoiceVchTypes()
        {
            // Only the two logistics invoice types, 81 (Invoice_Salebill) and 82
            // (Invoice_Buybill).
            invoicevchtypes.Clear();
            invoicevchtypes.Add(81);
            invoicevchtypes.Add(82);
        }

        /// <summary>
        /// 初始化查询成本价确认状态单据类型
        /// </summary>
        private static void IniCostViewVchTypes()
        {
            // Nineteen types are added. 202 (Ini_FactStock_VCHTYPE) is absent, while 201, 203 and
            // 204 are present.
            costviewvchtypes.Clear();
            costviewvchtypes.Add(150);
            costviewvchtypes.Add(34);
            costviewvchtypes.Add(6);
            costviewvchtypes.Add(151);
            costviewvchtypes.Add(11);
            costviewvchtypes.Add(45);
            costviewvchtypes.Add(161);
            costviewvchtypes.Add(21);
            costviewvchtypes.Add(9);
            costviewvchtypes.Add(14);
            costviewvchtypes.Add(140);
            costviewvchtypes.Add(141);
            costviewvchtypes.Add(16);
            costviewvchtypes.Add(201);
            costviewvchtypes.Add(203);
            costviewvchtypes.Add(204);
            costviewvchtypes.Add(25);
            costviewvchtypes.Add(30);
            costviewvchtypes.Add(26);
        }

        /// <summary>
        /// Fills the list read through OnlyTotalVchTypes. The method name spells "Ttoal", and
        /// IniVchTypeList calls it by that spelling.
        /// </summary>
        private static void IniOnlyTtoalVchTypes()
        {
            // Results in five entries: buy, buy return, sale, sale return, then 201.
            onlytotalvchtypes.Clear();
            onlytotalvchtypes.Add(34);
            onlytotalvchtypes.Add(6);
            onlytotalvchtypes.Add(11);
            onlytotalvchtypes.Add(45);
            // Uses the constant instead of a literal. The value stored is still 201, so membership
            // tests with either form match.
            onlytotalvchtypes.Add(Ini_GoodsStock_VCHTYPE);
        }

        /// <summary>
        /// 初始化采购型单据类型单据类型集合
        /// </summary>
        private static void IniAutoBuildSummaryVchTypes()
        {
            // Cleared and refilled with 24 entries. Literals and named constants are mixed, but
            // each Add stores a plain int, so 57 added through Change_Price_Vchtype is the same as
            // a literal 57.
            autobuildsummaryvchtypes.Clear();
            autobuildsummaryvchtypes.Add(11);
            autobuildsummaryvchtypes.Add(45);
            autobuildsummaryvchtypes.Add(34);
            autobuildsummaryvchtypes.Add(6);
            autobuildsummaryvchtypes.Add(21);
            // Change_Price_Vchtype evaluates to 57.
            autobuildsummaryvchtypes.Add(Change_Price_Vchtype);
            autobuildsummaryvchtypes.Add(9);
            autobuildsummaryvchtypes.Add(14);
            autobuildsummaryvchtypes.Add(140);
            autobuildsummaryvchtypes.Add(141);
            autobuildsummaryvchtypes.Add(36);
            autobuildsummaryvchtypes.Add(93);
            autobuildsummaryvchtypes.Add(77);
            // 4 and 66 are the receipt and payment types, which also make up PFootVchTypes.
            autobuildsummaryvchtypes.Add(4);
            autobuildsummaryvchtypes.Add(66);
            autobuildsummaryvchtypes.Add(25);
            autobuildsummaryvchtypes.Add(26);
            autobuildsummaryvchtypes.Add(30);
            // These three constants are 50, 32 and 16, which are the commission price, commission
            // price change and production types.
            autobuildsummaryvchtypes.Add(Commission_Price_Vchtype);
            autobuildsummaryvchtypes.Add(Commission_Change_Price_Vchtype);
            autobuildsummaryvchtypes.Add(Produce_Vchtype);
            autobuildsummaryvchtypes.Add(150);
            autobuildsummaryvchtypes.Add(151);
            autobuildsummaryvchtypes.Add(161);
        }

        /// <summary>
        /// Builds the list returned by AllNoCalcVchTypes, covering the fee, income, transfer,
        /// logistics, receipt, payment and price-change bill types listed in the inline comments.
        /// </summary>
        private static void IniAllNoCalcVchTypes()
        {
            // Cleared first, so the contents do not grow across repeated IniVchTypeList calls.
            allnoncalcvchtypes.Clear();
            allnoncalcvchtypes.Add(37);//采购费用
            allnoncalcvchtypes.Add(36);//费用单
            allnoncalcvchtypes.Add(93);//其它收入单
            allnoncalcvchtypes.Add(77);//货币转账
            allnoncalcvchtypes.Add(83);//物流核销单
            allnoncalcvchtypes.Add(82);//采购物流发票
            allnoncalcvchtypes.Add(81);//销售物流发票
            allnoncalcvchtypes.Add(4);//收款单
            allnoncalcvchtypes.Add(66);//付款单
            allnoncalcvchtypes.Add(145);//费用冲消单
            allnoncalcvchtypes.Add(83);//物流核销单
            // The named constants here are 57, 50, 19, 147 and 32.
            allnoncalcvchtypes.Add(Change_Price_Vchtype);//变价单
            allnoncalcvchtypes.Add(Commission_Price_Vchtype);//更新代销价
            allnoncalcvchtypes.Add(SplitExpenseAllot_Vchtype);//拆分费用
            allnoncalcvchtypes.Add(Buy_QMCheck);//147是前面几张单据的综合查询，不参与计价
            allnoncalcvchtypes.Add(Commission_Change_Price_Vchtype);//调整代销价
        }

        /// <summary>
        /// Only the two expense allocation types: 38 (Buy_Expensesallot_Vchtype) and 19
        /// (SplitExpenseAllot_Vchtype).
        /// </summary>
        private static void IniAllShowQtyVchTypes()
        {
            allshowqtyvchtypes.Clear();
            allshowqtyvchtypes.Add(Buy_Expensesallot_Vchtype);
            allshowqtyvchtypes.Add(SplitExpenseAllot_Vchtype);
        }

        /// <summary>
        /// Seven types: buy and sale with their returns, 26 (Commission_Js_Vchtype), 144
        /// (Loan_Vchtype) and 145 (Expensewipeout_Vchtype).
        /// </summary>
        private static void IniDontRefreshAccountVchTypes()
        {
            dontrefreshaccountvchtypes.Clear();
            dontrefreshaccountvchtypes.Add(34);
            dontrefreshaccountvchtypes.Add(6);
            dontrefreshaccountvchtypes.Add(11);
            dontrefreshaccountvchtypes.Add(45);
            dontrefreshaccountvchtypes.Add(26);
            dontrefreshaccountvchtypes.Add(144);
            dontrefreshaccountvchtypes.Add(145);
        }

        /// <summary>
        /// Fills the list read through MainGridCantSortVchTypes.
        /// </summary>
        private static void IniMainGridCantSortVchTypes()
        {
            // After this runs the list holds a single value, 83 (Wlhx_Vchtype).
            maingridcansortvchtypes.Clear();
            maingridcansortvchtypes.Add(83);
        }

        /// <summary>
        /// Fills the list read through OtherGridCantSortVchTypes.
        /// </summary>
        private static void IniOtherGridCantSortVchTypes()
        {
            othergridcansortvchtypes.Clear();
            // Five entries: 4, 66, 38, 83 and 19, with SplitExpenseAllot_Vchtype stored as 19.
            othergridcansortvchtypes.Add(4);
            othergridcansortvchtypes.Add(66);
            othergridcansortvchtypes.Add(38);
            othergridcansortvchtypes.Add(83);
            othergridcansortvchtypes.Add(SplitExpenseAllot_Vchtype);
        }

        /// <summary>
        /// Fills the list read through AllMainGridShowPtypeInfoTip.
        /// </summary>
        private static void IniAllMainGridShowPtypeInfo()
        {
            // Fourteen types are added. Named constants resolve to 140, 141 and 16, which are the
            // in-stock, out-stock and production types.
            allmaingridshowptypeinfotip.Clear();
            allmaingridshowptypeinfotip.Add(11);
            allmaingridshowptypeinfotip.Add(45);
            allmaingridshowptypeinfotip.Add(34);
            allmaingridshowptypeinfotip.Add(6);
            allmaingridshowptypeinfotip.Add(21);
            allmaingridshowptypeinfotip.Add(9);
            allmaingridshowptypeinfotip.Add(14);
            allmaingridshowptypeinfotip.Add(Inlib_Vchtype);
            allmaingridshowptypeinfotip.Add(Outlib_Vchtype);
            allmaingridshowptypeinfotip.Add(25);
            allmaingridshowptypeinfotip.Add(Produce_Vchtype);
            allmaingridshowptypeinfotip.Add(150);
            allmaingridshowptypeinfotip.Add(151);
            allmaingridshowptypeinfotip.Add(161);
        }

        /// <summary>
        /// Fills the list read through AllOtherGridShowPtypeInfoTip. Its only value is 16
        /// (Produce_Vchtype).
        /// </summary>
        private static void IniAllOtherGridShowPtypeInfo()
        {
            allothergridshowptypeinfotip.Clear();
            allothergridshowptypeinfotip.Add(Produce_Vchtype);
        }

        /// <summary>
        /// Fills the list read through AllNoAuditingVchTypes.
        /// </summary>
        private static void IniAllNoAuditingVchType()
        {
            allnoauditingvchtypes.Clear();
            // Seven entries: the two logistics invoices, the four opening-balance types 201–204,
            // and 146 (Buy_Send_Check).
            allnoauditingvchtypes.Add(82);//采购物流发票
            allnoauditingvchtypes.Add(81);//销售物流发票
            allnoauditingvchtypes.Add(Ini_GoodsStock_VCHTYPE);
            allnoauditingvchtypes.Add(Ini_FactStock_VCHTYPE);
            allnoauditingvchtypes.Add(Ini_Commission_VCHTYPE);
            allnoauditingvchtypes.Add(Ini_Settle_VCHTYPE);
            allnoauditingvchtypes.Add(146);
        }
       
        /// <summary>
        /// Fills the list read through AllIniVchTypes with the four opening-balance constants, 201
        /// to 204.
        /// </summary>
        private static void IniAllIniVchtypes()
        {
            // There is no Clear call before these Adds. Each IniVchTypeList run appends all four
            // values again: after two runs Count is 8 and 201 appears twice, though a membership
            // test still gives the same answer.
            allinivchtypes.Add(Ini_GoodsStock_VCHTYPE);
            allinivchtypes.Add(Ini_FactStock_VCHTYPE);
            allinivchtypes.Add(Ini_Commission_VCHTYPE);
            allinivchtypes.Add(Ini_Settle_VCHTYPE);
        }

        /// <summary>
        /// Fills the list read through AllMainGridInSerialNoVchTypes with nine types.
        /// </summary>
        private static void IniAllMainGridInSerialNoVchtypes()
        {
            // No Clear here either, so repeated initialization appends these nine values once more
            // per run. 46 equals Factstock_Inlib_Vchtype, and the last two constants are 201 and
            // 202.
            allmaingridinserialnovchtypes.Add(45);
            allmaingridinserialnovchtypes.Add(34);
            allmaingridinserialnovchtypes.Add(14);
            allmaingridinserialnovchtypes.Add(140);
            allmaingridinserialnovchtypes.Add(30);
            allmaingridinserialnovchtypes.Add(161);
            allmaingridinserialnovchtypes.Add(46);
            allmaingridinserialnovchtypes.Add(Ini_GoodsStock_VCHTYPE);
            allmaingridinserialnovchtypes.Add(Ini_FactStock_VCHTYPE);
        }

        /// <summary>
        /// Fills the list read through AllOtherGridInSerialNoVchTypes.
        /// </summary>
        private static void IniAllOtherGridInSerialNoVchtypes()
        {
            // This is the single value 16, and it is appended again on every IniVchTypeList call
            // because the list is not cleared.
            allothergridinserialnovchtypes.Add(Produce_Vchtype);
        }

        /// <summary>
        /// Fills the list read through AllShowGoodsStockVchTypes.
        /// </summary>
        private static void IniAllShowGoodsStockVchtypes()
        {
            // Fifteen types, including 143 (Sale_Offer_VchType), which is absent from the
            // multi-warehouse list.
            allshowgoodsstockvchtypes.Clear();
            allshowgoodsstockvchtypes.Add(150);
            allshowgoodsstockvchtypes.Add(161);
            allshowgoodsstockvchtypes.Add(34);
            allshowgoodsstockvchtypes.Add(6);
            allshowgoodsstockvchtypes.Add(143);
            allshowgoodsstockvchtypes.Add(151);
            allshowgoodsstockvchtypes.Add(11);
            allshowgoodsstockvchtypes.Add(45);
            allshowgoodsstockvchtypes.Add(25);
            allshowgoodsstockvchtypes.Add(140);
            allshowgoodsstockvchtypes.Add(141);
            allshowgoodsstockvchtypes.Add(9);
            allshowgoodsstockvchtypes.Add(14);
            allshowgoodsstockvchtypes.Add(21);
            allshowgoodsstockvchtypes.Add(16);
        }

        /// <summary>
        /// 明细行打印商品图片的单据类型
        /// </summary>
        private static void IniAllMainGridPrintPtypeImageVchtypes()
        {
            // This list is not cleared before the Adds, so every IniVchTypeList run appends all 30
            // values again. On a first run it holds 30 entries, on a second 60.
            allmaingridprintptypeimagevchtypes.Add(11);//销售类型单据
            allmaingridprintptypeimagevchtypes.Add(45);//销售退货单
            allmaingridprintptypeimagevchtypes.Add(34);//采购类型单据
            allmaingridprintptypeimagevchtypes.Add(6);//采购退货单
            allmaingridprintptypeimagevchtypes.Add(146);//送货单
            allmaingridprintptypeimagevchtypes.Add(147);//专用汇总单据
            allmaingridprintptypeimagevchtypes.Add(21);//调价单
            allmaingridprintptypeimagevchtypes.Add(57);//变价单
            allmaingridprintptypeimagevchtypes.Add(9);//报损单
            allmaingridprintptypeimagevchtypes.Add(14);//报溢单
            // These constants stand for 140 and 141. The four Ini_ constants below add 201 to 204.
            allmaingridprintptypeimagevchtypes.Add(Inlib_Vchtype);
            allmaingridprintptypeimagevchtypes.Add(Outlib_Vchtype);
            allmaingridprintptypeimagevchtypes.Add(25);//代销入单据
            allmaingridprintptypeimagevchtypes.Add(26);//代销结算单
            allmaingridprintptypeimagevchtypes.Add(30);//代销退货单
            allmaingridprintptypeimagevchtypes.Add(50);//更新代销价
            allmaingridprintptypeimagevchtypes.Add(32);//调整代销价
            allmaingridprintptypeimagevchtypes.Add(16);//生产加工单
            allmaingridprintptypeimagevchtypes.Add(142);//请购单
            allmaingridprintptypeimagevchtypes.Add(143);//报价单
            allmaingridprintptypeimagevchtypes.Add(150);//采购订单
            allmaingridprintptypeimagevchtypes.Add(151);//销售订单
            allmaingridprintptypeimagevchtypes.Add(161);//暂估入库单
            allmaingridprintptypeimagevchtypes.Add(46);//先款后货入库
            allmaingridprintptypeimagevchtypes.Add(47);//先款后货出库
            allmaingridprintptypeimagevchtypes.Add(48);//先款后货拨货
            allmaingridprintptypeimagevchtypes.Add(Ini_GoodsStock_VCHTYPE);
            allmaingridprintptypeimagevchtypes.Add(Ini_FactStock_VCHTYPE);
            allmaingridprintptypeimagevchtypes.Add(Ini_Commission_VCHTYPE);
            allmaingridprintptypeimagevchtypes.Add(Ini_Settle_VCHTYPE);
        }

        /// <summary>
        /// 表尾打印商品图片的单据类型
        /// </summary>
        private static void IniAllOtherGridPrintPtypeImageVchtypes()
        {
            // Not cleared first, so the single value 16 is appended once per initialization run.
            allothergridprintptypeimagevchtypes.Add(Produce_Vchtype);
        }

        /// <summary>
        /// 不要显示载入单据界面的单据类型集合
        /// </summary>
        private static void IniNonShowLoadBillVchTypes()
        {
            // Cleared, then filled with 17 types.
            nonshowloadbillvchtypes.Clear();
            nonshowloadbillvchtypes.Add(37);//采购费用
            nonshowloadbillvchtypes.Add(38);//采购费用摊单
            nonshowloadbillvchtypes.Add(81);//销售物流发票
            nonshowloadbillvchtypes.Add(82);//采购物流发票
            nonshowloadbillvchtypes.Add(83);//物流核销单
            nonshowloadbillvchtypes.Add(46);//先款后货入库
            nonshowloadbillvchtypes.Add(47);//先款后货出库
            nonshowloadbillvchtypes.Add(48);//先款后货拨货
            nonshowloadbillvchtypes.Add(SplitExpenseAllot_Vchtype);//拆分费用
            nonshowloadbillvchtypes.Add(144);//借款单
            nonshowloadbillvchtypes.Add(145);//费用冲销单
            nonshowloadbillvchtypes.Add(Ini_GoodsStock_VCHTYPE);
            nonshowloadbillvchtypes.Add(Ini_FactStock_VCHTYPE);
            nonshowloadbillvchtypes.Add(Ini_Commission_VCHTYPE);
            nonshowloadbillvchtypes.Add(Ini_Settle_VCHTYPE);
            // These last two constants are 146 and 147, so the list ends with them after the
            // opening-balance types 201–204.
            nonshowloadbillvchtypes.Add(Buy_Send_Check);
            nonshowloadbillvchtypes.Add(Buy_QMCheck);
        }

        /// <summary>
        /// 所有单据都可录入赠品单据类型
        /// </summary>
        private static void IniAllBillHaveGiftVchtypes()
        {
            // Cleared, then filled with ten types, all added through named constants. These are
            // the two order types, buy and sale with their returns, 161, and the commission types
            // 25, 30 and 26.
            allgiftsvchtypes.Clear();
            allgiftsvchtypes.Add(Order_Buy_Vchtype);//采购订单类型
            allgiftsvchtypes.Add(Order_Sale_Vchtype);//销售订单类型
            allgiftsvchtypes.Add(Buy_Vchtype);//采购类型单据
            allgiftsvchtypes.Add(Buyback_Vchtype);//采购退货单
            allgiftsvchtypes.Add(Instock_Value_Vchtype);//暂估入库单
            allgiftsvchtypes.Add(Sale_Vchtype);//销售类型单据
            allgiftsvchtypes.Add(Saleback_Vchtype);//销售退货单
            allgiftsvchtypes.Add(Commission_Vchtype);//代销入单据
            allgiftsvchtypes.Add(Commission_Back_Vchtype);//代销退货单
            allgiftsvchtypes.Add(Commission_Js_Vchtype);//代销结算单
        }

        /// <summary>
        /// 需要显示历史成本价单据类型 采购单据类型34、代销入单据类型25、销货退货单类型45、代销退货单30、销货销售单类型11、销售退货单测45、代销出30、代销结算26
        /// </summary>
        private static void IniAllBillShowHistoryPriceVchtypes()
        {
            // Cleared and refilled with eleven entries. They are the ten types of
            // AllBillHaveGiftVchtypes, in the same order, with 143 (Sale_Offer_VchType) placed
            // before them.
            allshowhistorypricevchtypes.Clear();
            allshowhistorypricevchtypes.Add(Sale_Offer_VchType);//报价单
            allshowhistorypricevchtypes.Add(Order_Buy_Vchtype);//采购订单类型
            allshowhistorypricevchtypes.Add(Order_Sale_Vchtype);//销售订单类型
            allshowhistorypricevchtypes.Add(Buy_Vchtype);//采购类型单据
            allshowhistorypricevchtypes.Add(Buyback_Vchtype);//采购退货单
            allshowhistorypricevchtypes.Add(Instock_Value_Vchtype);//暂估入库单
            allshowhistorypricevchtypes.Add(Sale_Vchtype);//销售类型单据
            allshowhistorypricevchtypes.Add(Saleback_Vchtype);//销售退货单
            allshowhistorypricevchtypes.Add(Commission_Vchtype);//代销入单据
            allshowhistorypricevchtypes.Add(Commission_Back_Vchtype);//代销退货单
            allshowhistorypricevchtypes.Add(Commission_Js_Vchtype);//代销结算单
        }

        #endregion
    }
}
