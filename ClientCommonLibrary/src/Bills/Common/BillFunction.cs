/*
 * Shared helpers for bill grids and bill data. FormatBillData cleans the bill's detail lists: for
 * each of details, details2 and details3 that has a matching grid, GetGridNo calls
 * RemoveAllNullRow to drop null rows and rows with a ktypeid but no ptypeid. It then tags rows
 * found in the grid with their one-based grid position under rowNo, and trims their string values
 * through FormatRowData. The other members are independent tests on a column's DataField, on a
 * system setting and row data, on visible kusercode or kfullname columns, on TBillColumnNumField
 * members and on voucher type codes.
 */
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ClientCommonLibrary.Bills.Common
{
    /// <summary>
    /// 单据公用方法
    /// </summary>
    public static class BillFunction
    {
        /// <summary>
        /// 格式化单据数据,去掉各列值的前后空格
        /// </summary>
        /// <param name="data"></param>
        /// <param name="mainGrid">主表格</param>
        /// <param name="otherGrid">附表表格</param>
        /// <param name="processGrid">附表表格</param>
        public static void FormatBillData(IHashObject data, XWGrid mainGrid, XWGrid otherGrid, XWGrid processGrid)
        {
            // A list is rewritten only when its key exists and its grid is supplied. The value
            // stored back is the same list, now filtered and tagged, or null when the stored list
            // was null.
            if (data.ContainsKey("details") && mainGrid != null)
                data["details"] = GetGridNo(data.GetValue<ArrayList>("details"), mainGrid);
            if (data.ContainsKey("details2") && otherGrid != null)
                data["details2"] = GetGridNo(data.GetValue<ArrayList>("details2"), otherGrid);
            if (data.ContainsKey("details3") && processGrid != null)
                data["details3"] = GetGridNo(data.GetValue<ArrayList>("details3"), processGrid);
        }

        /// <summary>
        /// Extension test that is true when AppUtils.CheckExists finds the column's DataField in
        /// the comma-separated field list. The following column tests work the same way with
        /// shorter lists.
        /// </summary>
        public static bool IsBasicColumn(this Column column)
        {
            return AppUtils.CheckExists(column.DataField,
                 "ausercode,afullname,kusercode,kfullname,pusercode,pfullname,dusercode,dfullname,musercode,mfullname,ct1fullname,ct2fullname,ofullname,psusercode,psfullname,psusercode2,psfullname2,wusercode,wfullname");
        }

        public static bool AllHideFillColumn(this Column column)
        {
            return AppUtils.CheckExists(column.DataField, "blockno,prodate,fzqty,fzqty2");
        }

        public static bool PtypeColumn(Column column)
        {
            return AppUtils.CheckExists(column.DataField, "pusercode,pfullname");
        }

        public static bool PriceColumn(Column column)
        {
            return AppUtils.CheckExists(column.DataField, "price,discountprice,taxprice");
        }

        public static bool QtyColumn(Column column)
        {
            return AppUtils.CheckExists(column.DataField, "qty,fzqty,fzqty2,qtyother");
        }

        /// <summary>
        /// Returns true at once when the tscsCanEditFuzhuqty setting is on. Otherwise it reads the
        /// row field whose name CMVchNumbers gives for btQty, which defaults to 1 when absent, and
        /// refuses when that value is exactly 1. A null row is allowed.
        /// </summary>
        public static bool CheckQtyFuZhu1CanModify(CMXWGrid grid, IHashObject rowData)
        {
            if (GlobalStaticParams.CheckSysCon(tagSystemConSetting.tscsCanEditFuzhuqty))
                return true;

            if (rowData != null
                && rowData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.btQty].szDataBaseName, 1) == 1)
                return false;

            return true;
        }


        /// <summary>
        /// Same rule as CheckQtyFuZhu1CanModify, but it reads the field mapped to btQty2.
        /// </summary>
        public static bool CheckQtyFuZhu2CanModify(CMXWGrid grid, IHashObject rowData)
        {
            if (GlobalStaticParams.CheckSysCon(tagSystemConSetting.tscsCanEditFuzhuqty))
                return true;

            if (rowData != null
                && rowData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.btQty2].szDataBaseName, 1) == 1)
                return false;
            
            return true;
        }

        /// <summary>
        /// 是否存在仓库列
        /// </summary>
        /// <param name="grid"></param>
        /// <returns></returns>
        public static bool CheckKtypeColExists(CMXWGrid grid)
        {
            Column colKtypec = ((DataGrid)grid).FindColumn("kusercode");
            Column colKtype = ((DataGrid)grid).FindColumn("kfullname");

            // && binds tighter than ||, so this is true when either column exists and is visible.
            // A hidden kusercode with a visible kfullname still counts.
            return (colKtypec != null && colKtypec.IsVisible ||
                    colKtype != null && colKtype.IsVisible);
        }

        /// <summary>
        /// True for the sixteen btFreeDom and btDetailFreeDom members listed, and false for any
        /// other value.
        /// </summary>
        public static bool IsFreeDomColumn(TBillColumnNumField columnField)
        {
            switch (columnField)
            {
                case TBillColumnNumField.btFreeDom1:
                case TBillColumnNumField.btFreeDom2:
                case TBillColumnNumField.btFreeDom3:
                case TBillColumnNumField.btFreeDom4:
                case TBillColumnNumField.btFreeDom5:
                case TBillColumnNumField.btDetailFreeDom1:
                case TBillColumnNumField.btDetailFreeDom2:
                case TBillColumnNumField.btDetailFreeDom3:
                case TBillColumnNumField.btDetailFreeDom4:
                case TBillColumnNumField.btDetailFreeDom5:
                case TBillColumnNumField.btFreeDom6:
                case TBillColumnNumField.btFreeDom7:
                case TBillColumnNumField.btFreeDom8:
                case TBillColumnNumField.btFreeDom9:
                case TBillColumnNumField.btFreeDom10:
                case TBillColumnNumField.btFreeDom11:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns false for the nine voucher type codes listed and true for every other code,
        /// including unknown ones.
        /// </summary>
        public static bool GetVchtypeSerialNoInBound(int AVchtype)
        {
            if (AVchtype.In(new int[] { 6, 9, 11, 25, 172, 182, 212, 47, 141 }))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 对于title合并了的的单据有问题，故只有将就些，使用xwGrid里的recordcount了
        /// </summary>
        /// <param name="data"></param>
        /// <param name="xwGrid"></param>
        /// <returns></returns>
        private static ArrayList GetGridNo(ArrayList data, XWGrid xwGrid)
        {
            if (data == null || xwGrid == null) return null;

            RemoveAllNullRow(data);

            // gridCount is a forward-only cursor, so data rows are expected in grid order.
            // Example: with grid rows A, B, C and data [A, C], A matches at j = 0 and gets rowNo
            // 1. C then passes over B and matches at j = 2, getting rowNo 3.
            int gridCount = 0;
            // 对于grid中的每一行记录，都匹配data中的记录，目的是获得指定记录在grid中的行数
            foreach (IHashObject rowData in data)
            {
                // A data row with no match moves the cursor to the end, so every later data row
                // gets no rowNo and is not trimmed.
                for (int j = gridCount; j < xwGrid.RecordCount; j++)
                {
                    gridCount++;
                    IHashObject gridRow = xwGrid.GetRowData(j);
                    if (gridRow == null)
                        continue;

                    // The cursor advances before the comparison, so after a match at j it already
                    // points at j + 1. Null grid rows are passed over but still use up a position.
                    if (gridRow.Equals(rowData)) // 如果匹配成功
                    {
                        rowData["rowNo"] = j + 1;
                        FormatRowData(rowData);

                        break;
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// 去除主表或附表中的空行，先有传的明细是空行的
        /// </summary>
        /// <param name="data"></param>
        private static void RemoveAllNullRow(ArrayList data)
        {
            // Walks backwards so that RemoveAt never shifts an index still to be visited. Rows
            // lacking a ktypeid key are kept whatever their ptypeid.
            for (int i = data.Count - 1; i >= 0; i--)
            {
                if (data[i] == null)
                {
                    data.RemoveAt(i);
                }
                else
                {
                    HashObject h = (HashObject)data[i];

                    if (h.ContainsKey("ktypeid"))
                    {
                        if(!string.IsNullOrEmpty(h.GetValue<string>("ktypeid"))
                            && string.IsNullOrEmpty(h.GetValue<string>("ptypeid")))
                            data.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// 格式化数据，去掉各列的前后空格
        /// </summary>
        /// <param name="rowData"></param>
        private static void FormatRowData(IHashObject rowData)
        {
            // Keys are copied into an array first, so values are reassigned without enumerating
            // the live key collection. Only string values are trimmed; other values are left as
            // they are.
            string[] keys = new string[rowData.Keys.Count];
            rowData.Keys.CopyTo(keys, 0);
            foreach (string key in keys)
            {
                if (rowData[key] is string)
                    rowData[key] = rowData[key].ToString().Trim();
            }
        }
    }
}
