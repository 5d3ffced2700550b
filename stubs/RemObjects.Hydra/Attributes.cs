// Stand-in for RemObjects Hydra (the plug-in host framework), which no registry serves:
// the attributes that mark a class as a (visual) plug-in for the host.
using System;

namespace RemObjects.Hydra
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class VisualPluginAttribute : Attribute
    {
    }
}
