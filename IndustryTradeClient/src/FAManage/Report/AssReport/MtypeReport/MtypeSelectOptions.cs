/*
 * Option constants for the project ledger's two selectors, aliasing BaseSelectOption.Asset for the
 * account box and BaseSelectOption.Project for the project box.
 */
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 项目三栏账的科目选择框选项
    /// </summary>
    public static class AtypeSelectOption
    {
        public const BaseSelectOption Asset = BaseSelectOption.Asset;
    }

    /// <summary>
    /// 项目三栏账的项目选择框选项
    /// </summary>
    public static class MtypeSelectOption
    {
        public const BaseSelectOption Project = BaseSelectOption.Project;
    }
}
