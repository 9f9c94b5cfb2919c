/*
 * Kinds of token an expression is split into: numbers, functions, identifiers, arithmetic,
 * comparison and logical operators, parentheses, commas and the parts of a quoted string.
 */
namespace Galbenia.XiWa.Script.Internal.Expression
{
    /// <summary>
    /// 表达式标记的类型
    /// </summary>
    public enum TokenKind
    {
        EOF,
        Numberic,
        Double,
        Integer,
        Function,
        Identity,
        Plus,
        Sub,
        Multi,
        Division,
        Power,
        Mod,
        LParen,
        RParen,
        Comma,
        Quotation,
        String,
        StringStart,
        StringEnd,
        StringText,
        And,
        Or,
        Not,
        Greater,
        Less,
        Equal
    }
}
