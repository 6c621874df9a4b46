using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Saves a screenshot at m_superSize times the screen into the picture folder and, once the file is
/// there, hands its path to DinoManager.
/// </summary>
public class HiResScreenShots : MonoBehaviour
{
    public int m_superSize = 2;

    public void TakeHiResShot()
    {
        string path = AndroidHelper.GetPictureFolder() + "/IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png";
        Application.CaptureScreenshot(path, m_superSize);
        StartCoroutine(WaitForFile(path));
    }

    IEnumerator WaitForFile(string path)
    {
        while (!File.Exists(path))
        {
            yield return null;
        }
        GetComponent<DinoManager>().OnPictureSaved(path);
    }
}
