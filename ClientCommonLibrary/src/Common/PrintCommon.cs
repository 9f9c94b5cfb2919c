/*
 * Fills a report-print event's master data, detail field lists and detail rows from the current
 * form. Detail fields come from grid columns: either those of one named grid (old mode) or those
 * of every visible DataGrid on the form (Carpa mode, which clears both collections before adding
 * each grid). DetailFields and DetailDataList are keyed by grid name, and each field's groupName
 * is that same name, which ties a field list to its rows. GetGridPrintData turns each row into
 * print text: formatted numbers, check marks, replacement text and image links, plus serial
 * numbers in the CMXWGrid overload.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;

namespace ClientCommonLibrary.Common
{
    public static class PrintCommon
    {
        /// <summary>
        /// 重复字段优化
        /// </summary>
        /// <param name="name"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private static string FindSameFieldName(string name, BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Returns the first free key. With "Qty" and "Qty1" already in MasterData, name
            // becomes "Qty1" and then "Qty2", which is returned. newName keeps the original base,
            // so each suffix replaces the last one instead of stacking (there is no "Qty12").
            int index = 1;
            string newName = name;
            while (e.MasterData.ContainsKey(name))
            {
                name = newName + index.ToString();
                index++;
            }
            return name;
        }
        /// <summary>
        /// 表头打印数据: each master field the report asked for (GetMasterData) goes into MasterData
        /// under its name, a repeated name under the next free one (FindSameFieldName). A field
        /// without its own value takes the text of the form's control named by its dataField.
        /// </summary>
        /// <param name="e"></param>
        /// <summary>
        /// 同 LoadPrintMasterData(ref e)；T（页面的服务等）不影响取数
        /// </summary>
        public static void LoadPrintMasterData<T>(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            LoadPrintMasterData(ref e);
        }

        /// <summary>
        /// 同 LoadOldPrintDetailData(ref e)
        /// </summary>
        public static void LoadOldPrintDetailData<T>(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            LoadOldPrintDetailData(ref e);
        }

        /// <summary>
        /// 同 LoadCarpaPrintDetailData(ref e)
        /// </summary>
        public static void LoadCarpaPrintDetailData<T>(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            LoadCarpaPrintDetailData(ref e);
        }

        public static void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // With no requested master fields, MasterData is left untouched.
            if (e.MasterFields == null)
                return;
            foreach (MasterFieldData field in e.MasterFields)
            {
                object value = field.value;
                // Only a null value triggers the control lookup, so an empty string from the
                // report is kept as is. If the control is missing or is not an EditControl, null
                // is stored.
                if (value == null && !string.IsNullOrEmpty(field.dataField))
                {
                    EditControl edit = e.Sender.Form.FindControl(field.dataField) as EditControl;
                    if (edit != null)
                        value = edit.Text;
                }
                // Storing under a fresh name means two fields with the same name both survive,
                // instead of the second overwriting the first.
                e.MasterData[FindSameFieldName(field.name, e)] = value;
            }
        }
        /// <summary>
        /// 旧模式的打印方式
        /// </summary>
        /// <param name="e"></param>
        public static void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Looks up the control named by e.Sender.Grid on the form and passes it, cast to
            // DataGrid, to the overload below.
            LoadOldPrintDetailData(ref e, e.Sender.Form.FindControl(e.Sender.Grid) as DataGrid);
        }
        /// <summary>
        /// 旧模式的打印方式
        /// </summary>
        /// <param name="e"></param>
        public static void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e, DataGrid printGrid)
        {
            // Nothing happens when the sender names no grid; DetailFields is then left as it was.
            if (!string.IsNullOrEmpty(e.Sender.Grid))
            {
                // When this system-constant check is true, columns hidden on screen are left out
                // of the print fields, as well as those with ReportVisible false.
                bool isHas = GlobalStaticParams.CheckSysCon(118);
                System.Collections.Generic.List<DetailFieldData> fields = new DetailFieldDataCollection();
                // DetailFields is emptied before this grid's list is added, while DetailDataList
                // keeps its existing entries.
                if (e.DetailFields == null) e.DetailFields = new HashObject();
                e.DetailFields.Clear();
                if (e.DetailDataList == null)
                {
                    e.DetailDataList = new HashObject();
                }
                // Rows are keyed by grid name, the same key used for the field list below, so the
                // report can pair the two.
                e.DetailDataList.Add(printGrid.Name, GetGridPrintData(printGrid));
                for (int i = 0; i < printGrid.Columns.Count; i++)
                {
                    Column col = printGrid.Columns[i];
                    if (!col.ReportVisible)
                        continue;
                    if (isHas && !col.IsVisible)
                        continue;

                    DetailFieldData item = new DetailFieldData();
                    item.groupName = printGrid.Name;
                    item.dataField = col.DataField;
                    // The report sees the column under ReportField, while dataField names the key
                    // in each row hash built by GetGridPrintData.
                    item.name = col.ReportField;
                    item.hidden = false;
                    fields.Add(item);
                }
                e.DetailFields.Add(printGrid.Name, fields);
            }
        }


        /// <summary>
        /// 解析carpa模式打印，格式：字段名称-显示名称-对应的对象.
        /// 例子：DeptCode-部门-Sale_OrderMain_Print.
        /// </summary>
        /// <param name="e"></param>
        public static void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            bool isHas = GlobalStaticParams.CheckSysCon(118);
            List<DataGrid> list = new List<DataGrid>();

            // Only DataGrids whose IsVisible is true are printed, in the order they appear in the
            // form's Controls collection.
            for (int i = 0; i < e.Sender.Form.Controls.Count; i++)
            {
                if (e.Sender.Form.Controls[i] is DataGrid)
                {
                    if ((e.Sender.Form.Controls[i] as DataGrid).IsVisible)
                        list.Add(e.Sender.Form.Controls[i] as DataGrid);
                }
            }

            // With no visible grid, e's detail collections are left exactly as they were.
            if (list.Count <= 0)
                return;
            if (e.DetailFields == null) e.DetailFields = new HashObject();
            if (e.DetailDataList == null) e.DetailDataList = new HashObject();
            // Both collections are cleared here because the per-grid overload only adds entries
            // and never clears them.
            e.DetailFields.Clear();
            e.DetailDataList.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                LoadCarpaPrintDetailData(ref e, list[i]);
            }
        }


        /// <summary>
        /// 解析carpa模式打印，格式：字段名称-显示名称-对应的对象.
        /// 例子：DeptCode-部门-Sale_OrderMain_Print.
        /// </summary>
        /// <param name="e"></param>
        public static void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e, DataGrid printGrid)
        {
            //根据系统常数 实现字段可见
            bool isHas = GlobalStaticParams.CheckSysCon(118);
            DetailFieldData item = null;  
                
            // Each call appends one grid's field list and rows under that grid's name, so it
            // relies on the caller not to add the same grid twice.
            System.Collections.Generic.List<DetailFieldData> fields = new DetailFieldDataCollection();
            if (e.DetailFields == null) e.DetailFields = new HashObject();
            if (e.DetailDataList == null) e.DetailDataList = new HashObject();
            e.DetailDataList.Add(printGrid.Name, GetGridPrintData(printGrid));
            for (int i = 0; i < printGrid.Columns.Count; i++)
            {
                Column col = printGrid.Columns[i];
                if (!col.ReportVisible)
                    continue;
                if (isHas && !col.IsVisible)
                    continue;
                // Columns of type XWBaseInfoColumn are skipped in this mode even when they are
                // report-visible.
                if (col is XWBaseInfoColumn)
                    continue;
                item = new DetailFieldData();
                item.groupName = printGrid.Name;
                item.dataField = col.DataField;
                item.name = col.ReportField;
                item.hidden = false;
                fields.Add(item);
            }
            //如果为CMXWGrid类型，并且启用明细图片打印，生成4个字段到打印模板里面：Image1,Image2,Image3,PtypeQrCode(二维码)
            if (printGrid is CMXWGrid && (printGrid as CMXWGrid).CMPrintImage)
            {
                //增加图片字段到明细列表
                item = new DetailFieldData();
                item.groupName = printGrid.Name;
                // These data fields must match keys that GetGridPrintData writes into each row:
                // the image keys come from the action's GetPtypeImage result, and PtypeQrCode is
                // set directly.
                item.dataField = "Image1";
                item.name = "存货图片1";
                item.hidden = false;
                // Product images are sized by SysDef.PrintImageWidth and PrintImageHeight, while
                // the QR code below uses a fixed 120 by 120.
                item.imageInfo = new ReportImageInfo((double)SysDef.PrintImageWidth, (double)SysDef.PrintImageHeight);
                fields.Add(item);


                //增加明细第二个图片字段到列表
                item = new DetailFieldData();
                item.groupName = printGrid.Name;
                item.dataField = "Image2";
                item.name = "存货图片2";
                item.hidden = false;
                item.imageInfo = new ReportImageInfo((double)SysDef.PrintImageWidth, (double)SysDef.PrintImageHeight);
                fields.Add(item);

                //增加明细第三个图片字段到列表
                item = new DetailFieldData();
                item.groupName = printGrid.Name;
                item.dataField = "Image3";
                item.name = "存货图片3";
                item.hidden = false;
                item.imageInfo = new ReportImageInfo((double)SysDef.PrintImageWidth, (double)SysDef.PrintImageHeight);
                fields.Add(item);

                //增加明细二维码字段到列表
                item = new DetailFieldData();
                item.groupName = printGrid.Name;
                item.dataField = "PtypeQrCode";
                item.name = "存货二维码";
                item.hidden = false;
                item.imageInfo = new ReportImageInfo(120d, 120d);
                fields.Add(item);
            }
            e.DetailFields.Add(printGrid.Name, fields);
        }

        /// <summary>
        /// 获取grid的打印数据
        /// </summary>
        /// <param name="printGrid"></param>
        /// <returns></returns>
        public static object GetGridPrintData(DataGrid printGrid)
        {
            // Builds one hash per grid row, from 0 to RecordCount - 1. Rows that come back null or
            // empty are dropped, so the list can be shorter than RecordCount.
            IHashObjectList list = new HashObjectList();
            for (int i = 0; i < printGrid.RecordCount; i++)
            {
                IHashObject obj = null;
                // An action implementing IGetRowPrintData supplies the row itself; otherwise the
                // edits below are made on the Clone() result rather than on the object the grid
                // returned.
                if (printGrid.Form.Action is IGetRowPrintData)

                    //获取明细行的打印数据  
                    obj = (printGrid.Form.Action as IGetRowPrintData).GetRowPrintData(
                    printGrid, i);
                else
                    #region 如果值为null 则产生新的hash
                    obj = printGrid.GetRowData(i) == null ? new HashObject() : printGrid.GetRowData(i).Clone();
                #endregion
                if (obj == null || obj.Count == 0)
                    continue;
                // When CommonFunc.HashObjectIsNull reports true, the column loop stops at once and
                // the row is added without formatting or replacements; image links are still set.
                bool isEmpty = CommonFunc.HashObjectIsNull(obj);
                for (int j = 0; j < printGrid.Columns.Count; j++)
                {
                    if (isEmpty)
                        break;
                    Column col = printGrid.Columns[j];
                    // Only report-visible columns whose field exists in the row are formatted;
                    // other keys are left as they are.
                    if (col is NumberColumn && col.ReportVisible && obj.ContainsKey(col.DataField))
                    {
                        //把数字转成符合要求的字符串, 为null则强制为为空字符串
                        #region  为null则强制为为空字符串
                        NumberColumn nc = col as NumberColumn;
                        // rawValue keeps the unformatted value. For Money-format columns, the
                        // branch below overwrites the formatted text with Func.GetUpper of this
                        // raw amount, zero included, while DBNull stays empty.
                        object rawValue = obj[col.DataField];
                        // Zero prints as empty text when DisplayEmptyForZero is set, and otherwise
                        // as zero padded to DecimalDigits, so 2 digits gives "0.00". Other values
                        // go through NumberUtils.Format with the column's digits, scale and
                        // thousands setting.
                        if (obj[col.DataField] == DBNull.Value)
                            obj[col.DataField] = string.Empty;
                        else if (AppUtils.ToDouble(obj.GetValue<string>(col.DataField)) == 0)
                            obj[col.DataField] = nc.DisplayEmptyForZero ? string.Empty : ReturnZeroString(nc.DecimalDigits);
                        else
                            obj[col.DataField] = Carpa.Common.NumberUtils.Format(obj[col.DataField],
                                nc.DecimalDigits, nc.DecimalScale, nc.DisplayThousandSeperator,
                                nc.DisplayEmptyForZero, Carpa.Common.NumberRoundMode.Default);
                        #endregion

                        //判断类型如果是财务格式,金额字段进行替换
                        if (col is XWNumberColumn)
                            if ((col as XWNumberColumn).NumberFormat == Galbenia.XiWa.Script.Proxy.XWNumberFormat.Money && rawValue != DBNull.Value)
                                obj[col.DataField] = Func.GetUpper(Carpa.Common.ConvertUtils.ChangeType<decimal>(rawValue));
                    }

                    //如果是checkbox列或multiselect列,替换导出值
                    if ((col is CheckBoxColumn || col is MultiSelectColumn) && col.ReportVisible && obj.ContainsKey(col.DataField))
                    {
                        //为null则强制为为空字符串
                        #region  为null则强制为为空字符串
                        NumberColumn nc = col as NumberColumn;
                        // DBNull and false both print as empty text and true as a check mark, so
                        // an unchecked box and a missing value look the same.
                        if (obj[col.DataField] == DBNull.Value)
                            obj[col.DataField] = string.Empty;
                        else
                        {
                            if (Convert.ToBoolean(obj[col.DataField]))
                                obj[col.DataField] = "√";
                            else
                                obj[col.DataField] = string.Empty;
                        }
                        #endregion
                    }
                    // Runs after all formatting, so a column's ReplaceText overrides every
                    // formatted value and prints the same text on each row that has the key.
                    if (col.ReportVisible && obj.ContainsKey(col.DataField))
                    {
                        if (!string.IsNullOrEmpty(col.ReplaceText))
                            obj[col.DataField] = col.ReplaceText;
                    }
                }
                //如果为CMXWGrid类型，并且启用明细图片打印，设置图片地址和二维码
                if (printGrid is CMXWGrid && (printGrid as CMXWGrid).CMPrintImage)
                {
                    // Image links and the QR code are set only when the form's action implements
                    // IPrintGetPtypeImage; otherwise the image fields are absent from the row.
                    if (printGrid.Form.Action is IPrintGetPtypeImage)
                    {
                        IHashObject imageNameHash = (printGrid.Form.Action as IPrintGetPtypeImage).GetPtypeImage(printGrid, obj);
                        foreach (string key in imageNameHash.Keys)
                        {
                            // Each returned name becomes a link to GoodsImage.gspx one folder
                            // above Host.Source, with the name appended as given.
                            obj[key] = new Uri(System.Windows.Application.Current.Host.Source, "../").ToString() + "GoodsImage.gspx?ImageName=" + imageNameHash.GetValue<string>(key);
                        }
                        //设置打印用的二维码
                        obj["PtypeQrCode"] = (printGrid.Form.Action as IPrintGetPtypeImage).GetPtypeQrCode(printGrid, obj);
                    }
                }
                list.Add(obj);
            }
            return list;
        }

        /// <summary>
        /// 获取grid的打印数据
        /// </summary>
        /// <param name="printGrid"></param>
        /// <returns></returns>
        public static object GetGridPrintData(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid printGrid, Dictionary<string, List<ClientCommonLibrary.Bills.Common.TBillSerialNo>> FBillSerialNo,int vchType)
        {
            // Builds rows the same way as the DataGrid overload, with two additions for CMXWGrid:
            // the check-mark column for the listed bill types and a "序列号" text built from
            // FBillSerialNo.
            IHashObjectList list = new HashObjectList();
            for (int i = 0; i < printGrid.RecordCount; i++)
            {
                IHashObject obj = null;
                if (printGrid.Form.Action is IGetRowPrintData)

                    //获取明细行的打印数据  
                    obj = (printGrid.Form.Action as IGetRowPrintData).GetRowPrintData(
                    printGrid, i);
                else
                    #region 如果值为null 则产生新的hash
                    obj = printGrid.GetRowData(i) == null ? new HashObject() : printGrid.GetRowData(i).Clone();
                #endregion
                if (obj == null || obj.Count == 0)
                    continue;
                bool isEmpty = CommonFunc.HashObjectIsNull(obj);
                for (int j = 0; j < printGrid.Columns.Count; j++)
                {
                    if (isEmpty)
                        break;
                    Column col = printGrid.Columns[j];
                    if (col is NumberColumn && col.ReportVisible && obj.ContainsKey(col.DataField))
                    {
                        //把数字转成符合要求的字符串, 为null则强制为为空字符串
                        #region  为null则强制为为空字符串
                        NumberColumn nc = col as NumberColumn;
                        object rawValue = obj[col.DataField];
                        if (obj[col.DataField] == DBNull.Value)
                            obj[col.DataField] = string.Empty;
                        else if (AppUtils.ToDouble(obj.GetValue<string>(col.DataField)) == 0)
                            obj[col.DataField] = nc.DisplayEmptyForZero ? string.Empty : ReturnZeroString(nc.DecimalDigits);
                        else
                            obj[col.DataField] = Carpa.Common.NumberUtils.Format(obj[col.DataField],
                                nc.DecimalDigits, nc.DecimalScale, nc.DisplayThousandSeperator,
                                nc.DisplayEmptyForZero, Carpa.Common.NumberRoundMode.Default);
                        #endregion

                        //判断类型如果是财务格式,金额字段进行替换
                        if (col is XWNumberColumn)
                            if ((col as XWNumberColumn).NumberFormat == Galbenia.XiWa.Script.Proxy.XWNumberFormat.Money && rawValue != DBNull.Value)
                                obj[col.DataField] = Func.GetUpper(Carpa.Common.ConvertUtils.ChangeType<decimal>(rawValue));
                    }
                    //销售类单据的满减列显示为勾选标记
                    if ((col is DropDownColumn) && ExtendFuc.In(vchType, new int[] { 6, 11, 34, 45 }) && printGrid.CMVchNumbers != null && col.DataField.Equals(printGrid.CMVchNumbers[TBillColumnNumField.ibgManjian].szDataBaseName))
                    {
                        // The value 1 becomes a check mark and anything else becomes empty text.
                        // Unlike the formatting above, this runs without checking ReportVisible or
                        // whether the row has the key, so the key is set in either case.
                        obj[col.DataField] = (AppUtils.ToInt32(obj.GetValue<string>(col.DataField)) == 1 ? "√" : "");
                    }
                    // As in the DataGrid overload, ReplaceText overrides everything set above for
                    // this column.
                    if (col.ReportVisible && obj.ContainsKey(col.DataField))
                    {
                        if (!string.IsNullOrEmpty(col.ReplaceText))
                            obj[col.DataField] = col.ReplaceText;
                    }
                }

                //对序列号数据进行替换
                if (printGrid.CMVchNumbers != null && !string.IsNullOrEmpty(printGrid.CMVchNumbers[TBillColumnNumField.autoSerialNo].szDataBaseName))
                {
                    // Without any serial-number map, every row still gets an empty "序列号" entry.
                    if (FBillSerialNo == null || FBillSerialNo.Count <= 0)
                        obj["序列号"] = "";
                    else
                    {
                        string strSerialNo = "";
                        // When this system-constant check is true, serial numbers go one per line;
                        // otherwise they are separated by commas. Serials A1 and A2 give A1 and A2
                        // on two lines, or "A1,A2".
                        bool isSerialNoSplit = GlobalStaticParams.CheckSysCon(168);
                        List<TBillSerialNo> lsSerialNo;
                        // The row is matched by its value in the autoSerialNo column (empty text
                        // when that value is missing); a row with no match gets an empty string.
                        if (FBillSerialNo.TryGetValue(obj.GetValue<string>(printGrid.CMVchNumbers[TBillColumnNumField.autoSerialNo].szDataBaseName, ""), out lsSerialNo))
                        {
                            for (int j = 0; j < lsSerialNo.Count; j++)
                            {
                                if (isSerialNoSplit)
                                    strSerialNo = string.IsNullOrEmpty(strSerialNo) ? lsSerialNo[j].SerialNo : strSerialNo + "\n" + lsSerialNo[j].SerialNo;
                                else
                                    strSerialNo = string.IsNullOrEmpty(strSerialNo) ? lsSerialNo[j].SerialNo : strSerialNo + "," + lsSerialNo[j].SerialNo;
                            }
                        }
                        obj["序列号"] = strSerialNo;
                    }
                }
                //如果启用明细图片打印，设置图片地址和二维码
                if (printGrid != null && printGrid.CMPrintImage)
                {
                    if (printGrid.Form.Action is IPrintGetPtypeImage)
                    {
                        IHashObject imageNameHash = (printGrid.Form.Action as IPrintGetPtypeImage).GetPtypeImage(printGrid, obj);
                        foreach (string key in imageNameHash.Keys)
                        {
                            obj[key] = new Uri(System.Windows.Application.Current.Host.Source, "../").ToString() + "GoodsImage.gspx?ImageName=" + imageNameHash.GetValue<string>(key);
                        }
                        obj["PtypeQrCode"] = (printGrid.Form.Action as IPrintGetPtypeImage).GetPtypeQrCode(printGrid, obj);
                    }
                }
                list.Add(obj);
            }
            return list;
        }
        /// <summary>
        /// 按小数位数返回零值字符串
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        private static string ReturnZeroString(int count)
        {
            // Zero or a negative count gives "0"; 3 gives "0." followed by three zeros, that is
            // "0.000".
            return count <= 0 ? "0" : string.Format("0.{0}", new string('0', count));
        }
    }
}
