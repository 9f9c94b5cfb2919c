/*
 * Adds piece-work wage entries in bulk from a stored template for the current accounting period.
 * Initialization reads the period and its date range from the page parameters and loads the
 * template list. Selecting a template fills the detail grid, where only quantity and unit wage can
 * be edited. Each edit is validated and the row total recomputed, and the values captured when the
 * edit began are restored on bad input. Confirming checks the date and rows, saves each usable row
 * through the service, and reports rows the service flagged as duplicates before closing.
 */
using System;
using System.ComponentModel;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using Galbenia.Windows.Common;
using System.Windows.Controls;
using Galbenia.Windows;
using System.Windows;
using ClientCommonLibrary.Common;
using IndustryTradeServer.WAManage.BusinessManage.Data;
using IndustryTradeServer.WAManage.BusinessManage.Data.Proxy;
using MessageBox = Galbenia.Windows.Common.MessageBox;
//WAManage/BusinessManage/Data/GZPieceWorkAddByTemplate.cs

namespace IndustryTradeClient.WAManage.BusinessManage.Data
{
    /// <summary>
    /// GZPieceWorkAddByTemplateAction
    /// </summary>
    public class GZPieceWorkAddByTemplateAction : PageAction<GZPieceWorkAddByTemplateForm, GZPieceWorkAddByTemplateServiceProxy>
    {        
        private int nPeriod;
        private DateTime beginDate;
        private DateTime endDate;

        /// <summary>
        /// Quantity and unit wage of the row as they were when its edit began; DoBeginEdited sets
        /// them and ResetBackValue writes them back when a change is rejected.
        /// </summary>
        private double fzQty;
        private double fzCost;
        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            nPeriod = PageParams.GetValue<int>("Period");

            // The date picker starts at the period start, and beginDate and endDate later bound
            // the allowed date in CheckData.
            Form.dtDateTime.Value = Form.dtDateTime.DefaultValue = beginDate = PageParams.GetValue<DateTime>("PeriodStartDate");
            endDate = PageParams.GetValue<DateTime>("PeriodEndDate");

            ReadTemplateData();
            // The check runs after ReadTemplateData, so it sees the freshly loaded template list.
            UIUtils.CheckError(Form.gridTemplate.RecordCount == 0, "没有工资模板，请到“计件工资模板”中进行添加。");
        }
        
        private void ReadTemplateData()
        {
            // The selected row index is saved before rebinding and restored afterwards, so
            // reloading keeps the user's selection position.
            int rowIndex = Form.gridTemplate.SelectedRowIndex;
            Form.gridTemplate.DataSource = Service.GetTemplateList();
            Form.gridTemplate.SelectedRowIndex = rowIndex;
        }

        private void ReadDetailData()
        {
            // With no template selected, the detail grid keeps its current contents.
            if (Form.gridTemplate.SelectedRowData == null)
                return;

            int tempID = Form.gridTemplate.SelectedRowData.GetValue<int>("id");
            int detailIndex = Form.gridDetail.SelectedRowIndex;
            Form.gridDetail.DataSource = Service.GetTemplateDetailByID(tempID);
            Form.gridDetail.SelectedRowIndex = detailIndex;

            // An empty template leaves the detail grid read-only, since there are no rows to edit.
            if (Form.gridDetail.DataSource.Count > 0)
                Form.gridDetail.IsReadOnly = false;
            else
                Form.gridDetail.IsReadOnly = true;
        }
        internal void DoShowTemplateDetail(object sender, EventArgs e)
        {
            ReadDetailData();
        }

        internal void DoOkClick(object sender, EventArgs e)
        {
            // Both checks run before CheckData, so an empty detail list or a period already closed
            // by finance stops the save before any row is validated.
            UIUtils.CheckError(Form.gridDetail.DataSource.Count == 0, "没有计件数据，请重新选择。");
            UIUtils.CheckError(PageParams.GetValue<int>("Period") < Service.GetCWPeriod(), "当前期间财务已结账，不允许按模板添加计件工资。");

            if (!CheckData())
                return;

            string strDate = Form.dtDateTime.Text;            
            string retValue = "";
            // Rows are saved one at a time, and a duplicate reported for one row does not stop the
            // later rows, so part of the template can still be saved.
            for (int i = 0; i < Form.gridDetail.DataSource.Count; i++)
            {
                IHashObject rowDataObj = Form.gridDetail.DataSource[i] as HashObject;
                string etypeId = rowDataObj.GetValue<string>("etypeid");
                string gxTypeId = rowDataObj.GetValue<string>("gxtypeid");
                double qty = rowDataObj.GetValue<double>("qty", 0);
                double total = rowDataObj.GetValue<double>("total");
                double cost = rowDataObj.GetValue<double>("cost");

                if (total == 0)
                    continue;

                // A row missing its employee or process type is skipped without being saved.
                if (etypeId == "" || gxTypeId == "")
                    continue;

                //调用同步接口
                int back = Service.AddSalaryPiece(new object[] { 
                                                0, 
                                                etypeId, //业务员ID
                                                strDate, 
                                                gxTypeId, //业务类型
                                                qty, 
                                                total,
                                                'A',
                                                cost,  //单价
                                                'Y',  //是否显示
                                                0, //第一字典
                                                0, //第二字典
                                                0, //第三字典
                                                ""  //备注
                                                     
            });

            // A result of -2 marks a duplicate, and its 1-based row number is collected;
            // duplicates in rows 2 and 5 give "2,5,", which is trimmed to "2,5" for the message.
            if (back == -2)
                retValue += (i + 1) + ",";
            }

            if (!string.IsNullOrEmpty(retValue))
            {
                string message = string.Format("第{0}行数据存在重复，同一职员不能在同一时间操作同一工序。", retValue.TrimEnd(new char[] { ',' }));

                // The form closes through DoOk in either branch; when there are duplicates it
                // waits until the message is dismissed.
                MessageBox.Show(message, delegate
                {
                    Form.DoOk();
                });
            }
            else
                Form.DoOk();                      
        }

        private bool CheckData()
        {
            DateTime? RxDate = Form.dtDateTime.Date;

            // The chosen date must lie between beginDate and endDate inclusive; a date on either
            // boundary passes.
            if (beginDate.CompareTo(RxDate.Value) > 0 || endDate.CompareTo(RxDate.Value) < 0)
            {
                MessageBox.Show(string.Format("生产日期应该在本会计周期内，起止时间为从{0}到{1}。", beginDate.ToShortDateString(), endDate.ToShortDateString()));
                return false;
            }

            for (int i = 0; i < Form.gridDetail.DataSource.Count; i++)
            {
                IHashObject hsRowData = Form.gridDetail.GetRowData(i);
                string selectETypeId = hsRowData.GetValue<string>("etypeid");
                string selectGxTypeId = hsRowData.GetValue<string>("gxtypeid");
                double gridqtyValue = hsRowData.GetValue<double>("qty", 0);
                double gridTotalValue = hsRowData.GetValue<double>("total", 0);

                // Rows without an employee or process type are not validated here, which matches
                // how the save loop skips them.
                if (selectETypeId == "" || selectGxTypeId == "")
                    continue;

                // The first invalid row stops validation, and nothing is saved.
                if (gridqtyValue.ToQty() <= 0)
                {
                    MessageBox.Show("计件数量必须大于零，请重新录入。");
                    return false;
                }

                if (gridTotalValue.ToTotal() == 0)
                {
                    MessageBox.Show("第" + (i + 1) + "行合计金额为零，不能添加，请重新录入。");
                    return false;
                }
            }

            return true;
        }

        internal void DoBeginEdited(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Only cells in the qty and cost columns of an existing row may be edited; every other
            // edit is cancelled.
            if (e.RowData == null || (e.Column.DataField != "qty" && e.Column.DataField != "cost"))
            {
                e.Cancel = true;
                return;
            }
            else
            {
                fzQty = (e.RowData as HashObject).GetValue<double>("qty");
                fzCost = (e.RowData as HashObject).GetValue<double>("cost");
            }
        }

        internal void DoAfterEdited(object sender, EventArgs e)
        {
        }

        internal void DoQtyChange(object sender, ColumnChangeEventArgs e)
        {
            // Validation runs in the order unit wage, quantity, total; the first failing check
            // shows its message and restores the row.
            HashObject rowdata = e.RowData as HashObject;
            if (rowdata == null) return;
            double qty = rowdata.GetValue<double>("qty");
            double cost = rowdata.GetValue<double>("cost");
            // For example, qty 3 and cost 2.5 give a total of 7.5, which is written back to the
            // row below.
            double total = cost * qty;

            if (cost <= 0)
            {
                MessageBox.Show("单位工资必须大于零，请重新录入。");

                ResetBackValue(e.RowIndex);
                return;
            }

            if (qty <= 0)
            {
                MessageBox.Show("计件数量必须大于零，请重新录入。");


                ResetBackValue(e.RowIndex);
                return;
            }

            // Totals above 100000000 are rejected; qty 20000 at cost 6000 gives 120000000 and is
            // reverted.
            if (total > 100000000)
            {
                MessageBox.Show("合计金额大于100000000，请重新录入。");

                ResetBackValue(e.RowIndex);
                return;
            }

            if (total < 0)
            {
                MessageBox.Show("合计金额小于0，请重新录入。");
                ResetBackValue(e.RowIndex);
                return;
            }

            rowdata["total"] = total;
            Form.gridDetail.ModifyRowData(e.RowIndex, rowdata, true);
        }

        private void ResetBackValue(int rowindex)
        {
            // The restored total is recomputed from the saved pair, so qty 4 and cost 1.5 restore
            // a total of 6.
            IHashObject hsRowData = Form.gridDetail.DataSource[rowindex] as IHashObject;

            hsRowData["qty"] = fzQty;
            hsRowData["cost"] = fzCost;
            hsRowData["total"] = fzQty * fzCost;

            Form.gridDetail.ModifyRowData(rowindex, hsRowData, true);
        }

        public GZPieceWorkAddByTemplateAction(GZPieceWorkAddByTemplateForm form)
            : base(form)
        {
        }

        public GZPieceWorkAddByTemplateAction()
        {
        }

        /// <summary>
        /// CreateForm
        /// </summary>
        protected override GZPieceWorkAddByTemplateForm CreateForm()
        {
            return GamlReader.LoadForm<GZPieceWorkAddByTemplateForm>("WAManage/BusinessManage/Data/GZPieceWorkAddByTemplate.gaml");
        }
    }
}
