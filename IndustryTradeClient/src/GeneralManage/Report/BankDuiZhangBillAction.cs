/*
 * Drives the bank statement report for one account. The header label shows the account name and,
 * when Type is 2, a previous-day balance fetched asynchronously from the service and kept in
 * LastText for the print header. Add, modify and delete each pass a service check (MonthCheck,
 * UpdateCheck, DeleteCheck) before a child form opens or a row is removed. After a change, the
 * grid reloads with queryParams, the label is rebuilt, and the row with the remembered
 * bankcheckbillid is selected again where one is found. The condition dialog replaces queryParams
 * as a whole, and total rows are highlighted while the grid renders.
 */
namespace IndustryTradeClient.GeneralManage.Report
{
    using System;

    using Carpa.Net;

    using CommonClient.Common;



    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Common;
    using IndustryTradeServer.GeneralManage.Report.Proxy;

    /// <summary>
    /// 银行对账单分析处理类
    /// </summary>
    public class BankDuiZhangBillAction : RPBasaReportAction<BankDuiZhangBillForm, BankDuiZhangBillServiceProxy>
    {
        /// <summary>
        /// 银行对账Lbl
        /// </summary>
        protected string lblCondText;

        /// <summary>
        /// 上日余额
        /// </summary>
        private string LastText;

        /// <summary>
        /// 初始化表单界面元素
        /// </summary>
        public override void Initialize()
        {
            int type;

            // queryParams is read only after base initialization has run.
            base.Initialize();
            this.Form.lblCondition.Text = string.Format("科目名称：{0}", this.queryParams.GetValue<string>("afullname"));
            type = this.queryParams.GetValue<int>("Type");
            this.SetControl(type);

            // Only Type 2 shows a balance. The callback appends it in "#0.00" format; for example,
            // 1234.5 gives "1234.50" and -0.5 gives "-0.50".
            if (type == 2)
            {
                this.Service.GetRPBalance(this.queryParams,result =>
                {
                    this.Form.lblCondition.Text = this.Form.lblCondition.Text + string.Format("  上日余额：{0}", result.ToString("#0.00"));
                    this.LastText = result.ToString("#0.00");
                    this.lblCondText = this.Form.lblCondition.Text;
                });
            }
        }

        /// <summary>
        /// 设置主元素可见
        /// </summary>
        /// <param name="type">类型</param>
        protected void SetControl(int type)
        {
            // The running balance column "balancetotal" is shown only for Type 2.
            if (type == 2)
            {
                this.Form.grid.FindColumn("balancetotal").IsVisible = true;

            }
            else
            {
                this.Form.grid.FindColumn("balancetotal").IsVisible = false;

            }
        }

        /// <summary>
        /// 刷新lbl条件
        /// </summary>
        protected void RefreshLblCondition()
        {
            // The label is rebuilt from the account name each time, so repeated refreshes do not
            // append the balance twice. Until the async callback returns, only the name is shown.
            this.Form.lblCondition.Text = string.Format("科目名称：{0}", this.queryParams.GetValue<string>("afullname"));
            if (this.queryParams.GetValue<int>("Type") == 2)
            {
                this.Service.GetRPBalance(this.queryParams,result =>
                {
                    this.Form.lblCondition.Text = this.Form.lblCondition.Text + string.Format("  上日余额：{0}", result.ToString("#0.00"));
                    this.LastText = result.ToString("#0.00");
                    this.lblCondText = this.Form.lblCondition.Text;
                });
            }
        }

        /// <summary>
        /// 进行打印文件头设置
        /// </summary>
        /// <param name="e">BusinessReportInterceptorCheckReportEventArgs类型</param>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // 添加条件扩展设置
            base.LoadPrintMasterData(ref e);
            MasterFieldData fd = new MasterFieldData();
            fd.name = "科目名称";
            fd.dataField = fd.name;
            fd.value = this.queryParams.GetValue<string>("afullname");
            e.MasterFields.Add(fd);
            e.MasterData.Add(fd.name, fd.value);

            fd = new MasterFieldData();
            fd.name = "上日余额";
            fd.dataField = fd.name;
            fd.value = LastText;
            e.MasterFields.Add(fd);
            e.MasterData.Add(fd.name, fd.value);

            // Removes the first "结束日期" field from MasterFields only, leaving its MasterData entry.
            // The loop stops right after the removal, so enumeration does not continue over the
            // changed collection.
            foreach (MasterFieldData field in e.MasterFields)
            {
                if (field.name == "结束日期")
                {
                    e.MasterFields.Remove(field);
                    break;
                }
            }
        }

        /// <summary>
        /// 选中行所在的行号
        /// </summary>        
        /// <param name="fieldName">字段名</param>
        /// <param name="value">比较值</param>        
        /// <returns>选中行号</returns>
        private int LocateRow(string fieldName, string value)
        {
            // Same scan as elsewhere: the first row whose field, read as a string, equals value,
            // or -1 for an empty field name, no data or no match.
            int rowIndex = -1;
            if (string.IsNullOrEmpty(fieldName))
            {
                return rowIndex;
            }

            if (this.grid.DataSource.Count == 0)
            {
                return rowIndex;
            }

            for (int fieldNumber = 0; fieldNumber < this.grid.RowCount; fieldNumber++)
            {
                IHashObject data = this.grid.GetRowData(fieldNumber);
                if (data == null)
                {
                    continue;
                }

                if (data.ContainsKey(fieldName)
                    && data.GetValue<string>(fieldName) == value)
                {
                    rowIndex = fieldNumber;
                    break;
                }
            }

            return rowIndex;
        }

        #region 自定义事件
        /// <summary>
        /// 新增事件处理
        /// </summary>
        internal void BtnAddClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            IHashObject rowData = this.Form.grid.SelectedRowData;
            // The row selected before adding (or 0 if none) is remembered, and that row is the one
            // selected again after the reload.
            int billId = (rowData == null) ? 0 : rowData.GetValue<int>("bankcheckbillid", 0);
            BankDuiZhangAddAction action = new BankDuiZhangAddAction { PageParams = this.queryParams.Clone() };

            // The add form opens only from this callback. A MonthCheck result of "0" means no
            // cashier start month is set, and the error message is raised instead.
            Service.MonthCheck(new WebServiceSucceedEventHandler<string>(result =>
                  {
                      UIUtils.CheckError(result.Equals("0"), "请先设置出纳启用月份。");

                      action.Form.ShowModal();
                      action.Form.Closed += (sender1, e1) =>
                      {
                          this.grid.Pager.Refresh(this.queryParams, () =>
                          {
                              int index = this.LocateRow("bankcheckbillid", billId.ToString());
                              if (index < 0)
                              {
                                  return;
                              }

                              this.Form.grid.SelectedRowIndex = index;
                          });

                          //// 刷新lbl,在grid.pager.loaddata之后取得与grid.pager一致的数据
                          this.RefreshLblCondition();
                      };
                  }));
        }

        /// <summary>
        /// 修改事件处理
        /// </summary>
        internal void BtnModifyClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            if (this.Form.grid.SelectedRowData == null)
            {
                return;
            }

            IHashObject rowData = this.Form.grid.SelectedRowData;
            // Type 2 is written into the selected row before it goes to UpdateCheck and the modify
            // form.
            rowData["Type"] = 2;
            int billId = rowData.GetValue<int>("bankcheckbillid", 0);
            // Rows whose "serialno" is null or empty are skipped without a message, and no service
            // call is made for them.
            if (rowData.GetValue<string>("serialno") == null || rowData.GetValue<string>("serialno") == "")
            {
                return;
            }

            // The modify form opens only from the UpdateCheck callback. It receives the row plus
            // "afullname" from queryParams and "IsInit" from this page's parameters, which
            // defaults to false.
            this.Service.UpdateCheck(rowData, result =>
                {
                    BankDuiZhangModifyAction action = new BankDuiZhangModifyAction();
                    action.PageParams = rowData;
                    action.PageParams["afullname"] = this.queryParams.GetValue<string>("afullname");
                    action.PageParams["IsInit"] = ((PageAction)this).PageParams.GetValue<bool>("IsInit", false);

                    action.Form.ShowModal();
                    action.Form.Closed += (sender1, e1) =>
                    {
                        // Here the label is rebuilt before the reload, whereas the add handler
                        // starts the reload first.
                        this.RefreshLblCondition();
                        this.grid.Pager.Refresh(this.queryParams, () =>
                        {
                            int index = this.LocateRow("bankcheckbillid", billId.ToString());
                            if (index < 0)
                            {
                                return;
                            }

                            this.Form.grid.SelectedRowIndex = index;
                        });
                    };
                });
        }

        /// <summary>
        /// 删除事件处理
        /// </summary>
        internal void BtnDeleteClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            if (this.Form.grid.SelectedRowData == null)
            {
                return;
            }

            // The keys added below (afullname and Type) are set on the Clone() result rather than
            // directly on the selected row.
            IHashObject rowData = this.Form.grid.SelectedRowData.Clone();

            if (rowData.GetValue<string>("serialno") == null || rowData.GetValue<string>("serialno") == "")
            {
                return;
            }

            rowData["afullname"] = this.queryParams.GetValue<string>("afullname");
            rowData["Type"] = 2;
            // The confirmation is asked only after DeleteCheck succeeds. Answer 0 is the first
            // button, " 是 "; any other answer leaves the data untouched.
            this.Service.DeleteCheck(rowData, () =>
                {
                    MessageBox.Ask("删除的数据将不可恢复，是否确定删除该数据？", new[] { " 是 ", " 否 " }, result =>
                    {
                        if (result != 0)
                        {
                            return;
                        }

                        // After DeleteRowData succeeds, both the grid and the balance label
                        // reload, since the deletion can change the balance.
                        this.Service.DeleteRowData(rowData, delegate
                        {
                            this.grid.Pager.Refresh(this.queryParams);
                            this.RefreshLblCondition();
                        });
                    });
                });
        }

        /// <summary>
        /// 行双击事件处理
        /// </summary>
        internal void DoRowDblClick(object sender, EventArgs e)
        {
            // Double-clicking edits a row only while the add button is enabled; otherwise it does
            // nothing.
            if (!this.Form.btnAdd.IsEnabled)
            {
                return;
            }

            this.BtnModifyClick(sender, e);
        }

        /// <summary>
        /// 行回车键事件处理
        /// </summary>
        internal void DoRowEnterPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Pressing Enter on a row is cancelled, so it triggers no action.
            e.Cancel = true;
        }

        /// <summary>
        /// 查询条件界面处理
        /// </summary>
        internal void BtnQueryCondClick(object sender, EventArgs e)
        {
            // The dialog works on a clone that is given "00000" as the settlement type and
            // "全部结算方式" as its name when either value is empty.
            IHashObject q = this.queryParams.Clone();
            if (string.IsNullOrEmpty(q.GetValue<string>("SettlementType")))
            {
                q["SettlementType"] = "00000";
            }

            if (string.IsNullOrEmpty(q.GetValue<string>("jfullname")))
            {
                q["jfullname"] = "全部结算方式";
            }

            BankDuiZhangCondAction queryCond = new BankDuiZhangCondAction { PageParams = q };
            queryCond.Form.ShowModal();
            queryCond.Form.Ok += (sender1, e1) =>
                          {
                              // On Ok, queryParams is replaced by the dialog's value. Here the
                              // balance column is shown when RangeType is 0, whereas SetControl
                              // decides by Type.
                              this.queryParams = (queryCond.Form.queryParams.Value as IHashObject);
                              this.RefreshLblCondition();
                              this.grid.FindColumn("balancetotal").IsVisible = this.queryParams.GetValue<int>("RangeType") == 0 ? true : false;
                              this.grid.Pager.Refresh(this.queryParams);
                          };
        }

        /// <summary>
        /// 单元格字体加粗事件
        /// </summary>
        internal void OnCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            IHashObject rowData = (IHashObject)e.RowData;
            if (rowData == null)
            {
                return;
            }

            // Rows whose summary is "合计" or "本日合计" get the pale yellow background; all other rows
            // keep their default colors.
            if (rowData.GetValue<string>("summary") == "合计" || rowData.GetValue<string>("summary") == "本日合计")
            {
                e.BackColor = "#FFFDD9";
            }
        }

        /// <summary>
        /// 帮助事件处理
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("出纳管理/银行对账/银行对账单", false);
        }
        #endregion


        #region 重载构造
        /// <summary>
        /// 带表单构造
        /// </summary>
        /// <param name="form">BankDuiZhangBillForm类型</param>
        public BankDuiZhangBillAction(BankDuiZhangBillForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 构造
        /// </summary>
        public BankDuiZhangBillAction()
        {
        }

        /// <summary>
        /// 创建BankDuiZhangBillForm
        /// </summary>
        /// <returns>BankDuiZhangBillForm</returns>
        protected override BankDuiZhangBillForm CreateForm()
        {
            return GamlReader.LoadForm<BankDuiZhangBillForm>("GeneralManage/Report/BankDuiZhangBill.gaml");
        }
        #endregion
    }
}
