/*
 * Runs a dialog that adds, updates or copies a rights group from a name and a comment. DoOK checks
 * the name, then picks the service call by the page parameter cMode ('A', 'U' or 'C'). It passes
 * lMode and, for update and copy, the group Id. Each callback turns the numeric result codes into
 * error messages before calling Form.DoOk. OnKeyPress stops &, double quote and single quote from
 * being typed, and DoOK checks the name for special characters again on submit.
 */
using System;
using Galbenia.Windows.Controls;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
	//新增基本信息权限组
	public class BaseRightsGroupAddAction : PageAction<BaseRightsGroupAddForm, BaseRightsGroupAddServiceProxy>
	{
		//constructor
		public BaseRightsGroupAddAction(BaseRightsGroupAddForm form)
			: base(form)
		{
		}

		//constructor
		public BaseRightsGroupAddAction()
		{
		}

		//创建窗体
		protected override BaseRightsGroupAddForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<BaseRightsGroupAddForm>("SysMaintainManage/BusinessManage/BaseRightsGroupAdd.gaml");
		}

		//绑定事件
		public override void Initialize()
		{
			base.Initialize();
		}

		//关闭窗体
		internal void DoClose(object sender, EventArgs e)
		{
			Form.Close();
		}
		
		//确定
		internal void DoOK(object sender, EventArgs e)
		{
			string szName = Form.GroupName.Text;
			string text = Form.Comment.Text;
			// The three name checks all run before any service call is made.
			UIUtils.CheckError(CommonFunc.CheckSpecialChar("&,\",'", szName), "组名不能包含以下特殊字符: \n&,\',\"");
			UIUtils.CheckError(szName == "", "组名不能为空。");
			UIUtils.CheckError(szName == "超级组", "组名不能为超级组。");

			//新增
			if (PageParams.GetValue<char>("cMode") == 'A')
			{
				// Add result codes: 0 means failure and -1 means a group with that name already
				// exists. Any other value counts as success and reaches Form.DoOk.
				Service.GroupAdd(szName, text, PageParams.GetValue<char>("lMode"), delegate(int result)
				 {
					 UIUtils.CheckError(result == 0, string.Format("“{0}”新增失败，请重试。", szName));
					 UIUtils.CheckError(result == -1, string.Format("系统中已有与“{0}”同名的权限组，不能新增为“{0}”。", szName));
					 Form.DoOk();
				 });
			}
			//修改
			else if (PageParams.GetValue<char>("cMode") == 'U')
			{
				// Update codes: 0 failure, -1 the group no longer exists, -2 name clash, -3 the
				// super group. The failure messages quote the old Name page parameter, while the
				// name-clash message quotes the new name.
				Service.GroupUpdate(szName, text, PageParams.GetValue<char>("lMode"), PageParams.GetValue<int>("Id"), delegate(int result)
				 {
					 UIUtils.CheckError(result == 0, string.Format("“{0}”修改失败，请重试。", PageParams.GetValue<string>("Name")));
					 UIUtils.CheckError(result == -1, string.Format("权限组“{0}”已经不存在，修改失败。", PageParams.GetValue<string>("Name")));
					 UIUtils.CheckError(result == -2, string.Format("系统中其他权限组与“{0}”同名，不能修改为“{0}”。", szName));
					 UIUtils.CheckError(result == -3, "超级组不能修改。");
					 Form.DoOk();
				 });
			}
			//复制
			else if (PageParams.GetValue<char>("cMode") == 'C')
			{
				// Copy uses the update codes with -1 and -2 swapped: -1 is a name clash and -2
				// means the source group is gone.
				Service.GroupCopy(szName, text, PageParams.GetValue<char>("lMode"), PageParams.GetValue<int>("Id"), delegate(int result)
				 {
					 UIUtils.CheckError(result == 0, string.Format("“{0}”复制失败，请重试。", PageParams.GetValue<string>("Name")));
					 UIUtils.CheckError(result == -1, string.Format("系统中其他权限组与“{0}”同名，不能复制为“{0}”。", szName));
					 UIUtils.CheckError(result == -2, string.Format("权限组“{0}”已经不存在，复制失败。", PageParams.GetValue<string>("Name")));
					 UIUtils.CheckError(result == -3, "超级组不能被复制。");
					 Form.DoOk();
				 });
			}
		}

		//权限组名称单个输入的字符过滤(禁止输入&,',")
		internal void OnKeyPress(object sender, KeyPressEventArgs e)
		{
			// Marking the key as handled keeps these characters out of the name box.
			if (e.Char == '&' || e.Char == '"' || e.Char == '\'')
			{
				e.Handled = true;
			}
		}
	}
}
