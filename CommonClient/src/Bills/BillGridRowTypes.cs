/*
 * Small types and extension methods that the bill pages pass around: arguments for changing one
 * cell by barcode or by row, a pending row for the other grid, a field-and-value pair from a
 * mapping, and a test for receiving bill types. A BillOtherGridRow starts with its own empty data.
 * BeforeInitRowData replaces that data with the grid's blank row merged with a source, and only
 * after that is GetRowMainData ready to hand to AddOtherEditRow.
 */
using Carpa.Collections;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills
{
    /// <summary>
    /// 单据的基础操作回调（另存为等完成后）
    /// </summary>
    public delegate void BillBaseDelegateHandler();

    /// <summary>
    /// 表格的一个字段（取自单据的列设置）：BillParentAction.DoColumnChange 改它的值
    /// </summary>
    public class FieldProperties
    {
        public FieldProperties(BillColumn column)
        {
            // DataField is read once from the column's database field name; reassigning that name
            // on the column later does not change it.
            DataField = column.szDataBaseName;
        }

        public string DataField { get; private set; }
    }

    /// <summary>
    /// 按条码（Key）或行号改一个单元格：Value 是新值，Pid 是该行的存货
    /// </summary>
    public class GridCellDataChangeEventArgs
    {
        public GridCellDataChangeEventArgs(string key, object value, int pid, int rowIndex, int columnIndex)
        {
            Key = key;
            Value = value;
            Pid = pid;
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public string Key { get; private set; }

        public object Value { get; private set; }

        public int Pid { get; private set; }

        public int RowIndex { get; private set; }

        public int ColumnIndex { get; private set; }
    }

    /// <summary>
    /// 要加进辅表格的新行：条码、改的字段与值，行数据由 BeforeInitRowData 按表格初始化
    /// </summary>
    public class BillOtherGridRow
    {
        /// <summary>
        /// Starts as an empty hash, so GetRowMainData does not return null before Init has run.
        /// </summary>
        private IHashObject rowData = new HashObject();

        public string BarCode { get; set; }

        public string FieldName { get; set; }

        public object Value { get; set; }

        public IHashObject GetRowMainData()
        {
            return rowData;
        }

        internal void Init(IHashObject data)
        {
            rowData = data;
            // Init keeps the passed hash itself rather than a copy and writes BarCode into it, so
            // the caller's hash gains the barcode key too.
            rowData["barcode"] = BarCode;
        }
    }

    public static class BillOtherGridRowExtensions
    {
        /// <summary>
        /// 新行的数据取表格的空行（各列的默认值），再并入 source
        /// </summary>
        public static void BeforeInitRowData(this CMXWGrid grid, BillOtherGridRow row, IHashObject source)
        {
            IHashObject data = grid.CreateRowData();
            if (source != null)
                foreach (var pair in source) data[pair.Key] = pair.Value;
            row.Init(data);
        }

        /// <summary>
        /// 把编辑好的行加到表格末尾
        /// </summary>
        public static int AddOtherEditRow(this CMXWGrid grid, IHashObject data)
        {
            return grid.AppendRowData(data, true);
        }
    }
}

namespace CommonClient.Bills
{
    /// <summary>
    /// 页面参数（复制自己时带给新单的参数）
    /// </summary>
    public class TPageParams : Carpa.Collections.HashObject
    {
    }

    /// <summary>
    /// 按对照指定的值：对照到的字段与值（SelectorSelectedEventArgs.TagObject）
    /// </summary>
    public class SelectMapParams
    {
        private readonly string dataName;
        private readonly object value;

        public SelectMapParams(string dataName, object value)
        {
            this.dataName = dataName;
            this.value = value;
        }

        public string getDataName()
        {
            return dataName;
        }

        public object getValue()
        {
            return value;
        }
    }

    /// <summary>
    /// 库存查询的方式：一般，或按资数（收货类单据）
    /// </summary>
    public enum SelectValueType
    {
        Normal,
        ZiShu
    }

    public static class BillVchTypeExtensions
    {
        /// <summary>
        /// 收货（入库）类单据：ServerCommonLibrary GlobalStaticParams 的单据表中的 14 报溢单、34 采购单、45 销售退货单、46 仓库入库单、140 其他入库单、161 估价入库单
        /// </summary>
        public static bool IsReceiveBill(this int vchtype)
        {
            // 45 returns true, while 11 (the sale bill) returns false.
            return vchtype == 14 || vchtype == 34 || vchtype == 45 || vchtype == 46 || vchtype == 140 || vchtype == 161;
        }
    }

    /// <summary>
    /// 销售的单据类型：ServerCommonLibrary GlobalStaticParams 的单据表中 11 是销售单
    /// </summary>
    public enum Sv
    {
        SaleVchType = 11
    }
}
