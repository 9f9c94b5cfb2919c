/*
 * Serializable bag of settings passed to the distributing pager helpers: field lists, captions,
 * base-info key mappings and paging values.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Collections;
using Carpa;
using Galbenia.Web.UI;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script.Internal;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa;

namespace Galbenia.Web.UI
{
    [Serializable]
    public class DistributingQueryParams
    { 
        public string distributingDataField;
        public IList distributingInfoList;
        /// <summary>
        /// Only entries that are also keys of numberFieldCaptions are used, in caption order.
        /// </summary>
        public IList numberFields;
        public IHashObject numberFieldCaptions;
        public IHashObject baseInfoFields;
        /// <summary>
        /// Each key holds a base-info name after its first '$', and each value is the data column
        /// that holds its key.
        /// </summary>
        public IHashObject baseInfoKeyFields;        
        public IHashObject numerFieldExpressions;
        public IHashObject numerFieldAllowSummary;          
        /// <summary>
        /// May be null, in which case the helper keeps an empty list.
        /// </summary>
        public IList otherColumnsFields;
        public IList dateColumnsFields; 
        public int CustomerCount = 6;
        public int CustomerPageIndex = 0;
        public int CustomerPageSize = 5;       
    }  
}
