/*
 * Manages a list grid of D-type records on top of BaseListAction. Double-clicking a row opens
 * either the category view or the edit dialog. Add and modify each open a modal DtypeInfoAction
 * set up through PageParams, passing along the caller's BaseMode and the chosen data row. Each
 * dialog raises an event after saving, and the handlers here refresh the grid. Each handler is
 * attached before the dialog runs. The form layout is loaded from a GAML file.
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
	/// 窗体类: DtypeListAction
	/// </summary>
	public class DtypeListAction : BaseListAction<DtypeListForm, DtypeListServiceProxy>
	{
		#region 事件处理
		

		public override void Initialize()
		{
		 	base.Initialize();
			

		}

		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void DoDelete(object sender, EventArgs e)
		{
			// Deletion is handed to the base class; the "D" code passed with the grid name is what
			// marks which kind of record this list deletes.
			base.Delete(this.Form.grid.Name, "D");
		}

     	/// <summary>
     	/// 表格双击响应
     	/// </summary>
     	internal void OnRowDblClick(object sender, EventArgs e)
     	{
			var item = Form.grid.SelectedRowData;
			// With no selected row there is nothing to open, so the double-click is ignored.
			if( item == null ) return ;
			
			// Rows the base class treats as categories open the category view; every other row
			// opens the edit dialog.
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
		     DtypeInfoAction action = new DtypeInfoAction();
		     
		     var addOrChild  = typeId;
			 var addOrChild2 = parId;
			 
		     action.PageParams["typeId"] = addOrChild;
		     action.PageParams["parId"] = addOrChild2;
		     
		     //添加菜单模式0 修改模式菜单1
			 action.PageParams["cMode"] = OperationMode.Add;
			 
			 action.PageParams["copyId"] = copyId;
			 action.PageParams["IsCopy"] = isCopy;
			 //查询条件数据行(用于复制操作)
			 action.PageParams["baseData"] = dataRow;
			
			 //接收基类客户属性
			 action.PageParams["BaseMode"] = PageParams["BaseMode"];
			
			//是否添加下级标志
			action.PageParams["isAddChild"] = isAddChild;
			
			action.OnUpdateListAfterAdd += (addOrAddChild1, newTypeID) =>
		    {
		     	// parId is captured by the lambda, so this assignment persists for any later raise
		     	// of the event; when adding a child, the row the dialog was opened from becomes
		     	// the parent, e.g. typeId "001", parId "000" refreshes with parent "001".
		     	if( isAddChild )  parId = typeId;
				
				// The event's first argument and the new record's id are forwarded unchanged to
				// the base refresh.
				RefreshListAfterAdd(this.Form.grid, 
				                  typeId, 
				                  parId, 
				                  addOrAddChild1, newTypeID);
		     };
		     
			
			// The refresh handler must already be attached here, because the dialog runs modally
			// inside this call.
			action.ExecuteModal();
		}


         internal void BtnRefreshData(object sender, EventArgs e)
         {
             RefreshTreeView(true);
         }
         

         protected override void SetModifyPopup(IHashObject dataRow)
		 {
		 	if( dataRow == null ) return ;
		 	
		 	// An empty typeid falls back to "00000", so the dialog always receives a non-empty id.
		 	var typeId = string.IsNullOrEmpty(dataRow["typeid"].ToString()) ? "00000" : dataRow["typeid"].ToString(); 
		     DtypeInfoAction action = new DtypeInfoAction();
			 
		     action.PageParams["typeId"] = typeId;
			 
			action.PageParams["cMode"] = OperationMode.Modify;
			
			// HasChild is true only when sonnum converts to more than zero, e.g. "3" gives true
			// and "0" gives false.
			action.PageParams["HasChild"] = AppUtils.ToInt32(dataRow["sonnum"].ToString()) > 0;
			
			//记录条件
			action.PageParams["BaseMode"] = this.PageParams["BaseMode"];
			
			//查询条件数据行(用于复制操作)
			action.PageParams["baseData"] = dataRow;

			action.OnUpdateListAfterModify += () =>
		    {
			     RefreshListAfterModify(this.Form.grid);              
			};
			
			action.ExecuteModal();
		 }


		internal void DClick(object sender,EventArgs e) {
			AppUtils.ExecHelp("系统初始化/部门",false);
		}

		#endregion
		
		public DtypeListAction(DtypeListForm form) : base(form)
		{
		     
		}
		
		public DtypeListAction()
		{
		}
		
		protected override DtypeListForm CreateForm()
		{
		     // The form is built from the GAML layout at this relative path and typed as
		     // DtypeListForm.
		     return Galbenia.Windows.Gaml.GamlReader.LoadForm<DtypeListForm>("BasicInfo/Report/DtypeList.gaml");
		}
	}
}
