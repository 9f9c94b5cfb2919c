/*
 * Drives a virtual-stock report grid whose rows can be grouped item categories, using the PTypeId
 * query value "00000" to mean all items (QueryAll). Initialize and each change of query condition
 * normalise that value, set QueryAll and NType, and RefreshGridData pages the grid and rebuilds
 * the condition label. Double-clicking a row that has children drills into it while QueryAll
 * holds. A leaf row, or a row without a child count, opens the stock quantity detail report
 * instead. Other buttons check a right through Service.HasLimit and then open purchase-order,
 * sales-order, outsourcing or production detail reports for the selected item, or open a full or
 * partial list in a new page.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;


namespace IndustryTradeClient.StockManage.Report
{
    public class VirtualStoreStateAction : GatherReportParentAction<VirtualStoreStateForm, VirtualStoreStateServiceProxy>
    {
        public VirtualStoreStateAction(VirtualStoreStateForm form) : base(form) { }

        public VirtualStoreStateAction() { }

        protected override VirtualStoreStateForm CreateForm()
        {
            return GamlReader.LoadForm<VirtualStoreStateForm>("StockManage/Report/VirtualStoreState.gaml");
        }

		public override void Initialize()
        {
            base.Initialize();
            // These names must be set here because DoRowDblClick refuses to run while
            // typeidFieldName or parIdName is empty, and IsList and DblClick read sonnumname from
            // each row.
            parIdName = "PTypeId";
            typeidFieldName = "ptypeid";
            sonnumname = "ptypeid_psonnum";

            // An empty or missing PTypeId becomes "00000", so a page opened with no item starts
            // with QueryAll true and the list button enabled, while a page opened with, say,
            // PTypeId "A01" starts with QueryAll false and the button disabled.
            queryParams[parIdName] = string.IsNullOrEmpty(queryParams.GetValue<string>(parIdName))?"00000":queryParams.GetValue<string>(parIdName);
            QueryAll = queryParams.GetValue<string>(parIdName, "00000").Equals("00000");
            Form.btnListView.IsEnabled = QueryAll;
            lblCondition.Text = basicParams.QueryParamStr;
            Form.printAction.CMReportName = Form.Title;
        }

        /// <summary>
        /// True while the query's PTypeId is "00000"; drilling down, the back button and the list
        /// button all depend on it.
        /// </summary>
        private bool _QueryAll;
        /// <summary>
        /// Holds the id chosen by IsList; BtnListViewClick passes it to the list page it opens.
        /// </summary>
        private string temPTypeId = "";

        private bool QueryAll
        {
            get
            {
                return _QueryAll;
            }
            set
            {
                _QueryAll = value;
            }
        }
        
         protected override void InitDefaultShowCaptions()
        {	
 			// Default visible columns for this report; ptypeid below is the only base-info field
 			// shown by default.
 			defaultShowCaptions.Add("库存数量");
            defaultShowCaptions.Add("采购在订量");
            defaultShowCaptions.Add("销售在订量");
            defaultShowCaptions.Add("虚拟库存");

			defaultShowBaseInfoFields.Add("ptypeid");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.VirtualStoreCondition();
        }


        protected override void AfterQueryConditonClick()
        {
            // The normalisation from Initialize is repeated because the condition dialog may leave
            // PTypeId empty. NType is 0 for the all-items query and 1 otherwise, and both flags go
            // out with queryParams.
            queryParams[parIdName] = string.IsNullOrEmpty(queryParams.GetValue<string>(parIdName))?"00000":queryParams.GetValue<string>(parIdName);
            QueryAll = queryParams.GetValue<string>(parIdName, "00000").Equals("00000");
            queryParams["QueryAll"] = QueryAll;
            queryParams["NType"] = QueryAll ? 0 : 1 ;
            base.AfterQueryConditonClick();
        }
        
		protected override void ShowQueryParamStr(string queryParamStr)
		{
			base.ShowQueryParamStr(queryParamStr);
			SetBasicParams(); //重新设置gird的queryparams,以免toolbarpager点击翻页的时候查询参数不一致
		}

        protected override void RefreshGridData()
        {
            // The callback runs once the pager has loaded. Only in list view with the back button
            // visible does it set that button, enabling it only when the id is not "00000", the
            // grid is grouped and QueryAll is true.
            grid.Pager.Refresh(queryParams, delegate
                {
                    AfterRefreshGridData();
                    if (GetPreLevelVisible() && GetListViewText() == "列表")
                    {
                        SetPreLevelEnable(queryParams.GetValue<string>(parIdName, "00000") != "00000" && isGroup && QueryAll);
                        Form.btnListView.IsEnabled = QueryAll;
                    }
                });
            // The item label and condition string are rebuilt from the PTypeId now in queryParams,
            // using the item's full name from local base info.
            SetLabelQuery(basicParams, BasicType.PType, queryParams.GetValue<string>("PTypeId"), LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId")), "存    货");
            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
            ShowQueryParamStr(basicParams.QueryParamStr);
        }

        //列表
        internal void BtnListViewClick(object sender, EventArgs e)
        {
            DataGrid listGrid = Form.GetControl<DataGrid>("grid");
            //单击视图菜单出现的列表
            if(isGroup){
                // Nothing happens when the grid is not grouped. The Ok handler is attached after
                // ExecuteModal is called; result 1 is the partial list and any other value the
                // full list.
                MultiRadioBoxAction queryForm = new MultiRadioBoxAction(new string[] { "全部列表", "部分列表" });
                queryForm.ExecuteModal();
                queryForm.Form.Ok += (senderOk, eOk) =>
                {
                    int select = queryForm.Form.PageParams.GetValue<int>("result");
                    if (!IsList(listGrid, select))
                    {
                        MessageBox.Show("只能对一类存货进行部分列表。");
                        return;
                    }
                    // The new page works on a clone, so this screen's queryParams keep their
                    // values; the page is forced to NType 1, grouped, and narrowed to the id that
                    // IsList chose.
                    IHashObject pageParams2 = queryParams.Clone();
                    pageParams2["NType"] = 1;
                    pageParams2["IsList"] = 1;//打开页面自动调用导出
                    pageParams2["PTypeId"] = temPTypeId;
                    pageParams2["IsGroup"] = true;
                    //生成QueryParamStr给打开的页面使用
                    SetLabelQuery(basicParams, BasicType.PType, temPTypeId, LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", temPTypeId), "存    货");
                    var strCond = CommonFunc.GetQueryCond(basicParams.queryFields);
                    pageParams2["QueryParamStr"] = strCond;
                    PageManager.ShowPage(string.Format("{0}/StockManage/Report/VirtualStoreState.gaml", "IndustryTrade"), pageParams2);
                };
            }
        }

        /// <summary>
        /// For a partial list (select 1) this returns false when the grid is empty, when the
        /// selected row lacks the child-count field, or when the count is zero or less. A group row
        /// with count 3 sets temPTypeId to that row's ptypeid, and the full list sets "00000". With
        /// no selected row it still returns true and leaves temPTypeId unchanged. Every true path
        /// also records CurTypeIdValue and IsGroup.
        /// </summary>
        private bool IsList(DataGrid grid2, int select)
        {
            CurTypeIdValue = queryParams[parIdName].ToString();

            if (select == 1)
            {
                if (grid2.RecordCount == 0)
                    return false;
                //获取选中行的记录
                IHashObject sel = grid2.SelectedRowData;
                if (sel != null)
                {
                    //不包含路径记录
                    if (!sel.ContainsKey(sonnumname))
                        return false;
                    int selectSon = sel.GetValue<int>(sonnumname);
                    //底层单脚记录打开全部列表
                    if (selectSon <= 0)
                        return false;
                    temPTypeId = sel.GetValue<string>(typeidFieldName);
                }
            }
            else //全部列表暂时单开视图
            {
                temPTypeId = "00000";
            }

            queryParams["IsGroup"] = isGroup;
            return true;
        }

        protected override void BackToList()
        {
            // Going back restores the list caption and enables the back button only when the
            // current drill-down id is not "00000".
            base.SetListViewText("列表");
            base.SetPreLevelEnable(CurTypeIdValue !="00000");
        }

        //明细账
        internal void BtnDetailViewClick(object sender, EventArgs e)
        {
            // RetLimit reports through the callback whether the stock quantity detail may be used;
            // on false, ThrowErrorMsg is called before DoConverse.
            Service.RetLimit(limit =>
            {
                if (!limit) CommonFunc.ThrowErrorMsg("没有使用库存数量明细表的权限，不能打开明细账。");
                DoConverse();
            });
        }

        //刷新
        internal void BtnRefresh(object sender, EventArgs e)
        {
            // Re-queries with the current queryParams, without rebuilding the condition label the
            // way RefreshGridData does.
            Form.grid.Pager.Refresh(queryParams);
        }

        //双击事件自动拆分
        internal void DblClick(object sender, EventArgs e)
        {
            // A row without the child-count field, or with a count of zero or less, opens the
            // detail ledger. A row with children goes to DoRowDblClick to drill in, and no
            // selection does nothing.
            IHashObject sel = grid.SelectedRowData;
            if (sel != null)
            {
                //不包含路径记录，显示对话框
                if (!sel.ContainsKey(sonnumname))
                {
                    DoConverse();
                }
                else
                {
                    int selectSon = int.Parse(sel[sonnumname].ToString());
                    //底层单脚记录，显示对话框
                    if (selectSon <= 0)
                    {
                        DoConverse();
                    }
                    else DoRowDblClick(sender, e);
                }
            }
        }

        //双击事件
        internal override void DoRowDblClick(object sender, EventArgs e)
        {
            // Both names come from Initialize; an empty one stops the drill-down with an error.
            UIUtils.CheckError(string.IsNullOrEmpty(typeidFieldName), "未指定表格的typeid字段typeidFieldName");
            UIUtils.CheckError(string.IsNullOrEmpty(parIdName), "未指定查询条件中的parId字段parIdName");

            //第一次点击
            if (selectedTypeIdTexts.Count == 0)
                selectedTypeIdTexts.Add("");
            //自动拆分
            IHashObject sel = (sender as XWGrid).SelectedRowData;
            // Before this point an empty first entry was added to selectedTypeIdTexts, so the top
            // level has a caption to return to.
            if (sel != null)
            {
                // Outside group view, the current id follows the clicked row.
                if (GetListViewText() != "分组")
                    CurTypeIdValue = sel[typeidFieldName].ToString();
                // Rows for which CheckSonnum fails open detail through DoBtnDetailClick instead of
                // drilling.
                if(CheckSonnum(sel))
                {
                    // When the query is narrowed to one item, QueryAll is false and a double-click
                    // on a row with children does nothing.
                    if (!QueryAll)
                    {
                        return;
                    }

                    // Pushes the row's caption, or an empty string when typeidTextName is blank,
                    // as the new level, then narrows queryParams to the clicked id and refreshes.
                    // The back button is enabled unless that id is "00000".
                    selectedTypeIdTexts.Add(typeidTextName.Trim() == "" ? "" : sel[typeidTextName].ToString());
                    CurTypeIdText = selectedTypeIdTexts[selectedTypeIdTexts.Count - 1].ToString();
                    queryParams[parIdName] = sel[typeidFieldName].ToString();
                    RefreshGridData();
                    SetPreLevelEnable(queryParams[parIdName].ToString() != "00000");

                }
                else
                {
                    DoBtnDetailClick(sender, e);
                }
            }
        }

        //转入明细账，在打开页面之前要检查有没有权限
        private void DoConverse()
        {
            // The checks run in order: the detail right, then BeforeQueryConditonClick, then a
            // selected row with a ptypeid that is not a grouping summary row. The last two return
            // without opening anything.
            StockListDetailServiceProxy stock = new StockListDetailServiceProxy();
            if(!stock.CheckFun())
                CommonFunc.ThrowErrorMsg("没有使用库存数量明细表的权限，不能打开明细账。");
            //没有配置或者没有权限，查询中断
            if (!BeforeQueryConditonClick())
                return;
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData))
                return;
            // Right 1821 supplies the detail-limit string for the report. The new query carries
            // only the selected item, the current KTypeId, cMode 4 and SelectIndex 1.
            Service.HasLimit(1821, (has) =>
            {
                FunParams funParams = new FunParams();
                funParams.powerDetailStr = has.GetValue<string>("detailLimit");
                IHashObject queryParams2 = new HashObject();
                queryParams2["PTypeId"] = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
                queryParams2["KTypeId"] = queryParams.GetValue<string>("KTypeId");
                queryParams2["cMode"] = 4; //3是采购 4是销售 标志 CommonConst.StockQtyDetailMode.StockJoin;
                queryParams2["SelectIndex"] = 1; //明细账
                MenuFunc.LoadDynamicCondReport("库存数量明细表", false, string.Format("{0}/StockManage/Report/StockQtyDetail.gaml", "IndustryTrade"), queryParams2, funParams, false, false);
            });
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("虚拟库存状况表", false);
        }

       

        //按钮功能---采购订单明细
        internal void DoBuyBillClick(object sender, EventArgs e)
        {
            // A selected item row is required, and a grouping summary row is rejected, before the
            // right lookup.
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData))
                return;
            Service.HasLimit(1675, (has) =>
            {
                // Right 1675 must be held; otherwise CheckError reports the missing purchase-order
                // detail right.
                UIUtils.CheckError(!has.GetValue<bool>("hasLimit"), "没有使用采购订单明细表的权限，不能打开明细账。");
                var ptypeId = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
                // 	单据笔数  	S
                //	单据数量  	Q
                //	单据金额  	I
                string mode = "I";
                // The order report opens for one item and the current KTypeId, with
                // ExcludeUserOver 1 and ChoiceType 0, and with the right's detail-limit string in
                // funParams.
                IHashObject queryParams2 = new HashObject();
                queryParams2["cMode"] = mode;
                queryParams2["ExcludeUserOver"]=1;//excludeUserOver
                queryParams2["ChoiceType"] = 0;
                FunParams funParams = new FunParams();
                funParams.powerDetailStr = has.GetValue<string>("detailLimit");
                queryParams2["PTypeId"] = ptypeId;
                queryParams2["KTypeId"] = queryParams.GetValue<string>("KTypeId");
                MenuFunc.LoadDynamicCondReport("存货采购订单明细表", false,
                string.Format("{0}/BuyManage/Report/BuyVchOrderStatBillDetail.gaml", "IndustryTrade"),
                queryParams2, funParams, false, false);
            });
        }

        //设置
        internal void DoConfigClick(object sender, EventArgs e)
        {
            // Once the configuration dialog is confirmed, the pager's parameterless Refresh
            // reloads the grid.
            var newVSAction = new VirtualStoreConfigAction();
            newVSAction.ExecuteModal();
            newVSAction.Form.Ok += delegate(object senderOk, System.ComponentModel.CancelEventArgs eOk)
            {
                Form.grid.Pager.Refresh();
            };
        }


        //按钮功能---销售订单明细
        internal void DoSaleBillClick(object sender, EventArgs e)
        {
            // Follows the same guard and parameter pattern as the purchase button, but uses right
            // 1683, the sales order report and mode "S".
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData))
                return;
            Service.HasLimit(1683, (has) =>
            {
                UIUtils.CheckError(!has.GetValue<bool>("hasLimit"), "没有使用销售订单明细表的权限，不能打开明细账。");
                var ptypeId = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
                string mode = "S";
                IHashObject queryParams2 = new HashObject();
                queryParams2["cMode"] = mode;
                queryParams2["ExcludeUserOver"] = 1;//excludeUserOver
                queryParams2["ChoiceType"] = 0;
                queryParams2["PTypeId"] = ptypeId;
                queryParams2["KTypeId"] = queryParams.GetValue<string>("KTypeId");
                FunParams funParams = new FunParams();
                funParams.powerDetailStr = has.GetValue<string>("detailLimit");
                MenuFunc.LoadDynamicCondReport("存货销售订单明细表", false,
                 string.Format("{0}/SaleManage/Report/VchOrderStatBillDetail.gaml", "IndustryTrade"), queryParams2, funParams, false, false);
            });
        }

        /// <summary>
        /// Checks the same right 1683 as the sales button, then builds a report condition holding
        /// only the selected item and opens the outsourcing report under key "WR".
        /// </summary>
        internal void DoWWJGClick(object sender, EventArgs e)
        {
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData))
                return;
            Service.HasLimit(1683, (has) =>
            {
                UIUtils.CheckError(!has.GetValue<bool>("hasLimit"), "没有使用委外加工明细表的权限，不能打开明细账。");
                var ptypeId = Form.grid.SelectedRowData.GetValue<string>("ptypeid");

                FunParams funParams = new FunParams();
                funParams.powerDetailStr = has.GetValue<string>("detailLimit");

                TBasicParams param = new TBasicParams();
                param.PTypeId = ptypeId;

                ReportQueryCondition cond = new ReportQueryCondition(param);

                MenuFunc.LoadReport(cond.ManufactureDetailCondition(), "IndustryTrade/ConsignManage/Report.gaml", "WR", funParams, false);
            });
        }

        /// <summary>
        /// Follows the outsourcing handler, but opens the production task report built from
        /// TaskDetailCondition under key "1".
        /// </summary>
        internal void DoSCZZClick(object sender, EventArgs e)
        {
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData))
                return;
            Service.HasLimit(1683, (has) =>
            {
                UIUtils.CheckError(!has.GetValue<bool>("hasLimit"), "没有使用生产任务明细表的权限，不能打开明细账。");
                var ptypeId = Form.grid.SelectedRowData.GetValue<string>("ptypeid");

                FunParams funParams = new FunParams();
                funParams.powerDetailStr = has.GetValue<string>("detailLimit");

                TBasicParams param = new TBasicParams();
                param.PTypeId = ptypeId;

                ReportQueryCondition cond = new ReportQueryCondition(param);

                MenuFunc.LoadReport(cond.TaskDetailCondition(), "IndustryTrade/ProduceManage/Report.gaml", "1", funParams, false);
            });
        }
    }
}
