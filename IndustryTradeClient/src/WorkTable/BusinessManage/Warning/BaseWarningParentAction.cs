/*
 * Serves as the abstract base for warning report actions. The query dialog is built from a
 * condition that a subclass supplies; its results are merged into queryParams and the grid pager
 * reloads. A double-click opens the bill named by the row's vchtype and vchcode. Sixteen
 * userdefined columns are hidden at run time but stay available in design.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Collections;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Bills;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
    /// <summary>
    /// 预警统计共通类
    /// </summary>
    public abstract class BaseWarningParentAction<TForm, TService> : CommonClient.Report.BaseReportAction<TForm, TService>, IWarningAction
        where TForm : Galbenia.Windows.Controls.Form
        where TService : IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy.BaseWarningParentServiceProxy
    {
        public BaseWarningParentAction()
        {
        }

        public BaseWarningParentAction(TForm form)
            : base(form)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            
        }

        /// <summary>
        /// 打开查询条件对话框
        /// </summary>
        public void ShowQueryCondition()
        {
            // GetQueryCondition returns null in this class, so this check fires with its prompt
            // unless a subclass overrides it.
            Condition condition = GetQueryCondition(new ReportQueryCondition(basicParams));
            UIUtils.CheckError(condition == null, "请先选中预警项目，再进行查询。");

            BaseQueryFormAction queryForm = new BaseQueryFormAction(condition);
            queryForm.Form.ShowModal();
            // The Ok handler copies every key of the dialog's PageParams into queryParams,
            // overwriting any key with the same name.
            queryForm.Form.Ok += (sender1, e1) =>
            {
                //将页面中的参数都转移到主面的查询参数中
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                //重新设置页面参数
                this.SetBasicParams();
                
                // SetBasicParams runs first, and then the pager reloads with the merged
                // queryParams.
                grid.Pager.Refresh(queryParams);
            };

        }

        /// <summary>
        /// This override is empty, so warning reports show no query parameter text.
        /// </summary>
        protected override void ShowQueryParamStr(string queryParamStr)
        {
        }

        /// <summary>
        /// 默认查询条件
        /// </summary>
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            return null;
        }

        protected virtual void DoAfterRowDoubleClick(XWGrid grid)
        {
            // A double-click on an empty row opens nothing.
            if (grid.IsEmptyRow(grid.SelectedRowIndex))
            {
                return;
            }
            IHashObject rowData = grid.SelectedRowData;

            FunParams funParam = new FunParams();
            // vchtype and vchcode are read as integers and passed to AllLoadBill, which loads the
            // bill for that row.
            funParam.vchtype = rowData.GetValue<int>("vchtype");
            funParam.vchcode = rowData.GetValue<int>("vchcode");

            BillInterFace billInterFace = new BillInterFace();
            billInterFace.AllLoadBill(funParam);
        }

        #region 设置自定义列的标题

        /// <summary>
        /// 设置自定义列的标题
        /// </summary>
        protected virtual void SetUserDefinedColumn(CMXWGrid grid)
        {
            string columnname = string.Empty;
            // Column names are built for i from 1 to 16, padded to two digits. For example, 3
            // gives "userdefined03" and 12 gives "userdefined12". Names missing from the grid are
            // skipped. Found columns are hidden but keep DesignVisible set to true.
            for (int i = 1; i <= 16; i++)
            {
                columnname = string.Format("userdefined{0}", i.ToString().PadLeft(2, '0'));

                Column column = grid.FindColumn(columnname);
                if (column == null)
                {
                    continue;
                }
                column.IsVisible = false;
                column.DesignVisible = true;
            }
        }

        #endregion
    }
}
