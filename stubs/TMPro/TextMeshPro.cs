// Stand-in for TextMeshPro's TMPro.TextMeshPro: a text component that only holds its string and colour.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text { get; set; }

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }
}
