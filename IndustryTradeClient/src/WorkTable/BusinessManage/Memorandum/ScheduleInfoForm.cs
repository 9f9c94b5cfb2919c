/*
 * Binds a schedule detail form's labels, content box and buttons to fields. It hands the form's
 * Loaded event and the modify, delete and exit clicks to a ScheduleInfoAction. The hidden
 * queryParams field takes no event here.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.WorkTable.BusinessManage.Memorandum
{
    /// <summary>
    /// 日程安排详细信息
    /// </summary>
    public class ScheduleInfoForm : Form
    {
		#region Fields

		internal HiddenField queryParams;
		internal Label lblSubject;
		internal Label lblBegin;
		internal Label lblEnd;
		internal Label lblState;
		internal Label lblCre;
		internal Label lblCretor;
		/// <summary>
		/// lblContent is looked up as a MemoEdit despite its prefix, so the layout control of that
		/// name must be a MemoEdit.
		/// </summary>
		internal MemoEdit lblContent;
		/// <summary>
		/// These are plain Button controls rather than toolbar buttons, and each gets one Click
		/// handler.
		/// </summary>
		internal Button btnModify;
		internal Button btnDelete;
		internal Button btnExit;
		internal Label lblCondition;

		#endregion Fields

		#region Tool Methods (1)

		protected override void InitializeAction()
		{
			queryParams = this.GetControl<HiddenField>("queryParams");
			lblSubject = this.GetControl<Label>("lblSubject");
			lblBegin = this.GetControl<Label>("lblBegin");
			lblEnd = this.GetControl<Label>("lblEnd");
			lblState = this.GetControl<Label>("lblState");
			lblCre = this.GetControl<Label>("lblCre");
			lblCretor = this.GetControl<Label>("lblCretor");
			lblContent = this.GetControl<MemoEdit>("lblContent");
			btnModify = this.GetControl<Button>("btnModify");
			btnDelete = this.GetControl<Button>("btnDelete");
			btnExit = this.GetControl<Button>("btnExit");
			lblCondition = this.GetControl<Label>("lblCondition");

			// The explicit cast throws InvalidCastException if Action holds another type.
			ScheduleInfoAction action = (ScheduleInfoAction)this.Action;
				// OnLoadedData runs on Loaded, after the field lookups above have been made.
				this.Loaded += new EventHandler(action.OnLoadedData);
				btnModify.Click += new EventHandler(action.btnModifyClick);
				btnDelete.Click += new EventHandler(action.btnDeleteClick);
				btnExit.Click += new EventHandler(action.btnExit);
		}

		#endregion Tool Methods
    }
}
