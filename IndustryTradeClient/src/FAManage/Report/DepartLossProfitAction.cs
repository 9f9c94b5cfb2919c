/*
 * Shows a department profit-and-loss grid whose columns are built from the account list chosen in
 * the query dialog, with one numeric column per leaf account plus a total. The atypeId field holds
 * the drill-down position. Double-clicking a row that has children sets atypeId to that row's
 * typeid and reloads. The Pre button strips one five-character level at a time, and an empty
 * atypeId means the top level. Every reload goes through GetDepartMentLostData, which sends
 * atypeId and PageParams to the service, refreshes the period label and enables Pre only below the
 * top level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.Proxy;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// <para>Description(D): 账务报表--部门损益表</para>
    /// </summary>
    public class DepartLossProfitAction : FAManageAction<DepartLossProfitForm, DepartLossProfitServiceProxy>
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            IniGrid();
            GetDepartMentLostData();
            // The grid's refresh menu reloads the current drill level without resetting atypeId.
            Form.grid.RefreshMenuClick += DoBtnRefreshClick;
        }
        /// <summary>
        /// An empty value means the top level. "00000" is treated the same way by the Pre button
        /// logic.
        /// </summary>
        private String atypeId = ""; //部门编号
        #region 依赖构造
        /// <summary>
        /// 默认构造
        /// </summary>
        /// <param name="form">(参数说明)</param>
        public DepartLossProfitAction(DepartLossProfitForm form)
            : base(form)
        {

        }
        /// <summary>
        /// 空构造，用于Com方式调用
        /// </summary>
        public DepartLossProfitAction()
        {
        }
        #endregion

        protected override DepartLossProfitForm CreateForm()
        {
            return GamlReader.LoadForm<DepartLossProfitForm>("FAManage/Report/DepartLossProfit.gaml");
        }
        /// <summary>
        /// 查询
        /// </summary>
        internal void btnQueryClick(object sender, System.EventArgs e)
        {
            DepartLossProfitQueryAction query = new DepartLossProfitQueryAction();
            query.Form.PageParams = Form.PageParams.Clone();
            query.Form.ShowModal();
            query.Form.Ok += (s1, e1) =>
            {
                Form.PageParams = query.Form.PageParams.Clone();
                IniGrid();
                // A new query always starts again from the top level.
                atypeId = "";
                GetDepartMentLostData();
            };
        }
        /// <summary>
        /// 设置行扩展属性
        /// </summary>
        internal void gridCellRendering(object sender, Galbenia.Windows.Controls.DataGridCellRenderingEventArgs e)
        {
            // The three typeid values compared here mark the summary rows, which get a light blue
            // background. The comparison is made after lower-casing typeid.
            var typeid = (e.RowData as HashObject).GetValue<string>("typeid").ToLower();
            if (typeid.Equals("shourutotal") || typeid.Equals("zhichutotal") || typeid.Equals("liruntotal"))
                e.BackColor = "#ADD8E6";
        }
        /// <summary>
        /// 帮助
        /// </summary>
        internal void btnHelpClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("账务报表/部门损益表", false);
        }
        /// <summary>
        /// 加载打印报表主数据
        /// </summary>
        /// <param name="e">(参数说明)</param>
        protected override void LoadPrintMasterData(
            ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            AddMasterField("开始期间", PageParams.GetValue<string>("BeginPeriod"), ref e);
            AddMasterField("结束期间", PageParams.GetValue<string>("EndPeriod"), ref e);
        }

        internal void gridAfterReset(object sender, System.EventArgs e)
        {
            IniGrid();
            Form.grid.Refresh(Form.grid.DataSource);
        }
        /// <summary>
        /// 初始化Grid
        /// </summary>
        private void IniGrid()
        {
            Form.grid.Columns.Clear();

            // 查询条件中选择的科目列表
            List<TTreeRec> baseInfoList = PageParams.GetValue<List<TTreeRec>>("baseInfoList");
            // If no account list has been chosen yet, the grid is left with no columns at all.
            if (baseInfoList == null) return;
            // 科目代码
            Form.grid.Columns.Add(new TextColumn()
            {
                Caption = "科目编号",
                DataField = "usercode",
                Width = new DataGridLength(100),
                HeaderAlign = HorizontalAlignment.Center
            });
            // 科目全称
            Form.grid.Columns.Add(new TextColumn()
            {
                Caption = "科目全名",
                DataField = "fullname",
                Width = new DataGridLength(120),
                HeaderAlign = HorizontalAlignment.Center
            });
            List<string> ReportList = new List<string>();
            ReportList.Add("科目编号");
            ReportList.Add("科目全名");
            ReportList.Add("合计");
            for (int i = 0; i < baseInfoList.Count; i++)
            {
                // Accounts with children are skipped, so only leaf accounts become columns.
                if (baseInfoList[i].Sonnum > 0)
                {
                    continue;
                }
                // Print field names must be unique, so the list is seeded with the fixed captions.
                // A clashing title gets digits appended: "销售" becomes "销售2", and if that name is
                // also taken it becomes "销售23".
                var repottitle = CommonFunc.ReplacePrintSpecialChar(baseInfoList[i].FullName);
                if (ReportList.Contains(repottitle))
                {
                    int index = 1;
                    while (ReportList.Contains(repottitle))
                    {
                        index += 1;
                        repottitle = repottitle + index.ToString();
                    }
                    
                }
                ReportList.Add(repottitle);
                // Each column binds to "total" plus the account's TypeId, so the service rows must
                // carry matching field names.
                XWNumberColumn nc = new XWNumberColumn()
                {
                    Caption = baseInfoList[i].FullName,
                    DataField ="total"+baseInfoList[i].TypeId,
                    Width = new DataGridLength(120),
                    HeaderAlign = HorizontalAlignment.Center,
                    DisplayEmptyForZero = true,
                    DisplayThousandSeperator = true,
                    DecimalPrecision = 2,
                    DecimalDigits = 2,
                    ReportField=repottitle//指定打印数据源的字段名
                };
                Form.grid.Columns.Add(nc);
            }
            // This hidden column is bound to typeid, the value that gridCellRendering and
            // OnRowDblClick read from each row.
            Form.grid.Columns.Add(new TextColumn()
            {
                IsVisible = false,//行的类型 
                DataField = "typeid"
            });
            Form.grid.Columns.Add(new XWNumberColumn()
            {
                Caption = "合计",
                DataField = "total",
                DisplayEmptyForZero = true,
                DisplayThousandSeperator = true,
                DecimalPrecision = 2,
                Width = new DataGridLength(120),
                DecimalDigits = 2
            });
        }
        /// <summary>
        /// 获取部门损益表数据
        /// </summary>
        private void GetDepartMentLostData()
        {
            // The grid is filled in the callback. The label and the Pre button state come from
            // PageParams and atypeId, not from the returned data.
            Service.GetDepartmentLossData(atypeId, PageParams,
                delegate(IList data)
                {
                    Form.grid.DataSource = data;
                }
            );
            SetLabelCondition();
            Form.btnPre.IsEnabled = !atypeId.Equals("") && !atypeId.Equals("00000");
        }
        /// <summary>
        /// 设置条件Label
        /// </summary>
        private void SetLabelCondition()
        {
            Form.lblCondition.Text = string.Format("开始期间：{0}  结束期间：{1}",
                                PageParams.GetValue<string>("BeginPeriod"),PageParams.GetValue<string>("EndPeriod"));
        }
        #region 事件处理
        internal void DoBtnCloseClick(object sender, System.EventArgs e)
        {
            Form.Close();
        }
        internal void DobtnPreCLick(object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(atypeId) || atypeId.Equals("00000")) return;
            // Each level seems to add five characters. A value of 10 characters or fewer returns
            // to the top, so "0000100002" becomes "", while "000010000200003" becomes
            // "0000100002".
            if (atypeId.Length <= 10)
            {
                atypeId = "";
                GetDepartMentLostData();
            }
            else
            {
                atypeId = atypeId.Substring(0, atypeId.Length - 5);
                GetDepartMentLostData();
            }
        }
        internal void DoGetRowNo(object sender, DataGridGetRowNoEventArgs e)
        {
            // Rows with sonnum above zero get "*" after their row number, which marks the rows
            // that OnRowDblClick will drill into.
            if (e.RowData != null &&
                (e.RowData as IHashObject).GetValue<int>("sonnum") > 0)
                e.RowNo = string.Format("{0}*", e.RowNo);
        }
        /// <summary>
        /// 行的双击事件。
        /// </summary>
        /// <param name="sender">事件发生者</param>
        /// <param name="e">事件参数</param>
        internal void OnRowDblClick(object sender, System.EventArgs e)
        {
           
            IHashObject thisRow = Form.grid.SelectedRowData;
            //当前行为空或者子节点为0返回
            if (thisRow == null ||
                thisRow.GetValue<int>("sonnum") <= 0) return;
            // Drilling down replaces atypeId with the whole typeid of the clicked row, which
            // DobtnPreCLick later shortens.
            atypeId = thisRow.GetValue<String>("typeid");
            GetDepartMentLostData();
        }
        /// <summary>
        /// 刷新
        /// </summary>
        internal void DoBtnRefreshClick(object sender, System.EventArgs e)
        {
            GetDepartMentLostData();
        }
        #endregion
    }
}
