/*
 * Node of a sort tree that holds a sort number, the value compared, the direction and type, a row
 * of values and child nodes. ChildSort reorders the children in place, either with a given
 * comparer or with a Reverser built from this node's direction and type.
 */
using Galbenia.Web.Script;
using System.Collections;
using System.Collections.Generic;

namespace Galbenia.XiWa.Script
{
	internal class MySortType
	{
		public int SortNo;
		public object DataField;
		public bool Ascending;
		public System.Type dataType;
		public IHashObject Row = new HashObject();
		public IList<MySortType> ChildRow = new List<MySortType>();

		public void ChildSort(IComparer myComparer)
		{

			ArrayList arr = new ArrayList();
			foreach (MySortType st in ChildRow)
			{
				arr.Add(st);
			}
			// ArrayList.Sort is not stable, so children that compare equal may change their
			// relative order.
			arr.Sort(myComparer);
			ChildRow.Clear();
			foreach (MySortType o in arr)
			{
				this.ChildRow.Add(o);
			}
		}

		public void ChildSort()
		{
			ArrayList arr = new ArrayList();
			foreach (MySortType st in ChildRow)
			{
				arr.Add(st);
			}

			IComparer myComparer = new Reverser(this.Ascending, dataType);
			arr.Sort(myComparer);
			ChildRow.Clear();

			foreach (MySortType o in arr)
			{
				this.ChildRow.Add(o);
			}
		}
	}
}
