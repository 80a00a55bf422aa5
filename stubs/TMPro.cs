// Stand-in for TextMesh Pro's UI text (TMPro.TextMeshProUGUI): holds its text and colour; a text that
// changes on an active object is printed as "object: text".
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        [SerializeField] string m_text = "";
        public string text
        {
            get => m_text;
            set { if (m_text != value && go.activeInHierarchy) Host.Print(name + ": " + value); m_text = value; }
        }
        public void SetText(string value) => text = value;
        public float alpha
        {
            get => color.a;
            set { var c = color; c.a = value; color = c; }
        }
    }
}
