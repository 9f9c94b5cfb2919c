/*
 * Runs the production-template list screen, whose rows come from the service's GetGridData.
 * SetRight shows or hides the add, copy, modify, delete, assembly-order, kit-check and shortage
 * buttons from the "powerdetail" rights string in queryParams. Add, modify and copy all go through
 * ShowModelManagePage with a mode letter and the template id. When the editor confirms, the grid
 * is reloaded and the previous selection is restored. Modify and copy first ask the server whether
 * the template still exists, and delete asks the user to confirm. Before printing, product data
 * from the local cache is written into the grid rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using CommonClient.Report;
using CommonServer.Report.Proxy;
using CommonServer.Common;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonClient.CommonBox;
using IndustryTradeClient.StockManage.BusinessManage;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 生产模板管理
    /// </summary>
    public class ProduceModelAction : BaseReportAction<ProduceModelForm, IndustryTradeServer.StockManage.Report.Proxy.ProduceModelServiceProxy>
    {
        /// <summary>
        /// Set by BtnModelOrderClick to the condition it builds. Because the field is static, every
        /// instance of this action shares it, and each click overwrites it.
        /// </summary>
        public static Condition ProduceModelCondition;

        public ProduceModelAction(ProduceModelForm form)
            : base(form)
        {
        }

        public ProduceModelAction()
        {
        }

        protected override ProduceModelForm CreateForm()
        {
            return GamlReader.LoadForm<ProduceModelForm>("StockManage/Report/ProduceModel.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            //在基类中添加的刷新事件，因为系统在执行完查询后会执行刷新函数，而在子窗口返回时有时不需要执行刷新函数
            this.Form.grid.RefreshMenuClick += DoGridRefresh;
        }
        #region 用户权限控制按钮显示
        /// <summary>
        /// 用户权限控制按钮显示
        /// </summary>
        public override void SetRight()
        {
            // If queryParams is null, this empty rights object goes unused and the buttons keep
            // the visibility set in the form layout.
            PowerDetailRelations PowerDetailRel = new PowerDetailRelations();
            if (queryParams != null)
            {
                // An empty default is passed when queryParams has no "powerdetail" entry, so
                // CommonFunc.GetDetailLimit always gets a string.
                PowerDetailRel = CommonFunc.GetDetailLimit(queryParams.GetValue<string>("powerdetail", ""));
                // Copy and add share the add right, so either both buttons are shown or neither
                // is.
                Form.btnCopy.IsVisible = Form.btnAddNew.IsVisible = PowerDetailRel.Detail[FuncDetailPowers.添加];
                Form.btnModify.IsVisible = PowerDetailRel.Detail[FuncDetailPowers.修改];
                Form.btnDelete.IsVisible = PowerDetailRel.Detail[FuncDetailPowers.删除];
                Form.btnModelOrder.IsVisible = PowerDetailRel.Detail[FuncDetailPowers.组装单];
                Form.btnStockSuit.IsVisible = PowerDetailRel.Detail[FuncDetailPowers.配套查询];
                Form.btnMaterialShortCalc.IsVisible = PowerDetailRel.Detail[FuncDetailPowers.缺件计算];
            }
        }
        #endregion

        protected override void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Both print paths take their rows from GetPrintDataGrid, so either print format sees
            // rows that already hold the synced product fields.
            PrintCommon.LoadOldPrintDetailData(ref e, GetPrintDataGrid());
        }
        protected override void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadCarpaPrintDetailData(ref e, GetPrintDataGrid());
        }
        /// <summary>
        /// 打印或预览时，加入对ptypename(基本资料的本地数据同步)
        /// </summary>
        /// <returns></returns>
        private Grasp.IndustryTrade.Controls.CMControls.CMXWGrid  GetPrintDataGrid()
        {
            // The loop below needs Form.grid to really be a CMXWGrid, because the "as" cast gives
            // null for any other grid type.
            Grasp.IndustryTrade.Controls.CMControls.CMXWGrid XWGrid = this.Form.grid as Grasp.IndustryTrade.Controls.CMControls.CMXWGrid ;
            for (int i = 0; i < XWGrid.RecordCount; i++)
            {
                IHashObject row = XWGrid.GetRowData(i);
                // A row is written back to the grid only when CommonFunc.SetBaseLocalRowData
                // returns true for its "ptype" fields, which are looked up by the row's ptypeid.
                if (CommonFunc.SetBaseLocalRowData(row, "ptype", "ptypeid", row.GetValue<string>("ptypeid", "")))
                    XWGrid.ModifyRowData(i, row, true);
            }
            return XWGrid;
        }
        /// <summary>
        /// 组装明细查询
        /// </summary>
        internal void BtnModelOrderClick(object sender, EventArgs e)
        {
            HashObject qParams = new HashObject();
            Service.GetJxcPeriod((IHashObject period) =>
            {
                // A period result replaces qParams only when its "ret" value is 0.
                if (period.GetValue<int>("ret") == 0)
                    qParams = (HashObject)period;
            });
            BaseQueryFormAction queryForm;
            //查询模和查询参数
            ConditionSet conditionSet = new ConditionSet();
            // The query form gets one product-type condition set, pre-filled with the PTypeId from
            // queryParams and offering the TPMode and SearchMode options.
            conditionSet.baseType = ClientCommonLibrary.Common.BasicType.PType;
            conditionSet.paramName = ParamsName.PTypeName;
            conditionSet.typeid = queryParams.GetValue<string>("PTypeId");
            conditionSet.selectOptions = new List<BaseSelectOption> { BaseSelectOption.TPMode, BaseSelectOption.SearchMode };
            conditionSet.caption = SysDef.GetSModeCaption(ClientCommonLibrary.Common.BasicType.PType);
            //查询条件
            Condition condition = new Condition();
            condition.conditionSetType.Add(conditionSet);
            // With canSaveDate set to false, the query form is told not to save a date for this
            // condition.
            condition.canSaveDate = false;
            ProduceModelCondition = condition;


            queryForm = new BaseQueryFormAction(condition);
            queryForm.Form.ShowModal();
            // When the query form confirms, each of its page params is copied into a new hash, and
            // the assembly-order detail page is opened as an MDI page with that hash.
            queryForm.Form.Ok += new EventHandler<System.ComponentModel.CancelEventArgs>((s1, e1) =>
            {
                HashObject qc = new HashObject();
                #region 修改
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    qc[key] = queryForm.Form.PageParams[key];
                }
                #endregion
                // This is set after the copy loop, so it replaces any "name" value the query form
                // returned.
                qc["name"] = "";
                ModelOrderInfoAction page = new ModelOrderInfoAction();
                page.PageParams = qc;
                page.ExecuteMDI();
            });
        }


        /// <summary>
        /// 配套检查
        /// </summary>
        internal void BtnCheckGoodsPairable(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData != null)
            {
                HashObject row = (HashObject)Form.grid.SelectedRowData;
                int nId = AppUtils.ToInt32(row.GetValue<int>("id"));
                // An id of 0 means the row has no template, so nothing happens.
                if (nId == 0) return;
                else
                {
                    // The server check rejects templates that are not assembly templates and
                    // templates that no longer exist, and the message is raised through
                    // CommonFunc.ThrowErrorMsg.
                    if (!Service.CheckModelIsAssemble(nId))
                        CommonFunc.ThrowErrorMsg("您选择的模板不是组装模板或者已经被其他用户删除，请重新选择。");
                    ProductCAlcQtyAction PCAQAction = new ProductCAlcQtyAction();
                    // The quantity-calculation page gets the template id and its target product
                    // id, and is shown modally.
                    PCAQAction.PageParams["id"] = nId;
                    PCAQAction.PageParams["ptypeid"] = row.GetValue<string>("ptypeid");
                    PCAQAction.Form.ShowModal();
                }
            }
        }
        /// <summary>
        /// 新增模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnAddNewClick(object sender, EventArgs e)
        {
            IHashObject queryP = new HashObject();
            // The mode letter tells the editor what to do: "N" with NdxId 0 creates a template,
            // "M" modifies the template with id NdxId, and "C" copies it. ShowModelManagePage also
            // checks for "C".
            queryP["Mode"] = "N";
            queryP["NdxId"] = 0;
            ShowModelManagePage(queryP);
        }
        /// <summary>
        /// 修改模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnModifyClick(object sender, EventArgs e)
        {
            if (Form.grid.RecordCount == 0) return;
            if (Form.grid.SelectedRowData != null)
            {
                HashObject row = (HashObject)Form.grid.SelectedRowData;
                if (row.GetValue<int>("id") == 0) return;
                // If the template was deleted elsewhere, the user is told and the grid is
                // reloaded, so the stale row goes away.
                if (!Service.CheckModelIsExists(row.GetValue<int>("id")))
                {
                    MessageBox.Show("该模板已被删除，不能修改。");
                    RefreshGridData(queryParams);
                }
                else
                {
                    IHashObject queryP = new HashObject();
                    queryP["Mode"] = "M";
                    queryP["NdxId"] = row.GetValue<int>("id");
                    ShowModelManagePage(queryP);
                }
            }
        }
        /// <summary>
        /// 删除模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnDeleteClick(object sender, EventArgs e)
        {
            if (Form.grid.RecordCount == 0) return;
            if (Form.grid.SelectedRowData != null)
            {
                HashObject row = (HashObject)Form.grid.SelectedRowData;
                // The name and id are read before the confirmation, so the callbacks use the row
                // as it was at the moment of the click, even if the selection changes later.
                string modelName = row.GetValue<string>("fullname");
                int nId = row.GetValue<int>("id");
                MessageBox.ConfirmOk(string.Format("你确认要删除模板[{0}]吗？删除将不能恢复。", modelName), () =>
                {
                    Service.DeleteModel(nId, (bool isDelete) =>
                    {
                        // The grid is refreshed only when DeleteModel reports true, and only after
                        // the user closes the success message. If it reports false, nothing
                        // happens here.
                        if (isDelete)
                            MessageBox.Show(string.Format("删除模板[{0}]成功。", modelName), () =>
                            {
                                RefreshGridData(queryParams);
                            });
                    });
                });
            }
        }
        /// <summary>
        /// 复制模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnCopyClick(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData != null)
            {
                HashObject row = (HashObject)Form.grid.SelectedRowData;
                if (!Service.CheckModelIsExists(row.GetValue<int>("id")))
                {
                    MessageBox.Show("该模板已被删除，不能复制。");
                    RefreshGridData(queryParams);
                }
                else
                {

                    IHashObject queryP = new HashObject();
                    queryP["Mode"] = "C";
                    queryP["NdxId"] = row.GetValue<int>("id");
                    ShowModelManagePage(queryP);
                }
            }
        }
        /// <summary>
        /// 双击行修改模板
        /// </summary>
        internal void RowDblClick(object sender, EventArgs e)
        {
            // Double-click reuses the modify button only when that button is visible, so a user
            // without the modify right cannot open the editor this way.
            if (!Form.btnModify.IsVisible) return;
            Form.btnModify.DoClick();
        }
        /// <summary>
        /// 显示模板管理页面
        /// </summary>
        /// <param name="queryP"></param>
        private void ShowModelManagePage(IHashObject queryP)
        {
            // The selected index is saved before the editor opens, so the same position can be
            // selected again after the reload.
            int selectIndex = Form.grid.SelectedRowIndex;
            ProduceModelEditorAction formPage = new ProduceModelEditorAction();
            formPage.PageParams = queryP;
            formPage.ExecuteModal();
            formPage.Form.Ok += new EventHandler<System.ComponentModel.CancelEventArgs>((senderO, eO) =>
            {
                Service.GetGridData((System.Collections.IList result) =>
                {
                    Form.grid.DataSource = result;
                    // Example: with row 4 of 5 selected, a reload that returns 3 rows finds 4 > 2,
                    // so the first row (index 0) is selected. A reload that returns no rows gives
                    // -1, and nothing is selected.
                    if (Form.grid.RecordCount == 0) selectIndex = -1;
                    else if (selectIndex > Form.grid.RecordCount - 1)
                        selectIndex = 0;
                    if (selectIndex >= 0)
                        Form.grid.SelectedRowIndex = selectIndex;

                    //点击复制新增的模板选中新增的模板
                    if (queryP.GetValue<string>("Mode").Equals("C")) Form.grid.SelectedRowIndex = Form.grid.RecordCount - 1;
                });
            });
        }
        /// <summary>
        /// 设置其他共同参数
        /// </summary>
        /// <param name="dataRow"></param>
        private void SetCommonPara(HashObject dataRow)
        {
            // Copies the row's template fields into the shared queryParams. ModelType is 1 when
            // typename equals "组装" and 2 for any other value.
            queryParams["ModelType"] = dataRow.GetValue<string>("typename").Equals("组装") ? 1 : 2;
            queryParams["NdxId"] = dataRow.GetValue<string>("id");
            queryParams["ModelUserCode"] = dataRow.GetValue<string>("typeusercode").Trim();
            queryParams["ModelName"] = dataRow.GetValue<string>("fullname");
            queryParams["DestPId"] = dataRow.GetValue<string>("ptypeid");
            queryParams["DestPName"] = dataRow.GetValue<string>("ptypeid_pfullname");
            queryParams["ModelComment"] = dataRow.GetValue<string>("comment");
        }
        /// <summary>
        /// 帮助
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void HClick(object sender, System.EventArgs e)
        {
            // Opens the help topic for this screen by its path.
            AppUtils.ExecHelp("业务查询/生产模板管理");
        }
        /// <summary>
        /// 缺件计算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnMaterialShortCalc(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData != null)
            {
                HashObject row = (HashObject)Form.grid.SelectedRowData;
                // Uses the same guards as the kit check: no selected row or an id of 0 does
                // nothing, and the assembly check runs before the page is built.
                int nId = AppUtils.ToInt32(row.GetValue<int>("id"));
                if (nId == 0) return;
                else
                {
                    if (!Service.CheckModelIsAssemble(nId))
                        CommonFunc.ThrowErrorMsg("您选择的模板不是组装模板或者已经被其他用户删除，请重新选择。");
                    MaterialShortCalcAction MSCAction = new MaterialShortCalcAction();
                    MSCAction.PageParams["id"] = nId;
                    // The shortage page opens with a production quantity of 0, along with the
                    // template id and product id.
                    MSCAction.PageParams["ProduceQty"] = 0;
                    MSCAction.PageParams["ptypeid"] = row.GetValue<string>("ptypeid");
                    MSCAction.Form.ShowModal();
                }
            }
        }
        
        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal override void DoGridRefresh(object sender, EventArgs e)
        {
            // The query-summary text is shown again from basicParams before the data reloads, so
            // the header matches the grid.
            ShowQueryParamStr(basicParams.QueryParamStr);
            RefreshGridData(queryParams);
        }
        /// <summary>
        /// 刷新grid
        /// </summary>
        /// <param name="queryPar"></param>
        private void RefreshGridData(IHashObject queryPar)
        {
            // After the service returns, the grid is bound again and the AfterRefreshGridData hook
            // runs, just as on a normal query.
            Service.GetGridData((IList result) =>
            {
                Form.grid.DataSource = result;
                AfterRefreshGridData();
            });
        }
    }
}
