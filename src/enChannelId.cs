//渠道
public enum enChannelId : byte
{
    TapTap,
}
