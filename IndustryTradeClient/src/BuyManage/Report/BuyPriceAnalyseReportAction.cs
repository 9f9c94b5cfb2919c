/*
 * Drives a purchase price analysis report screen: it loads the form layout, limits amount columns
 * when the server context denies cost viewing, and lets the user walk a product-type tree whose
 * node ids grow by five characters per level, with "00000" as the root. Drilling down (row
 * double-click) and going up (previous-level button) edit the parent id in queryParams, push or
 * pop names in selectedTypeIdTexts, move level, and refresh the grid pager. QueryAll,
 * stateaftercondition and iscanpreveluse together decide when the previous-level and list-view
 * buttons are enabled after each query, grouping or refresh. A selected row can also open a
 * separate price analysis page with a copy of the conditions narrowed to that product.
 */
using System;
using System.Collections.Generic;
using CommonClient.Report;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using IndustryTradeServer.BuyManage.Report.Proxy;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Common;

namespace IndustryTradeClient.BuyManage.Report
{
    public class BuyPriceAnalyseReportAction : GatherReportParentAction<BuyPriceAnalyseReportForm, BuyPriceAnalyseReportServiceProxy>
    {
        public BuyPriceAnalyseReportAction(BuyPriceAnalyseReportForm form)
            : base(form)
        {
        }

        public BuyPriceAnalyseReportAction()
            : base()
        {
        }

        protected override BuyPriceAnalyseReportForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BuyPriceAnalyseReportForm>(@"BuyManage/Report/BuyPriceAnalyseReport.gaml");
        }

        /// <summary>
        /// Set in Initialize and AfterQueryConditonClick to whether the query starts at the root,
        /// and on each drill step to whether the current node differs from ptypeid;
        /// AfterRefreshGridData enables the previous-level button only while it is true.
        /// </summary>
        public bool stateaftercondition = true;
        /// <summary>
        /// Only cleared here, when a grouped refresh narrows the list to one product.
        /// </summary>
        public bool isListAll = true;

        private bool _QueryAll;
        /// <summary>
        /// The setter keeps the list-view button's enabled state and caption in step with the
        /// value, so assign through the property rather than the backing field.
        /// </summary>
        private bool QueryAll
        {
            get
            {
                return _QueryAll;
            }
            set
            {
                _QueryAll = value;
                this.Form.btnListView.IsEnabled = value;
                if (!value)
                    this.Form.btnListView.Text = "分组";
                else
                    this.Form.btnListView.Text = "列表";
            }
        }
        public override void Initialize()
        {
            base.Initialize();

            // These names tell the base class which grid column holds the type id, which query
            // parameter holds the parent id, which column holds the child count and which holds
            // the display name; DoRowDblClick and DoBtnPreLevelClick require the first two.
            typeidFieldName = "ptypeid";
            parIdName = "PTypeId";
            sonnumname = "ptypeid_psonnum";
            typeidTextName = "ptypeid_pfullname";
            // Without the CheckViewCost right the amount and rate columns are limited on the grid,
            // and btnPriceAnalyseClick refuses to open the analysis page.
            viewcost = Convert.ToBoolean(this.ServerContext["CheckViewCost"]);
            if (!viewcost)
            {
                DynamicColumn dc = new DynamicColumn(this.Form.grid, false);
                dc.AddFieldLimit("total,tototal,tototalrate,taxtotal,totaxtotal");
                dc.AddFieldLimit("totaxtotalrate");
            }
            // Starting at the root "00000" makes the whole tree browsable; a query that already
            // names a product turns QueryAll off, which also disables the list-view button through
            // its setter.
            QueryAll = stateaftercondition = queryParams.GetValue<string>(parIdName).Equals("00000");
            if (queryParams[parIdName].ToString() != "00000")
            {
                // Every product-name condition is appended to the name path, and the last match
                // sets ptypefullname and ptypeid; ptypeid is later compared with CurTypeIdValue to
                // tell whether the user is back at this starting node.
                for (int i = 0; i < basicParams.queryFields.Count; i++)
                {
                    QueryFields qf = basicParams.queryFields[i];
                    if (qf.baseType == BasicType.存货名称)
                    {
                        ptypefullname = qf.text;
                        ptypeid = qf.value.ToString();
                        this.selectedTypeIdTexts.Add(qf.text);
                    }
                }
            }
        }
        public string ptypeid = "";

        internal void btnPriceAnalyseClick(object sender, EventArgs e)
        {
            // Nothing happens without a selected row carrying a ptypeid, or on a grouping summary
            // row; only after those checks is the cost-view right enforced.
            if (this.grid.SelectedRowData == null || string.IsNullOrEmpty(this.grid.SelectedRowData.GetValue<string>("ptypeid")))
                return;
            if (CheckSelectRowDataIsGroupingSummaryRow(this.grid, this.grid.SelectedRowData)) return; //是分组汇总行
            UIUtils.CheckError(viewcost == false, "您没有查看金额权限，不能使用采购价分析。");

            // CallPage builds conditions narrowed to the selected product; PTypeId and IsPrint are
            // then set so the target page gets the product and whether printing is available here.
            var para = this.CallPage();
            para["PTypeId"] = this.Form.grid.SelectedRowData.GetValue<string>("ptypeid");
            para["IsPrint"] = this.Form.btnPrint.IsVisible;
            PageManager.ShowPage("IndustryTrade" + @"/BuyManage/Report/PurchasePriceAnalyse.gaml", para);
        }

        private IHashObject CallPage()
        {
            // Cloning leaves basicParams untouched while a separate TBasicParams is filled from
            // the copy, narrowed to the selected row's product and given a rebuilt condition text.
            IHashObject para = basicParams.ToHash().Clone();
            TBasicParams baseParams1 = new TBasicParams();
            QueryFields qf = new QueryFields();  //条件中超链的查询列，原来的查询列可同时显示
            string typeid = this.Form.grid.SelectedRowData.GetValue<string>("ptypeid");
            baseParams1.SetDetailData(para);
            qf = this.SetLabelQuery(baseParams1, BasicType.存货名称, typeid, this.Form.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname", ""), "存    货");
            baseParams1.QueryParamStr = CommonFunc.GetQueryCond(baseParams1.queryFields);
            baseParams1.PTypeId = typeid;
            IHashObject hash = baseParams1.ToHash();

            return hash;
        }

        
        
        internal void btnRefreshClick(object sender, EventArgs e)
        {
            // Refreshes with the pager's current parameters, so drill level and conditions stay as
            // they are.
            Form.grid.Pager.Refresh();
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.BuyAnalyseCondition();
        }

        protected override void AfterQueryConditonClick()
        {
            this.Form.lblCondition.Text = CommonFunc.GetQueryCond(basicParams.queryFields);
            this.Form.btnListView.Text = "列表";
            this.isGroup = true;
            this.Form.btnPreLevel.IsEnabled = false;
            // Unlike Initialize, an empty parent id also counts as the root here: "" or "00000"
            // gives QueryAll true, while a product id such as "00001" turns it off.
            QueryAll = stateaftercondition = string.IsNullOrEmpty(queryParams[parIdName].ToString()) || queryParams[parIdName].ToString().Equals("00000");
            if (queryParams[parIdName].ToString() != "00000")
            {
                for (int i = 0; i < basicParams.queryFields.Count; i++)
                {
                    QueryFields qf = basicParams.queryFields[i];
                    if (qf.baseType == BasicType.存货名称)
                    {
                        ptypefullname = qf.text;
                        // The name path restarts with just the first product-name condition, so
                        // later drill steps build on this single entry.
                        this.selectedTypeIdTexts = new ArrayList();
                        this.selectedTypeIdTexts.Add(ptypefullname);
                        this.CurTypeIdText = ptypefullname;
                        break;
                    }
                }
            }
            // A new query always starts at depth zero; QueryAll is also passed in queryParams
            // along with the refresh.
            level = 0;

            queryParams["IsGroup"] = false;  //执行查询后默认为不分组查询，以列表方式显示。
            queryParams["QueryAll"] = this.QueryAll;
            this.grid.Pager.Refresh(queryParams);
        }

        private int level = 0;

        internal void btnListViewClick(object sender, EventArgs e)
        {
            this.ListBase(this.grid.Name, "");
            this.Form.ckbShowAllType.IsVisible = false;
        }

        protected override void AfterRefreshGridData()
        {
            this.Form.lblCondition.Text = CommonFunc.GetQueryCond(basicParams.queryFields);
            // Going up is offered only below the root, not on the conditions' own starting node,
            // and only while the whole tree is browsable.
            this.Form.btnPreLevel.IsEnabled = (queryParams[parIdName].ToString() != "00000" && this.CurTypeIdValue != "00000") && this.stateaftercondition&& this.QueryAll; //条件中第一个存货为自定义且树状图为最顶层
        }
        private bool viewcost = false;
        private string ptypefullname = "";
        private bool iscanpreveluse = false;

        protected override void RefreshDataAfterGroup()
        {

            // Remembers whether going up was possible before grouping so RefreshAfterShowGroup can
            // restore it, since the button is disabled below for the grouped view.
            iscanpreveluse = this.Form.btnPreLevel.IsEnabled;
            IHashObject hash = this.grid.SelectedRowData;
            // In list mode the selected row becomes the product condition and the list-view button
            // is locked; otherwise the tree resets to the root and the label shows only conditions
            // of the other type.
            if (selectlist == 1 && !isGroup)  //列表或仅净金额=否
            {
                this.Form.btnListView.IsEnabled = false;
                isListAll = false;
                basicParams.PTypeId = hash.GetValue<string>("ptypeid", "");
                this.SetLabelQuery(basicParams, BasicType.存货名称, hash.GetValue<string>("ptypeid", ""), hash.GetValue<string>("ptypeid_pfullname", ""), "存  货");
                this.Form.lblCondition.Text = CommonFunc.GetQueryCond(basicParams.queryFields);
            }
            else
            {
                this.Form.btnListView.IsEnabled = true;
                basicParams.PTypeId = "00000";
                List<QueryFields> OtherFields=new List<QueryFields>();
                for (int i = 0; i < basicParams.queryFields.Count; i++)
                {
                    QueryFields qf = basicParams.queryFields[i];
                    if (qf.baseType == BasicType.其它)
                    {
                        OtherFields.Add(qf);
                    }
                }
                this.Form.lblCondition.Text = CommonFunc.GetQueryCond(OtherFields);
            }
            this.Form.btnPreLevel.IsEnabled = false;
            this.grid.Pager.Refresh(queryParams);
        }

        internal override void DoBtnPreLevelClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(string.IsNullOrEmpty(typeidFieldName), "未指定表格的typeid字段typeidFieldName");
            UIUtils.CheckError(string.IsNullOrEmpty(parIdName), "未指定查询条件中的parId字段parIdName");

            // Ids grow by five characters per level, so going up drops the last five: "0000100002"
            // becomes "00001", "00001" becomes the root "00000", and the root stays unchanged.
            string newParentIdValue = queryParams[parIdName].ToString();
            ptypefullname = "";
            this.stateaftercondition = this.ptypeid != this.CurTypeIdValue;
            if (newParentIdValue.Length > 5)
                newParentIdValue = newParentIdValue.Substring(0, newParentIdValue.Length - 5);
            else if (newParentIdValue != "00000")
                newParentIdValue = "00000";

            queryParams[parIdName] = newParentIdValue;


            // Pops the current node's name; CurTypeIdText then takes the new last name, or empty
            // at the root.
            if (this.selectedTypeIdTexts.Count != 0)
                this.selectedTypeIdTexts.Remove(selectedTypeIdTexts[selectedTypeIdTexts.Count - 1].ToString());
            CurTypeIdValue = newParentIdValue;
            basicParams.PTypeId = CurTypeIdValue;
            CurTypeIdText = this.selectedTypeIdTexts.Count == 0 ? "" : CurTypeIdValue == "00000" ? "" : selectedTypeIdTexts[selectedTypeIdTexts.Count - 1].ToString();
            SetLabelQuery(basicParams, BasicType.存货名称, CurTypeIdValue, CurTypeIdText, "存  货");
            this.Form.lblCondition.Text = CommonFunc.GetQueryCond(basicParams.queryFields);
            this.Form.grid.Pager.Refresh(queryParams);
            // Leaving depth one returns to the top, so the button is turned off before the counter
            // drops.
            if (level == 1)
                this.SetPreLevelEnable(false);
            level--;
        }

        /// <summary>
        /// 双击进入下一级
        /// </summary>
        internal override void DoRowDblClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(string.IsNullOrEmpty(typeidFieldName), "未指定表格的typeid字段typeidFieldName");
            UIUtils.CheckError(string.IsNullOrEmpty(parIdName), "未指定查询条件中的parId字段parIdName");

            // An empty first entry gives the root a slot in the name path, so each drill step adds
            // one name above it.
            if (this.selectedTypeIdTexts.Count == 0)
                this.selectedTypeIdTexts.Add("");
            IHashObject data = this.grid.SelectedRowData;
            if (data != null)
            {
                // CurTypeIdValue follows the clicked row unless GetListViewText returns the
                // caption the QueryAll setter uses when browsing is off.
                if (this.GetListViewText() != "分组")
                    CurTypeIdValue = data[typeidFieldName].ToString();
                // Rows with children drill down only when QueryAll is true and otherwise do
                // nothing; rows without children open the detail view instead.
                if (this.CheckSonnum(data))
                {
                    if (this.QueryAll == false)
                        return;
                    ptypefullname = "";
                    level++;
                    // Compared after CurTypeIdValue was updated, so it is false when the clicked
                    // node is the product the conditions started from.
                    this.stateaftercondition = this.ptypeid != this.CurTypeIdValue;
                    this.selectedTypeIdTexts.Add(this.typeidTextName.Trim() == "" ? "" : data[this.typeidTextName].ToString());
                    CurTypeIdText = this.selectedTypeIdTexts[this.selectedTypeIdTexts.Count - 1].ToString();
                    SetLabelQuery(basicParams, BasicType.存货名称, data.GetValue<string>("ptypeid", ""), data.GetValue<string>("ptypeid_pfullname", ""), "存  货");
                    this.Form.lblCondition.Text = CommonFunc.GetQueryCond(basicParams.queryFields);
                    basicParams.PTypeId = CurTypeIdValue;
                    // The clicked id becomes the new parent and the grid reloads its children;
                    // DoBtnPreLevelClick undoes this by trimming five characters.
                    queryParams[parIdName] = data[typeidFieldName].ToString();
                    this.Form.grid.Pager.Refresh(queryParams);
                    this.SetPreLevelEnable(true);
                }
                else //没有下级
                {
                    DoBtnDetailClick(sender, e);
                }   
            }
        }

        public override void RefreshAfterShowGroup()
        {
            string typeid = this.queryParams.GetValue<string>("PTypeId");
            basicParams.PTypeId = typeid;
            // Prefers the name taken from the conditions and falls back to the path name once
            // drilling has cleared ptypefullname.
            SetLabelQuery(basicParams, BasicType.存货名称, typeid, ptypefullname=="" ? CurTypeIdText:ptypefullname, "存  货");
            this.Form.lblCondition.Text = CommonFunc.GetQueryCond(basicParams.queryFields);
            // Restores the state saved in RefreshDataAfterGroup, still gated by QueryAll.
            this.Form.btnPreLevel.IsEnabled = iscanpreveluse && QueryAll;
            this.grid.Pager.Refresh(queryParams);
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/采购分析报表", false);
        }
    }

}
