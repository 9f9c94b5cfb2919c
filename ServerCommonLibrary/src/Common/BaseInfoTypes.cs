/*
 * Gives each kind of base info its table name and its caption by overriding GetTableName and
 * ToString on BaseInfo. Employee and Operator share the employee table and differ only in caption.
 * Btype2 and OType take their caption from outside: Btype2 from GlobalStaticParams by its mode,
 * OType from its constructor. VchType also holds the bill-type numbers that the services use.
 */
namespace ServerCommonLibrary.Common
{
    // 基本资料: each kind of base info names its table and its caption, as Atype does.
    public class Btype : BaseInfo
    {
        /// <summary>
        /// Btype2 inherits this table name and changes only the caption.
        /// </summary>
        public override string GetTableName() { return "btype"; }
        public override string ToString() { return "往来单位"; }
    }

    public class Ptype : BaseInfo
    {
        public override string GetTableName() { return "ptype"; }
        public override string ToString() { return "存货"; }
    }

    public class Ktype : BaseInfo
    {
        /// <summary>
        /// Warehouses are kept in the table stock, not in one named after Ktype.
        /// </summary>
        public override string GetTableName() { return "stock"; }
        public override string ToString() { return "仓库"; }
    }

    public class Dtype : BaseInfo
    {
        public override string GetTableName() { return "department"; }
        public override string ToString() { return "部门"; }
    }

    public class Wtype : BaseInfo
    {
        public override string GetTableName() { return "workshop"; }
        public override string ToString() { return "车间"; }
    }

    public class Qtype : BaseInfo
    {
        public override string GetTableName() { return "brandtype"; }
        public override string ToString() { return "品牌"; }
    }

    public class Ztype : BaseInfo
    {
        public override string GetTableName() { return "areatype"; }
        public override string ToString() { return "地区"; }
    }

    public class Employee : BaseInfo
    {
        public override string GetTableName() { return "employee"; }
        public override string ToString() { return "职员"; }
    }

    /// <summary>
    /// Customer1 to Customer4 map to the tables custom1 to custom4.
    /// </summary>
    public class Customer1 : BaseInfo
    {
        public override string GetTableName() { return "custom1"; }
        public override string ToString() { return "自定义项1"; }
    }

    public class Customer2 : BaseInfo
    {
        public override string GetTableName() { return "custom2"; }
        public override string ToString() { return "自定义项2"; }
    }

    public class Customer3 : BaseInfo
    {
        public override string GetTableName() { return "custom3"; }
        public override string ToString() { return "自定义项3"; }
    }

    public class Customer4 : BaseInfo
    {
        public override string GetTableName() { return "custom4"; }
        public override string ToString() { return "自定义项4"; }
    }

    public class TestItem : BaseInfo
    {
        public override string GetTableName() { return "testitem"; }
        public override string ToString() { return "检验项目"; }
    }

    public class Jtype : BaseInfo
    {
        public override string GetTableName() { return "jtype"; }
        public override string ToString() { return "结算方式"; }
    }

    public class Mtype : BaseInfo
    {
        public override string GetTableName() { return "mtype"; }
        public override string ToString() { return "项目"; }
    }

    public class GPtype : BaseInfo
    {
        /// <summary>
        /// This is the only table name here with a prefix and mixed case.
        /// </summary>
        public override string GetTableName() { return "t_GoodsProp"; }
        public override string ToString() { return "存货核算方法"; }
    }

    public class GXtype : BaseInfo
    {
        public override string GetTableName() { return "workprocess"; }
        public override string ToString() { return "工序"; }
    }

    public class GZtype : BaseInfo
    {
        public override string GetTableName() { return "workgroup"; }
        public override string ToString() { return "工组"; }
    }

    public class Position : BaseInfo
    {
        public override string GetTableName() { return "position"; }
        public override string ToString() { return "岗位"; }
    }

    public class VchType : BaseInfo
    {
        // 单据类型编号 (vchtype) of the bills that the services name.
        public const int BillGathering = 4;//收款单
        public const int BillSale = 11;//销售单
        public const int BillBuyDlyNdx = 34;//采购单
        public const int BillSaleBack = 45;//销售退货单
        public const int BillFactStockInLib = 46;//仓库入库单
        public const int BillFactStockOutLib = 47;//仓库出库单
        public const int BillSaleInvoice = 81;//销售开票
        public const int XunJiaBuyRequest = 142;//请购单

        public override string GetTableName() { return "vchtype"; }
        public override string ToString() { return "单据类型"; }
    }

    public class Operator : BaseInfo
    {
        /// <summary>
        /// Because of the shared table, GetTableName cannot tell Operator from Employee; only
        /// ToString tells them apart.
        /// </summary>
        public override string GetTableName() { return "employee"; }
        public override string ToString() { return "操作员"; }
    }

    /// <summary>
    /// 往来单位 of one kind (BC 客户, BS 供应商, BW 加工单位), named by its mode.
    /// </summary>
    public class Btype2 : Btype
    {
        /// <summary>
        /// The mode is what GlobalStaticParams.GetBaseName is asked about.
        /// </summary>
        private readonly string modeType;

        public Btype2(string modeType)
        {
            this.modeType = modeType;
        }

        public override string ToString()
        {
            string name = GlobalStaticParams.GetBaseName(modeType);
            // A mode that GetBaseName gives no name for, null or "", falls back to Btype's caption
            // 往来单位.
            return string.IsNullOrEmpty(name) ? base.ToString() : name;
        }
    }

    /// <summary>
    /// 业务类型 (difatype) under the title its selector gives it (抹零类型, 费用项目, ...).
    /// </summary>
    public class OType : BaseInfo
    {
        /// <summary>
        /// The caption is kept as given, so a null title makes ToString return null.
        /// </summary>
        private readonly string title;

        public OType(string title)
        {
            this.title = title;
        }

        /// <summary>
        /// Every OType uses difatype whatever its title; the title changes only the caption.
        /// </summary>
        public override string GetTableName() { return "difatype"; }

        public override string ToString() { return title; }
    }
}
