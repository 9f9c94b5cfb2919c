/*
 * Stores the settings for one displayed field: its field type, source column, caption, report
 * column, initial width, type name and display field. It also holds flags for delete and modify
 * permission and for custom fields. There is no logic: each member is a stored value, with strings
 * null and numbers and flags zero or false until assigned. DefaultValues can be assigned only
 * inside the assembly and is null until then.
 */
using System.Collections.Generic;

namespace Galbenia.XiWa.Script
{
    /// <summary>
    /// 定义所显示的字段类型。
    /// </summary>
    public class XWDisplayFieldInfo
    {
        private XWFieldType fieldType;
        private string dataField;
        private string caption;
        private int defaultWidth;
        private string typeName;
        /// <summary>
        /// Holds the column name used by the statistics report, which is kept separately from
        /// dataField.
        /// </summary>
        private string reportField;
        
        public bool IsCustomField
        {
            get { return isCustomField;}
            set { isCustomField = value; }
        }
        /// <summary>
        /// Defaults to false until a caller marks the field as custom.
        /// </summary>
        private bool isCustomField = false;



        /// <summary>
        /// 字段类型。
        /// </summary>
        public XWFieldType FiledType
        {
            get { return fieldType; }
            set { fieldType = value; }
        }
        /// <summary>
        /// 数据源字段名称。
        /// </summary>
        public string DataField
        {
            get { return dataField; }
            set { dataField = value; }
        }
        /// <summary>
        /// 标题。
        /// </summary>
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }
        /// <summary>
        /// 统计报表(Report)的字段名。
        /// </summary>
        public string ReportField
        {
            get { return reportField; }
            set { reportField = value; }
        }
        /// <summary>
        /// 初始的宽度。
        /// </summary>
        public int DefaultWidth
        {
            get { return defaultWidth; }
            set { defaultWidth = value; }
        }
        /// <summary>
        /// 类型名称。
        /// </summary>
        public string TypeName
        {
            get { return typeName; }
            set { typeName = value; }
        }
        /// <summary>
        /// 显示字段。
        /// </summary>
        public string DisplayField { get; set; }
        /// <summary>
        /// 允许删除。
        /// </summary>
        public bool AllowDelete { get; set; }
        /// <summary>
        /// 允许修改。
        /// </summary>
        public bool AllowModify { get; set; }

        /// <summary>
        /// 默认值，用于新增行的初始化
        /// </summary>
        public Dictionary<string, string> DefaultValues { get; internal set; }
    }
}
