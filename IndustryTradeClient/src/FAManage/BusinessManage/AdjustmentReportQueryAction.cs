/*
 * Drives a query dialog that collects an account range, a foreign currency and a period range for
 * an adjustment report. It reads its starting values from PageParams and writes the confirmed
 * choices back into the same PageParams. Initialize configures both account selectors and then
 * calls IniQuery to fill the controls. DobtnOkClick validates the periods, re-checks the currency
 * with the server, stores the values and hands control to Form.DoOk, while DobtnCloseClick just
 * closes.
 */
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using System;
using Galbenia.Windows.Gaml;
using System.Collections.Generic;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class AdjustmentReportQueryAction : PageAction<AdjustmentReportQueryForm, AdjustmentReportQueryServiceProxy>
    {
        public override void Initialize()
        {
            // Base initialization runs first so Form is ready before its selector parameters are
            // set; both account editors get identical selector settings.
            base.Initialize();
            Form.edtAtypeBegin.SelectorPageParams["AddType"] = true;//添加所有类型
            Form.edtAtypeBegin.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.ShowAll, BaseSelectOption.ShowNoUser };//选择所有科目
            Form.edtAtypeBegin.SelectorPageParams["OnlyShowUsercode"] = true;//只显示末级
            Form.edtAtypeEnd.SelectorPageParams["AddType"] = true;//添加所有类型
            Form.edtAtypeEnd.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.ShowAll, BaseSelectOption.ShowNoUser };//选择所有科目
            Form.edtAtypeEnd.SelectorPageParams["OnlyShowUsercode"] = true;//只显示末级
            IniQuery();
        }
        /// <summary>
        /// 初始化查询条件
        /// </summary>
        private void IniQuery()
        {
            this.Form.edtAtypeBegin.Value = base.PageParams.GetValue<string>("BeginAtypeId", "");
            this.Form.edtAtypeEnd.Value = base.PageParams.GetValue<string>("EndAtypeId", "");
            // ForeignId is read as an int only to decide whether a currency was chosen; zero or a
            // missing key leaves the currency editor blank instead of showing an id.
            int id = AppUtils.ToInt32(base.PageParams.GetValue<int>("ForeignId", 0));
            if (id > 0)
                this.Form.edtForeign.Value = base.PageParams.GetValue<string>("ForeignId", "");
            else
                this.Form.edtForeign.Value = "";
            //优化页面加载速度
            this.Form.Dispatcher.BeginInvoke(() =>
            {
                this.Form.edtAtypeBegin.Text = base.PageParams.GetValue<string>("BeginAtypeCode", "");
                this.Form.edtAtypeEnd.Text = base.PageParams.GetValue<string>("EndAtypeCode", "");
                this.Form.edtForeign.Text = base.PageParams.GetValue<string>("ForeignName", "");
            });
            // A period of "0" means none was chosen; DobtnOkClick treats any value of zero or
            // below as the current period.
            this.Form.cmbBeginPeriod.Value = base.PageParams.GetValue<string>("BeginPeriod", "0");
            this.Form.cmbEndPeriod.Value = base.PageParams.GetValue<string>("EndPeriod", "0");
        }
        /// <summary>
        /// 确认按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [Publish(PublishTo.ClientAndForms, "DobtnOkClick")]
        internal void DobtnOkClick(object sender, EventArgs e)
        {
            int BeginPeriod = AppUtils.ToInt32(this.Form.cmbBeginPeriod.Value);
            int EndPeriod = AppUtils.ToInt32(this.Form.cmbEndPeriod.Value);
            // Example: begin 0, end 3 and CurrPeriod 5 give begin 5 and end 3, so the check below
            // rejects the range.
            BeginPeriod = BeginPeriod <= 0 ? AppUtils.ToInt32(this.ServerContext["CurrPeriod"]) : BeginPeriod;
            EndPeriod = EndPeriod <= 0 ? AppUtils.ToInt32(this.ServerContext["CurrPeriod"]) : EndPeriod;
            UIUtils.CheckError(BeginPeriod > EndPeriod, "开始期间不能大于结束期间。");
            base.PageParams["BeginAtypeId"] = this.Form.edtAtypeBegin.Value.ToString();
            base.PageParams["BeginAtypeCode"] = this.Form.edtAtypeBegin.Text;
            base.PageParams["EndAtypeId"] = this.Form.edtAtypeEnd.Value.ToString();
            base.PageParams["EndAtypeCode"] = this.Form.edtAtypeEnd.Text;
            // The server lookup decides what is stored: a currency it finds keeps this id with the
            // server's name, otherwise id 0 and an empty name are saved.
            int ForeignId = AppUtils.ToInt32(this.Form.edtForeign.Value);
            //为了防止用户把外币直接删除了，需要在校验一遍有效性。
            var foreignInfo = this.Service.GetForeignInfo(ForeignId);
            if (foreignInfo != null)
            {
                base.PageParams["ForeignId"] = ForeignId;
                base.PageParams["ForeignName"] = foreignInfo.GetValue<string>("foreignname");
            }
            else
            {
                base.PageParams["ForeignId"] = 0;
                base.PageParams["ForeignName"] = "";
            }
            // The raw combo values are stored, not the defaulted ones above, so a 0 stays 0 and
            // IniQuery shows it again next time.
            base.PageParams["BeginPeriod"] = AppUtils.ToInt32(this.Form.cmbBeginPeriod.Value);
            base.PageParams["EndPeriod"] = AppUtils.ToInt32(this.Form.cmbEndPeriod.Value);
            // DoOk runs only after all PageParams are written, so the confirmation sees the new
            // values.
            this.Form.DoOk();
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [Publish(PublishTo.ClientAndForms, "DobtnCloseClick")]
        internal void DobtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }
        public AdjustmentReportQueryAction(AdjustmentReportQueryForm form) : base(form)
        {
        }
        public AdjustmentReportQueryAction()
        {
        }
        protected override AdjustmentReportQueryForm CreateForm()
        {
            // Supplies the form by loading its GAML layout.
            return GamlReader.LoadForm<AdjustmentReportQueryForm>("FAManage/BusinessManage/AdjustmentReportQuery.gaml");
        }
    }
}
