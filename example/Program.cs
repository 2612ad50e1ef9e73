// Does the host's part, as the mod loader and the game would: loads the plug-in, builds a few
// pieces, asks each for its support, then unloads the plug-in as the game does on quit.
using System;
using ForeverBuild;
using UnityEngine;
using Object = UnityEngine.Object;

// Runs as a console host: it creates the plug-in component, builds six pieces that differ by
// material, placement, piece link and vehicle, and prints each one's material properties and
// support outcome. It then destroys the plug-in and reprints the first piece, so that line can be
// compared with its earlier output.
var plugin = new GameObject("BepInEx_Manager").AddComponent<Plugin>();

WearNTear Build(string name, WearNTear.MaterialType material, float support, bool placed = true,
    bool setPiece = true)
{
    var gameObject = new GameObject(name);
    var piece = gameObject.AddComponent<Piece>();
    if (placed)
    {
        // Any nonzero creator makes IsPlacedByPlayer true, while skipping this leaves the creator
        // at 0.
        piece.SetCreator(1);
    }

    var wear = gameObject.AddComponent<WearNTear>();
    wear.m_materialType = material;
    wear.m_support = support;
    // With setPiece false, the Piece component still exists but WearNTear has no link to it.
    wear.m_piece = setPiece ? piece : null;
    return wear;
}

void Print(WearNTear wear)
{
    wear.GetMaterialProperties(out var maxSupport, out var minSupport, out var horizontalLoss, out var verticalLoss);
    // In the stub, HaveSupport reports stays when m_support is at least minSupport; for example,
    // stone with 1000 against 100.
    Console.WriteLine($"{wear.name,-24} max {maxSupport,-5} min {minSupport,-4} horizontal loss {horizontalLoss,-6:0.####} " +
        $"vertical loss {verticalLoss,-6:0.####} support {wear.m_support,-5} {(wear.HaveSupport() ? "stays" : "collapses")}");
}

var pieces = new[]
{
    Build("Wood wall, mid-air", WearNTear.MaterialType.Wood, 0f),
    Build("Stone wall, on ground", WearNTear.MaterialType.Stone, 1000f, setPiece: false),
    Build("Iron beam, mid-air", WearNTear.MaterialType.Iron, 0f, setPiece: false),
    Build("Wood wall, not placed", WearNTear.MaterialType.Wood, 0f, placed: false),
    Build("Wood deck, on a ship", WearNTear.MaterialType.Wood, 0f),
    Build("Wood floor, on a cart", WearNTear.MaterialType.Wood, 0f)
};
// Indices 4 and 5 follow the array order, which puts the ship deck and the cart floor there.
pieces[4].gameObject.AddComponent<Ship>();
pieces[5].gameObject.AddComponent<Vagon>();
foreach (var wear in pieces)
{
    Print(wear);
}

Object.Destroy(plugin);
Console.WriteLine("Unloaded:");
Print(pieces[0]);
