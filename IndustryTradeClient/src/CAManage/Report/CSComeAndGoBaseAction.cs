/*
 * Shared base for the come-and-go summary reports. Mode "S" uses the bvtypeid fields and any other
 * mode uses bctypeid. It sets the title, grid configuration and button rights from the page
 * parameters. Users drill down the unit-type tree by double-click, go back with the previous-level
 * button and switch between the partial list and grouped views. The parent id in
 * queryParams[parIdName] uses 5-character levels with "00000" as root, and
 * basicParams.STypeId/CTypeId follow it. A leaf row opens the detail ledger or statement page,
 * built from a copy of the current basic parameters.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.CAManage.Report;
using IndustryTradeServer.CAManage.Report.Proxy;
using CommonClient.Bills;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.CAManage.Report
{
    public abstract class CSComeAndGoBaseAction<TForm,TService> : GatherReportParentAction<TForm, TService>
        where TForm : Galbenia.Windows.Controls.Form
        where TService : CSComeAndGoBaseServiceProxy
    {
        /// <summary>
        /// Read from "cMode" in Initialize. "S" picks the supplier branches throughout, and any
        /// other value picks the customer branches.
        /// </summary>
        protected string cmode;
        
        /// <summary>
        /// True when the current parent id is root or empty. When false, the list/group toggle is
        /// shown as 分组 and disabled.
        /// </summary>
        public bool state = true;

        /// <summary>
        /// Set true by a query that starts below root, false at root. Each grouping refresh flips
        /// it.
        /// </summary>
        protected bool fbListMode = false;

        protected string fszBtypeID = "";                                //保存当前的单位编码

        /// <summary>
        /// Full name of the unit group. It is taken from the selected row before switching to list
        /// view, or from the condition text after a new query.
        /// </summary>
        private string ctypename = "";

        

        public CSComeAndGoBaseAction(){}
        public CSComeAndGoBaseAction(TForm form) : base(form){}

        public override void Initialize()
        {
            base.Initialize();

            // Later handlers branch on cmode, so it must be read here before they run.
            cmode = queryParams.GetValue<string>("cMode");

            SetTitle();
            //是否进入部分列表
            if (queryParams.GetValue<string>(parIdName) == "00000" || queryParams.GetValue<string>(parIdName) == "")
                state = true;
            else
                state = false;

            // When the report opens below root, grouping is the only view, so the toggle is fixed.
            if (!state)//分组
            {
                SetListViewText("分组");
                SetListViewEnable(false);
            }

            message = "请选择一类单位进行部分列表。";

            //添加往来类型查询条件
            AddQueryField();

            fbListMode = false;
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            grid = Form.FindControl<XWGrid>("grid");

            // Takes the mode from PageParams, not from queryParams. GetFunctionNo maps "S" to 1102
            // and "C" to 1068.
            grid.ConfigID = GetFunctionNo(PageParams.GetValue<string>("cMode"));
        }

        int GetFunctionNo(string cmode)
        {
            HashObject hash = new HashObject();
            hash["S"] = 1102;
            hash["C"] = 1068;
            // Any other mode, including null, falls back to 0.
            return hash.GetValue<int>(cmode, 0);
        }

        /// <summary>
        /// 对报表标题进行赋值
        /// </summary>
        /// <returns></returns>
        void SetTitle()
        {
            string ftitle = "";

            // Four titles result: supplier or customer, and LMode 1 adds the prepaid or
            // advance-received note. For example, "C" with LMode 0 gives 客户往来查询.
            if (queryParams.GetValue<string>("cMode") == "S")
            {
                if (queryParams.GetValue<int>("LMode") == 1)//包括预收/付
                {
                    ftitle = "供应商往来查询(包含预付)";
                }
                else
                {
                    ftitle = "供应商往来查询";
                }
            }
            else
            {
                if (queryParams.GetValue<int>("LMode") == 1)//包括预收/付
                {
                    ftitle = "客户往来查询(包含预收)";
                }
                else
                {
                    ftitle = "客户往来查询";
                }
            }

            // The same title goes to the print action's report name and to the title label, so all
            // three stay the same.
            Form.Title = ftitle;
            Form.GetControl<CMReportAction>("printAction").CMReportName = Form.Title;
            Form.GetControl<Label>("title").Text = Form.Title;
        }

        /// <summary>
        /// 设置相关功能按钮的权限。
        /// </summary>
        public override void SetRight()
        {
            PowerDetailRelations fRight = new PowerDetailRelations();

            fRight = CommonFunc.GetDetailLimit(PageParams.GetValue<string>("powerdetail", ""));

            // One print right controls the print button, export and report distribution together.
            bool fbFlage = fRight.Detail[FuncDetailPowers.ReportPrint];

            Form.FindControl<CMToolPrintButton>("btnPrint").IsVisible = fbFlage;
            grid.AllowExport = fbFlage;
            grid.AllowDistributingReport = fbFlage;
            // The detail-ledger and statement buttons each depend on their own right.
            Form.FindControl<CMToolButton>("btnDetailView").IsVisible = fRight.Detail[FuncDetailPowers.ComeAndGo];          
            Form.FindControl<CMToolButton>("btnCheckAccount").IsVisible = fRight.Detail[FuncDetailPowers.ComeAndGoAccountCheck];  
        }

        /// <summary>
        /// 查看明细账
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void btnDetailViewClick(object sender, EventArgs e)
        {
            LoadDetailReport(false);
        }
        /// <summary>
        /// 对账单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void btnCheckAccountClick(object sender, EventArgs e)
        {
            LoadDetailReport(true);
        }

        private void LoadDetailReport(bool checkAccount)
        {
            IHashObject detailData = grid.SelectedRowData;
            // Returns silently when no row is selected or the row has no unit id for the current
            // mode.
            if (detailData == null || string.IsNullOrEmpty(detailData.GetValue<string>(cmode == "S" ? "bvtypeid" : "bctypeid")))
                return;

            //分组向下查明细
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, detailData))
                return;

            // A row with sonnum above 0 is a parent category. Both ledger and statement refuse it,
            // with the message chosen by checkAccount.
            UIUtils.CheckError(grid.SelectedRowData.GetValue<int>(sonnumname) > 0, checkAccount ? "不能查看父类往来单位的往来对账。" : "不能查看父类往来单位的明细账。");

            // Page values start from the current basic parameters. The unit condition of the
            // matching type is removed and replaced by the selected row's unit, so the opened page
            // covers that one settlement unit.
            IHashObject PageValue = basicParams.ToHash().Clone();

            TBasicParams loadPageValue = new TBasicParams();
            QueryFields querycond = new QueryFields();

            loadPageValue.SetDetailData(PageValue);

            if (cmode == "S")
            {
                RemoveQueryFieldByBasicType(loadPageValue, BasicType.TBVType);
                loadPageValue.STypeId = detailData.GetValue<string>("bvtypeid", "");
                querycond = SetLabelQuery(loadPageValue, BasicType.TBVType, detailData.GetValue<string>("bvtypeid", ""), detailData.GetValue<string>("bvtypeid_bvbfullname", ""), "结算单位");
            }
            else
            {
                RemoveQueryFieldByBasicType(loadPageValue, BasicType.TBCType);
                loadPageValue.CTypeId = detailData.GetValue<string>("bctypeid", "");
                querycond = SetLabelQuery(loadPageValue, BasicType.TBCType, detailData.GetValue<string>("bctypeid", ""), detailData.GetValue<string>("bctypeid_bcbfullname", ""), "结算单位");
            }

            querycond.label = "结算单位";
            // Rebuilt after the label change so that the condition string shows the new unit.
            loadPageValue.QueryParamStr = CommonFunc.GetQueryCond(loadPageValue.queryFields);


            // Both modes pass the row's unit id as BTypeId and only cMode differs.
            IHashObject toPageValue = loadPageValue.ToHash();
            if (cmode == "S")
            {
                toPageValue["cMode"] = "S";
                toPageValue["BTypeId"] = detailData.GetValue<string>("bvtypeid");
            }
            else
            {
                toPageValue["cMode"] = "C";
                toPageValue["BTypeId"] = detailData.GetValue<string>("bctypeid");
            }
            toPageValue["queryField"] = querycond;
            toPageValue["BCtype"] = queryParams.GetValue<string>("BCtype", "");
            // IncludeCash comes from this report's Custom2, with a default of 0. Prepayments and
            // receivable/payable business are always included.
            toPageValue["IncludeCash"] = queryParams.GetValue<int>("Custom2", 0);
            toPageValue["IncludePre"] = 1;
            toPageValue["IncludeARAP"] = 1;//是否包括应收/应付业务。
            toPageValue["CheckAccount"] = checkAccount; //是否为核对对账单
            toPageValue["powerdetail"] = queryParams.GetValue<string>("powerdetail", "");
            string loadModule = string.Empty;
            // Four pages are possible. For example, checkAccount true with mode "S" shows
            // IndustryTrade/CAManage/Report/BTypeComeAndGoCheckAccount.gaml.
            if (!checkAccount)
                loadModule = cmode == "C" ? "CTypeComeAndGoDetail" : "BTypeComeAndGoDetail";
            else
                loadModule = cmode == "C" ? "CTypeComeAndGoCheckAccount" : "BTypeComeAndGoCheckAccount";
            PageManager.ShowPage(string.Format("{0}/CAManage/Report/" + loadModule + ".gaml", "IndustryTrade"), toPageValue);
        }

        /// <summary>
        /// 切换部分列表 和 分组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void btnListViewClick(object sender, EventArgs e)
        {
            // The name is remembered only when leaving grouped view for list view with a selected
            // row. ListBase performs the actual switch in both directions.
            if (GetListViewText() == "列表")
            {
                IHashObject selectedRow = grid.SelectedRowData;
                if(grid.RowCount!=0 && selectedRow != null)
                {
                    if (cmode == "S")
                    {
                        ctypename = grid.SelectedRowData.GetValue<string>("bvtypeid_bvbfullname");   //组合名称  
                    }
                    else
                    {
                        ctypename = grid.SelectedRowData.GetValue<string>("bctypeid_bcbfullname");   //组合名称  
                    } 
                }                
            }
            ListBase(grid.Name,"");
        }

        public override void AfterDoListBase()
        {
            base.AfterDoListBase();
            // After a toggle: list choice 0 resets the unit to root "00000". Choice 1 restores it
            // from queryParams and locks the toggle. Grouped view restores it without locking.
            if (!isGroup && listSelectd == 0)
            {
                if (cmode == "S")
                {
                    basicParams.STypeId = "00000";
                }
                else
                {
                    basicParams.CTypeId = "00000";
                }
            }
            else if (!isGroup && listSelectd == 1)
            {
                if (cmode == "S")
                {
                    basicParams.STypeId = queryParams.GetValue<string>("STypeId");
                }
                else
                {
                    basicParams.CTypeId = queryParams.GetValue<string>("CTypeId");
                }
                (Form.FindControl("btnListView") as CMToolButton).IsEnabled = false;
            }
            else if (isGroup)
            {
                if (cmode == "S")
                {
                    basicParams.STypeId = queryParams.GetValue<string>("STypeId");
                }
                else
                {
                    basicParams.CTypeId = queryParams.GetValue<string>("CTypeId");
                }
            }
        }

        internal void DoDDLOnChange(object sender, EventArgs e)
        {
            // queryCond refers to queryParams itself, so the filter index stays in it for later
            // refreshes.
            IHashObject queryCond = queryParams;
            queryCond["Filter"] = Form.FindControl<DropDownEdit>("ddlSelection").SelectedIndex;
            grid.Pager.Refresh(queryCond);
        }


        /// <summary>
        /// 设置关于往来业务的查询条件------>BTypeComeAndGoAction.cs/CTypeComeAndGoAction.cs
        /// </summary>
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            base.BtnQueryConditonClick(sender, e);
        }

        /// <summary>
        /// 鼠标双击，相当于单击发货单位链接
        /// </summary>
        internal override void DoRowDblClick(object sender, EventArgs e)
        {
            // Both names must be set before double-click drilling works. Otherwise CheckError
            // stops with the message.
            UIUtils.CheckError(string.IsNullOrEmpty(typeidFieldName), "未指定表格的typeid字段typeidFieldName");
            UIUtils.CheckError(string.IsNullOrEmpty(parIdName), "未指定查询条件中的parId字段parIdName");
            // Keeps a root entry "" at the bottom of the breadcrumb texts, so going back always
            // has an entry to fall back to.
            if (selectedTypeIdTexts.Count == 0) selectedTypeIdTexts.Add("");
            IHashObject rowDataEx = grid.SelectedRowData;
            if (rowDataEx != null)                                             //按行获得一条数据 
            {
                fszBtypeID = rowDataEx.GetValue<string>(typeidFieldName);
                // In grouped view the current id value is not changed by the click.
                if (GetListViewText() != "分组") CurTypeIdValue = rowDataEx[typeidFieldName].ToString();
                // A row with children is drilled into. A leaf row opens its detail instead.
                if (CheckSonnum(rowDataEx))//还能单击往下查询
                {
                    selectedTypeIdTexts.Add(typeidTextName.Trim() == "" ? "" : rowDataEx[typeidTextName].ToString());
                    CurTypeIdText = selectedTypeIdTexts[selectedTypeIdTexts.Count - 1].ToString();
                    if (cmode == "S")
                    {
                        SetLabelQuery(basicParams, BasicType.TBVType, rowDataEx.GetValue<string>("bvtypeid", ""), rowDataEx.GetValue<string>("bvtypeid_bvbfullname", ""), "结算单位");
                    }
                    else
                    {
                        SetLabelQuery(basicParams, BasicType.TBCType, rowDataEx.GetValue<string>("bctypeid", ""), rowDataEx.GetValue<string>("bctypeid_bcbfullname", ""), "结算单位");
                    }
                    lblCondition.Text = CommonFunc.GetQueryCond(basicParams.queryFields);
                    // The row becomes the new parent. For example, double-clicking 0000100003
                    // lists its children, and the previous-level button later trims it back to
                    // 00001.
                    if (cmode == "S") basicParams.STypeId = CurTypeIdValue; else basicParams.CTypeId = CurTypeIdValue;
                    queryParams[parIdName] = rowDataEx[typeidFieldName].ToString();
                    grid.Pager.Refresh(queryParams);

                    //根据StypeID记录，判断前一级按钮是否可用
                    //判断时要以新的字符串进行判断
                    SetPreLevelEnable(queryParams[parIdName].ToString() != "00000");
                }
                else
                {
                    DoBtnDetailClick(sender, e);
                }
            }
        }

        protected override void AfterQueryConditonClick()
        { 
            //部分列表设置
            state = queryParams.GetValue<string>(parIdName) == "00000" || string.IsNullOrEmpty(queryParams.GetValue<string>(parIdName));
            // An empty parent id is stored as root "00000".
            fszBtypeID = string.IsNullOrEmpty(queryParams.GetValue<string>(parIdName)) ? "00000" : queryParams.GetValue<string>(parIdName);   //保存新的编码

            // A new query restarts the drill path, so earlier breadcrumb texts are dropped.
            selectedTypeIdTexts = new ArrayList();     //清空所有文本

            // At root the toggle offers 列表 and stays enabled. Below root it shows 分组, is disabled,
            // and the query is sent with IsGroup true.
            if (state)
            {
                SetListViewText("列表");
                SetListViewEnable(true);
                queryParams["IsGroup"] = false;
                isGroup = true;
                fbListMode = false;
            }
            else
            {
                SetListViewText("分组");
                SetListViewEnable(false);
                queryParams["IsGroup"] = true;
                isGroup = false;
                fbListMode = true;
            }

            SetTitle();

            RefreshGridData();

            // The condition text has a fixed leading part cut off: 30 characters for "S" and 31
            // otherwise, only when the text is long enough. For example, a 40-character "S" text
            // keeps its last 10 characters.
            ctypename = CommonFunc.GetQueryCond(basicParams.queryFields);//获取组合名称

            if (cmode == "S")
            {
                if (ctypename.Length >= 30)
                    ctypename = ctypename.Substring(30);
            }
            else
            {
                if (ctypename.Length >= 31)
                    ctypename = ctypename.Substring(31);
            }
        }

        /// <summary>
        /// 分组显示
        /// </summary>
        protected override void RefreshDataAfterGroup()
        {
            // Each grouping refresh flips the list mode before reloading the grid.
            fbListMode = !fbListMode;
            RefreshGridData();
        }

        public override void RefreshAfterShowGroup()
        {
            fbListMode = !fbListMode;
            RefreshGridData();
        }

        /// <summary>
        /// 返回上级按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal override void DoBtnPreLevelClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(string.IsNullOrEmpty(typeidFieldName), "未指定表格的typeid字段typeidFieldName");
            UIUtils.CheckError(string.IsNullOrEmpty(parIdName), "未指定查询条件中的parId字段parIdName");
            // Goes up one level by dropping the last 5 characters. For example, 0000100003 becomes
            // 00001, 00001 becomes 00000, and 00000 stays the same.
            string ParID = queryParams[parIdName].ToString();
            if (ParID.Length > 5)
                ParID = ParID.Substring(0, ParID.Length - 5);
            else if (ParID != "00000") ParID = "00000";

            fszBtypeID = ParID;

            queryParams[parIdName] = ParID;
            CurTypeIdValue = ParID;
            // Drops the last breadcrumb. The current text becomes empty at root and otherwise the
            // new last entry.
            if (selectedTypeIdTexts.Count != 0)
            {
                selectedTypeIdTexts.Remove(selectedTypeIdTexts[selectedTypeIdTexts.Count - 1].ToString());
                CurTypeIdText = CurTypeIdValue == "00000" ? "" : selectedTypeIdTexts[selectedTypeIdTexts.Count - 1].ToString();
            }
            else CurTypeIdText = "";
            // The label condition and the basic type id are both reset to the parent, so the
            // reloaded grid and the condition text agree.
            if (cmode == "S")
            {
                SetLabelQuery(basicParams, BasicType.TBVType, CurTypeIdValue, CurTypeIdText, "结算单位");
                basicParams.STypeId = ParID;
            }
            else
            {
                SetLabelQuery(basicParams, BasicType.TBCType, CurTypeIdValue, CurTypeIdText, "结算单位");
                basicParams.CTypeId = ParID;
            }
            RefreshGridData();
        }

    }
}
