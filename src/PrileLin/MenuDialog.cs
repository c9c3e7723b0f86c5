namespace PrileLin
{
    /// <summary>
    /// The menu dialog; only its list of menu flags (the keys of NAFileSave's Menu().menu) is used.
    /// </summary>
    public class MenuDialog
    {
        public enum emMenuList
        {
            RewardGet,
        }
    }
}
