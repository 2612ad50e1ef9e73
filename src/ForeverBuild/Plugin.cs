/*
 * Starts the mod when BepInEx loads it: stores the instance and logger in static properties that
 * the other classes use, marks the game as modded, binds the configuration, then applies every
 * Harmony patch in this assembly. OnDestroy removes those patches again.
 */
using System.Reflection;
using BepInEx;
using HarmonyLib;

namespace ForeverBuild;

[BepInPlugin(PluginGuid, PluginName, PluginVersion)]
[BepInDependency("_shudnal.ConditionalConfigSync", BepInDependency.DependencyFlags.HardDependency)]
[BepInIncompatibility("lime.plugins.foreverbuild")]
[BepInIncompatibility("Teltara.ForeverBuild")]
public class Plugin : BaseUnityPlugin
{
    public const string PluginGuid = "Teltara.ForeverBuild2";
    public const string PluginName = "Forever Build 2";
    public const string PluginVersion = "2.1.4";

    internal static Plugin Instance { get; private set; }
    internal static BepInEx.Logging.ManualLogSource Log { get; private set; }
    internal static Harmony Harmony { get; private set; }

    private void Awake()
    {
        Instance = this;
        Log = Logger;

        Game.isModded = true;
        // Bind must run before patching and before the log line below, because the PluginConfig
        // entries stay null until it runs and both depend on them.
        PluginConfig.Bind(Config);

        Harmony = new Harmony(PluginGuid);
        Harmony.PatchAll(Assembly.GetExecutingAssembly());

        Log.LogInfo($"{PluginName} {PluginVersion} loaded. Mode={PluginConfig.Mode.Value}, multiplier={PluginConfig.SupportMultiplier.Value}");
    }

    private void OnDestroy()
    {
        Harmony?.UnpatchSelf();
        Instance = null;
    }
}
