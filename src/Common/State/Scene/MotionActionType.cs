/*
 * Action type names, plus helpers that convert between the normal and mounted variants of an
 * action and tell whether an action loops.
 */
using System;

public static class MotionActionType
{
    public const string Idle = "CommonState.idle";
    public const string Walk = "CommonState.walk";
    public const string Atsk = "CommonState.atsk";
    public const string BeHit = "CommonState.beHit";
    public const string DEAD = "CommonState.dead";

    public const string Stand = "CommonState.stand";
    public const string Stand2 = "CommonState.stand2";

    public const string AnimePre = "CommonState.";

    private static readonly string[] LoopTypes = {
        MotionActionType.Idle,
        MotionActionType.Walk,
        MotionActionType.Stand,
        MotionActionType.Stand2,
    };

    /// <summary>
    /// Replaces every dot, so "CommonState.walk" becomes "CommonState.mount_walk". A name
    /// containing two dots gets the prefix twice.
    /// </summary>
    public static string ActionToActionOnMount(string action)
    {
        return action.Replace(".", ".mount_");
    }

    public static string ActionOnMountToAction(string actionOnMount)
    {
        return actionOnMount.Replace(".mount_", ".");
    }

    /// <summary>
    /// Checks the name as given and again with the mount prefixes removed, so
    /// "CommonState.mount_idle" also counts as looping.
    /// </summary>
    public static bool IsLoop(string type)
    {
        return Array.IndexOf(LoopTypes, type) != -1 || Array.IndexOf(LoopTypes, ActionOnMountToAction(type)) != -1;
    }
}
