/*
 * Drives a report-query form in two modes: a period range or a date range, switched by the
 * periodOrDate radio list, with PeriodField being the key that stores that choice. Query
 * conditions can be saved as named presets under the first root node of mySummary. Each insert,
 * update or delete goes through Service.DoQuery2 with as_mode I, U or D. Selecting a preset copies
 * its stored condition values back into the controls, while selecting the root resets them. A
 * second tree, myAtype, is edited through add, edit and delete buttons that reload it from the
 * service. Control fields are null until InitControls has run, so every handler depends on it.
 */
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace IndustryTradeClient.FAManage.Report.AssReport
{
	/// <summary>
	/// 统一处理往来科目的三个报表明细账
	/// </summary>
	public class AssReportQueryParentAction<TForm, TService> : FinancialParentAction<TForm, TService>
		where TForm : Form
		where TService : IndustryTradeServer.FAManage.Report.AssReport.Proxy.AssReportQueryParentServiceProxy
	{
		/// <summary>
		/// Key read from a myAtype node's data to fill szName when opening the edit dialog.
		/// </summary>
		protected const string ListTextField = "fullname";
		/// <summary>
		/// Key read from a myAtype node's data to fill szTypeId when opening the edit dialog.
		/// </summary>
		protected const string ListValueField = "typeid";
		// 图标所在的资源路径（同 FinancialParentAction 的树节点图标）
		private const string SvrPath = "/ClientCommonLibrary;component/";

		public AssReportQueryParentAction() { }

		public AssReportQueryParentAction(TForm form) : base(form) { }

		#region Public Methods
		/// <summary>
		/// PeriodField is set before base.Initialize runs, so the key is already in place for
		/// anything the base initialization triggers.
		/// </summary>
		public override void Initialize()
		{
			this.PeriodField = "condition09";

			base.Initialize();
		}
		#endregion

		#region Properties
		protected RadioButtonList periodOrDate;
		protected DropDownEdit beginPeriod;
		protected DropDownEdit endPeriod;
		protected DropDownEdit ForeignCurrency;
		protected DateEdit beginDate;
		protected DateEdit endDate;
		protected CheckBox chkAccount;
		protected TreeView myAtype;

		/// <summary>
		/// Key in a preset's data that holds the period/date choice: "1" means period mode, and any
		/// other value, empty included, means date mode.
		/// </summary>
		protected string PeriodField { get; set; }

		private XWSelectorEdit edtAtype;
		private Button btnSave;
		private Button btnDelete;
		#endregion

		#region protected override void TreeSelectionChanged(object sender, EventArgs e)
		/// <summary>
		/// Save and delete are enabled only when the selected node's text differs from RootText, so
		/// they stay off while the root is selected.
		/// </summary>
		protected override void TreeSelectionChanged(object sender, EventArgs e)
		{
			base.TreeSelectionChanged(sender, e);

			btnSave.IsEnabled = (this.mySummary.SelectedNode.Text != RootText);
			btnDelete.IsEnabled = btnSave.IsEnabled;
		}
		#endregion

		#region protected override void InitControls()
		/// <summary>
		/// ForeignCurrency and myAtype are treated as optional, and later code checks them for null
		/// before use.
		/// </summary>
		protected override void InitControls()
		{
			base.InitControls();

			this.periodOrDate = this.Form.FindControl<RadioButtonList>("Period");
			this.beginPeriod = this.Form.FindControl<DropDownEdit>("beginPeriodEdit");
			this.endPeriod = this.Form.FindControl<DropDownEdit>("endPeriodEdit");
            this.beginPeriod.DefaultSelIndex0 = true;
            this.endPeriod.DefaultSelIndex0 = true;

			this.ForeignCurrency = this.Form.FindControl<DropDownEdit>("edtForeign");
			this.beginDate = this.Form.FindControl<DateEdit>("beginDayEdit");
			this.endDate = this.Form.FindControl<DateEdit>("endDayEdit");
			// These server dates become the defaults that DoDateQueryCheck(false) writes back into
			// the date editors.
			this.beginDate.DefaultValue = this.ServerContext["StartDate"];
			this.endDate.DefaultValue = this.ServerContext["EndDate"];
			this.chkAccount = this.Form.FindControl<CheckBox>("chkAccount");
			this.myAtype = this.Form.FindControl<TreeView>("myAtype");
			this.edtAtype = this.Form.FindControl<XWSelectorEdit>("edtAtype");
			this.btnSave = this.Form.FindControl<Button>("btnSave");
			this.btnDelete = this.Form.FindControl<Button>("btnDelete");
		}
		#endregion

		#region DoSave DoAdd DoSaveSummary DoAddSummary DoDeleSummary DoCondition2Query
		#region internal void DoDateQuery(object sender, EventArgs e)
		internal void DoDateQuery(object sender, EventArgs e)
		{
			DoDateQuery();
		}
		#endregion

		#region private void DoDateQuery()
		private void DoDateQuery()
		{
			// Compares as a string, so both the int 1 set for the root and the string "1" loaded
			// from a preset select period mode.
			bool isCheck = (this.periodOrDate.Value.ToString() == "1");

			this.DoDateQueryCheck(isCheck);
		}
		#endregion

		#region protected void SetTreeNodeIcon(TreeView treeView, TreeNode node)
		/// <summary>
		/// The selected node gets atype2.png and every other node gets atype1.png. When nothing is
		/// selected, every node gets atype1.png.
		/// </summary>
		protected void SetTreeNodeIcon(TreeView treeView, TreeNode node)
		{
			if (node == null) return;

			if (treeView.SelectedNode != null)
			{
				if (node == treeView.SelectedNode)
					node.Icon = string.Format("{0}Images/atype2.png", SvrPath);
				else
					node.Icon = string.Format("{0}Images/atype1.png", SvrPath);
			}
			else
				node.Icon = string.Format("{0}Images/atype1.png", SvrPath);
		}
		#endregion

		#region protected void RefreshTreeNodeIcon(TreeView treeView, TreeNodeCollection nodeList)
		/// <summary>
		/// Walks depth-first through the whole subtree, giving each node its icon before visiting
		/// its children.
		/// </summary>
		protected void RefreshTreeNodeIcon(TreeView treeView, TreeNodeCollection nodeList)
		{
			foreach (Galbenia.Windows.Controls.TreeNode node in nodeList)
			{
				this.SetTreeNodeIcon(treeView, node);

				if (node.ChildNodes.Count > 0)
					this.RefreshTreeNodeIcon(treeView, node.ChildNodes);
			}
		}
		#endregion

		#region protected override void DoTreeNodeDataOut()
		protected override void DoTreeNodeDataOut()
		{
			base.DoTreeNodeDataOut();

			TreeNode node = (TreeNode)this.mySummary.SelectedNode;
			IHashObject hs = node.Data as IHashObject;

			// The root is recognised by its text alone, so any node whose text equals RootText is
			// reset instead of loaded.
			if (node.Text == RootText)
				this.SetValueForRootNode();
			else
				this.SetValueForNode((IHashObject)node.Data);
		}
		#endregion

		#region protected virtual void SetValueForRootNode()
		/// <summary>
		/// Forces period mode, which also resets both period dropdowns to their first entry. It
		/// then clears the account check and disables save and delete.
		/// </summary>
		protected virtual void SetValueForRootNode()
		{
			this.periodOrDate.Value = 1;
			bool isCheck = (this.periodOrDate.Value.ToString() == "1");
			DoDateQueryCheck(isCheck);
			this.chkAccount.IsChecked = false;
			btnSave.IsEnabled = false;
			btnDelete.IsEnabled = false;
			if (this.ForeignCurrency != null && this.ForeignCurrency.IsEnabled)
				this.ForeignCurrency.SelectedIndex = 0;
		}
		#endregion

		#region protected virtual void SetValueForNode(IHashObject hs)
		protected virtual void SetValueForNode(IHashObject hs)
		{
			// A preset without the PeriodField key yields an empty string here, so it loads in
			// date mode.
			this.periodOrDate.Value = hs.GetValue<string>(this.PeriodField, string.Empty);
			this.beginPeriod.DefaultSelIndex0 = true;
			this.endPeriod.DefaultSelIndex0 = true;
			// DoDateQueryCheck runs before the stored values are assigned because it resets the
			// range controls. In the reverse order, the defaults would overwrite the preset's
			// values.
			if (hs.GetValue<string>(this.PeriodField) == "1")
			{
				DoDateQueryCheck(true);
				this.beginPeriod.Value = hs.GetValue<string>("condition01");
				this.endPeriod.Value = hs.GetValue<string>("condition02");
			}
			else
			{
				DoDateQueryCheck(false);
				this.beginDate.Value = hs.GetValue<DateTime>("condition01");
				this.endDate.Value = hs.GetValue<DateTime>("condition02");
			}
			// A missing condition03 defaults to 1, so the box is checked. A stored 0 leaves it
			// unchecked.
			this.chkAccount.IsChecked = (hs.GetValue<int>("condition03", 1) == 1);
			btnSave.IsEnabled = true;
			btnDelete.IsEnabled = true;

			if (this.ForeignCurrency != null && this.ForeignCurrency.IsEnabled)
			{
				// An empty condition21 becomes "0". If the assignment still leaves Value null, the
				// first currency item is selected instead.
				this.ForeignCurrency.Value = (string.IsNullOrEmpty(hs["condition21"].ToString()) ? "0" : hs["condition21"].ToString());
				if (this.ForeignCurrency.Value == null)
					this.ForeignCurrency.SelectedIndex = 0;
			}
		}
		#endregion

		#region protected void DoDateQueryCheck(bool isCheck)
		/// <summary>
		/// Shows exactly one of PeriodPanel and DayPanel. The panel being shown has its inputs
		/// reset, to index 0 for period or to the server defaults for dates.
		/// </summary>
		protected void DoDateQueryCheck(bool isCheck)
		{
			this.Form.FindControl<VPanel>("PeriodPanel").IsVisible = isCheck;
			this.Form.FindControl<VPanel>("DayPanel").IsVisible = !isCheck;
			if (isCheck)
			{
				this.beginPeriod.SelectedIndex = 0;
				this.endPeriod.SelectedIndex = 0;
			}
			else
			{
				this.beginDate.Value = this.beginDate.DefaultValue;
				this.endDate.Value = this.endDate.DefaultValue;
			}
		}
		#endregion

		#region protected virtual void CheckSummaryQueryParam()
		/// <summary>
		/// Empty hook that runs before a preset is added or saved, so derived forms can validate
		/// the current conditions.
		/// </summary>
		protected virtual void CheckSummaryQueryParam()
		{
		}
		#endregion

		#region internal void DoAddSummary(object sender, EventArgs e)
		/// <summary>
		/// Opens the name dialog with cMode "0". On Ok, a name already taken (per
		/// CheckSummaryNameIsExist) raises an error before the insert is sent.
		/// </summary>
		internal void DoAddSummary(object sender, EventArgs e)
		{
			CheckSummaryQueryParam();

			AccountNameAction accountName = new AccountNameAction();
			accountName.Form.PageParams["cMode"] = "0";
			accountName.Form.ShowModal();
			accountName.Form.Ok += delegate(object sender1, CancelEventArgs e1)
			{
				UIUtils.CheckError(this.CheckSummaryNameIsExist(accountName.Form.PageParams.GetValue<string>("bookName")), string.Format("已经存在相同名称的{0}。", "我的账簿"));
				this.LoadSummaryData("I", accountName.Form.PageParams.GetValue<string>("bookName"));
			};
		}
		#endregion

		#region internal void DoSaveSummary(object sender, EventArgs e)
		internal void DoSaveSummary(object sender, EventArgs e)
		{
			this.CheckSummaryQueryParam();
			// An update keeps the preset's name: the selected node's text is sent as ls_BookName.
			this.LoadSummaryData("U", mySummary.SelectedNode.Text);
		}
		#endregion

		#region internal void DoDeleSummary(object sender, EventArgs e)
		internal void DoDeleSummary(object sender, EventArgs e)
		{
			// Returns at once when the first root has no preset children.
			if (mySummary.ChildNodes[0].ChildNodes.Count == 0) return;

			// The delete request goes through the shared queryParams rather than a fresh
			// dictionary.
			this.queryParams["as_mode"] = "D";
			this.queryParams["ls_BookName"] = this.mySummary.SelectedNode.Text;
			this.Service.DoQuery2(this.queryParams, delegate(Carpa.Collections.IHashObject data)
			{
				this.mySummary.SelectedNode.Remove();
				// After removal, selects the first remaining preset, or the first root if none are
				// left, and then re-renders icons.
				if (mySummary.ChildNodes[0].ChildNodes.Count != 0)
				{
					this.mySummary.SelectedNode = this.mySummary.ChildNodes[0].ChildNodes[0];
				}
				else
				{
					this.mySummary.SelectedNode = this.mySummary.ChildNodes[0];
				}
				this.RenderTreeNodesIcons(this.mySummary.ChildNodes);
			});
		}
		#endregion

		#region private void LoadSummaryData(string as_mode, string ls_BookName)
		/// <summary>
		/// Mode R blanks the name, and every other mode requires a non-empty name. A new HashObject
		/// is built each call, so the param sent to the server is also what becomes the node's
		/// Data.
		/// </summary>
		private void LoadSummaryData(string as_mode, string ls_BookName)
		{
			if (as_mode == "R")
				ls_BookName = "";
			else
				UIUtils.CheckError(string.IsNullOrEmpty(ls_BookName), string.Format("{0}名称不能为空。", RootText));

			HashObject param = new HashObject();
			param["as_mode"] = as_mode;
			param["ls_BookName"] = ls_BookName;

			this.SetSummaryQueryParam(as_mode, param);

			this.Service.DoQuery2(param, delegate(Carpa.Collections.IHashObject data)
			{
				if (as_mode == "I")
				{
					TreeNode node = new TreeNode();
					node.Text = ls_BookName;
					// The node keeps the same condition values that were sent, so selecting it
					// later reloads them through SetValueForNode.
					node.Data = param;
					mySummary.ChildNodes[0].AppendChild(node);
					// Selects the newly added preset.
					this.mySummary.SelectedNode = node;
					this.RenderTreeNodesIcons(this.mySummary.ChildNodes);
				}
				else if (as_mode == "U")
				{
					this.mySummary.SelectedNode.Data = param;
				}
				else if (as_mode == "D")
				{
					// The index is read before Remove, because afterwards the node is no longer in
					// the collection.
					int index = this.mySummary.ChildNodes[0].ChildNodes.IndexOf(this.mySummary.SelectedNode);
					this.mySummary.SelectedNode.Remove();
					// Selects the previous sibling when one exists. For example, removing index 2
					// of 4 selects new index 1, and removing index 0 selects the new index 0.
					if (mySummary.ChildNodes[0].ChildNodes.Count > 0)
						this.mySummary.SelectedNode = this.mySummary.ChildNodes[0].ChildNodes[index >= 1 ? index - 1 : index];
					else
						this.mySummary.SelectedNode = this.mySummary.ChildNodes[0];
				}
			});
		}
		#endregion

		#region protected virtual void SetSummaryQueryParam(string as_mode, IHashObject param)
		/// <summary>
		/// In period mode, condition01 and condition02 hold the period dropdown values. In date
		/// mode they hold the dates formatted by DateUtils.DateToStr, and the cast assumes both
		/// date editors hold DateTime values.
		/// </summary>
		protected virtual void SetSummaryQueryParam(string as_mode, IHashObject param)
		{
			param["bookname"] = this.queryParams.GetValue<string>("bookname");
			param["prm_Summary"] = "0";
			param[this.PeriodField] = this.periodOrDate.Value.ToString();
			bool isCheck = (this.periodOrDate.Value.ToString() == "1");

			param["condition01"] = isCheck ? this.beginPeriod.Value : DateUtils.DateToStr((DateTime)this.beginDate.Value);
			param["condition02"] = isCheck ? this.endPeriod.Value : DateUtils.DateToStr((DateTime)this.endDate.Value);
			// Stored as 1 or 0, matching the read in SetValueForNode, which treats only 1 as
			// checked.
			param["condition03"] = this.chkAccount.IsChecked ? 1 : 0;

			if (this.myAtype != null)
			{
				// Without a selection, condition06 falls back to the first myAtype root's text, or
				// to an empty string when the tree is empty.
				if (this.myAtype.SelectedNode == null)
				{
					if (this.myAtype.ChildNodes.Count > 0)
						param["condition06"] = this.myAtype.ChildNodes[0].Text;
					else
						param["condition06"] = string.Empty;
				}
				else
					param["condition06"] = this.myAtype.SelectedNode.Text;
			}
			if (this.ForeignCurrency != null)
				param["condition21"] = this.ForeignCurrency.Value;
		}
		#endregion

		#region internal void DoTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
		internal void DoTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
		{
			this.RenderOneTreeNodeIcon(e.Node);
		}
		#endregion
		#endregion
		/// <summary>
		/// 确定：检查条件，把条件放进 PageParams，关闭对话框（打开它的菜单再以 PageParams 打开报表）
		/// </summary>
		internal void DoBtnOk(object sender, EventArgs e)
		{
			// Checks run first, then SetCondition writes PageParams, and only then does the form
			// close.
			CheckQueryParam();
			SetCondition();
			Form.DoOk();
		}
		/// <summary>
		/// Empty hook called by DoBtnOk before conditions are written; derived forms can override
		/// it to validate.
		/// </summary>
		protected virtual void CheckQueryParam()
		{
		}
		/// <summary>
		/// The currency list is enabled only when CheckSysCon(88) returns true.
		/// </summary>
		protected internal void SetForeign()
		{
			if (this.ForeignCurrency == null)
				return;
			this.ForeignCurrency.IsEnabled = ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(88);

			if (this.ForeignCurrency.IsEnabled)
			{
				// When enabled, the list is filled from the service using the current PageParams,
				// with foreignid as value and name as text.
				this.ForeignCurrency.DataSource = this.Service.GetForeign(this.PageParams);
				this.ForeignCurrency.DataValueField = "foreignid";
				this.ForeignCurrency.DataTextField = "name";
			}
			else
			{
				// When disabled, a single "全部" item with value 0 is added, so SetCondition then
				// writes ForeignId 0.
				this.ForeignCurrency.Items.Add(new ListItem() { Text = "全部", Value = 0, IsSelected = true });
			}

			// The first item is selected in both branches.
			ForeignCurrency.SelectedIndex = 0;
		}
		protected virtual void SetCondition()
		{
			if (this.ForeignCurrency != null)
			{
				// ForeignId is stored as an int converted by StringToInt from the selected value.
				this.PageParams["ForeignId"] = ClientCommonLibrary.Common.Func.StringToInt(this.ForeignCurrency.Value);
			}
		}
		internal void DoTreeNodeRendering2(object sender, TreeNodeRenderingEventArgs e)
		{
			// Gives each rendered myAtype node a red arrow if it is the selected node and a white
			// arrow otherwise.
			this.SetAtypeTreeNodeImage(e.Node, this.myAtype.SelectedNode);
		}

		internal void DoSelectionChanged2(object sender, EventArgs e)
		{
			this.RefreshATypeTreeNodeIcon(this.myAtype.ChildNodes, this.myAtype.SelectedNode);
		}

		internal void SetAtypeTreeNodeImage(TreeNode node, TreeNode selectNode)
		{
			if (node == null)
				return;

			// Any exception thrown while assigning the icon is swallowed, so rendering continues.
			try
			{
				node.Icon = string.Format("{0}Images/arrow_{1}.png", SvrPath, node == selectNode ? "red" : "white");
			}
			catch
			{
			}
		}

		/// <summary>
		/// Recurses through every level of the tree so that only the selected node keeps the red
		/// arrow.
		/// </summary>
		internal void RefreshATypeTreeNodeIcon(TreeNodeCollection nodeList, TreeNode selectNode)
		{
			foreach (TreeNode node in nodeList)
			{
				SetAtypeTreeNodeImage(node, selectNode);

				if (node.HasChildren)
					RefreshATypeTreeNodeIcon(node.ChildNodes, selectNode);
			}
		}

		internal void DoBtnDeleteClick(object sender, EventArgs e)
		{
			if (this.myAtype.SelectedNode == null) return;
			// The delete is sent with a null callback, and the node is removed locally right away
			// without waiting for a reply.
			this.Service.DeleteSonColAtype((this.myAtype.SelectedNode.Data as IHashObject).GetValue<int>("orderid"), null);
			this.myAtype.SelectedNode.Remove();
		}

		/// <summary>
		/// Opens the dialog in mode M, prefilled with the node's orderid, type id, usercode and
		/// name.
		/// </summary>
		internal void DoBtnEditClick(object sender, EventArgs e)
		{
			if (this.myAtype.SelectedNode == null) return;
			IHashObject hash = this.myAtype.SelectedNode.Data as IHashObject;

			DlaSonColAtypeAction action = new DlaSonColAtypeAction();
			action.PageParams.Add("cMychar", "M");
			action.PageParams.Add("lOrderNdxBak", hash.GetValue<int>("orderid"));
			action.PageParams.Add("szTypeId", hash[ListValueField].ToString());
			action.PageParams.Add("szCode", hash["usercode"].ToString());
			action.PageParams.Add("szName", hash[ListTextField].ToString()); 
			action.PageParams.Add("checkAType", false);

			action.Form.ShowModal();

			action.Form.Ok += delegate(object s1, CancelEventArgs e1)
			{
				// The tree is reloaded from the service on Ok and again when the dialog closes.
				this.myAtype.DataSource = base.Service.GetSonColAtype();
			};

			action.Form.Closed += delegate(object s2, EventArgs e2)
			{
				this.myAtype.DataSource = base.Service.GetSonColAtype();
			};

		}

		/// <summary>
		/// Opens the same dialog in mode A with a zero order index and empty fields, and reloads
		/// the tree only on Ok.
		/// </summary>
		internal void DoBtnAddClick(object sender, System.EventArgs e)
		{
			DlaSonColAtypeAction action = new DlaSonColAtypeAction();
			action.PageParams.Add("cMychar", "A");
			action.PageParams.Add("lOrderNdxBak", 0);
			action.PageParams.Add("szTypeId", "");
			action.PageParams.Add("szCode", "");
			action.PageParams.Add("szName", "");
			action.PageParams.Add("checkAType", false);

			action.Form.ShowModal();

			action.Form.Ok += delegate(object s1, CancelEventArgs e1)
			{
				this.myAtype.DataSource = base.Service.GetSonColAtype();
			};

		}
	}
}
