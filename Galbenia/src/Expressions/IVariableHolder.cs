namespace Galbenia.Expressions
{
    /// <summary>
    /// Where an expression reads the values of the names (fields, variables) it uses.
    /// </summary>
    public interface IVariableHolder
    {
        bool Exists(string name);

        object GetVariable(string name);
    }
}
