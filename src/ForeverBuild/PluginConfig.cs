/*
 * Declares the mod's settings and registers them with ConditionalConfigSync so the host's values
 * reach clients. Bind, called once from Plugin.Awake, creates each entry and attaches it to the
 * shared ConfigSync instance: a lock entry, three server-governed stability settings and one local
 * logging switch. The derived properties IsActive, IsInfinite and EffectiveMultiplier combine
 * those entries, and they are what the patches consult.
 */
using BepInEx.Configuration;
using ConditionalConfigSync;

namespace ForeverBuild;

public enum StabilityMode
{
    Vanilla,
    Multiplier,
    Infinite
}

internal static class PluginConfig
{
    /// <summary>
    /// Minimum and current version are the same constant, so the required version always moves with
    /// the plugin's own version.
    /// </summary>
    internal static readonly ConfigSync ConfigSync = new(Plugin.PluginGuid)
    {
        DisplayName = Plugin.PluginName,
        CurrentVersion = Plugin.PluginVersion,
        MinimumRequiredVersion = Plugin.PluginVersion,
        ModRequired = true
    };

    internal static ConfigEntry<bool> LockConfiguration { get; private set; }
    internal static ConfigEntry<bool> ModEnabled { get; private set; }
    internal static ConfigEntry<StabilityMode> Mode { get; private set; }
    internal static ConfigEntry<float> SupportMultiplier { get; private set; }
    internal static ConfigEntry<bool> ExtraLogging { get; private set; }

    internal static void Bind(ConfigFile config)
    {
        LockConfiguration = config.Bind("1 - General", "Lock Configuration", true,
            "If on, only the server/host (and server admins) can change synced settings. [Synced with Server]");
        // Registered as the locking entry rather than as an ordinary synced entry, so it governs
        // whether clients may edit the others.
        ConfigSync.AddLockingConfigEntry(LockConfiguration);

        ModEnabled = BindServer(config, "1 - General", "Enable", true,
            "Master switch. Off leaves vanilla stability untouched. [Synced with Server]");

        Mode = BindServer(config, "2 - Stability", "Mode", StabilityMode.Infinite,
            "Vanilla: unchanged game math. " +
            "Multiplier: support loss is divided by Support Multiplier (still needs a path to ground). " +
            "Infinite: no support loss and pieces never collapse from stability, including mid-air. [Synced with Server]");

        SupportMultiplier = BindServer(config, "2 - Stability", "Support Multiplier", 2f,
            new ConfigDescription(
                "Used when Mode is Multiplier. 2 is about twice vanilla reach, 3 about three times, and so on. " +
                "Minimum 1 (vanilla-equivalent). Does not allow floating pieces. [Synced with Server]",
                new AcceptableValueRange<float>(1f, 100f)));

        ExtraLogging = BindClient(config, "3 - Debug", "Extra Logging", false,
            "Local only. Writes a line when Forever Build 2 changes a piece's support math.");
    }

    /// <summary>
    /// Vanilla mode counts as inactive even when the mod is enabled, so ShouldModify leaves every
    /// piece alone then; Multiplier and Infinite both count as active.
    /// </summary>
    internal static bool IsActive => ModEnabled.Value && Mode.Value != StabilityMode.Vanilla;
    internal static bool IsInfinite => ModEnabled.Value && Mode.Value == StabilityMode.Infinite;
    /// <summary>
    /// Clamps to at least 1 in case a stored value gets past the declared range: 0.5 becomes 1, so
    /// losses are never made larger than vanilla.
    /// </summary>
    internal static float EffectiveMultiplier => SupportMultiplier.Value < 1f ? 1f : SupportMultiplier.Value;

    // Server-governed settings: carried to clients by Config Sync while connected.
    private static ConfigEntry<T> BindServer<T>(ConfigFile config, string section, string key,
        T defaultValue, string description)
    {
        // Wraps the plain text in a ConfigDescription with no value range and forwards to the
        // overload below.
        return BindServer(config, section, key, defaultValue, new ConfigDescription(description));
    }

    private static ConfigEntry<T> BindServer<T>(ConfigFile config, string section, string key,
        T defaultValue, ConfigDescription description)
    {
        var entry = config.Bind(section, key, defaultValue, description);
        ConfigSync.AddConfigEntry(entry);
        return entry;
    }

    // Client-local setting: never overwritten by the server.
    private static ConfigEntry<T> BindClient<T>(ConfigFile config, string section, string key,
        T defaultValue, string description)
    {
        var entry = config.Bind(section, key, defaultValue, description);
        ConfigSync.AddConfigEntry(entry, ConfigSyncMode.IgnoreServer);
        return entry;
    }
}
