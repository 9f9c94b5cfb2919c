/*
 * Maps the foreign-currency system control onto its SysContsPack value, so callers can check it by
 * name.
 */
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// 科目汇总条件所查的系统参数
    /// </summary>
    public static class BusinessParams
    {
        public enum SystemControl
        {
            /// <summary>启用外币（多币种，系统参数 88）</summary>
            ApplyForeignMoney = SysContsPack.多币种
        }
    }
}
