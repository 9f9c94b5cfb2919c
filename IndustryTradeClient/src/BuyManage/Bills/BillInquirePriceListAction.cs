/*
 * Lists quote and inquiry price records and opens BillInquirePriceAUAction to create or change
 * one. It also deletes a whole record and clears out expired records. SetRight reads the
 * powerdetail value from queryParams and uses it to control the print, export, new, delete, modify
 * and tidy buttons. It also sets isallowupdate, which decides whether a row double-click opens the
 * editor. Every change is followed by a grid refresh with the same queryParams. After a
 * modification, the edited record is reselected by vchcode. An upper quantity of zero is displayed
 * as "+∞".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using CommonClient.Report;
using Galbenia.Windows.Controls;
using IndustryTradeServer.BuyManage.Bills.Proxy;
using Galbenia.Windows.Common;
using Carpa.Net;
using CommonClient.BaseTypeInfo;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.CommonBox;
using Grasp.IndustryTrade.Controls;
using CarpaControls = Galbenia.Windows.Controls;
using MessageBox = Galbenia.Windows.Common.MessageBox;
using CommonClient;
namespace IndustryTradeClient.BuyManage.Bills
{
    /// <summary>
    /// 报价（询价）单列表。
    /// </summary>
    public  class BillInquirePriceListAction : BaseReportAction<BillInquirePriceListForm, BillInquirePriceListServiceProxy>
    {
        /// <summary>
        /// 无穷大。
        /// </summary>
        private const string Positive_Infinity = "+∞";

        #region 初始化
        /// <summary>
        /// 初始化。
        /// </summary>
        public override void Initialize ()
		{
            base.Initialize();

        }

        protected override void InitDefaultShowCaptions()
        {
            // These captions and base-info fields are the columns shown by default on the report.
            defaultShowCaptions.Add("数量下限");
            defaultShowCaptions.Add("数量上限");
            defaultShowCaptions.Add("单价");
            defaultShowCaptions.Add("税率");
            defaultShowCaptions.Add("含税单价");
            defaultShowCaptions.Add("生效日期");
            defaultShowCaptions.Add("失效日期");
            defaultShowCaptions.Add("询价人");
            defaultShowCaptions.Add("摘要");

            defaultShowBaseInfoFields.Add("bvtypeid");
            defaultShowBaseInfoFields.Add("ptypeid");
        }

        public override void SetRight()
        {
            PowerDetailRelations powerDetail = new PowerDetailRelations();
            // When queryParams is null, nothing is changed: the buttons keep their form defaults
            // and isallowupdate stays false.
            if (queryParams != null)
            {
                powerDetail = CommonFunc.GetDetailLimit(queryParams.GetValue<string>("powerdetail", ""));

                bool AllowPrint = powerDetail.Detail[FuncDetailPowers.PRINT];

                // One PRINT permission controls the print button, grid export and distributed
                // reports together.
                this.Form.FindControl<CMToolPrintButton>("btnPrint").IsVisible = AllowPrint;

                this.Form.grid.AllowExport = AllowPrint;
                this.Form.grid.AllowDistributingReport = AllowPrint;

                this.Form.btnNew.IsVisible = powerDetail.Detail[FuncDetailPowers.ADD];
                this.Form.btnDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.DEL];
                this.Form.btnModify.IsVisible = powerDetail.Detail[FuncDetailPowers.MODIFY];

                this.Form.btnTidy.IsVisible = powerDetail.Detail[FuncDetailPowers.CLEAR];

                // Row double-click depends on this, so a user without MODIFY permission cannot
                // open the editor that way.
                isallowupdate = powerDetail.Detail[FuncDetailPowers.MODIFY];
            }
         
        }
        

        
        #endregion

        #region 方法

        #region 顶部菜单

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnQueryClick(object sender, EventArgs e)
        {
            BtnQueryConditonClick(sender, e);
        }


        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void btnRefreshClick1(object sender, EventArgs e)
        {
            BeforeResfreshClick();
            RefreshGridData();
        }


        /// <summary>
        /// 新单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnNewClick(object sender, EventArgs e)
        {
            BillInquirePriceAUAction addNew = new BillInquirePriceAUAction();
            // New records open in mode "A" with vchcode -1.
            addNew.PageParams["cMode"] = "A";
            addNew.PageParams["vchcode"]=-1;
            addNew.PageParams["powerdetail"] = queryParams.GetValue<string>("powerdetail", "");
            addNew.OnDataUpdate += (canUpdate) =>
            {
                this.Form.grid.Pager.Refresh(queryParams);
            };

            addNew.ExecuteModal();
        }


        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnModifyClick(object sender, EventArgs e)
        {
            if (this.Form.grid.SelectedRowData == null) return;//如果未选择单据，则退出
            // The vchcode is read before the asynchronous check, and it is used later to reselect
            // the row after the refresh.
            int vchcode = Form.grid.SelectedRowData.GetValue<int>("vchcode");//获取选择的单号

            // The editor opens only when the service returns true. Otherwise the user is told the
            // record was deleted by someone else, and the list is reloaded.
            Service.CheckIsDeleteInx(vchcode, delegate(bool ok)
            {
                if (ok)
                {
                    BillInquirePriceAUAction modify = new BillInquirePriceAUAction();
                    modify.PageParams["cMode"] = "M";
                    // The editor receives vchcode as a string here, while the check above used the
                    // integer value.
                    modify.PageParams["vchcode"] = this.Form.grid.SelectedRowData.GetValue<string>("vchcode");
                    modify.PageParams["powerdetail"] = queryParams.GetValue<string>("powerdetail", "");
                    modify.OnDataUpdate += (canUpdate) =>
                    {
                        // The selection is restored in the refresh callback by matching vchcode
                        // against the reloaded rows.
                        this.Form.grid.Pager.Refresh(queryParams, () =>
                        {
                            for (int i = 0; i < this.Form.grid.RowCount - 1; i++)
                            {
                                if (Form.grid.GetRowData(i).GetValue<int>("vchcode") == vchcode)
                                {
                                    this.Form.grid.SelectedRowIndex = i;
                                    break;
                                }
                            }
                        });


                    };
                    modify.ExecuteModal();
                }
                else
                {
                    MessageBox.Show("该单据已经被其他用户删除，请检查。", () =>
                    {
                         this.Form.grid.Pager.Refresh(queryParams);
                    });
                }
            });
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnDeleteClick(object sender, EventArgs e)
        {
            if (this.Form.grid.SelectedRowData == null) return;//如果未选择单据，则退出
            MessageBox.Confirm("是否确定删除整张询价单？", delegate(bool ok)
            {
                if (ok)
                {
                    // The list is refreshed only when the delete returns true. A false result
                    // leaves the grid as it was, with no message.
                    Service.DeleteByVchCode(AppUtils.ToInt32(this.Form.grid.SelectedRowData["vchcode"].ToString()),result =>{
                        if(result==true){
                            MessageBox.Show("删除成功！");
                            this.Form.grid.Pager.Refresh(queryParams);
                        }
                    }
                      
                        
                        );
                   
                }
            });
        }

        /// <summary>
        /// 获取查询条件
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.InQuirePriceSearch();
        }

        #endregion

        /// <summary>
        /// 清理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnTidyClick(object sender, EventArgs e)
        {
            // Does nothing on an empty grid.
            if (this.Form.grid.DataSource.Count == 0) return;
            // Today's date is formatted as year-month-day, shown in the prompt and sent to the
            // server as the date for clearing expired records.
            string systemdate = (DateTime.Today).ToString("yyyy-MM-dd");
            MessageBox.Confirm("当前系统时间是"+systemdate+",是否要对失效的询价记录进行清理？", delegate(bool ok)
            {
                if (ok)
                {
                    Service.DeleteByTidy(systemdate, result => {
                        if (result == true ) { 
                           
                            // The refresh runs after the success message is closed.
                            MessageBox.Show("清理成功！",()=> {
                                this.Form.grid.Pager.Refresh(queryParams);
                            });
                        }
                    });
                }
            });

        }

        #region 声明变量
        /// <summary>
        /// Set only by SetRight. It gates DoRowDoubleClick.
        /// </summary>
        public bool isallowupdate;

        #endregion

        /// <summary>
        /// 行双击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            if (!isallowupdate)
            {  
                return;
            }
            DobtnModifyClick(sender, e);
        }

        /// <summary>
        /// Help
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("单据处理/询价表");
        }

        /// <summary>
        /// 关闭按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }



        internal void DoQtyUpGetText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            // Empty placeholder rows are skipped, so they don't show "+∞".
            if (this.Form.grid.IsEmptyRow(e.RowIndex)) return;
            // An upper quantity that converts to 0 is displayed as Positive_Infinity. Any other
            // value keeps its normal text.
            if (Func.StringToQty(e.Value) == 0)
                e.Text = Positive_Infinity;
        }

        #endregion

        #region 构造函数

        public BillInquirePriceListAction(BillInquirePriceListForm form)
            : base(form)
        {
        }

        public BillInquirePriceListAction()
        {
        }

        protected override BillInquirePriceListForm CreateForm()
        {
            return GamlReader.LoadForm<BillInquirePriceListForm>("BuyManage/Bills/BillInquirePriceList.gaml");
        }

        #endregion
    };
}
