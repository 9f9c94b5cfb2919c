/*
 * Lets the user pick a basic-information type from a tree and a return type from a grid for the
 * entry named by CMXwColumnNo and CMXwColumnNoName. It then saves that pair for the current
 * voucher type, copies it to one other voucher type or to all of them, or clears it. DoFormLoaded
 * reads the same PageParams keys to preselect the node and row that SaveDataToPageParams writes
 * back before each save, so the caller gets the chosen values. isLoading holds off tree-change
 * reloads until the first load ends, and isSaveData lets cancel close with DoOk after a copy or
 * clear.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using CommonClient.Selector;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Carpa.Collections;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
	public class SetUpBasicSelectAction : PageAction<SetUpBasicSelectForm, SetUpBasicSelectServiceProxy>
	{
		public SetUpBasicSelectAction(SetUpBasicSelectForm form)
		  : base(form)
		{

		}
		public SetUpBasicSelectAction()
		{

		}
		protected override SetUpBasicSelectForm CreateForm()
		{
			return GamlReader.LoadForm<SetUpBasicSelectForm>("SysMaintainManage/BusinessManage/SetUpBasicSelect.gaml");
		}
		/// <summary>
		/// DataArea page parameter, 0 when absent; only passed to OtherFormulaExist together with
		/// the CMXwColumnNo pair.
		/// </summary>
		private int nDataArea;
		public override void Initialize()
		{
			base.Initialize();
			nDataArea = PageParams.GetValue<int>("DataArea", 0);
		}
		/// <summary>
		/// 取消、关闭
		/// </summary>
		internal void DoCancelClick(object sender, EventArgs e)
		{
			// After a successful copy or clear, closing reports success to the caller even though
			// the on-screen selection was not saved.
			if (isSaveData)
				Form.DoOk();
			else
				Form.DoCancel();
		}
		/// <summary>
		/// 树节点图标改变
		/// </summary>
		internal void OnUserTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
		{
			RenderNode(e.Node);
		}
		/// <summary>
		/// 刷新子节点的图标
		/// </summary>
		protected void RefTreeNodeIcon(TreeNodeCollection tns)
		{
			// Recursion reaches nodes at every depth; the parameterless overload below only
			// renders top-level nodes.
			foreach (TreeNode tn in tns)
			{
				RenderNode(tn);
				if (tn.ChildNodes.Count > 0)
					RefTreeNodeIcon(tn.ChildNodes);
			}
		}
		/// <summary>
		/// 刷新Form上所有tn的图标
		/// </summary>
		private void RefTreeNodeIcon()
		{
			for (int i = 0; i < Form.tvList.ChildNodes.Count; i++)
			{
				TreeNode tn = Form.tvList.ChildNodes[i];
				RenderNode(tn);
			}
		}
		/// <summary>
		/// 设置单个节点的图标
		/// </summary>
		private void RenderNode(TreeNode tn)
		{
			if (tn == Form.tvList.SelectedNode)
				tn.Icon = CommonFunc.GetSYSImageName("单据格式设置图标2.jpg", true);
			else
				tn.Icon = CommonFunc.GetSYSImageName("单据格式设置图标1.jpg", true);
		}
		/// <summary>
		/// 处理单据改变
		/// </summary>
		internal void OnTvLeftChanged(object sender, EventArgs e)
		{
			// Ignored while DoFormLoaded is selecting the node itself, so the grid is loaded once
			// by that routine; after that each change reloads the grid for the new node's
			// BasicType, 0 if missing.
			if (isLoading)
				return;
			int nBasicType = (Form.tvList.SelectedNode.Data as HashObject).GetValue<int>("BasicType", 0);
			//调用节点的图标渐变程序，实现当前节点的结构
			RefTreeNodeIcon(Form.tvList.ChildNodes);
			//调出明细数据
			ShowGrid(nBasicType);
		}
		/// <summary>
		/// 刷新右边的Grid
		/// </summary>
		private void ShowGrid(int BasicType)
		{
			Service.ReadBasicFields(BasicType, delegate(System.Collections.IList result)
			{
				Form.grid.Refresh(result);
			});
		}
		internal void DoModifyClick(object sender, EventArgs e)
		{
			DoOkClick(sender, e);
		}
		private bool isSaveData = false;
		private bool isLoading = true;
		/// <summary>
		/// 窗体装入时
		/// </summary>
		internal void DoFormLoaded(object sender, EventArgs e)
		{
			isLoading = true;
			// Expects a single root whose children are the basic types; the last child matching
			// the PageParams BasicType is selected, and with no match the first child is used.
			Form.tvList.ChildNodes[0].IsExpanded = true;
			//将树定位到第一个结点
			foreach (TreeNode tn in Form.tvList.ChildNodes[0].ChildNodes)
			{
				if ((tn.Data as HashObject).GetValue<int>("BasicType") == PageParams.GetValue<int>("BasicType"))
				{
					Form.tvList.SelectedNode = tn;
				}
			}
			if (Form.tvList.SelectedNode == null)
				Form.tvList.SelectedNode = Form.tvList.ChildNodes[0].ChildNodes[0];
			Form.Dispatcher.BeginInvoke(delegate()
			{
				RenderNode(Form.tvList.SelectedNode);
				int nBasicType = (Form.tvList.SelectedNode.Data as HashObject).GetValue<int>("BasicType", 0);
				Service.ReadBasicFields(nBasicType, delegate(System.Collections.IList result)
				{
					Form.grid.Refresh(result);
					for (int i = 0; i < Form.grid.RecordCount; i++)
					{
						// Reselects the row whose returntypename equals the PageParams
						// ReturnTypeName; several matches leave the last one selected, none leaves
						// the grid as Refresh set it.
						if (Form.grid.CMGetRowData(i).GetValue<string>("returntypename") == PageParams.GetValue<string>("ReturnTypeName"))
						{
							Form.grid.SelectedRowIndex = i;
						}
					}
					// Cleared only in this callback, after the grid and its row are set, so tree
					// changes take effect from here on.
					isLoading = false;
				});
			});
		}
		/// <summary>
		/// 保存
		/// </summary>
		internal void DoOkClick(object sender, EventArgs e)
		{
			SaveDataToPageParams();
			Service.SaveVchType(PageParams, delegate()
			{
				MessageBox.Show("保存成功。", delegate()
				{
					Form.DoOk();
				});
			});
		}
		private void SaveDataToPageParams()
		{
			// A default of -1 makes a node without BasicType fail the check below; the chosen
			// values go into PageParams so both the caller and the save calls see them.
			int nBasicType = ((Form.tvList.SelectedNode.Data as HashObject).GetValue<int>("BasicType", -1));
			UIUtils.CheckError(nBasicType < 0, "请选择一项基本信息。");
			PageParams["BasicType"] = nBasicType;
			PageParams["BasicFullName"] = (Form.tvList.SelectedNode.Data as HashObject).GetValue<string>("BasicFullName");
			if (Form.grid.SelectedRowData == null)
				PageParams["ReturnTypeName"] = "";
			else
				PageParams["ReturnTypeName"] = Form.grid.SelectedRowData.GetValue<string>("returntypename");
		}
		/// <summary>
		/// 全部其它单据
		/// </summary>
		internal void DoOtherVchtypeClick(object sender, EventArgs e)
		{
			SaveDataToPageParams();
			SelectorIntf.SelectBilltype(null, null, delegate(List<BaseInfo> info)
			{
				// Only the first chosen bill type is used; its Rec value becomes the target
				// VchType, and copying onto the current VchType is rejected.
				string oVchtype = info[0].Rec.ToString();
				UIUtils.CheckError(PageParams.GetValue<string>("VchType") == oVchtype, "不能将设置复制给自己。");
				// The existence check is scoped by target voucher type, the CMXwColumnNo pair and
				// nDataArea.
				Service.OtherFormulaExist(oVchtype, PageParams.GetValue<int>("CMXwColumnNo"),PageParams.GetValue<string>("CMXwColumnNoName"), nDataArea,delegate(Carpa.Collections.IHashObject otherFormula)
				{
					Carpa.Collections.IHashObject param = PageParams.Clone();
					param["VchType"] = oVchtype;
					// A non-empty basictype means the target already has a setting, which the user
					// must agree to overwrite; otherwise the clone is saved straight away.
					if (otherFormula.GetValue<string>("basictype", "") != string.Empty)
					{
						string msg = string.Format("【{0}】的【{1}】已有设置，是否将当前的设置覆盖它？", info[0].FullName,PageParams.GetValue<string>("CMXwColumnNoName"));
						ClientCommonLibrary.Common.MessageCommonBox.ConfirmYesNo(msg, delegate(bool isYes)
						{
							if (isYes)
								Service.SaveOtherVchtype(param, delegate()
								{
									MessageBox.Show(string.Format("已经将基本信息选择成功复制到【{0}】的【{1}】下。", GlobalStaticParams.GetBillName(int.Parse(oVchtype)), PageParams.GetValue<string>("CMXwColumnNoName")));
									isSaveData = true;
								});
						});
					}
					else
						Service.SaveOtherVchtype(param, delegate()
						{
							MessageBox.Show(string.Format("已经将基本信息选择成功复制到【{0}】的【{1}】下。", GlobalStaticParams.GetBillName(int.Parse(oVchtype)), PageParams.GetValue<string>("CMXwColumnNoName")));
							isSaveData = true;
						});
				});
			});
		}
		/// <summary>
		/// 全部单据
		/// </summary>
		internal void DoAllVchtypeClick(object sender, EventArgs e)
		{
			SaveDataToPageParams();
			// Cloned before the confirmation, so the selection at click time is what gets copied
			// to all voucher types.
			Carpa.Collections.IHashObject param = PageParams.Clone();
			MessageBox.ConfirmOk("当前操作将会覆盖已有的设置，请确认继续。", delegate()
			{
			    Service.SaveAllVchtype(param, delegate()
			    {
			        MessageBox.Show(string.Format("已经将基本信息选择成功复制到全部单据的【{0}】下。",PageParams.GetValue<string>("CMXwColumnNoName")));
			        isSaveData = true;
			    });
			});
		}
		/// <summary>
		/// 清空
		/// </summary>
		internal void DoClearClick(object sender, EventArgs e)
		{
		    Carpa.Collections.IHashObject param = PageParams.Clone();
			// -1 with empty names is the cleared state; the clone becomes PageParams only once the
			// clear is saved, so the caller then gets the cleared setting.
			param["BasicType"] = -1;
			param["BasicFullName"] = "";
			param["ReturnTypeName"] = "";
			MessageBox.ConfirmOk("数据清空后不能恢复，请确认继续。", delegate()
			{
				Service.SaveVchType(param, delegate()
				{
					MessageBox.Show("清空成功。", delegate()
					{
						isSaveData = true;
						PageParams = param;
						Form.DoOk();
					});
				});
			});
		}
	}
}
