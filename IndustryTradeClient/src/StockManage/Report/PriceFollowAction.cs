/*
 * Maintains price-follow records, one per business-unit and goods pair, shown with recent purchase
 * price, recent sale price and discount rate. Add, modify and both delete paths first stop when
 * the account set is not a formal one. Add and modify open PriceFollowEditAction modally and
 * refresh the grid on Ok. Both delete paths end in DeletePriceFollowData with a BTypeId/PTypeId
 * filter, and class-wide deletes put "%" in one of the two keys. Before acting, the server is
 * asked whether the affected records still exist.
 */
using System;
using System.ComponentModel;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.CommonBox;
using IndustryTradeServer.StockManage.Report.Proxy;
using Carpa.Net;

namespace IndustryTradeClient.StockManage.Report
{
    //价格跟踪功能的Action类
    public class PriceFollowAction : BaseReportAction<PriceFollowForm, PriceFollowServiceProxy>
    {
        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void InitDefaultShowCaptions()
        {
            // Sets the columns and base-info fields shown by default.
            defaultShowCaptions.Add("最近采购价");
            defaultShowCaptions.Add("最近售价");
            defaultShowCaptions.Add("折扣率");
            defaultShowBaseInfoFields.Add("btypeid");
            defaultShowBaseInfoFields.Add("ptypeid");
        }

        #endregion

        /// <summary>
        /// 在公共查询窗口的查询时使用
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {

            return queryCondition.PriceFollowCondition();
        }

        #region 单据操作
        /// <summary>
        /// 判断是否被删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private bool IsDeleted(int id)
        {
            return Service.CheckDeleted(id);
        }

        #endregion

        #region 修改
        /// <summary>
        /// 修改按钮事件
        /// </summary>
        internal void DoUpdate(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (grid.SelectedRowData == null) return;
            //记录数据列在grid中的位置
            int rowindex = Form.grid.SelectedRowIndex;

            var editaction = new PriceFollowEditAction();
            IHashObject dataRow = grid.SelectedRowData;

            //检查网工界面中的往来单位/存货类别是否存在
            UIUtils.CheckError(Service.CheckBaseType("btype", dataRow.GetValue<string>("btypeid")), "该往来单位已被删除或分类，请重新选择。");
            UIUtils.CheckError(Service.CheckBaseType("ptype", dataRow.GetValue<string>("ptypeid")), "该存货已被删除或分类，请重新选择。");

            UIUtils.CheckError(IsDeleted(grid.SelectedRowData.GetValue<int>("id")), "该记录已被删除，请刷新数据后重新操作。");
            // "modify" tells the edit page to load the existing pair named by ptypeid and btypeid.
            // DoAdd sends "new" with no pair.
            editaction.PageParams["edittype"] = "modify";
            editaction.PageParams["ptypeid"] = dataRow.GetValue<string>("ptypeid");
            editaction.PageParams["btypeid"] = dataRow.GetValue<string>("btypeid");
            editaction.Form.ShowModal();
            // The refresh passes null as its parameters and restores the saved row index in its
            // completion callback.
            editaction.Form.Ok += (sender1, e1) => Form.grid.Pager.Refresh(null, () =>
            {
                //定位记录
                Form.grid.SelectedRowIndex = rowindex;
            });

        }
        #endregion

        #region 增加
        /// <summary>
        /// 增加按钮事件
        /// </summary>
        internal void DoAdd(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            var editaction = new PriceFollowEditAction();
            editaction.PageParams["edittype"] = "new";

            editaction.Form.ShowModal();
            // On Ok after adding, the plain Refresh below reloads the grid without restoring any
            // selection.
            editaction.Form.Ok += Refresh;
        }

        #endregion

        private void Refresh(object sender, EventArgs e)
        {
            Form.grid.Pager.Refresh();
        }

        #region 单行删除
        /// <summary>
        /// 删除按钮事件（本功能专用）
        /// </summary>
        internal void DoDelete(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.SelectedRowData == null) return;   //没有行

            UIUtils.CheckError(IsDeleted(grid.SelectedRowData.GetValue<int>("id")), "该记录已被删除，请刷新数据后重新操作。");
            int clienttype = Form.grid.SelectedRowData.GetValue<int>("clienttype");
            // The row is captured before confirmation, so the delete uses the pair that was
            // selected when the button was clicked.
            IHashObject choicerow = Form.grid.SelectedRowData;

            MessageBox.ConfirmOk("请确认是否删除你选中的记录？", () =>
            {
                var filter = new HashObject();
                filter["BTypeId"] = choicerow["btypeid"];
                filter["PTypeId"] = choicerow["ptypeid"];

                DeletePriceFollowData(filter);
            }
            );

        }
        #endregion

        #region 按照分类删除
        /// <summary>
        /// 删除按钮事件（本功能专用）
        /// </summary>
        internal void DoDeleteType(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.SelectedRowData == null) return;

            // Every row in the grid is checked against the server. The message uses i + 1, so the
            // first row is reported as row 1.
            for (int i = 0; i < grid.RecordCount; i++)
                UIUtils.CheckError(IsDeleted(grid.GetRowData(i).GetValue<int>("id")), string.Format("第{0}行数据已被删除，请刷新数据后重新操作。", i + 1));

            //---选择删除类型
            var queryform = new MultiRadioBoxAction(new[] { "删除存货类", "删除往来单位类" });
            queryform.PageParams["title"] = "请选择删除方式";
            queryform.ExecuteModal();
            // DeleteType reads the chosen option from the dialog when Ok is pressed.
            queryform.Form.Ok += DeleteType;

        }
        //按类别删除
        internal void DeleteType(object sender, CancelEventArgs e)
        {
            // The sender is the dialog form. 0 deletes the goods class and 1 deletes the
            // business-unit class. Any other value does nothing.
            int result = (sender as Form).PageParams.GetValue<int>("result");

            var obj = new HashObject();

            var choicerow = Form.grid.SelectedRowData;

            if (result == 0)
            {
                string pfullname = Form.grid.SelectedRowData.GetValue<string>("pfullname");

                MessageBox.ConfirmOk("是否确认删除【" + pfullname + "】这一类存货？"
                    , () =>
                    {
                        // For the goods class, the business-unit key is "%" and the goods key
                        // comes from the selected row.
                        obj["BTypeId"] = "%";
                        obj["PTypeId"] = choicerow["ptypeid"];
                        DeletePriceFollowData(obj);

                     }
                );

            }
            if (result == 1)
            {
                string bfullname = Form.grid.SelectedRowData.GetValue<string>("bfullname");

                MessageBox.ConfirmOk("是否确认删除【" + bfullname + "】这一类往来单位？"
                 , () =>
                 {
                     obj["BTypeId"] = choicerow["btypeid"];
                     obj["PTypeId"] = "%";
                     DeletePriceFollowData(obj);

                 });
            }
        }


        internal void DeletePriceFollowData(HashObject hs)
        {
            // On success the grid is reloaded, and the returned int is not used.
            Service.DeletePriceFollowData(hs, new WebServiceSucceedEventHandler<int>(result =>
            {
                Form.grid.Pager.Refresh();

            }));
        }
        #endregion


        /// <summary>
        /// 帮助
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/价格跟踪", false);
        }
        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            // A double-click edits only while the update button is visible, so a hidden button
            // also disables this shortcut.
            if (Form.btnUpdate.IsVisible)
                DoUpdate(sender, e);
        }
        #region 基础构造
        //用于代码生成器
        public PriceFollowAction(PriceFollowForm form) : base(form) { }

        //无参构造
        public PriceFollowAction()
        {

        }
        #endregion

        protected override PriceFollowForm CreateForm()
        {
            return GamlReader.LoadForm<PriceFollowForm>("StockManage/Report/PriceFollow.gaml");
        }
    }
}
