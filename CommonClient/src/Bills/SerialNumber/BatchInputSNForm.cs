/*
 * Form that fetches prefix and suffix text edits, three spin edits, a count edit, a rule checkbox
 * and dropdown, a grid and several buttons by name, then routes their events to
 * BatchInputSNAction. The three spin edits share one KeyPress handler. The grid's cell edit start,
 * the rule controls and the build, OK and cancel buttons each have their own handler. retRecords,
 * the labels and pnl2 are kept as fields but get no events here.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace CommonClient.Bills.SerialNumber
{
	public class BatchInputSNForm : Form
	{
		#region 已生成代码
		internal HiddenField retRecords;
		internal Label lbQz;
		internal Label lbHz;
		internal HPanel pnl2;
		internal TextEdit txtQz;
		internal Label lbLsh;
		internal TextEdit txtHz;
		internal SpinEdit txtOrigin;
		internal NumberEdit txtCount;
		internal SpinEdit txtLength;
		internal SpinEdit txtStep;
		internal CheckBox chkRule;
		internal DropDownEdit dpRule;
		internal Button btnSetRule;
		internal CMXWGrid grid;
		internal Button btnBuild;
		internal Button btnOk;
		internal Button btnCancel;
		protected override void InitializeAction()
		{
			this.retRecords = this.GetControl<HiddenField>("retRecords");
			this.lbQz = this.GetControl<Label>("lbQz");
			this.lbHz = this.GetControl<Label>("lbHz");
			this.pnl2 = this.GetControl<HPanel>("pnl2");
			this.txtQz = this.GetControl<TextEdit>("txtQz");
			this.lbLsh = this.GetControl<Label>("lbLsh");
			this.txtHz = this.GetControl<TextEdit>("txtHz");
			this.txtOrigin = this.GetControl<SpinEdit>("txtOrigin");
			this.txtCount = this.GetControl<NumberEdit>("txtCount");
			this.txtLength = this.GetControl<SpinEdit>("txtLength");
			this.txtStep = this.GetControl<SpinEdit>("txtStep");
			this.chkRule = this.GetControl<CheckBox>("chkRule");
			this.dpRule = this.GetControl<DropDownEdit>("dpRule");
			this.btnSetRule = this.GetControl<Button>("btnSetRule");
			this.grid = this.GetControl<CMXWGrid>("grid");
			this.btnBuild = this.GetControl<Button>("btnBuild");
			this.btnOk = this.GetControl<Button>("btnOk");
			this.btnCancel = this.GetControl<Button>("btnCancel");
			BatchInputSNAction action = (BatchInputSNAction)this.Action;
			this.Loaded += new System.EventHandler(action.DoFormLoaded);
			// txtOrigin, txtLength and txtStep all use the same OnKeyPress handler, so any change
			// to it affects all three edits; txtCount has no key handler.
			this.txtOrigin.KeyPress += new System.EventHandler<Galbenia.Windows.Controls.KeyPressEventArgs>(action.OnKeyPress);
			this.txtLength.KeyPress += new System.EventHandler<Galbenia.Windows.Controls.KeyPressEventArgs>(action.OnKeyPress);
			this.txtStep.KeyPress += new System.EventHandler<Galbenia.Windows.Controls.KeyPressEventArgs>(action.OnKeyPress);
			// The rule checkbox is hooked on Click, not on a Change event, so chkRuleChecked is
			// tied to clicks.
			this.chkRule.Click += new System.EventHandler(action.chkRuleChecked);
			this.btnSetRule.Click += new System.EventHandler(action.DoBtnSetRuleClick);
			// Starting an edit in any grid cell goes to OnCellBeginEdit, which gets
			// DataGridCellBeginEditEventArgs for that cell.
			this.grid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.OnCellBeginEdit);
			// Build, OK and cancel each have a separate handler, so producing rows and confirming
			// them are distinct steps in the action.
			this.btnBuild.Click += new System.EventHandler(action.DoBtnBuildClick);
			this.btnOk.Click += new System.EventHandler(action.DoBtnOkClick);
			this.btnCancel.Click += new System.EventHandler(action.DoBtnCancelClick);
		}
		#endregion
	}
}
