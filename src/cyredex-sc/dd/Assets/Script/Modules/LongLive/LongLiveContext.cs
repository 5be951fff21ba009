/*
 * Stores an injector like the other contexts, but Setup registers nothing.
 */
using UnityEngine;
using Interface.Base;
using Data;

public class LongLiveContext : IContext
{
    
    private IInjector injector;
    public IInjector Injector
    {
        set
        {
            injector = value;
        }
    }

    public void Setup()
    {}
}
