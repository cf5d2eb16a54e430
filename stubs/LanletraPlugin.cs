// Stand-in for the maker's notification plug-in: no notification service is reached.
using UnityEngine;

public class LanletraPlugin
{
    public static readonly LanletraPlugin instance = new LanletraPlugin();

    public void RegisterNotification() => Player.Print("notification registered");
}
