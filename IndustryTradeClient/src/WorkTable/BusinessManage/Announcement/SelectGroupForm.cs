/*
 * Resolves the hidden selection field and the grid, then attaches the action's OnOkClick and
 * OnCelClick to the two buttons found by name. Neither button is stored in a field.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using System.Windows;

namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    /// <summary>
    /// 群成员选择窗体：控件及事件与 SelectGroupForm.xaml 一致（两个未命名按钮为 __button1、__button2）
    /// </summary>
    public class SelectGroupForm : Form
    {
        internal HiddenField selectValue;
        internal XWGrid grid;

        protected override void InitializeAction()
        {
            selectValue = GetControl<HiddenField>("selectValue");
            grid = GetControl<XWGrid>("grid");
            SelectGroupAction action = (SelectGroupAction)Action;
            GetControl<Button>("__button1").Click += action.OnOkClick;
            GetControl<Button>("__button2").Click += action.OnCelClick;
        }
    }
}
