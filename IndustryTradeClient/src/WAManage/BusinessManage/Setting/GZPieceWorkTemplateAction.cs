using System;
using System.ComponentModel;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

using IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy;
using System.Json;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
namespace IndustryTradeClient.WAManage.BusinessManage.Setting
{
    /// <summary>
    /// Page for piece-rate wage templates: the upper grid lists templates and the lower grid shows
    /// the entries of the selected template. It also supplies the print header and detail data
    /// through the report interceptor.
    /// </summary>
    public class GZPieceWorkTemplateAction : PageAction<GZPieceWorkTemplateForm, GZPieceWorkTemplateServiceProxy>, IPrintReportInterceptor
    {
        #region AOP
        /// <summary>
		/// 窗体装载初始化，请求数据库
		/// </summary>
        public override void Initialize()
		{
			base.Initialize();
            ReadTemplateData();
		}

        protected virtual void SetReportTitle(CMReportAction action)
        {
            if (Form != null)
                action.CMReportName = Form.Title;
        }
        #endregion

        #region 数据库操作

        private void ReadTemplateData()
        {
            // The selected row index is kept before the grid is rebound and set again afterwards,
            // so a reload keeps the same position instead of jumping back to the first row.
            int recid = Form.gridTemplate.SelectedRowIndex;
            
            Form.gridTemplate.DataSource = Service.GetTemplateList();
            Form.gridTemplate.SelectedRowIndex = recid;
        }

        private void ReadDetailData()
        {
            // When no template is selected the detail grid is cleared, so it never shows entries
            // of a template that is no longer the current one.
            if (Form.gridTemplate.SelectedRowData == null)
                Form.gridDetail.DataSource = null;
            else
            {
                int id = Form.gridTemplate.SelectedRowData.GetValue<int>("id");
                int recid = Form.gridDetail.SelectedRowIndex;
                Form.gridDetail.DataSource = Service.GetTemplateDetailByID(id);
                Form.gridDetail.SelectedRowIndex = recid;
            }
        }
        #endregion

        #region 绑定事件
        
        internal void BtnTemplateAddClick(object sender, System.EventArgs e)
        {
            // Every edit action first rejects a query-only account set. CheckError raises when its
            // condition is true, so nothing after it runs.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            GZPieceWorkTemplateAddAction action = new GZPieceWorkTemplateAddAction();
            action.PageParams["Add"] = true;
            //关闭后重新加载数据
            action.Form.Ok += delegate
            {
                ReadTemplateData();
            };
            action.ExecuteModal();
        }

        internal void btnTemplateUpdateClick(object sender, System.EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.gridTemplate.SelectedRowData == null)
            {
                MessageBox.Show("请选择您要修改的数据。");
            }
            else
            {
                int id = Form.gridTemplate.SelectedRowData.GetValue<int>("id");
                // The template may have been deleted by someone else since the grid was loaded. In
                // that case the grid is reloaded once the message is closed, and no editor is
                // opened.
                if (!Service.IsTemplateExists(id))
                {
                    MessageBox.Show("选择的模板已被删除。", delegate{ReadTemplateData();});
                }
                else
                {
                    GZPieceWorkTemplateAddAction action = new GZPieceWorkTemplateAddAction();
                    action.PageParams["baseData"] = Form.gridTemplate.SelectedRowData;
                    // Without the id the editor treats the save as an add. It would then create a
                    // new id and run the duplicate-name check against the template's own name.
                    action.PageParams["id"] = id; //不传id 在添加情况产生id 变成修改 还会进重复添加校验
                    action.PageParams["Add"] = false;
                    //关闭后重新加载数据
                    action.Form.Ok += delegate
                    {
                        ReadTemplateData();
                    };
                    action.ExecuteModal();
                }
            }
         }

        internal void btnTemplateDeleteClick(object sender, System.EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.gridTemplate.SelectedRowData != null)
            {
                string templateName = Form.gridTemplate.SelectedRowData.GetValue<string>("name");

                MessageBox.ConfirmOk(string.Format("您确定要删除类型[{0}]吗?", templateName), delegate
                {
                    // The id is read inside the confirmation callback, so it belongs to the row
                    // selected when the user confirms.
                    int id = Form.gridTemplate.SelectedRowData.GetValue<int>("id");
                    Service.DeleteTemplate(id);
                    // The template's entries are deleted by the rec of each row in the detail grid. After that both
                    // grids are reloaded so the detail grid does not keep the removed entries.
                    for (int i = 0; i < Form.gridDetail.RecordCount; i++)
                        Service.DeleteDetailById(Form.gridDetail.GetRowData(i).GetValue<int>("rec"));
                    ReadTemplateData();
                    ReadDetailData();
                });
            }
            else
                MessageBox.Show("请选择您要删除的数据。");
        }

        internal void btnUpdateClick(object sender, System.EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.gridDetail.SelectedRowData != null)
            {
                // Detail rows are keyed by "rec", not "id". This key is the one the editor and the
                // delete call expect.
                int gzTemplateId = Form.gridDetail.SelectedRowData.GetValue<int>("rec");

                if (!Service.IsTemplateDetailExists(gzTemplateId))
                {
                    MessageBox.Show("选择的模板明细已被删除。", delegate { ReadDetailData(); });
                    return;
                }

                int templateId = Form.gridTemplate.SelectedRowData.GetValue<int>("id");

                // 'M' opens the entry editor in modify mode for an existing rec. BtnAddClick
                // passes 'A' with rec 0 instead.
                GZPieceWorkTemplateDetailEditAction action = new GZPieceWorkTemplateDetailEditAction(templateId, gzTemplateId, 'M');
                action.Form.Ok += delegate(object se, CancelEventArgs ea)
                {
                    ReadDetailData();
                };
                action.ExecuteModal();
            }
            else
                MessageBox.Show("请选择您要修改的模板内容。");
        }

        internal void BtnAddClick(object sender, System.EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // If no template is selected this becomes 0, and the next check rejects 0 before the
            // editor is opened.
            int templateId = Form.gridTemplate.SelectedRowData == null ? 0 : Form.gridTemplate.SelectedRowData.GetValue<int>("id");

            UIUtils.CheckError(templateId == 0, "请先选择一种类型，如果没有，请先添加类型。");

            GZPieceWorkTemplateDetailEditAction action = new GZPieceWorkTemplateDetailEditAction(templateId, 0, 'A');
            action.Form.Ok += delegate(object se, CancelEventArgs ea)
            {
                ReadDetailData();
            };
            action.ExecuteModal();
        }

        internal void btnDeleteClick(object sender, System.EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.gridDetail.SelectedRowData != null)
            {
                MessageBox.ConfirmOk("您确定要删除选中的模板内容吗？", delegate
                {
                    int gzTemplateId = Form.gridDetail.SelectedRowData.GetValue<int>("rec");
                    Service.DeleteDetailById(gzTemplateId);

                    ReadDetailData();
                });
            }
            else
                MessageBox.Show("请选择您要删除的模板内容。");
        }

        internal void DoShowTemplateDetail(object sender, System.EventArgs e)
        {
            ReadDetailData();
        }
        #endregion

        internal void DoRowRendering(object sender, DataGridRowRenderingEventArgs e)
        {
            Carpa.Collections.HashObject hashObject = e.RowData as Carpa.Collections.HashObject;
            // Rows whose "use" flag is 0 are drawn in red.
            if (hashObject.GetValue<int>("use") == 0)
                e.TextColor = "red";
        }
        /// <summary>
        /// 处理关闭事件
        /// </summary>
        internal void btnCloseClick(object sender, System.EventArgs e)
        {
            Form.Close();
        }        
        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {

        }

        // Kept out of the build (CARPA_PRINT_DESIGNER is never defined): these three loaders are
        // written against a print-designer API that no file, framework part or registry holds
        // (CMDataSource, CMTableItem, CMAssistantTableCollection, CMXWGridDataSource, CMXWGridColumn,
        // ReportAction.Report/CreateTableStemData/SetSingleData/SetMasterTableDetailText/
        // AssistantTableObject, e.PrintData, PrintCommon.GetCompanyComplexInfo, ...; the framework
        // answered NO). DoBeforePrint loads the print data through ClientCommonLibrary's PrintCommon instead, as the
        // other wage pages do (GZTaxSetAction).
#if CARPA_PRINT_DESIGNER
        protected virtual void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            Grasp.IndustryTrade.Controls.CMControls.CMXWGridDataSource dataSource;
            Grasp.IndustryTrade.Controls.CMControls.CMXWGridColumn gridColumn;
            dataSource = PrintCommon.CreateGridColumnLoadOldPrintDetailData(out gridColumn);
            e.Sender.SetMasterTableDetailText(gridColumn, dataSource, e.Sender.AssistantTableObject);
        }

        protected virtual void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            CMDataSource dataSource;
            dataSource = PrintCommon.CreateMasterDetailLoadCarpaPrintDetailData();
            e.Sender.SetMasterTableDetailText(dataSource, new CMAssistantTableCollection() { e.Sender.AssistantTableObject }, null, null);
        }

        protected virtual void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            CMTableItem tablestem;
            string qname, addString;
            CMDataSource dataSource;

            Carpa.Collections.HashObject CompInfo = PrintCommon.GetCompanyComplexInfo();
            CompInfo.SetValue("s1", CommonFunc.FormateDate(e.PrintData["sdate"], true));
            CompInfo.SetValue("s2", CommonFunc.FormateDate(e.PrintData["edate"], true));
            CompInfo.SetValue("s3", e.PrintData["dname"]);
            CompInfo.SetValue("counta", e.PrintData["iperiod"]);
            CompInfo.SetValue("cname", e.PrintData["ename"]);
            //设置主表头名称以及主表头注释名称
            if (e.Sender.IsUsingCarpaReport)
            {
                addString = "";
                // Layout codes for the Carpa report header are passed in as the "&LAYOUT.C&" value
                // of the title block. They are kept exactly as the report engine reads them.
                addString += "&0/^^\\^&6^^\\^";
                addString += "&1/^^\\^&15^^\\^";
                addString += "&2/^^\\^&15^^\\^";
                addString += "&3/^^\\^^^\\^&DLABEL&:&calculatetype&";
                dataSource = new CMDataSource();
                dataSource.Add("ReportTitel", e.Sender.Report.CMReportName);
                dataSource.Add("&LAYOUT.C&", addString);
                dataSource.Add(new JsonObject(e.PrintData));
                // This fills the left master header: the title plus the company info in CompInfo,
                // which carries the period dates and names set above.
                tablestem = e.Sender.CreateTableStemData(e.Sender.Report.CMReportMasterLCFields, dataSource, ref CompInfo, "qname");
                e.Sender.SetSingleData(tablestem);

                //设置主表头名称以及主表头注释名称 gzperiod
                addString = "^A^/88^&iyear&年&iperiod&月份^^^^&DLABEL&:^^&iyear&年&iperiod&月份^^^^^^^^^^^^^&LAYOUT.C&^";
                qname = "gzperiod";
                dataSource = new CMDataSource();
                dataSource.Add(new JsonObject(e.PrintData));
                tablestem = e.Sender.CreateTableStemData(e.Sender.Report.CMReportMasterRCFields, qname, addString, dataSource, false);
                e.Sender.SetSingleData(tablestem);


                //日期单独处理
                qname = "sname";
                dataSource = new CMDataSource();
                addString = "^A^/89^特殊条件^^^&calculatetype&^^^^^^^^^^^^^^^^^^&LAYOUT.C&^";
                dataSource.Add(new JsonObject(e.PrintData));
                tablestem = e.Sender.CreateTableStemData(e.Sender.Report.CMReportMasterRCFields, qname, addString, dataSource, false);
                e.Sender.SetSingleData(tablestem);
            }
            else
            {
                addString = "&0/^^^6";
                dataSource = new CMDataSource();
                dataSource.Add("ReportTitel", e.Sender.Report.CMReportName);
                dataSource.Add("&LAYOUT.C&", addString);
                dataSource.Add(new JsonObject(e.PrintData));
                tablestem = e.Sender.CreateTableStemData(e.Sender.Report.CMReportMasterLCFields, dataSource, ref CompInfo, "qname");
                e.Sender.SetSingleData(tablestem);

                addString = "^A^/88^&iyear&年&iperiod&月份^^^^^^^^^^^^^^^^^^&iyear&年&iperiod&月份^^^^^^^";
                qname = "gzperiod";
                dataSource = new CMDataSource();
                dataSource.Add(new JsonObject(e.PrintData));
                tablestem = e.Sender.CreateTableStemData(e.Sender.Report.CMReportMasterRCFields, qname, addString, dataSource, false);
                e.Sender.SetSingleData(tablestem);

                //日期单独处理
                qname = "sname";
                dataSource = new CMDataSource();
                addString = "^A^/89^特殊条件^^^&calculatetype&^^^^^^^^^^^^^^^^^^&LAYOUT.C&^";
                dataSource.Add(new JsonObject(e.PrintData));
                tablestem = e.Sender.CreateTableStemData(e.Sender.Report.CMReportMasterRCFields, qname, addString, dataSource, false);
                e.Sender.SetSingleData(tablestem);
            }
        }
#endif
        /// <summary>
        /// 重构打印数据格
        /// </summary>
        private void ReSetPrintDataGrid()
        {
            CMXWGrid testGrid = Form.gridDetail;

            for (int i = 0; i < testGrid.RecordCount; i++)
            {
                IHashObject RowData = testGrid.GetRowData(i);
                if (CommonFunc.SetBaseLocalRowData(RowData, "gxtype", "gxtypeid", RowData.GetValue<string>("gxtypeid", "")))
                    testGrid.ModifyRowData(i, RowData, true);
                if (CommonFunc.SetBaseLocalRowData(RowData, "employee", "etypeid", RowData.GetValue<string>("etypeid", "")))
                    testGrid.ModifyRowData(i, RowData, true);
            }
        }
        /// <summary>
        /// 预览前的事件
        /// </summary>
        /// <param name="e"></param>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The grid rows are refreshed with their local base names before the print data is
            // built, so the printout shows the current names.
            ReSetPrintDataGrid();
            PrintCommon.LoadPrintMasterData(ref e);
            if (e.Sender.IsUsingCarpaReport)
                PrintCommon.LoadCarpaPrintDetailData(ref e);
            else
                PrintCommon.LoadOldPrintDetailData(ref e);

            // Printing goes ahead only after the master and detail data have both been set.
            e.DoReport();
        }

        internal void btnHelp_Click(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("工资管理/工资录入/计件工资模板", false);
        }

        #region 构造函数
        public GZPieceWorkTemplateAction(GZPieceWorkTemplateForm form):base(form)
		{
		}

		public GZPieceWorkTemplateAction()
		{
		}

		protected override GZPieceWorkTemplateForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<GZPieceWorkTemplateForm>
                ("WAManage/BusinessManage/Setting/GZPieceWorkTemplate.gaml");
		}

        #endregion
    }
}
