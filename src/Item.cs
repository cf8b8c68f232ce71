/// <summary>
/// Kinds of pickup; CC is the one CoinCollector treats as a magnet.
/// </summary>
public enum Item
{
    COIN,
    LAK,
    PUMPKIN,
    STAR,
    CC
}
