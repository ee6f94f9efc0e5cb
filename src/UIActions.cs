/// <summary>
/// UI input action names as strings; all values start with UI except LeftBumper and RightBumper, so
/// match each value exactly, not by prefix.
/// </summary>
public static class UIActions
{
    public const string Horizontal = "UIHorizontal";
    public const string Vertical  = "UIVertical";
    public const string Submit = "UISubmit";
    public const string Cancel = "UICancel"; 
    public const string LeftBumper = "LeftBumper";
    public const string RightBumper = "RightBumper"; 
    public const string AltAction = "UIAltAction"; 
    public const string UnlockAction = "UIUnlockAction"; 
    public const string Menu = "UIMenu"; 
}
