/*
 * Wires a two-button form by routing the save and close buttons' clicks to the form's action.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 表单窗口
    /// </summary>
    public class PassTokenBindForm : Form
    {
        protected override void InitializeAction()
        {
            // 获取由 XAML 解析器创建的内部控件的实例
            
            Button save = base.GetControl<Button>("__button1");
            // Both buttons are found by generated names, so their order in the XAML decides which
            // one gets the save handler.
            Button close = base.GetControl<Button>("__button2");

            // 为内部控件设置事件或操作的绑定
             PassTokenBindAction action = this.Action as PassTokenBindAction;
             // The form's Action must be a PassTokenBindAction, because the as-cast gives null
             // otherwise.
             save.Click += new EventHandler(action.DoSaveClick);
             close.Click += new EventHandler(action.DoCloseClick);
        }
    }
}
