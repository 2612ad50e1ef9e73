/*
 * Decides which pieces the stability patches may alter and supplies the base numbers they start
 * from. ShouldModify filters on config state, object type and placement, while ApplyVanilla maps a
 * material to four support values that the GetMaterialProperties prefix then scales or zeroes.
 */
using UnityEngine;
using WNT = WearNTear;

namespace ForeverBuild;

internal static class Stability
{
    // Only player-placed pieces: skips ships and carts.
    // Falls back to GetComponent when m_piece is not set.
    internal static bool ShouldModify(WNT wear)
    {
        // Unity's implicit bool check on the component is false for both null and destroyed
        // objects, so either case returns early.
        if (!PluginConfig.IsActive || !wear)
        {
            return false;
        }

        if (wear.GetComponent<Ship>() != null || wear.GetComponent<Vagon>() != null)
        {
            return false;
        }

        var piece = wear.m_piece != null ? wear.m_piece : wear.GetComponent<Piece>();
        // A missing Piece, or one not placed by a player, leaves the object on vanilla math.
        return piece != null && piece.IsPlacedByPlayer();
    }

    // Same table as the vanilla MaterialType switch.
    internal static void ApplyVanilla(WNT.MaterialType material, out float maxSupport, out float minSupport,
        out float horizontalLoss, out float verticalLoss)
    {
        switch (material)
        {
            case WNT.MaterialType.Wood:
                // Fields are set in a different order from the out parameters; every case must
                // still assign all four, or the method won't compile.
                maxSupport = 100f; minSupport = 10f; verticalLoss = 1f / 8f; horizontalLoss = 0.2f;
                break;
            case WNT.MaterialType.HardWood:
                maxSupport = 140f; minSupport = 10f; verticalLoss = 0.1f; horizontalLoss = 1f / 6f;
                break;
            case WNT.MaterialType.Stone:
                maxSupport = 1000f; minSupport = 100f; verticalLoss = 1f / 8f; horizontalLoss = 1f;
                break;
            case WNT.MaterialType.Iron:
                maxSupport = 1500f; minSupport = 20f; verticalLoss = 1f / 13f; horizontalLoss = 1f / 13f;
                break;
            case WNT.MaterialType.Marble:
                maxSupport = 1500f; minSupport = 100f; verticalLoss = 0.125f; horizontalLoss = 0.5f;
                break;
            case WNT.MaterialType.Ashstone:
                maxSupport = 2000f; minSupport = 100f; verticalLoss = 0.1f; horizontalLoss = 1f / 3f;
                break;
            case WNT.MaterialType.Ancient:
                maxSupport = 5000f; minSupport = 100f; verticalLoss = 1f / 15f; horizontalLoss = 0.25f;
                break;
            case WNT.MaterialType.Fireproof:
                maxSupport = 1000f; minSupport = 100f; verticalLoss = 0.125f; horizontalLoss = 1f / 3f;
                break;
            case WNT.MaterialType.ElytraPlate:
                maxSupport = 200f; minSupport = 10f; verticalLoss = 1f / 13f; horizontalLoss = 0.2f;
                break;
            default:
                // Materials not in the table get all four values at zero, so the prefix hands back
                // zero support for them.
                maxSupport = 0f; minSupport = 0f; verticalLoss = 0f; horizontalLoss = 0f;
                break;
        }
    }
}
