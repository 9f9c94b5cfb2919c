/*
 * Runs a base-information rights page. It pairs an operator tree on the left with a rights tree on
 * the right, above a grid of rights for the base type chosen in ddeBaseType. Each tree reload is
 * asynchronous: its callback sets the DataSource, then uses the dispatcher to defer node location
 * and grid reloads until the new data is in place. GetGridData writes cmode, parid and operatorid
 * into PageParams and refreshes the grid pager with them. When a grid checkbox edit is refused or
 * fails, the row is flipped back, and the isChange flag makes the next change event return early.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using Carpa.Collections;
using CommonClient.Selector;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
	//基本资料权限设置
	public class BaseRightsSetAction : PageAction<BaseRightsSetForm, BaseRightsSetServiceProxy>
	{
		/// <summary>
		/// SetRightGridSelect sets this after it reverts a row. The next DoChange clears it and
		/// returns without calling the service.
		/// </summary>
		private bool isChange = false;

		//constructor
		public BaseRightsSetAction(BaseRightsSetForm form)
			: base(form)
		{
		}

		//constructor
		public BaseRightsSetAction()
		{
		}

		//创建窗体
		protected override BaseRightsSetForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<BaseRightsSetForm>("SysMaintainManage/BusinessManage/BaseRightsSet.gaml");
		}

		//绑定事件
		public override void Initialize()
		{
			base.Initialize();
		}

		//加载菜单权限树
		internal void DoLoaded(object sender, EventArgs e)
		{
			// Selects the left node whose id matches the hfFirstID hidden field, and the right
			// node with id 00000.
			Form.treeLeft.LocateNode("id", Form.hfFirstID.Value.ToString());
			Form.treeRight.LocateNode("id", "00000");
		}

		//复制权限
		internal void OnCopyRightsClick(object sender, EventArgs e)
		{
			string eid = ((IHashObject)Form.treeLeft.SelectedNode.Data).GetValue<string>("id");
			// On the left tree, id 00000 is treated as "no specific operator", so copying from it
			// is refused.
			UIUtils.CheckError(eid == "00000", "请先选择一个操作员。");
			SelectorIntf.SelectOPtype(new SelectorEdit(), new List<ClientCommonLibrary.Common.BaseSelectOption> { }, delegate(List<ClientCommonLibrary.Common.BaseInfo> result)
			{
				// Only the first selected entry is used, and an empty selection does nothing. The
				// target may be neither the source operator nor the one held in hfManagerID.
				if (result.Count > 0)
				{
					if (result[0].TypeId == eid)
					{
						MessageBox.Show("不能将基本信息权限复制给自身。");
					}
					else if (result[0].TypeId == Form.hfManagerID.Value.ToString())
					{
						MessageBox.Show("不能将基本信息权限复制给会计主管。");
					}
					else
					{
						// The prompt strips spaces from the base type's display text. The copy
						// runs only after the user confirms, and its empty callback leaves the
						// grid unreloaded.
						MessageBox.ConfirmOk(string.Format("确定将“{0}”的{1}权限复制给“{2}”？", Form.treeLeft.SelectedNode.Text, Form.ddeBaseType.Text.Replace(" ", ""), result[0].FullName), delegate
						{
							Service.RtCopyBaseRights(Form.ddeBaseType.Value.ToString(), eid, result[0].TypeId, delegate
							 {
							 });
						});
					}
				}
			});
		}

		//刷新
		internal void OnRefreshClick(object sender, EventArgs e)
		{
			// Reloads the left tree, then selects the first operator again and reloads the right
			// tree and grid. The grid is reloaded once more inside GetRightTree's own callback.
			Service.GetLeftTree(delegate(Carpa.Collections.IHashObject result)
			{
				Form.treeLeft.DataSource = result;
				//加载菜单权限树
				Form.Dispatcher.BeginInvoke(delegate()
				{
					Form.treeLeft.LocateNode("id", Form.hfFirstID.Value.ToString());
					GetRightTree();
					GetGridData();
				});
			}
			);
		}

		//权限范围变化
		internal void DoBaseTypeChange(object sender, EventArgs e)
		{
			// A new base type needs a new right tree; that tree's callback also resets the column
			// captions and reloads the grid.
			GetRightTree();
		}

		//权限树右键变化
		internal void OnTvRightChanged(object sender, EventArgs e)
		{
			GetGridData();
		}

		//操作员信息树右键变化
		internal void OnTvLeftChanged(object sender, EventArgs e)
		{
			if (Form.treeLeft.SelectedNode == null) { return; }
			// For id 00000 the selected-operator label is hidden; otherwise it shows the node
			// text. The grid is reloaded either way.
			if (((IHashObject)Form.treeLeft.SelectedNode.Data).GetValue<string>("id") == "00000")
			{
				Form.lblSelectOper.IsVisible = false;
			}
			else
			{
				Form.lblSelectOper.IsVisible = true;
				Form.lblSelectOper.Text = Form.treeLeft.SelectedNode.Text;
			}
			GetGridData();
		}

		private void GetRightTree()
		{
			Service.GetRightTree(Form.ddeBaseType.Value.ToString(), delegate(Carpa.Collections.IHashObject result)
			{
				Form.treeRight.DataSource = result;
				// BeginInvoke queues this work behind the DataSource change, so LocateNode
				// searches the new nodes.
				Form.Dispatcher.BeginInvoke(delegate()
				{
					Form.treeRight.LocateNode("id", "00000");
					GetTitle();
					GetGridData();
				});
			}
			);
		}

		private void GetGridData()
		{
			// Example: base type K, a right node with id 12 and a left node with id 00000 give
			// cmode K, operatorid 00000, and parid first 12 and then aaa. A null selection in
			// either tree falls back to 00000.
			PageParams["cmode"] = Form.ddeBaseType.Value.ToString();

			//权限组Id
			if (Form.treeRight.SelectedNode == null)
			{
				PageParams["parid"] = "00000";
			}
			else
			{
				PageParams["parid"] = ((IHashObject)Form.treeRight.SelectedNode.Data).GetValue<string>("id");
			}

			if (Form.treeLeft.SelectedNode == null)
			{
				PageParams["operatorid"] = "00000";
			}
			else
			{
				HashObject hash = (HashObject)Form.treeLeft.SelectedNode.Data;
				PageParams["operatorid"] = hash.GetValue<string>("id");
				if (hash.GetValue<string>("id") == "00000")
				{
					// This overrides the parid taken from the right tree, but only when the left
					// id is 00000.
					PageParams["parid"] = "aaa";
				}
			}

			Form.grid.Pager.Refresh(PageParams);
		}

		private void GetTitle()
		{
			string value = Form.ddeBaseType.Value.ToString();
			// Only K, S and C change the captions; any other value leaves the previous captions in
			// place.
			if (value == "K")
			{
				Form.grid.FindColumn("usercode").Caption = "仓库编号";
				Form.grid.FindColumn("fullname").Caption = "仓库全名";
			}
			else if (value == "S")
			{
				Form.grid.FindColumn("usercode").Caption = "供应商编号";
				Form.grid.FindColumn("fullname").Caption = "供应商全名";
			}
			else if (value == "C")
			{
				Form.grid.FindColumn("usercode").Caption = "客户编号";
				Form.grid.FindColumn("fullname").Caption = "客户全名";
			}
		}

		//全选，全不选
		internal void OnAllClick(object sender, EventArgs e)
		{
			//选择左侧的操作员节点
			UIUtils.CheckError(Form.treeLeft.SelectedNode == null || ((IHashObject)Form.treeLeft.SelectedNode.Data).GetValue<string>("id") == "00000", "请选择一个具体的操作员再进行权限设置。");

			// This check relies on the line above having already ruled out a null selection and id
			// 00000.
			UIUtils.CheckError(((IHashObject)Form.treeLeft.SelectedNode.Data).GetValue<int>("isManager") == 1, "会计主管拥有所有基本信息的权限，不能设置。");

			// The clicked button's Tag supplies the operation code, and the right tree's selected
			// node supplies the group id. The fifth argument is 0 here and 1 in DoChange. Only a
			// result of 0 reloads the grid.
			Service.RtModifyBaseRights((sender as Button).Tag.ToString(), Form.ddeBaseType.Value.ToString(), ((IHashObject)Form.treeLeft.SelectedNode.Data).GetValue<string>("id"), ((IHashObject)Form.treeRight.SelectedNode.Data).GetValue<string>("id"), 0, delegate(int result)
			  {
				  if (result == 0) { GetGridData(); }
			  });
		}

		//表格中权限的复选框变化事情
		internal void DoChange(object sender, ColumnChangeEventArgs e)
		{
			if (isChange) { isChange = false; return; }

			int index = Form.grid.SelectedRowIndex;
			IHashObject hash = Form.grid.SelectedRowData;
			// A true value sends "D" to the service and false sends "A". Any revert writes the
			// negation of this value back into the row.
			bool iFlag = hash.GetValue<bool>("selected");

			//选择左侧的操作员节点
			if (Form.treeLeft.SelectedNode == null)
			{
				// With no operator node selected, the row is reverted before the message is shown.
				SetRightGridSelect(hash, index, iFlag);
				Galbenia.Windows.Common.MessageBox.Show("请选择一个具体的操作员再进行权限设置。");
				return;
			}

			//会计主管具有所有的权限，不能设置
			if (((IHashObject)Form.treeLeft.SelectedNode.Data).GetValue<int>("isManager") == 1)
			{
				SetRightGridSelect(hash, index, iFlag);
				Galbenia.Windows.Common.MessageBox.Show("会计主管拥有所有基本信息的权限，不能设置。");
				return;
			}

			// Rows with an empty or null typeid keep the edit, with no service call and no revert.
			if (hash.GetValue<string>("typeid") == "" || hash.GetValue<string>("typeid") == null) { return; }
			Service.RtModifyBaseRights((iFlag == true ? "D" : "A"), Form.ddeBaseType.Value.ToString(), ((IHashObject)Form.treeLeft.SelectedNode.Data).GetValue<string>("id"), hash.GetValue<string>("typeid"), 1, delegate(int result)
			  {
				  // A nonzero result reverts the row; a result of 0 keeps the edit.
				  if (result != 0)
				  {
					  SetRightGridSelect(hash, index, iFlag);
				  }
			  });
		}

		//恢复格点未选中状态
		private void SetRightGridSelect(IHashObject hash, int index, bool iFlag)
		{
			// Example: iFlag true writes selected = false back into the row at index. isChange
			// then makes the next DoChange return without a service call.
			hash["selected"] = !iFlag;
			Form.grid.ModifyRowData(index, hash, true);
			isChange = true;
		}

		//修改左侧树显示图标
		internal void OnTreeLeftNodeRendering(object sender, TreeNodeRenderingEventArgs e)
		{
			HashObject row = (HashObject)e.Node.Data;
			// Id 00000 gets the user icon and every other node the group icon; every left node is
			// expanded.
			e.Icon = row.GetValue<string>("id") == "00000" ? "/ClientCommonLibrary;component/Images/user.png" : "/ClientCommonLibrary;component/Images/group.png";
			//默认展开节点
			e.Node.IsExpanded = true;
		}

		//修改有结算系统权限树显示图标
		internal void onTreeRightNodeRendering(object sender, TreeNodeRenderingEventArgs e)
		{
			HashObject row = (HashObject)e.Node.Data;
			// Only the node with id 00000 is expanded on the right; its children stay as they are.
			bool iFlag = row.GetValue<string>("id") == "00000";
			e.Icon = (iFlag) ? "/ClientCommonLibrary;component/Images/allmodule.png" : "/ClientCommonLibrary;component/Images/module.png";

			//显示完整树形结构
			if (iFlag) { e.Node.IsExpanded = true; }
		}

		//退出
		internal void OnExitFormClick(object sender, EventArgs e)
		{
			Form.Close();
		}

		//帮助
		internal void HClick(object sender, EventArgs e)
		{
			ClientCommonLibrary.Common.AppUtils.ExecHelp("文件/基本信息授权", false);
		}

		//权限重置
		internal void OnConfigResetted(object sender, EventArgs e)
		{
			// After a config reset, the column captions are set again from the current base type.
			GetTitle();
		}
	}
}
