/*
 * Drives the plug-in as the loader and game would: each test writes settings to the config file in
 * the working folder, adds the plug-in to a GameObject so its constructor and Awake run, then
 * builds pieces and reads them through GetMaterialProperties and HaveSupport. The config file and
 * Game.isModded are shared state that each test sets before loading. Dispose destroys the plug-in
 * after each test, so its OnDestroy runs before the next test loads it.
 */
using System;
using System.IO;
using System.Linq;
using ForeverBuild;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Harmony's patches are process-wide, so no two tests may load the plug-in at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ForeverBuild.Tests;

public class PluginTests : IDisposable
{
    /// <summary>
    /// The same relative path the base plug-in class opens, so the file written here is the one the
    /// plug-in reads.
    /// </summary>
    private static readonly string ConfigPath = Path.Combine("BepInEx", "config", Plugin.PluginGuid + ".cfg");
    /// <summary>
    /// Unpatched wood values, in the order Properties returns them: max support, min support,
    /// horizontal loss, vertical loss.
    /// </summary>
    private static readonly float[] GameWood = [100f, 10f, 0.2f, 0.125f];
    private Plugin _plugin;

    // Writes the settings to the plug-in's config file, then loads it as the loader does.
    private void Load(params string[] settings)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(ConfigPath));
        File.WriteAllLines(ConfigPath, settings);
        _plugin = new GameObject("BepInEx_Manager").AddComponent<Plugin>();
    }

    public void Dispose()
    {
        // The implicit bool skips a plug-in that was never loaded or is already destroyed, since
        // the stub's Destroy throws on null.
        if (_plugin)
        {
            Object.Destroy(_plugin);
        }
    }

    private static WearNTear Build(string name = "piece", WearNTear.MaterialType material = WearNTear.MaterialType.Wood,
        bool placed = true)
    {
        var gameObject = new GameObject(name);
        var piece = gameObject.AddComponent<Piece>();
        if (placed)
        {
            // Any nonzero creator makes IsPlacedByPlayer true; placed: false leaves it at 0.
            piece.SetCreator(1);
        }

        var wear = gameObject.AddComponent<WearNTear>();
        wear.m_materialType = material;
        wear.m_piece = piece;
        return wear;
    }

    private static float[] Properties(WearNTear wear)
    {
        wear.GetMaterialProperties(out var maxSupport, out var minSupport, out var horizontalLoss, out var verticalLoss);
        return [maxSupport, minSupport, horizontalLoss, verticalLoss];
    }

    [Fact]
    public void LoadMarksModdedWritesDefaultsAndMakesPlacedPiecesInfinite()
    {
        Game.isModded = false;
        File.Delete(ConfigPath);
        _plugin = new GameObject("BepInEx_Manager").AddComponent<Plugin>();

        Assert.True(Game.isModded);
        var config = File.ReadAllText(ConfigPath);
        Assert.Contains("Mode = Infinite", config);
        Assert.Contains("Support Multiplier = 2", config);
        var wear = Build();
        // Infinite mode zeroes both losses but keeps max and min support. With m_support at 0 and
        // a minimum of 10, the stub's HaveSupport alone would give false, so true shows the
        // plug-in changes that check too.
        Assert.Equal([100f, 10f, 0f, 0f], Properties(wear));
        Assert.True(wear.HaveSupport());
    }

    /// <summary>
    /// Losses are divided by the multiplier: 0.2 / 4 = 0.05 and 0.125 / 4 = 0.03125. A multiplier
    /// of 0.5 leaves 0.2 and 0.125 instead of doubling them, so a multiplier below 1 is not applied
    /// as given.
    /// </summary>
    [Theory]
    [InlineData("4", 0.05f, 0.03125f)]
    [InlineData("0.5", 0.2f, 0.125f)]
    public void MultiplierDividesLossButStillNeedsSupport(string multiplier, float horizontalLoss, float verticalLoss)
    {
        Load("[2 - Stability]", "Mode = Multiplier", "Support Multiplier = " + multiplier);
        var wear = Build();

        Assert.Equal([100f, 10f, horizontalLoss, verticalLoss], Properties(wear));
        Assert.False(wear.HaveSupport());
    }

    [Theory]
    [InlineData("[2 - Stability]", "Mode = Vanilla")]
    [InlineData("[1 - General]", "Enable = false")]
    public void VanillaModeAndSwitchOffKeepTheGameValues(params string[] settings)
    {
        Load(settings);
        var wear = Build();

        Assert.Equal(GameWood, Properties(wear));
        Assert.False(wear.HaveSupport());
    }

    [Fact]
    public void OnlyPlayerPlacedPiecesOffVehiclesChange()
    {
        Load();
        var ship = Build();
        ship.gameObject.AddComponent<Ship>();
        var cart = Build();
        cart.gameObject.AddComponent<Vagon>();
        var unplaced = Build(placed: false);
        var unsetPiece = Build();
        // A null m_piece still gets the change, unlike a Piece that has no creator.
        unsetPiece.m_piece = null;

        foreach (var unchanged in new[] { ship, cart, unplaced })
        {
            Assert.Equal(GameWood, Properties(unchanged));
            Assert.False(unchanged.HaveSupport());
        }

        Assert.Equal([100f, 10f, 0f, 0f], Properties(unsetPiece));
        Assert.True(unsetPiece.HaveSupport());
        // Material 99 falls to the stub's default arm, so all four values start at zero and stay
        // there.
        Assert.Equal([0f, 0f, 0f, 0f], Properties(Build(material: (WearNTear.MaterialType)99)));
    }

    [Theory]
    [InlineData("true", 2)]
    [InlineData("false", 0)]
    public void ExtraLoggingLogsEachChangedPieceOnce(string extraLogging, int lines)
    {
        Load("[3 - Debug]", "Extra Logging = " + extraLogging);
        var first = Build("first");
        var second = Build("second");
        var output = new StringWriter();
        var console = Console.Out;
        // The stub's logger writes to Console; the finally block restores it even if a read
        // throws.
        Console.SetOut(output);
        try
        {
            // Reading first twice still logs it only once, so with logging on there are two lines,
            // one per piece.
            Properties(first);
            Properties(first);
            Properties(second);
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Equal(lines, output.ToString().Split('\n').Count(line => line.Contains("Adjusted support on")));
        Assert.Equal(extraLogging == "true", output.ToString().Contains("Adjusted support on second"));
    }

    [Fact]
    public void UnloadRestoresTheGameValues()
    {
        Load();
        var wear = Build();
        Object.Destroy(_plugin);

        Assert.Equal(GameWood, Properties(wear));
        Assert.False(wear.HaveSupport());
    }
}
