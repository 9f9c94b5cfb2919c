/*
 * Manages a list grid of K-type records on top of BaseListAction. On initialization, one grid
 * column is shown or hidden depending on the running version. Double-clicking a row opens either
 * the category view or the edit dialog. Add and modify each open a modal KtypeInfoAction set up
 * through PageParams, and that action raises an event after saving. The handlers here refresh the
 * grid in response. Each handler is attached before ExecuteModal, so the refresh is in place while
 * the dialog runs.
 */
using System;
using System.Windows;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.BaseTypeInfo;
using IndustryTradeServer.BasicInfo.Report.Proxy;
using CommonClient.Report;


namespace IndustryTradeClient.BasicInfo.Report
{
	/// <summary>
	/// 窗体类: KtypeListAction
	/// </summary>
	public class KtypeListAction : BaseListAction<KtypeListForm, KtypeListServiceProxy>
	{
		#region 事件处理
		

		public override void Initialize()
		{
			base.Initialize();
			
			// The enposition column is shown only when VersionSystem.PubVersion2 is above 2680 and
			// hidden otherwise, so the same layout serves both cases.
			if (VersionSystem.PubVersion2 > 2680)
			{
				this.Form.grid.FindColumn("enposition").IsVisible = true;
			}
			else
			{
				this.Form.grid.FindColumn("enposition").IsVisible = false;
			}
		}

		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void DoDelete(object sender, EventArgs e)
		{
			// Deletion is handed to the base class, with the "K" code marking which kind of record
			// this list deletes.
			base.Delete(this.Form.grid.Name, "K");
		}

     	/// <summary>
     	/// 表格双击响应
     	/// </summary>
     	internal void OnRowDblClick(object sender, EventArgs e)
     	{
			var item = Form.grid.SelectedRowData;
			// With no selected row there is nothing to open, so the double-click is ignored.
			if( item == null ) return ;
			
			// Category rows open the category view; all other rows open the edit dialog.
			if(CheckDataIsCategory(item))
			{
				Category(Form.grid.Name);
			}
			else
			{
			     Modify(Form.grid.Name);
			}
     	}

		/// <summary>
		/// 自定义点击Hyperlink控件之窗口索引
		/// </summary>
		/// <param name="dataRow"></param>
		protected override void SetAddPopup(IHashObject dataRow, 
                                            string typeId, 
                                            string parId, 
                                            bool isAddChild, 
                                            string copyId, 
                                            bool isCopy)
		{
		     KtypeInfoAction action = new KtypeInfoAction();
		     
		     var addOrChild  = typeId;
			 var addOrChild2 = parId;
			 
		     action.PageParams["typeId"] = addOrChild;
		     action.PageParams["parId"] = addOrChild2;
		     
		     
		     action.PageParams["copyId"] = copyId;
			 //添加菜单模式0 修改模式菜单1
			 action.PageParams["cMode"] = OperationMode.Add;
			 
			 action.PageParams["IsCopy"] = isCopy;
			 //查询条件数据行(用于复制操作)
			 action.PageParams["baseData"] = dataRow;
			
			//接收基类客户属性
			action.PageParams["BaseMode"] = PageParams["BaseMode"];
			
			//是否添加下级标志
			action.PageParams["isAddChild"] = isAddChild;
			
			action.OnUpdateListAfterAddk += (addChild, newTypeID) =>
		    {
		     	// The captured parId is overwritten when adding a child, so the originating row
		     	// becomes the new record's parent, e.g. typeId "002", parId "000" refreshes with
		     	// parent "002".
		     	if( isAddChild )  parId = typeId;
				
				// The event's first argument is not used; the captured isAddChild flag is passed
				// instead, and the grid is cast to DataGrid for the base refresh call.
				RefreshListAfterAdd((DataGrid)this.Form.grid, 
				                  typeId, 
				                  parId, 
				                  isAddChild, newTypeID);
		     };
		     
			
			// The dialog runs modally within this call, so the handler above must be attached
			// first.
			action.ExecuteModal();
		}


		 protected override void SetModifyPopup(IHashObject dataRow)
		 {
		 	if( dataRow == null ) return ;
		 	
		 	// An empty typeid falls back to "00000", so the dialog always gets a non-empty id.
		 	var typeId = string.IsNullOrEmpty(dataRow["typeid"].ToString()) ? "00000" : dataRow["typeid"].ToString(); 
		     KtypeInfoAction action = new KtypeInfoAction();
			 
		     action.PageParams["typeId"] = typeId;
			 
			action.PageParams["cMode"] = OperationMode.Modify;
			
			// HasChild is true only when sonnum converts to more than zero, e.g. "2" gives true
			// and "0" gives false.
			action.PageParams["HasChild"] = AppUtils.ToInt32(dataRow["sonnum"].ToString()) > 0;
			
			//记录条件
			action.PageParams["BaseMode"] = this.PageParams["BaseMode"];
			
			//查询条件数据行(用于复制操作)
			action.PageParams["baseData"] = dataRow;

			// After a successful modify, the dialog raises this event, and the grid is refreshed
			// in place.
			action.OnUpdateListAfterModifyK += () =>
		    {
			     RefreshListAfterModify(this.Form.grid);              
			};
			
			action.ExecuteModal();
		 }


		internal void HClick(object sender,EventArgs e)
		 {
		 	ClientCommonLibrary.Common.AppUtils.ExecHelp("系统初始化/仓库",false);
		 }


		#endregion
		
		public KtypeListAction(KtypeListForm form) : base(form)
		{
		     
		}
		
		public KtypeListAction()
		{
		}
		
		protected override KtypeListForm CreateForm()
		{
		     // The form is built from the GAML layout at this relative path and typed as
		     // KtypeListForm.
		     return Galbenia.Windows.Gaml.GamlReader.LoadForm<KtypeListForm>("BasicInfo/Report/KtypeList.gaml");
		}
	}
}
