/*
 * Hides grid columns by data field name: each name is looked up with FindColumn, and a name the
 * grid has no column for is skipped without error.
 */
using Galbenia.Windows.Controls;

namespace ClientCommonLibrary.Common
{
    public static class UIUtitlity
    {
        /// <summary>
        /// 隐藏表格中这些数据字段的列（表格中没有的字段略过）
        /// </summary>
        public static void DataGridHideColumn(DataGrid grid, params string[] dataFields)
        {
            foreach (string dataField in dataFields)
            {
                Column column = grid.FindColumn(dataField);

                if (column != null) column.IsVisible = false;
            }
        }
    }
}
