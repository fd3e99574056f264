using UnityEngine;

public class Coin : Collectable
{
    public override void Collect()
    {
        // CoinsCount fires onCoinCollect, so every coin counter updates.
        Singleton<GameManager>.Instance.CoinsCount++;
        Singleton<AudioManager>.Instance.PlaySound("Coin");
        Hide();
    }
}
