/*
 * Base page action for report pages that share query parameters, detail rights, a filter dialog
 * and print hooks. Initialize reads the form's hidden "queryParams" hash and copies it into
 * basicParams. It then sets the query label and applies the print right taken from the
 * "powerdetail" entry. When the filter dialog confirms, its values are merged back into
 * queryParams, basicParams is rebuilt, the label is redrawn and the grid is refreshed. Before a
 * report runs, master fields are filled from the report and from the labelled query fields, and
 * detail data comes from either the Carpa mode or the old mode.
 */
using System;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.CommonBox;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.PAManage.BusinessManage
{
    public abstract class FixedAssetBase<TForm, TService> : PageAction<TForm, TService>, IPrintReportInterceptor, IPrintReportCheckRight, IPrintSetReportName
        where TForm : Galbenia.Windows.Controls.Form
        where TService : IndustryTradeServer.PAManage.BusinessManage.Proxy.FixedAssetBaseServiceProxy
    {
        /// <summary>
        /// Current filter as a hash; Initialize replaces it with the hidden field's value, and
        /// every grid refresh pages with it.
        /// </summary>
        protected IHashObject queryParams = new HashObject();
        /// <summary>
        /// Typed copy of queryParams rebuilt through FromHash; print master data reads its
        /// queryFields.
        /// </summary>
        protected TBasicParams basicParams = new TBasicParams();
        /// <summary>
        /// Starts empty and is replaced in SetRight; both button visibility and HasPrintRight read
        /// its PrintDetail flag.
        /// </summary>
        protected PowerDetailRelations powerDetail = new PowerDetailRelations();

        public FixedAssetBase() { }
        public FixedAssetBase(TForm form) : base(form) { }
        #region 重载方法
        public override void Initialize()
        {
            base.Initialize();
            // The "as" cast yields null when the hidden value is not a HashObject; basicParams
            // then keeps its defaults and SetRight changes nothing.
            queryParams = Form.FindControl<HiddenField>("queryParams").Value as HashObject;
            if (queryParams != null)
            {
                basicParams.FromHash(queryParams);
            }
            // Label and rights run after basicParams is filled so overrides see the loaded filter.
            SetQueryLabel();
            SetRight();
        }

        public virtual void SetRight()
        {
            if (queryParams != null)
            {
                // A missing "powerdetail" key passes an empty string to GetDetailLimit.
                powerDetail = CommonFunc.GetDetailLimit(queryParams.GetValue("powerdetail", ""));
                if (Form.FindControl("btnPrint") != null)
                {
                    bool isPrint = powerDetail.Detail[FuncDetailPowers.PrintDetail];
                    // The print button may be a CMToolPrintButton or a plain Button; only the
                    // plain Button also gets a fixed width of 65.
                    if (Form.FindControl("btnPrint") is CMToolPrintButton)
                    {
                        Form.FindControl<CMToolPrintButton>("btnPrint").IsVisible = isPrint;
                    }
                    else
                    {
                        Form.FindControl<Button>("btnPrint").IsVisible = isPrint;
                        Form.FindControl<Button>("btnPrint").Width = 65;
                    }
                    // Export and distributing reports on the grid follow the same print right, but
                    // only when the control named "grid" is an XWGrid.
                    if (Form.FindControl("grid") as XWGrid != null)
                    {
                        (Form.FindControl("grid") as XWGrid).AllowExport = isPrint;
                        (Form.FindControl("grid") as XWGrid).AllowDistributingReport = isPrint;
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// 设置查询标签
        /// </summary>
        protected virtual void SetQueryLabel()
        {

        }

        #region 工具按钮
        /// <summary>
        /// 点击筛选条件按钮
        /// </summary>
        internal virtual void BtnQueryConditonClick(object sender, EventArgs e)
        {
            ReportQueryCondition queryCondition = new ReportQueryCondition(basicParams);
            Condition condition = GetQueryCondition(queryCondition);
            BaseQueryFormAction queryForm = new BaseQueryFormAction(condition);
            queryForm.Form.ShowModal();
            queryForm.Form.Ok += (sender1, e1) =>
            {
                // Each key returned by the dialog overwrites the same key in queryParams; keys the
                // dialog does not return keep their old values.
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                // basicParams is rebuilt before the label is redrawn and the grid refreshed, so
                // both use the new filter.
                SetBasicParams();
                SetQueryLabel();
                AfterQueryConditonClick();
            };
        }
        /// <summary>
        /// 获取统计明细单据的查询条件
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected virtual Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Subclasses must override this, otherwise opening the filter dialog throws.
            throw new Exception("请重载GetQueryCondition方法来设置Condition。");
        }
        #endregion

        protected internal void btnClose(object sender, EventArgs e)
        {
            Form.Close();
        }

        #region 资产卡片（表）

        protected virtual void SetBasicParams()
        {
            // basicParams is filled from a clone of queryParams rather than from queryParams
            // itself.
            IHashObject hashObj = queryParams.Clone();
            basicParams.FromHash(hashObj);
        }

        protected virtual void AfterQueryConditonClick()
        {
            // By default a changed filter just reloads the grid.
            RefreshGridData();
        }
        protected virtual void RefreshGridData()
        {
            Form.FindControl<XWGrid>("grid").Pager.Refresh(queryParams);
        }
        #endregion
        #region 加载单据
        /// <summary>
        /// Guards against opening a second voucher while one is still open.
        /// </summary>
        bool canLoadVoucher = true;
        /// <summary>
        /// 加载单据
        /// </summary>
        protected void LoadVoucher(int id)
        {
            if (!canLoadVoucher)
                return;
            // The flag is cleared here and set again only in the close callback, so requests made
            // while the voucher form is open are ignored.
            canLoadVoucher = false;
            CommonFunc.LoadVoucher(id, false, true, true, (voucherForm, closedArgs) => { canLoadVoucher = true; });
        }
        #endregion

        #region IPrintReportInterceptor 成员

        /// <summary>
        /// 读取主表数据。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Design mode needs no data, so nothing is loaded.
            if (e.ExecuteAction == ReportExecuteAction.Design)
            {
                return;
            }
            PrintCommon.LoadPrintMasterData(ref e);
            #region 获取备注

            if (basicParams.queryFields != null && basicParams.queryFields.Count != 0)
            {
                foreach (QueryFields queryFilem in basicParams.queryFields)
                {
                    // Unlabelled fields and time splitters are left out of the printed header.
                    if (string.IsNullOrEmpty(queryFilem.label) || queryFilem.labelQueryType == LabelQueryType.TimeSpliter)
                    {
                        continue;
                    }
                    MasterFieldData fieldData = new MasterFieldData();
                    fieldData.name = queryFilem.label;
                    // The label serves as both the field name and the MasterData key; a repeated
                    // label adds another MasterFields entry but overwrites the MasterData value.
                    fieldData.dataField = fieldData.name;
                    if (queryFilem.labelQueryType == LabelQueryType.DateCob)
                    {
                        // Date-range fields print a period caption built from their value; all
                        // other fields print their display text.
                        fieldData.value = CommonFunc.GetSimplePeriodCaption(queryFilem.value.ToString());
                    }
                    else
                    {
                        fieldData.value = queryFilem.text;
                    }
                    e.MasterFields.Add(fieldData);
                    e.MasterData[fieldData.name] = fieldData.value;
                }
            }
            #endregion
        }

        /// <summary>
        /// 读取旧模式明细表数据。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadOldPrintDetailData(ref e);
        }

        /// <summary>
        /// 读取Carpa报表明细表数据。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadCarpaPrintDetailData(ref e);
        }

        /// <summary>
        /// Master data is loaded first, then details for the active report mode, and only then is
        /// the report run.
        /// </summary>
        public void DoBeforePrint(Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            LoadPrintMasterData(ref e);
            if (e.Sender.IsUsingCarpaReport)
                LoadCarpaPrintDetailData(ref e);
            else
                LoadOldPrintDetailData(ref e);
            e.DoReport();
        }

        public void DoAfterReport(Galbenia.Windows.Controls.BusinessReportInterceptorAfterReportEventArgs e)
        {
        }
        #endregion

        #region IPrintReportCheckRight 成员

        public bool HasPrintRight()
        {
            // Uses the same flag that SetRight used to show or hide printing.
            return powerDetail.Detail[FuncDetailPowers.PrintDetail];
        }

        #endregion
        #region IPrintSetReportName 成员

        /// <summary>
        /// 设定客户端明细表的报表名，重载时用base.SetReportTitle()可默认设为表单的Title。
        /// </summary>
        protected virtual void SetReportTitle(CMReportAction action)
        {
            if (Form != null)
            {
                // With no form the report name is left as it was.
                action.CMReportName = Form.Title;
            }
        }

        public void SetReportName(CMReportAction action)
        {
            // Public interface entry that delegates to the overridable SetReportTitle.
            SetReportTitle(action);
        }
        #endregion
    }
}
