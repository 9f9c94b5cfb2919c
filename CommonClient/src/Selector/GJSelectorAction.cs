/*
 * Lets the user pick a record from a grid of bills. Selecting a row refreshes the detail grid with
 * that row's "ptypeid" and "gjtypeid". Choosing a row, with the button or by double-click, copies
 * its "vchcode" and "gjtypeid" into retRecords, closes the form and passes retRecords to
 * OnSelected. The query condition comes from WorkPlanQureyCondition(true).
 */
using Carpa.Collections;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using System;
using Galbenia.Windows.Controls;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Common;
using CommonServer.CommonBox.Proxy;
using CommonServer.Selector.Proxy;


using Grasp.IndustryTrade.Controls;

namespace CommonClient.Selector
{
    public class GJSelectorAction : BaseBillSelectorAction<GJSelectorForm,
                                                               GJSelectorServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // retRecords is replaced on each Initialize, so the keys from an earlier choice do not
            // carry over.
            retRecords = new HashObject();
        }

        internal void DoBtnSeleceClassClick(object sender, EventArgs e)
        {
            IHashObject record = Form.ndxGrid.SelectedRowData;

            // With no selected row, nothing is returned and the form stays open.
            if (record == null)
                return;

            retRecords["vchcode"] = record.GetValue<string>("vchcode");
            retRecords["number"] = record.GetValue<string>("gjtypeid");

            // The form closes before OnSelected receives the chosen keys.
            Form.DoOk();
            if (OnSelected != null)
                OnSelected(retRecords);
        }
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.WorkPlanQureyCondition(true);
        }

        protected override void RefreshDetailGridData(IHashObject param)
        {
            // The detail grid is refreshed only while visible. Any exception from the refresh is
            // caught and ignored, and the completion callback does nothing.
            if (detailGrid.IsVisible)
            {
                try
                {
                    detailGrid.Pager.Refresh(param, () => { });
                }
                catch (Exception)
                {
                }
            }
        }
        
        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            IHashObject record = Form.ndxGrid.SelectedRowData;
            IHashObject data = new HashObject();
            // With no selected row, the detail grid is refreshed with empty parameters.
            if (record != null)
            {
                data["PtypeID"] = record.GetValue("ptypeid", "");
                data["number"] = record.GetValue<string>("gjtypeid");
            }

            Form.detailGrid.Pager.Refresh(data);
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            DoBtnSeleceClassClick(sender, e);
        }


        public GJSelectorAction(GJSelectorForm form)
            : base(form)
        {
        }

        public GJSelectorAction()
        {
        }

        protected override GJSelectorForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<GJSelectorForm>("Selector/GJSelector.gaml");
        }
    }
}
