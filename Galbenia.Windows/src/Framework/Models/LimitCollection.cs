/*
 * Holds a list of limits. Sort reorders this list in place with ListUtils.SortByAfterComparer,
 * then passes it to ListUtils.SortByAfter, which fills a new collection. That new collection is
 * returned, while the original stays reordered.
 */
using System;
using System.Collections.Generic;
using Carpa.Common;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Controls;
using System.Windows.Browser;

namespace Galbenia.Windows.Framework.Models
{
	/// <summary>
	/// 权限
	/// </summary>
	public class LimitCollection : List<Limit>
	{
		public LimitCollection Sort()
		{
			LimitCollection temp = new LimitCollection();

			this.Sort(ListUtils.SortByAfterComparer);

			ListUtils.SortByAfter(this, temp);

			return temp;
		}
	}
}
