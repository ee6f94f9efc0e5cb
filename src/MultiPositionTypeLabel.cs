/// <summary>
/// Three label modes; implicit values are 0, 1 and 2 in order.
/// </summary>
public enum MultiPositionTypeLabel
{
    Simple_Mode,
    Large_Mode,
    MultiPosition_Mode
}
