namespace PrileLin
{
    /// <summary>
    /// Keeps the version list in step with the files: after a file failed to load and its pack was
    /// marked out of date in the list, FileCheck records the list so the pack is fetched again.
    /// </summary>
    public class NACheckFile
    {
        private static NACheckFile m_inst = null;

        public static NACheckFile Inst()
        {
            if (m_inst == null) m_inst = new NACheckFile();
            return m_inst;
        }

        public void FileCheck()
        {
            NADebug.Log("FileCheck");
            NAFileSave.Inst().VersionListSave();
        }
    }
}
