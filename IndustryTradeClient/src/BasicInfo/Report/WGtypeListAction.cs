/*
 * Lists work groups and opens the WGtypeInfoAction editor to add or modify one, with delete,
 * filter, locate and print on the same grid. Initialize applies the print permission from the
 * powerdetail page parameter, then captures the grid, then builds the grid helper that filter,
 * locate and refresh use. Add and modify refresh the grid with a fixed set of query parameters and
 * then reselect the affected type by typeid. Delete refreshes the current page and keeps the
 * selection close to where the deleted row was. Before printing, the print data is loaded for
 * either report engine.
 */
using System;
using Galbenia.Windows.Framework;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using CommonClient.Common;
using Galbenia.Windows.Common;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Carpa.Net;
using CarpaControls = Galbenia.Windows.Controls;
using MessageBox = Galbenia.Windows.Common.MessageBox;
using CommonClient.BaseTypeInfo;
using System.Windows.Browser;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using ClientCommonLibrary.Bills.Common;
using CommonClient;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.BasicInfo.Report.Proxy;
using IndustryTradeServer.BasicInfo.Report;

namespace IndustryTradeClient.BasicInfo.Report
{
    public class WGtypeListAction : PageAction<WGtypeListForm, WGtypeListServiceProxy>, IPrintReportInterceptor
    {
        #region 变量
        
        /// <summary>
        /// 岗位权力。
        /// </summary>
        private PowerDetailRelations powerDetail = new PowerDetailRelations();
        /// <summary>
        /// 界面操作。
        /// </summary>
        private CMGridOperation mGridOperation;
        /// <summary>
        /// 主Grid。
        /// </summary>
        protected XWGrid grid;
        /// <summary>、
        /// Grid通用界面操作。
        /// </summary>
        private CMGridOperationTools gridOperationTools;
        #endregion

        #region Action 生命周期
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // SetRight runs first so the print button and export are set before the rest of the
            // setup.
            SetRight();
            grid = Form.grid;
            // This must come after grid is assigned, because IniLocateAndFilter builds
            // mGridOperation only when grid is non-null.
            IniLocateAndFilter();
            InigridOperationTools();
        }
        /// <summary>
        /// 初始化界面操作
        /// </summary>
        private void InigridOperationTools()
        {
            gridOperationTools = (CMGridOperationTools)Form.FindControl("GridOperation");
            if (gridOperationTools != null)
            {
                // The grid filter is hidden when the service reports IsDBToPager, and shown
                // otherwise.
                gridOperationTools.GridFilterVisible = !Service.IsDBToPager();
            }
        }
        #endregion

        #region XML事件
        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnRefreshData(object sender, EventArgs e)
        {
            grid.Pager.Refresh();
        }
        #endregion

        #region 公共方法
        
        /// <summary>
        /// 初始化定位和过滤
        /// </summary>
        protected virtual void IniLocateAndFilter()
        {
            if (grid != null)
            {
                mGridOperation = new CMGridOperation(grid);
            }
        }

        /// <summary>
        /// 打印前加载打印数据。
        /// </summary>
        public void DoBeforePrint(Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Master data is loaded first. Detail data is then loaded by the method that matches
            // the report engine in use, and only after that is the report run.
            PrintCommon.LoadPrintMasterData(ref e);
            if (e.Sender.IsUsingCarpaReport) PrintCommon.LoadCarpaPrintDetailData(ref e);
            else PrintCommon.LoadOldPrintDetailData(ref e);
            e.DoReport();
        }

        public void DoAfterReport(Galbenia.Windows.Controls.BusinessReportInterceptorAfterReportEventArgs e)
        {
        }

        /// <summary>
        /// 设置权限。
        /// </summary>
        public void SetRight()
        {
             // A missing powerdetail parameter is passed on as an empty string.
             powerDetail = CommonFunc.GetDetailLimit(this.PageParams.GetValue<string>("powerdetail", ""));

            if (this.Form.FindControl<CMToolPrintButton>("btnPrint") != null)
            {
                // The single PRINT permission controls both the print button and grid export.
                bool AllowPrint = powerDetail.Detail[FuncDetailPowers.PRINT];

                this.Form.FindControl<CMToolPrintButton>("btnPrint").IsVisible = AllowPrint;
                this.Form.grid.AllowExport = AllowPrint;
            }
        }        

        #endregion

        #region 方法

        #region 菜单事件

        /// <summary>
        /// 添加。
        /// </summary>
        internal void DoAdd(object sender, EventArgs e)
        {
            WGtypeInfoAction wgtypeInfoAction = new WGtypeInfoAction();
            wgtypeInfoAction.PageParams["cMode"] = OperationMode.Add;
            // Add mode has no base row. The editor receives null and reports the new typeid back
            // through OnRefreshAfterAddOrUpdate.
            wgtypeInfoAction.PageParams["baseData"] = null;
            wgtypeInfoAction.PageParams["hasPrint"] = powerDetail.Detail[FuncDetailPowers.PRINT];
            wgtypeInfoAction.OnRefreshAfterAddOrUpdate += (newTypeID) =>
            {
                // The locate runs in the refresh callback, so it searches the reloaded rows rather
                // than the old ones.
                RefreshGrid(() => { LocateInGrid(newTypeID); });
            };
            wgtypeInfoAction.ExecuteModal();
        }

        /// <summary>
        /// 根据类别定位
        /// </summary>
        /// <param name="typeId"></param>
        private void LocateInGrid(string typeId)
        {
            // Rows are compared by typeid string, and the first match is selected. If nothing
            // matches, the selection is left unchanged.
            for (int i = 0; i < Form.grid.RowCount; i++)
            {
                IHashObject temp = Form.grid.GetRowData(i);
                if (temp.GetValue<string>("typeid") == typeId)
                {
                    Form.grid.SetSelectedRowIndex(i, true);
                    break;
                }
            }
        }

        /// <summary>
        /// 修改。
        /// </summary>
        internal void DoModify(object sender, EventArgs e)
        {
            IHashObject dataRow = this.Form.grid.SelectedRowData;
            if (dataRow == null) return;
            // An empty typeid falls back to "00000" before the service is asked.
            string typeId = string.IsNullOrEmpty(dataRow["typeid"].ToString()) ? "00000" : dataRow["typeid"].ToString();
            // The editor is opened only inside the IsDeleted callback, so it starts after the
            // server has answered.
            Service.IsDeleted(typeId, () =>
            {

                WGtypeInfoAction wgtypeInfoAction = new WGtypeInfoAction();
                wgtypeInfoAction.PageParams["typeId"] = typeId;
                wgtypeInfoAction.PageParams["cMode"] = OperationMode.Edit;
                wgtypeInfoAction.PageParams["baseData"] = dataRow;
                wgtypeInfoAction.PageParams["hasPrint"] = powerDetail.Detail[FuncDetailPowers.PRINT];
                wgtypeInfoAction.OnRefreshAfterAddOrUpdate += (newTypeID) =>
                {
                     // The edited row is relocated by the captured typeId, not by the id the
                     // editor passes back.
                     RefreshGrid(() => { LocateInGrid(typeId); });
                };
                wgtypeInfoAction.ExecuteModal();
            });
        }

        /// <summary>
        /// 删除。
        /// </summary>
        internal void DoDelete(object sender, EventArgs e)
        {
            // The first argument is the error condition. A non-formal account set raises the shown
            // message.
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");//如果是当前查询账套，则退出

            if (this.Form.grid.SelectedRowData == null) return;
            MessageBox.ConfirmOk("确认删除选中的工作组？", () =>
            {
                // The row index is saved before deleting so the selection can be restored after
                // the page reloads.
                int index = this.Form.grid.SelectedRowIndex;
                Service.DeleteWorkGroup(this.Form.grid.SelectedRowData.GetValue<string>("typeid", ""), result =>
                {
                   // The current page is reloaded with the same fixed parameters that RefreshGrid
                   // uses.
                   this.Form.grid.Pager.RefreshPage(new HashObject()
                                                        {
                                                            { "BaseMode", "GZ" },
                                                            { "IsGroup", true},
                                                            { "ParTypeId", "00000" }
                                                        }, this.Form.grid.Pager.PageIndex,() =>
                                                        {
                                                            // The same index is kept if it still exists,
                                                            // otherwise the last row is chosen. For example,
                                                            // deleting index 4 of 5 records leaves 4 records, so
                                                            // index 3 is selected. With no records left, nothing
                                                            // is selected.
                                                            if (index < grid.RecordCount)
                                                                grid.SelectedRowIndex = index;
                                                            else if (grid.RecordCount > 0)
                                                                grid.SelectedRowIndex = grid.RecordCount - 1;
                                                        });
                });
            });
        }

        /// <summary>
        /// 关闭。
        /// </summary>
        internal void DoClose(object sender, EventArgs e)
        {
            this.Form.Close();
        }
        
        /// <summary>
        /// 双击改行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnRowDblClick(object sender, EventArgs e)
        {
            // Double-click reuses the modify path, including the IsDeleted check.
            DoModify(e, e);
        }

        /// <summary>
        /// 刷新Grid
        /// </summary>
        private void RefreshGrid(Action onSuccess = null)
        {
            // The query always has BaseMode "GZ", IsGroup true and ParTypeId "00000". DoDelete's
            // refresh passes the same values.
            HashObject hash = new HashObject();
            hash["BaseMode"] = "GZ";
            hash["IsGroup"] = true;
            hash["ParTypeId"] = "00000";
            Form.grid.Pager.Refresh(hash, onSuccess);
        }

        #endregion

        #region 菜单 - 帮助

        /// <summary>
        /// 帮助。
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("系统初始化/工作组");
        }
        #endregion

        #region 菜单 - 其他

        /// <summary>
        /// 过滤数据
        /// </summary>
        internal void DoFilterClick(object sender, EventArgs e)
        {
            // The filter form is offered only on a paged grid. Its result callback does nothing.
            if (grid != null && grid.HasPager)
            {
                mGridOperation.ShowFilterForm(isFilter =>
                {
                });
            }
        }

        /// <summary>
        /// 定位数据
        /// </summary>
        internal void DoLocateClick(object sender, EventArgs e)
        {
            if (grid != null) mGridOperation.ShowLocateForm();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        internal virtual void DoGridRefresh(object sender, EventArgs e)
        {
            mGridOperation.RefreshTargetGrid();
        }
        #endregion

        #endregion

        #region 构造函数
        public WGtypeListAction(WGtypeListForm form)
            : base(form)
        {
        }

        public WGtypeListAction()
        {
        }

        protected override WGtypeListForm CreateForm()
        {
            return GamlReader.LoadForm<WGtypeListForm>("BasicInfo/Report/WGtypeList.gaml");
        }
        #endregion
    }
}
