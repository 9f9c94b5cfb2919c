/*
 * Runs the dialog that chooses what to print from the account books. The radio list sets the mode:
 * items 0 and 1 fill the grid with account subjects from the service, and item 2 shows two fixed
 * rows. Initialize maps the "cMode" page parameter to a radio index, then sets up the buttons, the
 * year list and the grid in that order. In modes 0 and 1, the select button builds an
 * AtypePrintRecord from the chosen row and year and opens AtypePrintAction modally. In mode 2,
 * printing uses the subject picked with the selector: CanPrint checks for it, and DoBeforePrint
 * turns it into the report's master fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using ClientCommonLibrary.Common;

using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

using IndustryTradeClient.FAManage.Common;

using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using IndustryTradeServer.FAManage.Report.Proxy;

using CommonClient.Selector;

using Newtonsoft.Json;

namespace IndustryTradeClient.FAManage.BusinessManage
{[ClientComponent(ACCLevel.Full)]
    // 会计账簿打印-科目选择
    public class AtypePrintSelectAction : FAManageAction<AtypePrintSelectForm, AtypePrintSelectServiceProxy>, IPrintReportInterceptor
    {
        public AtypePrintSelectAction(AtypePrintSelectForm form)
            : base(form)
        {
        }
         public AtypePrintSelectAction()
             {
         }
        
        protected override AtypePrintSelectForm CreateForm()
        {
            return GamlReader.LoadForm<AtypePrintSelectForm>("FAManage/BusinessManage/AtypePrintSelect.gaml");
        }
        

        public override void Initialize()
        {
            base.Initialize();
           
            SetGridMenuOptions(Form.MainGrid);
            // PageParams, 用于传递参数             
            string cMode = PageParams.GetValue<string>("cMode");
            // "C", "D" and "O" map to radio indexes 0, 1 and 2. A null or any other value leaves
            // the form's own selection in place.
            if (cMode != null)
            {
                switch (cMode)
                {
                    case "C": 
                        Form.rList.SelectedIndex = 0;
                        break;
                    case "D":
                        Form.rList.SelectedIndex = 1;
                        break;
                    case "O":
                        Form.rList.SelectedIndex = 2;
                        break;
                }
            }

            // SetButtonUsed and LoadATypeData both read the radio index, so they run only after it
            // has been set from cMode.
            SetButtonUsed(Form.rList.SelectedIndex);
            LoadAccountYear();
            LoadATypeData(); 
        }

        // 添加会计年份
        private void LoadAccountYear()
        {
            // Blocking call returning "CurrentYear" and a "YearData" list. Each year is added to
            // the drop-down as both text and value.
            IHashObject hsYear = Service.GetYearData();
            int nCurrentYear = hsYear.GetValue<int>("CurrentYear");
            IList lData = hsYear.GetValue<IList>("YearData");
            for (int i = 0; i < lData.Count; i++)
            {
                string strYear = lData[i].ToString();
                ListItem itemValue = new ListItem();
                itemValue.Value = strYear;
                itemValue.Text = strYear;
                Form.ddYear.Items.Add(itemValue);
                
                // Selects the item equal to the current year. If none matches, the selection is
                // left unchanged. If several match, the last one wins.
                if (AppUtils.ToInt32(strYear) == nCurrentYear)
                    Form.ddYear.SelectedIndex = i;
            }
        }

        // 表格的菜单是否显示
        private void SetGridMenuOptions(XWGrid grid) 
        { 
            grid.AllowExport = false;
        }

        // radio选择改变事件
        internal void DoRadioChange(object sender, EventArgs e)
        {
            SetButtonUsed(Form.rList.SelectedIndex);
            LoadATypeData();
        }

        // 设置弹出按钮是否可用
        private void SetButtonUsed(int index)
        {
            // Index 0 or 1 shows only OK. Index 2 and above shows Print and enables the subject
            // selector and its tip label.
            Form.btnPrint.IsVisible = (index > 1);
            Form.btnOk.IsVisible =(index <= 1);
            Form.btnSelectAtype.IsEnabled = (index >1);
            Form.lShowTip.IsEnabled = (index > 1);
        }

        // 加载不同模块下的会计科目
        private void LoadATypeData()
        {
            if (Form.rList.SelectedIndex <= 1) //科目账
            {
                // The selected radio item's Value is passed as the direction. The callback
                // refreshes the grid from "DataTable" and hands the "ReutrnValue" code to the
                // message-box helper with an empty continuation.
                string direct = Form.rList.Items[Form.rList.SelectedIndex].Value.ToString();
                Service.GetATypeData(direct, result =>
                {
                    Form.MainGrid.Refresh(result.GetValue<IList>("DataTable"));
                    AccountCommon.GetReturnMessageBox(result.GetValue<int>("ReutrnValue"), isSuccess =>
                    {
                    });
                });
            }
            else //账表封面
            {
                IHashObjectList dtTemp = new HashObjectList();
                // These fixed rows stand for the cover and the title page. SetReportTitle relies
                // on row 0 being the cover.
                dtTemp.Add(new HashObject(new string[] { "usercode", "fullname" }, new object[] { "01", "账表封面" }));
                dtTemp.Add(new HashObject(new string[] { "usercode", "fullname" }, new object[] { "02", "账表扉页" }));
                Form.MainGrid.Refresh(dtTemp);
            }
        }

        // 选择会计科目
        internal void DoSelectAtypeClick(object sender, EventArgs e)
        {
            SelectorEdit selContrl = new SelectorEdit();
            IHashObject qryOption = new HashObject();
            qryOption["AddType"] = true;
            // AddType is set to true and the option list holds only BaseSelectOption.EndLeaf. Both
            // are passed unchanged to SelectorIntf.SelectAtype.
            qryOption["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.EndLeaf };
            SelectorIntf.SelectAtype(selContrl, qryOption, delegate(List<BaseInfo> retRecords)
            {
                // Only the first returned record is used. It is stored in the label's Tag, which
                // CanPrint and DoBeforePrint read later.
                Form.lShowTip.Text = "科目名称：" + retRecords[0].FullName + "←";
                Form.lShowTip.Tag = retRecords[0];
            });
        }

        #region ReportInterceptor 接口
    
        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {
            
        }

        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Reads the subject stored in the tip label's Tag by DoSelectAtypeClick.
            BaseInfo acType = Form.lShowTip.Tag as BaseInfo;
                    
            // Existing master fields and data are discarded, so the report gets only the three
            // entries below. Each entry is added to both MasterFields and MasterData under its
            // name.
            e.MasterFields.Clear();
            e.MasterData = new HashObject();

            MasterFieldData newData = new MasterFieldData();
            newData.name = "科目名称";
            newData.dataField = newData.name;
            newData.value = acType.FullName;
            e.MasterFields.Add(newData);
            e.MasterData.Add(newData.name, newData.value);

            newData = new MasterFieldData();
            newData.name = "科目编号";
            newData.dataField = newData.name;
            newData.value = acType.UserCode;
            e.MasterFields.Add(newData);
            e.MasterData.Add(newData.name, newData.value);

            newData = new MasterFieldData();
            newData.name = "账表名称";
            newData.dataField = newData.name;
            // The book title is the subject's full name followed by a fixed suffix.
            newData.value = acType.FullName+"明细账";
            e.MasterFields.Add(newData);
            e.MasterData.Add(newData.name, newData.value);

            // The report runs only after the master fields have been replaced.
            e.DoReport();
        }

        #endregion

        // 打印操作权限检查
        protected override bool CanPrint()
        {
            // The check is given the condition "no subject stored in Tag", together with the
            // prompt asking the user to select one first.
            UIUtils.CheckError(Form.lShowTip.Tag == null, "请您先选择会计科目。");
            return true;
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            // Row 0 selects the header title. Any other index, including the one used when no row
            // is selected, selects the title-page name.
            action.CMReportName = Form.MainGrid.SelectedRowIndex == 0  ? "账表打印表头" : "账表打印扉页";
        }

        // 选择按钮
        internal void DoSelectClick(object sender, EventArgs e)
        {
            // Checks that a grid row is selected before its fields are read.
            UIUtils.CheckError(Form.MainGrid.SelectedRowData == null, "请选择会计科目。");
            IHashObject drInfo =  Form.MainGrid.SelectedRowData;
          
            AtypePrintAction frmPrint = new AtypePrintAction();
            // 打印模式
            frmPrint.PageParams["cMode"] = Form.rList.Items[Form.rList.SelectedIndex].Value.ToString();
            AtypePrintRecord record = new AtypePrintRecord();
            record.ATypeId = drInfo.GetValue<string>("typeid");
            record.UserCode = drInfo.GetValue<string>("usercode");
            record.FullName = drInfo.GetValue<string>("fullname");
            record.Direction = drInfo.GetValue<string>("direction");
            record.QueryYear = AppUtils.ToInt32(Form.ddYear.Value);
            // The selected year is converted to an integer. The service returns that year's begin
            // date, end date and OpenYear.
            IHashObject hsDate = Service.AccountYearDateEnds(record.QueryYear);
            record.BeginDate = hsDate.GetValue<string>("BeginDate");
            record.EndDate = hsDate.GetValue<string>("EndDate");
            record.OpenYear = hsDate.GetValue<int>("OpenYear");
            // Page counting for the print starts at zero.
            record.NowPageCount = 0;

            frmPrint.PageParams["AtypePrintRecord"] = record;
            frmPrint.ExecuteModal();            
        }

        // 退出按钮
        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }
    }
}
