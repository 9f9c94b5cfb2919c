/*
 * Collects options for a department profit-and-loss query: the checked tree nodes, a period range
 * and two checkboxes. It validates them and passes them back through PageParams before DoOk.
 * TTreeRec holds one checked node. okClick clears FBaseInfoList and refills it by walking the tree
 * recursively from the first root node, counting only checked leaves. FBaseTypeName, read from
 * QueryBaseType at initialization, only changes the wording of the empty-selection message.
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

namespace IndustryTradeClient.FAManage.Report
{
	/// <summary>
	/// One checked tree node as passed on in baseInfoList: its type id, parent id, displayed name
	/// and child count.
	/// </summary>
	public class TTreeRec
	{
		public string TypeId = ""; //类型
		public string ParId = ""; //父ID
		public string FullName = ""; //名称
		public int Sonnum = 0; //子节点数量
	}

	/// <summary>
	/// 部门损益表查询的业务动作
	/// </summary>
    public class DepartLossProfitQueryAction : PageAction<DepartLossProfitQueryForm, DepartLossProfitQueryServiceProxy>
    {
		string FBaseTypeName = "";
		List<TTreeRec> FBaseInfoList = new List<TTreeRec>(); // 一个集合

		public DepartLossProfitQueryAction(DepartLossProfitQueryForm form)
			: base(form)
		{
		}

		public DepartLossProfitQueryAction()
		{
		}

		protected override DepartLossProfitQueryForm CreateForm()
		{
			return GamlReader.LoadForm<DepartLossProfitQueryForm>("FAManage/Report/DepartLossProfitQuery.gaml");
		}

		/// <summary>
        /// 初始化业务动作
        /// </summary>
        public override void Initialize()
        {
			// 如果定义了业务动作的初始化操作，可以在此重载初始化方法进行处理
			base.Initialize();
			FBaseTypeName = base.PageParams.GetValue<string>("QueryBaseType");
			BindData();
        }

        #region 事件处理
		/// <summary>
		///  检查数据是否合法
		/// </summary>
		internal void okClick(object sender, EventArgs e)
		{
			int CurrPeriod = AppUtils.ToInt32(ServerContext["CurrPeriod"]);
			int beginPeriod = AppUtils.ToInt32(Form.cmbBeginPeriod.Value);
			int endPeriod = AppUtils.ToInt32(Form.cmbEndPeriod.Value);

			// Zero or negative periods fall back to CurrPeriod only for this comparison;
			// PageParams later receives the combo values unchanged.
			beginPeriod = (beginPeriod <= 0) ? CurrPeriod : beginPeriod;
			endPeriod = (endPeriod <= 0) ? CurrPeriod : endPeriod;

			UIUtils.CheckError(beginPeriod > endPeriod, "开始期间不能大于结束期间。");

			int maxSel = 0;
			// Cleared before each walk so repeated OK clicks do not accumulate records from
			// earlier clicks.
			FBaseInfoList.Clear();
			GetBaseTreeCheckList(Form.BaseInfoTree.ChildNodes[0], ref maxSel);

			// maxSel counts checked leaves only, so a checked parent with three checked leaves
			// adds four records but counts 3 against the limit of 80.
			UIUtils.CheckError(maxSel > 80, "最多只能选80项，选择无效。");
			if (FBaseTypeName.Equals("Mtype"))
			{
				UIUtils.CheckError(maxSel <= 0, "至少选择一个项目。");
			}
			else
			{
				UIUtils.CheckError(maxSel <= 0, "至少选择一个部门。");
			}

			PageParams["BeginPeriod"] = Form.cmbBeginPeriod.Value;
			PageParams["EndPeriod"] = Form.cmbEndPeriod.Value;
			PageParams["baseInfoList"] = FBaseInfoList; // 部门或核算项目编码
			PageParams["isCotainNoAccount"] = Form.chContainNotAccount.IsChecked;
			PageParams["HideZero"] = Form.chkHideZero.IsChecked;
			Form.DoOk();
		}

		/// <summary>
		/// 获取基础表TreeCtrl的当前项选择
		/// </summary>
		/// <param name="treeNode">树控件的基础节点</param>
		/// <param name="nCount">总数</param>
		private void GetBaseTreeCheckList(TreeNode treeNode, ref int nCount)
		{   
			IHashObject hsData = treeNode.Data as HashObject;
			if (treeNode.IsChecked)
			{
				TTreeRec treeRec = new TTreeRec();
				treeRec.ParId = hsData.GetValue<string>("parid");
				treeRec.TypeId = hsData.GetValue<string>("typeid");
				treeRec.FullName = treeNode.Text;
				treeRec.Sonnum = hsData.GetValue<int>("sonnum");
				FBaseInfoList.Add(treeRec);
				if (treeRec.Sonnum <= 0)
				{
					nCount++;
				}
			}
			// Children are visited only for nodes with sonnum above zero that are checked or
			// contain a selection, so branches with nothing selected are skipped.
			if ((hsData.GetValue<int>("sonnum", 0) > 0) && (treeNode.IsChecked || treeNode.ContainsSelection))
			{
				foreach (TreeNode treeNodeTemp in treeNode.ChildNodes)
				{
					GetBaseTreeCheckList(treeNodeTemp, ref nCount);
				}
			}
		}

		/// <summary>
		/// 绑定查询选项数据
		/// </summary>
		private void BindData()
		{
			// When the parameters are absent, isCotainNoAccount defaults to false and HideZero to
			// true.
			Form.chContainNotAccount.IsChecked = base.PageParams.GetValue<bool>("isCotainNoAccount", false);
			Form.chkHideZero.IsChecked = base.PageParams.GetValue<bool>("HideZero", true);
		}

		/// <summary>
		/// TreeView树控件数据加载完毕的操作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void DoFormLoaded(object sender, EventArgs e)
		{
			// Expands the first root node once loading ends so its children are visible.
			if (Form.BaseInfoTree.ChildNodes[0] != null)
			{
				Form.BaseInfoTree.ChildNodes[0].IsExpanded = true;
			}
		}
		#endregion
    }
}
