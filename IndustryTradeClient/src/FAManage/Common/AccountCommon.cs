using System;
using System.Collections.Generic;
using System.Collections;
using Carpa.Collections;
using System.Windows;

namespace IndustryTradeClient.FAManage.Common
{
    /// <summary>
    /// 判断函数
    /// </summary>
    public static class AccountCommon
    {
        /// <summary>
        /// 红冲红字的颜色.
        /// </summary>
        public const string cRedWord = "RedWord";
        /// <summary>
        /// 月，年份长度.
        /// </summary>
        public const int cYearMonth = 30;

        /// <summary>
        /// 方向长度.
        /// </summary>
        public const int cDirection = 30;

        /// <summary>
        /// 合计行颜色.
        /// </summary>
        public const string HJROWCOLOR = "DBE8EE";

        /// <summary>
        /// 已经出纳的行颜色.
        /// </summary>
        public const string OCASHIER = "FFFEEE";

        /// <summary>
        /// 没有出纳的行颜色.
        /// </summary>
        public const string UNCASHIER = "white";

        /// <summary>
        /// 以审核的凭证,备查看的COLOR
        /// </summary>
        public const string CHECKED = "FFFEEE";

        /// <summary>
        /// 未审核的凭证,备查看的COLOR
        /// </summary>
        public const string UNCHECK = "white";

        /// <summary>
        /// 未开账,备查看的COLOR
        /// </summary>
        public const string UNACCOUNT = "CFFAD8";

        /// <summary>
        /// 开账,备查看的COLOR
        /// </summary>
        public const string ACCOUNTED = "#F1F7F8";

        /// <summary>
        /// 日期默认格式.
        /// </summary>
        public const string FORMATSTRING = "yyyy/MM/dd";
         
        /// <summary>
        /// 已审核标志
        /// </summary>
        public const string cCheckYes = "√";

        /// <summary>
        /// These three values are plain mode selectors with no meaning attached here; keep them
        /// distinct, because callers compare against them.
        /// </summary>
        public const int DATA_MODE1 = 0;
        public const int DATA_MODE2 = 1;
        public const int DATA_MODE3 = 2;
        
        /// <summary>
        /// 单元格显示文字的宽度
        /// </summary>
        public const int CHAR_WIDTH = 6; 

        /// <summary>
        /// 正常返回.
        /// </summary>
        public const int F_Return000 = 0;
        /// <summary>
        /// 写入会计科目库失败
        /// </summary>
        public const int F_Return043 = -43;
        /// <summary>
        /// 收付款金额不等.
        /// </summary>
        public const int F_Return008 = -8;
        /// <summary>
        /// 本期还没有开账.
        /// </summary>
        public const int F_Return011 = -11;
        /// <summary>
        /// 不能在月结存日期之前进行结转损益
        /// </summary>
        public const int F_Return012 = -12;
        /// <summary>
        /// 数据库操作失败，或查询不到相应的数据.
        /// </summary>
        public const int F_Return101 = -101;
        /// <summary>
        /// 数据库未能查询到符合条件的记录，请选择其他条件查询.
        /// </summary>
        public const int F_Return102 = -102;
        /// <summary>
        /// 数据库写入数据失败，请再试一次.
        /// </summary>
        public const int F_Return103 = -103;
        /// <summary>
        /// 单据已经过账.
        /// </summary>
        public const int F_Return104 = -104;
        /// <summary>
        /// 已经开账，不能进行修改.
        /// </summary>
        public const int F_Return105 = -105;
        /// <summary>
        /// 添加时数据已存在
        /// </summary>
        public const int F_Return106 = -106;
        /// <summary>
        /// 删除时数据不存在
        /// </summary>
        public const int F_Return107 = -107;
        /// <summary>
        /// 初次使用，请先添加数据.
        /// </summary>
        public const int F_Return108 = -108;
        /// <summary>
        /// 系统不存或重建系统失败.系统提示您运行数据修复工具。
        /// </summary>
        public const int F_Return109 = -109;
        /// <summary>
        /// 有未记账的凭证。
        /// </summary>
        public const int F_Return110 = -110;
        /// <summary>
        /// 计算当前的应收应付出错。
        /// </summary>
        public const int F_Return111 = -111;
        /// <summary>
        /// 所有的凭证已审核，不能再次审核
        /// </summary>
        public const int F_Return112 = -112;
        /// <summary>
        /// 审核与制单不能为同一人.
        /// </summary>
        public const int F_Return113 = -113;
        /// <summary>
        /// 反审核一张凭证时必须为同一人.
        /// </summary>
        public const int F_Return114 = -114;
        /// <summary>
        /// 记账时凭证还未审核，请先审核.
        /// </summary>
        public const int F_Return115 = -115;
        /// <summary>
        /// 反审核时凭证已记账，请先反记账
        /// </summary>
        public const int F_Return116 = -116;
        /// <summary>
        /// 会计科目有期初或当前的余额，不能添加
        /// </summary>
        public const int F_Return117 = -117;
        /// <summary>
        /// 会计科目为系统行，不能添加或分类
        /// </summary>
        public const int F_Return118 = -118;
        /// <summary>
        /// 对应的基本信息已经过账，不能添加或分类
        /// </summary>
        public const int F_Return119 = -119;
        /// <summary>
        /// 存货已有库存，不能添加或分类
        /// </summary>
        public const int F_Return120 = -120;
        /// <summary>
        /// 往来单位还有应收应付余额，不能添加或分类
        /// </summary>
        public const int F_Return121 = -121;
        /// <summary>
        /// 库存仓库还有存货，不能添加或分类
        /// </summary>
        public const int F_Return122 = -122;
        /// <summary>
        /// 发现未记账凭证，请先检查所有的凭证是否已审核和记账
        /// </summary>
        public const int F_Return123 = -123;
        /// <summary>
        /// 本期已经进行过结转损益
        /// </summary>
        public const int F_Return124 = -124;
        /// <summary>
        /// 本期未结转损益，请检查损益类科目余额是否为0
        /// </summary>
        public const int F_Return125 = -125;
        /// <summary>
        /// 本月有凭证，不能反结账
        /// </summary>
        public const int F_Return126 = -126;
        /// <summary>
        /// 还未开账，不能结账和反结账
        /// </summary>
        public const int F_Return127 = -127;
        /// <summary>
        /// 在本年的一月份，不能反结账
        /// </summary>
        public const int F_Return128 = -128;
        /// <summary>
        /// 上个会计期间无凭证，不能反结账
        /// </summary>
        public const int F_Return129 = -129;
        /// <summary>
        /// 基本信息找不到符合条件的记录
        /// </summary>
        public const int F_Return130 = -130;
        /// <summary>
        /// 所有已审核的凭证都已记账或 有其它操作员正在记账，没有查询到符合条件的凭证
        /// </summary>
        public const int F_Return131 = -131;
        /// <summary>
        /// 存货已经删除或分类
        /// </summary>
        public const int F_Return132 = -132;
        /// <summary>
        /// 单位已经删除或分类
        /// </summary>
        public const int F_Return133 = -133;
        /// <summary>
        /// 科目已经删除或分类
        /// </summary>
        public const int F_Return134 = -134;
        /// <summary>
        /// 仓库已经删除或分类
        /// </summary>
        public const int F_Return135 = -135;
        /// <summary>
        /// 你的权限不能查阅此类科目的明细
        /// </summary>
        public const int F_Return136 = -136;
        /// <summary>
        /// 凭证的借贷方不平，不能进行审核和记账
        /// </summary>
        public const int F_Return137 = -137;
        /// <summary>
        /// 你的期初资本不平，请把它作为实收资本处理
        /// </summary>
        public const int F_Return138 = -138;
        /// <summary>
        /// 在本期已有记账凭证，不能反审核，请您先进行取消记账工作
        /// </summary>
        public const int F_Return139 = -139;
        /// <summary>
        /// 已经开账了，不能再修改系统的算法
        /// </summary>
        public const int F_Return140 = -140;
        /// <summary>
        /// 凭证中不能借和贷都为0或都不为0.
        /// </summary>
        public const int F_Return161 = -161;
        /// <summary>
        /// 年结存时有未记账凭证.
        /// </summary>
        public const int F_Return162 = -162;
        /// <summary>
        /// 年结存时有损益类科目余额不为0.
        /// </summary>
        public const int F_Return163 = -163;
        /// <summary>
        /// 本张凭证必须要出纳签字才能进行审核.
        /// </summary>
        public const int F_Return164 = -164;
        /// <summary>
        /// 还未进行开账，不能结转损益.
        /// </summary>
        public const int F_Return165 = -165;
        /// <summary>
        /// 多栏账的科目必须选择类科目，即含有子科目
        /// </summary>
        public const int F_Return166 = -166;
        /// <summary>
        /// 反结账不能超过开账期间
        /// </summary>
        public const int F_Return167 = -167;
        /// <summary>
        /// 没有损益发生，不能进行结转损益
        /// </summary>
        public const int F_Return168 = -168;
        /// <summary>
        /// 只能对当月的凭证进行记账
        /// </summary>
        public const int F_Return169 = -169;
        /// <summary>
        /// 期初的损益类不能有值
        /// </summary>
        public const int F_Return170 = -170;
        /// <summary>
        /// 期初资产和负债类、权益类不相等，不能开账
        /// </summary>
        public const int F_Return171 = -171;
        /// <summary>
        /// 添加VIP卡数据时失败
        /// </summary>
        public const int F_Return172 = -172;
        /// <summary>
        /// 修改VIP卡数据时失败
        /// </summary>
        public const int F_Return173 = -173;
        /// <summary>
        /// 删除VIP卡数据时失败
        /// </summary>
        public const int F_Return174 = -174;
        /// <summary>
        /// 年结存时出纳结存失败.
        /// </summary>
        public const int F_Return175 = -175;
        /// <summary>
        /// 年结存时固定资产结存失败.
        /// </summary>
        public const int F_Return176 = -176;
        /// <summary>
        /// 科目已经分类，不能进行取数。请您手动进行调整
        /// </summary>
        public const int F_Return177 = -177;
        /// <summary>
        /// 凭证已经被标记为审核出错误，不能进行审核，记账等凭证操作.
        /// </summary>
        public const int F_Return178 = -178;
        /// <summary>
        /// 已经到了本年年末，不能再进行月结存，请进行年结存
        /// </summary>
        public const int F_Return179 = -179;
        /// <summary>
        /// SQL语句超过系统定义的长度，请您减少一些选择项目再执行.
        /// </summary>
        public const int F_Return180 = -180;
        /// <summary>
        /// 凭证已经通过审核不能再标记为出错。
        /// </summary>
        public const int F_Return181 = -181;
        /// <summary>
        /// 凭证缺少往来单位不能进行审核.
        /// </summary>
        public const int F_Return182 = -182;
        /// <summary>
        /// 科目设置为不进行部门核算、科目已被删除或者分类，未能进行查询
        /// </summary>
        public const int F_Return183 = -183;
        /// <summary>
        /// 凭证辅助核算项目——“部门”所需数据未输入，不能进行审核
        /// </summary>
        public const int F_Return184 = -184;
        /// <summary>
        /// 凭证辅助核算项目——“供应商”所需数据未输入，不能进行审核
        /// </summary>
        public const int F_Return185 = -185;
        /// <summary>
        /// 凭证辅助核算项目——“个人往来”所需数据未输入，不能进行审核
        /// </summary>
        public const int F_Return186 = -186;
        /// <summary>
        /// 凭证辅助核算项目——“客户”所需数据未输入，不能进行审核
        /// </summary>
        public const int F_Return187 = -187;
        /// <summary>
        /// 录入的凭证日期比已经有的小
        /// </summary>
        public const int F_Return188 = -188;
        /// <summary>
        /// 凭证辅助核算项目——“数量”所需数据未输入，不能进行审核
        /// </summary>
        public const int F_Return189 = -189;
        /// <summary>
        /// 凭证辅助核算项目——“结算方式”所需数据未输入，不能进行审核
        /// </summary>
        public const int F_Return190 = -190;
        /// <summary>
        /// 被红冲凭证的不能进行反审核操作
        /// </summary>
        public const int F_Return200 = -200;
        /// <summary>
        /// 被红冲凭证的不能进行反记账操作
        /// </summary>
        public const int F_Return201 = -201;

        /// <summary>
        /// 基本信息的编码规则不正确.
        /// </summary>
        public const int F_Return001 = -1;
        /// <summary>
        /// 基本信息注册格式不正确.
        /// </summary>
        public const int F_Return002 = -2;
        /// <summary>
        /// 基本信息注册内容不正确.
        /// </summary>
        public const int F_Return003 = -3;
        /// <summary>
        /// 基本信息内码不正确(不在系统的数据库).
        /// </summary>
        public const int F_Return004 = -4;

        /// <summary>
        /// 返回000
        /// </summary>
        public const string F_ReturnInfo000 = "返回正确";
        /// <summary>
        /// 写入会计科目库失败
        /// </summary>
        public const string F_ReturnInfo043 = "写入会计科目库失败。";
        /// <summary>
        /// 收付款金额不等
        /// </summary>
        public const string F_ReturnInfo008 = "收付款金额不等。";
        /// <summary>
        /// 本期还没有开账
        /// </summary>
        public const string F_ReturnInfo011 = "本期还没有开账。";
        /// <summary>
        /// 不能在月结存日期之前进行结转损益
        /// </summary>
        public const string F_ReturnInfo012 = "不能在月结存日期之前进行结转损益。";
        /// <summary>
        /// 数据库操作失败，或查询不到相应的数据
        /// </summary>
        public const string F_ReturnInfo101 = "数据库操作失败，或查询不到相应的数据。";
        /// <summary>
        /// 数据库未能查询到符合条件的记录，请选择其他条件查询
        /// </summary>
        public const string F_ReturnInfo102 = "数据库未能查询到符合条件的记录，请选择其他条件查询。";
        /// <summary>
        /// 数据库写入数据失败，请再试一次
        /// </summary>
        public const string F_ReturnInfo103 = "数据库写入数据失败，请再试一次。";
        /// <summary>
        /// 已经有单据过账，不能进行修改
        /// </summary>
        public const string F_ReturnInfo104 = "已经有单据过账，不能进行修改。";
        /// <summary>
        /// 已经开账，不能进行修改
        /// </summary>
        public const string F_ReturnInfo105 = "已经开账，不能进行修改。";
        /// <summary>
        /// 添加时数据已存在
        /// </summary>
        public const string F_ReturnInfo106 = "添加时数据已存在";
        /// <summary>
        /// 删除时数据不存在
        /// </summary>
        public const string F_ReturnInfo107 = "删除时数据不存在";
        /// <summary>
        /// 初次使用，请请先添加数据.
        /// </summary>
        public const string F_ReturnInfo108 = "初次使用，请请先添加数据。";

        /// <summary>
        /// 基本信息重建失败.
        /// </summary>
        public const string F_ReturnInfo109 = "系统重建失败，请恢复数据库再次重建或修复数据。";

        /// <summary>
        /// 有未记账的凭证.
        /// </summary>
        public const string F_ReturnInfo110 = "有未记账的凭证。";

        /// <summary>
        /// 计算当前的应收应付出错.
        /// </summary>
        public const string F_ReturnInfo111 = "计算当前的应收应付出错。";

        /// <summary>
        /// 所有的凭证已审核，不能再次审核.
        /// </summary>
        public const string F_ReturnInfo112 = "所有的凭证已审核，不能再次审核。";

        /// <summary>
        /// 审核与制单不能为同一人.
        /// </summary>
        public const string F_ReturnInfo113 = "审核与制单不能为同一人。";

        /// <summary>
        /// 反审核一张凭证时必须为同一人.
        /// </summary>
        public const string F_ReturnInfo114 = "反审核一张凭证时必须为同一人。";

        /// <summary>
        /// 记账时凭证还未审核，请先审核.
        /// </summary>
        public const string F_ReturnInfo115 = "记账时凭证还未审核，请先审核。";

        /// <summary>
        /// 反审核时凭证已记账，请先反记账.
        /// </summary>
        public const string F_ReturnInfo116 = "反审核时凭证已记账，请先反记账";

        /// <summary>
        /// 会计科目有期初或当前的余额，不能添加或分类.
        /// </summary>
        public const string F_ReturnInfo117 = "会计科目有期初或当前的余额，不能添加或分类";

        /// <summary>
        /// 会计科目为系统行，不能添加或分类.
        /// </summary>
        public const string F_ReturnInfo118 = "会计科目为系统行，不能添加或分类";

        /// <summary>
        /// 对应的基本信息已经过账，不能添加或分类.
        /// </summary>
        public const string F_ReturnInfo119 = "对应的基本信息已经过账，不能添加或分类";

        /// <summary>
        /// 存货已有库存，不能添加或分类.
        /// </summary>
        public const string F_ReturnInfo120 = "存货已有库存，不能添加或分类";

        /// <summary>
        /// 往来单位还有应收应付余额，不能添加或分类.
        /// </summary>
        public const string F_ReturnInfo121 = "往来单位还有应收应付余额，不能添加或分类";

        /// <summary>
        /// 库存仓库还有存货，不能添加或分类.
        /// </summary>
        public const string F_ReturnInfo122 = "库存仓库还有存货，不能添加或分类";

        /// <summary>
        /// 发现未记账凭证，请您先检查所有的凭证是否已审核和记账.
        /// </summary>
        public const string F_ReturnInfo123 = "发现未记账凭证，请您先检查所有的凭证是否已审核和记账。";

        /// <summary>
        /// 本期已经进行过结转损益.
        /// </summary>
        public const string F_ReturnInfo124 = "本期已经进行过结转损益。";

        /// <summary>
        /// 本期未结转损益，请检查损益类科目余额是否为0.
        /// </summary>
        public const string F_ReturnInfo125 = "本期未结转损益，请检查损益类科目余额是否为0。";

        /// <summary>
        /// 本月有凭证，不能反结账.
        /// </summary>
        public const string F_ReturnInfo126 = "本月有凭证，不能反结账";

        /// <summary>
        /// 还未开账，不能结账和反结账.
        /// </summary>
        public const string F_ReturnInfo127 = "还未开账，不能结账和反结账。";

        /// <summary>
        /// 在本年的一月份，不能反结账.
        /// </summary>
        public const string F_ReturnInfo128 = "在本年的一月份，不能反结账。";

        /// <summary>
        /// 上个会计期间无凭证，不能反结账.
        /// </summary>
        public const string F_ReturnInfo129 = "上个会计期间无凭证，不能反结账。";

        /// <summary>
        /// 基本信息找不到符合条件的记录.
        /// </summary>
        public const string F_ReturnInfo130 = "基本信息找不到符合条件的记录。";

        /// <summary>
        /// 所有已审核的凭证都已记账或有其它操作员正在记账，没有查询到符合条件的凭证.
        /// </summary>
        public const string F_ReturnInfo131 = "所有已审核的凭证都已记账或有其它操作员正在记账，没有查询到符合条件的凭证。";

        /// <summary>
        /// 存货已经删除或分类.
        /// </summary>
        public const string F_ReturnInfo132 = "存货已经删除或分类。";

        /// <summary>
        /// 单位已经删除或分类.
        /// </summary>
        public const string F_ReturnInfo133 = "单位已经删除或分类。";

        /// <summary>
        /// 科目已经删除或分类.
        /// </summary>
        public const string F_ReturnInfo134 = "科目已经删除或分类。";

        /// <summary>
        /// 仓库已经删除或分类.
        /// </summary>
        public const string F_ReturnInfo135 = "仓库已经删除或分类。";

        /// <summary>
        /// 你的权限不能查阅此类科目的明细.
        /// </summary>
        public const string F_ReturnInfo136 = "你的权限不能查阅此类科目的明细。";

        /// <summary>
        /// 凭证的借贷方不平，不能进行审核.
        /// </summary>
        public const string F_ReturnInfo137 = "凭证的借贷方不平，不能进行审核。";

        /// <summary>
        /// 你的期初资本不平，请把它作为实收资本处理.
        /// </summary>
        public const string F_ReturnInfo138 = "你的期初资本不平，请把它作为实收资本处理。";

        /// <summary>
        /// 在本期已有记账凭证，不能反审核，请您先进行取消记账工作.
        /// </summary>
        public const string F_ReturnInfo139 = "在本期已有记账凭证，不能反审核，请您先进行取消记账工作。";

        /// <summary>
        /// 已经开账了，不能再修改系统的成本算法.
        /// </summary>
        public const string F_ReturnInfo140 = "已经开账了，不能再修改系统的成本算法。";

        /// <summary>
        /// 凭证中不能借贷方都为0或都不为0.
        /// </summary>
        public const string F_ReturnInfo161 = "凭证中不能借贷方都为0或都不为0。";

        /// <summary>
        /// 年结存时有未记账凭证.
        /// </summary>
        public const string F_ReturnInfo162 = "年结存时有未记账凭证。";

        /// <summary>
        /// 年结存时有损益类科目余额不为0.
        /// </summary>
        public const string F_ReturnInfo163 = "年结存时有损益类科目余额不为0。";

        /// <summary>
        /// 本张凭证必须要出纳签字才能进行审核.
        /// </summary>
        public const string F_ReturnInfo164 = "本张凭证必须要出纳签字才能进行审核。";

        /// <summary>
        /// 还未进行开账，不能结转损益.
        /// </summary>
        public const string F_ReturnInfo165 = "还未进行开账，不能结转损益。";

        /// <summary>
        /// 多栏账的科目必须选择类科目，即含有子科目
        /// </summary>
        public const string F_ReturnInfo166 = "多栏账的科目必须选择类科目，即含有子科目。";

        /// <summary>
        /// 反结账不能超过开账期间
        /// </summary>
        public const string F_ReturnInfo167 = "反结账不能超过开账期间。";

        /// <summary>
        /// 没有损益发生，不能进行结转损益
        /// </summary>
        public const string F_ReturnInfo168 = "没有损益发生，不能进行结转损益。";

        /// <summary>
        /// 只能对当月的凭证进行记账
        /// </summary>
        public const string F_ReturnInfo169 = "只能对当月的凭证进行记账。";

        /// <summary>
        /// 期初的损益类不能有值
        /// </summary>
        public const string F_ReturnInfo170 = "期初的损益类不能有值。";

        /// <summary>
        /// 期初资产和负债类、权益类不相等，不能开账
        /// </summary>
        public const string F_ReturnInfo171 = "期初资产和负债类、权益类不相等，不能开账。";
        /// <summary>
        /// 添加VIP卡数据时失败
        /// </summary>
        public const string F_ReturnInfo172 = "添加VIP卡数据时失败。";
        /// <summary>
        /// 修改VIP卡数据时失败
        /// </summary>
        public const string F_ReturnInfo173 = "修改VIP卡数据时失败。";
        /// <summary>
        /// 删除VIP卡数据时失败
        /// </summary>
        public const string F_ReturnInfo174 = "删除VIP卡数据时失败。";
        /// <summary>
        /// 年结存时出纳结存失败.
        /// </summary>
        public const string F_ReturnInfo175 = "年结存时出纳结存失败。";
        /// <summary>
        /// 年结存时固定资产结存失败.
        /// </summary>
        public const string F_ReturnInfo176 = "年结存时固定资产结存失败。";
        /// <summary>
        /// 科目已经分类，不能进行取数。请您手动进行调整
        /// </summary>
        public const string F_ReturnInfo177 = "科目已经分类，不能进行取数。请您手动进行调整。";
        /// <summary>
        /// 凭证已经被标记为审核出错误，不能进行审核，记账等凭证操作.
        /// </summary>
        public const string F_ReturnInfo178 = "凭证已经被标记为审核出错误，不能进行审核、记账等凭证操作。";
        /// <summary>
        /// 已经到了本年年末，不能再进行月结存，请进行年结存
        /// </summary>
        public const string F_ReturnInfo179 = "已经到了本年年末，不能再进行月结存，请进行年结存。";
        /// <summary>
        /// SQL语句超过系统定义的长度，请您减少一些选择项目再执行.
        /// </summary>
        public const string F_ReturnInfo180 = "SQL语句超过系统定义的长度，请您减少一些选择项目再执行。";
        /// <summary>
        /// 凭证已经通过审核不能再标记为出错。
        /// </summary>
        public const string F_ReturnInfo181 = "凭证已经审核，不能再标记为出错。";
        /// <summary>
        /// 凭证缺少往来单位不能进行审核.
        /// </summary>
        public const string F_ReturnInfo182 = "凭证缺少往来单位，不能进行审核。";
        /// <summary>
        /// 科目设置为不进行部门核算、科目已被删除或者分类，未能进行查询
        /// </summary>
        public const string F_ReturnInfo183 = "科目设置为不进行部门核算、科目已被删除或者分类，未能进行查询。";
        /// <summary>
        /// 凭证辅助核算项目——“部门”所需数据未输入，不能进行审核
        /// </summary>
        public const string F_ReturnInfo184 = "凭证辅助核算项目——“部门”所需数据未输入，不能进行审核。";
        /// <summary>
        /// 凭证辅助核算项目——“供应商”所需数据未输入，不能进行审核
        /// </summary>
        public const string F_ReturnInfo185 = "凭证辅助核算项目——“供应商”所需数据未输入，不能进行审核。";
        /// <summary>
        /// 凭证辅助核算项目——“个人往来”所需数据未输入，不能进行审核
        /// </summary>
        public const string F_ReturnInfo186 = "凭证辅助核算项目——“个人往来”所需数据未输入，不能进行审核。";
        /// <summary>
        /// 凭证辅助核算项目——“客户”所需数据未输入，不能进行审核
        /// </summary>
        public const string F_ReturnInfo187 = "凭证辅助核算项目——“客户”所需数据未输入，不能进行审核。";
        /// <summary>
        /// 录入的凭证日期比已经有的小
        /// </summary>
        public const string F_ReturnInfo188 = "录入的凭证日期比已经有的小。";
        /// <summary>
        /// 凭证辅助核算项目——“数量”所需数据未输入，不能进行审核
        /// </summary>
        public const string F_ReturnInfo189 = "凭证辅助核算项目——“数量”所需数据未输入，不能进行审核。";
        /// <summary>
        /// 凭证辅助核算项目——“结算方式”所需数据未输入，不能进行审核
        /// </summary>
        public const string F_ReturnInfo190 = "凭证辅助核算项目——“结算方式”所需数据未输入，不能进行审核。";
        /// <summary>
        /// 被红冲凭证的不能进行反审核操作
        /// </summary>
        public const string F_ReturnInfo200 = "被红冲凭证的不能进行反审核操作。";
        /// <summary>
        /// 被红冲凭证的不能进行反记账操作
        /// </summary>
        public const string F_ReturnInfo201 = "被红冲凭证的不能进行反记账操作。";

        /// <summary>
        /// 存储科目类别信息.
        /// </summary>
        static IList atypeClass;

        /// <summary>
        /// 获取返回信息并提示.
        /// </summary>
        /// <param name="lReturn">The l return.</param>
        public static void GetReturnMessageBox(int lReturn, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // 正确返回
            if(lReturn >= 0 || lReturn==F_Return108)
            {
                // Any non-negative code counts as success. F_Return108 (first use, no data yet) is
                // also treated as success, so the caller goes on without showing a message.
                if (onSuccess != null) onSuccess(true);
                return;
            }
            else if (lReturn == F_Return101 || lReturn == F_Return102 || lReturn == F_Return130)
            {
                // These "nothing found" codes report failure to the caller silently, without a
                // message box.
                if (onSuccess != null) onSuccess(false);
                return;
            }

            // 获取对应的错误值显示.
            string returnName = string.Empty;
            // The message is found by reflection. The code constant F_ReturnNNN is paired with the
            // text constant F_ReturnInfoNNN through the last three characters of the field name. A
            // new code therefore needs both constants, with matching three-digit suffixes.
            Type t = typeof(AccountCommon);
            // GetFields with no flags returns only public fields. Both the const codes and the
            // const messages are public, so both are visible here.
            System.Reflection.FieldInfo[] fieldsinfo = t.GetFields();
            foreach (System.Reflection.FieldInfo info in fieldsinfo)
            {
                // The name filter also matches every F_ReturnInfo field. Those hold text, so their
                // value never equals a numeric string and they are skipped. Values are compared as
                // strings, for example -137 against "-137".
                if (info.Name.Contains("F_Return") && info.GetValue(t).ToString() == lReturn.ToString())
                {
                    // For example, F_Return137 gives "137", and the lookup name becomes
                    // F_ReturnInfo137.
                    returnName = "F_ReturnInfo" + info.Name.Substring(info.Name.Length - 3, 3);
                    break;
                }
            }

            // 没有找到明确的错误值定义.
            if (string.IsNullOrEmpty(returnName))
            {
                // An unknown negative code is shown as the bare number, and the caller is then
                // told that it failed.
                Galbenia.Windows.Common.MessageBox.Show(lReturn.ToString(),
                    () =>
                    {
                        if (onSuccess != null) onSuccess(false);
                    }   
                    );
            }
            else
            {
                // This is a second pass over the same field list to fetch the message text by its
                // exact name.
                string returnValue = string.Empty;
                fieldsinfo = t.GetFields();
                foreach (System.Reflection.FieldInfo info in fieldsinfo)
                {
                    if (info.Name == returnName)
                    {
                        returnValue = info.GetValue(t).ToString();
                        break;
                    }
                }

                // If a code exists without a matching message constant, the bare number is shown
                // instead, and the caller is then told that it failed.
                if (string.IsNullOrEmpty(returnValue))
                {
                    returnValue = lReturn.ToString();
                }

                // The callback runs only after the user closes the message box, and it always
                // reports false.
                Galbenia.Windows.Common.MessageBox.Show(returnValue, () =>
                {
                    if (onSuccess != null) onSuccess(false);
                });
            }
        }

        /// <summary>
        /// 获取财务科目ClassName或TypeId通过科目Id.
        /// </summary>
        /// <param name="typeId">The type id.</param>
        /// <param name="mode">The mode.</param>
        /// <returns></returns>
        public static string GetClassSubjectClassNameOrTypeID(string typeId, int mode)
        {
            // Only an empty string is checked here. A null id or one shorter than five characters
            // fails further down at Substring.
            if (typeId == string.Empty) return "";

            // The class list is fetched once per process and cached in a static field. Later
            // changes on the server are not seen until the next restart.
            if (atypeClass == null)
                atypeClass = (new IndustryTradeServer.FAManage.Common.Proxy.FACommonServiceProxy()).GetAtypeClass();

            // Only the first five characters, the top-level segment, decide the class. Subaccount
            // ids are built from five-character segments.
            string paraTpyeId = typeId.Substring(0, 5);

            for (int i = 0; i < atypeClass.Count; i++)
            {
                IHashObject currentResultRow = atypeClass[i] as IHashObject;
                // This is a substring test, not a prefix test, so the first row whose typeid
                // contains the five characters anywhere wins.
                if (currentResultRow.GetValue<string>("typeid").Contains(paraTpyeId))
                {
                    // Mode 1 returns the class full name; any other mode returns the class typeid.
                    // An empty string means no match.
                    if (mode == 1)
                    {
                        return currentResultRow.GetValue<string>("fullname");
                    }
                    else
                    {
                        return currentResultRow.GetValue<string>("typeid");
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// This gives the unit price as the absolute value of total divided by quantity. For
        /// example, qty -4 and total 10 gives 2.5.
        /// </summary>
        public static double GetAtypeQtyPrice(double qty, double total)
        {
            // Values within 1e-6 of zero are treated as zero, so near-zero quantities return 0
            // instead of a huge price.
            if (Math.Abs(qty) < 0.000001) qty = 0;
            if (Math.Abs(total) < 0.000001) total = 0;
            if (qty == 0) return 0;
            return Math.Abs(total / qty);
        }

        /// <summary>
        /// This joins the item texts (when stype is "fullname") or the item values into a
        /// comma-separated list. Each entry is quoted, with embedded quotes doubled. For example,
        /// O'Brien becomes 'O''Brien'. An empty collection gives "".
        /// </summary>
        public static string BuildCommatext(Galbenia.Windows.Controls.ListItemCollection items, bool IsSingleQuotes,string stype)
        {
            string SQL = "", text = "";
            for (int i = 0; i < items.Count; i++)
            {
                if (stype == "fullname") text = items[i].Text;
                else text = items[i].Value.ToString();

                text = IsSingleQuotes ? string.Format("'{0}'", text.Replace("'", "''")) : string.Format("\"{0}\"", text.Replace("\"", "\"\""));
                if (SQL == "")
                    SQL = text;
                else
                    SQL = string.Format("{0},{1}", SQL, text);
            }

            return SQL;
        }

        /// <summary>
        /// 返回借方
        /// </summary>
        public static bool ReturnBorrow(string direction)
        {
            // "D" is accepted in any case, while the Chinese debit marker must match exactly. A
            // null direction throws.
            return direction.ToUpper() == "D" || direction == "借";
        }
        
        /// <summary>
        /// This switches off configuration, editing, sorting, filtering and grouping features, and
        /// keeps copy, export, freeze, locate, resize and drop turned on.
        /// </summary>
        public static void SetGridPopMenu(Galbenia.Windows.Controls.XWGrid grid)
        {
            grid.AllowAddColumn = false; 
            grid.AllowAddSelfColumn = false;
            grid.AllowBaseInfoFilter = false;
            grid.AllowCollapse = false;
            grid.AllowConfig = false;
            grid.AllowCopyCellText = true;
            grid.AllowCustomization = false;
            grid.AllowDeleteSelfColumn = false;
            grid.AllowDisplayNumberFormat = false;
            grid.AllowDistributing = false;
            grid.AllowDistributingReport = false;
            grid.AllowDrop = true;
            grid.AllowExport = true;
            grid.AllowExpression = false;
            grid.AllowFilter = false;
            grid.AllowFrozen = true;
            grid.AllowGrouping = false;
            grid.AllowHideColumn = false;
            grid.AllowLocate = true;
            grid.AllowModifyProcedure = false;
            grid.AllowModifySelfColumn = false;
            grid.AllowReorder = false;
            grid.AllowResetConfig = true;
            grid.AllowResize = true;
            grid.AllowSort = false;
            grid.AllowXiWa = true;
        }
    }
}
