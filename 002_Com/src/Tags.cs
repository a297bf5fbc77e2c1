/*
 * Collects tag names as constants, split into a region of engine and plugin tags and a region of
 * gameplay tags. Each value must match a tag defined in the project exactly, case included, for
 * tag comparisons and lookups to succeed.
 */
using UnityEngine;

public class Tags
{
    #region Unity Tags
    /// <summary>
    /// Respawn, MainCamera, Player and GameController are tags Unity defines by default, so they
    /// exist without setup.
    /// </summary>
    public const string Respawn = "Respawn";
    public const string MainCamera = "MainCamera";
    public const string Player = "Player";
    public const string GameController = "GameController";
    /// <summary>
    /// Generator and the tags after it in this region are not Unity defaults and must be added to
    /// the project's tag list; looking up an undefined tag with GameObject.FindWithTag throws a
    /// UnityException.
    /// </summary>
    public const string Generator = "Generator";
    public const string LoadingBackground = "LoadingBackground";
    public const string AudioController = "AudioController";
	public const string AddadPlugin = "AddadPlugin";
    public const string TapsellPlugin = "TapsellPlugin";
	public const string ShopPanel = "ShopPanel";
    #endregion

    #region Project Tags
    public const string Child = "Child";
    public const string BoxCollider = "BoxCollider";
    public const string LineCollider = "LineCollider";
    public const string Platform = "Platform";
    public const string DeadArea = "DeadArea";
    public const string Movable = "Movable";
    public const string Destructible = "Destructible";
    public const string Clasp = "Clasp";
    public const string Spring = "Spring";
    public const string Wolf_Type_1 = "Wolf_Type_1";
    public const string Wolf_Type_2 = "Wolf_Type_2";
    public const string Wolf_Type_3 = "Wolf_Type_3";
    public const string Squirrel = "Squirrel";
    public const string Saw = "Saw";
    public const string Mushroom = "Mushroom";
    public const string Ramp = "Ramp";
    /// <summary>
    /// Capitalised "Coin" differs from KeyWords.Coin ("coin"), so the two are not interchangeable
    /// in comparisons.
    /// </summary>
    public const string Coin = "Coin";
    /// <summary>
    /// Finish is also one of Unity's default tags, although it sits in this region.
    /// </summary>
    public const string Finish = "Finish";
    public const string Ground = "Ground";
    public const string Background = "Background";
    public const string Foreground = "Foreground";
    public const string Enemy = "Enemy";
    public const string Axe = "Axe";
    public const string Tutorial = "Tutorial";
    public const string Rope = "Rope";
    public const string Chunk = "Chunk";
    public const string Stick = "Stick";
    public const string Bolt = "Bolt";
    public const string Hit = "Hit";
    public const string Collecting = "Collecting";
    #endregion
}
