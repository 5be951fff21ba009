/*
 * Holding contract with enable and holding flags, plus tick and frame counters.
 */
using UnityEngine;


public interface IHoldable
{
    bool holdEnable { get; set; }
    bool holding { get; set; }
    int holdTicks { get; set; }
    int holdFrames { get; set; }
}
