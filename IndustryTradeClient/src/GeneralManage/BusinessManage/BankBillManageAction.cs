/*
 * Runs the bank bill management grid: adding, modifying, deleting, finishing and viewing bills
 * through modal child actions and service calls. Every write action first rejects a query-only
 * account set through VersionSystem.AccountFormally. Modify, delete and view also confirm on the
 * server, by the row's "id", that the bill still exists. Deleting and finishing both go through
 * Service.BillOver, with the row's "Mode" set to "D" or "F". After a change, the pager reloads
 * with the shared queryParams, and the print header gets the counterparty name and the
 * completion-mode label.
 */
namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    using System;
    using IndustryTradeServer.GeneralManage.BusinessManage.Proxy;
    using Carpa.Net;
    using Carpa.Collections;
    using CommonClient.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Common;
    using IndustryTradeClient.GeneralManage.Report;

    /// <summary>
    /// 银行票据管理处理类
    /// </summary>
    public class BankBillManageAction : RPBasaReportAction<BankBillManageForm, BankBillManageServiceProxy>
    {
        /// <summary>
        /// 初始化表单界面元素
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 查询参数转化方法
        /// </summary>
        /// <param name="queryCondition">分析查询条件界面对象</param>
        /// <returns>QueryCondition类型</returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.BankBillManageCondition();
        }

        #region 自定义事件
        /// <summary>
        /// 新增事件处理
        /// </summary>
        internal void BtnAddClick(object sender, EventArgs e)
        {
            // Only a formal account set may add bills; a query account set gets the error message
            // instead.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            BankBillAddAction action = new BankBillAddAction();
            action.Form.ShowModal();
            // When the add form closes, the grid reloads with the current queryParams so that the
            // new bill can show up.
            action.Form.Closed += (sender1, e1) =>
            {
                this.grid.Pager.Refresh(this.queryParams);
            };
        }

        /// <summary>
        /// 修改事件处理
        /// </summary>
        internal void BtnModifyClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            IHashObject rowData = this.Form.grid.SelectedRowData;
            // Having no selected row is not an error here; the handler simply does nothing.
            if (rowData == null)
            {
                return;
            }

            // A missing "id" reads as 0, and that value is passed to BillIsExists.
            int id = rowData.GetValue<int>("id", 0);
            UIUtils.CheckError(!this.Service.BillIsExists(id), "该票据已被其他用户删除，请重新查询刷新数据。");

            // The position is saved so the same grid position can be selected again after the
            // reload.
            int rowIndex = this.Form.grid.SelectedRowIndex;
            BankBillModifyAction action = new BankBillModifyAction();
            action.PageParams = rowData;
            // The selected row object itself becomes the child's page parameters. IsView false
            // opens it for editing, whereas DoRowDblClick passes true.
            action.PageParams["IsView"] = false;
            action.Form.ShowModal();
            action.Form.Closed += (sender1, e1) =>
                          {
                              this.grid.Pager.Refresh(this.queryParams, () =>
                              {
                                  // The old position is restored only if the reloaded grid still
                                  // reaches it. For example, with rowIndex 5 and 5 records, 5 > 5
                                  // is false and nothing is selected.
                                  if (this.grid.RecordCount > rowIndex)
                                  {
                                      this.grid.SelectedRowIndex = rowIndex;
                                  }
                              }
                              );
                          };
        }

        /// <summary>
        /// 删除事件处理
        /// </summary>
        internal void BtnDeleteClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            IHashObject rowData = this.Form.grid.SelectedRowData;
            // Unlike modify, deleting with no selection shows a message instead of returning
            // silently.
            UIUtils.CheckError(rowData == null, "请在表格中选择一条银行票据。");
            int id = rowData.GetValue<int>("id", 0);
            UIUtils.CheckError(!this.Service.BillIsExists(id), "该票据已被其他用户删除，请重新查询刷新数据。");
            // Bills the service reports as finished cannot be deleted.
            UIUtils.CheckError(this.Service.BillIsFinished(id), "已经完成的票据不能删除。");
            IHashObject row = this.Form.grid.SelectedRowData;

            MessageBox.ConfirmOk("票据删除后不能恢复，请确认是否删除？", () =>
                 {
                     // Runs only after the user confirms. "D" on the row tells BillOver to delete
                     // it, and the grid reloads in the success callback.
                     row["Mode"] = "D";
                     this.Service.BillOver(row, () =>
                         {
                             this.grid.Pager.Refresh(this.queryParams);
                         });
                 });
        }

        /// <summary>
        /// 选中行所在的行号
        /// </summary>        
        /// <param name="fieldName">字段名</param>
        /// <param name="value">比较值</param>        
        /// <returns>选中行号</returns>
        private int LocateRow(string fieldName, string value)
        {
            // Scans the rows from the top and returns the index of the first row whose field, read
            // as a string, equals value. It returns -1 for an empty field name, an empty data
            // source or no match, and rows with null data are skipped. For example, value "12"
            // matches a row whose "id" reads as "12".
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

        /// <summary>
        /// 转出事件处理
        /// </summary>
        internal void BtnOverClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            IHashObject rowData = this.Form.grid.SelectedRowData;
            if (rowData == null)
            {
                return;
            }
            // The id is captured before the reload because row positions can change, so the bill
            // is found again by id rather than by index.
            int id = rowData.GetValue<int>("id");
            // "F" with finish = 1 marks the bill finished through BillOver. Both keys are written
            // into the grid's selected row object.
            rowData["Mode"] = "F";
            rowData["finish"] = 1;
            this.Service.BillOver(rowData, () =>
                  {
                      this.grid.Pager.Refresh(this.queryParams, () =>
                          {
                              // If the finished bill no longer appears in the reloaded rows
                              // (LocateRow returns -1), the selection is left unchanged.
                              int index = this.LocateRow("id", id.ToString());
                              if (index < 0)
                              {
                                  return;
                              }

                              this.grid.SelectedRowIndex = index;
                          });
                  });
        }

        /// <summary>
        /// 行双击事件处理
        /// </summary>
        internal void DoRowDblClick(object sender, EventArgs e)
        {
            IHashObject rowData = this.Form.grid.SelectedRowData;
            if (rowData == null)
            { 
                return; 
            }

            int id = rowData.GetValue<int>("id", 0);
            UIUtils.CheckError(!this.Service.BillIsExists(id), "该票据已被其他用户删除，请重新查询刷新数据。");

            BankBillModifyAction action = new BankBillModifyAction();
            action.PageParams = rowData;
            // IsView true opens the bill read-only, and the grid is not reloaded afterwards.
            action.PageParams["IsView"] = true;
            action.Form.ShowModal();
        }

        /// <summary>
        /// 帮助事件处理
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("出纳管理/日常业务/银行票据管理",false);
        }

        /// <summary>
        /// 完成项名
        /// </summary>
        /// <returns>完成项名</returns>
        private string GetModeName()
        {
            // Maps LMode to the label used in the print header. A missing LMode counts as "0"
            // (all), and any value other than "0", "1" or "2", such as "3", falls to the
            // due-but-unfinished label.
            string lmode = this.queryParams.GetValue<string>("LMode", "0");
            string modeName;
            if (lmode == "0")
            {
                modeName = "全部";
            }
            else if (lmode == "1")
            {
                modeName = "完成";
            }
            else if (lmode == "2")
            {
                modeName = "未完成";
            }
            else
            {
                modeName = "到期未完成";
            }

            return modeName;
        }
        #endregion

        /// <summary>
        /// 进行打印文件头设置
        /// </summary>
        /// <param name="e">BusinessReportInterceptorCheckReportEventArgs类型</param>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // 添加条件扩展设置
            base.LoadPrintMasterData(ref e);
            // Each header field is added twice: once to MasterFields and once to MasterData, keyed
            // by its name.
            MasterFieldData fd = new MasterFieldData();
            fd.name = "往来单位";
            fd.dataField = fd.name;
            // When no BTypeId is in queryParams, "00000" is sent to GetBtypeFullName.
            fd.value = this.Service.GetBtypeFullName(this.queryParams.GetValue<string>("BTypeId", "00000"));
            e.MasterFields.Add(fd);
            e.MasterData.Add(fd.name, fd.value);

            fd = new MasterFieldData();
            fd.name = "是否完成";
            fd.dataField = fd.name;
            fd.value = GetModeName();
            e.MasterFields.Add(fd);
            e.MasterData.Add(fd.name, fd.value);
        }
        #region 重载构造

        /// <summary>
        /// 带表单构造方法
        /// </summary>
        /// <param name="form">BankBillManageForm类型</param>
        public BankBillManageAction(BankBillManageForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public BankBillManageAction()
        {
        }

        /// <summary>
        /// 创建BankBillManageForm
        /// </summary>
        /// <returns>BankBillManageForm</returns>
        protected override BankBillManageForm CreateForm()
        {
            return GamlReader.LoadForm<BankBillManageForm>("GeneralManage/BusinessManage/BankBillManage.gaml");
        }
        #endregion

    }
}
