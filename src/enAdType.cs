//广告类型
public enum enAdType : byte
{
    /// <summary>
    /// Backed by byte, so each value is stored in one byte.
    /// </summary>
    Banner,
    Interstitial,
    Rewarded,
}
