/*
 * Stock version of the purchase summary report. Initialize sets the grid, the naming fields and
 * the function number before the base Initialize, then sets the id field names used for drilling
 * down, and finally builds the condition label. GetTitle appends the supplier, warehouse,
 * department, handler and brand filters to that label, and it runs again after every refresh. The
 * price-analysis and detail buttons work on the selected stock row, checking the row and
 * permissions first; detail parameters come from this class's own CallPage, which fixes the stock
 * id.
 */
using System;
using System.Linq;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.BuyManage.Report.Proxy;
using CommonClient.Report;
using Galbenia.Windows.Controls;
using System.Data;
using Carpa.Collections;
using Galbenia.Windows.Common;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using CommonServer.Report.Proxy;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 采购汇总表-存货
    /// </summary>
    public class StockBuyGatherAction : BuyGatherBaseAction<StockBuyGatherForm, StockBuyGatherServiceProxy>
    {

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // The grid must be set before base.Initialize, which passes it to DynamicColumn when
            // cost columns are limited.
            grid = Form.grid;
            // These static values are read by the base CallPage: the row's name column, and the
            // caption used in the label condition.
            fullname = "ptypeid_pfullname";
            showname = "存    货";

            // Stock summary function number, returned by GetFuntionNo.
            functiono = 1711;

            base.Initialize();
            // parIdName is the query key that BackToList resets to "00000"; typeidFieldName is the
            // row column read by the drill-down checks and CallPage.
            parIdName = "PTypeId";
            typeidFieldName = "ptypeid";
            sonnumname = "ptypeid_psonnum";
            // If the page was opened with form parameters, their "fullname" value is appended to
            // the condition label.
            if (FormParams.Count > 0)
                Form.lblCondition.Text = Form.lblCondition.Text + FormParams.GetValue<string>("fullname");
            //结果集有数据，才输出条件内容
            GetTitle();
        }

        /// <summary>
        /// 获取表头信息
        /// </summary>
        private void GetTitle()
        {
            // GetTitle runs after every refresh and only appends to the label, so each part is
            // skipped once its caption is already present. For example, a second call finds "供 应
            // 商" and does not add the supplier again. Ids of "00000" or empty mean no filter.
            if (!Form.lblCondition.Text.Contains("供 应 商") && queryParams.GetValue<string>("STypeId") != "00000" && queryParams.GetValue<string>("STypeId") != "")
            {
                Form.lblCondition.Text = Form.lblCondition.Text + " 供 应 商：" +
                                     LocalBaseInfo.GetBasicLocalValueByString("bvtype", "bvbfullname", queryParams.GetValue<string>("STypeId"));
            }
            // The warehouse caption is accepted with either spacing, so text that already holds
            // either form is not appended again.
            if (!Form.lblCondition.Text.Contains("仓    库") && !Form.lblCondition.Text.Contains("仓   库") && queryParams.GetValue<string>("KTypeId") != "00000" && queryParams.GetValue<string>("KTypeId") != "")
            {
                Form.lblCondition.Text = Form.lblCondition.Text + " 仓    库：" +
                                    LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", queryParams.GetValue<string>("KTypeId"));
            }
            if (!Form.lblCondition.Text.Contains("部    门") && queryParams.GetValue<string>("DTypeId") != "00000" && queryParams.GetValue<string>("DTypeId") != "")
            {
                Form.lblCondition.Text = Form.lblCondition.Text + " 部    门：" +
                                    LocalBaseInfo.GetBasicLocalValueByString("department", "dfullname", queryParams.GetValue<string>("DTypeId"));
            }
            if (!Form.lblCondition.Text.Contains("经 办 人") && queryParams.GetValue<string>("ETypeId") != "00000" && queryParams.GetValue<string>("ETypeId") != "")
            {
                Form.lblCondition.Text = Form.lblCondition.Text + " 经 办 人：" +
                                    LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", queryParams.GetValue<string>("ETypeId"));
            }
            // The brand name is looked up from local base info by BrandTypeId, like the other
            // dimensions above.
            if (!Form.lblCondition.Text.Contains("品    牌") && queryParams.GetValue<string>("BrandTypeId") != "00000" && queryParams.GetValue<string>("BrandTypeId") != "")
            {
                Form.lblCondition.Text = Form.lblCondition.Text + " 品    牌：" +
                                    LocalBaseInfo.GetBasicLocalValueByString("brandtype", "tfullname", queryParams.GetValue<string>("BrandTypeId"));
            }
        }

        /// <summary>
        /// 初始化明细显示列
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            // Captions and the base-info field that the base class shows by default in the detail
            // columns.
            defaultShowCaptions.Add("采购数量");
            defaultShowCaptions.Add("采购金额");
            defaultShowCaptions.Add("价税合计");
            defaultShowCaptions.Add("进项税额");
            defaultShowCaptions.Add("采购比重(%)");
            defaultShowBaseInfoFields.Add("ptypeid");
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        protected override void RefreshGridData()
        {
            // The grid is refreshed first, then the condition label is updated for any filter
            // changes.
            base.RefreshGridData();
            GetTitle();
        }
        /// <summary>
        /// 重载方法获取查询条件
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The query condition is built for the mode read from a clone of PageParams.
            return queryCondition.StockBuyGatherCondition(PageParams.Clone().GetValue<string>("cMode"));
        }

        /// <summary>
        /// 获取基本参数
        /// </summary>
        protected override void SetBasicParams()
        {
            base.SetBasicParams();
            // CMode is set after the base call so that it is not overwritten by
            // base.SetBasicParams.
            basicParams.CMode = PageParams["cMode"].ToString();
        }
        /// <summary>
        /// 完整商品显示点击事件
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        internal void ckbShowAllPtypeOnchange(object sender, EventArgs e)
        {
            // Unlike the base handler, this one reads the form checkbox directly, forces cMode to
            // "P", and leaves the checkbox enabled during the refresh.
            IHashObject queryParams = base.queryParams;
            if (Form.ckbShowAllType.IsChecked == true)
                queryParams["ShowAll"] = true;
            else
                queryParams["ShowAll"] = false;
            queryParams["cMode"] = "P";
            Form.grid.Pager.Refresh(queryParams);
        }

        /// <summary>
        /// 列表显示按数量
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        internal void DobtnListViewClick(object sender, EventArgs e)
        {
            ListBase(Form.grid.Name, PageParams["cMode"].ToString());
        }
        /// <summary>
        /// 成本分析表
        /// </summary>
        /// <param name="sender">事件发起者</param>
        /// <param name="e">事件参数</param>
        internal void btnAnalysePrceClick(object sender, EventArgs e)
        {           
            // Rows without a stock id and grouping summary rows are ignored.
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid"))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return;  //描述行不做处理  
            // Depends on viewcost having been set by the base Initialize.
            UIUtils.CheckError(!viewcost, "您没有查看金额的权限，不能打开该模块。");
            // A new PriceAnalyseAction carries the parameters: mode "B", the row's stock id, the
            // current supplier, the date range and powerdetail. Its Form.PageParams are then
            // handed to ShowPage.
            PriceAnalyseAction action = new PriceAnalyseAction();
            action.PageParams["cMode"] = "B";
            action.PageParams["PTypeId"] = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
            action.PageParams["STypeId"] = queryParams["STypeId"];
            action.PageParams["BeginDate"] = queryParams["BeginDate"];
            action.PageParams["EndDate"] = queryParams["EndDate"];
            action.PageParams["powerdetail"]=queryParams["powerdetail"];
            PageManager.ShowPage("IndustryTrade/BuyManage/Report/PriceAnalyse.gaml", action.Form.PageParams);
        }

        /// <summary>
        /// 采购明细表
        /// </summary>
        /// <param name="sender">事件发起者</param>
        /// <param name="e">事件参数</param>
        internal void btnDetailViewClick(object sender, EventArgs e)
        {
            //描述行不做处理           
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid"))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return;  //描述行不做处理  
            #region 明细转明细权限
            // The detail permission comes from the form's IsShowDetail value and is checked before
            // any parameters are built.
            bool isDetail = Convert.ToBoolean(Form.IsShowDetail.Value);
            UIUtils.CheckError(!isDetail,"没有使用采购明细表的权限。");
            // Calls the parameterless CallPage of this class, which fixes the stock id, not the
            // base overload.
            IHashObject parm = CallPage();
            parm["cMode"] = "P";

            // The brand filter is copied from the current query onto the built parameters.
            parm["BrandTypeId"] = queryParams["BrandTypeId"];

            // Only detailLimit is taken from the reply for function 2209 and passed on as
            // "powerdetail" before the detail page opens.
            Service.HasLimit(2209, delegate(IHashObject limit)
            {
                parm["powerdetail"] = limit.GetValue<string>("detailLimit", "");

                PageManager.ShowPage("IndustryTrade/BuyManage/Report/StockBuyDetail.gaml", parm);
            });   

            #endregion
        }

        #region 在本模块内转到其他模块
        /// <summary>
        ///  在本模块内转到其他模块
        /// </summary>
        private IHashObject CallPage()
        {

            // The clone keeps the page's own basicParams unchanged while backbasic is edited.
            IHashObject basic = basicParams.ToHash().Clone();
            TBasicParams backbasic = new TBasicParams();//返回模块参数
            QueryFields saveFields = new QueryFields();

            //先保存变化了的查询条件

            string ptypeid = (grid as XWGrid).SelectedRowData.GetValue<string>("ptypeid", "%");
            backbasic.SetDetailData(basic);
            RemoveQueryfieldsBrand(backbasic);
            // If the row lacks a stock id, "%" is used as the id; the label uses the
            // supplier-report basic type and the row's stock full name.
            saveFields = SetLabelQuery(backbasic, BasicType.STypeReport, ptypeid,
                (grid as XWGrid).SelectedRowData.GetValue<string>("ptypeid_pfullname", ""), "存   货");
            backbasic.QueryParamStr = CommonFunc.GetQueryCond(backbasic.queryFields);
            // PTypeId is set after QueryParamStr is built, so the stock id is passed as its own
            // key.
            backbasic.PTypeId = ptypeid;
            basic = backbasic.ToHash();
            return basic;

        }
        #endregion







        /// <summary>
        /// Does the same resets as the base version but sets the form's controls directly.
        /// </summary>
        protected override void BackToList()
        {
            queryParams[parIdName] = "00000";
            isGroup = true;
            queryParams["IsGroup"] = false;
            Form.btnListView.Text = "列表";
            Form.ckbShowAllType.IsVisible = true;
            Form.btnPreLevel.IsEnabled = false;
        }

        /// <summary>
        /// 帮助
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void HOnClick(object sender, EventArgs e)
        {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/采购汇总表", false);
        }

        /// <summary>
        /// The grid's config id is set each time the form loads, which restores the column layout
        /// saved under that id.
        /// </summary>
        internal void OnLoading(object sender, EventArgs e)
        {
            //控制列还原
            Form.grid.ConfigID = 171129;
        }
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">窗体参数</param>
        public StockBuyGatherAction(StockBuyGatherForm form):base(form)
        {
        
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public StockBuyGatherAction()
        { }
        #endregion
        #region 重载
        /// <summary>
        /// The form is built from its gaml definition when the base class asks for one.
        /// </summary>
        protected override StockBuyGatherForm CreateForm()
        {
            return GamlReader.LoadForm<StockBuyGatherForm>("BuyManage/Report/StockBuyGather.gaml");
        }        
        #endregion
    }
}
