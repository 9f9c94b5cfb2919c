/*
 * Dialog that cancels reconciliation for a date range. Initialize fills the start and end boxes
 * either both with iniDate or with checkdate and enddate, records them as the last accepted
 * values, and notes which case applied in isIniDate. The edit handlers accept only ten-character
 * entries, restore the last accepted value otherwise, and clear isIniDate on any edit. OK asks for
 * confirmation. Yes calls CancelCheck with both dates and, once it completes, returns them through
 * retRecords, writes isIniDate back into PageParams and closes with OK; No closes the dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Controls.Primitives;
using Data=Carpa.Collections;
using Com=ClientCommonLibrary.Common;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class CancelCheckAction : PageAction<CancelCheckForm, IndustryTradeServer.GeneralManage.BusinessManage.Proxy.CancelCheckServiceProxy>
    {
        /// <summary>
        /// Last accepted start and end texts, used to restore a box after an entry of the wrong
        /// length.
        /// </summary>
        protected string  beginDate ;
        protected string  endDate ;
        /// <summary>
        /// True only when the dialog opened with iniDate and neither date has been edited since.
        /// </summary>
        private  bool  isIniDate = false  ;
        public CancelCheckAction(CancelCheckForm form) : base(form)
        {
        }
        public CancelCheckAction()
        {
        }
        protected override CancelCheckForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<CancelCheckForm>("GeneralManage/BusinessManage/CancelCheck.gaml");
        }
        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
            if (this.PageParams.GetValue<bool>("isIniDate") == true)
            {
                // The chained assignment puts iniDate in the box and in the stored value at once;
                // the end date gets the same text.
                this.beginDate = this.Form.checkdate.Text = this.PageParams.GetValue<string>("iniDate");
                this.endDate = this.Form.enddate.Text = this.PageParams.GetValue<string>("iniDate");
                this.isIniDate = true;
            }
            else
            {
                this.beginDate = this.Form.checkdate.Text = this.PageParams.GetValue<string>("checkdate");
                this.endDate = this.Form.enddate.Text = this.PageParams.GetValue<string>("enddate");
            }
        }
        #endregion
        #region 取消按钮的点击事件
        internal void OnBtnCancelClick(object sender, System.EventArgs e)
        {
              this.Form.Close();
        }
        #endregion
        #region 记帐按钮的点击事件
        internal void OnOKClick(object sender, System.EventArgs e)
        {
            Data.HashObject param = new Carpa.Collections.HashObject();
            // The dates are read when OK is clicked, before the question is asked, so the request
            // uses those texts.
            param["enddate"] = this.Form.enddate.Text;
            param["checkdate"] = this.Form.checkdate.Text;
            // The reply index follows the button array: 0 is yes, 1 is no.
            Galbenia.Windows.Common.MessageBox.Ask("注意。取消对账后不可恢复，只能重新对账，继续吗？", new string[] { " 是 ", " 否 " }
                                            , delegate(int ret)
                                            { switch (ret)
                                              { case 0:
                                                      this.Service.CancelCheck(param, delegate()
                                                                 { 
                                                                    // 用于返回父窗口的对象
                                                                     this.Form.retRecords.Value = param;
                                                                     // 用于返回父窗口的标志，指示是否需要修改时间
                                                                     this.PageParams["isIniDate"] = this.isIniDate;
                                                                     this.Form.DoOk();
                                                                  });
                                                     break;
                                                case  1:
                                                    this.Form.Close();
                                                     break ;
                 }});
        }
        #endregion
        #region 开始时间编辑框的事件
        internal void OnCheckChange(object sender, System.EventArgs e)
        {
            // Only a ten-character trimmed entry is accepted; a shorter or longer text is replaced
            // by the previous accepted start date.
            if (this.Form.checkdate.Text.Trim().Length == 10)
            {
                  beginDate= this.Form.checkdate.Text;
            }
            else
            {
                  this.Form.checkdate.Text = beginDate;
            }
            // Cleared even when the entry was rejected and restored, so the caller is told the
            // initial date no longer applies.
            this.isIniDate = false  ;
        }
        #endregion
        #region 结束时间编辑框的事件
        internal void OnEndChange(object sender, System.EventArgs e)
        {
            // Same rule as the start date: an entry whose trimmed text is not ten characters is
            // replaced by the previous accepted end date.
            if (this.Form.enddate.Text.Trim().Length == 10)
            {
                  endDate= this.Form.enddate.Text;
            }
            else
            {
                  this.Form.enddate.Text = endDate;
            }
            this.isIniDate = false  ;
        }
        #endregion
    }
}
