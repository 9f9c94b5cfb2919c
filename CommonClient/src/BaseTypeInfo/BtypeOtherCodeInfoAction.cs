/*
 * Lets the user map one customer or supplier to a list of stock items, each with its own code. The
 * user picks the partner and the items in a grid, and the page saves them as two XML strings
 * through the page's service. Page parameters set the mode, the record number, the print flag and
 * whether the partner is a customer. PtypeSelect fills grid rows from the item selector and skips
 * items already listed. Context-menu handlers edit the code column in bulk. Saving always runs
 * BeforeWriteData first, then, in modes "A" and "C", an overwrite check, then WriteData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Carpa;
using Carpa.Collections;
using System.Text;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using CommonClient.BaseTypeInfo;
using CommonClient.Message;
using CommonClient.Selector;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls;
using Carpa.Net;
using CommonServer.BaseTypeInfo.Proxy;
using CommonClient.Report;
using System.Collections;

namespace CommonClient.BaseTypeInfo
{/// <summary>
/// 存货多编码设置Action。
/// </summary>
public class BtypeOtherCodeInfoAction : PageAction<BtypeOtherCodeInfoForm,BtypeOtherCodeInfoServiceProxy>, IPrintReportInterceptor, IPrintReportCheckRight
{public event WebServiceSucceedEventHandler<int> OnUpdateList;
 /// <summary>
 /// Page mode from the "mode" parameter (default "A"); modes "A" and "C" allow choosing the partner
 /// and trigger the overwrite check on save.
 /// </summary>
 private string FMode;
 /// <summary>
 /// Record number sent with both XML strings; modes "A" and "C" reset it to 0 or to the existing
 /// record found for the partner.
 /// </summary>
 private int FRec;
 private bool FIsClient;
 /// <summary>
 /// Either "客户" or "供应商", set by IniBtype and used in every validation and confirmation message.
 /// </summary>
 private string FBtypeCaption;

 public BtypeOtherCodeInfoAction(BtypeOtherCodeInfoForm form) : base(form)
 {
 }

 public BtypeOtherCodeInfoAction()
 {
 }

 protected override BtypeOtherCodeInfoForm CreateForm()
 {return GamlReader.LoadForm<BtypeOtherCodeInfoForm>("BaseTypeInfo/BtypeOtherCodeInfo.gaml");
 }

/// <summary>
/// 加载数据。
/// </summary>
public override void Initialize()
{base.Initialize();
 // Page parameters are read here, so a missing "mode" gives "A" and a missing "rec" gives 0.
 FMode = PageParams.GetValue<string>("mode", "A");
 FRec = PageParams.GetValue<int>("rec", 0);
 // The partner editor can only be changed in modes "A" and "C"; in other modes the partner is
 // fixed.
 Form.edtBtype.IsEnabled = FMode.In(new string[] { "A", "C" });
 Form.mainGrid.PopopMenuLoading += mainGrid_PopopMenuLoading;
 Form.mainGrid.PopopMenuLoaded += mainGrid_PopopMenuLoaded;

 // The print flag also controls export and report distribution, and HasPrintRight returns the
 // print button's visibility, so all four follow this one parameter.
 bool isprint = PageParams.GetValue<bool>("isprint", false); //联机模块内批量自动打印标记
 Form.btnPrint.IsVisible = isprint;
 Form.mainGrid.AllowExport = isprint;
 Form.mainGrid.AllowDistributingReport = isprint;
}

/// <summary>
/// 初始化供应商客户编辑框。
/// </summary>
private void IniBtype()
{var obj = Form.edtBtype.SelectorPageParams;
// Both branches below share this selector option; only the label, type name and caption differ.
obj["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.FullName1114_1116_None };
 if (FIsClient)
 {Form.edtBtype.Label = "客  户";
  Form.edtBtype.TypeName = "bctype";
  Form.edtBtype.DisplayField = "bfullname";
  FBtypeCaption = "客户"; }
 else
 {Form.edtBtype.Label = "供应商";
  Form.edtBtype.TypeName = "bstype";
  Form.edtBtype.DisplayField = "bfullname";
  FBtypeCaption = "供应商"; }
}

/// <summary>
/// 弹出菜单加载完毕事件。
/// </summary>
private void mainGrid_PopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
{foreach (MenuItem temp in e.PopupMenu.Items)
 {if (!(temp.Tag is TBillPopupItem))
   continue;
  // Items are matched by their Tag, which mainGrid_PopopMenuLoading sets to a TBillPopupItem
  // value; items without such a tag are left as they are.
  switch ((TBillPopupItem)temp.Tag)
  {case TBillPopupItem.插入存货:
   case TBillPopupItem.前插一行:
   case TBillPopupItem.后插一行:
   case TBillPopupItem.删除一行:
    break;
   case TBillPopupItem.整列填充:
   case TBillPopupItem.空白填充:
   case TBillPopupItem.整列清空:
    // The fill and clear commands only write the "othercode" field, so they are shown and enabled
    // only when the focused column is that field.
    temp.IsVisible = Form.mainGrid.FocusedColumn.DataField == "othercode";
    temp.IsEnabled = Form.mainGrid.FocusedColumn.DataField == "othercode";
    break;
   case TBillPopupItem.发送短信:
    break;} } }

       /// <summary>
        /// 弹出菜单加载中事件。
        /// </summary>
        private void mainGrid_PopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {MenuItem item = new MenuItem();
        item.Text = "存货";
        item.Tag = TBillPopupItem.插入存货;
        item.BeginGroup = true;
        // Opens the item's detail view for the selected row; it does nothing when there is no
        // selected row or the row has no item id.
        item.Click += delegate
         {if (Form.mainGrid.SelectedRowData == null || string.IsNullOrEmpty(Form.mainGrid.SelectedRowData.GetValue<string>("ptypeid")))
           return;
          BaseIntf baseintf = new BaseIntf();
          baseintf.ViewBaseInfo(BasicType.存货, Form.mainGrid.SelectedRowData.GetValue<string>("ptypeid"));
         };
        e.PopupMenu.Items.Add(item);
        item = new MenuItem();
        item.Text = "前插一行";
        item.Tag = TBillPopupItem.前插一行;
        item.BeginGroup = true;
        item.Click += delegate
         {Form.mainGrid.CMAddOneRowUp();
          };
        e.PopupMenu.Items.Add(item);

        item = new MenuItem();
        item.Text = "后插一行";
        item.Tag = TBillPopupItem.后插一行;
        item.Click += delegate
         {Form.mainGrid.CMAddOneRowDown();
          };
        e.PopupMenu.Items.Add(item);

        item = new MenuItem();
        item.Text = "删除一行";
        item.Tag = TBillPopupItem.删除一行;
        item.Click += delegate
         {Form.mainGrid.CMDeleteSelectRow();
          };
        e.PopupMenu.Items.Add(item);

        item = new MenuItem();
        item.Text = "整列填充";
        item.BeginGroup = true;
        item.Tag = TBillPopupItem.整列填充;
        // Copies the selected row's code into every other row that has an item, overwriting
        // existing codes. If the selected row has no code, nothing changes.
        item.Click += delegate
         {int currRow = Form.mainGrid.SelectedRowIndex;
          IHashObject currRecord = Form.mainGrid.SelectedRowData;
          if (currRecord == null)
           return;
          string othercode = currRecord.GetValue<string>("othercode");
          if (string.IsNullOrEmpty(othercode))
           return;
          int row = 0;
          for (; row <= Form.mainGrid.RecordCount - 1; row++)
          {if (IsRowEmpty(row) || row == currRow)
            continue;
           IHashObject entity = Form.mainGrid.CMGetRowData(row);
           entity["othercode"] = othercode;
           Form.mainGrid.ModifyRowData(row, entity, true); } };
        e.PopupMenu.Items.Add(item);
        item = new MenuItem();
        item.Text = "空白填充";
        item.Tag = TBillPopupItem.空白填充;
        // Like the fill above, but only rows whose code is still empty get the value. For example,
        // with codes "A", "", "B" and row 0 selected, only row 1 becomes "A".
        item.Click += delegate
         {int currRow = Form.mainGrid.SelectedRowIndex;
          IHashObject currRecord = Form.mainGrid.SelectedRowData;
          if (currRecord == null)
           return;
          string othercode = currRecord.GetValue<string>("othercode");
          if (string.IsNullOrEmpty(othercode))
           return;
          int row = 0;
          for (; row <= Form.mainGrid.RecordCount - 1; row++)
          {if (IsRowEmpty(row) || row == currRow)
            continue;
           IHashObject entity = Form.mainGrid.CMGetRowData(row);
           if (!string.IsNullOrEmpty(entity.GetValue<string>("othercode")))
            continue;
           entity["othercode"] = othercode;
           Form.mainGrid.ModifyRowData(row, entity, true); } };
        e.PopupMenu.Items.Add(item); item = new MenuItem();
        item.Text = "整列清空";
        item.Tag = TBillPopupItem.整列清空;
        // Clears the code on every row that has an item, the selected row included, with no source
        // value needed.
        item.Click += delegate
         {int row = 0;
          for (; row <= Form.mainGrid.RecordCount - 1; row++)
          {if (IsRowEmpty(row))
            continue;
           IHashObject entity = Form.mainGrid.CMGetRowData(row);
           entity["othercode"] = "";
           Form.mainGrid.ModifyRowData(row, entity, true); } };
        e.PopupMenu.Items.Add(item);
        }

       /// <summary>
       /// 保存并退出。
       /// </summary>
       internal void btnOkClick(object sender, EventArgs e)
       {if (BeforeWriteData())
          {if (FMode.In(new string[] { "A", "C" }))
            {int tempRec = 0;
             FRec = 0;
             // In modes "A" and "C" the partner may already have a record; a positive result means
             // saving would overwrite it.
             tempRec = Service.GetBtypeOtherCodeRec(Form.edtBtype.Value.ToString());
             if (tempRec > 0)
              {UIUtils.CheckError(!Service.GetModifyLimit(), "没有修改权限，不能覆盖" + FBtypeCaption + "的多编码。");
               MessageBox.ConfirmOk(FBtypeCaption + "已经设置了多编码，是否覆盖？", delegate { FRec = tempRec; WriteData(); }); }
             else WriteData();
            }
           else WriteData();
          }
       }

        /// <summary>
        /// 取消按钮。
        /// </summary>
        internal void DoCancel(object sender, EventArgs e)
        {isEnabled = true;
        }


        /// <summary>
        /// Returns true for any index at or past RecordCount, for a null row and for a row without
        /// an item id, so the bulk menu commands skip placeholder rows.
        /// </summary>
        private bool IsRowEmpty(int nRow)
        {if (nRow < Form.mainGrid.RecordCount)
          {IHashObject rowdata = Form.mainGrid.CMGetRowData(nRow);
           if (rowdata == null)
            return true;
           else
            return string.IsNullOrEmpty(rowdata.GetValue<string>("ptypeid"));
          }
         else
          return true;
        }

        /// <summary>
        /// 因为往BtypeOtherCode里面保存数据是没有封装有实体模型的，所以需要程序员在客户端进行数据的验证。
        /// </summary>
        private bool BeforeWriteData()
        {UIUtils.CheckError(Form.edtBtype.Value == null || string.IsNullOrEmpty(Form.edtBtype.Value.ToString()), FBtypeCaption + "不能为空。"); //确保供应商不能为空。

          UIUtils.CheckError(!Service.CheckBtypeExists(Form.edtBtype.Value.ToString()), //检查客户/供应商是否存在。
                             string.Format("{1}\"{0}\"已被分类或者删除，请重新选择。", Form.edtBtype.Text, FBtypeCaption));
          int count1 = 0;//存货是否有数据。
          const int MAXTEXTLEN = 50;//自定义编码的最大长度。
          int row = 0;//当前行。
          MessageComm msgComm = new MessageComm();
          // The loop runs from index 0 to RowCount - 2; row is the 1-based number used in
          // messages, so index 0 is reported as row 1.
          for (int i = 0; i < Form.mainGrid.RowCount - 1; i++)
          {row++;
           var data = Form.mainGrid.CMGetRowData(i);
           if (data == null)
            continue;
           var ptypeid = data.GetValue<string>("ptypeid");
           if (string.IsNullOrEmpty(ptypeid))
            continue;
           // Only rows with an item id count toward the "at least one row" rule checked after the
           // loop.
           count1++;
           var ptypeName = data.GetValue<string>("pfullname"); //供检查存货是否存在，保存的时候收取。
           var pOthercode = data.GetValue<string>("othercode"); //验证自定义编码。
           if (string.IsNullOrEmpty(pOthercode))
            msgComm.AddMsg(string.Format("第{0}行自定义编码不能为空。", row));
           else
            {if (pOthercode.Contains("\""))
              msgComm.AddMsg(string.Format("第{0}行[{1}]不允许有特殊字符：\"。", row, "自定义编码"));
             // A code of 51 characters adds an error message; a code of exactly 50 characters
             // passes.
             if (pOthercode.Length > MAXTEXTLEN)
              msgComm.AddMsg(string.Format("第{0}行[{1}]录入太长，不能超过[{2}]个字符。", row, "自定义编码", MAXTEXTLEN)); }
           UIUtils.CheckError(!Service.CheckPtypeExists(ptypeid), //检查存货是否存在。
                              string.Format("存货\"{0}\"已被分类或者删除，请重新选择。", ptypeName));
          }
          UIUtils.CheckError(count1 == 0, "请至少录入一条详细信息。");
          if (msgComm.HasMsg())
           msgComm.ShowErrorMsg();
          return !msgComm.HasMsg();
        }

        /// <summary>
        /// 编辑过的数据保存。
        /// </summary>
        private void WriteData()
        {Service.SaveData(FRec, FormatNdxXml(), FormatDetailXml(),
                           rec =>
                           {if (rec > 0)
                             Galbenia.Windows.Common.MessageBox.Show("保存成功。", () =>
                              {Form.DoOk();
                               OnUpdateList(rec); }); });
        }

        /// <summary>
        /// 格式化主表XML数据。
        /// </summary>
        /// <returns>XML格式串。</returns>
        private string FormatNdxXml()
        {StringBuilder src = new StringBuilder();
         src.Append("<Root>");
         src.Append("<Record ");
         src.Append(ReplaceSpecialChar("Rec=\"{0}\"{1}", FRec, " "));
         src.Append(ReplaceSpecialChar("BTypeID=\"{0}\"{1}", Form.edtBtype.Value, " "));
         src.Append("/>");
         src.Append("</Root>");
         return src.ToString();
        }

        /// <summary>
        /// 格式化明细表XML数据。
        /// </summary>
        /// <returns>XML格式串。</returns>
        private string FormatDetailXml()
        {StringBuilder src = new StringBuilder();
         src.Append("<Root>");
         int seqno = 0;
         // The rows come from the grid's SaveData, not from the rows checked in BeforeWriteData;
         // rows without an item id are skipped here as well.
         IList details = Form.mainGrid.SaveData();
         foreach (IHashObject temp in details)
         {var rowptypeID = temp.GetValue<string>("ptypeid");
          if (string.IsNullOrEmpty(rowptypeID))
           continue;
          // RowNo counts only the rows written out, so it stays continuous (1, 2, 3…) even when
          // blank rows lie between them.
          seqno++;
          src.Append("<Record ");
          src.Append(ReplaceSpecialChar("Rec=\"{0}\"{1}", FRec, " "));
          src.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", rowptypeID, " "));
          src.Append(ReplaceSpecialChar("UserCode=\"{0}\"{1}", temp.GetValue<string>("othercode"), " "));
          src.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", seqno, " "));
          src.Append("/>"); }
         src.Append("</Root>");
         return src.ToString();
        }

        /// <summary>
        /// 替换特殊字符。
        /// </summary>
        /// <param name="AText">格式串。</param>
        /// <param name="value">替换值。</param>
        /// <param name="spaceStr">连接字符。</param>
        private string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {AText = string.Format(AText, value, spaceStr);
         AText = AText.Replace("&", "&amp;");
          AText = AText.Replace("<", "&lt;");
          AText = AText.Replace("''", "&apos;");
         return AText;
        }

        private void PtypeSelect(SelectorEdit e, bool isFilter)
        {List<BaseSelectOption> listName = null;
         IHashObject rowData = Form.mainGrid.SelectedRowData;
         bool isModifyRow = false;
         string currPtypeid = "";
         // An empty row can be searched by name, user code, barcode, full name or other code. A
         // row that already has an item only offers the full-name and other-code options, and it
         // remembers the current item id so that choosing it again does not count as a duplicate.
         if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
          listName = new List<BaseSelectOption>() { BaseSelectOption.FullName, BaseSelectOption.UserCode, BaseSelectOption.Barcode, BaseSelectOption.FullName1114_1116_None, BaseSelectOption.OtherCode };
         else
          {isModifyRow = true;
           listName = new List<BaseSelectOption> { BaseSelectOption.FullName1114_1116_None, BaseSelectOption.OtherCode };
           currPtypeid = rowData.GetValue<string>("ptypeid"); }
         HashObject filterObj = new HashObject();
         filterObj["SelectOption"] = listName;
         // The typed text is passed as a filter only when the editor is confirmed with Enter and
         // the text differs from the stored value; the selector button always opens unfiltered.
         if (e.Value.ToString() != e.Text && isFilter)
          {filterObj["filterStr"] = e.Text;
           filterObj["isFilter"] = true;
           filterObj["isEnter"] = true; }
         SelectorIntf.SelectPtype(null, filterObj, delegate(List<BaseInfo> records)
         {IHashObject data = null;
          // Every selected record is placed relative to the row that was selected when the
          // selector returned, and that selection is restored after each record.
          int nSelIdx = Form.mainGrid.SelectedRowIndex;
          int appendCount = -1;
          for (int i = 0; i < records.Count; i++)
          {if (data == null || i > 0)
           data = new HashObject();
          Ptype item = (Ptype)records[i];
          data["ptypeid"] = item.TypeId;
          data["pfullname"] = item.FullName;
          data["pusercode"] = item.UserCode;
          data["name"] = item.Name;
          data["unit1"] = item.Unit;
          data["unit2"] = item.Unit2;
          data["unit3"] = item.Unit3;
          data["unitrate1"] = ((decimal)item.UnitRate1).ToString();
          data["unitrate2"] = ((decimal)item.UnitRate2).ToString();
          data["standard"] = item.Standard;
          data["type"] = item.Type;
          data["area"] = item.Area;
          data["barcode"] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "barcode", item.TypeId);
          data["bcustom1"] = item.ManageCustom1;
          data["bcustom2"] = item.ManageCustom2;
          data["bcustom3"] = item.ManageCustom3;
          data["bcustom4"] = item.ManageCustom4;
          if (item.ManageCustom1 == 1)
          {data["ftypeid"] = item.ftypeid;
           data["ct1fullname"] = item.CustomName1;
          }
          if (item.ManageCustom2 == 1)
          {data["stypeid"] = item.stypeid;
           data["ct2fullname"] = item.CustomName2;
          }
          if (item.ManageCustom3 == 1)
          {data["c3typeid"] = item.c3typeid;
           data["ct3fullname"] = item.CustomName3;
          }
          if (item.ManageCustom4 == 1)
          {data["c4typeid"] = item.c4typeid;
           data["ct4fullname"] = item.CustomName4;
          }
          if (item.InputQty > 0)
           data["qty"] = item.InputQty;
          else
           data["qty"] = 0;
          bool isExists = false;
          int emptyRowIndex = -1;
          // Scans the grid for two things: the first empty row at or after the selected row, and
          // any row that already holds this item. A duplicate in another row sets isExists, and
          // the record is skipped.
          for (int j = 0; j < Form.mainGrid.RecordCount; j++)
          {IHashObject row = Form.mainGrid.CMGetRowData(j);
           if ((row == null || string.IsNullOrEmpty(row.GetValue<string>("ptypeid", ""))) && emptyRowIndex < 0 && j >= nSelIdx)
            emptyRowIndex = j;
           if (row != null && item.TypeId == row.GetValue<string>("ptypeid", "") && !(isModifyRow && item.TypeId == currPtypeid))
           {emptyRowIndex = -1;
            isExists = true;
            break;
           }
           // Only reached for the current row's own item when it is chosen again; the existing
           // code is carried into the new data so it is not lost.
           if (row != null && item.TypeId == row.GetValue<string>("ptypeid", ""))
            data["othercode"] = row.GetValue<string>("othercode");
          }
          if (!isExists)
          {appendCount++;
           // The first record that is not a duplicate replaces the selected row. Later records go
           // into the first empty row found at or after the selected row, or are appended when
           // there is none. For example, picking three new items with row 2 selected and row 4
           // empty fills row 2 first, and the second item goes into row 4.
           if (appendCount == 0)//如果是第一次刷新
             Form.mainGrid.ModifySelRowDataAndAppendRow(data);
           else
           {if (emptyRowIndex == -1)
             Form.mainGrid.AppendForceRowData(data);
            else
             Form.mainGrid.ModifyRowDataAndAppendRow(emptyRowIndex, data);
           }
          }
          Form.mainGrid.SelectedRowIndex = nSelIdx; }
        });
       }

        /// <summary>
        /// 存货回车。
        /// </summary>
        internal void DoPtypeEnter(object sender, SelectorEnterPressEventArgs e)
        {e.FocusNext = false;
         PtypeSelect(e.Edit, true);
         e.Cancel = true;
        }

        /// <summary>
        /// 存货加入。
        /// </summary>
        internal void DoPtypeSelect(object sender, SelectorButtonClickEventArgs e)
        {PtypeSelect(e.Edit, false);
        }

        /// <summary>
        /// 附加ptype的数据，并且如果下面有空白的行则直接进行替换到下一行的空白处。
        /// </summary>
        public void AppendForceRowData(object rowData)
        {bool hasChange = false;
         // Searches downward from the row after the selection, treating indices beyond RecordCount
         // as free. The data goes into the first free row or the first row without an item id. It
         // is appended only when no such row exists.
         for (int i = Form.mainGrid.SelectedRowIndex + 1; i <= Form.mainGrid.RowCount - 1; i++)
         {IHashObject tempRow;
          if (i > Form.mainGrid.RecordCount - 1)
           tempRow = null;
          else
           tempRow = Form.mainGrid.GetRowData(i);
          if (tempRow == null || string.IsNullOrEmpty(tempRow.GetValue<string>("ptypeid")))
          {Form.mainGrid.ModifyRowData(i, rowData, true);
           hasChange = true;
           break; } }
         if (!hasChange)
          {Form.mainGrid.AppendRowData(rowData, true);
           }
        }

        /// <summary>
        /// 改变当前行的数据，并且会把当前行放到尾部。
        /// </summary>
        public void ModifySelRowDataAndAppendRow(object rowData)
        {Form.mainGrid.ModifySelectedRowData(rowData);
        }

        /// <summary>
        /// 当存货被清空以后，行的数据也要清空。
        /// </summary>
        internal void DoPtypeChange(object sender, ColumnChangeEventArgs e)
        {if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString()))
         {Form.mainGrid.ModifyRowData(e.RowIndex, Form.mainGrid.CreateRowData(), true);
         }
        }

        /// <summary>
        /// 编辑。
        /// </summary>
        internal void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {e.Cancel = true;
         var row = e.RowData as IHashObject;
         if (row == null || row.GetValue("ptypeid", "") == string.Empty)
         {var field = e.Column.DataField;
          if (field.In("pusercode", "pfullname"))
           e.Cancel = false;
          else
          { } //不用做任何操作。
         }
         else
         {var field = e.Column.DataField;
          if (field.In("pusercode", "pfullname", "othercode"))
           e.Cancel = false;
         }
        }

        /// <summary>
        /// 窗体加载。
        /// </summary>
        internal void DoLoaded(object sender, EventArgs e)
        {Form.mainGrid.AppendRowData(Form.mainGrid.CreateRowData()); //默认的行。
          Form.mainGrid.SelectedRowIndex = 0;
        }

        /// <summary>
        /// 帮助按钮。
        /// </summary>
        internal void btnHelpClick(object sender, EventArgs e)
        {AppUtils.ExecHelp("系统初始化/存货多编码", false);
        }

        /// <summary>
        /// 右键菜单显示时设置当前控件。
        /// </summary>
        internal void DoContextMenu(object sender, EventArgs e)
        {Form.ActiveControl = (sender as DataGrid).Name;
        }

        internal void DoLoading(object sender, EventArgs e)
        {FIsClient = PageParams.GetValue<bool>("isclient", false);
         IniBtype();
        }

        #region IReportInterceptor 成员

        /// <summary>
        /// 打印报表之前根据用户选择的报表取得需要打印的特定报表的数据集进行赋值给报表。
        /// </summary>
        /// <param name="e">业务报表拦截者打印报表之前可对报表进行操作参数。可参看 <see cref="BusinessReportInterceptorBeforeReportEventArgs"/>类成员。</param>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {PrintCommon.LoadPrintMasterData(ref e);
         if (e.Sender.IsUsingCarpaReport)
          PrintCommon.LoadCarpaPrintDetailData(ref e);
         else
          PrintCommon.LoadOldPrintDetailData(ref e);
         e.DoReport();
        }

        /// <summary>
        /// 打印报表之后进行回调。
        /// </summary>
        /// <param name="e">业务报表拦截者打印报表之后可对报表进行操作参数。可参看 <see cref="BusinessReportInterceptorAfterReportEventArgs"/>类成员。</param>
        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {}

        #endregion


       /// <summary>
       /// Print permission follows the "isprint" page parameter through the button's visibility set
       /// in Initialize.
       /// </summary>
       public bool HasPrintRight()
       {
           return Form.btnPrint.IsVisible;
       }

       internal virtual void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
       {if (isEnabled)
         {e.Cancel = true;
          string MESSAGE_CheckSlogan = "是否保存才编辑的基础资料？如果是请按[确定]按钮进行保存操作；如果不是请按[取消]按钮退出本模块。";
          MessageBox.Confirm(MESSAGE_CheckSlogan, isOk =>
           {if (isOk)
             {isEnabled = false;
              if (BeforeWriteData())
              {if (FMode.In(new string[] { "A", "C" }))
               {int tempRec = 0;
                FRec = 0;
                // This repeats the overwrite logic of btnOkClick.
                tempRec = Service.GetBtypeOtherCodeRec(Form.edtBtype.Value.ToString());
                if (tempRec > 0)
                 {UIUtils.CheckError(!Service.GetModifyLimit(), "没有修改权限，不能覆盖" + FBtypeCaption + "的多编码。");
                  MessageBox.ConfirmOk(FBtypeCaption + "已经设置了多编码，是否覆盖？", delegate { FRec = tempRec; WriteData(); });
                 }
                else WriteData();
               }
               else WriteData();
              }
             }
            else { isEnabled = false; Form.Close(); } } ); }
       }
       /// <summary>
       /// Set to true by DoCancel and cleared in DoClosing; it decides whether closing the window
       /// must first ask about saving.
       /// </summary>
       bool isEnabled = false;}
}
