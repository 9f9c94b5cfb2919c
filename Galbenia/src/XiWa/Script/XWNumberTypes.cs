/*
 * Holds the settings that describe one number type. Storage and format values sit in a base class,
 * and display, rounding and permission flags sit in a derived class that can copy itself.
 * XWNumberTypes keys these objects by name in a plain Dictionary. Its default string comparer is
 * case-sensitive, so a lookup matches only a key stored in exactly the same case.
 */
using System;
using System.Collections.Generic;

namespace Galbenia.XiWa.Script
{
    public class XWNumberTypeStoreInfo
    {
        int digits;
        /// <summary>
        /// 指定数字类型按指定精度存储。
        /// </summary>
        public int Digits
        {
            get { return digits; }
            set { digits = value; }
        }

        string numberTypeName;
        /// <summary>
        /// 数字类型
        /// </summary>
        public string NumberTypeName
        {
            get { return numberTypeName; }
            // Stores the name lower-cased, so Amount becomes amount. Assigning null throws a
            // NullReferenceException.
            set { numberTypeName = value.ToLower(); }
        }

        XWNumberFormat numberFormat;
        /// <summary>
        /// 数字显示格式
        /// </summary>
        public XWNumberFormat NumberFormat
        {
            get { return numberFormat; }
            set { numberFormat = value; }
        }

        int _decimalPrecision;
        /// <summary>
        /// 计算精度
        /// </summary>
        public int DecimalPrecision
        {
            get { return _decimalPrecision; }
            set { _decimalPrecision = value; }
        }
    }

    /// <summary>
    /// 数字类型
    /// </summary>
    public class XWNumberTypeInfo : XWNumberTypeStoreInfo
    {
        /// <summary>
        /// Copies every property of both classes into a new instance through their setters, so a
        /// null NumberTypeName on the source makes Clone throw.
        /// </summary>
        internal XWNumberTypeInfo Clone()
        {
            XWNumberTypeInfo type = new XWNumberTypeInfo();
            type.AllowConfigDisplay = AllowConfigDisplay;
            type.DecimalPrecision = DecimalPrecision;
            type.Digits = Digits;
            type.DisplayName = DisplayName;
            type.IsMoney = IsMoney;
            type.NumberFormat = NumberFormat;
            type.NumberTypeName = NumberTypeName;
            type.HaveLoad = haveLoad;
            type.RoundMode = RoundMode;
            type.AllowSummary = AllowSummary;
            return type;
        }

        /// <summary>
        /// Defaults: config display is allowed, the type is not loaded and not money, and
        /// AllowSummary and RoundMode start at their type defaults.
        /// </summary>
        bool allowConfigDisplay = true;

        /// <summary>
        /// Internal flag that Clone copies along with the public properties.
        /// </summary>
        bool haveLoad = false;
        internal bool HaveLoad
        {
            get { return haveLoad; }
            set { haveLoad = value; }
        }

        string displayName;
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        bool isMoney = false;
        /// <summary>
        /// 是否是金额
        /// </summary>
        public bool IsMoney
        {
            get { return isMoney; }
            set { isMoney = value; }
        }

        /// <summary>
        /// 是否允许在报表配置中编辑其显示
        /// </summary>
        public bool AllowConfigDisplay
        {
            get { return allowConfigDisplay; }
            set { allowConfigDisplay = value; }
        }

        bool _allowSummary;
        /// <summary>
        /// 是否允许用于统计
        /// </summary>
        public bool AllowSummary
        {
            get { return _allowSummary; }
            set { _allowSummary = value; }
        }

        NumberRoundMode _rountMode;
        public NumberRoundMode RoundMode
        {
            get { return _rountMode; }
            set { _rountMode = value; }
        }
    }

    /// <summary>
    /// 数字类型集合
    /// 为了格式化 (Format) 效率，要求Key必须为小写
    /// </summary>
    public class XWNumberTypes : Dictionary<string, XWNumberTypeInfo>
    {
    }
}
