/*
 * Declares a prize contract with a rarity ranked Common 1 to Rare 3, plus granting, UI, animation
 * and copy operations.
 */
using UnityEngine;

[System.Serializable]
public enum PrizeRarity
{
    Common = 1,
    Moderate = 2,
    Rare = 3
}

public interface IPrize
{
    PrizeRarity PrizeRarity { get; }
    IPrize GivePlayerPrize();
    void DoMessageActions();
    void AddToUi(GameObject obj);
    bool HasAlreadyGotPrize();
    float StartWheelIconAnimation();
    IPrize Copy();
}
