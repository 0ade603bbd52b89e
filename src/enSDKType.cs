//广告SDK
public enum enSDKType : byte
{
    /// <summary>
    /// Byte-backed: ChuanShanJia is 0 and Sigmob is 1, so an unset value of this type means
    /// ChuanShanJia.
    /// </summary>
    ChuanShanJia,
    Sigmob,
}
