namespace Galbenia.XiWa.Script.Internal
{
    /// <summary>Where a column expression reads its values: a data row or a HashObject.</summary>
    public enum XWColumnExpressionContextType
    {
        DataRow,
        HashObject
    }
}
