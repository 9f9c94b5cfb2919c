namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    /// <summary>
    /// 数值型表达式：求值得到一个数
    /// </summary>
    public interface INumber
    {
        double Evaluate(EvaluateContext context);
    }

    /// <summary>
    /// 条件表达式：求值得到真或假
    /// </summary>
    public interface ICondition
    {
        bool Evaluate(EvaluateContext context);
    }

    /// <summary>
    /// 函数调用表达式
    /// </summary>
    public interface IFunction
    {
        string FunctionName { get; }
    }
}
