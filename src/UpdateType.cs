/// <summary>
/// 验证码类型（Server.SecurityCode 的 type）
/// </summary>
public class UpdateType
{
    /// <summary>
    /// 修改密码：发到当前手机，与忘记密码相同
    /// </summary>
    public const int 修改密码 = 4;
    /// <summary>
    /// 绑定新手机：手机验证
    /// </summary>
    public const int 绑定账户类型 = 0;
}
