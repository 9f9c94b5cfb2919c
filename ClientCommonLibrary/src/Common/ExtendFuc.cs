/*
 * Provides extension methods used across the client. They cover key-case conversion for
 * IHashObject rows and lists, thin wrappers over Func and AppUtils conversions, rounding, casting
 * and text conversion. They also cover flattening of tree nodes, multi-field sorting of row lists,
 * and membership and range tests. Every method is static and keeps no state. The row-level ToLower
 * and ToUpper return new objects and leave the source unchanged, and the list versions build on
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;

namespace ClientCommonLibrary.Common
{
    public static class ExtendFuc
    {
        /// <summary>
        /// 返回转换小写的新表
        /// </summary>
        /// <param name="source"></param>
        public static Carpa.Collections.IHashObject ToLower(this Carpa.Collections.IHashObject source)
        {
            // Values are assigned as they are, not cloned. If two keys differ only in case, the
            // one enumerated last wins; for example, "Qty" and "QTY" both map to "qty".
            Carpa.Collections.IHashObject p = new Carpa.Collections.HashObject();
            foreach (String s in source.Keys)
            {
                p[s.ToLower()] = source[s];
            }
            return p;
        }

        public static Carpa.Collections.IHashObject ToUpper(this Carpa.Collections.IHashObject source)
        {
            Carpa.Collections.IHashObject p = new Carpa.Collections.HashObject();
            foreach (String s in source.Keys)
            {
                p[s.ToUpper()] = source[s];
            }
            return p;
        }

        /// <summary>
        /// 返回转换小写的新列表
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static List<Carpa.Collections.IHashObject> ToLower(this List<Carpa.Collections.IHashObject> source)
        {
            // Each row goes through the IHashObject ToLower above, so the result holds new rows
            // while the source list and its rows stay unchanged.
            List<Carpa.Collections.IHashObject> p = new List<Carpa.Collections.IHashObject>();
            foreach (Carpa.Collections.IHashObject s in source)
            {
                p.Add(s.ToLower());
            }
            return p;
        }
        /// <summary>
        /// 返回转换大写的新列表
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static List<Carpa.Collections.IHashObject> ToUpper(this List<Carpa.Collections.IHashObject> source)
        {
            List<Carpa.Collections.IHashObject> p = new List<Carpa.Collections.IHashObject>();
            foreach (Carpa.Collections.IHashObject s in source)
            {
                p.Add(s.ToUpper());
            }
            return p;
        }

        /// <summary>
        /// 把布尔型变为整型
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static int ToInt(this Boolean source)
        {
            return source ? 1 : 0;
        }

        /// <summary>
        /// 转换成金额、数量、单价格式 (Func.ToTotal/ToQty/ToPrice)
        /// </summary>
        public static double ToTotal(this object source)
        {
            return Func.ToTotal(source);
        }

        public static double ToQty(this object source)
        {
            return Func.ToQty(source);
        }

        public static double ToPrice(this object source)
        {
            return Func.ToPrice(source);
        }

        /// <summary>
        /// 转换成数值 (AppUtils.ToDouble/ToInt32)
        /// </summary>
        public static double ToDouble(this object source)
        {
            return AppUtils.ToDouble(source);
        }

        public static int ToInt32(this object source)
        {
            return AppUtils.ToInt32(source);
        }

        /// <summary>
        /// 转换成整数、布尔 (AppUtils.ToInt32/ToBoolean)
        /// </summary>
        public static int ToInt(this object source)
        {
            return AppUtils.ToInt32(source);
        }

        public static bool ToBoolean(this object source)
        {
            return AppUtils.ToBoolean(source);
        }

        /// <summary>
        /// 日期文字转为短日期文字（yyyy-MM-dd，AppUtils.ToShortDateString）
        /// </summary>
        public static string ToShortDateString(this string source)
        {
            return AppUtils.ToShortDateString(source);
        }

        /// <summary>
        /// 舍入到 digits 位小数（0.5 进位）
        /// </summary>
        public static double Round(this double source, int digits)
        {
            // AwayFromZero sends halves away from zero: 2.5 with 0 digits gives 3 and -2.5 gives
            // -3, where the default midpoint rule would give 2 and -2.
            return Math.Round(source, digits, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 作为 T（不是 T 时为 null）
        /// </summary>
        public static T As<T>(this object source) where T : class
        {
            // Returns null both for a null source and for a value of another type, without
            // throwing.
            return source as T;
        }

        /// <summary>
        /// 转换成文本，null 为空串
        /// </summary>
        public static string ToStr(this object source)
        {
            // A null source gives string.Empty; any other value uses its own ToString.
            return source == null ? string.Empty : source.ToString();
        }

        /// <summary>
        /// 按单价精度舍入 (Func.ToBillPrice)
        /// </summary>
        public static double ToBillPrice(this double source, int decimalScale)
        {
            return Func.ToBillPrice(source, decimalScale);
        }

        /// <summary>
        /// 日期文字（如 yyyy-MM-dd）转为日期；空或不是日期时为 DateTime.MinValue
        /// </summary>
        public static DateTime ToDateTime(this string source)
        {
            // A null result from StrToDate becomes DateTime.MinValue, so callers test against that
            // value rather than null.
            return Carpa.Common.DateUtils.StrToDate(source) ?? DateTime.MinValue;
        }

        /// <summary>
        /// 将树型节点递归成你需要的列表 
        /// </summary>
        /// <param name="rootNode"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<Galbenia.Windows.Controls.TreeNode> ToAllList(this Galbenia.Windows.Controls.TreeNodeCollection rootNode)
        {
            System.Collections.Generic.List<Galbenia.Windows.Controls.TreeNode> l = new System.Collections.Generic.List<Galbenia.Windows.Controls.TreeNode>();
            // A null or empty collection gives an empty list, not null.
            if (rootNode == null || rootNode.Count == 0)
                return l;
            // Uses depth-first pre-order: each node comes before its children, and a subtree is
            // listed in full before the next sibling. For example, A(A1, A2), B gives A, A1, A2,
            // B.
            foreach (Galbenia.Windows.Controls.TreeNode node in rootNode)
            {
                l.Add(node);
                if (node.ChildNodes.Count > 0)
                    l.AddRange(ToAllList(node.ChildNodes));
            }
            return l;
        }

        /// <summary>
        /// 由于1.0版本无法时候多字段比较的问题，使用此过程进行排序
        /// </summary>
        /// <param name="source"></param>
        /// <param name="orderby"></param>
        /// <returns></returns>
        public static IList<Carpa.Collections.IHashObject> OrderBy(this IEnumerable<Carpa.Collections.IHashObject> source, string orderby)
        {
            // An empty source or empty orderby returns the rows in their original order as a new
            // list.
            if (source.Count() == 0 || string.IsNullOrEmpty(orderby))
                return source.ToList();

            Carpa.Collections.IHashObject sample = source.First();
            string[] os = orderby.Split(',');
            // Each requested field is matched case-insensitively against the first row's keys and
            // replaced by that key's exact spelling. For example, "name" becomes "Name" if the
            // first row has "Name". Fields are not trimmed, and fields with no match are kept as
            // given.
            for (int i = 0; i < os.Length; i++)
            {
                foreach (String s in sample.Keys)
                {
                    if (s.ToLower() == os[i].ToLower())
                        os[i] = s;
                }
            }

            // Values are compared with the default comparer for object, so the values within one
            // field must be comparable with each other.
            var sortedData = source.OrderBy(s => s[os[0]]);
            {
                for (int i = 1; i < os.Length; i++)
                {
                    // Copying to a local gives each ThenBy lambda its own field; capturing i
                    // directly would make every lambda read the final loop value.
                    string field = os[i];
                    sortedData = sortedData.ThenBy(s => s[field]);
                }
            }
            return sortedData.ToList();

        }

        //下面为参数相关过程
        public static bool In(this int source, params int[] dest)
        {
            return dest.Contains(source);
        }

        public static bool In(this string source, params string[] dest)
        {
            // Uses default string equality, so matching is exact and case-sensitive.
            return dest.Contains(source);
        }

        /// <summary>
        /// 数组中有 value
        /// </summary>
        public static bool In<T>(this T[] source, T value)
        {
            // The roles are reversed from the other In methods: here the array is the receiver and
            // the single value is the argument.
            return source.Contains(value);
        }

        public static bool Like(this string source, params string[] dest)
        {
            // Returns true as soon as source contains any of the given substrings; with no
            // substrings given, the result is false.
            bool result = false;
            foreach (var it in dest)
            {
                result = source.Contains(it);
                if (result) return true;
            }
            return result;
        }

        public static bool InRange(this int source, int min, int max)
        {
            // Both bounds are inclusive, so 5.InRange(1, 5) is true and 6.InRange(1, 5) is false.
            return source >= min && source <= max;
        }

        public static bool In(this TBillState source, params TBillState[] dest)
        {
            return dest.Contains(source);
        }

        public static string ToReplaceXmlChar(this string source)
        {
            // "&" must be replaced first, otherwise the "&" in entities added later would be
            // escaped again, e.g. "<" would become "&amp;lt;".
            return source.Replace("&", "&amp;")
                .Replace("<", "&lt;")
                .Replace(">", "&gt;")
                .Replace("'", "&apos;")
                .Replace("\"", "&quot;");
        }

    }
}
