using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An Image in the theme colour of UIColorSelecter, or in its dark colour when isInverse;
/// UpdateColor keeps the alpha.
/// </summary>
public class UIColoredHover : MonoBehaviour
{
    public bool isInverse;
    private Image image;

    private Image Image
    {
        get
        {
            if (image == null)
                image = GetComponent<Image>();
            return image;
        }
    }

    private void Awake()
    {
        UIColorSelecter.Instance.onColorChange += (state) => UpdateColor();
    }

    public void UpdateColor()
    {
        Image.color = UIColoredText.ThemeColor(isInverse, Image.color.a);
    }
}
