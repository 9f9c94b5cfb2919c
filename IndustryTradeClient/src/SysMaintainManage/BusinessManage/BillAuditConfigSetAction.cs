/*
 * Edits and saves one bill audit flow: its name, its approval mode, its list of auditors and a
 * text audit condition. The condition is built from the factor rows in grid2. Every factor, bound
 * or footing edit rebuilds it through SumAuditCondition into mPrompt. On save, the condition is
 * rebuilt again and then checked by CheckData. The form fields and both grids are then added to a
 * copy of the page parameters and sent to Service.SaveData. The auditor grid is filled by a modal
 * MultiLevelSelectorAction that shares its row list through PageParams["etypes"].
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Selector;
using ClientCommonLibrary.Common;
using System.Windows.Input;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class BillAuditConfigSetAction : PageAction<BillAuditConfigSetForm, BillAuditConfigSetServiceProxy>
    {
        #region 构造函数

        public BillAuditConfigSetAction(BillAuditConfigSetForm form)
            : base(form)
        {
        }

        public BillAuditConfigSetAction()
        {
        }

        protected override BillAuditConfigSetForm CreateForm()
        {
            return GamlReader.LoadForm<BillAuditConfigSetForm>("SysMaintainManage/BusinessManage/BillAuditConfigSet.gaml");
        }

        #endregion 构造函数

        #region 公开属性
        private int _type;
        public int VchType
        {
            get { return _type; }
            set { _type = value; }
        }
        private int _level;
        public int Leveal
        {
            get { return _level; }
            set { _level = value; }
        }
        #endregion 公开属性

        #region 自动创建的各种数据库操作事件及其他事件

        /// <summary>
        /// MainRun copies vchtype and leveal out of the page parameters before the base
        /// initialization runs. The grid2 popup-menu and Delete-key handlers both lead to
        /// DeleteRow.
        /// </summary>
        public override void Initialize()
        {
            MainRun();
            base.Initialize();
            Form.grid2.PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(grid2_PopopMenuLoading);
            Form.grid2.KeyDown += new KeyEventHandler(grid2_KeyDown);
        }

        /// <summary>
        /// 选择审核人
        /// </summary>
        internal void OnAduitorsClick(object sender, EventArgs e)
        {
            // The current auditor rows go to the selector under "etypes" together with VchType. On
            // Ok, the grid is rebuilt from the list the selector returns, with its fullname and
            // typeid copied to the etypename and etypeid columns the grid shows.
            MultiLevelSelectorAction queryForm = new MultiLevelSelectorAction();
            HashObjectList etypes = new HashObjectList();

            foreach (HashObject hashRi in (IEnumerable)Form.grid.DataSource)
            {
                etypes.Add(hashRi);
            }

            queryForm.PageParams["etypes"] = etypes;
            queryForm.PageParams["VchType"] = VchType;

            queryForm.Form.ShowModal();
            queryForm.Form.Ok += new EventHandler<System.ComponentModel.CancelEventArgs>((sender1, e1) =>
                {
                    etypes = new HashObjectList();

                    foreach (HashObject rd in queryForm.PageParams.GetValue<IList>("etypes"))
                    {
                        rd["etypename"] = rd.GetValue<string>("fullname");
                        rd["etypeid"] = rd.GetValue<string>("typeid");
                        etypes.Add(rd);
                    }

                    Form.grid.DataSource = etypes;
                });
        }

        /// <summary>
        /// Passes straight through to the service with the given bill type and level.
        /// </summary>
        public bool CheckLevealIsExists(int vchtype, int leveal)
        {
            return Service.CheckLevealIsExists(vchtype, leveal);
        }

        /// <summary>
        /// 显示表单数据
        /// </summary>
        private void MainRun()
        {
            VchType = PageParams.GetValue<int>("vchtype");
            Leveal = PageParams.GetValue<int>("leveal");
        }

        /// <summary>
        /// Each UIUtils.CheckError reports its message when its condition is true. The auditor
        /// check treats a grid that holds a single row with an empty etypeid as having no auditor.
        /// </summary>
        private void CheckData()
        {
            UIUtils.CheckError(string.IsNullOrEmpty(Form.txtAuditName.Text.Trim()), "审核流程名称不能为空。");
            UIUtils.CheckError(Form.txtAuditName.Text.Length > 60, "审核流程名称不能大于60个字符。");
            UIUtils.CheckError(ClientCommonLibrary.Common.CommonFunc.CheckSpecialChar("(,%,),&,`,;,',\"", Form.txtAuditName.Text), "审核流程名称不能包含以下特殊字符: \n(,%,),&,`,;,',\"。");
            UIUtils.CheckError(Form.grid.RowCount == 1 && string.IsNullOrEmpty(Form.grid.GetRowData(0).GetValue<string>("etypeid")), "请至少选择一个审核人。");
            UIUtils.CheckError(Form.mPrompt.Text.Length > 2000, "审核条件不能大于2000个字符。");

            // Rows without a factor are skipped. A row with a factor must have a nonzero lower or
            // upper bound, because zero means "not set" here, just as in GetCondition.
            for (int i = 0; i < Form.grid2.RecordCount; i++)
            {
                HashObject hashRi = (HashObject)Form.grid2.CMGetRowData(i);

                if (string.IsNullOrEmpty(hashRi.GetValue<string>("factor")))
                {
                    continue;
                }

                UIUtils.CheckError(Math.Abs((hashRi.GetValue<double>("lower"))) < 0.00000001 && Math.Abs((hashRi.GetValue<double>("upper"))) < 0.00000001, string.Format("第{0}行要素上下限不能同时为空，请重新录入。", i + 1));
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        internal void DoSaveClick(object sender, EventArgs e)
        {
            // The condition is rebuilt first so that mPrompt matches grid2 before its
            // 2000-character check and before it is saved as auditcondition.
            SumAuditCondition();
            CheckData();
            // The page parameters are cloned so the keys added below do not change the page's own
            // PageParams.
            HashObject param = (HashObject)this.PageParams.Clone();
            param["fullname"] = Form.txtAuditName.Text;
            // audittype is 0 when rbAudit1 is checked and 1 otherwise.
            param["audittype"] = Form.rbAudit1.IsChecked ? 0 : 1;
            param["auditcondition"] = Form.mPrompt.Text;
            param["etypes"] = Form.grid.SaveData();
            param["conditions"] = Form.grid2.SaveData();

            Service.SaveData(param, () =>
            {
                MessageBox.Show("保存成功。", () =>
                {
                    Form.DoOk();
                });
            });
        }

        /// <summary>
        /// 关闭
        /// </summary>
        internal void DoCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        /// <summary>
        /// 要素设置单元格开始编辑
        /// </summary>
        internal void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Bound columns stay locked until the row has a non-blank factor, so a bound cannot be
            // typed into an empty row.
            e.Cancel = false;

            HashObject rowData = e.RowData as HashObject;
            if (rowData == null || !CheckFactorIsExits(rowData.GetValue<string>("factor", "")))
            {
                if (e.Column.DataField == "lower" || e.Column.ColumnName == "upper")
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// 根据上下限以及并列条件得到SQL条件
        /// </summary>
        private string GetCondition(double lower, double upper, string factor, string footing)
        {
            // A bound whose absolute value is at most 1e-9 counts as unset. With factor f, lower
            // 1, upper 5 and footing "or", the result is "(f >= 1 or f <= 5)". With lower 100 and
            // upper 0 it is "(f >= 100)". With both zero it is "", and the caller then adds
            // nothing for that row.
            if (Math.Abs(lower) > 0.000000001 && Math.Abs(upper) > 0.000000001)
            {
                return string.Format("({0} >= {1} {2} {3} <= {4})", factor, lower, footing, factor, upper);
            }
            else if (Math.Abs(lower) > 0.000000001)
            {
                return string.Format("({0} >= {1})", factor, lower);
            }
            else if (Math.Abs(upper) > 0.000000001)
            {
                return string.Format("({0} <= {1})", factor, upper);
            }

            return "";
        }

        /// <summary>
        /// 根据报警设置单元格合计审核条件
        /// </summary>
        private void SumAuditCondition()
        {
            // Maps the footing text shown in the grid to the SQL keyword.
            HashObject and_or = new HashObject();
            and_or["并且"] = "and";
            and_or["或者"] = "or";

            string sumcondition = "";
            string andor = "";
            // Each row is joined to the one before by the previous factor row's footing, because
            // andor is updated only after the current row is added. Example: a row A with 1..5 and
            // footing 并且, then a row B with upper 10, gives "  (A >= 1 and A <= 5) and (B <= 10)".
            // The first row gets an empty connector.
            for (int i = 0; i < Form.grid2.RowCount; i++)
            {
                HashObject rowData = null;
                rowData = (HashObject)Form.grid2.GetRowData(i);
                if (rowData == null || rowData.Keys.Count == 0)
                {
                    continue;
                }

                bool IsFactor = CheckFactorIsExits(rowData.GetValue<string>("factor"));
                if (IsFactor)
                {
                    string condition = GetCondition(rowData["lower"].ToDouble(),
                                                     rowData["upper"].ToDouble(),
                                                     rowData["factor"].ToString(),
                                                     and_or[rowData["footing"].ToString()].ToString());
                    if (condition != string.Empty)
                    {
                        // For this factor, the range condition is widened with "or (客户额度 = 0)".
                        if (rowData.GetValue<string>("factor") == "客户超额度应收账款")
                            sumcondition += string.Format(" {0} ({1} or (客户额度 = 0))", andor, condition);
                        else sumcondition += (string.Format(" {0} {1}", andor, condition));
                    }

                    // andor is updated even when this row produced no condition. The next row is
                    // then still joined by this row's footing.
                    andor = and_or[rowData["footing"].ToString()].ToString();
                }
            }
            Form.mPrompt.Text = sumcondition;
        }

        private bool CheckFactorIsExits(string factor)
        {
            // True only for a non-null factor that has at least one non-whitespace character.
            return !(string.IsNullOrEmpty(factor) || string.IsNullOrEmpty(factor.Trim()));
        }

        internal void DoFactorChange(object sender, ColumnChangeEventArgs e)
        {
            HashObject param;
            param = new HashObject();
            // Clearing the factor blanks the whole row, so its bounds and footing no longer count.
            if (e.Value == null || e.Value.ToString().Trim() == string.Empty)
            {
                param["factor"] = "";
                param["lower"] = "";
                param["upper"] = "";
                param["footing"] = "";
                Form.grid2.ModifyRowData(e.RowIndex, param);
            }
            else
            {
                param["factor"] = e.Value;
                param["lower"] = (e.RowData as HashObject).GetValue<string>("lower").ToDouble().ToString();
                param["upper"] = (e.RowData as HashObject).GetValue<string>("upper").ToDouble().ToString();
                param["footing"] = Form.edtFooting.Text;

                Form.grid2.ModifyRowData(e.RowIndex, param);
                // This is deferred to the dispatcher. When the last row gets a factor, an empty
                // row is appended so that a blank row always stays at the end. Selection then
                // moves back to the edited row, which is RowCount - 2 after the append.
                Form.Dispatcher.BeginInvoke((Action)(() =>
                {
                    if (e.RowIndex == Form.grid2.RowCount - 1)
                    {
                        Form.grid2.AppendRowData(new HashObject());
                        Form.grid2.SelectedRowIndex = Form.grid2.RowCount - 2;
                    }
                }));
            }

            SumAuditCondition();
        }
        internal void DoQtyChange(object sender, ColumnChangeEventArgs e)
        {
            if (e.Value == null) e.Value = 0;
            HashObject param = e.RowData as HashObject;
            double lower = param.GetValue<double>("lower", 0);
            double upper = param.GetValue<double>("upper", 0);

            // Both bounds are read from the row data. The lower > upper check applies only when
            // both are nonzero, since zero means unset. The old value is put back after the
            // message is closed, and only then is the condition rebuilt.
            if (lower > upper && Math.Abs(lower) > 0.000000001 && Math.Abs(upper) > 0.000000001)
            {
                MessageBox.Show("下限必须小于等于上限，请重新输入。", () =>
                    {
                        param[e.Column.DataField] = e.OldValue;
                        Form.grid2.ModifyRowData(e.RowIndex, param);
                        SumAuditCondition();
                    });
                return;
            }

            double value = e.Value.ToDouble();
            // A value whose magnitude exceeds 100000000 is replaced with 100000000.
            if (Math.Abs(value) > 100000000)
            {
                param[e.Column.DataField] = 100000000;
                Form.grid2.ModifyRowData(e.RowIndex, param);
            }
            SumAuditCondition();
        }

        internal void DoFootChange(object sender, EventArgs e)
        {
            // The current edtFooting text goes to every row that has a factor. The index j of the
            // SaveData list is used as the grid row index.
            string foot = Form.edtFooting.Text;
            IList list = Form.grid2.SaveData();
            for (int j = 0; j < list.Count; j++)
            {
                HashObject param = list[j] as HashObject;
                if (param != null && CheckFactorIsExits(param.GetValue<string>("factor")))
                {
                    param["footing"] = foot;
                    Form.grid2.ModifyRowData(j, param);
                }
            }
            SumAuditCondition();
        }

        /// <summary>
        /// 删除一行
        /// </summary>
        private void DeleteRow()
        {
            // The row is not removed. Its fields are blanked so the row count stays the same, and
            // the audit condition is rebuilt without it.
            if (Form.grid2.SelectedRowIndex < 0)
            {
                return;
            }

            HashObject param = new HashObject();
            param["factor"] = "";
            param["lower"] = "";
            param["upper"] = "";
            param["footing"] = "";
            Form.grid2.ModifyRowData(Form.grid2.SelectedRowIndex, param);
            SumAuditCondition();
        }
        private void grid2_PopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Adds a "删除一行" entry to the grid2 context menu that calls DeleteRow for the selected
            // row.
            MenuItem menuItem0 = new MenuItem();
            menuItem0.BeginGroup = true;
            menuItem0.Text = "删除一行";
            menuItem0.Click += (s, e1) => DeleteRow();
            e.PopupMenu.Items.Add(menuItem0);
        }

        private void grid2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                DeleteRow();
            }
        }
        #endregion 自动创建的各种数据库操作事件及其他事件
    }
}
