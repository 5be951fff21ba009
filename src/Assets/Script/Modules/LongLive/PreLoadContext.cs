/*
 * Registers four controllers in a fixed order: socket, assets preload, pre-setting, then
 * system-open. Injector must be assigned before Setup, or the first RegisterController call throws
 * on null.
 */
using UnityEngine;
using Interface.Base;
using Data;

public class PreloadContext : IContext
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
    {
        injector.RegisterController(new SocketController());
        injector.RegisterController(new AssetsPreload.AssetsPreloadController());
        injector.RegisterController(new PreSettingController());
        injector.RegisterController(new SystemOpenModule.SystemOpenController());
    }
}
