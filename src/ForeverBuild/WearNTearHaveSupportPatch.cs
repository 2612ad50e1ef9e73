using HarmonyLib;

namespace ForeverBuild;

// In Infinite mode HaveSupport always reports support for player-placed pieces.
[HarmonyPatch(typeof(WearNTear), nameof(WearNTear.HaveSupport))]
internal static class WearNTearHaveSupportPatch
{
    private static void Postfix(WearNTear __instance, ref bool __result)
    {
        // Zero loss alone still needs a path to ground; forcing true here is what lets mid-air
        // pieces stay.
        if (PluginConfig.IsInfinite && Stability.ShouldModify(__instance))
        {
            __result = true;
        }
    }
}
