/*
 * Evaluates one column formula against either a DataRow or a HashObject of values. Construction
 * picks the engine once: a StrongExpression that carries business data when XWSettings.UseXiWa3 is
 * set, otherwise a SimpleExpression. Each public Evaluate call stores the row or hash in a single
 * shared context object and then runs the engine, which reads variables back through the context's
 * GetVariable. Values named in the number-type map are rounded to their configured digits when
 * read. Any engine failure is rethrown as an ExpressionException that carries the display text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.XiWa.Script.Internal.Expression;
using StrongExpression = Galbenia.XiWa.Script.Internal.Expression.StrongExpression;
using BusinessStatData = Galbenia.XiWa.Script.Internal.XWBusinessStatData;
using NumberUtils = Galbenia.Common.NumberUtils;
using Galbenia.Web.Script;
using Galbenia.Expressions;



namespace Galbenia.XiWa.Script.Internal
{
	/// <summary>
	/// 列计算表达式
	/// </summary>
	public class XWColumnExpression
	{
        /// <summary>
        /// Only the engine that matches XWSettings.UseXiWa3 at construction is created; the other
        /// field stays null.
        /// </summary>
        private SimpleExpression simpleExpression;
		private StrongExpression strongExpression;
        /// <summary>
        /// Supplies variables to the engine. One instance lives for each expression and every
        /// Evaluate call overwrites it, so the row, hash and number-type map from an earlier call
        /// stay in place until they are replaced.
        /// </summary>
        class XWColumnExpressionContext : IVariableHolder
        {
            private XWColumnExpressionContextType dataType = XWColumnExpressionContextType.DataRow;
            private DataRow dataRow;
            private HashObject dataHashObject;
            public DataRow DataRow
            {
                get { return dataRow; }
                set
                {
                    dataRow = value;
                }
            }
            public HashObject DataHashObject
            {
                get { return dataHashObject; }
                set
                {
                    dataHashObject = value;
                }
            }
            public XWColumnExpressionContext(XWColumnExpressionContextType dataType)
            {
                this.dataType = dataType;
            }

            /// <summary>
            /// Reading this property has a side effect: once it sees no row, it switches the stored
            /// type to HashObject for good, so later lookups read the hash even after a row is set.
            /// </summary>
            public XWColumnExpressionContextType DataType
            {
                get
                {
                    if (dataRow == null)
                    {
                        dataType = XWColumnExpressionContextType.HashObject;
                    }
                    return dataType;
                }
            }
            private IDictionary<string, object> numberTypeNames = new Dictionary<string, object>();

            public IDictionary<string, object> NumberTypeNames
            {
                get { return numberTypeNames; }
                set
                {
                    // A null value is replaced by an empty dictionary.
                    if (value == null)
                    {
                        numberTypeNames = new Dictionary<string, object>();
                        return;
                    }
                    numberTypeNames = value;
                }
            }
            /// <summary>
            /// The check goes through DataType, so with no row set it looks in the hash object.
            /// </summary>
            public bool Exists(string name)
            {
                if (DataType == XWColumnExpressionContextType.DataRow)
                    return dataRow.Table.Columns.Contains(name);
                else
                    return dataHashObject.ContainsKey(name);
            }
            /// <summary>
            /// Returns the raw value unless the name is in the number-type map, the value is
            /// non-null and parses as a decimal, and the mapped type name resolves through
            /// XWNumberConfig. Example: the value "12.345" with a type whose Digits is 2 comes back
            /// as NumberUtils.Round(12.345m, 2) rather than the original string.
            /// </summary>
            public object GetVariable(string name)
            {
                object result = GetAnswer(name);
                if (!numberTypeNames.ContainsKey(name) || result == null)
                {
                    return result;
                }
                decimal s = 0;
                if (!decimal.TryParse(result.ToString(), out s))
                {
                    return result;
                }

                object num = numberTypeNames[name];
                if (num == null)
                {
                    return result;
                }
                string inf = num.ToString();
                XWNumberTypeInfo info = XWNumberConfig.FindInfo(inf);
                if (info == null)
                {
                    return result;
                }
                int digits = info.Digits;
                result = NumberUtils.Round(s, digits);
                return result;

            }
            /// <summary>
            /// DBNull from a row becomes null, so the engine and the rounding check in GetVariable
            /// see a single empty value; hash values are returned as stored.
            /// </summary>
            private object GetAnswer(string name)
            {
                // This reads dataRow only when the context was created for DataRow and a row is
                // set; otherwise the HashObject is read.
                if (dataType == XWColumnExpressionContextType.DataRow && dataRow != null)
                {
                    object value = dataRow[name];
                    return value != DBNull.Value ? value : null;
                }
                else
                    return dataHashObject[name];
            }
        }
		/// <summary>
		/// 初始化一个用于计算的简单表达式
		/// </summary>
		/// <param name="expression">表达式文本</param>
		public XWColumnExpression(string expression)
            : this(expression, XWColumnExpressionContextType.DataRow)
		{

		}
        /// <summary>
        /// 初始化一个用于计算的XiWa Ext表达式，带有业务数据访问功能
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="busData"></param>
        internal XWColumnExpression(string expression, BusinessStatData busData)
            : this(expression, expression, busData, XWColumnExpressionContextType.DataRow)
        {
        }
        /// <summary>
        /// The expression text also serves as the display text used in error messages.
        /// </summary>
        internal XWColumnExpression(string expressionText, XWColumnExpressionContextType contextType)
            : this(expressionText, expressionText, contextType)
        {
        }
        /// <summary>
        /// Without business data, an XWBusinessStatData over a null table is passed.
        /// </summary>
        internal XWColumnExpression(string expressionText, string ExprssionChinese, XWColumnExpressionContextType contextType)
            : this(expressionText, ExprssionChinese, new BusinessStatData(null), contextType)
        {

        }
        private string exprssionChinese = "";
        internal XWColumnExpression(string expressionText, string ExprssionChinese, BusinessStatData busData, XWColumnExpressionContextType contextType)
        {
            InitExpress(expressionText, ExprssionChinese, busData, contextType);
        }
        /// <summary>
        /// Shown in the ExpressionException message when evaluation fails.
        /// </summary>
        private string ExprssionChinese
        {
            get { return exprssionChinese; }
        }
        private XWColumnExpressionContext context;
        /// <summary>
        /// A fresh context of the requested type is built before the engine, so every later
        /// Evaluate has a context to fill.
        /// </summary>
        private void InitExpress(string expression, string ExprssionChinese, BusinessStatData busData, XWColumnExpressionContextType contextType)
        {
            context = new XWColumnExpressionContext(contextType);
            exprssionChinese = ExprssionChinese;
            if (XWSettings.UseXiWa3)
            {
                strongExpression = new StrongExpression(expression, busData);
            }
            else
            {
                simpleExpression = new SimpleExpression(expression);
            }
        }
        /// <summary>
        /// 根据数据行，来计算当前的表达式
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public object Evaluate(DataRow row)
        {
            context.DataRow = row;
            return Evaluate();

        }
        /// <summary>
        /// The map stays in the context for later calls as well; a null map resets it to empty.
        /// </summary>
        public object Evaluate(DataRow row, IDictionary<string, object> numberTypeNames)
        {
            context.NumberTypeNames = numberTypeNames;
            return Evaluate(row);
        }
        /// <summary>
        /// 根据哈希对象来计算当前的表达式
        /// </summary>
        /// <param name="dataHasHObject"></param>
        /// <returns></returns>
        public object EvaluateHashObject(HashObject dataHasHObject)
        {
            context.DataHashObject = dataHasHObject;
            return Evaluate();
        }
		/// <summary>
		/// 计算当前的表达式
		/// </summary>
		/// <returns></returns>
        private object Evaluate()
		{
		    // UseXiWa3 is read again here; it is the same flag InitExpress used to create the
		    // engine.
		    try
		    {
		        if (XWSettings.UseXiWa3)
		        {
		            return strongExpression.Evaluate(context);
		        }
                return simpleExpression.Evaluate(context);

		    }
		    catch (Exception ex)
		    {
		        // The inner exception is kept as the cause, and its message is appended after the
		        // display text.
		        throw new ExpressionException(string.Format("表达式“{0}”计算失败，{1}", ExprssionChinese, ex.Message), ex);
		    }
		}
	}
}
