/*
 * Keeps a pager's query parameters as a HashObject: the constructor starts an empty one,
 * SetQueryParams hands new parameters to the base before storing them, and GetQueryParams returns
 * them.
 */
using System;
using System.Web;
using Galbenia.Web.Script;

namespace Galbenia.XiWa.Script
{
	/// <summary>
	/// 用于XW数据中心的DbPagerDataSource基类
	/// </summary>
	[Serializable]
	public abstract class XWDbPagerDataSource : XWDbPagerDataSourceBase
	{
		protected HashObject queryParams;
		public XWDbPagerDataSource(string connectionString)
			: base(connectionString)
		{
			queryParams = new HashObject();
		}
		
		public override object GetQueryParams()
		{
			return queryParams;
		}

		public override void SetQueryParams(IHashObject queryParams)
		{
			base.SetQueryParams(queryParams);
			// The cast throws if the argument is another IHashObject type; a null argument stores
			// null.
			this.queryParams = (HashObject)queryParams;
		}
	}
}
