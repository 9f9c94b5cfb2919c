/*
 * Every method starts from GetFormulaList, which turns the formula text into tokens. IsVariable
 * then treats any token that is neither an operator nor a number as a column name. GetFormula maps
 * those names between fieldname and columnname in the columns table, and GetFormulaDetailXML lists
 * the columns used. CheckFormula and QuoteFormulaCal both reduce to Check, which rejects unknown
 * names and, when asked, evaluates the expression with each name replaced by 1.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer
{
    /// <summary>
    /// 单据公式：公式内容是客户端按钮和列名插入的词（列的 fieldname、数字、+ - * / ( )），
    /// 用空格隔开。这里拆词、检查、把列名换成列号（columnname）并列出公式用到的列。
    /// </summary>
    public static class FormulaCommon
    {
        /// <summary>
        /// Splits on whitespace and on each operator. The capture group keeps the operators in the
        /// result, and GetFormulaList drops the empty pieces left between adjacent separators.
        /// Example: "a+(b)" gives a, +, (, b, ).
        /// </summary>
        private static readonly Regex tokenSplit = new Regex(@"\s+|([+\-*/()])");

        /// <summary>公式的词，依次：列名、数字、运算符。</summary>
        public static List<string> GetFormulaList(string formulaText)
        {
            List<string> list = new List<string>();
            foreach (string token in tokenSplit.Split(formulaText ?? ""))
                if (token.Length > 0)
                    list.Add(token);
            return list;
        }

        private static bool IsVariable(string token)
        {
            double number;
            // double.TryParse uses the current culture to decide what counts as a number. Any
            // other token, including a misspelled name, counts as a variable.
            return !token.In("+", "-", "*", "/", "(", ")") && !double.TryParse(token, out number);
        }

        private static DataRow FindColumn(DataTable columns, string fieldName)
        {
            foreach (DataRow row in columns.Rows)
                if (row["fieldname"].ToString() == fieldName)
                    return row;
            return null;
        }

        /// <summary>
        /// 保存用的公式：列名换成列号（toFieldName 为 true 时反过来），词之间不留空格。
        /// </summary>
        public static string GetFormula(string formulaText, DataTable columns, bool toFieldName)
        {
            StringBuilder formula = new StringBuilder();
            foreach (string token in GetFormulaList(formulaText))
            {
                string text = token;
                if (IsVariable(token))
                {
                    foreach (DataRow row in columns.Rows)
                    {
                        string from = (toFieldName ? row["columnname"] : row["fieldname"]).ToString();
                        // The first row whose source name matches wins. A variable with no match
                        // is appended unchanged.
                        if (from == token)
                        {
                            text = (toFieldName ? row["fieldname"] : row["columnname"]).ToString();
                            break;
                        }
                    }
                }
                formula.Append(text);
            }
            return formula.ToString();
        }

        /// <summary>公式用到的列：&lt;Formula&gt;&lt;Item ColumnName="" FieldName="" /&gt;...&lt;/Formula&gt;，每列一次。</summary>
        public static string GetFormulaDetailXML(string formulaText, DataTable columns)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Formula");
            doc.AppendChild(root);
            List<string> added = new List<string>();
            foreach (string token in GetFormulaList(formulaText))
            {
                // Skips operators, numbers, names already added, and names not in the table, so
                // each column appears once, in the order it is first used.
                if (!IsVariable(token) || added.Contains(token))
                    continue;
                DataRow row = FindColumn(columns, token);
                if (row == null)
                    continue;
                added.Add(token);
                XmlElement item = doc.CreateElement("Item");
                item.SetAttribute("ColumnName", row["columnname"].ToString());
                item.SetAttribute("FieldName", token);
                root.AppendChild(item);
            }
            return doc.OuterXml;
        }

        /// <summary>
        /// 检查公式：每个列名都要是单据的列；calc 为 true 时每列按 1 代入后要算得出来。
        /// 返回错误信息，合法时为空串。
        /// </summary>
        public static string CheckFormula(string formulaText, DataTable columns, bool calc)
        {
            List<string> names = new List<string>();
            foreach (DataRow row in columns.Rows)
                names.Add(row["fieldname"].ToString());
            return Check(formulaText, names, calc);
        }

        /// <summary>
        /// 报价公式：列名是价格列（priceColumn 的 fieldname）。结果的 "error" 是错误信息，合法时为空串。
        /// </summary>
        public static HashObject QuoteFormulaCal(string formulaText, List<IHashObject> priceColumn)
        {
            List<string> names = new List<string>();
            foreach (IHashObject column in priceColumn ?? new List<IHashObject>())
                names.Add(column.GetValue<string>("fieldname", ""));
            HashObject info = new HashObject();
            info["error"] = Check(formulaText, names, true);
            return info;
        }

        private static string Check(string formulaText, List<string> names, bool calc)
        {
            if (formulaText.Contains("'"))
                return "公式中不能包含'。";
            StringBuilder expression = new StringBuilder();
            foreach (string token in GetFormulaList(formulaText))
            {
                if (IsVariable(token))
                {
                    if (!names.Contains(token))
                        return string.Format("公式中的变量【{0}】设置错误，请不要手工录入单据中没有的变量。", token);
                    // Each name becomes 1, so the evaluation tests the expression's form, not real
                    // values. Example: price * ( qty + 2 ) becomes "1*(1+2)".
                    expression.Append("1");
                }
                else
                    expression.Append(token);
            }
            if (calc)
            {
                bool isError = false;
                // Failure is reported through isError. The computed value is not used.
                Function.GetFormulaValue(expression.ToString(), ref isError, false);
                if (isError)
                    return "公式错误，请检查公式。";
            }
            return "";
        }
    }
}
