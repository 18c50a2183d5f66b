/// <summary>
/// 登录信息
/// </summary>
public class LoginInfo
{
    public int UserId;
    public string Token;
    /// <summary>
    /// 主账号Id，0表示当前为主账号
    /// </summary>
    public int MainUserId;
    /// <summary>
    /// 0=未升级，1=已升级
    /// </summary>
    public int UserLevel;
    /// <summary>
    /// 所属行业，用“,”分隔
    /// </summary>
    public string IndCategoryID;
    public string ServiceEndTime;
}

/// <summary>
/// 用户信息
/// </summary>
public class UserInfo
{
    public string Name;
    public string CompanyName;
    public string Mobile;
    public string Email;
}

/// <summary>
/// 本地保存的账号（手机号或邮箱）和密码
/// </summary>
public class AcountInfo
{
    public string count;
    public string pass;
}

/// <summary>
/// 账号是否已注册
/// </summary>
public class ValidatePhone
{
    public bool Registered;
}

/// <summary>
/// 验证码校验结果
/// </summary>
public class ValidateInfo
{
    public int UserId;
}

/// <summary>
/// 子账号
/// </summary>
public class SubUsersInfo
{
    public string Account;
    public string UserName;
    public string ServiceEndTime;
}
