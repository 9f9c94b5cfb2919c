using System.Collections;

namespace Galbenia.XiWa.Script
{
	/// <summary>
	/// Compares MySortType items by DataField converted to dataType; string comparison ignores
	/// case.
	/// </summary>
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

			// Empty values compare equal to anything, so their position is not defined by the
			// sort; a null DataField throws here.
			if (string.IsNullOrEmpty(xx.DataField.ToString()) || string.IsNullOrEmpty(yy.DataField.ToString()))
				return 0;
			else if (ascending)
				return new CaseInsensitiveComparer().Compare(System.Convert.ChangeType(xx.DataField, dataType), System.Convert.ChangeType(yy.DataField, dataType));
			else
				return new CaseInsensitiveComparer().Compare(System.Convert.ChangeType(yy.DataField, dataType), System.Convert.ChangeType(xx.DataField, dataType));
		}
	}
}
