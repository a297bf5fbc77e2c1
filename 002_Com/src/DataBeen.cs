namespace DataBeenLibrary
{
    /// <summary>
    /// The analytics SDK's name in the game: DaldaTra.SendManager's senders under the name the
    /// game calls them by.
    /// </summary>
    public class DataBeen : DaldaTra.SendManager
    {
    }
}
