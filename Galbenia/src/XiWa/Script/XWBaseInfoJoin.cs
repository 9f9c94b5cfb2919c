/*
 * Describes how a master-data type is joined onto a data column: the source column, the field to
 * display, and the name of the resulting grid column. For the CustomBaseInfo field type, DataField
 * and NewDataField gain a prefix. The prefix is the custom definition's "TypeName" value, or
 * typeName when no custom definition is set. The internal members hold grouping flags and layer
 * values, with defaults of 0, 5 and 5, for the grid configuration code.
 */
using System;


using Galbenia.Web.Script;

namespace Galbenia.XiWa.Script
{
    /// <summary>
    /// 用于描述从基础资料表到数据表的连接。
    /// </summary>
    [Serializable]
    public class XWBaseInfoJoin
    {			
        public XWBaseInfoJoin()
        {
        }

        /// <summary>
        /// The result column name is built once here; for example, "CustId" and "Name" give
        /// "CustId_Name". Later changes to DataField or DisplayField do not update it, and the
        /// parameterless constructor leaves it empty.
        /// </summary>
        public XWBaseInfoJoin(string typeName, string dataField, string displayField)
        {
            this.typeName = typeName;
            this.dataField = dataField;
            this.displayField = displayField;
            newDataField = dataField + "_" + displayField;
        }

        public XWBaseInfoJoin(string typeName, string dataField, string displayField, XWFieldType fieldType)
            : this(typeName, dataField, displayField)
        {
            // fieldType has no setter, so this constructor and Clear are the only places it
            // changes; the shorter constructors leave it as Text.
            this.fieldType = fieldType;
        }

        public XWBaseInfoJoin(string typeName, string dataField, string displayField, XWFieldType fieldType, IHashObject customBaseInfo)
            : this(typeName, dataField, displayField, fieldType)
        {
            CustomBaseInfo = customBaseInfo;
        }

        public IHashObject CustomBaseInfo { get; set; }

        /// <summary>
        /// 取得或设置自定义基础资料分类列的唯一字符串。
        /// </summary>
        public string ExpandDataField { get; set; }

        /// <summary>
        /// 清空对象。
        /// </summary>
        public void Clear()
        {
            // Resets the names, ExpandDataField and the field type to Text. CustomBaseInfo, the
            // internal flags and the layer values keep their current values.
            typeName = string.Empty;
            dataField = string.Empty;
            displayField = string.Empty;
            newDataField = string.Empty;
            fieldType = XWFieldType.Text;
            ExpandDataField = string.Empty;
        }

        /// <summary>
        /// 基础资料名称。
        /// </summary>
        public string TypeName
        {
            get { return typeName; }
            set { typeName = value; }
        }
        /// <summary>
        /// 源数据字段。
        /// </summary>
        public string DataField
        {
            get 
            {
                // Example: with type "Dept" and stored field "Id", a CustomBaseInfo join reports
                // "DeptId". When CustomBaseInfo is set, its "TypeName" value replaces "Dept".
                if (FieldType == XWFieldType.CustomBaseInfo)
                {
                    return BaseTypeName + dataField;
                }
                else return dataField; 
            }
            set { dataField = value; }
        }
        /// <summary>
        /// 显示的字段。
        /// </summary>
        public string DisplayField
        {
            get { return displayField; }
            set { displayField = value; }
        }
        /// <summary>
        /// 新数据字段（用于表格的列名）
        /// </summary>
        public string NewDataField
        {
            get 
            {
                // Uses the same prefix as DataField, so the two names stay consistent for custom
                // master-data columns.
                if (FieldType == XWFieldType.CustomBaseInfo)
                {
                    return BaseTypeName + newDataField;
                }
                else return newDataField; 
            }
        }

        private string BaseTypeName
        {
            get
            {
                if (CustomBaseInfo == null)
                {
                    return typeName;
                }
                else return CustomBaseInfo.GetValue<string>("TypeName");
            }            
        }

        public XWFieldType FieldType
        {
            get { return fieldType; }
        }

        internal bool IsCustomFieldGrouping { get; set; }
        internal bool LoadKeyValue { get; set; }

        #region 调用由 XWGridColumnConfig 、 XWGridConfig 等控件使用的 API ＝＝＝＝＝

        internal int GroupLayer
        {
            get { return groupLayer; }
            set { groupLayer = value; }
        }
        internal int RootLayerIdLength
        {
            get { return rootLayerIdLength; }
            set { rootLayerIdLength = value; }
        }
        internal int LayerGrowthLength
        {
            get { return layerGrowthLength; }
            set { layerGrowthLength = value; }
        }

        #endregion
        private int groupLayer;
        private string typeName = string.Empty;
        private string dataField = string.Empty;
        private string displayField = string.Empty;
        private string newDataField = string.Empty;
        private XWFieldType fieldType = XWFieldType.Text;
        /// <summary>
        /// Both layer lengths start at 5 until the grid configuration code assigns them.
        /// </summary>
        private int rootLayerIdLength = 5;
        private int layerGrowthLength = 5;
    }
}
