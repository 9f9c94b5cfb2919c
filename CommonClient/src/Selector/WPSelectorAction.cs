/*
 * Sets up the shared selector for GXtype records and lets the user add a new one without leaving
 * it. Initialize fills in the editor page, quick-code key GX, field names and permission function,
 * then calls the base setup. AddOneBaseInfo maps each chosen row, including its machine, work-type
 * and tool columns, into a GXtype. BtnAddClick checks account mode and permission before it opens
 * the editor modally and then refreshes the grid to the new record.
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
	// 窗体Action:工种选择器

	public class WPSelectorAction : BaseSelectorAction<WPSelectorForm, WPSelectorServiceProxy>
	{
		public WPSelectorAction(WPSelectorForm form) : base(form) { }

		public WPSelectorAction() : base() { }

		protected override WPSelectorForm CreateForm()
		{
			return GamlReader.LoadForm<WPSelectorForm>("Selector/WPSelector.gaml");
		}

		#region 获取初始化参数

		public override void Initialize()
		{
			// Resolves to "Common/BaseTypeInfo/WPtypeInfo.gaml", the editor for this kind of
			// record.
			editorUrl = string.Format("{0}/BaseTypeInfo/WPtypeInfo.gaml", "Common");
			// Quick-code key GX, the same value GetBaseHashKey returns.
			hashKey = "GX";
			sonNumField = "gxtypeid_gxsonnum";
			fullNameField = "gxtypeid_gxfullname";

			// Function number checked through Service.GetLimit in BtnAddClick before the editor
			// opens.
			TypeInfoFunction = 2066;
			base.Initialize();
		}

		#endregion

		#region 获取分类码的快速获取码
		protected override string GetBaseHashKey()
		{
			return "GX";
		}
		#endregion

		#region 增加基础资料工作表

		internal void BtnAddClick(object sender, EventArgs e)
		{
			// Stops at once when VersionSystem.AccountFormally is false; only then is the
			// permission request sent, and its callback does the rest.
			UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
			Service.GetLimit(TypeInfoFunction, delegate(bool result)
			{
				UIUtils.CheckError(!result, "你没有增加该基础资料的权限，请先在权限设置中设置。");
				CommonClient.BaseTypeInfo.WPtypeInfoAction wptypeInfoAction = new CommonClient.BaseTypeInfo.WPtypeInfoAction();
				wptypeInfoAction.PageParams["cMode"] = OperationMode.Appending;
				string selectTypeId = grid.SelectedRowData == null ? "00000" : grid.SelectedRowData.GetValue<string>("typeid");
				wptypeInfoAction.PageParams["typeId"] = selectTypeId;
				wptypeInfoAction.PageParams["parId"] = queryParams["parID"].ToString();
				// The selected row itself is passed as base data. With no selection it is null,
				// while typeId falls back to 00000.
				wptypeInfoAction.PageParams["baseData"] = grid.SelectedRowData;
				wptypeInfoAction.PageParams["BaseMode"] = "GZ";
				wptypeInfoAction.PageParams["isAddChild"] = false;
				wptypeInfoAction.PageParams["IsSelector"] = true;
				wptypeInfoAction.PageParams["BlankData"] = true;
				wptypeInfoAction.OnUpdateListAfterAdd += delegate(bool addChild, string newTypeID)
				{
					// After the editor adds a record, the grid is refreshed with the new type id.
					DoRefreshGrid(newTypeID, false);
				};
				wptypeInfoAction.ExecuteModal();
			}
			);
		}
		#endregion

		#region 添加一条数据
		protected override void AddOneBaseInfo(Carpa.Collections.IHashObject row)
		{
			GXtype tempRetInfo = new GXtype();
			// TypeId is overwritten from gxtypeid after SetInitialValue, and each other column
			// defaults to an empty string when the row lacks it.
			tempRetInfo.SetInitialValue(row);
			tempRetInfo.TypeId = row.GetValue<string>("gxtypeid", "");                           // 工序代码
			tempRetInfo.WTypeID = row.GetValue<string>("wtypeid", "");                           // 机床代码
			tempRetInfo.WUserCode = row.GetValue<string>("wusercode", "");                       // 机床编号
			tempRetInfo.WFullName = row.GetValue<string>("wfullname", "");                       // 机床全名
			tempRetInfo.GZTypeID = row.GetValue<string>("gztypeid", "");                         // 工种代码
			tempRetInfo.GZUserCode = row.GetValue<string>("gzusercode", "");                     // 工种编号
			tempRetInfo.GZFullName = row.GetValue<string>("gzfullname", "");                     // 工种全名
			tempRetInfo.FTypeID = row.GetValue<string>("fixid", "");                             // 工具代码
			tempRetInfo.FUserCode = row.GetValue<string>("fusercode", "");                       // 工具编号
			tempRetInfo.FFullName = row.GetValue<string>("ffullname", "");                       // 工具全名
			retRecords.Add(tempRetInfo);
		}
		#endregion
	}
}
