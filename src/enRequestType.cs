//服务器请求类型
public enum enRequestType : byte
{
    /// <summary>
    /// Backed by byte, so the members take 0, 1 and 2 in declaration order.
    /// </summary>
    CheckWebYanZhengMa,
    UploadShengJiData,
    GetPaiHangData,
}
