// Stand-in for the NativeShare plug-in (the phone's share sheet): prints what was asked to share.
using UnityEngine;

public static class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText)
    {
        Engine.Print("[share] " + chooserText + ": " + body + " " + url);
    }
}
