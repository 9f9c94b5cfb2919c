/*
 * Backs the dialog for entering a rights group in one of three modes: new, copy or modify. The
 * mode, source id, name and memo arrive as page parameters, with new mode and empty strings as
 * defaults, and the mode also picks the title. On OK the name is checked, then the matching
 * service call runs and the dialog completes with DoOk from its callback. New and copy first store
 * the group id returned by the service in a hidden field.
 */
using System;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy;

namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
	/// <summary>
	/// 录入权限组的功能处理类
	/// </summary>
	public class RightGroupInputAction : PageAction<RightGroupInputForm, RightGroupInputServiceProxy>
	{
		private OperationMode cMode;
		private string id;
        
		/// <summary>
		/// 页面初始加载事件, 在渲染之前
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			cMode = base.PageParams.GetValue<OperationMode>("cMode", OperationMode.New);
			id = base.PageParams.GetValue<string>("id", "");
			Form.groupName.Text = base.PageParams.GetValue<string>("name", "");
			Form.groupMemo.Text = base.PageParams.GetValue<string>("memo", "");
			
			Form.Title = Form.lTitle.Text = this.GetTitleText();
		}

		private string GetTitleText()
		{
			switch (cMode)
			{
				case OperationMode.New:
					return "新增权限组";
					
				case OperationMode.Copy:
					return "复制权限组";
				case OperationMode.Modify:
					return "修改权限组";
				default:
					// Any other mode leaves the title empty.
					return "";
			}
		}

		internal void OnOkClick(object sender, EventArgs e)
		{
			#region 执行SQL
			string name;
			string strTempMemo;

			name = Form.groupName.Text;
			strTempMemo = Form.groupMemo.Text;

			// The name reserved for the accounting group is refused for user-defined groups.
			UIUtils.CheckError(name == "会计组", "用户自定义组名不能是“会计组”！");

			// 检查组名是否设置
			UIUtils.CheckError(name == "", "组名不能为空！");

			switch (cMode)
			{
				// New and copy put the returned id into hdnGroupId before DoOk; modify ignores the
				// result, and a mode outside these three makes no service call.
				case OperationMode.New:
					Service.AddGroup(name, strTempMemo, delegate(int result)
								{
									Form.hdnGroupId.Value = result;
									Form.DoOk();
								});
					break;
				case OperationMode.Copy:
					Service.CopyGroup(id, name, strTempMemo, delegate(int result)
								{
									Form.hdnGroupId.Value = result;
									Form.DoOk();
								});
					break;
				case OperationMode.Modify:
					Service.ModifyGroup(id, name, strTempMemo, delegate(int result)
								{
									Form.DoOk();
								});
					break;
			}

			#endregion
		}

		internal void OnCelClick(object sender, EventArgs e)
		{
			Form.Close();
		}

		public RightGroupInputAction(RightGroupInputForm form)
			: base(form)
		{
		}

		public RightGroupInputAction()
		{
		}

		protected override RightGroupInputForm CreateForm()
		{
			return GamlReader.LoadForm<RightGroupInputForm>("WorkTable/BusinessManage/Announcement/RightGroupInput.gaml");
		}
	}
}
