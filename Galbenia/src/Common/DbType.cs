namespace Galbenia.Common
{
    /// <summary>The kind of database server a DbHelper talks to.</summary>
    public enum DbType
    {
        MsSql,
        MySql
    }
}
