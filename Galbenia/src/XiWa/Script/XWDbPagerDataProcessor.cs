/*
 * Base class for post-processing a page of rows that has been filled but not yet returned to the
 * client. Internal code calls DoAfterJoinInternal, which forwards to the protected virtual
 * DoAfterJoin. That method does nothing by default, and a subclass overrides it to change the
 * table using the supplied DbHelper.
 */
using System;
using Galbenia.Web.Script;
using System.Data;


namespace Galbenia.XiWa.Script
{

    /// <summary>
    /// 表示对分页填充之后的数据进行后续数据处理的类。
    /// </summary>
    [Serializable]
    public abstract class XWDbPagerDataProcessor
    {
        private int columnCount;

        /// <summary>
        /// 获取表格的列数。
        /// </summary>
        public int TableColumnCount
        {
            get { return columnCount; }
            internal set { columnCount = value; }
        }


        internal void DoAfterJoinInternal(DbHelper dbHelper, DataTable table)
        {
            this.DoAfterJoin(dbHelper, table);
        }

        
        /// <summary>
        /// 对分页好的，但未返回给客户端的数据做后续的处理。
        /// </summary>
        /// <param name="dbHelper">数据库帮助对象</param>
        /// <param name="table">分页数据表</param>
        protected virtual void DoAfterJoin(
            DbHelper dbHelper,             
            DataTable table)
        {
        }
    }
}
