/*
 * Defines the numeric bill type codes as constants and groups them into nine named static lists.
 * The lists are created empty and are shared by the whole process. IniVchTypeList fills them by
 * calling one helper per list. Each helper clears its list before adding, so calling
 * IniVchTypeList again rebuilds the lists rather than appending to them. Readers reach the lists
 * through static properties that return the same List<int> instances, so a membership test sees
 * whatever the last rebuild, or any caller's own edits, left there.
 */
using System.Collections.Generic;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// Not declared static, but every member is static, so instances carry no state.
    /// </summary>
    public class BillBasicConfig
    {

        /// <summary>
        /// readonly fixes only the reference. The contents stay empty until IniVchTypeList runs,
        /// and any code holding the list through its property can still change them.
        /// </summary>
        private static readonly List<int> rightmodifypricevchtypes = new List<int>();
        private static readonly List<int> costviewvchtypes = new List<int>();
        private static readonly List<int> allfactstockvchtypes = new List<int>();
        private static readonly List<int> allbillcheckkrightsvchtypes = new List<int>();
        private static readonly List<int> allbillcheckbrightsvchtypes = new List<int>();
        private static readonly List<int> allbillcheckdrightsvchtypes = new List<int>();
        private static readonly List<int> allbillcheckprightsvchtypes = new List<int>();
        private static readonly List<int> allbillcheckarightsvchtypes = new List<int>();
        private static readonly List<int> allnodraftvchtypes = new List<int>();

        /// <summary>
        /// The properties return the live list, not a copy. A caller that adds or removes an entry
        /// changes the set for every other reader until the next IniVchTypeList call restores it.
        /// </summary>
        public static List<int> RightModifyPriceVchtypes { get { return rightmodifypricevchtypes; } }

        public static List<int> CostViewVchTypes { get { return costviewvchtypes; } }
        public static List<int> AllFactStockVchTypes { get { return allfactstockvchtypes; } }
        public static List<int> AllBillCheckKrightsVchTypes { get { return allbillcheckkrightsvchtypes; } }
        public static List<int> AllBillCheckBrightsVchTypes { get { return allbillcheckbrightsvchtypes; } }
        public static List<int> AllBillCheckDrightsVchTypes { get { return allbillcheckdrightsvchtypes; } }
        public static List<int> AllBillCheckPrightsVchTypes { get { return allbillcheckprightsvchtypes; } }
        public static List<int> AllBillCheckArightsVchTypes { get { return allbillcheckarightsvchtypes; } }
        public static List<int> AllNoDraftVchTypes { get { return allnodraftvchtypes; } }
        /// <summary>
        /// These codes are const, so other assemblies compile the literal values into their own
        /// code, and a changed number here reaches them only after they are rebuilt. The lists
        /// below add entries by these names, so each number is written only once.
        /// </summary>
        public const int Sale_Vchtype = 11;
        public const int Saleback_Vchtype = 45;
        public const int Buy_Vchtype = 34;
        public const int Buyback_Vchtype = 6;
        /// <summary>
        /// Buy_Send_Check (146) and Buy_QMCheck (147) are grouped identically. Both are in
        /// AllBillCheckBrightsVchTypes, AllBillCheckDrightsVchTypes, AllBillCheckPrightsVchTypes
        /// and AllNoDraftVchTypes, and neither is in AllBillCheckKrightsVchTypes or
        /// CostViewVchTypes.
        /// </summary>
        public const int Buy_Send_Check = 146;
        public const int Buy_QMCheck =147;
        public const int Price_Allot_Vchtype = 21;
        public const int Change_Price_Vchtype = 57;
        public const int Lose_Vchtype = 9;
        public const int Get_Vchtype = 14;
        public const int Inlib_Vchtype = 140;
        public const int Outlib_Vchtype = 141;
        public const int Expense_Vchtype = 36;
        public const int Other_Income_Vchtype = 93;
        public const int Money_Change_Vchtype = 77;
        public const int Gathering_Vchtype = 4;
        public const int Payment_Vchtype = 66;
        public const int Commission_Vchtype = 25;
        public const int Commission_Js_Vchtype = 26;
        public const int Commission_Back_Vchtype = 30;
        public const int Commission_Price_Vchtype = 50;
        public const int Commission_Change_Price_Vchtype = 32;
        public const int Buy_Fee_Vchtype = 37;
        public const int Buy_Expensesallot_Vchtype = 38;
        public const int Invoice_Salebill = 81;
        public const int Invoice_Buybill = 82;
        public const int Wlhx_Vchtype = 83;
        public const int Produce_Vchtype = 16;
        public const int SplitExpenseAllot_Vchtype = 19;
        public const int Loan_Vchtype = 144;
        public const int Expensewipeout_Vchtype = 145;
        public const int Buy_Requisition_VchType = 142;
        public const int Sale_Offer_VchType = 143;
        public const int Count_Vchtype = 125;
        public const int Order_Buy_Vchtype = 150;
        public const int Order_Sale_Vchtype = 151;
        public const int Instock_Value_Vchtype = 161;
        public const int Factstock_Inlib_Vchtype = 46;
        public const int Factstock_Outlib_Vchtype = 47;
        public const int Factstock_Allot_Vchtype = 48;
        /// <summary>
        /// The Ini_ codes 201 to 204 lie above every other code here. All four are in
        /// AllNoDraftVchTypes, AllBillCheckDrightsVchTypes and AllBillCheckBrightsVchTypes.
        /// AllBillCheckKrightsVchTypes lacks 203, AllBillCheckPrightsVchTypes lacks 204, and
        /// AllFactStockVchTypes holds only 202.
        /// </summary>
        public const int Ini_GoodsStock_VCHTYPE = 201;
        public const int Ini_FactStock_VCHTYPE = 202;
        public const int Ini_Commission_VCHTYPE = 203;
        public const int Ini_Settle_VCHTYPE = 204;
        /// <summary>
        /// Builds all nine lists and must run before any code reads them, since until then every
        /// list is empty and every Contains check on it is false. Each helper touches only its own
        /// list, so the order of the calls does not change the result. A rebuild clears and refills
        /// the lists in place, so code reading a list on another thread during the call can see it
        /// partly filled.
        /// </summary>
        public static void IniVchTypeList()
        {
            IniRightModifyPriceVchTypes();
            IniCostViewVchTypes();
            IniAllFactStockVchTypes();
            IniAllBillCheckKrightsVchTypes();
            IniAllBillCheckBrightsVchTypes();
            IniAllBillCheckDrightsVchTypes();
            IniAllBillCheckPrightsVchTypes();
            IniAllBillCheckArightsVchTypes();
            IniAllNoDraftVchtypes();
         }
        /// <summary>
        /// Nine codes: 150 and 151, 11 and 45, 34 and 6, 161, and 25 and 30.
        /// </summary>
        private static void IniRightModifyPriceVchTypes()
        {
            // Clearing first keeps a repeated IniVchTypeList call from adding each code again.
            // Without it, a second build would leave this list with 18 entries instead of 9.
            RightModifyPriceVchtypes.Clear();
            RightModifyPriceVchtypes.Add(BillBasicConfig.Order_Buy_Vchtype);
            RightModifyPriceVchtypes.Add(BillBasicConfig.Order_Sale_Vchtype);
            RightModifyPriceVchtypes.Add(BillBasicConfig.Sale_Vchtype);
            RightModifyPriceVchtypes.Add(BillBasicConfig.Saleback_Vchtype);
            RightModifyPriceVchtypes.Add(BillBasicConfig.Buy_Vchtype);
            RightModifyPriceVchtypes.Add(BillBasicConfig.Buyback_Vchtype);
            RightModifyPriceVchtypes.Add(BillBasicConfig.Instock_Value_Vchtype);
            RightModifyPriceVchtypes.Add(BillBasicConfig.Commission_Vchtype);
            RightModifyPriceVchtypes.Add(BillBasicConfig.Commission_Back_Vchtype);
        }
        /// <summary>
        /// Thirteen codes. It holds the codes of RightModifyPriceVchtypes minus 25 and 30, plus 21,
        /// 9, 14, 140, 141 and 16, which gives 9 - 2 + 6 = 13.
        /// </summary>
        private static void IniCostViewVchTypes()
        {
            CostViewVchTypes.Clear();
            CostViewVchTypes.Add(BillBasicConfig.Order_Buy_Vchtype);
            CostViewVchTypes.Add(BillBasicConfig.Buy_Vchtype);
            CostViewVchTypes.Add(BillBasicConfig.Buyback_Vchtype);
            CostViewVchTypes.Add(BillBasicConfig.Order_Sale_Vchtype);
            CostViewVchTypes.Add(BillBasicConfig.Sale_Vchtype);
            CostViewVchTypes.Add(BillBasicConfig.Saleback_Vchtype);
            CostViewVchTypes.Add(BillBasicConfig.Instock_Value_Vchtype);
            CostViewVchTypes.Add(BillBasicConfig.Price_Allot_Vchtype);
            CostViewVchTypes.Add(BillBasicConfig.Lose_Vchtype);
            CostViewVchTypes.Add(BillBasicConfig.Get_Vchtype);
            CostViewVchTypes.Add(BillBasicConfig.Inlib_Vchtype);
            CostViewVchTypes.Add(BillBasicConfig.Outlib_Vchtype);
            CostViewVchTypes.Add(BillBasicConfig.Produce_Vchtype);
        }
        /// <summary>
        /// Four codes: Ini_FactStock_VCHTYPE (202) and the Factstock codes 46, 47 and 48.
        /// </summary>
        private static void IniAllFactStockVchTypes()
        {
            AllFactStockVchTypes.Clear();
            AllFactStockVchTypes.Add(BillBasicConfig.Ini_FactStock_VCHTYPE);
            AllFactStockVchTypes.Add(BillBasicConfig.Factstock_Inlib_Vchtype);
            AllFactStockVchTypes.Add(BillBasicConfig.Factstock_Outlib_Vchtype);
            AllFactStockVchTypes.Add(BillBasicConfig.Factstock_Allot_Vchtype);
        }
        /// <summary>
        /// Twenty-two codes, every one of which is also in AllBillCheckDrightsVchTypes. It has the
        /// order, sale, buy, 161, 25, 30, 140, 141, 21, 16, 9, 14, 57 and Factstock codes. It has
        /// none of 4, 66, 36 or 93, and of the Ini_ codes it leaves out 203.
        /// </summary>
        private static void IniAllBillCheckKrightsVchTypes()
        {
            AllBillCheckKrightsVchTypes.Clear();
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Order_Buy_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Buy_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Buyback_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Instock_Value_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Order_Sale_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Sale_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Saleback_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Commission_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Commission_Back_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Inlib_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Outlib_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Price_Allot_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Produce_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Lose_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Get_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Change_Price_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Factstock_Inlib_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Factstock_Outlib_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Factstock_Allot_Vchtype);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Ini_GoodsStock_VCHTYPE);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Ini_FactStock_VCHTYPE);
            AllBillCheckKrightsVchTypes.Add(BillBasicConfig.Ini_Settle_VCHTYPE);

        }
        /// <summary>
        /// Thirty-two codes. Apart from AllBillCheckDrightsVchTypes, this is the only list holding
        /// both Gathering_Vchtype (4) and Payment_Vchtype (66). Compared with
        /// AllBillCheckKrightsVchTypes it omits 21, 16, 9, 14, 57 and 48, and adds among others 32,
        /// 4, 66, 83, 38, 37, 36, 93, 26, 50, 81, 82, 143, 203, 146 and 147.
        /// </summary>
        private static void IniAllBillCheckBrightsVchTypes()
        {
            AllBillCheckBrightsVchTypes.Clear();
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Order_Buy_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Buy_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Buyback_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Instock_Value_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Order_Sale_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Sale_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Saleback_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Commission_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Commission_Back_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Commission_Change_Price_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Inlib_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Outlib_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Gathering_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Payment_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Wlhx_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Buy_Expensesallot_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Buy_Fee_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Expense_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Other_Income_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Commission_Js_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Commission_Price_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Invoice_Salebill);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Invoice_Buybill);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Factstock_Inlib_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Factstock_Outlib_Vchtype);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Sale_Offer_VchType);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Ini_GoodsStock_VCHTYPE);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Ini_FactStock_VCHTYPE);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Ini_Commission_VCHTYPE);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Ini_Settle_VCHTYPE);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Buy_QMCheck);
            AllBillCheckBrightsVchTypes.Add(BillBasicConfig.Buy_Send_Check);
        }
        /// <summary>
        /// Forty-three codes, the widest list. It holds every constant declared above except
        /// Count_Vchtype (125), and each of the other eight lists contains only codes that are also
        /// in this one.
        /// </summary>
        private static void IniAllBillCheckDrightsVchTypes()
        {
            AllBillCheckDrightsVchTypes.Clear();
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Sale_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Saleback_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Buy_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Buyback_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Price_Allot_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Change_Price_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Lose_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Get_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Inlib_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Outlib_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Expense_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Other_Income_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Money_Change_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Gathering_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Payment_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Commission_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Commission_Js_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Commission_Back_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Commission_Price_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Commission_Change_Price_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Buy_Fee_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Buy_Expensesallot_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Invoice_Salebill);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Invoice_Buybill);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Wlhx_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Produce_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Loan_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Expensewipeout_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Buy_Requisition_VchType);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Sale_Offer_VchType);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Order_Buy_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Order_Sale_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Instock_Value_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Factstock_Inlib_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Factstock_Outlib_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Factstock_Allot_Vchtype);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Ini_GoodsStock_VCHTYPE);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Ini_FactStock_VCHTYPE);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Ini_Commission_VCHTYPE);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Ini_Settle_VCHTYPE);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Buy_QMCheck);
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.Buy_Send_Check);
            // SplitExpenseAllot_Vchtype (19) appears only here and in AllBillCheckPrightsVchTypes.
            AllBillCheckDrightsVchTypes.Add(BillBasicConfig.SplitExpenseAllot_Vchtype);
        }
        /// <summary>
        /// Thirty-one codes: those of AllBillCheckDrightsVchTypes minus the twelve codes 36, 93,
        /// 77, 4, 66, 37, 81, 82, 83, 144, 145 and 204, so 43 - 12 = 31.
        /// </summary>
        private static void IniAllBillCheckPrightsVchTypes()
        {
            AllBillCheckPrightsVchTypes.Clear();
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Sale_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Saleback_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Buy_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Buyback_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Buy_Expensesallot_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Price_Allot_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Change_Price_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Lose_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Get_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Inlib_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Outlib_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Commission_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Commission_Js_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Commission_Back_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Commission_Price_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Commission_Change_Price_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Produce_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.SplitExpenseAllot_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Buy_Requisition_VchType);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Sale_Offer_VchType);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Order_Buy_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Order_Sale_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Instock_Value_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Factstock_Inlib_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Factstock_Outlib_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Factstock_Allot_Vchtype);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Ini_GoodsStock_VCHTYPE);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Ini_FactStock_VCHTYPE);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Ini_Commission_VCHTYPE);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Buy_QMCheck);
            AllBillCheckPrightsVchTypes.Add(BillBasicConfig.Buy_Send_Check);
        }

        /// <summary>
        /// Five codes: 36, 93, 144, 145 and 77. Only 36 and 93 also appear in
        /// AllBillCheckBrightsVchTypes, and none is in AllBillCheckKrightsVchTypes or
        /// AllBillCheckPrightsVchTypes.
        /// </summary>
        private static void IniAllBillCheckArightsVchTypes()
        {
            AllBillCheckArightsVchTypes.Clear();
            AllBillCheckArightsVchTypes.Add(BillBasicConfig.Expense_Vchtype);
            AllBillCheckArightsVchTypes.Add(BillBasicConfig.Other_Income_Vchtype);
            AllBillCheckArightsVchTypes.Add(BillBasicConfig.Loan_Vchtype);
            AllBillCheckArightsVchTypes.Add(BillBasicConfig.Expensewipeout_Vchtype);
            AllBillCheckArightsVchTypes.Add(BillBasicConfig.Money_Change_Vchtype);

        }

        /// <summary>
        /// Thirteen codes: the four Ini_ codes, 146 and 147, 81 and 82, and 57, 161, 38, 83 and 32,
        /// so 4 + 2 + 2 + 5 = 13.
        /// </summary>
        private static void IniAllNoDraftVchtypes()
        {
            AllNoDraftVchTypes.Clear();
            AllNoDraftVchTypes.Add(BillBasicConfig.Change_Price_Vchtype);
            AllNoDraftVchTypes.Add(BillBasicConfig.Instock_Value_Vchtype);
            AllNoDraftVchTypes.Add(BillBasicConfig.Buy_Expensesallot_Vchtype);
            AllNoDraftVchTypes.Add(BillBasicConfig.Invoice_Salebill);
            AllNoDraftVchTypes.Add(BillBasicConfig.Invoice_Buybill);
            AllNoDraftVchTypes.Add(BillBasicConfig.Wlhx_Vchtype);
            AllNoDraftVchTypes.Add(BillBasicConfig.Ini_GoodsStock_VCHTYPE);
            AllNoDraftVchTypes.Add(BillBasicConfig.Ini_FactStock_VCHTYPE);
            AllNoDraftVchTypes.Add(BillBasicConfig.Ini_Commission_VCHTYPE);
            AllNoDraftVchTypes.Add(BillBasicConfig.Ini_Settle_VCHTYPE);
            AllNoDraftVchTypes.Add(BillBasicConfig.Buy_Send_Check);
            AllNoDraftVchTypes.Add(BillBasicConfig.Buy_QMCheck);
            AllNoDraftVchTypes.Add(BillBasicConfig.Commission_Change_Price_Vchtype);
        }
       
    }
}
