/*
 * Runs formulas through StrongExpression and SimpleExpression with values read from a Row, and
 * through XWColumnExpression on a DataRow. StrongExpression parses in its constructor, which is
 * where bad formulas throw. It is then evaluated against a Row or, for the column functions,
 * against a DataTable wrapped in XWBusinessStatData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.Expressions;
using Galbenia.XiWa.Script.Internal;
using Galbenia.XiWa.Script.Internal.Expression;
using Xunit;

namespace Tests.Galbenia
{
    /// <summary>
    /// The report formulas: the XiWa engine (lexer and syntax tree under XiWa, parser under
    /// IxveRix) and the simple two-stack engine.
    /// </summary>
    public class ExpressionTests
    {
        /// <summary>
        /// Takes its variables as alternating name and value arguments; a later duplicate name
        /// replaces the earlier value.
        /// </summary>
        class Row : IVariableHolder
        {
            readonly Dictionary<string, object> values = new Dictionary<string, object>();

            public Row(params object[] pairs)
            {
                for (int i = 0; i < pairs.Length; i += 2) values[(string)pairs[i]] = pairs[i + 1];
            }

            public bool Exists(string name)
            {
                return values.ContainsKey(name);
            }

            public object GetVariable(string name)
            {
                // Throws for a name that is not stored, while Exists returns false for it without
                // throwing.
                return values[name];
            }
        }

        static object Strong(string formula, params object[] row)
        {
            return new StrongExpression(formula).Evaluate(new Row(row));
        }

        /// <summary>
        /// Equal precedence runs left to right: 8 - 3 - 2 is (8 - 3) - 2 = 3, and 16 / 4 / 2 is 2.
        /// Function names match in any case. abs gives 2.5, the roundings of 2.5 and -2.5 cancel,
        /// and Trunc(2.9) + Frac(2.25) is 2 + 0.25.
        /// </summary>
        [Theory]
        [InlineData("1 + 2 * 3", 7)]
        [InlineData("(1 + 2) * 3", 9)]
        [InlineData("8 - 3 - 2", 3)]
        [InlineData("16 / 4 / 2", 2)]
        [InlineData("-2 * 3", -6)]
        [InlineData("Power(2, 10) + Sqrt(9)", 1027)]
        [InlineData("abs(-2.5) + ROUND(2.5) + Round(-2.5)", 2.5)]
        [InlineData("Trunc(2.9) + Frac(2.25)", 2.25)]
        public void StrongEngineKeepsPrecedenceAndFunctions(string formula, double expected)
        {
            Assert.Equal(expected, (double)Strong(formula), 10);
        }

        [Fact]
        public void StrongEngineReadsFieldsAndConditions()
        {
            StrongExpression expression = new StrongExpression("If(qty > 10 and not(price = 0), qty * price, 0)");

            // Fields lists each variable name once, in the order the formula first names it.
            Assert.Equal(new[] { "qty", "price" }, expression.Fields);
            // 12 > 10 and price is not 0, so the result is 12 * 5 = 60, a double even though price
            // is a decimal.
            Assert.Equal(60.0, expression.Evaluate(new Row("qty", 12, "price", 5m)));
            Assert.Equal(0.0, expression.Evaluate(new Row("qty", 12, "price", 0)));
            Assert.Equal(0.0, expression.Evaluate(new Row("qty", "8", "price", 5)));
        }

        [Fact]
        public void StrongEngineTurnsBadNumbersToZeroAndKeepsMasks()
        {
            // Division by zero and an unknown variable both yield 0 instead of throwing.
            Assert.Equal(0, Strong("total / qty", "total", 5, "qty", 0));
            Assert.Equal(0, Strong("missing + 1"));
            // DBNull counts as 0, so 0 + 1 = 1.
            Assert.Equal(1.0, Strong("empty + 1", "empty", DBNull.Value));
            // A masked value such as **** comes back as the result in place of a number.
            Assert.Equal("****", Strong("total * 2", "total", "****"));
            Assert.Equal(0.0, Strong("Sqrt(0 - 4)"));
        }

        [Fact]
        public void StrongEngineSumsColumnsWithBusinessFunctions()
        {
            DataTable table = new DataTable();
            table.Columns.Add("total", typeof(decimal));
            table.Rows.Add(10m);
            table.Rows.Add(30m);
            table.Rows.Add(20m);
            // The column functions read every row of total: 60 / 3 + 30 - 10 = 40.
            StrongExpression expression = new StrongExpression("Sum(total) / Count(total) + Max(total) - Min(total)", new XWBusinessStatData(table));

            Assert.Equal(40.0, expression.Evaluate());
        }

        /// <summary>
        /// Each of these fails at parsing: a name starting with a digit, an unknown function,
        /// chained comparisons, a number as If's condition, Round with two arguments, an unclosed
        /// bracket, two decimal points, and not without brackets around its operand.
        /// </summary>
        [Theory]
        [InlineData("3ab + 1")]
        [InlineData("Foo(1)")]
        [InlineData("a > b > c")]
        [InlineData("If(1, 2, 3)")]
        [InlineData("Round(1, 2)")]
        [InlineData("(1 + 2")]
        [InlineData("1.2.3")]
        [InlineData("not a > 1")]
        public void StrongEngineRefusesBadFormulas(string formula)
        {
            Assert.Throws<ExpressionParserException>(() => new StrongExpression(formula));
        }

        [Fact]
        public void SimpleEngineComputesWithPrecedenceAndVariables()
        {
            Assert.Equal(7m, Convert.ToDecimal(new SimpleExpression("1+2*3").Evaluate()));
            // Unary minus applies to the bracketed group before the multiply: -(3) * 3 = -9.
            Assert.Equal(-9m, Convert.ToDecimal(new SimpleExpression("-(1+2)*3").Evaluate()));
            Assert.Equal(25m, Convert.ToDecimal(new SimpleExpression("qty*price").Evaluate(new Row("qty", 5, "price", 5))));
            // As with the strong engine, a masked operand is returned in place of the product.
            Assert.Equal("****", new SimpleExpression("qty*price").Evaluate(new Row("qty", 5, "price", "****")));
        }

        [Fact]
        public void ColumnExpressionEvaluatesRowWithoutNumberTypes()
        {
            DataTable table = new DataTable();
            table.Columns.Add("qty", typeof(decimal));
            table.Columns.Add("price", typeof(decimal));
            DataRow row = table.Rows.Add(5m, 5m);

            // No number types given: the values come back unrounded.
            Assert.Equal(25m, Convert.ToDecimal(new XWColumnExpression("qty*price").Evaluate(row, null)));
        }
    }
}
