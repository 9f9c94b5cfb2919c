using System;
using System.Data;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// A tree built from a table of rows that name their parent: the rows whose parent field
    /// holds rootValue are the children of this node, each row's children are the rows that name
    /// its key. A node's text is the row's text field, its data the row as a HashObject.
    /// </summary>
    [Serializable]
    public class DbTreeDataSource : TreeNodeData
    {
        public DbTreeDataSource(DataTable table, string textField, string keyField, string parentField, string rootValue)
        {
            if (table != null)
            {
                AddChildren(this, table, textField, keyField, parentField, rootValue, 0);
            }
        }

        static void AddChildren(TreeNodeData parent, DataTable table, string textField, string keyField, string parentField, string parentValue, int depth)
        {
            // A row naming itself or a cycle in the data would never end; no tree is deeper than the table.
            if (depth > table.Rows.Count) return;
            foreach (DataRow row in table.Rows)
            {
                if (!string.Equals(Convert.ToString(row[parentField]), parentValue, StringComparison.Ordinal)) continue;
                TreeNodeData node = parent.AddChild(Convert.ToString(row[textField]), DbHelper.DataRowToObject(row));
                AddChildren(node, table, textField, keyField, parentField, Convert.ToString(row[keyField]), depth + 1);
            }
        }
    }
}
