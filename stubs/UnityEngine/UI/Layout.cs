// Stand-in for Unity's UnityEngine.UI layout: HorizontalLayoutGroup and LayoutRebuilder (UnityEngine is not
// available here), written from the game's calls; no layout is computed.
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : MonoBehaviour
    {
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
