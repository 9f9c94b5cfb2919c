/*
 * Base action for purchase summary reports grouped by one basic type (stock, supplier, employee
 * and so on). A derived action fills the static type, fullname and showname fields and the grid
 * before Initialize, which reads cMode and hides cost columns when the user may not view cost. The
 * drill-down buttons first check that a real data row is selected. CallPage then builds page
 * parameters from the current basic params, query params and that row, and GoToGather asks the
 * service whether the user holds the target function before opening its gaml page. BackToList
 * resets the parent id and restores the list-view controls.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Report;
using IndustryTradeServer.BuyManage.Report.Proxy;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using System.Data;
using CommonServer.Report.Proxy;
using Galbenia.Windows.Common;
using Carpa.Net;


namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 采购汇总表
    /// </summary>
    public abstract partial class BuyGatherBaseAction<TForm, TService> : GatherReportParentAction<TForm, TService>
        where TForm : Form
        where TService : BuyGatherBaseServiceProxy
    {
        /// <summary>
        /// Static fields in a generic class are shared per closed type, so every open page of the
        /// same report type shares, and overwrites, cMode, type, fullname and showname.
        /// </summary>
        public static string cMode;  //报表类型
        /// <summary>
        /// 当前类别
        /// </summary>
        public static BasicType type;
        /// <summary>
        /// 当前类的全称字段
        /// </summary>
        public static string fullname;


        /// <summary>
        /// 当前类别的名称
        /// </summary>
        public static string showname;

        /// <summary>
        /// Function number returned by GetFuntionNo; it is 0 unless a derived class sets it.
        /// </summary>
        public int functiono = 0;

        /// <summary>
        /// Filled in Initialize from the server context and read later by derived actions before
        /// they open cost-related pages.
        /// </summary>
        public bool viewcost = false;


        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public BuyGatherBaseAction()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">窗体对象</param>
        public BuyGatherBaseAction(TForm form)
            : base(form)
        {
        }
        #endregion

        #region 控件事件
        /// <summary>
        /// 完整商品显示点击事件
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        internal void CKBShowAllPtypeOnchange(object sender, EventArgs e)
        {
            IHashObject queryParams = base.queryParams;
            // The checkbox stays disabled until the pager refresh callback re-enables it, so the
            // user cannot start a second refresh while one is running.
            ckbShowAllType.IsEnabled = false;
            if ((sender as CheckBox).IsChecked == true)
                queryParams["ShowAll"] = true;
            else
                queryParams["ShowAll"] = false;

            // The updated ShowAll flag travels with queryParams into the pager refresh.
            grid.Pager.Refresh(queryParams, delegate()
            {
                ckbShowAllType.IsEnabled = true;
            });


        }



        /// <summary>
        /// 列表显示按数量
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        internal void btnListViewClick(object sender, EventArgs e)
        {
            // Switches the list view for this grid, using the page's report mode.
            ListBase(grid.Name, PageParams["cMode"].ToString());
        }

        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            cMode = PageParams["cMode"].ToString();
            ////金额权限
            viewcost = Convert.ToBoolean(ServerContext["CheckViewCost"]);
            if (!viewcost)
            {
                DynamicColumn dynamicColumn = new ClientCommonLibrary.Common.DynamicColumn(grid, false);
                // "beforeprice" is limited only in the stock ("P") mode; the other fields are
                // limited in every mode.
                if (cMode.Equals("P"))
                    dynamicColumn.AddFieldLimit("beforeprice");
                dynamicColumn.AddFieldLimit("price,total,tax_price,tax_total,taxtotal,beforetotal");
                dynamicColumn.AddFieldLimit("costprice,plantotal,feetotal,taxprice,rate,alltotal");//含组合劳务，折扣
            }
        }

        /// <summary>
        /// 获取功能号
        /// </summary>
        /// <param name="cmode">查询类型</param>
        /// <returns></returns>
        protected virtual int GetFuntionNo(string cmode)
        {
             // Ignores cmode and returns whatever the derived class stored in functiono.
             return functiono;
        }

        private bool CheckRowToGather()
        {
            // A row counts only if it is selected and has a non-empty id under typeidFieldName;
            // grouping summary rows are rejected next.
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(typeidFieldName))) return false;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return false;
            return true;

        }

        /// <summary>
        /// 供应商汇总点击事件
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        internal void btnBtypeBuyGatherClick(object sender, EventArgs e)
        {            
            // For example, a selected supplier row opens BTypeBuyGather.gaml with cMode "B" after
            // function 1712 is checked.
            if (CheckRowToGather())//没有选中单元格或在描述行时返回
                GoToGather(1712, "没有使用供应商采购汇总表的权限。", "IndustryTrade/BuyManage/Report/BTypeBuyGather.gaml", "B");
        }

        /// <summary>
        /// 单存货
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">参数</param>
        internal void btnStockBuyGatherClick(object sender, EventArgs e)
        {
            if (CheckRowToGather())//没有选中单元格或在描述行时返回
                GoToGather(1711, "没有使用存货采购汇总表的权限。", "IndustryTrade/BuyManage/Report/StockBuyGather.gaml", "P");
        }


        #region 运行转到明细方法
        /// <summary>
        /// 运行转到明细方法
        /// </summary>
        protected override void BackToList()
        {
            // "00000" is the parent-id value that returns to the top level; GetTitle in the stock
            // action also treats it as no filter.
            queryParams[parIdName] = "00000";
            isGroup = true;
            queryParams["IsGroup"] = false;
            // The list-view button text, the show-all checkbox and the previous-level button are
            // restored to their top-level state.
            SetListViewText("列表");
            ckbShowAllType.IsVisible = true;
            SetPreLevelEnable(false);
        }
        #endregion

        #region 在本模块内转到其他模块
        /// <summary>
        ///  在本模块内转到其他模块
        /// </summary>
        /// <param name="isnotdetail">是否从明细工具栏界面转换</param>
        protected IHashObject CallPage(bool isnotdetail)
        {
            IHashObject Startup = new HashObject();
            // A clone is used so that changes made through backbasic leave the page's own
            // basicParams untouched.
            IHashObject basic = basicParams.ToHash().Clone();
            TBasicParams backbasic = new TBasicParams();//返回模块参数
            QueryFields saveFields = new QueryFields();
           
            //先保存变化了的查询条件

            string cmode = queryParams.GetValue<string>("cMode");
            backbasic.SetDetailData(basic);
            // Drill-downs from the summary toolbar replace backbasic with the result of
            // RemoveQueryfields; the other path removes only the brand query fields, in place.
            if (isnotdetail)
            {
                backbasic = RemoveQueryfields(backbasic);
                
            }
            else
                RemoveQueryfieldsBrand(backbasic);

            // Builds a label condition from the static type, the selected row's id, the row's name
            // taken from the column named by fullname, and showname.
            saveFields = SetLabelQuery(backbasic, type, grid.SelectedRowData.GetValue<string>(typeidFieldName, ""), grid.SelectedRowData.GetValue<string>(fullname, ""), showname);


            // The selected row's id becomes the filter for the report's own dimension; an unknown
            // mode sets none of them.
            switch (cmode)
            {
                case "P":
                    backbasic.PTypeId = grid.SelectedRowData.GetValue<string>(typeidFieldName, "");
                    break;
                case "B":
                    backbasic.STypeId = grid.SelectedRowData.GetValue<string>(typeidFieldName, "");
                    break;
                case "E":
                    backbasic.ETypeId = grid.SelectedRowData.GetValue<string>(typeidFieldName, "");
                    break;
                case "D":
                    backbasic.DTypeId = grid.SelectedRowData.GetValue<string>(typeidFieldName, "");
                    break;
                case "K":
                    backbasic.KTypeId = grid.SelectedRowData.GetValue<string>(typeidFieldName, "");
                    break;
            }



            // Every other dimension keeps the current query's filter. For example, in mode "B"
            // with supplier "0001" selected, STypeId becomes "0001" and PTypeId, ETypeId, DTypeId
            // and KTypeId come from queryParams.
            if (cmode != "P")//汇总表的存货类别数据，在addColumnAction中填充，这里不做填充
                backbasic.PTypeId = queryParams.GetValue<string>("PTypeId");
            if (cmode != "B")
                backbasic.STypeId = queryParams.GetValue<string>("STypeId");
            if (cmode != "E")
                backbasic.ETypeId = queryParams.GetValue<string>("ETypeId");
            if (cmode != "D")
                backbasic.DTypeId = queryParams.GetValue<string>("DTypeId");
            if (cmode != "K")
                backbasic.KTypeId = queryParams.GetValue<string>("KTypeId");

            // The brand filter is always carried over from the current query, whatever the mode.
            backbasic.BrandTypeId = queryParams.GetValue<string>("BrandTypeId");

            // QueryParamStr is rebuilt only after all the query-field changes above, so it
            // reflects the final conditions.
            backbasic.QueryParamStr = CommonFunc.GetQueryCond(backbasic.queryFields);
            basic = backbasic.ToHash();

            return basic;

        }
        #endregion

        #region 转到本模块的其他汇总表
        /// <summary>
        /// 有功能 functionNo 的权限时，以选中行为条件打开汇总表 url（cMode 为 cmode），没有时提示 message
        /// </summary>
        private void GoToGather(int functionNo, string message, string url, string cmode)
        {
            // The parameters are built before the permission check; "powerdetail" is added only
            // inside the service callback.
            IHashObject parm = CallPage(true);
            parm["cMode"] = cmode;
            Service.HasLimit(functionNo, (s) =>
            {
                // When hasLimit is false, CheckError receives the message; the target page is
                // shown only if that call returns.
                UIUtils.CheckError(!s.GetValue<bool>("hasLimit"), message);
                parm["powerdetail"] = s.GetValue<string>("detailLimit", "");
                PageManager.ShowPage(url, parm);
            });
        }
        #endregion




        #region 按职员汇总
        /// <summary>
        /// 单职员汇总
        /// </summary>
        /// <param name="sender">事件发起者</param>
        /// <param name="e">事件参数</param>
        internal void btnEmployeeBuyGatherClick(object sender, EventArgs e)
        {          
            // Same pattern as the supplier and stock buttons, using function 1713 and mode "E".
            if (CheckRowToGather())//没有选中单元格或在描述行时返回
                GoToGather(1713, "没有使用职员采购汇总表的权限。", "IndustryTrade/BuyManage/Report/EmployBuyGather.gaml", "E");
        }
        #endregion
    }



}
