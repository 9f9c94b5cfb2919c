/*
 * Shows a project profit-and-loss grid. Its columns are built from the leaf entries of the
 * "baseInfoList" page parameter, and its rows are fetched for the current drill level. The atypeId
 * field holds that level: it is empty at the top, takes a row's typeid on double-click, and loses
 * five characters for each step back. Each GetMtypeLostData call reloads the rows, the condition
 * label and the state of the back button. A new query replaces the page parameters, rebuilds the
 * columns and returns to the top level.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.Proxy;

namespace IndustryTradeClient.FAManage.Report
{
    public class MtypeLossProfitAction : FAManageAction<MtypeLossProfitForm, MtypeLossProfitServiceProxy>
    {
        /// <summary>
        /// Holds the current drill-down type id. Both "" and "00000" are treated as the top level.
        /// </summary>
        private string atypeId = "";
        public MtypeLossProfitAction(MtypeLossProfitForm form)
            : base(form)
        {
        }

        public MtypeLossProfitAction()
        {
        }

        protected override MtypeLossProfitForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeLossProfitForm>("FAManage/Report/MtypeLossProfit.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            IniGrid();
            GetMtypeLostData();
            // The grid's refresh menu reloads the current level and keeps atypeId as it is.
            Form.grid.RefreshMenuClick += new EventHandler(DoBtnRefreshClick);
        }

        internal void btnQueryClick(object sender, EventArgs e)
        {
            DepartLossProfitQueryAction query = new DepartLossProfitQueryAction();
            query.Form.PageParams = Form.PageParams.Clone();
            query.Form.ShowModal();
            query.Form.Ok += (s1, e1) =>
            {
                // When the query form returns Ok, its parameters replace this page's. The columns
                // are rebuilt because baseInfoList may have changed, and the view goes back to the
                // top level.
                Form.PageParams = query.Form.PageParams.Clone();
                IniGrid();
                atypeId = "";
                GetMtypeLostData();
            };
        }

        internal void gridCellRendering(object sender, Galbenia.Windows.Controls.DataGridCellRenderingEventArgs e)
        {
            string typeId = (e.RowData as HashObject).GetValue<string>("typeid").ToLower();
            // Rows whose lowercased typeid matches one of these three total ids get a light-blue
            // background.
            if (typeId.Equals("shourutotal") || typeId.Equals("zhichutotal") || typeId.Equals("liruntotal"))
                e.BackColor = "#ADD8E6";
        }

        internal void btnHelpClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("账务报表/项目损益表", false);
        }

        protected override void LoadPrintMasterData(ref Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            AddMasterField("开始期间", PageParams.GetValue<string>("BeginPeriod"), ref e);
            AddMasterField("结束期间", PageParams.GetValue<string>("EndPeriod"), ref e);
        }

        internal void gridAfterReset(object sender, EventArgs e)
        {
            IniGrid();
            Form.grid.Refresh(Form.grid.DataSource);
        }

        private void IniGrid()
        {
            // The columns are cleared first so that repeated calls, after a query or a grid reset,
            // do not add duplicates. If baseInfoList is missing, the grid is left with no columns.
            Form.grid.Columns.Clear();
            List<TTreeRec> lstbase = PageParams.GetValue<List<TTreeRec>>("baseInfoList");
            if (lstbase == null) return;
            Form.grid.Columns.Add(new TextColumn { Caption = "科目编号", DataField = "usercode", Width = 100, HeaderAlign = HorizontalAlignment.Center });
            Form.grid.Columns.Add(new TextColumn { Caption = "科目全名", DataField = "fullname", Width = 120, HeaderAlign = HorizontalAlignment.Center });
            // The list starts with the fixed captions, so a leaf whose name matches one of them
            // still gets a unique report field.
            var lstFiledCaption = new List<string> { "科目编号", "科目全名", "合计" };
            for (int i = 0; i < lstbase.Count; i++)
            {
                // Only leaf entries, those with Sonnum of 0 or less, become data columns.
                if (lstbase[i].Sonnum > 0)
                {
                    continue;
                }
                string fileldCaptionName = CommonFunc.ReplacePrintSpecialChar(lstbase[i].FullName);
                if (lstFiledCaption.Contains(fileldCaptionName))
                {
                    int j = 1;
                    // Suffixes build on each other. "合计" becomes "合计2", and if "合计2" is also taken
                    // it becomes "合计23".
                    while (lstFiledCaption.Contains(fileldCaptionName))
                    {
                        j++;
                        fileldCaptionName += j.ToString();
                    }
                }
                lstFiledCaption.Add(fileldCaptionName);
                // The caption shows the original full name, while ReportField gets the escaped,
                // de-duplicated name. The column is bound to "total" plus the entry's TypeId.
                Form.grid.Columns.Add(new XWNumberColumn { Caption = lstbase[i].FullName, DataField = "total" + lstbase[i].TypeId, Width = 120, HeaderAlign = HorizontalAlignment.Center, DisplayEmptyForZero = true, DisplayThousandSeperator = true, DecimalPrecision = 2, DecimalDigits = 2, ReportField = fileldCaptionName });
            }
            // This hidden column is bound to typeid, the field that cell highlighting and
            // drill-down read.
            Form.grid.Columns.Add(new TextColumn { IsVisible = false, DataField = "typeid" });
            Form.grid.Columns.Add(new XWNumberColumn { Caption = "合计", DataField = "total", DisplayEmptyForZero = true, DisplayThousandSeperator = true, DecimalPrecision = 2, Width = 120, DecimalDigits = 2 });
        }

        private void GetMtypeLostData()
        {
            // The label and the back button are updated right after the request is made, not
            // inside the callback that fills the grid.
            Service.GetMtypeLossData(atypeId, PageParams, (System.Collections.IList data) =>
            {
                Form.grid.DataSource = data;
            });
            SetLabelCondition();
            Form.btnPre.IsEnabled = !atypeId.Equals("") && !atypeId.Equals("00000");
        }

        private void SetLabelCondition()
        {
            Form.lblCondition.Text = String.Format("开始期间：{0}  结束期间：{1}", PageParams.GetValue<string>("BeginPeriod"),
                PageParams.GetValue<string>("EndPeriod"));
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void DobtnPreCLick(object sender, EventArgs e)
        {
            // Nothing happens at the top level. An id of ten characters or fewer goes straight
            // back to the top; a longer one drops its last five characters, so a 15-character id
            // becomes 10 characters.
            if (string.IsNullOrEmpty(atypeId) || atypeId.Equals("00000"))
                return;
            if (atypeId.Length <= 10)
            {
                atypeId = "";
                GetMtypeLostData();
            }
            else
            {
                atypeId = atypeId.Substring(0, atypeId.Length - 5);
                GetMtypeLostData();
            }
        }

        internal void DoGetRowNo(object sender, DataGridGetRowNoEventArgs e)
        {
            // Rows that have children get a star after their number, for example "3" becomes "3*".
            // These are the rows that a double-click can drill into.
            if (e.RowData != null && (e.RowData as IHashObject).GetValue<int>("sonnum") > 0)
                e.RowNo = String.Format("{0}*", e.RowNo);
        }

        internal void OnRowDblClick(object sender, System.EventArgs e)
        {
            IHashObject data = Form.grid.SelectedRowData;
            // Only a selected row with children drills down, and its typeid becomes the new level.
            if (data == null || data.GetValue<int>("sonnum") <= 0)
                return;
            atypeId = data.GetValue<string>("typeid");
            GetMtypeLostData();
        }
        internal void DoBtnRefreshClick(object sender, EventArgs e)
        {
            GetMtypeLostData();
        }

    }
}
