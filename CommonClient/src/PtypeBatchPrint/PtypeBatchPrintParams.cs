using ClientCommonLibrary.Bills.Common;

namespace CommonClient.PtypeBatchPrint
{
    /// <summary>
    /// Arguments for batch label printing. Most string fields are grid column names read from the
    /// current bill rows, not the values themselves.
    /// </summary>
    public struct PtypeBatchPrintParams
    {
        /// <summary>
        /// 单据类型
        /// </summary>
        public int Vchtype;
        /// <summary>
        /// 单据标识
        /// </summary>
        public int Vchcode;
        /// <summary>
        /// Grid是否包含Ktype
        /// </summary>
        public bool GridContainKtype;
        /// <summary>
        /// 默认仓库
        /// </summary>
        public string KtypeId;
        /// <summary>
        /// 生产日期列名
        /// </summary>
        public string ProDateColName;
        /// <summary>
        /// 批号列名
        /// </summary>
        public string BlockNoColName;
        /// <summary>
        /// 数量列名
        /// </summary>
        public string QtyColName;
        /// <summary>
        /// 单位列名
        /// </summary>
        public string nUnitColName;
        /// <summary>
        /// 基本数量列名
        /// </summary>
        public string BaseQtyColName;
        /// <summary>
        /// 辅助数量列名1
        /// </summary>
        public string FzQtyColName;
        /// <summary>
        /// 辅助数量列名2
        /// </summary>
        public string FzQtyColName2;
        /// <summary>
        /// 其它数量列名
        /// </summary>
        public string QtyOtherColName;
        /// <summary>
        /// 单据单位(FzsQtyNUnit)
        /// </summary>
        public string BillUnitColName;
        /// <summary>
        /// 单据辅位1(不保存)
        /// </summary>
        public string BillUnitFZColName;
        /// <summary>
        /// 单据辅位2(不保存)
        /// </summary>
        public string BillUnitFZColName2;
        /// <summary>
        /// 基本数量与单据数量的转换率
        /// </summary>
        public string UnitRateColName;
        /// <summary>
        /// 基本数量与单据辅位数量的转换率
        /// </summary>
        public string UnitRateColName2;
        /// <summary>
        /// 金额
        /// </summary>
        public string TotalColName;
        /// <summary>
        /// 优惠后金额
        /// </summary>
        public string DiscountTotalColName;
        /// <summary>
        /// 税后金额
        /// </summary>
        public string TaxTotalColName;
        /// <summary>
        /// 当前单据的状态
        /// </summary>
        public TBillState BillState;
        /// <summary>
        /// 当前单据的状态修正
        /// </summary>
        public TBillModifyState BillModifyState;
        /// <summary>
        /// 用于打印单据参数的Title
        /// </summary>
        public Galbenia.Windows.Common.MasterFieldDataCollection PrintTitle;
    }
}
