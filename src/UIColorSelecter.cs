/*
 * Holds a two-value color theme, SUN or MOON. Setting State saves it to PlayerPrefs under
 * ColorState and raises onColorChange. It also sets fog and camera background to moonColor for
 * MOON and to dark otherwise. Start restores the saved value, and OnClick flips between the two.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIColorSelecter : Singleton<UIColorSelecter>
{
    public event Action<ColorState> onColorChange;

    public Color sunColor;
    public Color moonColor;

    public Color dark = new Color(0.011f, 0.01f, 0.01f);
    public Color gray = new Color(0.5f, 0.5f, 0.5f);

    private Camera cam;
    private ColorState state;

    public ColorState State
    {
        get
        {
            return state;
        }
        set
        {
            state = value;
            // Stored as the enum's byte value; Start casts the int back through byte.
            PlayerPrefs.SetInt("ColorState", (byte)state);

            if (onColorChange != null)
                onColorChange.Invoke(state);

            RenderSettings.fogColor = state == ColorState.MOON ? moonColor : dark;
            cam.backgroundColor = state == ColorState.MOON ? moonColor : dark;
        }
    }

    protected override void OnAwake()
    {
        // cam is set here because the State setter writes to it, and Start, which first sets
        // State, runs after this object's Awake.
        this.cam = Camera.main;
    }

    private void Start()
    {
        State = (ColorState)(byte)PlayerPrefs.GetInt("ColorState", 0);
    }

    public void OnClick()
    {
        AudioManager.Instance.PlaySound("Tap");

        this.State = state == ColorState.MOON ? ColorState.SUN : ColorState.MOON;        
    }
}
