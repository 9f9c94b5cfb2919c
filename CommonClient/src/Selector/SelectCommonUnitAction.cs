/*
 * Drives a dialog for picking a unit from a grid and deleting stored units. GetRetValues turns the
 * selected row's unit column into a hash keyed unitname. The select button and a row double-click
 * close the dialog with DoOk and then pass that hash to OnSelected. Loading with an empty grid
 * cancels the dialog, and a confirmed delete refreshes the grid with whatever the service returns.
 */
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonServer.Selector;
using CommonServer.Selector.Proxy;
using ClientCommonLibrary.Common;
using System;
using System.Windows;

namespace CommonClient.Selector
{
	/// <summary>
	/// SelectCommonUnitAction
	/// </summary>
	public partial class SelectCommonUnitAction:PageAction<SelectCommonUnitForm, SelectCommonUnitServiceProxy>
	{
		public SelectCommonUnitAction(SelectCommonUnitForm form)
			: base(form) { }

		protected override SelectCommonUnitForm CreateForm()
		{	
			return GamlReader.LoadForm <SelectCommonUnitForm>("Selector/SelectCommonUnit.gaml");
		}
		public SelectCommonUnitAction()
		{}			
		
		#region  重写
		/// <summary>
		/// Turns off export and sorting on the grid and copies the title to the title label before
		/// base initialization runs.
		/// </summary>
		public override void Initialize()
		{
			Form.Title = "选择单位";
			Form.lbTitle.Text = Form.Title;
			Form.grid.AllowExport = false;
			Form.grid.AllowSort = false;
			base.Initialize();
		}
		#endregion
		
		#region 绑定事件
		/// <summary>
		/// With no selected row, unitname is an empty string rather than null, so callers can call
		/// ToString on it and compare the result with empty text.
		/// </summary>
		private IHashObject GetRetValues()
		{
			IHashObject returnsValue = new Carpa.Collections.HashObject();
			IHashObject temp = Form.grid.SelectedRowData;
			if (temp == null)
			{
				returnsValue["unitname"] = "";
			}
			else
			{
				returnsValue["unitname"] = temp.GetValue<string>("unit", "");
			}
			return returnsValue;
		}
		internal void OnSelectedClick(object sender, EventArgs e)
		{
			IHashObject returnsValue = GetRetValues();
			// The select button does nothing until a row with a non-empty unit is selected; a row
			// double-click has no such check and closes the dialog even when unitname is empty.
			if (returnsValue["unitname"].ToString()!="")
			{
			Form.DoOk();
			if (OnSelected != null)
				OnSelected(returnsValue);
			}
		}
		internal void OnRowDoubleClick(object sender, EventArgs e)
		{
			IHashObject returnsValue = GetRetValues();
			Form.DoOk();
			if (OnSelected != null)
				OnSelected(returnsValue);
		}
		internal void DoFormLoaded(object sender, EventArgs e)
		{
			if (Form.grid.DataSource.Count == 0)
				Form.DoCancel();
		}
		internal void OnDeletedClick(object sender, EventArgs e)
		{
			if (Form.grid.SelectedRowData == null)
				return;
			IHashObject returnsValue = GetRetValues();
			MessageCommonBox.ConfirmOKCancel("数据删除后不能恢复，请确认删除。",delegate(bool isOk){				
                if (isOk)
				{						
					// The selected row is read again when the confirm callback runs, and Refresh
					// receives whatever DeleteData returns.
					Form.grid.Refresh(Service.DeleteData(Form.grid.SelectedRowData.GetValue<string>("unit", "")));
				}
                  
            });
		}
		#endregion
	}

}
