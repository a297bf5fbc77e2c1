/// <summary>
/// Serializable group of a name, an integer MaxScore and ChunkProperty entries.
/// </summary>
[System.Serializable]
public class ChunkGenaratorPackage
{
    public string Name;
    public int MaxScore;
    public ChunkProperty[] Chunks;
}
