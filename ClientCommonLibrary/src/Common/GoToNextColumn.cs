/*
 * Finds the next column to move to when editing leaves a given field. FindNextEditColumn scans the
 * grid's columns in collection order and locates the column for the field. It returns the first
 * later column that is editable, enabled, visible and not of the same type, with IsSameType
 * treating paired code and name columns as one. It returns null when the field is not found or no
 * such column follows.
 */
using Galbenia.Windows.Controls;

namespace ClientCommonLibrary.Common
{
    public class GoToNextColumn
    {
       public Column FindNextEditColumn(XWGrid grid, string dataField)
       {
           Column column = null;
           Column findColumn = null;
           bool found = false;
           for (int i = 0; i < grid.Columns.Count; i++)
           {
               column = grid.Columns[i];
               // Columns before the match are never candidates, because findColumn stays null
               // until the match is seen.
               if (!found && column.DataField.Equals(dataField))
               {
                   findColumn = column;
                   continue;
               }

               if (column.IsReadOnly || !column.IsEnabled || !column.IsVisible)
                   continue;

               if ( findColumn != null && !IsSameType(column, findColumn))
               {
                   found = true;
                   break;
               }
           }
           if (found)
               return column;
           return null;
       }

       public bool IsSameType(Column column1, Column column2)
       {
           if (column1.DataField.Equals(column2.DataField))
               return true;

           // When both data fields pass AppUtils.CheckExists for the same pair, such as pusercode
           // and pfullname, the two columns count as one type, so leaving one skips the other.
           if (AppUtils.CheckExists(column1.DataField, "pusercode", "pfullname")
               && AppUtils.CheckExists(column2.DataField, "pusercode", "pfullname"))
               return true;

           if (AppUtils.CheckExists(column1.DataField, "kusercode", "kfullname")
               && AppUtils.CheckExists(column2.DataField, "kusercode", "kfullname"))
               return true;

           if (AppUtils.CheckExists(column1.DataField, "ausercode", "afullname")
               && AppUtils.CheckExists(column2.DataField, "ausercode", "afullname"))
               return true;

           if (AppUtils.CheckExists(column1.DataField, "dusercode", "dfullname")
               && AppUtils.CheckExists(column2.DataField, "dusercode", "dfullname"))
               return true;

           return false;
       }
    }
}
