/*
 * Converts a rights string to a flag per BBSRight value below BBSRightEnd and back again, so
 * ToString always gives a string as long as the rights count.
 */
using System.Collections.Generic;
using System.Text;

namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    /// <summary>
    /// 公告栏目的权限串（AnnouncementRight.limitpower）：每个 BBSRight 一位，'1' 有权限、'0' 无，
    /// 全部有权限为 "11111"。服务器合并几个组的权限时按整数相加，前面的 '0' 会丢掉，所以短串靠右对齐
    /// </summary>
    public class BBSPowerDetail
    {
        private readonly Dictionary<BBSRight, bool> detail = new Dictionary<BBSRight, bool>();

        public BBSPowerDetail(bool granted)
        {
            for (int i = 0; i < (int)BBSRight.BBSRightEnd; i++)
                detail[(BBSRight)i] = granted;
        }

        public BBSPowerDetail(string detailString)
            : this(false)
        {
            // Example: with five rights, "11" pads to "00011", so only the last two rights are
            // granted. Null becomes all '0'. A longer string keeps its length, and only its first
            // characters are read.
            string text = (detailString ?? string.Empty).PadLeft((int)BBSRight.BBSRightEnd, '0');
            for (int i = 0; i < (int)BBSRight.BBSRightEnd; i++)
                detail[(BBSRight)i] = text[i] == '1';
        }

        public Dictionary<BBSRight, bool> Detail
        {
            get { return detail; }
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < (int)BBSRight.BBSRightEnd; i++)
                text.Append(detail[(BBSRight)i] ? '1' : '0');
            return text.ToString();
        }
    }
}
