/*
 * Department balance query dialog built on the shared account-report query action. It adds a
 * department selector whose value and display text are saved into presets as condition04 and
 * condition05, restored from them, and cleared for the root preset. Saving or adding a preset
 * requires a department. Pressing Ok also asks the server whether the user has rights to that
 * department before the conditions go into PageParams.
 */
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using System;
using System.Collections.Generic;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
	public class DepartmentAtypeBalanceQueryAction : AssReportQueryParentAction<DepartmentAtypeBalanceQueryForm, IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy.DepartmentAtypeBalanceQueryServiceProxy>
	{
		#region public override void Initialize()
		public override void Initialize()
		{
			base.Initialize();
			// The department selector is limited to NoRepeat selection.
			this.Form.edtDepartment.SelectorPageParams["SelectOption"] = new List<ClientCommonLibrary.Common.BaseSelectOption>() { ClientCommonLibrary.Common.BaseSelectOption.NoRepeat };
		}
		#endregion

		#region protected override void SetValueForRootNode()
		protected override void SetValueForRootNode()
		{
			base.SetValueForRootNode();
			// Value and text are both cleared, since the empty checks below test the text while
			// the server calls use the value.
			this.Form.edtDepartment.Value = "";
			this.Form.edtDepartment.Text = "";
		}
		#endregion

		#region protected override void SetValueForNode(IHashObject hs)
		protected override void SetValueForNode(IHashObject hs)
		{
			base.SetValueForNode(hs);
			// condition04 and condition05 must be present in the preset, because ToString on a
			// missing value throws.
			this.Form.edtDepartment.Value = hs["condition04"].ToString();
			this.Form.edtDepartment.Text = hs["condition05"].ToString();
		}
		#endregion

		#region protected override void CheckSummaryQueryParam()
		protected override void CheckSummaryQueryParam()
		{
			base.CheckSummaryQueryParam();
			// Throws when no department is chosen, so a preset save or add stops before anything
			// reaches the server.
			UIUtils.CheckError(string.IsNullOrEmpty(this.Form.edtDepartment.Text), "部门条件不能为空，请选择部门。");
		}
		#endregion

		#region protected override void CheckQueryParam()
		protected override void CheckQueryParam()
		{
			base.CheckQueryParam();
			UIUtils.CheckError(string.IsNullOrEmpty(this.Form.edtDepartment.Text), "部门条件不能为空，请选择部门。");
			// The rights check runs only after the empty check, so Value is known to be set by
			// then.
			UIUtils.CheckError(!this.Service.HasDepartmentRights(this.Form.edtDepartment.Value.ToString()),
				string.Format("您没有{0}部门的基本信息权限，请重新选择部门。", this.Form.edtDepartment.Text));
		}
		#endregion

		#region protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
		protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
		{
			// The base fills the shared fields first, so the condition06 written below replaces
			// the account type the base took from the tree.
			base.SetSummaryQueryParam(as_mode, param);

			param["condition04"] = this.Form.edtDepartment.Value;
			param["condition05"] = this.Form.edtDepartment.Text;

			//保留分类在此显示
			param["condition06"] = "00000";
			param["condition07"] = string.Empty;
		}
		#endregion

        protected override void SetCondition()
        {
            // The base stores ForeignId first; a department text of only spaces counts as empty
            // here, giving is_Xtypeid an empty string rather than the selector value.
            base.SetCondition();
            //为空表示部门条件未选择
            this.PageParams["is_Xtypeid"] = string.IsNullOrEmpty(this.Form.edtDepartment.Text.Trim()) ? "" : this.Form.edtDepartment.Value;
        }
        public DepartmentAtypeBalanceQueryAction(DepartmentAtypeBalanceQueryForm form) : base(form) { }

		public DepartmentAtypeBalanceQueryAction() { }

		protected override DepartmentAtypeBalanceQueryForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<DepartmentAtypeBalanceQueryForm>("FAManage/Report/AssReport/DepartmentReport/DepartmentAtypeBalanceQuery.gaml");
		}
	}
}
