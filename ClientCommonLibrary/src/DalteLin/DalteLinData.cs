/*
 * Holds report rows as two parallel lists: FItems with the ReportItem data and FNumbers with each
 * row's number as text. Add, Insert, Delete and Clear change both lists, keeping them the same
 * length with matching indexes. New rows start with number "0". NearItemsNumber finds the closest
 * row in one direction by probing successive numbers through IndexOfItemsNumber.
 */
using System;
using System.Collections.Generic;
using ClientCommonLibrary.Common;

namespace ClientCommonLibrary.DalteLin
{
    public class ReportItem
    {
        public int Number = 0;
        public string Text = "";
        public double Total = 0;
        public double OtherTotal = 0;
        public int Hurdle = 0;
    }

    public class DalteLinData
    {
        private List<ReportItem> FItems = new List<ReportItem>();
        private List<string> FNumbers = new List<string>();
        public DalteLinData()
        {
        }

        /// <summary>
        /// Setting Items or ItemNumber replaces only one list, so the other must be replaced to
        /// keep the index pairing.
        /// </summary>
        public List<ReportItem> Items
        {
            get { return FItems; }
            set { FItems = value; }
        }

        public List<string> ItemNumber
        {
            get { return FNumbers; }
            set { FNumbers = value; }
        }

        public void Add()
        {
            FItems.Add(new ReportItem());
            FNumbers.Add("0");
        }

        public void Delete(int AIndex)
        {
            FItems.RemoveAt(AIndex);
            FNumbers.RemoveAt(AIndex);
        }

        public void Clear()
        {
            FItems.Clear();
            FNumbers.Clear();
        }

        public void Insert(int AIndex)
        {
            FItems.Insert(AIndex, new ReportItem());
            FNumbers.Insert(AIndex, "0");
        }

        public int Count
        {
            get { return FItems.Count; }
        }

        /// <summary>
        /// Exact text match, returning -1 when absent, so a stored "05" does not match "5".
        /// </summary>
        public int IndexOfItemsNumber(string ANumber)
        {
            return FNumbers.IndexOf(ANumber);
        }

        /// <summary>
        /// Going down, it tries nNumber, nNumber-1, and so on to 1. Going up, it tries from nNumber
        /// to just below the number in the last entry. Example with numbers 0, 3, 7, 9 and ANumber
        /// 5: down checks 5, 4, 3 and returns index 1; up checks 5, 6, 7 and returns index 2.
        /// </summary>
        public int NearItemsNumber(string ANumber, bool bDown)
        {
            int nNumber = AppUtils.ToInt32(ANumber);
            int Result = 0;
            if (bDown)
            {
                int i = nNumber;
                while (i > 0)
                {
                    Result = IndexOfItemsNumber(i.ToString());
                    if (Result >= 0)
                        return Result;
                    i--;
                }
            }
            else
            {
                int nLastNumber = AppUtils.ToInt32(FNumbers[FNumbers.Count - 1]);
                int i = nNumber;
                while (i < nLastNumber)
                {
                    Result = IndexOfItemsNumber(i.ToString());
                    if (Result >= 0)
                        return Result;
                    i++;
                }
            }
            return -1;
        }

    }
}
