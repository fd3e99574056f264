using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The one letter of the current word that can be on the platforms at a time.
/// </summary>
public class Letter : Collectable
{
    [SerializeField]
    private Text text;

    public void Init(char letter)
    {
        text.text = letter.ToString();
        Show();
    }

    public override void Collect()
    {
        // CurrentWordProgress fires onLetterCollect, which shows the word panel.
        GameManager.Instance.CurrentWordProgress++;
        AudioManager.Instance.PlaySound("Letter");
        Hide();
    }
}
