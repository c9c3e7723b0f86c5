using UnityEngine;

[System.Serializable]
public class Screenshot : MonoBehaviour
{

    /// <summary>
    /// Saves the current screen to the caller-supplied file name.
    /// </summary>
    public static void Capture(string file)
    {
        Application.CaptureScreenshot(file);
    }

    public virtual void Main ()
    {
    }
}
