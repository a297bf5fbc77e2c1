/*
 * Declares callback signatures shared across the game, so the code that raises a callback and the
 * code that handles it agree on argument types. Most of these delegates return nothing, while the
 * Find delegates return a GameObject and FindStatusValue returns a uint. Several parameter types
 * come from the game's own code, such as CardType and PlayerStatusModel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Delegates
{
    public delegate void AvatarValue(int Index, Sprite Image);
    public delegate void BoolValue(bool Value);
    public delegate void CardRewardsValue(CardType[] Type, int[] Combo, int Cards);
    public delegate void EventTriggerValue(EventTriggerTypes EventType, int ItemId);
    public delegate void EventTriggerValues(EventTriggerTypes EventType, int Index, int ItemId);
    public delegate GameObject FindDeactiveObject(string TagName, bool ActiveSelf);
    public delegate GameObject FindFreeObject(string TagName, bool ActiveSelf, bool isChild);
    public delegate GameObject FindLimitedObject(string TagName);
    public delegate uint FindStatusValue(PlayerStatusModel Status);
    /// <summary>
    /// A default on a delegate parameter applies where the delegate is called. Invoking a
    /// FloatValue with no argument passes 1.0f, whatever default the target method declares.
    /// </summary>
    public delegate void FloatValue(float Value = 1.0f);
    public delegate void FloatBoolValue(float floatvalue = 1.0f, bool boolvalue = false);
    public delegate void GameCenterValue(GameCenterCallBack Type);
    /// <summary>
    /// Calling an IntValue with no argument passes 0. UintValue does the same for its unsigned
    /// value.
    /// </summary>
    public delegate void IntValue(int Value = 0);
    public delegate void MessageTypeValue(MessageType2 Type);
    public delegate void NoneValue();
    public delegate void PlayerStateValue(PlayerController.status CurState);
    public delegate void PowerupTypeValue(PowerupType Type);
    public delegate void RewardValue(int Value, AchievementValuesPackage Achievement);
    public delegate void SocialValue(SocialType Type, CurrencyType RewardType, int Reward);
    public delegate void StatusAdValue(TapsellStatus Status);
    public delegate void StringValue(string Value);
    public delegate void TagWithCoinValue(string TagName, int BonusCoin, EnemyController.DeadType Type);
    public delegate void TransformValue(Transform Value);
    public delegate void UintValue(uint Value = 0);
    public delegate void UpgradeValue(int Index, Sprite ItemImage);
    public delegate void VectorTwoValue(Vector2 Pos);
    public delegate void leaderboardValue(GameCenter.leaderboardOut Value);
}
