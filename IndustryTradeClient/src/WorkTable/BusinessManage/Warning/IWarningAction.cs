/*
 * Declares an internal interface with one parameterless, void query-condition method.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
    /// <summary>
    /// 我提交的预警
    /// </summary>
    interface IWarningAction
    {
        void ShowQueryCondition();
    }
}
