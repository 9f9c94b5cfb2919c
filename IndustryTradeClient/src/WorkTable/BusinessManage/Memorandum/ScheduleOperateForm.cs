/*
 * Wires a memorandum schedule editing dialog to ScheduleOperateAction. InitializeAction stores
 * every input by name: begin and end are each split into a date editor plus hour and minute spin
 * editors, followed by status, subject, reminder style and frequency, an end-condition date, the
 * content memo, hidden query parameters and the condition label. It then subscribes the form's
 * Loaded event to OnLoadData and the save, save-as, modify and exit clicks to their handlers.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.Memorandum
{
    using System.Diagnostics;
    using Galbenia.Windows.Controls;


    /// 备忘录操作
    public class ScheduleOperateForm : Form
    {

        internal HiddenField queryParams;
        /// <summary>
        /// The begin time is entered in three controls: a date, an hour spin and a minute spin.
        /// endDate, endHour and endMin do the same for the end time.
        /// </summary>
        internal DateEdit beginDate;
        internal SpinEdit beginHour;
        internal SpinEdit beginMin;
        internal DateEdit endDate;
        internal SpinEdit endHour;
        internal SpinEdit endMin;
        internal DropDownEdit status;
        internal TextEdit txtSubject;
        internal DropDownEdit remindStyle;
        internal DropDownEdit remindFrequency;
        internal DateEdit endConditionDate;
        internal MemoEdit content;
        internal Button btnSave;
        internal Button btnSaveAs;
        internal Button btnModify;
        internal CloseButton btnExit;
        internal Label lblCondition;

        ///   控件初始化方法
        [DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            // Every field is assigned here, before any handler is attached, because the
            // subscriptions below dereference these fields.
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.beginDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("beginDate");
            this.beginHour = this.GetControl<Galbenia.Windows.Controls.SpinEdit>("beginHour");
            this.beginMin = this.GetControl<Galbenia.Windows.Controls.SpinEdit>("beginMin");
            this.endDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("endDate");
            this.endHour = this.GetControl<Galbenia.Windows.Controls.SpinEdit>("endHour");
            this.endMin = this.GetControl<Galbenia.Windows.Controls.SpinEdit>("endMin");
            this.status = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("status");
            this.txtSubject = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtSubject");
            this.remindStyle = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("remindStyle");
            this.remindFrequency = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("remindFrequency");
            this.endConditionDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("endConditionDate");
            this.content = this.GetControl<Galbenia.Windows.Controls.MemoEdit>("content");
            this.btnSave = this.GetControl<Galbenia.Windows.Controls.Button>("btnSave");
            this.btnSaveAs = this.GetControl<Galbenia.Windows.Controls.Button>("btnSaveAs");
            this.btnModify = this.GetControl<Galbenia.Windows.Controls.Button>("btnModify");
            this.btnExit = this.GetControl<Galbenia.Windows.Controls.CloseButton>("btnExit");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            ScheduleOperateAction action = ((ScheduleOperateAction)(this.Action));
            // OnLoadData runs on load only if InitializeAction has already executed before the
            // form raises Loaded, since the handler is attached only here.
            this.Loaded += new System.EventHandler(action.OnLoadData);
            this.btnSave.Click += new System.EventHandler(action.BtnSaveClick);
            this.btnSaveAs.Click += new System.EventHandler(action.BtnSaveAsClick);
            this.btnModify.Click += new System.EventHandler(action.BtnModifyClick);
            // btnExit is a CloseButton, yet its click is still routed to the action's
            // BtnExitClick.
            this.btnExit.Click += new System.EventHandler(action.BtnExitClick);
        }
    }
}
