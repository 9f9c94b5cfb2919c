/*
 * Runs the purchase inspection report page. Initialize reads the voucher code, source-bill
 * timestamp and head data from ServerContext, fills the header controls, and enables save, delete
 * and editing depending on whether the current operator entered the bill or holds the matching
 * permission. Grid selector events keep one row per inspection item. BeforeSelect records the
 * existing item IDs and the row's previous item before the selector opens, and AfterSelect uses
 * that record to reject duplicates or fetch the item's default standard and inspector. Saving
 * validates the rows, re-checks the source bill, packs the rows into an XML string and sends it
 * with the header fields. The isEdited flag, set by DoChange and cleared on load or after a
 * successful save, makes closing ask whether to save, and the print hooks add supplier and stock
 * fields before the report runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.BuyManage.BusinessManage.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.Message;
namespace IndustryTradeClient.BuyManage.BusinessManage
{
    /// <summary>
    /// Pairs the page form with its service proxy and also acts as this page's print interceptor
    /// and print-right check, so the printing code calls back into DoBeforePrint, DoAfterReport and
    /// HasPrintRight on this instance.
    /// </summary>
    public class BuyTestingReportAction :PageAction<BuyTestingReportForm, BuyTestingReportServiceProxy>,IPrintReportInterceptor,IPrintReportCheckRight
    {
        /// <summary>
        /// Zero marks a report that has not been saved yet. In that case the save button is always
        /// enabled, and the delete handler does nothing unless the value is above zero.
        /// </summary>
        private int vchcode;
        /// <summary>
        /// Timestamp of the source bill when the page opened. CheckBeforeSave compares it with the
        /// server's current value to detect edits made elsewhere.
        /// </summary>
        private int timeStamp;
        /// <summary>
        /// Grid snapshot taken by BeforeSelect. It is read only to rebuild tempTIArray.
        /// </summary>
        private IList tempFormData;
        /// <summary>
        /// "0" means the selected row was empty when the item selector opened. Otherwise this holds
        /// that row's previous item ID, and the two fields below hold its code and name, which
        /// AfterSelect writes back when a new choice is a duplicate.
        /// </summary>
        private string oldTItypeId = "0";
        private string oldUserCode = "";
        private string oldFullName ="";
        /// <summary>
        /// Item IDs of all grid rows at the moment the selector opened, including the row being
        /// edited. AfterSelect returns early when the row's ID equals oldTItypeId, so the row's own
        /// earlier item is not reported as a duplicate.
        /// </summary>
        private Carpa.Collections.ArrayList tempTIArray = new Carpa.Collections.ArrayList();
        /// <summary>
        /// Error list returned by the last failed save, one hash per message with a cmsg entry.
        /// </summary>
        private IList saveErrMsg = null;
        /// <summary>
        /// Header values from ServerContext "HeadData". The as-cast yields null if the entry is not
        /// a HashObject.
        /// </summary>
        private IHashObject headData;
        /// <summary>
        /// Set by DoChange, cleared by DoLoaded, by a successful save, and by choosing not to save
        /// in DoClosing. When true, closing first asks whether to save.
        /// </summary>
        private bool isEdited = false;
        /// <summary>
        /// base.Initialize must run first so ServerContext and Form are ready. InitCustomControl
        /// comes last because it reads headData and vchcode assigned here.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            
            // These unboxing casts require both context entries to hold boxed int values.
            vchcode = (int)ServerContext["Vchcode"];
            timeStamp = (int)ServerContext["TimeStamp"];
            headData = ServerContext["HeadData"] as HashObject;   
         
            InitCustomControl();
        }

        /// <summary>
        /// 是否允许修改他人单据
        /// </summary>
        /// <returns></returns>
        private bool GetCanModifyOtherBill()
        {
            // Asks the service whether the operator holds the permission with this code.
            // InitCustomControl uses the answer for the save button when the bill was entered by
            // someone else.
            return Service.GetLimit(2215);
        }

        /// <summary>
        /// 是否允许删除他人单据
        /// </summary>
        /// <returns></returns>
        private bool GetCanDeleteOtherBill()
        {
            // Same check for the delete permission code. It decides the delete button when the
            // bill belongs to another operator.
            return Service.GetLimit(2226);
        }
    
        /// <summary>
        /// 初始化控件信息
        /// </summary>
        private void InitCustomControl()
        {
            // The product is shown by name only. Its ID is taken from headData again in Save
            // rather than from this control.
            Form.edtPtype.Text = headData.GetValue<string>("pfullname");

            // Save reads back both Value and Text of this editor as the inspector ID and name.
            Form.edtEtype.Value = headData.GetValue<string>("etypeid");
            Form.edtEtype.Text = headData.GetValue<string>("efullname");

            // InputNo is compared with the current operator name by exact string equality. For
            // example, a bill entered by the current operator enables both buttons without
            // querying either permission, because the || stops at the first true operand.
            string inputNo = ServerContext["InputNo"].ToString();  
            //删除按钮：录入人自己的单据可以删除，如果是他人的单据并且该功能点的权限为"允许",则可以删除
            Form.btnDelete.IsEnabled = GlobalStaticParams.CurrOperatorName.Equals(inputNo) || GetCanDeleteOtherBill();
            //保存按钮：新增状态 或 录入人自己的单据可以修改 或  该功能点的权限为"允许"  则为可用状态
            Form.btnSave.IsEnabled = ( (vchcode == 0) || (GlobalStaticParams.CurrOperatorName.Equals(inputNo)) || GetCanModifyOtherBill());
                              
            //初始化单据整体设置
            foreach(IControl control in  Form.Controls)
            {
                // Every TextEditBase control follows the save button. When saving is not allowed,
                // the whole header becomes read-only, so a view-only operator cannot type changes
                // that could never be saved.
                if(control is TextEditBase)
                    (control as TextEditBase).IsReadOnly =!Form.btnSave.IsEnabled;
            }
            // The grid follows the same rule. DoWasteReasonDblClick checks this flag before
            // opening its popup.
            Form.grid.IsReadOnly = !Form.btnSave.IsEnabled;
        }

        /// <summary>
        /// 保存按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void btnSaveClick(object sender, EventArgs e)
        {
            // Save runs only after CheckBeforeSave returns true. A grid validation failure returns
            // false after its message window has been shown.
            if (!CheckBeforeSave())
                return;

            Save();
        }

        /// <summary>
        /// 保存前 检查
        /// </summary>
        /// <returns></returns>
        private bool CheckBeforeSave()
        {
            //检查表格数据
            if (!CheckGridData())
                return false;

            //检查对应原单是否存在
            UIUtils.CheckError(!Service.SourceBillIsExists(PageParams.GetValue<int>("SourceVchtype"),PageParams.GetValue<int>("SourceVchcode")), "原单已被删除，请刷新后重试。");

            //检查时间戳
            UIUtils.CheckError(timeStamp != Service.GetTimeStamp(PageParams.GetValue<int>("SourceVchtype"), PageParams.GetValue<int>("SourceVchcode")), "原单已被修改，请重新打开单据。"); 
            // The grid check is the only step in this method that returns false itself. The
            // source-bill and timestamp conditions are passed to UIUtils.CheckError together with
            // their messages.
            return true;
        }

        /// <summary>
        /// 检查表格数据
        /// </summary>
        /// <returns></returns>
        private bool CheckGridData()
        {
            //特殊字符,非弹出限制
            string text = "<,>,(,%,),&,`,;,',\"";
            //构造弹出参数
            IHashObject messageForm = new HashObject();
            // FullEdit is the mode given to the batch message window. msgList collects one line
            // per failed rule across all rows.
            messageForm["messageMode"] = MessageMode.FullEdit;
            // Starts empty. The popup at the end appears only if some rule appended text.
            messageForm["msgList"] = string.Empty;

            //非空设置
            bool allEmpty = true;
            // Visits every row, including the blank entry row that DoGridAfterDataBind and
            // AfterSelect keep at the bottom. The skips below ignore that row.
            for (int i = 0; i <= Form.grid.RowCount - 1; i++)
            {
                // Rows without an item ID are skipped twice over. They are neither validated nor
                // counted, so a grid with only blank rows leaves allEmpty true.
                if (Form.grid.IsEmptyRow(i))
                    continue;

                // Row data is read through GetRowData here, while PackageGridXML reads rows
                // through CMGetRowData.
                IHashObject rowData = Form.grid.GetRowData(i);
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("titypeid", string.Empty)))
                    continue;

                // All rules run for every item row rather than stopping at the first failure, so
                // one save attempt lists every problem. Messages use i + 1, so grid index 2 is
                // reported as row 3. For example, with a bill quantity of 100, a row whose sumqty
                // is 120 gets the "greater than bill quantity" line, and a row with qty 0 and
                // wasteqty 0 gets the "both zero" line.
                allEmpty = false;


                //检验标准不能包含特殊字符
                if (CommonFunc.CheckSpecialChar(text, rowData.GetValue<string>("teststandard", string.Empty)))
                    messageForm["msgList"] += string.Format("第{0}行检验标准不能包含以下特殊字符:{1}。 ", i + 1, text) +
                                                             Environment.NewLine;

                //检验员不能为空
                if (string.IsNullOrEmpty(rowData.GetValue<string>("etypeid", string.Empty)))
                    messageForm["msgList"] += string.Format("第{0}行检验员不能为空。", i + 1) +
                                                             Environment.NewLine;

                //合格数量，不行格数量不为0
                if (rowData.GetValue<double>("qty", 0) == 0 && rowData.GetValue<double>("wasteqty", 0) == 0)
                    messageForm["msgList"] += string.Format("第{0}行合格数量和不合格数量不能同时为0。", i + 1) +
                                                                Environment.NewLine;

                //检验数量小于单据数量
                if (rowData.GetValue<double>("sumqty", 0) > Func.ToQty(Form.edtBillQty.Value))
                    messageForm["msgList"] += string.Format("第{0}行检验数量不能大于单据数量。", i + 1) +
                                                                Environment.NewLine;

                //不合格原因不能包含特殊字符
                if (CommonFunc.CheckSpecialChar(text, rowData.GetValue<string>("wastereason", string.Empty)))
                    messageForm["msgList"] += string.Format("第{0}行不合格原因不能包含以下特殊字符:{1}。 ", i + 1, text) +
                                                             Environment.NewLine;

                //备注不能包含特殊字符
                if (CommonFunc.CheckSpecialChar(text, rowData.GetValue<string>("comment", string.Empty)))
                    messageForm["msgList"] += string.Format("第{0}行备注不能包含以下特殊字符:{1}。 ", i + 1, text) +
                                                             Environment.NewLine;
            }

            //单据不能为空
            UIUtils.CheckError(allEmpty, "检验项目明细不能为空。");

            //如果有异常消息，则弹出异常窗口
            if (!string.IsNullOrEmpty(messageForm.GetValue<string>("msgList")))
            {
                // Shows all collected messages in one modal window built from the hash above.
                new BatchMessageAction { PageParams = messageForm }.Form.ShowModal();
                // Returning false stops btnSaveClick before Save, so nothing is sent while any
                // rule fails.
                return false;
            }
            //无异常
            return true;
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        private void Save()
        {
            // Header values for SaveData. A Vchcode of 0 marks a new report, otherwise it is the
            // report being updated.
            IHashObject headInfo = new HashObject();
            headInfo["Vchcode"] = vchcode;
            // Source bill type, code and detail order come from the page parameters, the same
            // values used for the existence, timestamp and print lookups.
            headInfo["SourceVchtype"] = PageParams.GetValue<int>("SourceVchtype");
            headInfo["SourceVchcode"] = PageParams.GetValue<int>("SourceVchcode");
            // The source number, check number and order number are sent as the editors' current
            // text.
            headInfo["SourceNumber"] =Form.edtNumber.Text;
            headInfo["SourceDlyorder"] = PageParams.GetValue<int>("SourceDlyorder");
            headInfo["CheckNumber"] =Form.edtCheckNumber.Text;
            headInfo["OrderNumber"] = Form.edtOrderNumber.Text;

            // The inspector is sent as both ID and name from the header editor.
            headInfo["ETypeID"] = Form.edtEtype.Value;
            headInfo["EFullName"] = Form.edtEtype.Text;
            // The product ID comes from the head data the page opened with, since the product
            // editor shows only a name.
            headInfo["PTypeID"] = headData.GetValue<string>("ptypeid");
            // The bill quantity is sent as the editor's raw Value. CheckGridData converts it with
            // Func.ToQty for its comparison.
            headInfo["BillQty"] = Form.edtBillQty.Value;
            // The header comment is the only text that is trimmed before sending.
            headInfo["Comment"] = Form.edtComment.Text.Trim();
            
            // The operator is identified by name, the same string InitCustomControl compares with
            // InputNo.
            headInfo["OperatorID"] = GlobalStaticParams.CurrOperatorName;

            // All item rows go to the server as one XML string in a single field.
            headInfo["XML"] = PackageGridXML();

            //保存
            Service.SaveData(headInfo, 
                result =>
                       {
                        // A positive Vchcode in the reply means the save succeeded. isEdited is
                        // cleared before Form.Close so DoClosing lets the window close without
                        // asking again.
                        if (result.GetValue<int>("Vchcode", 0)>0)
                        {
                            isEdited = false;
                            // Confirms the save to the user before the window closes.
                            MessageBox.Show("检验报告保存成功。");
                            Form.Close();
                        }
                        else
                        {
                            // On failure, the reply's ErrResult list supplies one cmsg per error.
                            // These are joined with line breaks into the same message format the
                            // grid check uses.
                            saveErrMsg = result.GetValue<IList>("ErrResult");

                            IHashObject messageForm = new HashObject();
                            messageForm["messageMode"] = MessageMode.FullEdit;
                            messageForm["msgList"] = string.Empty;

                            foreach (HashObject errOne in saveErrMsg)
                                messageForm["msgList"] +=errOne.GetValue<string>("cmsg", string.Empty)+ Environment.NewLine;
                            //如果有异常消息，则弹出异常窗口
                            if (string.IsNullOrEmpty(messageForm.GetValue<string>("msgList")))
                                return;
                            // Shown only when at least one error text is non-empty. The form stays
                            // open so the user can correct the data.
                            new BatchMessageAction { PageParams = messageForm }.Form.ShowModal();
                            
                        }
                       });
        }
 
        /// <summary>
        /// "删除"按钮的单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void btnDeleteClick(object sender, EventArgs e)
        {
            // Only a saved report (vchcode above zero) can be deleted. For a new report the button
            // does nothing.
            if (vchcode > 0)
            {
                // The confirmation names the bill by the number shown in edtNumber.
                string question = string.Format("是否确认删除【{0}】对应的检验报告？", Form.edtNumber.Text);
                // The option index returned to the callback matches this array, so 0 is the first
                // option.
                string[] optionTexts = new string[] { "     是     ", "     否     " };
                MessageBox.Ask(question, optionTexts,
                              result1 =>
                              {
                                  // Deletion runs only for the first option. The form closes only
                                  // when DeleteData reports true, so a failed delete leaves the
                                  // page open.
                                  if (result1 == 0)
                                      Service.DeleteData(vchcode,
                                                         result => { if (result) Form.Close(); });
                              });
            }
        }

        /// <summary>
        /// "帮助"按钮的单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void HOnClick(object sender, System.EventArgs e)
        {
            
            // Opens the help topic for this page. The second argument is passed to
            // AppUtils.ExecHelp as false.
            AppUtils.ExecHelp("单据处理/采购检验报告", false);
        }
        
        /// <summary>
        /// "关闭"按钮的单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnCloseClick(object sender, EventArgs e)
        {
            // With unsaved changes, the first option runs the full btnSaveClick path, which closes
            // the form itself after a successful save. The other option calls Form.Close, which
            // goes through DoClosing.
            if (isEdited)
            {
                // Same question and options as in DoClosing.
                string question = "数据发生改变，是否保存？";
                string[] optionTexts = new string[] { "     是     ", "     否     " };
                MessageBox.Ask(question, optionTexts,result1 =>
                                                    {
                                                        if (result1 == 0)
                                                            btnSaveClick(sender, e);
                                                        else
                                                            Form.Close();
                                                    });
            }
            else
                Form.Close();
        }
        
        /// <summary>
        /// 检验项目选择后的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoTItypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Relies on DoTItypeSelectorInit having run BeforeSelect for this selection, because
            // AfterSelect reads oldTItypeId and tempTIArray from that call.
            AfterSelect();
        }

        /// <summary>
        /// 选定检验项目后，根据返回的实体赋值
        /// </summary>
        private void AfterSelect()
        {
            //当前行序号
            int rowIndex = Form.grid.SelectedRowIndex;
            //当前行数据
            IHashObject rowHash = Form.grid.SelectedRowData;
            //所选行的检验项目ID
            string rowTypeID = rowHash.GetValue<string>("titypeid");

            //没有选择则清空所选行表格数据
            if (oldTItypeId == "0")
            {
                //该检验项目存在了需要提示
                if (tempTIArray.Contains(rowTypeID)) 
                {
                    // The row was empty before, and the chosen item already appears in another
                    // row. The row's new data is wiped so it returns to blank.
                    MessageBox.Show(string.Format("已经存在检验项目【{0}】的记录，不允许重复。",rowHash.GetValue<string>("tifullname")));
                    Form.grid.ClearSelectedRowData();
                    // Puts the selection back on the same row after clearing.
                    Form.grid.SelectedRowIndex = rowIndex;
                }
                else
                {
                    // For a new, unique item, the service returns the item's default test standard
                    // and inspector. These overwrite the row's values in the callback.
                    Service.GetTItypeInfo(rowTypeID, result =>
                                {
                                    // The four values replace whatever the row held, so a newly
                                    // chosen item always starts from its own defaults.
                                    rowHash["teststandard"] = result.GetValue<string>("teststandard");
                                    rowHash["etypeid"] = result.GetValue<string>("etypeid");
                                    rowHash["eusercode"] = result.GetValue<string>("eusercode");
                                    rowHash["efullname"] = result.GetValue<string>("efullname");

                                    //数据绑定
                                    Form.grid.ModifySelectedRowData(rowHash);

                                    // If the filled row was the last one, a new blank row is
                                    // appended so there is always an entry row at the bottom. For
                                    // example, with rows 0 to 2 where row 2 is blank, filling row
                                    // 2 appends row 3.
                                    if (rowIndex == Form.grid.RowCount - 1)
                                        Form.grid.AppendRowData(Form.grid.CreateRowData(), true);

                                    // Keeps the edited row selected after the row data change and
                                    // any append.
                                    Form.grid.SelectedRowIndex = rowIndex;
                                });
                }
               
            }
            else
            {
                //没有改变检验项目则返回
                if (rowTypeID == oldTItypeId)
                    return;

                //如果检验项目存在则赋值原来选择的检验项目值并报错
                if (tempTIArray.Contains(rowTypeID))
                {
                    // The row already had an item, and the new choice duplicates another row.
                    // Instead of clearing, the item ID, code and name saved by BeforeSelect are
                    // written back, so the row keeps its earlier item and its other columns.
                    MessageBox.Show(string.Format("已经存在检验项目【{0}】的记录，不允许重复。", rowHash.GetValue<string>("tifullname")));
                    rowHash["titypeid"] = oldTItypeId;
                    rowHash["tiusercode"] = oldUserCode;
                    rowHash["tifullname"] = oldFullName;
                    Form.grid.ModifySelectedRowData(rowHash);
                    // Keeps the selection on the restored row.
                    Form.grid.SelectedRowIndex = rowIndex;
                }
                else
                {
                    // The item changed to a unique one, so defaults are fetched as in the
                    // empty-row branch. This branch does not append a row.
                    Service.GetTItypeInfo(rowTypeID, result =>
                                                         {
                                                             rowHash["teststandard"] =result.GetValue<string>("teststandard");
                                                             rowHash["etypeid"] = result.GetValue<string>("etypeid");
                                                             rowHash["eusercode"] = result.GetValue<string>("eusercode");
                                                             rowHash["efullname"] = result.GetValue<string>("efullname");

                                                             //数据绑定
                                                             Form.grid.ModifySelectedRowData(rowHash);
                                                             // Keeps the selection on the edited row.
                                                             Form.grid.SelectedRowIndex = rowIndex;
                                                         });
                }
            }
        }
        
        /// <summary>
        /// 检验项目选定前的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoTItypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            // Must run before the selector opens so the snapshot reflects the grid before the
            // user's choice changes the row.
            BeforeSelect();
            
            // Limits the item selector with the NotStopped and NotModified options.
            e.Edit.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> ( new[] {BaseSelectOption.NotStopped, BaseSelectOption.NotModified});
            // Passes this Assistant1 value to the item selector as given.
            e.Edit.SelectorPageParams["Assistant1"] = ";buy;";
        }

        /// <summary>
        /// 选定检验项目前，整理filter信息
        /// </summary>
        private void BeforeSelect()
        {
            // Takes the grid's rows as a list of hash objects. When the result is null,
            // tempTIArray keeps the contents of the previous call.
            tempFormData = Form.grid.SaveData();

            if (tempFormData !=null)
            {
                tempTIArray.Clear();
                for(int i=0;i< tempFormData.Count;i++)
                {
                    HashObject hashTemp =(HashObject) tempFormData[i];
                    // Every row's item ID is recorded, including the selected row's own item and
                    // an empty value for the blank row.
                    tempTIArray.Add(hashTemp.GetValue<string>("titypeid"));
                }
            }
            
            //获取存在的检验项目ID
            IHashObject rowHash = Form.grid.SelectedRowData;
            // A null or empty selected row sets the "0" marker that sends AfterSelect down its
            // empty-row branch. The old code and name are left as they were.
            if (rowHash == null || rowHash.Count == 0)
            {
                oldTItypeId = "0";
            }
            else
            {
                // The previous item of the selected row is recorded so a duplicate choice can be
                // undone.
                oldTItypeId = rowHash.GetValue<string>("titypeid");
                oldUserCode = rowHash.GetValue<string>("tiusercode");
                oldFullName = rowHash.GetValue<string>("tifullname");
            }
        }

        /// <summary>
        /// 检验项目回车事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoTItypeEnterPress(object sender, SelectorEnterPressEventArgs e)
        {
            SelectorColumn tiSelector = sender as SelectorColumn;
            // Sets the EnterEffct flag in the selector's page parameters when Enter is pressed in
            // the item column.
            tiSelector.SelectorPageParams["EnterEffct"] = true;
        }

        /// <summary>
        /// 打包成XML数据
        /// </summary>
        /// <returns></returns>
        private string PackageGridXML()
        {
            string result = string.Empty;
            string fieldName = string.Empty;

            // Every item row becomes one RECORD element inside a single ROOT element.
            result = "<ROOT>";
               
            // The same row rules as validation apply here: rows that are null or have no item ID
            // are left out.
            for (int rowIndex = 0; rowIndex <= Form.grid.RowCount - 1; rowIndex++)
            {
                //取每行数据
                IHashObject rowData = Form.grid.CMGetRowData(rowIndex);
                //如果是空行数据则继续
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("titypeid", string.Empty)))
                    continue; 
                
                // Attribute names are the column's DataField in upper case, so "teststandard"
                // becomes TESTSTANDARD="...".
                result += "<RECORD ";

                //打包成XML
                foreach (Column column in Form.grid.Columns)
                {
                    // Text and selector columns go through ReplaceSpecialChar, which escapes &, <
                    // and doubled single quotes in the formatted attribute. Other column kinds
                    // apart from number columns are not written.
                    if (column is TextColumn)
                    {
                        fieldName = (column as TextColumn).DataField;
                        result += ReplaceSpecialChar(fieldName.ToUpper() + "=\"{0}\"{1}", rowData.GetValue<string>(fieldName, ""), " ");
                    }
                    else if (column is XWSelectorColumn)
                    {
                        fieldName = (column as XWSelectorColumn).DataField;
                        result += ReplaceSpecialChar(fieldName.ToUpper() + "=\"{0}\"{1}", rowData.GetValue<string>(fieldName, ""), " ");
                    }
                    else if (column is XWNumberColumn)
                    {
                        fieldName = (column as XWNumberColumn).DataField;
                        // Number columns are formatted directly from the row's double value,
                        // defaulting to 0. For example, qty 5 gives QTY="5" followed by a space.
                        result += string.Format("{0}=\"{1}\" ", fieldName.ToUpper(), rowData.GetValue<double>(fieldName, 0));
                    }
                }

                // Closes each record as an empty element, with all data held in attributes.
                result += "/>";
            }

            result += "</ROOT>";

            // For example, two item rows give "<ROOT><RECORD .../><RECORD .../></ROOT>", and a
            // grid with no item rows gives "<ROOT></ROOT>".
            return result;
        }

        /// <summary>
        /// Formats the attribute template with the value and trailing separator, then applies the
        /// replacements to the whole formatted string. For example, TESTSTANDARD="{0}"{1} with
        /// "a&lt;b" and " " yields TESTSTANDARD="a&amp;lt;b" followed by a space.
        /// </summary>
        private string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            // Replacement happens after formatting, so it also covers the attribute name and
            // quotes, not only the value.
            AText = string.Format(AText, value, spaceStr);

            //转化成XML时做一层转换，为了与云端XML包含的特殊字符一致。
            //字符串中的"&" 要换成 "&amp;"（转成xml后&为关键字，不能直接用） 
            AText = AText.Replace("&", "&amp;");

            //字符串中的"<" 要换成 "&lt;"（转成xml后“<”为关键字，不能直接用） 
            AText = AText.Replace("<", "&lt;");

            //字符串中的"''" 要换成 "&apos;"
            AText = AText.Replace("''", "&apos;");
            // & is replaced before < so that the ampersand inside a produced &lt; is not escaped a
            // second time.
            return AText;
        }


        /// <summary>
        /// 数量改变的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoQtyChange(object sender, ColumnChangeEventArgs e)
        {
            // Recomputes the row total from its two quantities. For example, qty 8 and wasteqty 2
            // give sumqty 10, the value CheckGridData compares with the bill quantity.
            IHashObject rowHash = Form.grid.SelectedRowData;

            rowHash["sumqty"] = rowHash.GetValue<double>("qty", 0) +rowHash.GetValue<double>("wasteqty", 0);

            // Writes the total back to the selected row. ColumnCanModify never lets users edit
            // sumqty directly.
            Form.grid.ModifySelectedRowData(rowHash);
        }

        /// <summary>
        /// 检验项目发生改变的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoTItypeChange(object sender, EventArgs e)
        {
            // No selected row means there is nothing to clear.
            IHashObject rowHash = Form.grid.SelectedRowData;
            if(rowHash==null)
                return;

            // && binds tighter than ||, so the row is cleared when the code column changed and is
            // now empty, or when the name column changed and is now empty. The sender must be the
            // XWSelectorColumn that fired the change.
            if ((sender as XWSelectorColumn).DataField=="tiusercode" &&string.IsNullOrEmpty(rowHash.GetValue<string>("tiusercode", string.Empty)) ||
                    (sender as XWSelectorColumn).DataField == "tifullname" && string.IsNullOrEmpty(rowHash.GetValue<string>("tifullname", string.Empty)))
            {
                // Clearing the item empties the whole row, which turns it into a blank row that
                // validation and XML packing skip.
                Form.grid.ClearSelectedRowData();
            }
        }

        /// <summary>
        /// 检验员发生改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoEtypeChange(object sender, EventArgs e)
        {
            // No selected row means there is nothing to reset.
            IHashObject rowHash = Form.grid.SelectedRowData;
            if (rowHash == null)
                return;

            // Same condition shape as DoTItypeChange, applied to the inspector code and name
            // columns.
            if ((sender as XWSelectorColumn).DataField == "eusercode" && string.IsNullOrEmpty(rowHash.GetValue<string>("eusercode", string.Empty)) ||
                    (sender as XWSelectorColumn).DataField == "efullname" && string.IsNullOrEmpty(rowHash.GetValue<string>("efullname", string.Empty)))
            {
                // All three inspector values are emptied together so no ID is left behind with
                // blank text. Validation then reports the missing inspector on save.
                rowHash["etypeid"] = string.Empty;
                rowHash["eusercode"] = string.Empty;
                rowHash["efullname"] = string.Empty;
                Form.grid.ModifySelectedRowData(rowHash);
            }
        }

        /// <summary>
        /// 开始编辑单元格的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoGridCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // The grid passes the column being edited and the row's data. The edit is cancelled
            // when ColumnCanModify says no.
            string column = e.Column.DataField;
            IHashObject dataHash = (IHashObject)e.RowData;

            //检验项目为空的行，除了检验项目，其他均不可编辑。
            if (!ColumnCanModify(e.Column, e.RowIndex, dataHash))
                e.Cancel = true;
        }

        /// <summary>
        /// 判断该列是否可以编辑
        /// </summary>
        /// <param name="column"></param>
        /// <param name="rowIndex"></param>
        /// <param name="data"></param>
        private bool ColumnCanModify(Column column,int rowIndex, IHashObject data)
        {
            // Item code and name are always editable so a blank row can receive an item. Every
            // other column except sumqty is editable only when the row has an item ID. sumqty is
            // never editable because DoQtyChange derives it. For example, the qty cell of the
            // blank bottom row returns false, and the edit is cancelled.
            string columnName = column.DataField;

            //检验项目编号和名称可编辑
            if (columnName == "tiusercode" || columnName=="tifullname")
                return true;
            //检验项目不是空行(不是新增行)，除检验数量外均可以修改
            if (data!=null && (!string.IsNullOrEmpty(data.GetValue<string>("titypeid", string.Empty)))&& columnName != "sumqty")
                return true;

            //空行合格数量和不合格数量不可以修改
            return false;
        }

        /// <summary>
        /// 绑定数据后，添加一行空行数据 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoGridAfterDataBind(object sender, EventArgs e)
        {
            // Adds the blank entry row after every data bind. AfterSelect keeps one at the end
            // once that row is filled.
            Form.grid.AppendRowData(Form.grid.CreateRowData(), true);
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoClosing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled only when there are unsaved changes. Form.Close is called
            // again after the unsaved-change prompt is answered. If the user chooses to save and
            // the save fails, the form stays open.

            //关闭事件
            if (isEdited)
            {
                // Cancelling comes first because the question is answered in a callback after this
                // handler has returned.
                e.Cancel = true;
                string question = "数据发生改变，是否保存？";
                string[] optionTexts = new string[] { "     是     ", "     否     " };
                // The first option saves through btnSaveClick, which closes the form only on
                // success.
                MessageBox.Ask(question, optionTexts, result1 =>
                                   {  if (result1 == 0) 
                                           btnSaveClick(sender, e); 
                                     else 
                                     {
                                           // Clearing the flag before Form.Close lets the next
                                           // pass through this handler close the window without
                                           // asking again.
                                           isEdited = false;
                                           Form.Close();
                                     }
                                    });
            }
        }

        /// <summary>
        /// 检验数量合计值
        /// </summary>
        private double SumQty
        {
            // Reads the grid's summary value for the sumqty column.
            get
            {
                Column column = Form.grid.FindColumn("sumqty", true);
                // A missing column gives 0. Otherwise the summary is converted with Func.ToQty.
                return column == null ? 0 : Func.ToQty(column.SummaryValue);
            }
        }
       
        /// <summary>
        /// 单据发生改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoChange(object sender, EventArgs e)
        {
            // Any change event marks the report as unsaved, which makes both close paths ask
            // before closing.
            isEdited = true;
        }

        /// <summary>
        /// 单据装在完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoLoaded(object sender, EventArgs e)
        {
            // Resets the flag after loading so the page opens in an unchanged state.
            isEdited = false;
        }

        /// <summary>
        /// 不合格原因弹出事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoWasteReasonDblClick(object sender, EventArgs e)
        {
            // On a read-only grid the reason picker does not open.
            if (Form.grid.IsReadOnly)
                return;

            IHashObject rowdata = Form.grid.SelectedRowData;
            // The picker opens only for rows that already have an item ID.
            if (rowdata == null ||string.IsNullOrEmpty( rowdata.GetValue<string>("titypeid")))
                return;

            IHashObject pageParams = new HashObject();
            // Passes BaseMode JTC to the summary list with no filter.
            pageParams["BaseMode"] = "JTC";//验货不合格原因
            pageParams["filterStr"] = "";
            pageParams["isFilter"] = false;
            // Opens the common summary list selector as a modal form. The chosen reason is read in
            // its Ok handler.
            Form form = PageManager.ShowModal(string.Format("{0}/Selector/SummaryList.gaml","Common"),pageParams);
            form.Ok+=(o,eo)=>
                          {
                              // The selection comes back in the form's retRecords hidden field. A
                              // missing field or an empty list leaves the row unchanged.
                              HiddenField retRecords =(HiddenField) form.FindControl("retRecords");
                              if (retRecords == null)
                                  return;

                              if (((List<BaseInfo>)retRecords.Value).Count==0)
                                  return;

                              if(rowdata==null)
                                  rowdata = Form.grid.CreateRowData();

                              // Only the first selected record is used. Its full name becomes the
                              // row's waste reason.
                              rowdata["wastereason"] = ((List<BaseInfo>)retRecords.Value)[0].FullName;

                              // Writes the reason back to the row that was selected when the
                              // picker opened.
                              Form.grid.ModifySelectedRowData(rowdata);
                          };
        }

        /// <summary>
        /// 打印前的事件
        /// </summary>
        /// <param name="e"></param>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Master fields are filled first, then detail data is loaded by the method that
            // matches the report engine in use, and only then is the report produced.
            LoadPrintMasterData(ref e);
            if (e.Sender.IsUsingCarpaReport)
            {
                PrintCommon.LoadCarpaPrintDetailData(ref e);
            }
            else
            {
                PrintCommon.LoadOldPrintDetailData(ref e);
            }            
            // Runs the report after all data has been added to the event arguments.
            e.DoReport();
        }

        /// <summary>
        /// 打印后的事件
        /// </summary>
        /// <param name="e"></param>
        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {

        }

        /// <summary>
        /// Printing is allowed exactly when the form's print button is enabled.
        /// </summary>
        public bool HasPrintRight()
        {
            return Form.btnPrint.IsEnabled;
        }

        /// <summary>
        ///加载打印主表数据
        /// </summary>
        /// <param name="e"></param>
        private void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            //加载通用打印数据
            PrintCommon.LoadPrintMasterData(ref e);

            //加载供应商基础信息
            SetBtypePrintData(ref e);

            //加载存货基础信息
            SetPtypePrintData(ref e);

        }
        /// <summary>
        /// 获取供应商打印数据
        /// </summary>
        /// <param name="e"></param>
        private void SetBtypePrintData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            MasterFieldData fieldData = new MasterFieldData();

            // Supplier details come from the source bill's type and code. A null result adds no
            // supplier fields at all.
            IHashObject btypeInfo = Service.GetBtypeInfo(PageParams.GetValue<int>("SourceVchtype"), PageParams.GetValue<int>("SourceVchcode"));
            if (btypeInfo != null)
            {
                // Each field below has the same shape. Its name is this prefix plus a suffix, its
                // dataField equals its name, and its value is one btypeInfo key with "" as the
                // default. It is added to both MasterFields and MasterData under that name.
                string cap = "供应商";
                //编号
                fieldData = new MasterFieldData();
                fieldData.name = cap + "编号";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("usercode", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //全名
                fieldData = new MasterFieldData();
                fieldData.name = cap + "全名";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("fullname", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //简名
                fieldData = new MasterFieldData();
                fieldData.name = cap + "简名";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("name", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //地址
                fieldData = new MasterFieldData();
                fieldData.name = cap + "地址";
                fieldData.dataField = fieldData.name;
                // The address field takes the telandaddress key.
                fieldData.value = btypeInfo.GetValue<string>("telandaddress", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //电话
                fieldData = new MasterFieldData();
                fieldData.name = cap + "电话";
                fieldData.dataField = fieldData.name;
                // The phone field takes the area key, and the region field below takes areaname.
                fieldData.value = btypeInfo.GetValue<string>("area", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //手机
                fieldData = new MasterFieldData();
                fieldData.name = cap + "手机";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("mobile", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //地区
                fieldData = new MasterFieldData();
                fieldData.name = cap + "地区";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("areaname", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //传真
                fieldData = new MasterFieldData();
                fieldData.name = cap + "传真";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("fax", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //联系人
                fieldData = new MasterFieldData();
                fieldData.name = cap + "联系人";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("person", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //税号
                fieldData = new MasterFieldData();
                fieldData.name = cap + "税号";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("taxnumber", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //电邮
                fieldData = new MasterFieldData();
                fieldData.name = cap + "电子信箱";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("email", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备注1
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备注1";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("comment1", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备注2
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备注2";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("comment2", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备注3
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备注3";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("comment3", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备注4
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备注4";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("comment4", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备注5
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备注5";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("comment5", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备注6
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备注6";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("comment6", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备注7
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备注7";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("comment7", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备注8
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备注8";
                fieldData.dataField = fieldData.name;
                fieldData.value = btypeInfo.GetValue<string>("comment8", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);
            }
        }

        /// <summary>
        /// 获取存货打印数据
        /// </summary>
        /// <param name="e"></param>
        private void SetPtypePrintData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            MasterFieldData fieldData = new MasterFieldData();

            // Stock details also use the source detail order, so they come from the specific
            // detail line of the source bill. A null result adds no stock fields.
            IHashObject ptypeInfo = Service.GetPtypeInfo(PageParams.GetValue<int>("SourceVchtype"), PageParams.GetValue<int>("SourceVchcode"), PageParams.GetValue<int>("SourceDlyorder"));
            if (ptypeInfo != null)
            {
                // Uses the same field pattern as the supplier block, with this prefix.
                string cap = "存货";
                //财务自定义项1
                fieldData = new MasterFieldData();
                fieldData.name = cap + "自定义项1";
                fieldData.dataField = fieldData.name;
                // The four custom fields take the c1fullname through c4fullname keys.
                fieldData.value = ptypeInfo.GetValue<string>("c1fullname", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //财务自定义项2
                fieldData = new MasterFieldData();
                fieldData.name = cap + "自定义项2";
                fieldData.dataField = fieldData.name;
                fieldData.value = ptypeInfo.GetValue<string>("c2fullname", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //财务自定义项3
                fieldData = new MasterFieldData();
                fieldData.name = cap + "自定义项3";
                fieldData.dataField = fieldData.name;
                fieldData.value = ptypeInfo.GetValue<string>("c3fullname", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //财务自定义项4
                fieldData = new MasterFieldData();
                fieldData.name = cap + "自定义项4";
                fieldData.dataField = fieldData.name;
                fieldData.value = ptypeInfo.GetValue<string>("c4fullname", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //简名
                fieldData = new MasterFieldData();
                fieldData.name = cap + "简名";
                fieldData.dataField = fieldData.name;
                fieldData.value = ptypeInfo.GetValue<string>("name", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备注
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备注";
                fieldData.dataField = fieldData.name;
                fieldData.value = ptypeInfo.GetValue<string>("comment", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //产地
                fieldData = new MasterFieldData();
                fieldData.name = cap + "产地";
                fieldData.dataField = fieldData.name;
                fieldData.value = ptypeInfo.GetValue<string>("area", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //品牌
                fieldData = new MasterFieldData();
                fieldData.name = cap + "品牌";
                fieldData.dataField = fieldData.name;
                fieldData.value = ptypeInfo.GetValue<string>("brandname", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备用1
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备用1";
                fieldData.dataField = fieldData.name;
                // The eight spare fields map in order to the comment1 through comment8 keys.
                fieldData.value = ptypeInfo.GetValue<string>("comment1", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备用2
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备用2";
                fieldData.dataField = fieldData.name;
                fieldData.value = ptypeInfo.GetValue<string>("comment2", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备用3
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备用3";
                fieldData.dataField = fieldData.name;
                fieldData.value = ptypeInfo.GetValue<string>("comment3", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备用4
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备用4";
                fieldData.dataField = fieldData.name;
                fieldData.value = ptypeInfo.GetValue<string>("comment4", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备用5
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备用5";
                fieldData.dataField = fieldData.name;
                fieldData.value = ptypeInfo.GetValue<string>("comment5", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备用6
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备用6";
                fieldData.dataField = fieldData.name;
                fieldData.value = ptypeInfo.GetValue<string>("comment6", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备用7
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备用7";
                fieldData.dataField = fieldData.name;
                fieldData.value = ptypeInfo.GetValue<string>("comment7", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);

                //备用8
                fieldData = new MasterFieldData();
                fieldData.name = cap + "备用8";
                fieldData.dataField = fieldData.name;
                fieldData.value = ptypeInfo.GetValue<string>("comment8", "");
                e.MasterFields.Add(fieldData);
                e.MasterData.Add(fieldData.name, fieldData.value);
            }
        }
/// <summary>
        /// 检验员选择前
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoEtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            //设置检验员选择条件
            e.Edit.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>(new[] { BaseSelectOption.NotStopped, BaseSelectOption.NotModified });
        }

        /// <summary>
        /// Builds the action around an existing form instance passed to the base class.
        /// </summary>
        public BuyTestingReportAction(BuyTestingReportForm form) : base(form)
        {
        }

        /// <summary>
        /// Parameterless constructor. CreateForm provides a form loaded from the page's GAML file.
        /// </summary>
        public BuyTestingReportAction()
        {
        }

        protected override BuyTestingReportForm CreateForm()
        {
            // Loads the page layout from this GAML path, typed as BuyTestingReportForm.
            return GamlReader.LoadForm<BuyTestingReportForm>("BuyManage/BusinessManage/BuyTestingReport.gaml");
        }

    }
}
