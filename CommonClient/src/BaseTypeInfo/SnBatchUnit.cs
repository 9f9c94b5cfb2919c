/*
 * Holds a BeginNo to EndNo number range with a SnLex value.
 */
namespace CommonClient.BaseTypeInfo
{
    internal class SnBatchUnit
    {
        public int BeginNo;
        public int EndNo;
        public int SnLex;
    }
}
