/*
 * Reminder window setup that looks up a hidden records field, a list box, a detail panel, four
 * labels for subject, type, author and next time, a memo editor, and stop and close buttons. It
 * then attaches three click handlers from a RemindAction: one for the list, one for stop and one
 * for close.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Windows.Browser;
using Carpa;
using System.Windows.Threading;
namespace IndustryTradeClient.WorkTable.BusinessManage.OAMessage
{
    /// <summary>
    /// 表单窗口
    /// </summary>
    public class RemindForm : Form
    {
        internal HiddenField retRecords;
        internal ListBox lbAbsType;
        internal VPanel detail;
        internal Label lblSubject;
        internal Label lblType;
        internal Label lblAuthor;
        internal Label lblNextTime;
        internal MemoEdit txlContent;
        internal Button stop;
        protected override void InitializeAction()
        {
            // 获取由 XAML 解析器创建的内部控件的实例
            
            this.retRecords = base.GetControl<HiddenField>("retRecords");
            this.lbAbsType = base.GetControl<ListBox>("lbAbsType");
            this.detail = base.GetControl<VPanel>("detail");
            this.lblSubject = base.GetControl<Label>("lblSubject");
            this.lblType = base.GetControl<Label>("lblType");
            this.lblAuthor = base.GetControl<Label>("lblAuthor");
            this.lblNextTime = base.GetControl<Label>("lblNextTime");
            this.txlContent = base.GetControl<MemoEdit>("txlContent");
            this.stop = base.GetControl<Button>("stop");
            // The close button is looked up under __button1 and held only in this local, not in a
            // field.
            Button close = base.GetControl<Button>("__button1");

            // 为内部控件设置事件或操作的绑定
             RemindAction action = this.Action as RemindAction;
             this.lbAbsType.Click += new EventHandler(action.lstClick);
             this.stop.Click += new EventHandler(action.DoStopCallClick);

             close.Click += new EventHandler(action.DoCloseClick);
        }
    }
}
