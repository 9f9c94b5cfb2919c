/*
 * Supplies field values to expression nodes while they evaluate, and collects flags about the run.
 * Nodes call GetValue for each field they read, and GetValue or the nodes themselves can set
 * IsSecret or IsException. The context never resets these flags, so after evaluation they show
 * whether any step met masked data or an invalid operation.
 */
using System;

namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
	/// <summary>
	/// 运算表达式的上下文。
	/// </summary>
	public class EvaluateContext
	{
        public EvaluateContext(XWBusinessStatData busData, Galbenia.Expressions.IVariableHolder variableHolder)
        {
            this.busData = busData;
            this.variableHolder = variableHolder;
        }

        /// <summary>
        /// Converts a field to a double. A missing field gives NaN, and null or DBNull gives 0. Any
        /// other value is converted to text and parsed with double.TryParse; text that does not
        /// parse gives NaN.
        /// </summary>
        public double GetValue(string field)
        {
            if (!variableHolder.Exists(field))//列不存在
            {
                return double.NaN;
            }

            object value = variableHolder.GetVariable(field);
            if (value == null || value == DBNull.Value)
            {
                return 0;
            }
            string strValue = value.ToString();

            // The mask check runs before parsing, so a value such as "***" sets IsSecret and then
            // yields NaN.
            if (strValue.IndexOf('*') >= 0)
            {
                IsSecret = true;
            }
            double result;
            if (double.TryParse(strValue, out result))//列存在但是不是数值时返回NaN
            {
                return result;
            }
            return double.NaN;
        }

        /// <summary>
        /// 报表数据。
        /// </summary>
        public XWBusinessStatData BusData
        {
            get { return busData; }
        }
        /// <summary>
        /// 一切数据被加密。
        /// </summary>
        public bool IsSecret { get; set; }
        /// <summary>
        /// 表达式有异常。
        /// </summary>
        public bool IsException { get; set; }

        private XWBusinessStatData busData;
        private Galbenia.Expressions.IVariableHolder variableHolder;
	}
}
