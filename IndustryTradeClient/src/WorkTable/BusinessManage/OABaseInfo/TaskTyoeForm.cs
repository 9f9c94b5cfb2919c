/*
 * Resolves the type grid and four buttons and passes their events to a TaskTypeAction. Add, modify
 * and delete each have their own handler, and the cancel button goes to DoCloseCheck.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using System.Windows;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo
{
    /// <summary>
    /// 类型设置窗体：控件及事件与 TaskTypeForm.xaml 一致
    /// </summary>
    public class TaskTypeForm : Form
    {
        internal CMXWGrid grid;
        internal Button btnAddType;
        internal Button btnModifyType;
        internal Button btnDeleteType;
        internal Button btnCancel;

        protected override void InitializeAction()
        {
            grid = GetControl<CMXWGrid>("grid");
            btnAddType = GetControl<Button>("btnAddType");
            btnModifyType = GetControl<Button>("btnModifyType");
            btnDeleteType = GetControl<Button>("btnDeleteType");
            btnCancel = GetControl<Button>("btnCancel");

            TaskTypeAction action = (TaskTypeAction)Action;
            // A row double-click has its own handler, OnRowDblClick, separate from DoModifyType on
            // btnModifyType, so the two paths can behave differently.
            grid.RowDoubleClick += action.OnRowDblClick;
            btnAddType.Click += action.DoAddType;
            btnModifyType.Click += action.DoModifyType;
            btnDeleteType.Click += action.DoDeleteType;
            btnCancel.Click += action.DoCloseCheck;
        }
    }
}
