/*
 * Orders MySortType nodes by DataField for MySortType.ChildSort. Non-empty values are converted to
 * the stored type and compared case-insensitively, with the operands swapped for descending order.
 */
using System.Collections;

namespace Galbenia.XiWa.Script
{
	internal class Reverser : IComparer
	{
		System.Type dataType;
		private bool ascending = true;
		public Reverser(bool ascending, System.Type dataType)
		{
			this.ascending = ascending;
			this.dataType = dataType;
		}

		int IComparer.Compare(object x, object y)
		{
			MySortType xx = (MySortType)x;
			MySortType yy = (MySortType)y;

			// Empty values compare equal to each other and sort before non-empty values;
			// a null DataField throws here.
			bool xEmpty = string.IsNullOrEmpty(xx.DataField.ToString());
			bool yEmpty = string.IsNullOrEmpty(yy.DataField.ToString());
			// This branch ignores ascending, so empty values come first in both directions.
			if (xEmpty || yEmpty)
				return xEmpty == yEmpty ? 0 : (xEmpty ? -1 : 1);
			else if (ascending)
				return new CaseInsensitiveComparer().Compare(System.Convert.ChangeType(xx.DataField, dataType), System.Convert.ChangeType(yy.DataField, dataType));
			else
				return new CaseInsensitiveComparer().Compare(System.Convert.ChangeType(yy.DataField, dataType), System.Convert.ChangeType(xx.DataField, dataType));
		}
	}
}
