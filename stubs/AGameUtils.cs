// Stand-in for the maker's store-link helpers: they open the store pages of this app and of its
// maker, from the player settings.
using UnityEngine;

public static class AGameUtils
{
    public static void rateUsLink() => Application.OpenURL("market://details?id=" + Application.identifier);

    public static void moreAppsLink() => Application.OpenURL("market://search?q=pub:" + Application.companyName);
}
