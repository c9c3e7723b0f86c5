namespace MilaLia
{
    /// <summary>
    /// The collection's menus (SceneCollectionBase's tabs).
    /// </summary>
    public class CollectionMenu
    {
        public enum emMenuType
        {
            /// <summary>Voices (master Voice(), packs "vo").</summary>
            Voice,
            /// <summary>Drama CDs (master CD(), packs "cd").</summary>
            Other,
            /// <summary>Anime films (master Film()).</summary>
            AnimeFilm,
        }
    }
}
