/*
 * Holds one line of an accounting voucher as a flat set of settable properties: the account,
 * department and several other ID/code/full-name triples, the voucher number and date, sixteen
 * custom slots, debit and credit amounts in base and foreign currency, quantity and price, and a
 * few flags. The constructor calls Clear, so a new row starts with every string empty rather than
 * null and every number and flag at zero or false. Clear can be called again later to reuse the
 * same instance. No property checks its value, and none is derived from another, so totals, rates
 * and prices hold whatever the caller stores.
 */
namespace ClientCommonLibrary.Common
{
    /// <summary>
    /// 凭证行
    /// </summary>
    public class VoucherRow
    {
        #region 构造函数

        public VoucherRow()
        {
            // Calling Clear here gives string properties an empty starting value instead of null.
            // A string property added to the class but left out of Clear would start as null.
            Clear();
        }

        #endregion
        #region 属性

        /// <summary>
        /// 分录序号
        /// </summary>
        public int DlyOrder { get; set; }

        /// <summary>
        /// 科目类型ID
        /// </summary>
        public string AtypeID { get; set; }

        /// <summary>
        /// 科目代码
        /// </summary>
        public string AUserCode { get; set; }

        /// <summary>
        /// 科目全称
        /// </summary>
        public string AFullName { get; set; }

        /// <summary>
        /// PtypeID, PUserCode and PFullName follow the same ID, code and full-name pattern as the
        /// account triple above. Clear resets all three to empty.
        /// </summary>
        public string PtypeID { get; set; }

        public string PUserCode { get; set; }

        public string PFullName { get; set; }

        /// <summary>
        /// The B triple follows the same ID, code and full-name pattern and is reset together in
        /// Clear.
        /// </summary>
        public string BtypeID { get; set; }

        public string BUserCode { get; set; }

        public string BFullName { get; set; }

        /// <summary>
        /// The M triple follows the same ID, code and full-name pattern and is reset together in
        /// Clear.
        /// </summary>
        public string Mtypeid { get; set; }

        public string MUserCode { get; set; }

        public string MFullName { get; set; }

        /// <summary>
        /// The J triple follows the same ID, code and full-name pattern and is reset together in
        /// Clear.
        /// </summary>
        public string Jtypeid { get; set; }

        public string JUserCode { get; set; }

        public string JFullName { get; set; }

        /// <summary>
        /// 凭证号
        /// </summary>
        public string BillNo { get; set; }

        /// <summary>
        /// 日期
        /// </summary>
        public string Jdate { get; set; }

        /// <summary>
        /// 部门ID
        /// </summary>
        public string ETypeID { get; set; }

        /// <summary>
        /// 部门代码
        /// </summary>
        public string EUserCode { get; set; }

        /// <summary>
        /// 部门的全称
        /// </summary>
        public string EFullName { get; set; }

        /// <summary>
        /// 自定义项1
        /// </summary>
        public string CustomItem1 { get; set; }

        /// <summary>
        /// 自定义项2
        /// </summary>
        public string CustomItem2 { get; set; }

        /// <summary>
        /// 自定义项3
        /// </summary>
        public string CustomItem3 { get; set; }

        /// <summary>
        /// 自定义项4
        /// </summary>
        public string CustomItem4 { get; set; }

        /// <summary>
        /// 自定义项5
        /// </summary>
        public string CustomItem5 { get; set; }

        /// <summary>
        /// 自定义项6
        /// </summary>
        public string CustomItem6 { get; set; }

        /// <summary>
        /// 自定义项7
        /// </summary>
        public string CustomItem7 { get; set; }

        /// <summary>
        /// 自定义项8
        /// </summary>
        public string CustomItem8 { get; set; }

        /// <summary>
        /// 自定义项9
        /// </summary>
        public string CustomItem9 { get; set; }

        /// <summary>
        /// 自定义项10
        /// </summary>
        public string CustomItem10 { get; set; }

        /// <summary>
        /// 自定义项11
        /// </summary>
        public double CustomItem11 { get; set; }

        /// <summary>
        /// 自定义项12
        /// </summary>
        public double CustomItem12 { get; set; }

        /// <summary>
        /// 自定义项13
        /// </summary>
        public int CustomItem13 { get; set; }

        /// <summary>
        /// 自定义项14
        /// </summary>
        public int CustomItem14 { get; set; }

        /// <summary>
        /// 自定义项15
        /// </summary>
        public string CustomItem15 { get; set; }

        /// <summary>
        /// 自定义项16
        /// </summary>
        public string CustomItem16 { get; set; }

        /// <summary>
        /// 记账本位币借方合计
        /// </summary>
        public double DebitTotal { get; set; }

        /// <summary>
        /// 记账本位币贷方合计
        /// </summary>
        public double LendTotal { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public double Qty { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit1 { get; set; }

        /// <summary>
        /// 外币借方合计
        /// </summary>
        public double DebitForeignTotal { get; set; }

        /// <summary>
        /// 外币贷方合计
        /// </summary>
        public double LendForeignTotal { get; set; }

        /// <summary>
        /// 汇率
        /// </summary>
        public double RateForeign { get; set; }

        /// <summary>
        /// 误差
        /// </summary>
        public double RateError { get; set; }

        /// <summary>
        /// 是否使用外币
        /// </summary>
        public bool UseForeign { get; set; }

        /// <summary>
        /// 外币种类
        /// </summary>
        public string KindForeign { get; set; }

        /// <summary>
        /// Clear resets this to empty along with KindForeign. Nothing in this class keeps it in
        /// step with KindForeign or ForeignId.
        /// </summary>
        public string WFullName { get; set; }

        /// <summary>
        /// 外币ID
        /// </summary>
        public int ForeignId { get; set; }

        /// <summary>
        /// Clear sets this to false, and no member of this class reads it.
        /// </summary>
        public bool IsClient { get; set; }

        /// <summary>
        /// 是否只读
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// 摘要
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// Clear sets this free-form string to empty, like the other strings.
        /// </summary>
        public string Usedtype { get; set; }

        #endregion

        #region 公共方法

        /// <summary>
        /// 重置
        /// </summary>
        public void Clear()
        {
            // Clear assigns every property explicitly. A property added to the class but not
            // listed here would keep its old value when a row is reused.
            DlyOrder = 0;
            AtypeID = string.Empty;
            AUserCode = string.Empty;
            AFullName = string.Empty;
            PtypeID = string.Empty;
            PUserCode = string.Empty;
            PFullName = string.Empty;
            BtypeID = string.Empty;
            BUserCode = string.Empty;
            BFullName = string.Empty;
            Mtypeid = string.Empty;
            MUserCode = string.Empty;
            MFullName = string.Empty;
            Jtypeid = string.Empty;
            JUserCode = string.Empty;
            JFullName = string.Empty;
            BillNo = string.Empty;
            Jdate = string.Empty;
            ETypeID = string.Empty;
            EUserCode = string.Empty;
            EFullName = string.Empty;
            CustomItem1 = string.Empty;
            CustomItem2 = string.Empty;
            CustomItem3 = string.Empty;
            CustomItem4 = string.Empty;
            CustomItem5 = string.Empty;
            CustomItem6 = string.Empty;
            CustomItem7 = string.Empty;
            CustomItem8 = string.Empty;
            CustomItem9 = string.Empty;
            CustomItem10 = string.Empty;
            // CustomItem11 to CustomItem14 are numeric (two double, two int), so they reset to 0
            // rather than to empty like the string custom slots around them.
            CustomItem11 = 0;
            CustomItem12 = 0;
            CustomItem13 = 0;
            CustomItem14 = 0;
            CustomItem15 = string.Empty;
            CustomItem16 = string.Empty;
            // After a reset, the base-currency debit and credit totals are both 0, and so are the
            // quantity and price.
            DebitTotal = 0;
            LendTotal = 0;
            Qty = 0;
            Price = 0;
            Unit1 = string.Empty;
            // ForeignId is reset here even though it is declared after the foreign amounts. The
            // order does not matter because these auto-properties have no side effects.
            ForeignId = 0;
            DebitForeignTotal = 0;
            LendForeignTotal = 0;
            RateForeign = 0;
            RateError = 0;
            // With UseForeign false and RateForeign 0, a reset row carries no foreign-currency
            // data. Setting UseForeign later does not fill in the rate or the amounts.
            UseForeign = false;
            KindForeign = string.Empty;
            WFullName = string.Empty;
            IsClient = false;
            // ReadOnly also returns to false, so a reused row that was marked read-only reads as
            // editable afterwards.
            ReadOnly = false;
            Memo = string.Empty;
            Usedtype = string.Empty;
        }

        #endregion

    }
}
