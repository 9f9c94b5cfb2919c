/*
 * Runs the serial-number entry dialog for incoming bills on top of SerialNumberParentAction.
 * Initialize sizes the grid and fills it from the "serialList" page parameter. It then asks the
 * service which of those serial numbers are already used, and keeps that list for CanModefySN.
 * Batch generation and import open modal child actions whose OnReturn results replace the grid
 * rows. Batch generation also leaves maxNo, ruleId and the connectors in fields for DealSN to
 * save. Export sends every grid row to the service and opens a download page, and printing adds
 * bill type and number to the report master data.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonBills = ClientCommonLibrary.Bills.Common;
using CommonClient.CommonBox;
using CommonServer.Bills.SerialNumber.Proxy;
using Carpa.Common;

#endregion

namespace CommonClient.Bills.SerialNumber
{
	public class InSerialNumberAction : 
		SerialNumberParentAction<InSerialNumberForm, InSerialNumberServiceProxy>,
		IPrintReportInterceptor
	{
		public InSerialNumberAction(InSerialNumberForm form)
			: base(form)
		{

		}

		public InSerialNumberAction()
		{

		}

		protected override InSerialNumberForm CreateForm()
		{
			return GamlReader.LoadForm<InSerialNumberForm>(
				"Bills/SerialNumber/InSerialNumber.gaml");
		}

		#region 初始化

		private List<BaseSelectOption> selectOptions = new List<BaseSelectOption>(new BaseSelectOption[]{

             BaseSelectOption.None,  
            BaseSelectOption.cash  
			});

		// 20130308 已使用序列号集合
		private Carpa.Collections.ArrayList cannotmodifyList = new Carpa.Collections.ArrayList();

		/// <summary>
		/// Set only by LoadSelectData from the batch-generation result and read by DealSN; they
		/// stay 0 until a batch result arrives.
		/// </summary>
		private int maxNo = 0;
		private int ruleId = 0;
		private string Connector1 = "";
		private string Connector2 = "";


		public override void Initialize()
		{
			// The grid takes the host size minus margins, then is capped; a 1000x700 host gives
			// 900x380, which is cut to 640x280.
			Form.grid.Width = Application.Current.Host.Content.ActualWidth - 100;
			Form.grid.Height = Application.Current.Host.Content.ActualHeight - 320;
			if (Form.grid.Width > 640) Form.grid.Width = 640;
			if (Form.grid.Height > 280) Form.grid.Height = 280;
			base.Initialize();


			SetGridPropMenu();


			SameOpenJudge();
			// Outside edit mode the grid is fixed to its current records and every input button is
			// off, so the dialog only shows data.
			if (!PageParams.GetValue<bool>("edit"))
			{
				Form.grid.DefaultRowCount = Form.grid.RecordCount;
				Form.btnClear.IsEnabled = false;
				Form.btnBatchProduce.IsEnabled = false;
				Form.grid.IsReadOnly = true;
				Form.btnOK.IsEnabled = false;
				Form.btnImport.IsEnabled = false;
			}
			 

			// The grid must be filled before CanNotModifyData, because GetAllSNXML reads the
			// serial numbers from the grid rows.
			LoadGridData(PageParams.GetValue<List<TBillSerialNo>>("serialList"));

			cannotmodifyList = Service.CanNotModifyData(GetAllSNXML(),
				PageParams.GetValue<int>("VchType")) as Carpa.Collections.ArrayList; 
			 

			// Every row holding a serial number gets FCanEdit "0"; the edit and render checks
			// below act only on rows whose FCanEdit is "1".
			for (int i = 0; i < Form.grid.RecordCount; i++)
			{
				IHashObject rowData = Form.grid.GetRowData(i);
				if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FSerialNumber)))
				{

				}
				else
				{
					rowData[FCanEdit] = "0";
					Form.grid.ModifyRowData(i, rowData, true); 
				}

			}
			 
		}

		/// <summary>
		/// Returns the list unchanged.
		/// </summary>
		protected override List<TBillSerialNo> DealRecords(List<TBillSerialNo> list)
		{
			return list;
		}

		#endregion

		#region 批量录入
		/// <summary>
		/// 批量录入
		/// </summary>
		/// <param name="sender">发送者</param>
		/// <param name="e">批量录入事件</param>
		internal void DoBtnBatchProduceClick(object sender, EventArgs e)
		{
			var action = new BatchInputSNAction();
			action.PageParams = PageParams;
			action.Form.ShowModal();
			// A null result leaves the grid as it was.
			action.OnReturn += result =>
			{
				if (result != null)
					LoadSelectData(result);
			};
		}


		private void LoadSelectData(IHashObject result)
		{
			// The generation settings are kept for DealSN; the grid then drops blank rows and
			// shows the generated list.
			maxNo = result.GetValue<int>("maxNo");
			ruleId = result.GetValue<int>("ruleId");
			RuleChecked = result.GetValue<bool>("RuleChecked");
			Connector1 = result.GetValue<string>("Connector1");
			Connector2 = result.GetValue<string>("Connector2");


			// Walks backwards so deleting a row does not shift the indices still to be visited.
			for (int i = Form.grid.RowCount - 1; i >= 0; i--)
			{
				IHashObject rowData = Form.grid.FindRowData(i);
				if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FSerialNumber, "")))
					Form.grid.DeleteRow(i);
			}
			Form.grid.Refresh(result.GetValue<IList>("serialList"));
		}

		protected override void DealSN()
		{
			// Rule type 0, 1 or 2 picks the year, month or day max-number key; any other type
			// passes an empty key.
			int ruleType = Service.Getsnlex(ruleId);
			string paras = "";
			if(ruleType == 0)
				paras = "YearMaxNo";
			else if(ruleType == 1)
				paras = "MonthMaxNo";
			else if(ruleType== 2)
				paras = "DayMaxNo";

			Service.SaveMaxNo(paras, ruleId, maxNo, PageParams.GetValue<int>("VchType"), ruleId);
		}

		// 处理序列号连接符的问题
		protected override void DealConnector()
		{
		}

		#endregion


		// 重写
		protected override bool DiffJudge(CommonClient.Message.MessageComm messageComm)
		{
			bool judg = true;
			// The service returns the entered serial numbers that clash. Each clash adds a message
			// with its row and number and makes the result false. An empty list means no clash.
			IList lst = Service.DiffJudge(GetXML(), PageParams.GetValue<int>("VchCode"),
				PageParams.GetValue<int>("VchType"), PageParams.GetValue<int>("DlyOrder"),
				PageParams.GetValue<int>("SourceVchType"), PageParams.GetValue<int>("SourceVchCode"),
				PageParams.GetValue<int>("SourceDlyOrder"));
			if (lst.Count < 1)
				judg = true;
			else
			{
				for (int i = 0; i <= lst.Count - 1; i++)
				{
					HashObject ho = lst[i] as HashObject;
					messageComm.AddMsg(string.Format("第{0}行序列号{1}已经存在。", ho["irow"].ToString(),
						ho["sn"].ToString()));  
		
					judg = false;
				}
			}
			return judg;
		}


	 
		 
		internal void OnCellBeginEdit(object sender, EventArgs e)
		{
			// A missing row is replaced by a blank one so the edit can go on.
			IHashObject rowData = Form.grid.CMGetRowData(((DataGridCellBeginEditEventArgs) e).RowIndex);
			if (rowData == null)
			{
				rowData = new HashObject();
				rowData[FSerialNumber] = null;
				rowData[FMemo] = "";
				rowData["canedit"] = "0";
				Form.grid.ModifySelectedRowData(rowData);
			}
			else
			{
				string sn = rowData.GetValue<string>(FSerialNumber);
				if (string.IsNullOrEmpty(sn)) return;
				// Numbers containing a single quote, ampersand or double quote skip the service
				// check and stay editable.
				if(sn.Contains("'")||sn.Contains("&")|| sn.Contains("\""))
				return;
				// 如果是修改单，而且不是未审核状态下，才不能修改
				if (PageParams.GetValue<bool>("edit") && PageParams.GetValue<int>("VchCode") != 0 && 
					 !Service.CanEdit(rowData.GetValue<string>(FSerialNumber), PageParams.GetValue<int>("VchType")) && (rowData.GetValue<string>(FCanEdit, "")) == "1")
				{
					(e as DataGridCellBeginEditEventArgs).Cancel = true;
				}
			}
		}


		/// <summary>
		/// Linear scan of the used-number list, matching the lower-cased field key; an empty list
		/// lets every number be modified.
		/// </summary>
		protected override bool CanModefySN(string sn)
		{
			bool canm = true;
			for (int i = 0; i < cannotmodifyList.Count; i++)
			{
				if ((cannotmodifyList[i] as HashObject).GetValue<string>(FSerialNumber.ToLower()) == sn)
				{
					canm = false;
					break;
				}
			}
			return canm;
		}

		internal void OnCellRender(object sender, EventArgs e)
		{
			// Uses the same four conditions as OnCellBeginEdit, so rows whose edit is cancelled
			// there are shown grey here.
			HashObject rowData = ((DataGridCellRenderingEventArgs) e).RowData as HashObject;
			if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FSerialNumber, ""))) return;
			string sn = rowData.GetValue<string>(FSerialNumber);
			if (string.IsNullOrEmpty(sn)) return;
			if (sn.Contains("'") || sn.Contains("&") || sn.Contains("\"")) return;

			if (PageParams.GetValue<bool>("edit") && PageParams.GetValue<int>("VchCode") != 0 && !Service.CanEdit(((object)rowData[FSerialNumber]).ToString(), PageParams.GetValue<int>("VchType")) 
				&& (rowData.GetValue<string>(FCanEdit, "")) == "1")
			{
				((DataGridCellRenderingEventArgs) e).BackColor = "#CCCCCC";
			}

		}


		// 20120711 添加
		#region 修改不是全部修改，而是查询出来的可修改项; 
		/// <summary>
		/// 修改不是全部修改，而是查询出来的可修改项
		/// </summary>
		private string GetAllSNXML()
		{
			// Builds a list like <Root><Record  iRow="3" SN="abc"/></Root>. iRow is the 1-based
			// grid index, so blank rows are skipped but still counted. Each SN goes through
			// SpacialReplace and Trim, and the extra format arguments are ignored.
			var sb = new StringBuilder();
			sb.Append("<Root>");


			for (int i = 0; i <= Form.grid.RowCount - 1; i++)
			{
				if (Form.grid.CMGetRowData(i) == null) continue;
				string s = string.IsNullOrEmpty(Form.grid.CMGetRowData(i).GetValue<string>(FSerialNumber)) ?
					 "" : Form.grid.CMGetRowData(i).GetValue<string>(FSerialNumber).ToString();
				if (s != "")
				{
					sb.Append("<Record ");
					sb.AppendFormat(" iRow=\"{0}\"", i + 1, 0);
					sb.AppendFormat(" SN=\"{0}\"", SpacialReplace(s).Trim(), " ");
					sb.Append("/>");
				}
			}
			sb.Append("</Root>");
			return sb.ToString();
		}
		#endregion

		#region 增加打印功能
		public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
		{

		}

		public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
		{
			// Master data is loaded first, so the two added fields sit beside it. Each field goes
			// into both MasterFields and MasterData under its name, and DoReport runs last.
			PrintCommon.LoadPrintMasterData(ref e);

			var mtf = new MasterFieldData();
			mtf.name = "单据类型";
			mtf.dataField = mtf.name;
			mtf.value = GlobalStaticParams.GetBillName(PageParams.GetValue<int>("VchType"));
			e.MasterFields.Add(mtf);
			e.MasterData[mtf.name] = mtf.value;

			mtf = new MasterFieldData();
			mtf.name = "单据编号";
			mtf.dataField = mtf.name;
			mtf.value = PageParams.GetValue<string>("BillNumber");
			e.MasterFields.Add(mtf);
			e.MasterData[mtf.name] = mtf.value;
			e.DoReport();
		}

		#endregion

		#region 导出功能

		internal void DoBtnExportClick(object sender, EventArgs e)
		{
			// Stops with a message when no row holds a serial number.
			UIUtils.CheckError(!JudgeDataRows(), "没有有效数据导出。");
			var action = new ShowMessageBoxAction();
			action.PageParams["messageInfo"] = "确认要导出当前序列号数据吗？";
			action.Form.ShowModal();
			action.Form.Ok += (sender1, e1) =>
			{
				SavaFileDialog();
			};
		}

		// 判断表格是否有要生存的数据行
		private bool JudgeDataRows()
		{
			var judge = false;
			// A null data source counts as having no rows.
			if (Form.grid.DataSource != null)
			{
				for (int i = 0; i <= Form.grid.RowCount - 1; i++)
				{
					if (Form.grid.CMGetRowData(i) != null && !string.IsNullOrEmpty(Form.grid.CMGetRowData(i).GetValue<string>(FSerialNumber)))
					{
						return true;
					}
				}
			}
			return judge;

		}

		private void SavaFileDialog()
		{
			// All rows, blank ones included, are sent with the SN and Comment columns.
			IList lst = new List<HashObject>();
			
			for (int i = 0; i < Form.grid.RowCount; i++)
			{
				lst.Add(Form.grid.GetRowData(i) as HashObject); 
			}
			Service.ShowWaiting(null, "正在导出当前序列号...");
			string[] cols = new string[] { "SN", "Comment" };
			// The callback result is URL-encoded and passed as the url parameter of the download
			// page.
			Service.ExportSerialNumber(lst, cols, result =>
			{
				Galbenia.Windows.Common.MessageBox.Show("模板生成成功，即将跳转到下载页面。",
				   () => BrowserUtils.Navigate(string.Format("DownloadSerialNumber.gspx?url={0}",
					  BrowserUtils.UrlEncode(result))));
 
			});
			Service.EnableShowWaiting = false;
  
		}

		#endregion


		#region 导入功能

		internal void DoBtnImportClick(object sender, EventArgs e)
		{
			// IsOut false marks the import as incoming; this write goes into the shared PageParams
			// object.
			var action = new ImportSerialNumberAction();
			action.PageParams = PageParams;
			action.PageParams["IsOut"] = false;
			action.Form.ShowModal();
			action.OnReturn += ImportData;
		}

		private void ImportData(IHashObjectList ReturnList)
		{
			// A null result means the import was abandoned; otherwise the imported list replaces
			// all rows, and a blank row is appended for further input.
			if (ReturnList == null) return;
			Form.grid.DataSource = ReturnList;
			Form.grid.AppendRowData(new HashObject());
			Form.grid.SelectedRowIndex = 0;
		}

		#endregion

		internal void DoBtnCancelClick(object sender, EventArgs e)
		{
			Form.Close();
		}

	}
}
