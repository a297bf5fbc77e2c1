/*
 * Asset loaded from Resources at ResourcePath; it holds the avatar entries with their dialogs, a
 * dialog clip and blocked nickname fragments.
 */
using UnityEngine;
public class RegistryProperty : ScriptableObject
{
    public const string ResourcePath = "RegistryProperty";

    public AudioClip DialogsClip;
    public AvatarProperty[] Avatars;
    public string[] IgnoreNames;
}
[System.Serializable]
public class AvatarProperty
{
    public Sprite AvatarImage;
    public DialogTimes[] Dialogs;
}
