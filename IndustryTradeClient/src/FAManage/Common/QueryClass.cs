/*
 * Holds one query condition set. Each instance gets a fresh braced, upper-case GUID on
 * construction as its key. Assigning ItemValues also fills ItemValuesList with the comma-separated
 * parts, in item order.
 */
using System;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using System.Windows;
using ClientCommonLibrary.Common;


namespace IndustryTradeClient.FAManage.Common
{
    public class QueryClass
    {
        private string _GUID;
        /// <summary>
        /// 此条件集的唯一识别号。数据库中存储此条件集的主键。
        /// </summary>
        public string GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        private string _ItemValues;
        /// <summary>
        /// 此条件集所有要查询的条件值。用逗号分开，如“2009_1,2009_4”，与条目的顺序一致。
        /// </summary>
        public string ItemValues
        {
            get { return _ItemValues; }
            // The new value must not be null, because Split is called on it. "2009_1,2009_4"
            // yields two entries, and an empty string yields one empty entry.
            set { _ItemValues = value; ItemValuesList = ItemValues.Split(',');}
        }
        /// <summary>
        /// 此条件集所有要查询的条件值。用逗号分开，如“2009_1,2009_4”，与条目的顺序一致。
        /// </summary>
        public string[] ItemValuesList; 
        /// <summary>
        /// 构造方法
        /// </summary>
        public QueryClass()
        {
            // Every new instance gets its own identifier, so two sets never share a key unless
            // GUID is assigned later.
            RefreshGUID();
        }
        /// <summary>
        /// 得到所有条目。
        /// </summary>
        protected void FetechAllItemToDataTable()
        {
            
        }
        /// <summary>
        /// 清空所有条目的值（“ItemValue”列值）及ItemS
        /// </summary>
        protected void ClearItemByDataTable()
        {

        }
        /// <summary>
        /// 刷新GUID
        /// </summary>
        protected void RefreshGUID()
        {
            // Format "B" wraps the 32 hyphen-grouped hex digits in braces, and ToUpper makes the
            // letters upper case.
            this.GUID = Guid.NewGuid().ToString("B").ToUpper();
        }
        protected void TRUNCEDataTable()
        {
            
        }
    }
}
