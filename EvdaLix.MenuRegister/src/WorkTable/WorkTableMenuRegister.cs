/*
 * Registers the workbench menus. Each call pairs a caption with an IMenu type, in one static
 * method. The order of the calls follows the caption groups: lookup types, messages, applications
 * and approvals, schedules, tasks, announcements, and warnings.
 */
namespace EvdaLix.MenuRegister.WorkTable {
    using CommonClient.Common;

    /// <summary>
    /// 工作台的菜单注册类。
    /// </summary>
    public static class WorkTableMenuRegister {

        /// <summary>
        /// 将工作台模块的菜单类型注册到菜单管理器里。
        /// </summary>
        public static void Register() {
            // These four captions cover the request type, task type, urgency and reminder type
            // lists.
            MenuFunc.RegistorMenu("申请类型", typeof(RequisitionTypeMenu));

            MenuFunc.RegistorMenu("任务类型", typeof(TaskTypeMenu));

            MenuFunc.RegistorMenu("紧急程度", typeof(ExigenceTypeMenu));

            MenuFunc.RegistorMenu("提醒类型", typeof(PresetTimeTypeMenu));

            // Message group settings, message query, online operator view, frequent recipients and
            // message sending follow.
            MenuFunc.RegistorMenu("消息组设置", typeof(GroupMenu));

            MenuFunc.RegistorMenu("消息查询", typeof(MessageQueryMenu));

            MenuFunc.RegistorMenu("查看操作员", typeof(OnlineQueryMenu));

            MenuFunc.RegistorMenu("常用接收人", typeof(EverUsedReceiverMenu));

            MenuFunc.RegistorMenu("发送消息", typeof(SendMessageMenu));

            // My requests, my approvals and my receipts come next, then the schedule query and the
            // new-schedule entry.
            MenuFunc.RegistorMenu("我的申请", typeof(MyApplicationMenu));

            MenuFunc.RegistorMenu("我的审批", typeof(MyApproveMenu));

            MenuFunc.RegistorMenu("我的签收", typeof(MyReceiveMenu));

            MenuFunc.RegistorMenu("日程查询", typeof(ScheduleManageMenu));

            MenuFunc.RegistorMenu("新增日程", typeof(ScheduleOperateMenu));

            // The request list and the pending approval and pending receipt lists follow. The last
            // two register DMyApprove and DMyReceive, whose type names lack the Menu suffix used
            // elsewhere.
            MenuFunc.RegistorMenu("申请清单", typeof(ApplicationBillMenu));

            MenuFunc.RegistorMenu("待审批申请", typeof(DMyApprove));

            MenuFunc.RegistorMenu("待签收申请", typeof(DMyReceive));

            MenuFunc.RegistorMenu("我分配的任务", typeof(InceptTaskBillMenu));

            MenuFunc.RegistorMenu("我接收的任务", typeof(GetTaskBillMenu));

            MenuFunc.RegistorMenu("待完成任务", typeof(TaskReportBillMenu));

            // The announcement captions cover publishing, the company announcement list, column
            // management and announcement rights.
            MenuFunc.RegistorMenu("发布公告", typeof(AnnouncementIssueMenu));

            MenuFunc.RegistorMenu("公司公告", typeof(AnnouncementListMenu));

            MenuFunc.RegistorMenu("栏目管理", typeof(AnnouncementTypeMenu));

            MenuFunc.RegistorMenu("权限管理", typeof(AnnouncementRightMenu));

            // Last come the warning board and warning settings.
            MenuFunc.RegistorMenu("预警信息板", typeof(WarningInfoMenu));

            MenuFunc.RegistorMenu("预警设置", typeof(WarningAddMenu));
        }
    }
}
