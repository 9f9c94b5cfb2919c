/*
 * Binds the query-condition form's controls and routes their events to the action behind the form.
 * InitializeAction first looks up every control by its layout name into the fields, then casts
 * this.Action to BankWaterAcntQueryCondAction and attaches that action's handlers, so every field
 * is already filled when the wiring starts. The fields are internal, so any type in the same
 * assembly can read the controls directly. Only the controls named in the event block raise
 * anything to the action; the rest are only held in fields.
 */
using System;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.GeneralManage.Report
{
	/// <summary>
	/// 银行账查询条件窗体
	/// </summary>
	public class BankWaterAcntQueryCondForm:Form
	{
		#region 组件初始化定义

        /// <summary>
        /// 查询条件HiddenField
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        /// <summary>
        /// aTypeId is the one control with two handlers: typed text reaches OnAtypeChange through
        /// TextChanged, and a pick from the selector reaches DoATypeSelected.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit aTypeId;
        internal Galbenia.Windows.Controls.DateEdit beginDate;
        internal Galbenia.Windows.Controls.DateEdit endDate;
        /// <summary>
        /// sp1 through sp4 and panel1 through panel4 are looked up but get no handler in this
        /// class.
        /// </summary>
        internal Galbenia.Windows.Controls.VSpacer sp1;
        internal Galbenia.Windows.Controls.VPanel panel1;
        /// <summary>
        /// radio1 and radio3 get no Change handler here, unlike radio2.
        /// </summary>
        internal Galbenia.Windows.Controls.RadioButtonList radio1;
        internal Galbenia.Windows.Controls.VSpacer sp2;
        internal Galbenia.Windows.Controls.VPanel panel2;
        internal Galbenia.Windows.Controls.RadioButtonList radio2;
        internal Galbenia.Windows.Controls.VPanel radio2_List;
        /// <summary>
        /// beginPeriod and endPeriod each report Change to a separate handler, so a new start and a
        /// new end are handled apart.
        /// </summary>
        internal Galbenia.Windows.Controls.DropDownEdit beginPeriod;
        internal Galbenia.Windows.Controls.DropDownEdit endPeriod;
        internal Galbenia.Windows.Controls.VPanel radio2_Date;
        internal Galbenia.Windows.Controls.DateEdit toDate;
        /// <summary>
        /// days gets no handler here, unlike toDate, which reports Change.
        /// </summary>
        internal Galbenia.Windows.Controls.SpinEdit days;
        internal Galbenia.Windows.Controls.VSpacer sp3;
        internal Galbenia.Windows.Controls.VPanel panel3;
        /// <summary>
        /// jTypeId, beginNo and endNo get no handlers here, so editing them raises nothing to the
        /// action.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit jTypeId;
        internal Galbenia.Windows.Controls.TextEdit beginNo;
        internal Galbenia.Windows.Controls.TextEdit endNo;
        internal Galbenia.Windows.Controls.VSpacer sp4;
        internal Galbenia.Windows.Controls.VPanel panel4;
        /// <summary>
        /// minSum and maxSum are handled on LostFocus, not Change, so their handlers run when the
        /// field is left rather than on each edit.
        /// </summary>
        internal Galbenia.Windows.Controls.NumberEdit minSum;
        internal Galbenia.Windows.Controls.NumberEdit maxSum;
        internal Galbenia.Windows.Controls.RadioButtonList radio3;
        /// <summary>
        /// preOption and confirm each have their own Click handler.
        /// </summary>
        internal Galbenia.Windows.Controls.Button preOption;
        internal Galbenia.Windows.Controls.Button confirm;
        /// <summary>
        /// cancel is a CancelButton and, unlike confirm and preOption, gets no Click handler in
        /// this class.
        /// </summary>
        internal Galbenia.Windows.Controls.CancelButton cancel;

        /// <summary>
        /// Fills the fields and then wires the events. The order matters: a field still null when
        /// += runs on it would throw NullReferenceException.
        /// </summary>
        protected override void InitializeAction()
        {
            // Each name string must match a control name in the form's layout, so renaming a
            // control means renaming the string here too.
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.aTypeId = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("aTypeId");
            this.beginDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("beginDate");
            this.endDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("endDate");
            this.sp1 = this.GetControl<Galbenia.Windows.Controls.VSpacer>("sp1");
            this.panel1 = this.GetControl<Galbenia.Windows.Controls.VPanel>("panel1");
            this.radio1 = this.GetControl<Galbenia.Windows.Controls.RadioButtonList>("radio1");
            this.sp2 = this.GetControl<Galbenia.Windows.Controls.VSpacer>("sp2");
            this.panel2 = this.GetControl<Galbenia.Windows.Controls.VPanel>("panel2");
            this.radio2 = this.GetControl<Galbenia.Windows.Controls.RadioButtonList>("radio2");
            this.radio2_List = this.GetControl<Galbenia.Windows.Controls.VPanel>("radio2_List");
            this.beginPeriod = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("beginPeriod");
            this.endPeriod = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("endPeriod");
            this.radio2_Date = this.GetControl<Galbenia.Windows.Controls.VPanel>("radio2_Date");
            this.toDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("toDate");
            this.days = this.GetControl<Galbenia.Windows.Controls.SpinEdit>("days");
            this.sp3 = this.GetControl<Galbenia.Windows.Controls.VSpacer>("sp3");
            this.panel3 = this.GetControl<Galbenia.Windows.Controls.VPanel>("panel3");
            this.jTypeId = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("jTypeId");
            this.beginNo = this.GetControl<Galbenia.Windows.Controls.TextEdit>("beginNo");
            this.endNo = this.GetControl<Galbenia.Windows.Controls.TextEdit>("endNo");
            this.sp4 = this.GetControl<Galbenia.Windows.Controls.VSpacer>("sp4");
            this.panel4 = this.GetControl<Galbenia.Windows.Controls.VPanel>("panel4");
            this.minSum = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("minSum");
            this.maxSum = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("maxSum");
            this.radio3 = this.GetControl<Galbenia.Windows.Controls.RadioButtonList>("radio3");
            this.preOption = this.GetControl<Galbenia.Windows.Controls.Button>("preOption");
            this.confirm = this.GetControl<Galbenia.Windows.Controls.Button>("confirm");
            this.cancel = this.GetControl<Galbenia.Windows.Controls.CancelButton>("cancel");
            // The cast throws InvalidCastException if this.Action is any other type, so this form
            // works only with BankWaterAcntQueryCondAction or a subclass of it.
            BankWaterAcntQueryCondAction xAction = (BankWaterAcntQueryCondAction)this.Action;
            //事件的定义
            this.Loaded += xAction.OnCondLoaded;
            this.aTypeId.TextChanged += xAction.OnAtypeChange;
            this.aTypeId.SelectorSelected += xAction.DoATypeSelected;
            // beginDate and endDate report changes separately, each to its own handler.
            this.beginDate.Change += xAction.OnBeginDateChange;
            this.endDate.Change += xAction.OnEndDateChange;
            // radio2 is the only radio list whose Change reaches the action.
            this.radio2.Change += xAction.OnRadio2Change;
            this.beginPeriod.Change += xAction.OnBeginPeriodChange;
            this.endPeriod.Change += xAction.OnEndPeriodChange;
            this.toDate.Change += xAction.OnToDateChange;
            this.minSum.LostFocus += xAction.DoMinLstFocus;
            this.maxSum.LostFocus += xAction.DoMaxLstFocus;
            this.preOption.Click += xAction.OnPreOptionClick;
            this.confirm.Click += xAction.OnConfirmClick;
        }
#endregion
    }

}
