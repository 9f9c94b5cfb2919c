/*
 * Binds a hardware security key to the operator selected in the grid, or clears that binding.
 * Binding reads the key through CheckToken, has the service check that the key is not already
 * bound, shows a confirmation page, and writes the binding on Ok. Clearing asks for confirmation
 * and writes an unbound record. Both refresh the grid before showing the success message.
 */
using System;
using System.ComponentModel;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using ClientCommonLibrary.Common;


namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
	public class PassTokenAction : PageAction<PassTokenForm, PassTokenServiceProxy>
	{

		#region AOP

		public override void Initialize()
		{
			base.Initialize();
		}
		#endregion
		internal void DoBindClick(object sender, System.EventArgs e)
		{
			// The null check must come first because the next checks read from the selected row,
			// and CheckError stops the handler when its condition is true. A row with pass_have =
			// 1 is refused, so the old key must be unbound before a new one is bound.
			UIUtils.CheckError(Form.grid.SelectedRowData == null, "请在列表中选择一位操作员。");
			UIUtils.CheckError(Form.grid.SelectedRowData.GetValue<string>("etypeid", "")=="", "请在列表中选择一位操作员。");
			UIUtils.CheckError(Form.grid.SelectedRowData.GetValue<int>("pass_have", 0)==1, "该操作员已经绑定了安全钥匙，若需更换，请先取消绑定。");
			string passCode = "";
			string passCode1 = "";
			int level = -1;
			if (CheckToken(out passCode, out passCode1, out level))//检验安全钥匙并获取序列号，密钥，优先级别
			{
				Service.CheckReBind(passCode);//检查该钥匙是否已经绑定过操作员
				HashObject h = new HashObject();
				string etypeid = Form.grid.SelectedRowData.GetValue<string>("etypeid", "");
				string efullName = Form.grid.SelectedRowData.GetValue<string>("efullname", "");
				h["efullname"] = efullName;
				h["passcode"] = passCode;
				// Only level 0 is shown as ordinary; any other level read from the key is shown as
				// advanced.
				h["levelname"] = level == 0 ? "普通" : "高级";
				var form = PageManager.ShowModal("IndustryTrade" + "/SysMaintainManage/BusinessManage/PassTokenBind.gaml", h);
				// Nothing is written until the bind page is confirmed, and the write uses the
				// values captured above rather than the current grid selection.
				form.Ok += delegate(object s2, CancelEventArgs e2)
				{
					Service.WriteDate(true, etypeid, passCode, level, 1, delegate(int result)
					{
						if (result >= 0)
						{
							// A negative result gives no refresh and no message. The message is
							// passed as the refresh callback, so it appears after the grid shows
							// the new state.
							Form.grid.Pager.Refresh(() => { MessageBox.Show(string.Format("操作员\"{0}\"与安全钥匙[{1}]绑定成功，该操作员登录时必须使用安全钥匙。", efullName, passCode)); });
						}
					});
				};
			}
			else
			{
				MessageBox.Show("请先插上安全钥匙再绑定，具体操作请见帮助。");
			}

		}

		internal void DoClearBindClick(object sender, System.EventArgs e)
		{
			if (Form.grid.SelectedRowData != null)
			{
				string etypeid = Form.grid.SelectedRowData.GetValue<string>("etypeid");
				string eFullName = Form.grid.SelectedRowData.GetValue<string>("efullname");
				UIUtils.CheckError(string.IsNullOrEmpty(etypeid), "请在列表中选择一位操作员。");
				// Only an operator whose pass_have is 1 can be cleared. The clear writes false
				// with an empty key and level 0.
				UIUtils.CheckError(Form.grid.SelectedRowData.GetValue<int>("pass_have", 0) != 1, "该操作员没有绑定安全钥匙，不需要取消绑定。");
				MessageBox.ConfirmOk(string.Format("是否确认取消操作员\"{0}\"的安全钥匙绑定？", eFullName), delegate
				{
					Service.WriteDate(false, etypeid, "", 0, 0, delegate(int result)
					{
						if (result >= 0)
						{
							Form.grid.Pager.Refresh(() => { MessageBox.Show(string.Format("成功取消操作员\"{0}\"的安全钥匙。", eFullName)); });
						}
					});
				});
			}
			else
				MessageBox.Show("请在列表中选择一位操作员。");

		}

		/// <summary>
		/// Reads the serial number, code and level from a new PassTokenInfo. An empty or null
		/// serial number means no key was found, and the out values are set either way.
		/// </summary>
		public bool CheckToken(out string passCode, out string productCode, out int level)//检验安全钥匙并获取序列号，密钥，优先级别
		{
				PassTokenInfo PassTokenKey = new PassTokenInfo();
				passCode = PassTokenKey.PassSerialNo;
				productCode = PassTokenKey.PassCode;
				level = PassTokenKey.PassLeveal;
				if (string.IsNullOrEmpty(passCode))
					return false;
				else return true;
		}

		internal void DoCloseClick(object sender, System.EventArgs e)
		{
			Form.DoCancel();
		}

		internal void HClick(object sender, System.EventArgs e)
		{
			ClientCommonLibrary.Common.AppUtils.ExecHelp("文件/安全钥匙", false);
		}

		#region 构造函数
		public PassTokenAction(PassTokenForm form):base(form)
		{
		}

		public PassTokenAction()
		{
		}

		protected override PassTokenForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<PassTokenForm>
                ("SysMaintainManage/BusinessManage/PassToken.gaml");
		}
		#endregion
	}
}
