/// <summary>
/// Serializable holder for an array of ChunkGenaratorPackage entries.
/// </summary>
[System.Serializable]
public class ChunkGenaratorEntries
{
    public ChunkGenaratorPackage[] Packages;
}
