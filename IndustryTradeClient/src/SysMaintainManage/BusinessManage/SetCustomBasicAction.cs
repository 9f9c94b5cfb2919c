/*
 * Lets the user pick a basic-information type from a tree and a return type from a grid, then
 * saves that pair for the current voucher type, copies it to one other voucher type or to all of
 * them, or clears it. Initialize reads DataType and a DataSource record, and DoFormLoaded uses
 * DataSource to preselect the node and row. isLoading keeps tree-change events from reloading the
 * grid until that first load ends. Every save path except clear first runs SaveDataToPageParams,
 * and isSaveData lets a later cancel close with DoOk once a copy or clear has succeeded.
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
	public class SetCustomBasicAction : PageAction<SetCustomBasicForm, SetCustomBasicServiceProxy>
	{
		public SetCustomBasicAction(SetCustomBasicForm form)
		  : base(form)
        {

		}
		public SetCustomBasicAction()
		{

		}
		protected override SetCustomBasicForm CreateForm()
		{
			return GamlReader.LoadForm<SetCustomBasicForm>("SysMaintainManage/BusinessManage/SetCustomBasic.gaml");
		}
		/// <summary>
		/// DataType page parameter, 0 when absent; only used as an argument to OtherFormulaExist
		/// when checking the target voucher type.
		/// </summary>
		private int nDataType;
        #region 子表数据
        /// <summary>
        /// Record of the current setting; Initialize replaces this empty default with the
        /// ServerContext entry, whose basictype and returntypename keys DoFormLoaded matches
        /// against the tree and grid.
        /// </summary>
        private IHashObject DataSource =new HashObject();
        #endregion
		public override void Initialize()
		{
			base.Initialize();
			nDataType = PageParams.GetValue<int>("DataType", 0);
            DataSource = ServerContext["DataSource"] as IHashObject;
		}
		/// <summary>
		/// 取消、关闭
		/// </summary>
		internal void DoCancelClick(object sender, EventArgs e)
		{
			// isSaveData is set only after a copy or clear succeeds, so closing afterwards still
			// reports success to the caller even though the selection on screen was not saved.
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
			// While DoFormLoaded sets the selection itself this event is ignored, leaving the grid
			// load to that routine; afterwards a node without BasicType reads as 0.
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
		/// <summary>
		/// Starts true so tree-change events raised before the form has loaded are ignored; only
		/// the last callback in DoFormLoaded clears it.
		/// </summary>
		private bool isLoading = true;
		/// <summary>
		/// 窗体装入时
		/// </summary>
		internal void DoFormLoaded(object sender, EventArgs e)
		{
			isLoading = true;
			// Expects one root whose children are the basic types; the loop keeps the last child
			// whose BasicType equals DataSource's basictype, and if none matches the first child
			// is used.
			Form.tvList.ChildNodes[0].IsExpanded = true;
			//将树定位到第一个结点
			foreach (TreeNode tn in Form.tvList.ChildNodes[0].ChildNodes)
			{
				if ((tn.Data as HashObject).GetValue<int>("BasicType") == DataSource.GetValue<int>("basictype") )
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
						// The row whose returntypename equals the stored one is selected; with
						// several matches the last wins, with none the grid keeps whatever
						// selection Refresh leaves.
						if (Form.grid.CMGetRowData(i).GetValue<string>("returntypename") == DataSource.GetValue<string>("returntypename"))
						{
							Form.grid.SelectedRowIndex = i;
						}
					}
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
			// A default of -1 makes a node without BasicType fail the check below, which reports
			// that a basic type must be chosen.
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
				string oVchtype = info[0].Rec.ToString();
				UIUtils.CheckError(PageParams.GetValue<string>("VchType") == oVchtype, "不能将设置复制给自己。");
				Service.OtherFormulaExist(oVchtype, nDataType, delegate(Carpa.Collections.IHashObject otherFormula)
				{
					Carpa.Collections.IHashObject param = PageParams.Clone();
					param["VchType"] = oVchtype;
					// A non-empty basictype in the returned record means the target already has a
					// setting, so the user must confirm overwriting it; otherwise the copy is
					// saved at once.
					if (otherFormula.GetValue<string>("basictype", "") != string.Empty)
					{
						string msg = string.Format("【{0}】的【{1}】已有设置，是否将当前的设置覆盖它？", info[0].FullName, PageParams.GetValue<string>("CustomName"));
						ClientCommonLibrary.Common.MessageCommonBox.ConfirmYesNo(msg, delegate(bool isYes)
						{
							if (isYes)
								Service.SaveOtherVchtype(param, delegate()
								{
									MessageBox.Show(string.Format("已经将基本信息选择成功复制到【{0}】的【{1}】下。", GlobalStaticParams.GetBillName(int.Parse(oVchtype)), PageParams.GetValue<string>("CustomName")));
									isSaveData = true;
								});
						});
					}
					else
						Service.SaveOtherVchtype(param, delegate()
						{
							MessageBox.Show(string.Format("已经将基本信息选择成功复制到【{0}】的【{1}】下。", GlobalStaticParams.GetBillName(int.Parse(oVchtype)), PageParams.GetValue<string>("CustomName")));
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
			// The clone is taken before confirmation, so it holds the selection at the time of the
			// click.
			Carpa.Collections.IHashObject param = PageParams.Clone();
			MessageBox.ConfirmOk("当前操作将会覆盖已有的设置，请确认继续。", delegate()
			{
			    Service.SaveAllVchtype(param, delegate()
			    {
			        MessageBox.Show(string.Format("已经将基本信息选择成功复制到全部单据的【{0}】下。",PageParams.GetValue<string>("CustomName")));
			        isSaveData = true;
			    });
			});
		}
		/// <summary>
		/// 清空
		/// </summary>
		internal void DoClearClick(object sender, EventArgs e)
		{
		    // Only the clone gets the cleared values of -1 and empty names; PageParams keeps the
		    // old selection while the cleared setting is saved for the current voucher type.
		    Carpa.Collections.IHashObject param = PageParams.Clone();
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
						Form.DoOk();
					});
				});
			});
		}
	}
}
