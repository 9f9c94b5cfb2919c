/*
 * Declares the assistant-item codes, a record struct of ID and full-name string pairs with custom,
 * currency, quantity, price and total fields, and callback delegates that take either no arguments
 * or an index. The enum mixes plain codes 0 through 8 with single-bit values 0x10 through 0x80
 * that can be OR-combined.
 */
using System;
using Galbenia.Windows.Controls;
using NCS = Galbenia.Windows.Common;
using CommonClient.BaseTypeInfo;
using Carpa.Collections;
using System.Windows.Controls;
using CommonClient.Selector;
using System.Windows;
using ClientCommonLibrary.Common;

namespace CommonClient.CommonBox
{
    /// <summary>
    /// 辅助说明项目
    /// </summary>
    public enum AssistantItem
    {
        /// <summary>
        /// None is an alias of All, so both are 0, and a switch cannot list them as separate cases.
        /// </summary>
        All = 0,
        Department = 1,
        Employee = 2,
        Customer = 3,
        Supplier = 4,
        Qty = 5,
        Mtype = 6,
        NotJS = 7,
        Foreign = 8,
        /// <summary>
        /// 不指定项目：同 All（0），科目启用的辅助项都录入
        /// </summary>
        None = All,
        /// <summary>
        /// 以下四项用 | 组合，一次录入其中几项（如固定资产卡片的科目）：各占一位，不与上面的编号相交
        /// </summary>
        WLDW = 0x10,    // 往来单位
        /// <summary>
        /// As an example, WLDW | BM is 0x90, and (value &amp; BM) != 0 tests for BM. Plain codes up
        /// to 8 set none of these bits.
        /// </summary>
        YWY = 0x20,     // 业务员
        XM = 0x40,      // 项目
        BM = 0x80       // 部门
    }
    /// <summary>
    /// 辅助说明记录
    /// </summary>
    public struct AssistantRecord
    {
        /// <summary>
        /// As a struct, a record is copied on assignment and when passed by value. A default record
        /// has null strings, zero numbers, a null JDate and '\0' for Director.
        /// </summary>
        public string BTypeID;
        public string BFullName;
        public string DTypeID;
        public string DFullName;
        public string ETypeID;
        public string EFullName;
        public string MTypeID;
        public string MFullName;
        public string JTypeID;
        public string JFullName;
        public string BillNo;
        public string WaibiName;
        public DateTime? JDate;
        public string Custom1;
        public string Custom2;
        public string Custom3;
        public string Custom4;
        public string Custom5;
        public string Custom6;
        public string Custom7;
        public string Custom8;
        public string Custom9;
        public string Custom10;
        public double Custom11;
        public double Custom12;
        public int Custom13;
        public int Custom14;
        public int WaibiId;
        public string Custom15;
        public string Custom16;
        public char Director;
        public bool IsClient;
        public bool CheckAllWaibi;
        public string Unit;
        public double Qty;
        public double Price;
        public double Total;
    }
    /// <summary>
    /// 结算关闭操作
    /// </summary>
    public delegate void OnSettled();

    /// <summary>
    /// 查询条件选择回处理
    /// </summary>
    public delegate void QueryConditionSelectedHandler();
    /// <summary>
    /// 查询条件选择回处理
    /// </summary>
    /// <param name="index">选择行号</param>
    public delegate void SelectorSelectedIndex(int index);
}
