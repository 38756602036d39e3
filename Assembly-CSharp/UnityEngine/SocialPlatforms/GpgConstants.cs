/*
 * Declares two internal enums: one of type values, one of state values.
 */
namespace UnityEngine.SocialPlatforms
{
    internal enum GPGACType
    {
        Type_Standard,
        Type_Incremental
    }

    internal enum GPGACState
    {
        State_Unlocked,
        State_Revealed,
        State_Hidden
    }
}
