/*
 * Defines data-only types for account printing: two string suffix constants, a field-name prefix,
 * and two structs that share the ATypeId, UserCode, FullName and Direction fields; nothing here
 * has behavior.
 */
using Carpa.Collections;

namespace IndustryTradeClient.FAManage.Common
{
    /// <summary>
    /// 辅助核算类别对象
    /// </summary>
    public static class AssistantCountDataSet
    {
        public const string ZONGZHANG = "——总账";
        public const string DETAIL = "——明细账";

        public const string FieldPrefix = "Field_";

        public struct DLField
        {
            public string ATypeId;
            public string UserCode;
            public string FullName;
            public string Direction;
        }
    }

    /// <summary>
    /// 辅助核算类别对象
    /// </summary>
    public struct AtypePrintRecord
    {
        /// <summary>
        /// Being a struct, each assignment or argument pass copies all fields, so counters such as
        /// HasPrintPage or NowPageCount changed on a copy stay unchanged in the original.
        /// </summary>
        public string ATypeId;
        public string UserCode;
        public string FullName;
        public string Direction;

        public string BeginDate;

        public string EndDate;

        public bool PrintBeforePage;

        public bool PrintNextPage;

        public bool PrintBeforeTotal;

        public bool PrintNextTotal;


        public bool MonthBeginNewPage;

        public bool AllYearPrint;

        public int HowRowEveryPage;

        public int HasPrintPage;

        public int NowPageCount;


        public int OpenYear;

        public int QueryYear;
    }
}
