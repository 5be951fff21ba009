/*
 * A unit with pause and speed values, each read-only, that also has settable self and extend
 * parts.
 */
using Interface.Base;

public interface IUnit : IEventDispatcher
{
    bool pause { get; }
    bool selfPause { get; set; }
    bool extendPause { get; set; }

    float speed { get; }
    float selfSpeed { get; set; }
    float extendSpeed { get; set; }
}
