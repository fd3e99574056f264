// The player's side: typed commands become the touches, clicks and keys that a phone would give,
// and each runs at least one frame.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Commands
{
    readonly TextWriter output;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    public void Execute(string line)
    {
        var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return;
        float number = parts.Length > 1 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : UnityEngine.Screen.width / 2f;
        var point = new Vector2(number, UnityEngine.Screen.height / 2f);
        switch (parts[0])
        {
            case "tap":
                Input.SetTouch(point);
                TapCatcher.Instance.OnPointerDown(new PointerEventData(null) { position = point });
                break;
            case "drag":
                Input.SetTouch(point);
                break;
            case "release":
                Input.ClearTouches();
                TapCatcher.Instance.OnPointerUp();
                break;
            case "click":
                Click(parts.Length > 1 ? parts[1] : "");
                break;
            case "back":
                Input.ReleaseKey(KeyCode.Escape);
                break;
            case "wait":
                Engine.Run(parts.Length > 1 ? number : 0f);
                break;
            case "screen":
                output.Write(Screen());
                break;
            default:
                output.WriteLine("Commands: tap [X], drag X, release, click NAME, back, wait S, screen");
                break;
        }
        Engine.Frame();
    }

    void Click(string name)
    {
        var go = GameObject.Find(name);
        var button = go == null ? null : go.GetComponent<Button>();
        if (button == null)
        {
            output.WriteLine(name + " is not on screen");
            return;
        }
        var data = new PointerEventData(null);
        button.OnPointerDown(data);
        button.OnPointerUp(data);
        button.OnPointerClick(data);
    }

    /// <summary>What a player sees: the window on top, the texts, the buttons, and the 3-D view.</summary>
    public string Screen()
    {
        var text = new StringBuilder();
        text.AppendLine("window: " + UIManager.Instance.State);
        foreach (var label in UnityEngine.Object.FindObjectsOfType<Text>())
            if (label.text != "")
                text.AppendLine(label.gameObject.name + ": " + label.text);
        text.Append("buttons:");
        foreach (var button in UnityEngine.Object.FindObjectsOfType<Button>())
            text.Append(" " + button.gameObject.name);
        text.AppendLine();
        var ball = GameManager.Instance.CurrentBall.transform.localPosition;
        text.AppendLine(string.Format(CultureInfo.InvariantCulture, "ball: x {0:F2} y {1:F2} z {2:F2}", ball.x, ball.y, ball.z));
        foreach (var platform in GameManager.Instance.Platforms)
        {
            var item = platform.ItemOnPlatform;
            string what = item == null ? "-" : item is Coin ? "coin" : "letter " + item.GetComponentInChildren<Text>(true).text;
            var position = platform.transform.localPosition;
            float width = platform.GetComponentInChildren<BoxCollider>(true).transform.localScale.x;
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "platform: x {0:F2} z {1:F2} width {2:F2} item {3}", position.x, position.z, width, what));
        }
        return text.ToString();
    }
}
