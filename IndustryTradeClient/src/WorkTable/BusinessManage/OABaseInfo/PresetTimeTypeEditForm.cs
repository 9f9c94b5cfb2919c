/*
 * Resolves the name edit, minute number edit and two buttons. It then subscribes a
 * PresetTimeTypeEditAction to the minute box's LostFocus and the OK button's Click.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo
{
    /// <summary>
    /// 预办时间类型窗体：控件及事件与 PresetTimeTypeEditForm.xaml 一致
    /// </summary>
    public class PresetTimeTypeEditForm : Form
    {
        internal TextEdit edtFullName;
        internal NumberEdit minute;
        internal Button btnOK;
        internal CancelButton btnCancel;

        protected override void InitializeAction()
        {
            edtFullName = GetControl<TextEdit>("edtFullName");
            minute = GetControl<NumberEdit>("minute");
            btnOK = GetControl<Button>("btnOK");
            btnCancel = GetControl<CancelButton>("btnCancel");

            PresetTimeTypeEditAction action = (PresetTimeTypeEditAction)Action;
            // LostFocus lets the action react as soon as the user leaves the minute box, before OK
            // is pressed.
            minute.LostFocus += action.DoLostFocus;
            btnOK.Click += action.btnOKClick;
        }
    }
}
