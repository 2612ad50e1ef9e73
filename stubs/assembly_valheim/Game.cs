// Stand-in for the game's own assembly (assembly_valheim), which is not rebuilt here: the classes
// the plug-in patches and reads, with only the members it calls. The host sets the support field.
using System.Runtime.CompilerServices;
using UnityEngine;

public class Game
{
    public static bool isModded;
}

public class Piece : MonoBehaviour
{
    private long _creator;

    public void SetCreator(long uid) => _creator = uid;

    public bool IsPlacedByPlayer() => _creator != 0;
}

public class Ship : MonoBehaviour
{
}

public class Vagon : MonoBehaviour
{
}

public class WearNTear : MonoBehaviour
{
    public enum MaterialType
    {
        Wood,
        Stone,
        Iron,
        HardWood,
        Marble,
        Ashstone,
        Ancient,
        Fireproof,
        ElytraPlate
    }

    public Piece m_piece;
    public MaterialType m_materialType;
    // The support reaching this piece from the ground.
    public float m_support;

    // Mono inlines small methods, which would skip Harmony's patches.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GetMaterialProperties(out float maxSupport, out float minSupport, out float horizontalLoss,
        out float verticalLoss)
    {
        (maxSupport, minSupport, horizontalLoss, verticalLoss) = m_materialType switch
        {
            MaterialType.Wood => (100f, 10f, 0.2f, 1f / 8f),
            MaterialType.HardWood => (140f, 10f, 1f / 6f, 0.1f),
            MaterialType.Stone => (1000f, 100f, 1f, 1f / 8f),
            MaterialType.Iron => (1500f, 20f, 1f / 13f, 1f / 13f),
            MaterialType.Marble => (1500f, 100f, 0.5f, 0.125f),
            MaterialType.Ashstone => (2000f, 100f, 1f / 3f, 0.1f),
            MaterialType.Ancient => (5000f, 100f, 0.25f, 1f / 15f),
            MaterialType.Fireproof => (1000f, 100f, 1f / 3f, 0.125f),
            MaterialType.ElytraPlate => (200f, 10f, 0.2f, 1f / 13f),
            _ => default
        };
    }

    // Mono inlines small methods, which would skip Harmony's patches.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HaveSupport()
    {
        GetMaterialProperties(out _, out var minSupport, out _, out _);
        return m_support >= minSupport;
    }
}
