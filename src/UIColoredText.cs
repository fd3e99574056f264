using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Text in the theme colour of UIColorSelecter, or in its dark colour when isInverse; UpdateColor
/// keeps the alpha.
/// </summary>
public class UIColoredText : MonoBehaviour
{
    public bool isInverse;
    private Text label;

    private Text Label
    {
        get
        {
            if (label == null)
                label = GetComponent<Text>();
            return label;
        }
    }

    public string Text
    {
        get { return Label.text; }
        set { Label.text = value; }
    }

    public Color Color
    {
        get { return Label.color; }
        set { Label.color = value; }
    }

    private void Awake()
    {
        UIColorSelecter.Instance.onColorChange += (state) => UpdateColor();
    }

    public void UpdateColor()
    {
        Label.color = ThemeColor(isInverse, Label.color.a);
    }

    /// <summary>
    /// sunColor in SUN, moonColor in MOON, or dark when inverse, with the given alpha; UIColoredHover
    /// colours by the same rule.
    /// </summary>
    public static Color ThemeColor(bool isInverse, float alpha)
    {
        var selecter = UIColorSelecter.Instance;
        Color color = isInverse ? selecter.dark : selecter.State == ColorState.MOON ? selecter.moonColor : selecter.sunColor;
        color.a = alpha;
        return color;
    }

    public void SetAlpha(float alpha)
    {
        Color color = Label.color;
        color.a = alpha;
        Label.color = color;
    }
}
