/*
 * Builds grid columns at run time on one XWGrid and then rearranges, removes or masks them. Every
 * Add method creates a column of its kind, copies the caption into both Caption and DesignCaption,
 * and marks the column visible. It applies a width only when one above zero is given, appends the
 * column to the grid's Columns, and returns it so the caller can adjust it further. Text, number
 * and expression columns take their read-only flag from the constructor, while multi-select,
 * check-box and drop-down columns take it per call. The other methods look columns up by name or
 * data field and then move, delete or mask them with "***".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Windows.Controls;
using Carpa.Collections;


namespace ClientCommonLibrary.Common
{
    /// <summary>
    /// 动态增加列
    /// </summary>
   public class DynamicColumn
    {
       /// <summary>
       /// The grid every method works on, fixed by the constructor.
       /// </summary>
       XWGrid grid;
       /// <summary>
       /// Read-only setting applied only by the text, number and expression Add methods.
       /// </summary>
       bool isReadOnly = false;
       /// <summary>
       /// Decimal places keyed by lower-case type name, read only by AddExpressionColumn.
       /// </summary>
       HashObject decimalScale = new HashObject();
       /// <summary>
       /// 动态增加列初始化
       /// </summary>
       /// <param name="xwGrid"></param>
       /// <param name="readOnly"></param>
       public DynamicColumn(XWGrid xwGrid, bool readOnly)
        {
            grid = xwGrid;
            isReadOnly = readOnly;
            // Defaults: qty, price and tax get 4 places, total and taxtotal get 2, and taxprice
            // gets 6.
            decimalScale["qty"] = 4;
            decimalScale["total"] = 2;
            decimalScale["price"] = 4;
            decimalScale["tax"] = 4;
            decimalScale["taxprice"] = 6;
            decimalScale["taxtotal"] = 2;
        }

       /// <summary>
       /// 动态增加表格字符型
       /// </summary>
       /// <param name="caption"></param>
       /// <param name="dataField"></param>
       public TextColumn AddTextColumn(string caption, string dataField, int width=-1)
       {
           TextColumn column = new TextColumn();
           column.Caption = caption;
           column.DataField = dataField;
           column.IsReadOnly = isReadOnly;
           column.IsVisible = true;
           column.DesignVisible = true;
           column.DesignCaption = caption;
           // A width of zero or below, including the default -1, leaves Width untouched.
           if (width > 0)
               column.Width = new DataGridLength(width);
           grid.Columns.Add(column);
           return column;
       }


       /// <summary>
       /// 动态增加表格数字
       /// </summary>
       /// <param name="caption">标题</param>
       /// <param name="dataField">字段名</param>
       public XWNumberColumn AddNumberColumn(string typeName,string caption, string dataField, int width=-1)
       {
           XWNumberColumn column = new XWNumberColumn();
           column.Caption = caption;
           column.DataField = dataField;
           column.IsReadOnly = isReadOnly;
           column.TypeName = typeName;
           column.IsVisible = true;
           column.DesignVisible = true;
           column.DesignCaption = caption;
           if (width > 0)
               column.Width = new DataGridLength(width);
           // Sets DisplayEmptyForZero, which columns from this method get but expression columns
           // do not.
           column.DisplayEmptyForZero = true;
           grid.Columns.Add(column);
           return column;
       }

       /// <summary>
       /// 动态增加表达式（计算）数值
       /// </summary>
       /// <param name="typeName"></param>
       /// <param name="caption"></param>
       /// <param name="dataField"></param>
       /// <param name="expression"></param>
       public XWExpressionNumberColumn AddExpressionColumn(string typeName, string caption, string dataField, string expression, int width = -1)
       {
           XWExpressionNumberColumn column = new XWExpressionNumberColumn();
           column.Caption = caption;
           column.DataField = dataField;
           column.IsReadOnly = isReadOnly;
           column.TypeName = typeName;
           column.Expression = expression;
           // The type name is lower-cased before lookup, and unknown names fall back to 4 places.
           // For example, "TaxPrice" gets 6 and "Amount" gets 4.
           column.DecimalScale = decimalScale.GetValue<Int32>(typeName.ToLower(),4);//默认4位小数
           column.IsVisible = true;
           column.DesignVisible = true;
           column.DesignCaption = caption;
           if (width > 0)
               column.Width = new DataGridLength(width);
           grid.Columns.Add(column);
           return column;
       }
       /// <summary>
       /// 动态增加多选
       /// </summary>
       /// <param name="caption"></param>
       /// <param name="dataField"></param>
       /// <param name="isReadOnly"></param>
       public MultiSelectColumn AddMultiSelectColumn(string caption, string dataField, Boolean isReadOnly, int width = -1)
       {
           MultiSelectColumn column = new MultiSelectColumn();
           column.Caption = caption;
           column.DataField = dataField;
           // Uses the isReadOnly parameter, which hides the field of the same name, so the
           // constructor's setting plays no part here.
           column.IsReadOnly = isReadOnly;
           column.IsVisible = true;
           column.DesignVisible = true;
           column.DesignCaption = caption;
           if (width > 0)
               column.Width = new DataGridLength(width);
           grid.Columns.Add(column);
           return column;
       }

       /// <summary>
       /// 动态增加检查框
       /// </summary>
       /// <param name="caption"></param>
       /// <param name="dataField"></param>
       /// <param name="isReadOnly"></param>
       public CheckBoxColumn AddCheckColumn(string caption, string dataField, Boolean isReadOnly, int width = -1)
       {
           CheckBoxColumn column = new CheckBoxColumn();
           column.Caption = caption;
           column.DataField = dataField;
           // As with multi-select columns, the per-call isReadOnly parameter decides, not the
           // constructor's setting.
           column.IsReadOnly = isReadOnly;
           column.IsVisible = true;
           column.DesignVisible = true;
           column.DesignCaption = caption;
           if (width > 0)
               column.Width = new DataGridLength(width);
           grid.Columns.Add(column);
           return column;
       }                        


       /// <summary>
       /// 动态增加表格下拉
       /// </summary>
       /// <param name="caption"></param>
       /// <param name="dataField"></param>
       /// <param name="DataSource"></param>
       /// <param name="dStyle"></param>
       /// <param name="isReadOnly"></param>
       public DropDownColumn AddDropDownColumn(string caption, string dataField, Object DataSource, DropDownStyle dStyle, Boolean isReadOnly, int width = -1)
       {
           DropDownColumn column = new DropDownColumn();
           column.Caption = caption;
           column.DataField = dataField;
           // Text is bound to a field named dataField plus "_text", and the value to dataField
           // itself. For example, "unit" binds its text to "unit_text" and its value to "unit".
           column.DataTextField = dataField + "_text";
           column.DataValueField = dataField;
           column.IsReadOnly = isReadOnly;
           column.DataSource = DataSource;
           column.DropDownStyle = dStyle;
           column.IsVisible = true;
           column.DesignVisible = true;
           column.DesignCaption = caption;
           if (width > 0)
               column.Width = new DataGridLength(width);
           grid.Columns.Add(column);
           return column;
       }

       /// <summary>
       /// 交换指定字段到最后位置
       /// </summary>
       /// <param name="nameOrDataField">名称或数据字段名</param>
       public void SetColumnDisplayIndex(string nameOrDataField)
       {
           Column column = grid.FindColumn(nameOrDataField);
           if (column != null)
           {
               // Removing and re-adding puts the column at the end of the Columns collection. A
               // name that matches nothing leaves the grid unchanged.
               grid.Columns.Remove(column);
               grid.Columns.Add(column);
           }
       }

       /// <summary>
       /// 交换指定字段到指定显示位置
       /// </summary>
       /// <param name="nameOrDataField">名称或数据字段名</param>
       /// <param name="displayIndex">移动到的指定位置</param>
       public void SetColumnDisplayIndex(string nameOrDataField, int displayIndex)
       {
           Column column = grid.FindColumn(nameOrDataField);
           if (column != null)
           {
               // Only DisplayIndex changes; the column keeps its place in the Columns collection.
               column.DisplayIndex = displayIndex;
           }
       }

       /// <summary>
       /// 删除多对应列
       /// </summary>
       /// <param name="nameOrDataFields">多个列名以,分割</param>
       public void DeletColumn(string nameOrDataFields)
       {
           // Names are split on commas and are not trimmed, so "a, b" looks up " b". Names that
           // match nothing are skipped.
           string[] columnNames = nameOrDataFields.Split(',');
           foreach (string columnName in columnNames)
           {
               Column column = grid.FindColumn(columnName);
               if (column != null)
                   grid.Columns.Remove(column);
           }
           
       }
       public void DeletOutsideColumn(string nameOrDataFields)
       {
           // Keeps only columns whose DataField exactly matches one listed name, where case and
           // spaces count; all other columns are removed.
           List<string> res = new List<string>();
           string[] columnNames = nameOrDataFields.Split(',');
           foreach (string columnName in columnNames)
           {
               res.Add( columnName);
           }

           for (int i = 0; i < grid.Columns.Count; i++)
           {
               Column column = grid.Columns[i];
               if (!res.Contains(column.DataField))
               {
                   grid.Columns.Remove(column);
                   // Removal shifts the next column into index i, so i steps back to avoid
                   // skipping it. For example, with columns a, b, c and keep list "a,c", b is
                   // removed at i=1, i returns to 0, and the next pass checks c at index 1.
                   i--;
               }
               
           }
       }


       /// <summary>
       /// 替换为***
       /// </summary>
       /// <param name="fields"></param>
       public void AddFieldLimit(string fields)
       {
           // Each name is trimmed before lookup, so "qty, price" finds both columns. Unmatched
           // names are skipped.
           string[] filedName = fields.Split(',');
           foreach (string field in filedName)
           {
               Column column = grid.FindColumn(field.Trim());
               if (column != null)
                   column.ReplaceText = "***";
           }

       }

       /// <summary>
       /// 去掉替换***
       /// </summary>
       /// <param name="fields"></param>
       public void DelFiledLimit(string fields)
       {                                                
           // Setting ReplaceText to an empty string undoes AddFieldLimit for the listed columns
           // only.
           string[] filedName = fields.Split(',');
           foreach (string field in filedName)
           {
               Column column = grid.FindColumn(field.Trim());
               if (column != null)
                   column.ReplaceText = "";
           }               
       }

       public void ClearFiledLimit()
       {                                                
           // Clears ReplaceText on every column, whichever call set it.
           foreach (Column column in grid.Columns)
           {
               column.ReplaceText = "";
           }               
       }

       //合计列强行用***替换
       public void ForcedReplaceSum(string fields)
       {
           string[] filedName = fields.Split(',');
           foreach (string field in filedName)
           {
               // Any exception is swallowed per field, so one failing field does not stop the
               // remaining fields from being processed.
               try
               {
                   IHashObject rowData = grid.GetRowData(0);//预先填充行数据，防止部份markup脚本可能引起的没有代码行数据的异常

                   Column column = grid.FindColumn(field.Trim());
                   if (column != null)
                       column.SummaryText = "***";
               }
               catch
               {
               }
           }

       }

    }
}
