/*
 * Serves as the query dialog for exporting bill data. On confirm, the saved form data plus the
 * bill-type display text is returned through both retRecords and PageParams. When a date box is
 * cleared, its date is restored from the data source, and a selector change moves focus on.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using CommonClient.Common;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using ClientCommonLibrary.Bills.Common;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{    
    public class ExportBillDataQueryAction : PageAction<ExportBillDataQueryForm, ExportBillDataQueryServiceProxy>
    {
        ///<sumary>  
        ///初始化方法.   
        ///</sumary>  
        public override void Initialize()
        {
            base.Initialize();           

            // One option list, containing Normal and CheckStartStop, is shared by all four
            // selector buttons.
            List<BaseSelectOption> selectOptions = new List<BaseSelectOption> { BaseSelectOption.Normal, BaseSelectOption.CheckStartStop };
            Form.btnBtype.SelectorPageParams["SelectOption"] = selectOptions;
            Form.btnDtype.SelectorPageParams["SelectOption"] = selectOptions;
            Form.btnEtype.SelectorPageParams["SelectOption"] = selectOptions;
            Form.btnKtype.SelectorPageParams["SelectOption"] = selectOptions;
        }

        internal void DoSureClick(object sender, EventArgs e)
        {
            // The record is completed and assigned to retRecords and PageParams before DoOk, so
            // whatever handles the dialog's OK can read the result from either place.
            IHashObject objRecord = Form.SaveData();
            objRecord["nvchtype"] = (Form.lblVchType).SelectedText;
            Form.retRecords.Value = objRecord;
            base.Form.PageParams = objRecord;
            Form.DoOk();          
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }

        internal void BeginDateChange(object sender, EventArgs e)
        {
            // Only a cleared box is refilled, and only when the stored "BeginDate" is not empty.
            // With an empty stored value the box stays blank.
            if (Form.beginDate.Text == "" && Form.beginDate.Text != (Form.DataSource as HashObject).GetValue<string>("BeginDate"))
            {
                Form.beginDate.Text = (Form.DataSource as HashObject).GetValue<string>("BeginDate");
            }            
        }

        internal void EndDateChange(object sender, EventArgs e)
        {
            // Uses the same refill rule as the begin date, applied to the stored "EndDate" value.
            if (Form.endDate.Text == "" && Form.endDate.Text != (Form.DataSource as HashObject).GetValue<string>("EndDate"))
            {
                Form.endDate.Text = (Form.DataSource as HashObject).GetValue<string>("EndDate");
            }            
        }

        /// <summary>
        /// Moves focus to the next control after a selector's value changes. The sender must be an
        /// XWSelectorEdit.
        /// </summary>
        internal void DoDataChange(object sender, EventArgs e)
        {
            (sender as XWSelectorEdit).FocusNext();        
        }

        public ExportBillDataQueryAction(ExportBillDataQueryForm form) : base(form)
        {
        }

        public ExportBillDataQueryAction()
        {
        }

        protected override ExportBillDataQueryForm CreateForm()
        {
            return GamlReader.LoadForm<ExportBillDataQueryForm>("SysMaintainManage/BusinessManage/ExportBillDataQuery.gaml");
        }
    }
}
