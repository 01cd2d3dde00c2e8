/*
 * Captures a UI element's screen area as a PNG. OnShowTexture turns a RectTransform into a
 * screen-pixel rectangle, stores it in targetRect, and starts UploadPNG, which saves the pixels to
 * persistent storage. The OnGUI button instead runs getScreenTexture on the test field, which
 * works out the area from the local position, saves it under the data path and opens the file.
 * Both coroutines wait for the end of the frame before reading pixels.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CatTest : MonoBehaviour
{
    public RectTransform test;

    public Rect targetRect;
    /// <summary>
    /// 保存图片
    /// </summary>
    public void OnShowTexture(RectTransform rect)
    {
        // 同uipivot功能
        Vector3 screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, rect.position);
        CanvasScaler scaler = GameObject.Find("Canvas").GetComponent<Canvas>().GetComponent<CanvasScaler>();
        // Scales canvas units to screen pixels. For example, a 1080-pixel-wide screen with a
        // reference width of 720 gives a ratio of 1.5.
        float ratio = Screen.width / scaler.referenceResolution.x;
        // Moves from the pivot to the lower-left corner. With a 200-wide rect, pivot 0.5 and ratio
        // 1.5, pointX is 150 pixels left of the screen point and the width is 300.
        float pointX = screenPoint.x - rect.sizeDelta.x * rect.pivot.x * ratio;
        float pointY = screenPoint.y - rect.sizeDelta.y * rect.pivot.y * ratio;
        targetRect = new Rect(pointX,pointY, rect.sizeDelta.x * ratio, rect.sizeDelta.y * ratio);
        Debug.Log(string.Format("x:{0}, y:{1}, width:{2}, height:{3}",targetRect.x, targetRect.y, targetRect.width,targetRect.height));
        StartCoroutine(UploadPNG());
    }
    IEnumerator UploadPNG()
    {
        // ReadPixels reads the current render target, so the coroutine waits until the frame has
        // been fully drawn.
        yield return new WaitForEndOfFrame();
        // 读取保存的图片
        Texture2D screenshot = new Texture2D((int)targetRect.width, (int)targetRect.height, TextureFormat.RGB24, false);
        // The float rect is cut down to whole pixels, and the pixels are written starting at the
        // texture's origin.
        screenshot.ReadPixels(new Rect((int)targetRect.x, (int)targetRect.y, (int)targetRect.width, (int)targetRect.height),0,0);
        screenshot.Apply();
        string destination = Application.persistentDataPath + "/onMobileSavedScreen.png";
        Debug.Log(destination);
        File.WriteAllBytes(destination, screenshot.EncodeToPNG());
        Destroy(screenshot);
    }
    IEnumerator getScreenTexture(RectTransform rectT)
    {
        yield return new WaitForEndOfFrame();
        //UI范围
        Texture2D texture = new Texture2D((int)rectT.rect.width, (int)rectT.rect.height, TextureFormat.RGB24, true);
        // Adds half the leftover screen width to the local x. With a 1920-wide screen, a 400-wide
        // rect and local x 0, startX is 760.
        float startX = rectT.localPosition.x + (Screen.width - rectT.rect.width) / 2;
        float startY = rectT.localPosition.y + (Screen.height - rectT.rect.height) / 2;
        Rect targetRect = new Rect(startX, startY, rectT.rect.width, rectT.rect.height);
        texture.ReadPixels(targetRect, 0, 0, true);
        texture.Apply();

        //对Byte存储成png文件
        byte[] imagebytes = texture.EncodeToPNG();
        Destroy(texture);
        //写到路径中
        File.WriteAllBytes(Application.dataPath + "/" + Time.time.ToString() + ".png", imagebytes);
        Debug.Log(Application.dataPath + "/" + Time.time.ToString() + ".png");
        //直接开启文件路径
        System.Diagnostics.Process.Start(Application.dataPath + "/" + Time.time.ToString() + ".png");
    }

    private void OnGUI()
    {

        if (GUILayout.Button("_SavePhoto!", GUILayout.Height(50), GUILayout.Width(200)))
        {
            StartCoroutine(getScreenTexture(test));
        }
    }
}
