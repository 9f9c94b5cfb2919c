/*
 * Shared base for the come-and-go detail reports. Initialize reads the CheckAccount flag, puts
 * four amount and quantity columns in needRedCol and shows the current condition string. The query
 * dialog receives a clone of queryParams. On Ok, its parameters are merged back, basicParams is
 * rebuilt, and page-supplied query fields of any missing kind are appended; the condition text is
 * then regenerated and AfterQueryConditonClick runs. Ticking the reconciliation column sends the
 * selected voucher to the service's DuiZhang call, and the callback then sets that row's tick.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient;
using IndustryTradeServer.CAManage.Report.Proxy;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Report;
using CommonClient.Bills;

namespace IndustryTradeClient.CAManage.Report
{
    /// <summary>
    /// 列表 表单
    /// </summary>
    /// <typeparam name="TForm"></typeparam>
    public abstract class CSComeAndGoDetailBaseAction<TForm, TService> : DetailReportParentAction<TForm, TService>, IPrintSetReportName
        where TForm : Galbenia.Windows.Controls.Form
        where TService : CSComeAndGoDetailBaseServiceProxy
    {
        /// <summary>
        /// cmode 查询方式G往来单位S业务往来单位
        /// </summary>
        protected string cmode;
        /// <summary>
        /// 是否对账
        /// </summary>
        protected bool CheckAccount;
        /// <summary>
        /// filter查询条件显示框使用
        /// </summary>
        private List<QueryFields> queryField = new List<QueryFields>();

        /// <summary>
        /// 辅助核算查询基类
        /// </summary>
        /// <param name="form"></param>
        public CSComeAndGoDetailBaseAction(TForm form)
            : base(form)
        {
        }

        public CSComeAndGoDetailBaseAction() { }

        #region Base Action Method

        public override void Initialize()
        {
            base.Initialize();
            // CheckAccount is false when the page was opened without that parameter.
            this.CheckAccount = base.PageParams.GetValue<bool>("CheckAccount", false);
            this.needRedCol = new List<string>() { "atotal", "dtotal", "qty", "qtyother" };
            this.lblCondition.Text = this.basicParams.QueryParamStr;
        }

        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            // A double-click reuses the base class's view-bill handler.
            this.BtnViewBillClick(sender, e);
        }

        #endregion

        #region 查询关联

        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            
            CSComeAndGoDetailBaseAction<TForm, TService>.QueryConditionHandler handler = new CSComeAndGoDetailBaseAction<TForm, TService>.QueryConditionHandler();
            handler.owner = this;
            // If BeforeQueryConditonClick returns false, the dialog is never created or shown.
            if (!this.BeforeQueryConditonClick()) return;
            handler.queryForm = new CSComeAndGoDetailQueryCondAction();
            //将查询条件传值
            handler.queryForm.Form.PageParams = this.queryParams.Clone();
            handler.queryForm.Form.ShowModal();
            handler.queryForm.Form.Ok += new EventHandler<CancelEventArgs>(handler.OnQueryOk);
        }

        #endregion

        #region 刷新数据

        internal void DoDuiZhangSaveOnChange(object sender, ColumnChangeEventArgs e)
        {
            String dbname;
            int vchType;
            int vchCode;
            int dlyOrder;
            int usedType;
            CSComeAndGoDetailBaseAction<TForm, TService>.DuiZhangHandler handler = new CSComeAndGoDetailBaseAction<TForm, TService>.DuiZhangHandler();
            handler.owner = this;
            // The row index is captured now, so the callback updates this row even if the
            // selection moves before the service replies.
            handler.index = this.grid.SelectedRowIndex;
            dbname = this.grid.SelectedRowData.GetValue<string>("dbname");
	        vchType = this.grid.SelectedRowData.GetValue<int>("vchtype");
	        vchCode = this.grid.SelectedRowData.GetValue<int>("vchcode");
	        dlyOrder = this.grid.SelectedRowData.GetValue<int>("dlyorder");
	        usedType = this.grid.SelectedRowData.GetValue<int>("usedtype");
            // A row is unticked and not sent if it has no dbname, a non-positive vchtype or
            // vchcode, or usedtype -1.
            if (string.IsNullOrEmpty(dbname) || vchType <= 0 || vchCode <= 0 || usedType ==-1)
            {
                //权限允许打勾,但单据不能引用
                this.grid.SetRowSelected(handler.index, false);
                return;
            }
            //由于vchCode不是唯一的，必须考虑dbname
            handler.wldz = this.grid.SelectedRowData.GetValue<int>("wldz");
            var currRowData = this.grid.SelectedRowData;
            // wldz is read before the call and stored in the handler. The row's tick after the
            // call follows that stored value.
            this.Service.DuiZhang(dbname, handler.wldz, vchType, vchCode, this.grid.SelectedRowData.GetValue<int>("usedtype"),dlyOrder, handler.OnDuiZhangSaved);

        }

        #endregion

        #region 查看单据

        internal void BtnViewBill1Click(object sender, EventArgs e)
        {
            IHashObject hash = new HashObject();
            hash = this.grid.SelectedRowData;
            if (hash == null) return;
            // Both the vchcode and vchtype keys must exist and hold positive values before the
            // pair is handed to BillInterFace.AllLoadBill.
            if (!hash.ContainsKey("vchcode") || !hash.ContainsKey("vchtype")) return;

            int vchCode = AppUtils.ToInt32(hash.GetValue<int>("vchcode"));
            int vchType = AppUtils.ToInt32(hash.GetValue<int>("vchtype"));
            if (vchCode <= 0 || vchType <= 0) return;
            var getParams = new FunParams();
            getParams.vchcode = vchCode;
            getParams.vchtype = vchType;
            var api = new BillInterFace();
            api.AllLoadBill(getParams);
        }

        #endregion

        private sealed class QueryConditionHandler
        {
            public CSComeAndGoDetailQueryCondAction queryForm;
            public CSComeAndGoDetailBaseAction<TForm, TService> owner;

            public void OnQueryOk(object sender, CancelEventArgs e)
            {
                // Every key returned by the dialog overwrites the owner's queryParams entry, and
                // SetBasicParams then rebuilds basicParams from them.
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    owner.queryParams[key] = queryForm.Form.PageParams[key];
                }
                owner.SetBasicParams();
                owner.queryField = (List<QueryFields>)owner.PageParams["queryFields"];
                if (owner.queryField != null)
                {
                    // A page field is appended only when no existing field has the same
                    // labelQueryType. For example, if basicParams holds BeginDate and EndDate
                    // fields and the page list holds EndDate and MATCHVALUE fields, only the
                    // MATCHVALUE field is added. The condition string is regenerated only when the
                    // page list is present.
                    for (int i = 0; i < owner.queryField.Count; i++)
                    {
                        bool notExists = true;
                        for (int j = 0; j < owner.basicParams.queryFields.Count; j++)
                        {
                            if (owner.basicParams.queryFields[j].labelQueryType == owner.queryField[i].labelQueryType)
                            {
                                notExists = false;
                                break;
                            }
                        }
                        if (notExists) owner.basicParams.queryFields.Add(owner.queryField[i]);
                    }
                    owner.basicParams.QueryParamStr = CommonFunc.GetQueryCond(owner.basicParams.queryFields);
                }
                owner.AfterQueryConditonClick();
            }
        }

        private sealed class DuiZhangHandler
        {
            public int index;
            public int wldz;
            public CSComeAndGoDetailBaseAction<TForm, TService> owner;

            public void OnDuiZhangSaved(bool result)
            {
                // The row at the stored index is ticked when wldz is 1 and unticked for any other
                // value.
                if (wldz == 1)
                    owner.grid.SetRowSelected(index, true);
                else
                    owner.grid.SetRowSelected(index, false);
            }
        }

    }

}
