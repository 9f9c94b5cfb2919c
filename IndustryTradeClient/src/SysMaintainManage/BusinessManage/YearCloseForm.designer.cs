using Galbenia.Windows.Controls;
using System;
using System.Windows;
namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class YearCloseForm : Form
    {
        //CarpaDesignerExcludeStart
        internal HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable title;
        internal VPanel Check;
        internal PageControl pgMain;
        internal HPanel pnlCalcCost;
        internal Label lblCalcCost;
        internal Image imgCalcCost;
        internal HPanel index1;
        internal Label name1;
        internal Image image1;
        internal HPanel index2;
        internal Label name2;
        internal Image image2;
        internal VSpacer space1;
        internal HPanel index3;
        internal Label name3;
        internal Image image3;
        internal DropDownEdit ddlApp;
        internal DropDownEdit ddlTast;
        internal DropDownEdit ddlInfo;
        internal DropDownEdit ddlCalendar;
        internal VPanel backup;
        internal TextEdit inputFilerName;
        internal VPanel yearClose;
        internal VPanel newName;
        internal TextEdit inputName;
        internal Button btnHelp;
        internal Button btnCheck;
        internal Button btnLast;
        internal Button btnNext;
        internal CloseButton btnCancel1;
        /// <summary>
        /// 获取各个控件对象；
        /// </summary>
        protected override void InitializeAction()
        {
            queryParams = GetControl<HiddenField>("queryParams");
            title = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("title");
            Check = GetControl<VPanel>("Check");
            pgMain = GetControl<PageControl>("pgMain");
            pnlCalcCost = GetControl<HPanel>("pnlCalcCost");
            lblCalcCost = GetControl<Label>("lblCalcCost");
            imgCalcCost = GetControl<Image>("imgCalcCost");
            index1 = GetControl<HPanel>("index1");
            name1 = GetControl<Label>("name1");
            image1 = GetControl<Image>("image1");
            index2 = GetControl<HPanel>("index2");
            name2 = GetControl<Label>("name2");
            image2 = GetControl<Image>("image2");
            space1 = GetControl<VSpacer>("space1");
            index3 = GetControl<HPanel>("index3");
            name3 = GetControl<Label>("name3");
            image3 = GetControl<Image>("image3");
            ddlApp = GetControl<DropDownEdit>("ddlApp");
            ddlTast = GetControl<DropDownEdit>("ddlTast");
            ddlInfo = GetControl<DropDownEdit>("ddlInfo");
            ddlCalendar = GetControl<DropDownEdit>("ddlCalendar");
            backup = GetControl<VPanel>("backup");
            inputFilerName = GetControl<TextEdit>("inputFilerName");
            yearClose = GetControl<VPanel>("yearClose");
            newName = GetControl<VPanel>("newName");
            inputName = GetControl<TextEdit>("inputName");
            btnHelp = GetControl<Button>("btnHelp");
            btnCheck = GetControl<Button>("btnCheck");
            btnLast = GetControl<Button>("btnLast");
            btnNext = GetControl<Button>("btnNext");
            btnCancel1 = GetControl<CloseButton>("btnCancel1");
            YearCloseAction action = (YearCloseAction)Action;
            Closing += action.DoClosing;
            btnHelp.Click += action.HClick;
            btnCheck.Click += action.BtnCheck;
            btnLast.Click += action.BtnLastClick;
            btnNext.Click += action.BtnNextClick;
            btnCancel1.Click += action.BtnCancelClick;
        }
        //CarpaDesignerExcludeEnd
    }
}
