/*
 * Copies the finished frame into the GUITexture on fadeScreen's object, or swaps in greyTexture,
 * so the fade overlay can show a still image. GetCameraView is a coroutine and must be run with
 * StartCoroutine. It waits for end of frame so ReadPixels copies the fully rendered screen. With
 * fadeScreen unset, neither method changes anything.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using RenderSharp;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Misc/FadeScreenCapture")]
public class FadeScreenCapture : MonoBehaviour
{
    public FadeScreen fadeScreen;

    public Texture2D greyTexture;

    public virtual IEnumerator GetCameraView()
    {
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D renderTex = new Texture2D(width, height, TextureFormat.RGB24, false);
        Rect screenRect = new Rect(0f, 0f, (float)width, (float)height);
        renderTex.ReadPixels(screenRect, 0, 0);
        renderTex.Apply();
        if (this.fadeScreen)
        {
            GUITexture fadeTexture = (GUITexture)this.fadeScreen.gameObject.GetComponent(typeof(GUITexture));
            fadeTexture.texture = renderTex;
        }
    }

    public virtual void GetGrey()
    {
        if (this.fadeScreen)
        {
            GUITexture fadeTexture = (GUITexture)this.fadeScreen.gameObject.GetComponent(typeof(GUITexture));
            fadeTexture.texture = this.greyTexture;
        }
    }
}
