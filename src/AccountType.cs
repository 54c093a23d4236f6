/// <summary>
/// Login type of a player account; values are fixed numbers.
/// </summary>
public enum AccountType
{
	/// <summary>
	/// 匿名
	/// </summary>
    ANONYMOUS = 0,
	/// <summary>
	/// 免费帐户
	/// </summary>
    REGISTERED = 1,
	/// <summary>
	/// 新浪微博登录
	/// </summary>
    SINA_WEIBO = 2,
	/// <summary>
	/// QQ登录
	/// </summary>
    QQ = 3,
	/// <summary>
	/// 腾讯微博登录
	/// </summary>
    QQ_WEIBO = 4,
	
    ND91 = 5,
    
    /// <summary>
    /// Values 11 to 20 are general slots, leaving a gap after 5.
    /// </summary>
    TYPE1=11,
    TYPE2=12,
    TYPE3=13,
    TYPE4=14,
    TYPE5=15,
    TYPE6=16,
    TYPE7=17,
    TYPE8=18,
    TYPE9=19,
    TYPE10=20
}
