using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.CAManage.Report
{
    public class AcountAnalysisQueryForm : Form
    {
        #region from initialize

        internal HiddenField returnvalue;
        internal HiddenField btypeidlist;
        internal DateEdit date;
        internal XWSelectorEdit edtarea;
        internal CMXWGrid griddate;
        internal CMXWGrid griddanwei;
        internal Button btnSelectAll;
        internal Button btnClearAll;
        internal Button btnOK;
        internal Button btnClose;

        /// <summary>
        /// UI初始化
        /// </summary>
        protected override void InitializeAction()
        {
            this.returnvalue = GetControl<HiddenField>("returnvalue");
            this.btypeidlist = GetControl<HiddenField>("btypeidlist");
            this.date = GetControl<DateEdit>("date");
            this.edtarea = GetControl<XWSelectorEdit>("edtarea");
            this.griddate = GetControl<CMXWGrid>("griddate");
            XWNumberColumn dayColumn = GetControl<XWNumberColumn>("__卍griddate卍xWNumberColumn1");
            this.griddanwei = GetControl<CMXWGrid>("griddanwei");
            MultiSelectColumn selectColumn = GetControl<MultiSelectColumn>("__卍griddanwei卍multiSelectColumn1");
            this.btnSelectAll = GetControl<Button>("btnSelectAll");
            this.btnClearAll = GetControl<Button>("btnClearAll");
            this.btnOK = GetControl<Button>("btnOK");
            this.btnClose = GetControl<Button>("btnClose");

            //事件触发
            AcountAnalysisQueryAction action = this.Action as AcountAnalysisQueryAction;
            this.date.Change += action.DoDateChange;
            this.edtarea.EnterPress += action.DoAreaOnchange;
            this.edtarea.Change += action.DoAreaOnchange;
            this.edtarea.SelectorSelected += action.DoAreaSelected;
            dayColumn.Change += action.DoDayOnChange;
            this.griddanwei.AfterDataBind += action.DoAfterDataBind;
            selectColumn.Change += action.DoSelectOnChange;
            this.btnSelectAll.Click += action.BtnSelectAllClick;
            this.btnClearAll.Click += action.BtnClearAllClick;
            this.btnOK.Click += action.BtnOKClick;
            this.btnClose.Click += action.BtnCloseClick;
        }

        #endregion
    }
}
