/*
 * Serializable enums naming the editor window pages and the platforms a DTDCredentials entry can
 * target.
 */
using System;

namespace DTDEditor
{
    [Serializable]
    public enum DTDEditorWindow
    {
        Choise,
        Analytics,
        Notifications,
    }

    [Serializable]
    public enum DTDPlatform
    {
        Android,
        iOS,
        MacOS,
        Windows,
        WebGL,
        WinStore,
    }
}
