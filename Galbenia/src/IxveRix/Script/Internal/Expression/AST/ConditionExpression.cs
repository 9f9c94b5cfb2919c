/*
 * A fixed boolean node: the constructor accepts only token text that bool.TryParse reads, such as
 * "true" or "False", throws on anything else, and Evaluate returns that value without using the
 * context.
 */
namespace Galbenia.IxveRix.Script.Internal.Expression.AST
{
    using Galbenia.XiWa.Script.Internal.Expression;
    using Galbenia.XiWa.Script.Internal.Expression.AST;

    public class ConditionExpression : Expression, ICondition
    {
        private bool condition;
        public ConditionExpression(Token token)
            : base(token)
        {
            bool c;
            if (!bool.TryParse(token.Data, out c))
            {
                throw new System.NotImplementedException("异常");
            }
            this.condition = c;
        }
        public bool Evaluate(EvaluateContext context)
        {
            return condition;
        }
    }
}
