/*
 * Two plain field-only classes with no behavior: one describes a system class by name, type ID and
 * direction, the other a numbered balance and its year balance.
 */
namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 系统类别
    /// </summary>
    public class TAtypeClass
    {
        public string acName;
        public string acTypeID;
        public string acDirection;
        public int acBalanceC;
        public string acInitProp;
    }

    /// <summary>
    /// 定义余额的结构数组
    /// </summary>
    public class TClassBalance
    {
        public int cbNo;
        public int cbDirection;
        public double cbBalance;
        public double cbYearBalance;
    }
}
