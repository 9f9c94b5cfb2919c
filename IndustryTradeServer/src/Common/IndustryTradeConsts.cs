using ServerCommonLibrary.Common;

// The product's numbers (bill types, function numbers, system options) that the services name
// and the first commit does not hold. Where the first commit shows a number it is used (bill
// types from GlobalStaticParams' bill table, rights from FuncDetailPowers, the option that
// CommonServer's IsDBToPager reads); the numbers marked "not shown" are rights/option ids of the
// product's database that no file gives, set here so the services run up to that check.
namespace IndustryTradeServer
{
    /// <summary>
    /// 应收应付预警的单据类型：ARAPWarning1Service files each view-cost right under its bill
    /// type ("34", "6", "37", "204": 采购单, 采购退货单, 应付费用单, 期初未结算单).
    /// </summary>
    public enum SaleBillType { ComBill = 34 }
    public enum PurchaseBillType { ComBill = 6 }
    public enum OldChangeNewBillType { ComBill = 37 }
    public enum CheckBillType { ComBill = 204 }

    /// <summary>
    /// 往来核销方式: the bill's CancelType is the client's detail type (00001 供应商 = 应付,
    /// 00002 客户 = 应收, 00003 客户兼供应商 = 相互核销); a mutual write-off loads the payable
    /// list first and the receivable list second.
    /// </summary>
    public enum EWLHXType
    {
        wlYfhx = 1,
        wlYsYfHx = 2,
        wlXwhx = 3
    }

    /// <summary>自定义项的序号范围（其他报表传 1 到 16）。</summary>
    public enum UserDefineFreedomCol : byte
    {
        ControlCol = 1,
        CustomFormCol = 16
    }

    /// <summary>明细表的查询方式：0 明细方式。</summary>
    public enum ChoiceTypeEnum
    {
        Stock = 0
    }

    /// <summary>单据的明细权限 (CheckFunction.CheckBillRelation)，即 FuncDetailPowers。</summary>
    public enum VchBillsFunction
    {
        PRINT = FuncDetailPowers.Print,
        REDBILL = FuncDetailPowers.Red,
        VIEWCOSTVALUE = FuncDetailPowers.ViewCost,
        /// <summary>公司账套打开其他公司单据的功能号 (not shown).</summary>
        OPENOTHERBILL = 2227
    }

    /// <summary>报表的明细权限，即 FuncDetailPowers。</summary>
    public enum DetailCode
    {
        Print = FuncDetailPowers.Print
    }

    /// <summary>报表功能号：按单据的功能号（调拨单 1168、其他入库单 1618）。</summary>
    public enum GNFunctionCode
    {
        AllocationDetailReport = 1168,
        OtherStockDetailReport = 1618
    }

    /// <summary>单据查找的功能号：客户端的单据查找页以 2226 查删除权限。</summary>
    public enum FunNo
    {
        TAKEDLY = 2226
    }

    /// <summary>功能号 (not shown).</summary>
    public enum KeyType
    {
        /// <summary>查看应收上限的金额</summary>
        KEY0215 = 215
    }

    /// <summary>功能号 (not shown).</summary>
    public enum EnumLimit
    {
        /// <summary>委外预警</summary>
        LimitWeiWaiWarning = 2191,
        /// <summary>存货价格记录</summary>
        PtypeRecord = 2192
    }

    /// <summary>系统选项号 (not shown).</summary>
    public enum SysCon
    {
        /// <summary>凭证每期从 1 开始编号</summary>
        VoucherFromOne = 174
    }

    /// <summary>系统选项号。</summary>
    public static class GlobalSysCon
    {
        /// <summary>报表在数据库分页（CommonServer 的 IsDBToPager 读同一选项）。</summary>
        public const int DBToPagerType = 159;
        /// <summary>独立核算 (not shown).</summary>
        public const int ProbeCeaseUse = 175;
    }
}
