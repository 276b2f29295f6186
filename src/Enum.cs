namespace Common
{
    /// <summary>
    /// Every value in this file is explicit except in SearchOperationEnum. Changing a number
    /// changes what an int stored with the old number maps to.
    /// </summary>
    public enum ChargeModeEnum
    {
        /// <summary>
        /// 押金类收一次
        /// </summary>
        押金类收一次 = 0,
        /// <summary>
        /// 每月结算
        /// </summary>
        每月结算 = 1,
        /// <summary>
        /// 抄表计算
        /// </summary>
        抄表计算 = 2
    }

    /// <summary>
    /// 合同状态
    /// </summary>
    public enum ContractStateEnum
    {
        /// <summary>
        /// 正常
        /// </summary>
        正常 = 0,
        /// <summary>
        /// 已经退房
        /// </summary>
        已经退房 = 1
    }

    /// <summary>
    /// 定金状态
    /// </summary>
    public enum DepositStateEnum
    {
        /// <summary>
        /// 已预定
        /// </summary>
        已预定 = 0,
        /// <summary>
        /// 入住成功
        /// </summary>
        入住成功 = 1,
        /// <summary>
        /// 退订成功
        /// </summary>
        退订成功 = 2
    }

    /// <summary>
    /// 删除状态
    /// </summary>
    public enum DeleteStateEnum
    {
        /// <summary>
        /// 正常
        /// </summary>
        正常 = 0,
        /// <summary>
        /// 被删除
        /// </summary>
        被删除 = 1
    }

    /// <summary>
    /// Members start at 1, so default(EmailMobileTypeEnum), which is 0, is not a named member. The
    /// same holds for every enum here that has no member equal to 0.
    /// </summary>
    public enum EmailMobileTypeEnum
    {
        /// <summary>
        /// 邮箱
        /// </summary>
        邮箱 = 1,
        /// <summary>
        /// 手机
        /// </summary>
        手机 = 2,
        /// <summary>
        /// 既不是邮箱也不是手机
        /// </summary>
        既不是邮箱也不是手机 = 3
    }

    public enum EnumManageResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        成功 = 0,
        /// <summary>
        /// 失败
        /// </summary>
        失败 = 1
    }

    /// <summary>
    /// The values are 0 to 3, so the default is 月.
    /// </summary>
    public enum ExpiresMode
    {
        /// <summary>
        /// 月
        /// </summary>
        月 = 0,
        /// <summary>
        /// 日
        /// </summary>
        日 = 1,
        /// <summary>
        /// 时
        /// </summary>
        时 = 2,
        /// <summary>
        /// 分
        /// </summary>
        分 = 3,
    }

    public enum GenderEnum
    {
        /// <summary>
        /// 男
        /// </summary>
        男 = 1,
        /// <summary>
        /// 女
        /// </summary>
        女 = 2,
        /// <summary>
        /// 未知
        /// </summary>
        未知 = 3
    }

    /// <summary>
    /// 是 is declared first, but 否 is 0 and is the default value.
    /// </summary>
    public enum IsFixedNumberEnum
    {
        /// <summary>
        /// 是
        /// </summary>
        是 = 1,
        /// <summary>
        /// 否
        /// </summary>
        否 = 0
    }

    /// <summary>
    /// Declaration order differs from numeric order: 正常 is 1 and 解除绑定 is 2.
    /// </summary>
    public enum OauthBindStateEnum
    {
        /// <summary>
        /// 解除绑定
        /// </summary>
        解除绑定 = 2,
        /// <summary>
        /// 正常
        /// </summary>
        正常 = 1
    }

      public enum IsShowEnum
    {
        /// <summary>
        /// 是
        /// </summary>
        是 = 1,
        /// <summary>
        /// 否
        /// </summary>
        否 = 0
    }

    public enum IsSystemCategoryEnum
    {
        /// <summary>
        /// 是
        /// </summary>
        是 = 1,
        /// <summary>
        /// 否
        /// </summary>
        否 = 0
    }

    public enum IsTopEnum
    {
        /// <summary>
        /// 是
        /// </summary>
        是 = 1,
        /// <summary>
        /// 否
        /// </summary>
        否 = 0
    }

    public enum MailSmsTemplateTypeEnum
    {
        /// <summary>
        /// 邮箱
        /// </summary>
        邮箱 = 1,
        /// <summary>
        /// 手机
        /// </summary>
        手机 = 2,
        /// <summary>
        /// 系统消息
        /// </summary>
        系统消息 = 3
    }

    /// <summary>
    /// 微信 (3) is declared before 新浪微博 (2). Enum.GetValues sorts by value, so it lists qq, 新浪微博, 微信.
    /// </summary>
    public enum OauthTypeEnum
    {
        /// <summary>
        /// qq
        /// </summary>
        qq = 1,
        /// <summary>
        /// 微信
        /// </summary>
        微信 = 3,
        /// <summary>
        /// 新浪微博
        /// </summary>
        新浪微博 = 2
    }

    public enum OpenUrlTargetTypeEnum
    {
        /// <summary>
        /// 本页面
        /// </summary>
        本页面 = 1,
        /// <summary>
        /// 新页面
        /// </summary>
        新页面 = 2
    }

    /// <summary>
    /// asc is 0, so an unset value means ascending.
    /// </summary>
    public enum OrderingRuleEnum
    {
        /// <summary>
        /// asc
        /// </summary>
        asc = 0,
        /// <summary>
        /// desc
        /// </summary>
        desc = 1
    }

    /// <summary>
    /// There is no 0 member, so an unset value is neither unpublished nor published.
    /// </summary>
    public enum PublishStateEnum
    {
        /// <summary>
        /// 未发布
        /// </summary>
        未发布 = 1,
        /// <summary>
        /// 已经发布
        /// </summary>
        已经发布 = 2
    }

    public enum RoomCheckInEnum
    {
        /// <summary>
        /// 未入住
        /// </summary>
        未入住 = 0,
        /// <summary>
        /// 入住
        /// </summary>
        入住 = 1
    }
  
    public enum RoomDepositEnum
    {
        /// <summary>
        /// 未预定
        /// </summary>
        未预定 = 0,
        /// <summary>
        /// 预定
        /// </summary>
        预定 = 1
    }

    public enum RandomCodeIsUsedEnum
    {
        /// <summary>
        /// 未使用
        /// </summary>
        未使用 = 0,
        /// <summary>
        /// 已经使用
        /// </summary>
        已经使用 = 1
    }

    public enum RandomCodeUseTypeEnum
    {
        /// <summary>
        /// 注册
        /// </summary>
        注册 = 0,
        /// <summary>
        /// 找回密码
        /// </summary>
        找回密码 = 1
    }

    public enum ReadStateEnum
    {
        /// <summary>
        /// 未读
        /// </summary>
        未读 = 0,
        /// <summary>
        /// 已读
        /// </summary>
        已读 = 1
    }

    /// <summary>
    /// Values start at 1. This differs from ReadStateEnum, which starts at 0.
    /// </summary>
    public enum ReplyStateEnum
    {
        /// <summary>
        /// 未回复
        /// </summary>
        未回复 = 1,
        /// <summary>
        /// 已回复
        /// </summary>
        已回复 = 2
    }

    /// <summary>
    /// 收入支出类型
    /// </summary>
    public enum RevenueAndExpenditureTypeEnum
    {
        /// <summary>
        /// 收入
        /// </summary>
        收入 = 0,
        /// <summary>
        /// 支出
        /// </summary>
        支出 = 1
    }

    public enum ReviewStateEnum
    {
        /// <summary>
        /// 未审核
        /// </summary>
        未审核 = 0,
        /// <summary>
        /// 审核通过
        /// </summary>
        审核通过 = 1,
        /// <summary>
        /// 审核未通过
        /// </summary>
        审核未通过 = 2
    }

    /// <summary>
    /// No values are given, so the numbers follow declaration order from 0: Equal is 0 and In_int
    /// is 5. Inserting or moving a member renumbers every member after it.
    /// </summary>
    public enum SearchOperationEnum
    {
        /// <summary>
        /// Equal
        /// </summary>
        Equal,
        /// <summary>
        /// Like
        /// </summary>
        Like,
        /// <summary>
        /// GreaterThan
        /// </summary>
        GreaterThan,
        /// <summary>
        /// LessThan
        /// </summary>
        LessThan,
        /// <summary>
        /// NotEqual
        /// </summary>
        NotEqual,
        /// <summary>
        /// In_int
        /// </summary>
        In_int,

    }

    /// <summary>
    /// The Description attributes hold display text that can be read through reflection. They match
    /// the member names.
    /// </summary>
    public enum SqlBitEnum
    {
        /// <summary>
        /// 否
        /// </summary>
        [System.ComponentModel.Description("否")]
        否 = 0,
        /// <summary>
        /// 是
        /// </summary>
        [System.ComponentModel.Description("是")]
        是 = 1
    }

    public enum UserTypeEnum
    {
        /// <summary>
        /// 管理员
        /// </summary>
        manager = 1,
        /// <summary>
        /// customerUser
        /// </summary>
        customerUser = 2,
        /// <summary>
        /// 门户网用户
        /// </summary>
        userinfo = 3

    }

    public enum AppSystemEnum
    {
        /// <summary>
        /// 苹果手机
        /// </summary>
        ios = 1,
        /// <summary>
        /// 安卓
        /// </summary>
        安卓 = 2,
    }
    public enum ArticleOrReplyTypeEnum
    {
        /// <summary>
        /// 文章
        /// </summary>
        文章 =1,
        /// <summary>
        /// 评论
        /// </summary>
        评论 = 2,
    }

    /// <summary>
    /// 缴费明细
    /// </summary>
    public enum RoomBillDetailTypeEnum
    {
        /// <summary>
        /// 手工添加收支
        /// </summary>
        手工添加收支 =1,
        /// <summary>
        /// 合同房租缴费
        /// </summary>
        合同房租缴费 = 2,
        /// <summary>
        /// 定金缴费退款
        /// </summary>
        定金缴费退款 = 3,
    }

    /// <summary>
    /// The values are far apart and neither is 0, so an unset value matches no channel.
    /// </summary>
    public enum ChannelEnum
    {
        省市 = 1001,
        Cms = 2001,

    }


    /// <summary>
    /// 文章 is 0 here but 1 in ArticleOrReplyTypeEnum, so the two cannot be cast into each other.
    /// </summary>
    public enum ArticleOrCategoryTypeEnum
    {
        /// <summary>
        /// 文章
        /// </summary>
        文章 = 0,
        /// <summary>
        /// 分类
        /// </summary>
        分类 = 1,
    }


    public enum CreateUserTypeEnum
    {
        /// <summary>
        /// 后台
        /// </summary>
        后台管理 = 1,
        /// <summary>
        /// 用户
        /// </summary>
        普通用户 = 2,
    }


    /// <summary>
    /// 赞
    /// </summary>
    public enum CollectLaudTypeEnum
    {
        /// <summary>
        /// 收藏
        /// </summary>
        收藏 = 1,
        /// <summary>
        /// 赞
        /// </summary>
        赞 = 2,
    }

    /// <summary>
    /// 布局方式
    /// </summary>
    public enum LayoutStyleEnum
    {
        文字=1,
        左右图文=2,
        上下图文=3
    }

    /// <summary>
    /// 文件类型
    /// </summary>
    public enum FileTypeEnum
    {
        /// <summary>
        /// The values start at 0 here, while LayoutStyleEnum starts at 1.
        /// </summary>
        文字=0,
        图片= 1,
        视频= 2,
        文件=3
    }

    /// <summary>
    /// 用户角色类型
    /// </summary>
    public enum UserRoleTypeEnum
    {
        普通=1,
        公司=2,
    }

    public enum Product_IsXinPinEnum
    {
        否 = 0,
        是 = 1
    }
}
