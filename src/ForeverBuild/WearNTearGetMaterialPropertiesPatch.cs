/*
 * Substitutes its own material support values for pieces that Stability.ShouldModify accepts, and
 * lets the original run for all others. Outputs start from ApplyVanilla; Infinite mode zeroes both
 * losses, otherwise they are divided by the effective multiplier, and returning false keeps these
 * values.
 */
using HarmonyLib;
using UnityEngine;

namespace ForeverBuild;

// Support values come from GetMaterialProperties. Editing the
// four outputs here changes every later formula in one place.
[HarmonyPatch(typeof(WearNTear), nameof(WearNTear.GetMaterialProperties))]
internal static class WearNTearGetMaterialPropertiesPatch
{
    private static int _lastLoggedId;
    private static float _lastLoggedTime;

    private static bool Prefix(WearNTear __instance, ref float maxSupport, ref float minSupport,
        ref float horizontalLoss, ref float verticalLoss)
    {
        if (!Stability.ShouldModify(__instance))
        {
            return true;
        }

        // Start from the vanilla table for this material, then layer our mode on.
        Stability.ApplyVanilla(__instance.m_materialType, out maxSupport, out minSupport,
            out horizontalLoss, out verticalLoss);

        if (PluginConfig.IsInfinite)
        {
            horizontalLoss = 0f;
            verticalLoss = 0f;
            LogOnce(__instance, "infinite (loss 0)");
            return false;
        }

        var mult = PluginConfig.EffectiveMultiplier;
        // Example with multiplier 2 on Wood: horizontal loss 0.2 becomes 0.1 and vertical loss
        // 0.125 becomes 0.0625, while max and min support stay as in the table.
        horizontalLoss /= mult;
        verticalLoss /= mult;

        LogOnce(__instance, "x" + mult + " loss");
        return false;
    }

    private static void LogOnce(WearNTear wear, string how)
    {
        if (!PluginConfig.ExtraLogging.Value)
        {
            return;
        }

        var id = wear.GetInstanceID();
        // Only the most recent piece is remembered, so one piece logs at most once per two
        // seconds, but pieces that alternate log every time.
        if (id == _lastLoggedId && Time.time - _lastLoggedTime < 2f)
        {
            return;
        }
        _lastLoggedId = id;
        _lastLoggedTime = Time.time;
        Plugin.Log?.LogInfo("Adjusted support on " + wear.name + " (" + how + ")");
    }
}
