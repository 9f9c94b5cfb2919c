/*
 * Prepares the distributing report page from the page parameters "pagerID", "gridInfo" and
 * "layer". It puts a DistributingQueryPager over the pager's connection into the context as
 * "list". It also puts a list of distribution columns there as "distList", where each entry pairs
 * a distinct base-info ID, cut to the layer's length, with its display name.
 */
using System;
using System.Data;
using Carpa;
using Galbenia.Web.UI;
using Galbenia.XiWa;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.XiWa.Script.Internal;
using System.Collections;
using System.Collections.Generic;


namespace Galbenia.Web.UI
{
    public class DistributingReportService : DbPageService
    {  
        public override void Initialize()
        {          
            string pagerID = PageParams.GetValue<string>("pagerID");
            IHashObject gridInfo = PageParams.GetValue<HashObject>("gridInfo");
            int layer = PageParams.GetValue<int>("layer");          
            // The pager must derive from DbPagerDataSourceBase, or the cast throws.
            DbPagerDataSourceBase source = (DbPagerDataSourceBase)this.GetPagerDataSource(pagerID);
            DistributingQueryPager list = new DistributingQueryPager(pagerID, gridInfo, layer, source.ConnectionString);
            
            this.Context["list"] = list;
            this.Context["distList"] = GetDistributingFields(pagerID, gridInfo, layer);
        }

        private ArrayList GetDistributingFields(string pagerID, IHashObject gridInfo, int layer)
        { 
            ArrayList distList = new ArrayList();
            // "distributingTypeName" must split on '$' into a base-info name and an ID column.
            IList<string> keys = DistributingQueryPagerBaseHelper.GetDistributingFilterSymobls(pagerID, gridInfo.GetValue<HashObject>("baseInfoKeyFields"), gridInfo.GetValue<string>("distributingTypeName"), layer); 
            foreach (string key in keys )
            {
                HashObject dist = new HashObject();
                string baseinfoName = gridInfo.GetValue<string>("distributingTypeName").Split('$')[1];
                // An ID with no matching record gets the "其他" caption.
                object name = DistributingQueryPagerBaseHelper.GetBaseInfoDisplayField(baseinfoName, key);
                dist.Add("typeid",key);
                dist.Add("caption", name); 
                distList.Add(dist);  
            }
            return distList;         
        }
    }
}
