/// <summary>
/// 服务器返回结果：{"success":bool,"message":string,"data":T}
/// </summary>
public class ResultInfo<T>
{
    public bool success;
    public string message;
    /// <summary>
    /// Typed by T, so one class reads every reply's payload.
    /// </summary>
    public T data;
}
