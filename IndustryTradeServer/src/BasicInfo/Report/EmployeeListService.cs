/*
 * Sets up the employee list page on the shared base list service, adding only its caption to the
 * page context.
 */
using CommonServer.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BasicInfo.Report
{
    /// <summary>
    /// 职员基础信息列表
    /// </summary>
    public class EmployeeListService : BaseListService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["baseInfoCaption"] = "职  员";
        }
    }
}
