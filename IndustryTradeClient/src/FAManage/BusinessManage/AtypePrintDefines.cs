using IndustryTradeClient.FAManage.Common;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// 科目打印设置服务（AtypePrintService）返回结果的键
    /// </summary>
    public static class CMResultSelector
    {
        /// <summary>P_CW_AtypePrintConfig 的返回值（AtypePrintService: result["RetValue"]）</summary>
        public const string RetValue = "RetValue";
        /// <summary>读出的设置行（AtypePrintService: result["DataTable"]）</summary>
        public const string DataTable = "DataTable";
    }

    /// <summary>
    /// 科目打印设置读取的错误返回值（AccountCommon 的 F_Return 号）
    /// </summary>
    public enum EnumAccountError
    {
        /// <summary>你的权限不能查阅此类科目的明细（AccountCommon.F_Return136）：提示后用默认设置</summary>
        USER_DISABLE = AccountCommon.F_Return136,
        /// <summary>科目已经删除或分类（AccountCommon.F_Return134）：直接用默认设置</summary>
        ATYPE_CHARGE = AccountCommon.F_Return134
    }
}
