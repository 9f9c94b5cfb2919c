using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Controls.Primitives;
using System;
using System.IO;
using System.Text;
using System.Windows;
using CheckBox1 = Galbenia.Windows.Controls.CheckBox;
using Grasp.IndustryTrade.Controls;
using CommonClient.Report;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
	public class ExportBillDataAction : BaseReportAction<ExportBillDataForm, IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy.ExportBillDataServiceProxy>
	{

		public override void Initialize()
		{
			base.Initialize();
		}
		internal void DoQueryClick(object sender, System.EventArgs e)// btnQue.Click=DoQueryClick
		{
			ExportBillDataQueryAction exprotQuery = new ExportBillDataQueryAction();
			exprotQuery.PageParams = this.Form.grid.Pager.QueryParams;
			exprotQuery.ExecuteModal();
			exprotQuery.Form.Ok += (querySender, queryEvent) =>
			{
				this.Form.grid.Pager.Refresh(exprotQuery.Form.retRecords.Value as HashObject);
			};
		}
		public void DoBeforePrintExecute(Galbenia.Windows.Controls.ReportInterceptorBeforeExecuteEventArgs e)
		{

		}
		internal void DoExportClick(object sender, System.EventArgs e)// btn_Export.Click=DoExportClick
		{
			UIUtils.CheckError(this.Form.grid.SelectedItems.Count == 0, "请至少选择一条您要导出的单据。");

			System.Windows.Controls.SaveFileDialog mySaveFileDialog = new System.Windows.Controls.SaveFileDialog();
			mySaveFileDialog.Filter = "Text Files(*.txt)|*.txt";
			mySaveFileDialog.FilterIndex = 1;
			this.Form.btnExport.IsEnabled = false;
			bool? dlgResult = mySaveFileDialog.ShowDialog();
			//弹出保存文件对话框
			if (dlgResult == true)// 保存
			{
				try
				{
					this.Form.Dispatcher.BeginInvoke(() =>
					{
						this.Service.CreateExportText(this.Form.grid.SelectedItems, (result) =>
						{

							Stream stream = null;
							try
							{
								stream = mySaveFileDialog.OpenFile();//读写流
								byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(result.GetValue<string>("text", ""));
								stream.Write(fileBytes, 0, fileBytes.Length);
								stream.Close();
								stream.Dispose();
								if (this.Form.grid.SelectedItems.Count > 0)
								{

									Galbenia.Windows.Common.MessageBox.Show(String.Format("数据导出成功。导出单据数量:{0}。", result.GetValue<int>("number", 0) - 1), () =>
									{
										this.Form.btnExport.IsEnabled = true;
									});
								}
								else
								{
									this.Form.btnExport.IsEnabled = true;
								}
								if (result.GetValue<int>("number", 0) - 1 > 0)  //刷新画面
								{
									ClientCommonLibrary.Common.CommonFunc.RefreshBillData(ClientCommonLibrary.Common.BillMode.View);
								}
							}
							catch (Exception)
							{
								Galbenia.Windows.Common.MessageBox.Show("该文件无法访问，请检查文件属性。", () =>
								{
									this.Form.btnExport.IsEnabled = true;
								});
							}
						});
					});
				}
				catch (System.Exception)
				{
					Galbenia.Windows.Common.MessageBox.Show("导出业务单据失败。", () =>
					{
						this.Form.btnExport.IsEnabled = true;
					});
				}
			}
			else
			{
				this.Form.btnExport.IsEnabled = true;
			}
		}
		internal void DoCloseClick(object sender, System.EventArgs e)// btnClose.Click=DoCloseClick
		{
			this.Form.DoCancel();
		}
		internal void HClick(object sender, System.EventArgs e)// btnH.Click=HClick
		{
			ClientCommonLibrary.Common.AppUtils.ExecHelp("文件/业务单据导入导出", false);
		}

		public ExportBillDataAction(ExportBillDataForm form)
			: base(form)
		{
		}

		public ExportBillDataAction()
		{
		}

		protected override ExportBillDataForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<ExportBillDataForm>("SysMaintainManage/BusinessManage/ExportBillData.gaml");
		}
	}

}
