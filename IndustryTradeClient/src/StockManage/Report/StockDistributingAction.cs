/*
 * Drives a stock distribution summary report that drills through a goods-type hierarchy keyed by
 * PTypeId, where an empty id or "00000" counts as the top. QueryAll records that case and gates
 * drilling into parent rows, the previous-level button and the stock-list button. Initialize sets
 * the hierarchy field names and one total column per group. The query dialog replaces group, goods
 * and end date and recomputes QueryAll. RefreshGridData rebuilds the goods and end-date condition
 * before the base reload, and AfterRefreshGridData reapplies the button states. Double-clicking a
 * parent row drills down, other rows open a detail report, and the stock-list button opens a full
 * or partial stock count list.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    public class StockDistributingAction : CommonClient.Report.GatherReportParentAction<StockDistributingForm, StockDistributingServiceProxy>
    {
        /// <summary>
        /// QueryAll is true when the query starts from the top of the goods hierarchy. Drill-down
        /// and the stock-list button are only allowed while it is true.
        /// </summary>
        private bool _QueryAll;
        private bool QueryAll
        {
            get { return _QueryAll; }
            set { _QueryAll = value; }
        }

        public override void Initialize()
        {
            base.Initialize();
            parIdName = "PTypeId";
            typeidFieldName = "ptypeid";
            sonnumname = "ptypeid_psonnum";
            // Custom1 must parse as an int. One totalN column is registered per returned group;
            // for example, three groups give total1, total2 and total3, followed by totalall and
            // price, all added to the inherited needStartCol list.
            var powerColumns = Service.GetGroups1(int.Parse(queryParams["Custom1"].ToString()));
            for (int i = 1; i <= powerColumns.Count; i++)
            {
                needStartCol.Add(("total" + i).ToString());
            }
            needStartCol.Add("totalall");
            needStartCol.Add("price");
            // A missing PTypeId defaults to "00000", so a missing id, an empty id and "00000" all
            // set QueryAll to true.
            QueryAll = string.IsNullOrEmpty(queryParams.GetValue<string>(parIdName, "00000")) || queryParams.GetValue<string>(parIdName, "00000").Equals("00000");
            Form.btnStockList.IsEnabled = QueryAll;

            SetLabelQuery(basicParams, BasicType.存货, queryParams.GetValue<string>("PTypeId"), LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId")), "存    货");
            // Substring(0, 10) keeps only the first ten characters of EndDate, so a "yyyy-MM-dd
            // HH:mm:ss" value shows just its date part. EndDate must be at least ten characters
            // long.
            SetLabelQuery(basicParams, BasicType.截止日期, "00001", queryParams.GetValue<string>("EndDate").Substring(0, 10), "截止日期");
            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
            ShowQueryParamStr(basicParams.QueryParamStr);
        }
        /// <summary>
        /// 获取查询条件
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // This report adds no filter fields from the shared query condition.
            return new Condition();
        }

        internal void btnDetailViewClick(object senderout, EventArgs eout)
        {
            var _basicParams = new TBasicParams();
            var obj = Form.grid.SelectedRowData;
            if (obj == null || string.IsNullOrEmpty(obj.GetValue<string>("ptypeid"))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, obj)) return;
            // CheckPurview raises an error right away if the user lacks the permission. The detail
            // report then opens only inside the HasLimit callback, so that the detailLimit string
            // can be passed along in funparams.
            bool bPower = Service.CheckPurview(1821);
            UIUtils.CheckError(!bPower, "没有使用库存数量明细表的权限。");

            Service.HasLimit(1821, limit =>
            {
                IHashObject param = new HashObject();
                var dtBegin = Convert.ToDateTime(ServerContext["Date1"]);
                var dtEnd1 = Convert.ToDateTime(queryParams.GetValue<string>("EndDate"));
                // The begin date from ServerContext["Date1"] is clamped to the end date. For
                // example, a begin date three days after EndDate becomes EndDate itself, so the
                // range is never reversed.
                if (dtBegin > dtEnd1)
                    dtBegin = dtEnd1;

                // Date1 and Date2 are also written into this report's own queryParams, not only
                // into the detail report's param.
                queryParams["Date1"] = dtBegin.ToString();
                queryParams["Date2"] = dtEnd1.ToString();
                param["BeginDate"] = dtBegin.ToString();
                param["EndDate"] = dtEnd1.ToString();

                // The detail report gets mode "4", an empty block number and selection index "1",
                // together with the selected PTypeId and the date range.
                param["cMode"] = "4";
                param["BlockNo"] = "";
                param["SelectIndex"] = "1";
                param["PTypeId"] = obj.GetValue<string>("ptypeid");  
                FunParams funparams = new FunParams();
                funparams.powerDetailStr = limit.GetValue<string>("detailLimit");

                MenuFunc.LoadDynamicCondReport("库存数量明细表", false, String.Format("{0}/StockManage/Report/StockQtyDetail.gaml", AppUtils.ImportsPrefix), param, funparams, false, false);        
            });
        }

        internal void DoDoubleClick(object sender, EventArgs e)
        {
            // A selected row without a numeric sonnum value is passed to the detail handler.
            var row = Form.grid.SelectedRowData;
            int sonnum;
            // A sonnum that parses to a positive integer marks a parent row, which drills down. A
            // value of zero or a negative value also falls through to the detail view.
            if (row != null && row[sonnumname] != null && int.TryParse(row[sonnumname].ToString(), out sonnum) && sonnum > 0)
                DoRowDblClick(sender, e);
            else
                btnDetailViewClick(sender, e);
        }

        internal override void DoRowDblClick(object sender, EventArgs e)
        {
            // Both field names are set in Initialize, and CheckError raises an error if either is
            // empty.
            UIUtils.CheckError(string.IsNullOrEmpty(this.typeidFieldName), "未指定表格的typeid字段typeidFieldName");
            UIUtils.CheckError(string.IsNullOrEmpty(this.parIdName), "未指定查询条件中的parId字段parIdName");
            // An empty first entry is added to the level-text list so that the first drill-down
            // appends at index 1 and CurTypeIdText can always read the last entry.
            if (selectedTypeIdTexts.Count == 0) this.selectedTypeIdTexts.Add("");
            IHashObject dataRow = ((XWGrid)sender).SelectedRowData;
            if (dataRow != null)
            {
                // In the grouping view the current type id is left unchanged.
                if (GetListViewText() != "分组")
                    this.CurTypeIdValue = (string)dataRow[this.typeidFieldName];
                if (CheckSonnum(dataRow))
                {
                    // Parent rows drill down only while QueryAll is true; otherwise the
                    // double-click does nothing. Drilling stores the row's type id under parIdName
                    // and reloads through base.RefreshGridData, which skips this class's override.
                    // The previous-level button is then enabled unless the new id is "00000".
                    if (!QueryAll) return;
                    this.selectedTypeIdTexts.Add((this.typeidTextName.Trim() == "") ? "" : dataRow[this.typeidTextName].ToString());
                    this.CurTypeIdText = this.selectedTypeIdTexts[this.selectedTypeIdTexts.Count - 1].ToString();
                    this.queryParams[this.parIdName] = dataRow[this.typeidFieldName].ToString();
                    base.RefreshGridData();
                    SetPreLevelEnable(this.queryParams[this.parIdName].ToString() != "00000");
                }
                else
                {
                    // Rows without children go to DoBtnDetailClick instead of drilling down.
                    DoBtnDetailClick(sender, e);
                }
            }
        }
        internal void btnMyQueryClick(object sender, EventArgs e)
        {
            // The dialog is seeded with the current group id and end date. Its Ok handler copies
            // the group, PTypeId and EndDate back, recomputes QueryAll, stores it in
            // queryParams["QueryAll"], rebuilds the condition label and reloads the grid.
            var action = new StockDistributingMyQueryAction();
            action.PageParams["groupid"] = queryParams["Custom1"];
            action.Form.szEndDate.Value = queryParams["EndDate"];
            action.Form.ShowModal();
            action.Form.Ok += delegate(object senderin, CancelEventArgs ein)
            {
                queryParams["Custom1"] = action.Form.PageParams["groupid"];
                queryParams["PTypeId"] = action.Form.PageParams["PTypeId"];
                queryParams["EndDate"] = action.Form.PageParams["EndDate"];
                QueryAll = string.IsNullOrEmpty(queryParams.GetValue<string>("PTypeId", "00000")) || queryParams.GetValue<string>("PTypeId", "00000").Equals("00000");
                queryParams["QueryAll"] = QueryAll;

                SetLabelQuery(basicParams, BasicType.存货, queryParams.GetValue<string>("PTypeId"), LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId")), "存    货");
                SetLabelQuery(basicParams, BasicType.截止日期, "00001", queryParams.GetValue<string>("EndDate").Substring(0, 10), "截止日期");
                basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
                ShowQueryParamStr(basicParams.QueryParamStr);

                // After the reload the previous-level button is turned off and the stock-list
                // button follows QueryAll.
                Form.grid.Pager.Refresh(queryParams, () =>
                                                         {
                                                             Form.btnPreLevel.IsEnabled = false;
                                                             Form.btnStockList.IsEnabled = QueryAll;
                                                         });
            };
        }

        protected override void RefreshGridData()
        {
            // The goods and end-date labels are rebuilt from the current queryParams before the
            // base reload, so the condition string matches the parameters being queried.
            SetLabelQuery(basicParams, BasicType.存货, queryParams.GetValue<string>("PTypeId"), LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId")), "存    货");
            SetLabelQuery(basicParams, BasicType.截止日期, "00001", queryParams.GetValue<string>("EndDate").Substring(0, 10), "截止日期");
            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
            base.RefreshGridData();
            
        }

        protected override void AfterRefreshGridData()
        {
            base.AfterRefreshGridData();
            // The previous-level state set by the base is kept, but it is forced off when QueryAll
            // is false. The stock-list button simply mirrors QueryAll.
            Form.btnPreLevel.IsEnabled = Form.btnPreLevel.IsEnabled && QueryAll;
            Form.btnStockList.IsEnabled = QueryAll;
        }

        internal void btnStockList(object sender, EventArgs e)
        {
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid"))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return;
            // The list page receives obj, built from queryParams.Clone() and then given cMode "L",
            // a PTypeId, an EndDate and a QueryParamStr.
            var obj = queryParams.Clone();
            var pTypeName = Form.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname");
            var queryForm = new CommonClient.CommonBox.MultiRadioBoxAction(new string[] { "(1)全部盘点", "(2)部分盘点(" + pTypeName + ")" });
            queryForm.PageParams["title"] = "请选择盘点方式";
            queryForm.ExecuteModal();
            int select = 0;
            queryForm.Form.Ok += delegate(object sender1, CancelEventArgs e1)
            {
                int groupId = queryParams.GetValue<int>("Custom1");
                // The result is the index of the chosen option. Option 0 is a full count: it
                // forces PTypeId "00000" and opens the list through MenuFunc.ShowPage. Option 1 is
                // a partial count: it needs a parent row, copies CostCaculate, and opens through
                // PageManager.ShowPage.
                select = queryForm.Form.PageParams.GetValue<int>("result");
                if (select == 0)
                {
                    obj["cMode"] = "L";
                    obj["PTypeId"] = "00000";
                    obj["EndDate"] = queryParams.GetValue<string>("EndDate");
                    // SetLabelQuery writes into the shared basicParams, and the condition string
                    // built from it is handed to the list page as QueryParamStr.
                    SetLabelQuery(basicParams, BasicType.存货, "00000", LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", "00000"), "存    货");
                    SetLabelQuery(basicParams, BasicType.截止日期, "00001", queryParams.GetValue<string>("EndDate").Substring(0, 10), "截止日期");
                    string QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
                    obj["QueryParamStr"] = QueryParamStr;
                    MenuFunc.ShowPage(string.Format("{0}/StockManage/Report/StockDistributingList.gaml", AppUtils.ImportsPrefix), obj, true);
                }
                if (select == 1)
                {
                    var row = Form.grid.SelectedRowData;
                    // For a leaf row (sonnum 0 or less) the partial option only shows a message,
                    // and the list opens only when sonnum is greater than 0.
                    if (row.GetValue<int>(sonnumname) <= 0)
                    {
                        Galbenia.Windows.Common.MessageBox.Show("只能对一类存货进行部分列表。");
                    }
                    if (row.GetValue<int>(sonnumname) > 0)
                    {
                        obj["cMode"] = "L";
                        obj["CostCaculate"] = queryParams.GetValue<bool>("CostCaculate");
                        string PTypeId = row.GetValue<string>("ptypeid");
                        obj["PTypeId"] = PTypeId;
                        obj["EndDate"] = queryParams.GetValue<string>("EndDate");
                        SetLabelQuery(basicParams, BasicType.存货, PTypeId, LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", PTypeId), "存    货");
                        SetLabelQuery(basicParams, BasicType.截止日期, "00001", queryParams.GetValue<string>("EndDate").Substring(0, 10), "截止日期");
                        string QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
                        obj["QueryParamStr"] = QueryParamStr;
                        PageManager.ShowPage(string.Format("{0}/StockManage/Report/StockDistributingList.gaml", AppUtils.ImportsPrefix), obj);
                    }
                }
                return;
            };
        }
        internal void DoAfterDataBind(object sender, EventArgs e)
        {
            // OnAfterDataBind is called with a null sender and null args, so that handler cannot
            // use either of them here.
            OnAfterDataBind(null, null);
        }
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/库存分布表", false);
        }
        internal void OnConfigResetted(object sender, EventArgs e)
        {
            // After a configuration reset, every column whose DataField is null or empty is
            // hidden, and bound columns keep their visibility. The sender must be an XWGrid.
            XWGrid grdMaster = sender as XWGrid;

            for (int i = 0; i < grdMaster.Columns.Count; i++)
            {
                Column curCloumn = grdMaster.Columns[i];
                if (string.IsNullOrEmpty(curCloumn.DataField))
                    curCloumn.IsVisible = false;
            }
        }
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        public StockDistributingAction(StockDistributingForm form) : base(form)
        {
        }

        public StockDistributingAction()
        {
        }

        protected override StockDistributingForm CreateForm()
        {
            return GamlReader.LoadForm<StockDistributingForm>("StockManage/Report/StockDistributing.gaml");
        }
    }
}
