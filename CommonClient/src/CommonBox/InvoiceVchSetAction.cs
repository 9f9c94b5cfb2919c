/*
 * Shows document-type rows for the cMode form parameter, lets the user tick which are included,
 * and saves that choice. Initialize requests the rows from the service, and the rx callback binds
 * them to the grid. Each row's visible flag and selectedchar text change together, with a check
 * mark meaning selected. OK requires at least one selected row, then saves the grid rows under the
 * cMode value prefixed with "0000".
 */
using System;
using System.Collections;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonServer.CommonBox.Proxy;
using System.Collections.Generic;
using Galbenia.Windows.Common;

namespace CommonClient.CommonBox
{
	public class InvoiceVchSetAction:PageAction<InvoiceVchSetForm,InvoiceVchSetServiceProxy>
	{	
	    public override void Initialize() {
	      base.Initialize();
	      string cmode = FormParams.GetValue<string>("cMode");
	      bind(cmode);
	      // Row order is fixed; the rows themselves arrive through the rx callback.
	      Form.grid.AllowReorder=false;
	    }

        private void bind(string lmode) {
          Service.GetDetail(lmode, rx);
        }
  
      #region 事件处理
      internal void DoOnRowDoubleClick(object sender, EventArgs e)
      {
        int selectRow = Form.grid.SelectedRowIndex;
        IHashObject row = Form.grid.SelectedRowData;
        // Double-click flips the row between selected and cleared and writes it back at the same
        // index.
        if (row.GetValue<bool>("visible"))
        {
            row["selectedchar"] = "";
            row["visible"] = false;
        }
        else
        {
            row["selectedchar"] = "√";
            row["visible"] = true;
        }
        Form.grid.ModifyRowData(selectRow, row, true);
      }

      internal void btnSelectAllClick(object sender, EventArgs e)
      {
        DoAll(0);
      }
      /// <summary>
      /// A selected value of 1 clears every row and any other value selects every row; items change
      /// in place, and the list is reassigned so the grid redisplays them.
      /// </summary>
      private void DoAll(int selected)
      {
        IList bindingList = Form.grid.DataSource;
        for (int row = 0; row < Form.grid.RowCount; row++)
        {
          var item = (IHashObject)bindingList[row];
          if (selected == 1)
          {
              item["selectedchar"] = "";
              item["visible"] = false;
          }
          else
          {
              item["selectedchar"] = "√";
              item["visible"] = true;
          }
        }
        Form.grid.DataSource = bindingList;
      }
      internal void btnClearAllClick(object sender, EventArgs e)
      {
        DoAll(1);
      }


      internal void btnOKClick(object sender, EventArgs e)
      {
        IList rowData = Form.grid.DataSource;
        string cmode = "0000" + FormParams.GetValue<string>("cMode");
        CheckSave();
        // A false save result is reported as a failure; otherwise the form closes with OK.
        Service.SaveConfig(rowData, cmode, delegate(bool result)
        {
          UIUtils.CheckError(!result, "保存失败！");
          Form.DoOk();
        });
      }

      private void CheckSave()
      {
        IList rowData = Form.grid.SaveData();
        foreach (HashObject item in rowData)
        {
          // The first selected row ends the check, so reaching the end means no row is selected.
          if (item.GetValue<bool>("visible"))
            return;
        }
        UIUtils.CheckError(true, "请至少选择一个单据类型。");
      }

      internal void BtnCloseClick(object sender, EventArgs e)
      {
        Form.Close();
      }
      #endregion

      #region Constructors
      public InvoiceVchSetAction(InvoiceVchSetForm form)
          : base(form)
      {
      }

      public InvoiceVchSetAction()
      {
      }
      #endregion


      protected override InvoiceVchSetForm CreateForm()
      {
          return GamlReader.LoadForm<InvoiceVchSetForm>("CommonBox/InvoiceVchSet.gaml");
      }

      private void rx(IList result)
      {
          Form.grid.DataSource = result;
      }

      /// <summary>
      /// Same handling as the save callback in btnOKClick.
      /// </summary>
      private void ry(bool result)
      {
          UIUtils.CheckError(!result, "保存失败！");
          Form.DoOk();
      }
  }
}
