using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;
using System;
using Carpa.Collections;

namespace CommonClient.BaseTypeInfo
{
    /// <summary>
    /// 摘要信息表单类
    /// </summary>
    public class SummaryInfoForm : Form
    {
        #region 字段声明
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbltitle;
        internal Galbenia.Windows.Controls.DropDownEdit ddpusercode;
        internal Galbenia.Windows.Controls.TextEdit edtFullName;
        internal Galbenia.Windows.Controls.TextEdit edtUserCode;
        internal Galbenia.Windows.Controls.TextEdit edtNamePY;
        internal Galbenia.Windows.Controls.CheckBox ckbCopy;
        internal Galbenia.Windows.Controls.CheckBox ckbStop;
        internal Galbenia.Windows.Controls.HiddenField hidTypeId;
        internal Galbenia.Windows.Controls.HiddenField hidParid;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal Galbenia.Windows.Controls.Button btnColse;
        #endregion

        #region 界面初始化
        /// <summary>
        /// 划动初始化程序相关变量
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.lbltitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbltitle");
            this.ddpusercode = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddpusercode");
            this.edtFullName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtFullName");
            this.edtUserCode = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtUserCode");
            this.edtNamePY = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtNamePY");
            this.ckbCopy = this.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbCopy");
            this.ckbStop = this.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbStop ");
            this.hidTypeId = this.GetControl<Galbenia.Windows.Controls.HiddenField>("hidTypeId");
            this.hidParid = this.GetControl<Galbenia.Windows.Controls.HiddenField>("hidParid");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnColse = this.GetControl<Galbenia.Windows.Controls.Button>("btnColse");

            #region Event ListItemRendering
            SummaryInfoAction p0 = (SummaryInfoAction)Action;
            (this.ddpusercode).ListItemRendering += p0.OnListItemRendering;
            #endregion
            #region Event LostFocus

            this.edtFullName.LostFocus += p0.DoAbstractLostFocus;
            #endregion

            #region Event Click
            this.btnOK.Click += p0.btnOKClick;
            #endregion
            #region Event Click
            this.btnColse.Click += p0.DoCancel;
            #endregion
        }
        #endregion

    }
}
