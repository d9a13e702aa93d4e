// Stand-in for TMPro.TMP_FontAsset (TextMesh Pro package): a font asset. Scenes give blank placeholders;
// the game only swaps and compares them.
namespace TMPro
{
    /// <summary>
    /// Derives straight from Object here and holds no glyph or atlas data, while TextMesh Pro's
    /// font asset is a ScriptableObject.
    /// </summary>
    public class TMP_FontAsset : UnityEngine.Object { }
}
