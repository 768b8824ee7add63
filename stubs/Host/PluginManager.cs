// Stand-in for the host's plug-in interfaces (PluginManager), which the host reads from a plug-in assembly.
using System;

namespace PluginManager
{
    /// <summary>
    /// Marks a form of a plug-in.
    /// </summary>
    public interface IPlugin
    {
    }

    /// <summary>
    /// A plug-in function: its menu text, and whether the signed-in user may use it.
    /// </summary>
    public interface IPluginEx
    {
        string GetText();

        bool IsHaveRight();
    }

    /// <summary>
    /// A plug-in form that the host creates in place of one of its own modules.
    /// </summary>
    public interface IPluginEx2
    {
        string ReplaceModule();

        Type MappingType();
    }
}
