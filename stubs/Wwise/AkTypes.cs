// Stand-in for the Wwise Unity integration (AKRESULT, AkActionOnEventType, AkCurveInterpolation, AkCallbackManager): the enums and the bank callback type the game uses.
using System;

/// <summary>Result codes of the sound engine calls.</summary>
public enum AKRESULT
{
    AK_Success = 1
}

/// <summary>What ExecuteActionOnEvent does to the matching playing events.</summary>
public enum AkActionOnEventType
{
    AkActionOnEventType_Stop = 0,
    AkActionOnEventType_Pause = 1,
    AkActionOnEventType_Resume = 2
}

/// <summary>Fade curve of a transition (kept for the signature; fades are not simulated).</summary>
public enum AkCurveInterpolation
{
    AkCurveInterpolation_Sine = 1,
    AkCurveInterpolation_Linear = 4,
    AkCurveInterpolation_Constant = 9
}

public static class AkCallbackManager
{
    /// <summary>Called when a bank load started with a callback has finished.</summary>
    public delegate void BankCallback(uint in_bankID, IntPtr in_InMemoryBankPtr, AKRESULT in_eLoadResult, uint in_memPoolId, object in_Cookie);
}
