/*
 * Drives the query form for a vendor three-column balance report. It loads the form layout,
 * restricts the vendor and account selectors, and moves the vendor and account pair between the
 * form and the parameter collections used by the inherited query flow. Values arrive from a
 * selected directory node as condition04 to condition07 and leave through SetSummaryQueryParam
 * under the same keys. They are checked before both a summary load and a save. SetCondition then
 * fills PageParams, resolving unset period bounds through the service when the date type is 1.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Report.Proxy;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport
{
	/// <summary>
	/// 供应商追踪三栏式余额表动作
	/// </summary>
	public class VendorThreeColBalanceQueryAction : AssReportQueryParentAction<VendorThreeColBalanceQueryForm, VendorThreeColBalanceQueryServiceProxy>
	{
		public VendorThreeColBalanceQueryAction(VendorThreeColBalanceQueryForm form)
			: base(form)
		{
		}

		public VendorThreeColBalanceQueryAction()
		{
		}

		protected override VendorThreeColBalanceQueryForm CreateForm()
		{
			return GamlReader.LoadForm<VendorThreeColBalanceQueryForm>("FAManage/Report/AssReport/VendorReport/VendorThreeColBalanceQuery.gaml");
		}

		/// <summary>
		/// 初始化业务动作
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			SetForeign();
			
			// Both selectors are limited to the same single option; the account selector also
			// shows user codes and receives the CheckAssis flag string as given.
			Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Three };
			Form.edtBtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Three };
			Form.edtAtype.SelectorPageParams["ShowUsercode"] = true;
			Form.edtAtype.SelectorPageParams["CheckAssis"] = "0100000000";
			
		}
		#region 组件相关操作

		/// <summary>
		/// 设置根节点数据
		/// </summary>
		protected override void SetValueForRootNode()
		{
			base.SetValueForRootNode();

			// Choosing the root node clears value and text of both vendor and account together, so
			// no pair from an earlier node stays behind.
			Form.edtBtype.Value = "";
			Form.edtBtype.Text = "";
			Form.edtAtype.Value = "";
			Form.edtAtype.Text = "";
		}

		/// <summary>
		/// 给组件赋值：填写时根据目录树选中的节点，组件上自动加载和请请求
		/// </summary>
		/// <param name="hs"></param>
		protected override void SetValueForNode(IHashObject hs)
		{
			base.SetValueForNode(hs);

			// These keys mirror the ones SetSummaryQueryParam writes, so a saved condition
			// restores vendor value, vendor text, account value and account text in that order.
			Form.edtBtype.Value = hs["condition04"].ToString();
			Form.edtBtype.Text = hs["condition05"].ToString();
			Form.edtAtype.Value = hs["condition06"].ToString();
			Form.edtAtype.Text = hs["condition07"].ToString();
		}

		/// <summary>
		/// 加载前检查
		/// </summary>
		protected override void CheckSummaryQueryParam()
		{
			base.CheckSummaryQueryParam();

			// Emptiness is tested on the displayed Text, but the rights lookup sends the vendor
			// Value; CheckQueryParam repeats these same three checks before saving.
			UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAtype.Text), "会计科目不能为空，请选择会计科目。");
			UIUtils.CheckError(string.IsNullOrEmpty(Form.edtBtype.Text), "供应商条件不能为空，请选择供应商。");
			UIUtils.CheckError(!Service.BTypeHasRights(Form.edtBtype.Value.ToString()), string.Format("您没有\"{0}\"供应商的基本信息权限，请重新选择供应商。", Form.edtBtype.Text));
		}

		/// <summary>
		/// 保存前检查
		/// </summary>
		protected override void CheckQueryParam()
		{
			base.CheckQueryParam();

			UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAtype.Text), "会计科目不能为空，请选择会计科目。");
			UIUtils.CheckError(string.IsNullOrEmpty(Form.edtBtype.Text), "供应商条件不能为空，请选择供应商。");
			UIUtils.CheckError(!Service.BTypeHasRights(Form.edtBtype.Value.ToString()), string.Format("您没有\"{0}\"供应商的基本信息权限，请重新选择供应商。", Form.edtBtype.Text));
		}

		/// <summary>
		/// 加载前准备
		/// </summary>
		/// <param name="param"></param>
		protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
		{
			base.SetSummaryQueryParam(as_mode, param);

			param["condition04"] = this.Form.edtBtype.Value;
			param["condition05"] = this.Form.edtBtype.Text;
			param["condition06"] = this.Form.edtAtype.Value;
			param["condition07"] = this.Form.edtAtype.Text;
		}

		/// <summary>
		/// 保存前准备
		/// </summary>
		protected override void SetCondition()
		{
			base.SetCondition();

			// A blank or whitespace-only text gives an empty id even if Value still holds
			// something.
			PageParams["is_Xtypeid"] = string.IsNullOrEmpty(Form.edtBtype.Text.Trim()) ? "" : Form.edtBtype.Value;
			PageParams["is_AtypeId"] = string.IsNullOrEmpty(Form.edtAtype.Text.Trim()) ? "" : Form.edtAtype.Value;
			PageParams["IsCheckBase"] = 1;
			PageParams["ForeignInUse"] = Form.edtForeign.IsEnabled;
			PageParams["DateType"] = Form.Period.Value;
			// Only date type 1 writes explicit period bounds here; other types leave BeginPeriod
			// and EndPeriod as the base set them.
			if (PageParams.GetValue<int>("DateType", 0) == 1)
			{
				int beginPeriod = AppUtils.ToInt32(this.beginPeriod.Value);
				int endPeriod = AppUtils.ToInt32(this.endPeriod.Value);

				int defaultPeriod = 0;
				// GetCurrentPeriodSix is called only when an end is unset, and only the zero end
				// is replaced: begin 0 with end 5 gives BeginPeriod equal to the fetched value and
				// EndPeriod 5.
				if (beginPeriod == 0 || endPeriod == 0)
				{
					defaultPeriod = ((AssReportQueryParentServiceProxy)Service).GetCurrentPeriodSix();
				}

				PageParams["BeginPeriod"] = beginPeriod == 0 ? defaultPeriod : beginPeriod;
				PageParams["EndPeriod"] = endPeriod == 0 ? defaultPeriod : endPeriod;
			}
		}

		#endregion
	}
}
