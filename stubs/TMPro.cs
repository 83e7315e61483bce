// A stand-in for TextMesh Pro's text, which is plain data here.
namespace TMPro;

public class TextMeshProUGUI : UnityEngine.Component
{
    public string text;
}
