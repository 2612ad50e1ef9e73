// Stand-in for the ConditionalConfigSync plug-in, which syncs settings over the game's network and
// is not rebuilt here: it keeps which entries the server governs, which stay local and which locks them.
using System.Collections.Generic;
using BepInEx.Configuration;

namespace ConditionalConfigSync;

public enum ConfigSyncMode
{
    Synced,
    IgnoreServer
}

public class ConfigSync(string name)
{
    public string Name { get; } = name;
    public string DisplayName { get; set; }
    public string CurrentVersion { get; set; }
    public string MinimumRequiredVersion { get; set; }
    public bool ModRequired { get; set; }
    public object LockingConfigEntry { get; private set; }
    public List<object> SyncedConfigEntries { get; } = new();
    public List<object> LocalConfigEntries { get; } = new();

    public void AddLockingConfigEntry<T>(ConfigEntry<T> entry) => LockingConfigEntry = entry;

    public ConfigEntry<T> AddConfigEntry<T>(ConfigEntry<T> entry, ConfigSyncMode mode = ConfigSyncMode.Synced)
    {
        (mode == ConfigSyncMode.IgnoreServer ? LocalConfigEntries : SyncedConfigEntries).Add(entry);
        return entry;
    }
}
