namespace PrileLin
{
    /// <summary>
    /// One downloaded pack in the save's version list: its name and the version it came with.
    /// </summary>
    public class FileData
    {
        public string ver = string.Empty;
        public string name = string.Empty;
    }
}
