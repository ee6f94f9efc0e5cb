// Stand-in for TextMeshPro (TMPro.TextMeshPro): the world-space text component.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
