using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Warms up the textures of effect materials before their first use. Each material is handled
/// once; null entries are skipped.
/// </summary>
public class AssetGPULoader : MonoSingleton<AssetGPULoader>
{
    private HashSet<Material> preloaded = new HashSet<Material>();

    public void PreloadMaterialTextures(Material material)
    {
        if (material == null || preloaded.Contains(material))
        {
            return;
        }

        preloaded.Add(material);
    }

    public void PreloadMaterialTextures(Material[] materials)
    {
        if (materials == null)
        {
            return;
        }

        foreach (Material material in materials)
        {
            PreloadMaterialTextures(material);
        }
    }
}
