/*
 * Runs a form that splits days into consecutive bands in griddate, lists units for the chosen area
 * in griddanwei, and returns the selected units, the band titles and an end date. Initialize sets
 * the date and the area options. An area change reloads the units, and after data binding the
 * units in btypeidlist are reselected. Editing a band's day count recalculates that band and every
 * band after it. OK sends the bands to the server as XML and builds the return value and closes
 * only if the save succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Text;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using IndustryTradeServer.CAManage.Report.Proxy;
using CommonClient;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows;

namespace IndustryTradeClient.CAManage.Report
{
    public class AcountAnalysisQueryAction : PageAction<AcountAnalysisQueryForm, AcountAnalysisQueryServiceProxy>
    {
        public AcountAnalysisQueryAction(AcountAnalysisQueryForm form)
            : base(form)
        {
        }

        public AcountAnalysisQueryAction()
        {
        }

        protected override AcountAnalysisQueryForm CreateForm()
        {
            return GamlReader.LoadForm<AcountAnalysisQueryForm>("CAManage/Report/AcountAnalysisQuery.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // Only an empty date gets the server context's EndDate, so a date already passed in is
            // kept.
            if (Form.date.Value == null)
                Form.date.Value = ServerContext["EndDate"];
            SetXWSelectorSelectOptions(Form.edtarea, new List<BaseSelectOption>() { BaseSelectOption.FIIX_AREA, BaseSelectOption.DEFAULT_TYPE, BaseSelectOption.PARENT_TYPE_ALLSELECTED });
        }

        internal void BtnClearAllClick(object sender, EventArgs e)
        {
            if (Form.griddanwei.RowCount == 0) return;
            Form.griddanwei.DeselectAll();
        }

        internal void BtnSelectAllClick(object sender, EventArgs e)
        {
            if (Form.griddanwei.RowCount == 0) return;
            Form.griddanwei.SelectAll();
        }

        internal void BtnOKClick(object sender, EventArgs e)
        {
            IList list = Form.griddate.DataSource;
            IHashObject ParaObject = new HashObject();
            ParaObject["Xml"] = PackageXml();
            ParaObject["IsAR"] = this.PageParams.GetValue<int>("IsAR");
            // The save runs asynchronously; GerReturnValue must run before DoOk so the caller sees
            // the new returnvalue.
            Service.SaveDateConfig(ParaObject, result =>
            {
                if (result)
                {
                    GerReturnValue();
                    Form.DoOk();
                }
            });
        }

        private string PackageXml()
        {
            StringBuilder Xml = new StringBuilder();
            Xml.Append("<Root>");
            // BeginDay follows the previous band's EndDay. For day counts 30, 30, 60, the bands
            // are 1–30, 31–60, and the last band gets EndDay 0 for an open end.
            int BeginDay = 1;
            int Day = 0;
            int EndDay = 0;
            string title = "";
            for (int i = 0; i <= Form.griddate.RecordCount - 1; i++)
            {
                // A skipped row does not move BeginDay; the open end still depends on the final
                // record index, even if that row is skipped.
                if (Form.griddate.IsEmptyRow(i) || Form.griddate.CMGetRowData(i) == null)
                {
                    continue;
                }
                title = Form.griddate.CMGetRowData(i).GetValue<string>("title", "");
                Day = Form.griddate.CMGetRowData(i).GetValue<int>("day", 0);//反算
                if (i == Form.griddate.RecordCount - 1)
                    EndDay = 0;
                else
                    EndDay = BeginDay + Day - 1;
                Xml.Append(string.Format(@"<Record Title=""{0}"" Day=""{1}"" BeginDay=""{2}"" EndDay=""{3}""/>", title, Day, BeginDay, EndDay));
                BeginDay = EndDay + 1;
            }

            Xml.Append("</Root>");
            return Xml.ToString();
        }
        private void GerReturnValue()
        {
            IHashObject ReturnObject = new HashObject();
            string typeidlist = "";
            // Without a date no return value is built, although the form still closes after the
            // save.
            if (Form.date.Value == null)
                return;
            if (Form.griddanwei.SelectedItems.Count > 0)
            {
                for (int i = 0; i < Form.griddanwei.SelectedItems.Count; i++)
                {
                    IHashObject row = (IHashObject)Form.griddanwei.SelectedItems[i];
                    // Each ID is prepended with a trailing separator, so selecting A then B gives
                    // "B;A;"; DoAfterDataBind splits this on ';'.
                    typeidlist = string.Format("{0};{1}", row.GetValue<string>("typeid"), typeidlist);
                }

            }
            ReturnObject["btypeidlist"] = typeidlist;
            for (int i = 0; i < Form.griddate.RowCount; i++)
            {
                IHashObject rowdate = (IHashObject)Form.griddate.DataSource[i];
                // Band titles are keyed title1, title2 and so on, in grid order.
                ReturnObject["title" + (i + 1)] = rowdate.GetValue<string>("title");
            }
            ReturnObject["EndDate"] = Form.date.Value.ToString();
            Form.returnvalue.Value = ReturnObject;
        }

        internal void DoAreaOnchange(object sender, EventArgs e)
        {
            IHashObject ParaObject = new HashObject();
            // The all-areas caption is replaced by a fixed code before being sent to GetBtypeList.
            string area = (Form.edtarea.Value.ToString() == "全部地区") ? "00000" : Form.edtarea.Value.ToString();
            ParaObject["AreaTypeId"] = area;
            ParaObject["IsAR"] = this.PageParams.GetValue<string>("IsAR");
            Service.GetBtypeList(ParaObject, list =>
                {
                    if (Form.btypeidlist.Value != null && Form.btypeidlist.Value.ToString() != "")
                    {
                        // When the new list differs in row count from the current grid, the stored
                        // selection is cleared so DoAfterDataBind does not reselect IDs from the
                        // old list.
                        if (list.Count != Form.griddanwei.DataSource.Count)
                            Form.btypeidlist.Value = "";
                    }
                    Form.griddanwei.DataSource = list;
                });

        }

        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void DoDayOnChange(object sender, ColumnChangeEventArgs e)
        {
            // A cleared cell gets its old value back.
            if (e.Value == null)
            {
                e.Value = e.OldValue;
                return;
            }
            double value = Convert.ToDouble(e.Value.ToString());
            if ((value < 0) || (e.Value.ToString().IndexOf(".") > 0) || (value > 9999))
            {
                e.Value = e.OldValue;
                return;
            }
            if (value == 0)
            {
                e.Value = 1;
            }

            int rowIndex = e.RowIndex;
            int rowCount = Form.griddate.RowCount;

            IHashObject rowData = (IHashObject)e.RowData;
            if (rowIndex == rowCount) return;

            // The first band ends at its own day count. Any other band ends at beginday + days -
            // 1; for example, beginday 31 with 30 days ends at 60.
            rowData["endday"] = (rowIndex == 0) ? e.Value.ToInt32() : rowData.GetValue<int>("beginday") + e.Value.ToInt32() - 1;

            // Row index 7 is titled as open-ended, and the cascade below does not run for it.
            if (rowIndex == 7)
            {
                rowData["title"] = string.Format("{0}天以上", rowData.GetValue<string>("beginday"));
            }
            else
            {
                if (rowIndex != 0)
                {
                    rowData["title"] = string.Format("{0}至{1}天", rowData.GetValue<string>("beginday")
                        , rowData.GetValue<int>("endday"));
                }
                else
                {
                    rowData["title"] = string.Format("{0}天以内", rowData.GetValue<string>("endday"));
                }

                Form.griddate.ModifySelectedRowData(rowData);

                // Each later row starts the day after the previous row's endday. Non-final rows
                // recompute endday from their stored day, and the last row only gets an open-ended
                // title.
                for (int i = rowIndex + 1; i < rowCount; i++)
                {
                    IHashObject upFormRowData = (IHashObject)Form.griddate.DataSource[i - 1];
                    IHashObject rowData1 = (IHashObject)Form.griddate.DataSource[i];
                    rowData1["beginday"] = upFormRowData.GetValue<int>("endday") + 1;
                    if (i == rowCount - 1)
                    {
                        rowData1["title"] = string.Format("{0}天以上", rowData1.GetValue<string>("beginday"));
                    }
                    else
                    {
                        rowData1["endday"] = rowData1.GetValue<int>("beginday") + rowData1.GetValue<int>("day") - 1;
                        rowData1["title"] = string.Format("{0}至{1}天", rowData1.GetValue<string>("beginday"), rowData1.GetValue<string>("endday"));
                    }
                    Form.griddate.ModifyRowData(i, rowData1, true);
                }

            }
        }

        protected void SetXWSelectorSelectOptions(XWSelectorEdit seEdit, List<BaseSelectOption> selectOptions)
        {
            seEdit.SelectorPageParams["SelectOption"] = selectOptions;
        }

        internal void DoSelectOnChange(object sender, ColumnChangeEventArgs e)
        {
            // Ticking a row is undone when the row has no data or no typeid; unticking is always
            // allowed.
            if (Convert.ToBoolean(e.Value))
                if (e.RowData == null || ((IHashObject)(object)e.RowData).GetValue<string>("typeid") == null)
                    e.Value = e.OldValue;
        }
        internal void DoAfterDataBind(object sender, EventArgs e)
        {
            string list = Convert.ToString(Form.btypeidlist.Value);
            if (string.IsNullOrEmpty(list) || Form.griddanwei.DataSource.Count == 0) return;
            string[] items = list.Split(';');
            for (int i = 0; i < Form.griddanwei.DataSource.Count; i++)
            {
                for (int j = 0; j < items.Length; j++)
                {
                    // Every grid row whose typeid appears in the stored list is selected; IDs not
                    // in the grid are ignored.
                    if (items[j] == ((IHashObject)Form.griddanwei.DataSource[i]).GetValue<string>("typeid"))
                        Form.griddanwei.SetRowSelected(i, true);
                }
            }
        }

        internal void DoDateChange(object sender, EventArgs e)
        {
            if (Form.date.Text == "")
            {
                // An emptied date is filled with today's date in yyyy-MM-dd form.
                Form.date.Text = DateTime.Today.ToString("yyyy-MM-dd");
            }

        }

        internal void DoAreaSelected(object sender, SelectorSelectedEventArgs e)
        {
            Form.griddate.Focus();
        }
    }
}
