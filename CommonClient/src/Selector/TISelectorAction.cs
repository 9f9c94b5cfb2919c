/*
 * Sets up the shared selector for TestItem records and lets the user create a new record from
 * inside it. Initialize sets the editor page, quick-code key, field names and permission function,
 * then runs the base setup. AddOneBaseInfo turns each chosen row into a TestItem. The add handler
 * checks account mode and permission, opens the editor modally, and refreshes the grid to show the
 * new record.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;
using Galbenia.Windows.Controls;

namespace CommonClient.Selector
{
	// 窗体Action:审核项目选择器

	public class TISelectorAction : BaseSelectorAction<TISelectorForm, TISelectorServiceProxy>
	{
		public TISelectorAction(TISelectorForm form) : base(form) { }

		public TISelectorAction() : base() { }

		protected override TISelectorForm CreateForm()
		{
			return GamlReader.LoadForm<TISelectorForm>("Selector/TISelector.gaml");
		}

		#region 获取初始化参数

		public override void Initialize()
		{
			editorUrl = string.Format("{0}/BaseTypeInfo/TItypeInfo.gaml", "Common");
			hashKey = "TI";			                                  // 生成快速获取码的HashKey
			sonNumField = "typeid_tisonnum";                          // 包含子节点个数的字段名
			fullNameField = "typeid_tifullname";                      // 包含节点基础资料全名的字段名

			// Function number that DoBtnAddClick passes to Service.GetLimit to check the add
			// permission.
			TypeInfoFunction = 2183;

			base.Initialize();
		}

		#endregion

		#region 获取快速获取码 的 HashKey
		protected override string GetBaseHashKey()
		{
			return "TI";
		}
		#endregion
		internal void DoBeforeDataBind(object sender, EventArgs e)
		{
			// The check column is shown only when the grid has rows and multi-select is on, so an
			// empty grid hides it even in multi-select mode.
			chkColumn.IsVisible = grid.DataSource.Count > 0 && useMutiSelect;
			chkColumn.DesignVisible = grid.DataSource.Count > 0 && useMutiSelect;
		}

		#region 添加一条数据
		protected override void AddOneBaseInfo(Carpa.Collections.IHashObject row)
		{
			TestItem tempRetInfo = new TestItem();
			// SetInitialValue fills the common fields; the three test-specific fields are then
			// read, each defaulting to an empty string when the row lacks it.
			tempRetInfo.SetInitialValue(row);
			tempRetInfo.TestStandard = row.GetValue<string>("titeststandard", "");// 测试标准
			tempRetInfo.ETypeID = row.GetValue<string>("etypeid", "");            // 测试设备代码
			tempRetInfo.EFullName = row.GetValue<string>("efullname", "");        // 测试设备全名
			retRecords.Add(tempRetInfo);
		}
		#endregion

		#region 增加基础资料工作表

		internal void DoBtnAddClick(object sender, EventArgs e)
		{
			// Stops at once when VersionSystem.AccountFormally is false; only then is the
			// permission request sent, and its callback does the rest.
			UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
			Service.GetLimit(TypeInfoFunction, delegate(bool result)
			{
				UIUtils.CheckError(!result, "你没有增加该基础资料的权限，请先在权限设置中设置。");
				CommonClient.BaseTypeInfo.TItypeInfoAction tiTypeInfoAction = new CommonClient.BaseTypeInfo.TItypeInfoAction();
				tiTypeInfoAction.PageParams["cMode"] = OperationMode.Appending;
				// With no selected row, the editor gets 00000 as its type id, and GetBaseInfo is
				// asked for that same id.
				string selectTypeId = grid.SelectedRowData == null ? "00000" : grid.SelectedRowData.GetValue<string>("typeid");
				tiTypeInfoAction.PageParams["typeId"] = selectTypeId;
				tiTypeInfoAction.PageParams["parId"] = queryParams["parID"].ToString();
				tiTypeInfoAction.PageParams["baseData"] = GetBaseInfo(selectTypeId);
				tiTypeInfoAction.PageParams["BaseMode"] = "TI";
				tiTypeInfoAction.PageParams["isAddChild"] = false;
				tiTypeInfoAction.PageParams["IsSelector"] = true;
				tiTypeInfoAction.PageParams["BlankData"] = true;
				// After the editor adds a record, the grid is refreshed with the new type id.
				tiTypeInfoAction.OnUpdateListAfterAddk += delegate(bool addChild, string newTypeID)
				{
					DoRefreshGrid(newTypeID, false);
				};
				tiTypeInfoAction.ExecuteModal();
			}
			);
		}
		#endregion
	}
}
