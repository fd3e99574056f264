using UnityEngine;

public class Coin : Collectable
{
    public override void Collect()
    {
        // CoinsCount fires onCoinCollect, so every coin counter updates.
        GameManager.Instance.CoinsCount++;
        AudioManager.Instance.PlaySound("Coin");
        Hide();
    }
}
