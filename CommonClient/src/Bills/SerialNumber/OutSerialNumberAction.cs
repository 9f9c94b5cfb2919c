/*
 * Lets the user pick serial numbers for an outbound bill line from a grid and hands the checked
 * ones back through ReturnSelectedRecords. Initialize sizes the grid, runs the base setup and the
 * entry checks, and makes the dialog read-only when the "edit" page parameter is false. A search
 * sets each row's flag3 to 0 on a match and 1 otherwise. The select button then checks the matched
 * rows, and after each of these steps GridSort reorders the rows so matches come first within each
 * flag1 group. Import and OK both work through the per-row "checked" flag, and the print hooks add
 * the bill type and bill number to the report header.
 */
using CommonClient.Message;
using CommonServer.Bills.SerialNumber.Proxy;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections;
using System.Text;
using CommonClient.Bills;
namespace CommonClient.Bills.SerialNumber
{
    public class OutSerialNumberAction : SerialNumberParentAction<OutSerialNumberForm, OutSerialNumberServiceProxy>, IPrintReportInterceptor
    {
        public OutSerialNumberAction(OutSerialNumberForm form) : base(form) { }
        public OutSerialNumberAction() { }

        protected bool isModifyRow = false;//是否编辑行
        /// <summary>
        /// Set by BtnQueryClick when at least one row matches the search text; it decides whether
        /// focus moves to the select button or back to the search box.
        /// </summary>
        private bool matchOne = false;//是否有子匹配规格的情况
        List<BaseSelectOption> selectOptions = new List<BaseSelectOption> { BaseSelectOption.No, BaseSelectOption.MatchSelect };

        protected override OutSerialNumberForm CreateForm()
        {
            return GamlReader.LoadForm<OutSerialNumberForm>("Bills/SerialNumber/OutSerialNumber.gaml");
        }

        public override void Initialize()
        {
            // The grid takes the host size minus fixed margins, capped at 640 by 240; a 1280 by
            // 900 host gives 1180 by 580, which is then capped to 640 by 240.
            Form.grid.Width = Application.Current.Host.Content.ActualWidth - 100;
            Form.grid.Height = Application.Current.Host.Content.ActualHeight - 320;
            if (Form.grid.Width > 640)
                Form.grid.Width = 640;
            if (Form.grid.Height > 240)
                Form.grid.Height = 240;
            // The entry checks run after the base setup, and the read-only switch comes last.
            base.Initialize();
            SameOpenJudge();
            OutJudge();
            if (!PageParams.GetValue<bool>("edit")) //查看
            {
                // In view mode the default row count is pinned to the records already loaded, and
                // every control that could change the selection is disabled.
                Form.grid.DefaultRowCount = Form.grid.RecordCount;
                Form.grid.IsReadOnly = true;
                Form.btnImport.IsEnabled = false;
                Form.btnOK.IsEnabled = false;
                Form.btnSelected.IsEnabled = false;
                Form.btnQuery.IsEnabled = false;
                Form.txtSelect.IsReadOnly = true;
            }
        }
        /// <summary>
        /// 处理备注为空的问题
        /// </summary>
        /// <param name="list"></param>
        private void DealMemo(List<TBillSerialNo> list)
        {
            // Builds a <Root> element holding one <Record SN="..."/> per serial, each passed
            // through SpacialReplace and trimmed; an empty list yields just <Root></Root>.
            StringBuilder xml = new StringBuilder();
            xml.Append("<Root>");
            for (int i = 0; i <= list.Count - 1; i++)
            {
                xml.Append("<Record ");
                xml.AppendFormat(" SN=\"{0}\"", SpacialReplace(list[i].SerialNo).Trim(), " ");//处理备注空号字符
                xml.Append("/>");
            }
            xml.Append("</Root>");

            //返回数据转换为hashlist
            Form.Dispatcher.BeginInvoke(delegate()
            {
                //不能设置默认行数,因为是从webservice端重取的值
                Service.SetGridData(xml.ToString(), PageParams.GetValue<int>("VchType"), delegate(IList result)
                {
                    // The service result replaces the grid contents, so any rows or flags set
                    // before this point are lost.
                    Form.grid.Clear();
                    Form.grid.Refresh(result);
                });
            });
        }
        /// <summary>
        /// 出库校验
        /// </summary>
        private void OutJudge()
        {
            // Each check compares against the empty string; the batch and custom-field checks
            // apply only when the matching Manage flag is set.
            UIUtils.CheckError(PageParams.GetValue<string>("KtypeId") == "", "请先录入仓库。");
            UIUtils.CheckError(PageParams.GetValue<bool>("ManageBlockNo") && PageParams.GetValue<string>("BlockNo") == "", "请先录入批号。");
            UIUtils.CheckError(PageParams.GetValue<bool>("ManageCustom1") && PageParams.GetValue<string>("FZtypeId") == "", "请先录入自定义项1。");
            UIUtils.CheckError(PageParams.GetValue<bool>("ManageCustom2") && PageParams.GetValue<string>("SZtypeId") == "", "请先录入自定义项2。");
            // The checks for custom fields 3 and 4 run only when system setting 143 is on.
            if (GlobalStaticParams.CheckSysCon(143))
            {
                UIUtils.CheckError(PageParams.GetValue<bool>("ManageCustom3") && PageParams.GetValue<string>("Custom3") == "", "请先录入自定义项3。");
                UIUtils.CheckError(PageParams.GetValue<bool>("ManageCustom4") && PageParams.GetValue<string>("Custom4") == "", "请先录入自定义项4。");
            }
            //进入界面前出入库核对
            if (PageParams.GetValue<int>("VchType") == 46 || PageParams.GetValue<int>("VchType") == 47 || PageParams.GetValue<int>("VchType") == 48
               || PageParams.GetValue<int>("VchType") == 49 || PageParams.GetValue<int>("VchType") == 202)
                Service.SerialPSManaged(PageParams.GetValue<string>("KtypeId"), PageParams.GetValue<string>("PStypeId"));
        }
        /// <summary>
        /// 出入核对
        /// </summary>
        /// <param name="messageComm"></param>
        /// <returns></returns>
        protected override bool DiffJudge(MessageComm messageComm)
        {
            bool checkResult = true;
            // The grid XML goes to the service with the bill code, bill type and line order; each
            // returned row names a grid row ("irow") and a serial ("sn") that was not found.
            IList ret = Service.DiffJudge(GetXML(), PageParams.GetValue<int>("VchCode"), PageParams.GetValue<int>("VchType"), PageParams.GetValue<int>("DlyOrder"));
            if (ret.Count < 1)
                checkResult = true;
            else
            {
                // Each returned row adds one message and makes the result false, so two unknown
                // serials give two messages and false; an empty list returns true.
                for (int i = 0; i <= ret.Count - 1; i++)
                {
                    IHashObject item = ret[i] as HashObject;
                    messageComm.AddMsg(string.Format("第{0}行序列号{1}不存在。", item["irow"].ToString(), item["sn"].ToString()));
                    checkResult = false;
                }
            }
            return checkResult;
        }
        /// <summary>
        /// 格子编辑前
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnCellBeginEdit(object sender, EventArgs e)
        {
            DataGridCellBeginEditEventArgs param = e as DataGridCellBeginEditEventArgs;
            // If the row being edited has no data yet, a placeholder with a null serial, an empty
            // memo and canedit "0" is written into the selected row.
            IHashObject rd = Form.grid.CMGetRowData(param.RowIndex);
            if ((rd == null))
            {
                rd = new HashObject();
                rd[FSerialNumber] = null;
                rd[FMemo] = "";
                rd["canedit"] = "0";
                this.Form.grid.ModifySelectedRowData(rd);
            }
        }
        /// <summary>
        /// 打印相关事件
        /// </summary>
        /// <param name="e"></param>
        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {
        }
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The master data is loaded first; each added header field is then registered both as
            // a field definition and as a MasterData value under the same name, and DoReport is
            // called last so the report sees both fields.
            PrintCommon.LoadPrintMasterData(ref e);

            //表头增加打印字段  单据类型
            MasterFieldData bccur_value = new MasterFieldData();
            bccur_value.name = "单据类型";
            bccur_value.dataField = bccur_value.name;
            bccur_value.value = GlobalStaticParams.GetBillName(PageParams.GetValue<int>("VchType"));
            e.MasterFields.Add(bccur_value);
            e.MasterData[bccur_value.name] = bccur_value.value;

            //表头增加打印字段  单据编号
            bccur_value = new MasterFieldData();
            bccur_value.name = "单据编号";
            bccur_value.dataField = bccur_value.name;
            bccur_value.value = PageParams.GetValue<string>("BillNumber");
            e.MasterFields.Add(bccur_value);
            e.MasterData[bccur_value.name] = bccur_value.value;

            e.DoReport();
        }

        /// <summary>
        /// 资源行交互已选状态
        /// </summary>
        private void SetCheckedStatus()
        {
            // Counts the grid's selected items, which are separate from the per-row "checked" flag
            // used by OK.
            int checkedCount = Form.grid.SelectedItems.Count;
            Form.lblStatus.Text = "已选中：" + checkedCount.ToString() + "条记录";
        }
        internal void DoAfterDataBind(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 查询查询按钮
        /// </summary>
        internal void BtnQueryClick(object sender, EventArgs e)
        {
            // Reset before every search so that a stale match cannot move the focus.
            matchOne = false;//查询时，是否有子规格默认为空
            if (Form.grid.RecordCount > 0)
            {
                //执行查询
                string selectText = Form.txtSelect.Text.TrimEnd().ToLower();
                IHashObject currentRow = null;
                for (int i = 0; i <= Form.grid.RowCount - 1; i++)
                {
                    currentRow = Form.grid.GetRowData(i);
                    // Rows without a serial are skipped and keep whatever flag3 they had before.
                    if ((currentRow == null || string.IsNullOrEmpty(currentRow.GetValue<string>("sn"))))
                        continue;
                    // Case-insensitive substring match on serial or memo; for example, "ab"
                    // matches serial "XAB12". A search box that is blank after Trim never matches,
                    // so every row gets flag3 1.
                    if ((currentRow.GetValue<string>(FSerialNumber.ToLower()).Trim().ToLower().IndexOf(selectText) > -1 || currentRow.GetValue<string>(FMemo.ToLower()).Trim().ToLower().IndexOf(selectText) > -1)
                      && Form.txtSelect.Text.Trim() != "") //查询到
                    {
                        currentRow["flag3"] = 0;
                        matchOne = true;
                    }
                    else //无法配置到
                    {
                        currentRow["flag3"] = 1;
                    }
                    Form.grid.ModifyRowData(i, currentRow, true);
                }
                // The re-sort moves matched rows (flag3 0) above unmatched ones, so row indices
                // change after the search.
                GridSort();
            }
            if (matchOne && Form.btnSelected.CanFocus)
                Form.btnSelected.Focus();
            else
                Form.txtSelect.Focus();
        }
        internal void OntxtSelectEnterPress(object sender, EnterPressEventArgs e)
        {
            // Enter runs the search and then immediately checks every match; Cancel stops the
            // box's default Enter handling.
            Form.btnQuery.DoClick();
            Form.btnSelected.DoClick();
            e.Cancel = true;
        }
        internal void OnRowRender(object sender, DataGridRowRenderingEventArgs e)
        {
            IHashObject rh = (IHashObject)e.RowData;
            if (rh == null) return;
            // flag3 is read as a string; only "0" gets the highlight, and any other value,
            // including a missing one, clears the row color.
            if (rh.GetValue<string>("flag3") == "0")
            {
                e.BackColor = "#FAFAD6";
            }
            else
            {
                e.BackColor = "";
            }
        }
        private void GridSort()
        {
            //表格自动排序
            List<IHashObject> sortlist = ((IEnumerable)Form.grid.DataSource).Cast<IHashObject>()
                                                 .OrderBy(s => s.GetValue<int>("flag1"))
                                                 .ThenBy(s => s.GetValue<int>("flag3"))
                                                 .ThenBy(s => s.GetValue<string>("sn")).ToList();
            // Rows are ordered by flag1, then flag3, then serial text, and the sorted list is
            // pushed back into the grid, so indices held before this call no longer point to the
            // same rows.
            Form.grid.Refresh(sortlist);
        }
        /// <summary>
        /// 选中按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBtnSelectedClick(object sender, EventArgs e)
        {
            if (Form.grid.RecordCount > 0)
            {
                for (int i = 0; i <= Form.grid.RowCount - 1; i++)
                {
                    // Rows with no data or already checked are skipped; only rows with flag3 0
                    // become checked, and nothing is unchecked here.
                    if (Form.grid.CMGetRowData(i) == null || Form.grid.CMGetRowData(i).GetValue<bool>("checked"))
                        continue;
                    if (Form.grid.GetRowData(i).GetValue<int>("flag3") == 0)
                    {
                        IHashObject rh = Form.grid.GetRowData(i);
                        rh["checked"] = true;
                        Form.grid.ModifyRowData(i, rh, true);
                    }
                }
                GridSort();
            }
            if (Form.txtSelect.CanFocus)
                Form.txtSelect.Focus();
        }
        internal override void DoBtnOKClick(object sender, EventArgs e)
        {
            int CheckedQty = 0;
            // The first pass only counts the checked rows for the quantity comparison below.
            for (int i = 0; i <= Form.grid.DataSource.Count - 1; i++)
            {
                if (Form.grid.CMGetRowData(i).GetValue<bool>("checked")) CheckedQty += 1;
            }
            // A new list replaces any earlier serialList, so OK always sends only the current
            // selection.
            serialList = new List<TBillSerialNo>();
            for (int i = 0; i <= Form.grid.DataSource.Count - 1; i++)
            {
                if (Form.grid.CMGetRowData(i).GetValue<bool>("checked"))
                {
                    TBillSerialNo serialNo = new TBillSerialNo();
                    // Serials are trimmed, a null comment becomes "", and every entry is stamped
                    // with this dialog's AGuid.
                    serialNo.SerialNo = Form.grid.CMGetRowData(i).GetValue<string>("sn").ToString().Trim();
                    serialNo.Comment = Form.grid.CMGetRowData(i).GetValue<string>("comment") == null ? "" : Form.grid.CMGetRowData(i).GetValue<string>("comment").ToString().Trim();
                    serialNo.Guid = AGuid;
                    serialList.Add(serialNo);
                }
            }
            if (CheckedQty != AppUtils.ToInt32(Math.Ceiling(System.Math.Abs(Convert.ToDouble(Form.txtQty.Text)))))
            {
                Galbenia.Windows.Common.MessageBox.Ask("序列号数量与单据基本数量不一致，是否继续？", new string[] { " 是 ", " 否 " },
                delegate(int result)
                {
                    // Only the first button ("是", index 0) returns the list; any other answer
                    // leaves the dialog open with its selection intact.
                    if (result == 0)
                    {
                        //选择是之后在保存所选中的序列号
                        retRecords = serialList;
                        //返回值
                        ReturnSelectedRecords();
                    }
                    //选择否后直接跳出，不决定只能选择一条记录
                    else
                    { }
                });
            }
            else
            {
                retRecords = serialList;
                //返回值
                ReturnSelectedRecords();
            }
        }
        internal void DoBtnCancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        internal void DoBtnImportClick(object sender, EventArgs e)
        {
            // The import dialog gets these page parameters with IsOut set to true, and ImportData
            // is attached to its OnReturn.
            ImportSerialNumberAction action = new ImportSerialNumberAction();
            action.PageParams = this.PageParams;
            action.PageParams["IsOut"] = true;
            action.Form.ShowModal();
            action.OnReturn += new ImportSerialNumberAction.ReturnEventHandler(ImportData);
        }
        /// <summary>
        /// 导入表格数据已选
        /// </summary>
        /// <param name="ret"></param>
        private void ImportData(IHashObjectList ReturnList)
        {
            // A null result from the import dialog changes nothing.
            if (ReturnList == null)
                return;
            foreach (HashObject item in ReturnList)  //导入的数据
            {
                for (int i = 0; i <= Form.grid.RowCount - 1; i++)  //目前添加的数据 
                {
                    if (Form.grid.IsEmptyRow(i)) //空行跳过
                        continue;
                    // Each imported SN is compared with the grid serials, ignoring case under the
                    // current culture. Only the first matching row is checked (break), and
                    // imported serials that are not in the grid are ignored. The grid is not
                    // re-sorted afterwards.
                    if (Form.grid.GetRowData(i).GetValue<string>("sn") != null && Form.grid.GetRowData(i).GetValue<string>("sn").Equals(item.GetValue<string>("SN"),
                                                                                StringComparison.CurrentCultureIgnoreCase))
                    {
                        IHashObject rh = Form.grid.GetRowData(i);
                        rh["checked"] = true;
                        Form.grid.ModifyRowData(i, rh, true);
                        break;
                    }
                }
            }
        }
        internal void dotxtSelectKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Plain Enter runs only the search and then forces the focus back to the box,
                // overriding the focus move made by BtnQueryClick.
                Form.btnQuery.DoClick();
                Form.txtSelect.Focus();
                e.Handled = true;
            }
        }
    }
}
