/*
 * Base for database pager sources with typed query parameters. SetQueryParams lets the base class
 * handle the client hash and then converts it to T, which GetQueryParams returns; new() supplies
 * the starting instance.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace Galbenia.XiWa.Script
{
	[Serializable]
	public abstract class XWDbPagerDataSource<T> : XWDbPagerDataSourceBase where T : new()
	{
		protected T queryParams = new T();

		public XWDbPagerDataSource(string connectionString) : base(connectionString)
		{}

		public override object GetQueryParams()
		{
			return queryParams;
		}

		public override void SetQueryParams(IHashObject queryParams)
		{
			base.SetQueryParams (queryParams);
			this.queryParams = base.ConvertToType<T>(queryParams);
		}
	}
}
