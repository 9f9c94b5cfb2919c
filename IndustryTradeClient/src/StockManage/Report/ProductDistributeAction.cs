/*
 * Drives the product distribution report form. On initialization it reads the cMode page
 * parameter, limits the product selector to product and service options, and applies the print
 * permission. When the selector value changes, it refreshes the grid pager with the stored mode
 * and the chosen product id. When query conditions are displayed, product-type fields are first
 * switched to OR label queries and the condition text is rebuilt. CreateForm loads the form from
 * its GAML layout.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;
using System.Collections.Generic;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 供应链/库存管理/业务比较分析表/[产品条形分布表]行为类型
    /// </summary>
    public class ProductDistributeAction : DetailReportParentAction<ProductDistributeForm, ProductDistributeServiceProxy>
    {
        /// <summary>
        /// Mode read from the "cMode" page parameter in Initialize and sent with every refresh from
        /// DoSelectOnChange; it stays empty until Initialize has run.
        /// </summary>
        string cmode = "";


        #region 界面初始化
        /// <summary>
        /// 界面初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Replaces whatever start-column list the base set up with the single "total" column.
            needStartCol = new List<string> { "total" };

            cmode = base.PageParams.GetValue<String>("cMode");

            // The allowed options reach the selector through its selector page parameters, written
            // by SetXWSelectorSelectOptions below.
            this.SetXWSelectorSelectOptions(base.Form.edtPType, new List<BaseSelectOption> { BaseSelectOption.PType, BaseSelectOption.Service });
            // Permissions are applied after the selector is configured; the override below does
            // nothing when PageParams is null.
            base.SetRight();
        }
        protected override void ShowQueryParamStr(string queryParamStr)
        {
            foreach (var field in basicParams.queryFields)
            {
                // Every product-type query field is switched to OR matching, so several chosen
                // products combine with OR in the condition string built next.
                if (field.baseType == BasicType.btPType)
                    field.labelQueryType = LabelQueryType.ltOR;
            }


            // The condition text is rebuilt after the label query types change, and the base call
            // shows this rebuilt text instead of the argument passed in.
            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);   //条件

            base.ShowQueryParamStr(basicParams.QueryParamStr);
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
        }
        #endregion



        /// <summary>
        /// 界面权限管理
        /// </summary>
        public override void SetRight()
        {
            // Starts from an empty relation set; when PageParams is null nothing below runs and
            // the print, export and distributing settings keep their prior values.
            PowerDetailRelations detailPowerIn = new PowerDetailRelations();

            if (PageParams != null)
            {
                //取出权限字符串，然后赋值给PowerDetailRelations进行权限的判断
                detailPowerIn = CommonFunc.GetDetailLimit(PageParams.GetValue<string>("powerdetail", ""));

                // One print permission controls three things: the print button, grid export and
                // report distributing.
                bool printState = detailPowerIn.Detail[FuncDetailPowers.Print];
                Form.btnPrint.IsVisible = printState;
                grid.AllowExport = printState;
                grid.AllowDistributingReport = printState;
            }


        }

        internal void DoSelectOnChange(object sender, EventArgs e)
        {
            // An empty selector value means no product is chosen, so the grid is left unchanged.
            if (string.IsNullOrEmpty(Form.edtPType.Value.ToString())) return;
            IHashObject hashObj = new HashObject();

            hashObj["cMode"] = cmode;
            hashObj["PTypeId"] = Form.edtPType.Value.ToString();
            grid.Pager.Refresh(hashObj);
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            // Fixed column-scheme id for this grid, assigned when the form loads.
            grid.ConfigID = 991;//设置列表种方案的ID;
        }

        protected void SetXWSelectorSelectOptions(XWSelectorEdit seEdit, List<BaseSelectOption> selectOptions)
        {
            seEdit.SelectorPageParams["SelectOption"] = selectOptions;
        }

        #region 构造函数
       /// <summary>
       /// 供应链/库存管理/业务比较分析表/[产品条形分布表]Action构造函数
       /// </summary>
       /// <param name="form">表单对象</param>
        public ProductDistributeAction(ProductDistributeForm form)
            : base(form)
        {
        }
        public ProductDistributeAction()
            : base()
        {
        }
        protected override ProductDistributeForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<ProductDistributeForm>("StockManage/Report/ProductDistribute.gaml");
        }
        #endregion
    }
}
