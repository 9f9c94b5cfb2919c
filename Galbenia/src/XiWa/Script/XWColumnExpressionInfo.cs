/*
 * Holds one computed column: the number type name, the target column and the expression text. It
 * also holds display settings for decimal digits, summarising, and showing zero as empty. The
 * constructors chain so that AllowSummary defaults to true and DisplayEmptyForZero to false unless
 * they are passed in.
 */
using System;


namespace Galbenia.XiWa.Script
{
    /// <summary>
    /// 用于描述一个数据列表达式。
    /// </summary>
    [Serializable]
    public class XWColumnExpressionInfo
    {

        public XWColumnExpressionInfo(string fieldTypename, string dataField, string expression)
        {
            fieldTypeName = fieldTypename;
            this.dataField = dataField;
            this.expression = expression;

            // Set here so every constructor path starts from true; the longer constructors
            // overwrite it afterwards.
            AllowSummary = true;
        }

        public XWColumnExpressionInfo(string fieldTypename, string dataField, string expression, bool allowSummary)
            : this(fieldTypename, dataField, expression)
        {
            AllowSummary = allowSummary;
        }

        public XWColumnExpressionInfo(string fieldTypename, string dataField, string expression, bool allowSummary, bool displayEmptyForZero)
            : this(fieldTypename, dataField, expression, allowSummary)
        {
            DisplayEmptyForZero = displayEmptyForZero;
        }



        /// <summary>
        /// 清空对象。
        /// </summary>
        public void Clear()
        {
            // Only the three strings are reset. Digits, AllowSummary and DisplayEmptyForZero keep
            // their values.
            fieldTypeName = string.Empty;
            dataField = string.Empty;
            expression = string.Empty;
        }

        /// <summary>
        /// 数据类型名称。
        /// </summary>
        public string FieldTypeName
        {
            get { return fieldTypeName; }
            set { fieldTypeName = value; }
        }
        /// <summary>
        /// 数据字段。
        /// </summary>
        public string DataField
        {
            get { return dataField; }
            set { dataField = value; }
        }

        /// <summary>
        /// 数据表达式。
        /// </summary>
        public string Expression//用于字符串计算表达式
        {
            get { return expression; }
            set { expression = value; }
        }
        /// <summary>
        /// 小数位数。
        /// </summary>
        public int Digits
        {
            get { return digits; }
            set { digits = value; }
        }
        /// <summary>
        /// 允许汇总。
        /// </summary>
        public bool AllowSummary { get; set; }
        /// <summary>
        /// 0时显示空。
        /// </summary>
        public bool DisplayEmptyForZero { get; set; }

        /// <summary>
        /// Digits starts at 0, and no constructor sets it.
        /// </summary>
        private int digits;
        private string fieldTypeName = string.Empty;
        private string dataField = string.Empty;
        private string expression = string.Empty;

    }
}
