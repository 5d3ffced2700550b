// Stand-in for RemObjects Hydra (the plug-in host framework), which no registry serves:
// the marker interface of the interfaces that cross between the host and a plug-in.
namespace RemObjects.Hydra.CrossPlatform
{
    public interface IHYCrossPlatformInterface
    {
    }
}
