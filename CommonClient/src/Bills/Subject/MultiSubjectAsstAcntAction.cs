/*
 * Lets the user pick a specific accounting item for each voucher row whose subject needs one, then
 * saves the choices. Initialize loads the rows and voucher header from PageParams. A double-click
 * opens the M selector and writes the picked item back into the row. OK saves each editable row
 * through the service and closes the form. The modified flag ties these steps together: it is set
 * by the selector callback, cleared by saving or discarding, and read on close to decide whether
 * to ask about saving.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonServer.Bills.Subject.Proxy;

namespace CommonClient.Bills.Subject
{
	// 说明：凭证多核算项目辅助账（新建/修改凭证时需要“会计科目是多核算项目的科目，需要指定具体的核算类别”的情况 使用此功能）

	public class MultiSubjectAsstAcntAction : PageAction<MultiSubjectAsstAcntForm, MultiSubjectAsstAcntServiceProxy>
	{
		public MultiSubjectAsstAcntAction(MultiSubjectAsstAcntForm form) : base(form) { }

		public MultiSubjectAsstAcntAction() : base() { }

		#region 窗体关闭委托
		public delegate void SubjectAsstAcntClose();
		/// <summary>
		/// Raised by DoFormClose only when the close goes ahead with no unsaved changes.
		/// </summary>
		public SubjectAsstAcntClose OnClose = null;
		#endregion

		private int vchcode = 0;									  // 凭证代码
		bool modified = false;                                        // 数据修改标志

		protected override MultiSubjectAsstAcntForm CreateForm()
		{
			return GamlReader.LoadForm<MultiSubjectAsstAcntForm>("Bills/Subject/MultiSubjectAsstAcnt.gaml");
		}

		public override void Initialize()
		{
			base.Initialize();

			// The caller must put griddata, billnumber, billname and vchcode into PageParams
			// before this runs; vchcode is later sent with every SaveData call.
			Form.grid.Refresh(PageParams.GetValue<System.Collections.IList>("griddata"));
			Form.lbBillNumber.Text = PageParams.GetValue<string>("billnumber");
			Form.lbVchType.Text = PageParams.GetValue<string>("billname");
			vchcode = PageParams.GetValue<int>("vchcode"); 
		}

		internal void OnRowDoubleClick(object sender, EventArgs e)
		{
			IHashObject rowData = Form.grid.SelectedRowData; 
			// Rows whose vread value is T in any letter case are skipped here and in the save
			// loop, and DoRowRendering paints them light yellow.
			if ((rowData == null) || rowData.GetValue<string>("vread").ToUpper().Equals("T")) return ;
			string checkmtypeid = rowData.GetValue<string>("checkmtypeid");                                                               // 核算类别代码
			string atypeid = rowData.GetValue<string>("atypeid");                                                                         // 科目代码
			if (string.IsNullOrEmpty(checkmtypeid) || string.IsNullOrEmpty(atypeid)) return;                                        // 核算类别|科目是空时不处理
			HashObject hashValue = new HashObject();
			hashValue["levelid"] = checkmtypeid;
			hashValue["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.OpenSelectServious };           // 设置基础资料选择器为多选
			// Starts the selector at the parent id last stored under key M by the base selector,
			// or at 00000 when none is stored.
			hashValue["ParID"] = CommonClient.Selector.BaseSelectorAction<Selector.MSelectorForm, CommonServer.Selector.Proxy.MSelectorServiceProxy>.LastParentId.ContainsKey("M") ? CommonClient.Selector.BaseSelectorAction<Selector.MSelectorForm, CommonServer.Selector.Proxy.MSelectorServiceProxy>.LastParentId["M"] : "00000";
			Selector.MSelectorAction mSelectorForm = new Selector.MSelectorAction();
			mSelectorForm.PageParams = hashValue;
			mSelectorForm.Form.ShowModal();
			mSelectorForm.Form.Ok += (object sendero, System.ComponentModel.CancelEventArgs eo) =>
			{
				HiddenField retRecords = mSelectorForm.Form.FindControl("retRecords") as HiddenField;
				if (retRecords == null) return;
				// Only the first returned item is used: if two items come back, the row takes the
				// first one's TypeId and FullName and ignores the second.
				rowData["mtypeid"] = (retRecords.Value as List<BaseInfo>)[0].TypeId;                                                 // 核算项目代码
				rowData["mtypefullname"] = (retRecords.Value as List<BaseInfo>)[0].FullName;                                         // 核算项目全名
				Form.grid.ModifySelectedRowData(rowData); 
				modified = true;
			};
		}

		internal void DobrnOkClick(object sender, EventArgs e)
		{
			for (int i = 0; i < Form.grid.RecordCount; i++)
			{
				IHashObject rowData = Form.grid.GetRowData(i);
				// Each editable row with a subject id is saved in grid order, and its mtypeid is
				// sent as it stands.
				if ((rowData == null) || rowData.GetValue<string>("vread").ToUpper().Equals("T")) continue;
				// 获得每一条记录的多核算项目信息
				string atypeid = rowData.GetValue<string>("atypeid");
				string mtypeid = rowData.GetValue<string>("mtypeid");
				int type = rowData.GetValue<int>("type");
				if (string.IsNullOrEmpty(atypeid)) continue;
				// 核算项目信息存盘
				IHashObject retHash = Service.SaveData(vchcode, atypeid, mtypeid, type);
				// A negative retCode makes CheckError report the server's errMessage.
				UIUtils.CheckError(retHash.GetValue<int>("retCode") < 0, retHash.GetValue<string>("errMessage"))
				;
			}
			// Cleared once every row is saved, so a later close does not ask to save again.
			modified = false;
			Form.DoOk();                                                                                                             // 窗体OK
		}

		internal void DoFormClose(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (modified)
			{
				// An unsaved change cancels this close; answer 0 saves and closes through
				// DobrnOkClick, and any other answer drops the changes and closes through
				// DoCancel.
				e.Cancel = true;
				Galbenia.Windows.Common.MessageBox.Ask("数据已改变，是否保存？", new string[] { "是", "否" }, delegate(int isOk)
				{
					if (isOk == 0)
					{
						DobrnOkClick(null, null);
					}
					else	// 用户选择了"否",放弃保存
					{
						modified = false;
						Form.DoCancel();
					}
				});
			}
			else if (OnClose != null) OnClose();
		}

		internal void DoRowRendering(object sender, DataGridRowRenderingEventArgs e)
		{
			IHashObject item = e.RowData as IHashObject;
			if (item == null) return;
			if (item.GetValue<string>("vread").ToUpper().Equals("T"))
				e.BackColor = "#FFFDD9";                                                                                             // 设置颜色为浅黄色
		}
	}
}
