/*
 * Data classes for a slideshow of camera-facing image quads, with a crossfade and a pan-and-zoom
 * step that both act on entries of the manager's imageData array. The transition fades two entries
 * against each other and drives their caption text. The movement step slides one image between two
 * anchor-based offsets, scaled by screen aspect and magnitude, and interpolates its apparentSize.
 * The image data turns depth and apparentSize into a quad scale that fills that share of the
 * camera's view. The movement step writes apparentSize and the image's own Update reads it to size
 * the renderer.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class SlideshowTransitionData
{
    private SlideshowManager manager;
    public bool active;
    public int indexFrom;
    public int indexTo;
    [Range(0, 1)]
    public float progress;

    /// <summary>
    /// Incoming alpha is progress and outgoing alpha is 1 - progress. Caption alpha is max(0, p -
    /// 0.5) * 2, so captions stay hidden until halfway. At progress 0.75 the incoming text is 0.5
    /// and the outgoing text is max(0, 0.25 - 0.5) * 2 = 0.
    /// </summary>
    public virtual  void Update (SlideshowManager _manager)
    {
        if (_manager != null) {
            manager = _manager;
            if (indexFrom < manager.imageData.Length && indexTo < manager.imageData.Length) {
                manager.imageData[indexTo].SetAlpha(progress);
                manager.imageData[indexTo].text2D.textColor.a = Mathf.Max(0, progress - 0.5f) * 2;
                manager.imageData[indexFrom].SetAlpha(1 - progress);
                manager.imageData[indexFrom].text2D.textColor.a = Mathf.Max(0, (1 - progress) - 0.5f) * 2;
            }
        }
    }
}

[Serializable]
public class SlideshowMovementData
{
    private SlideshowManager manager;
    [HideInInspector]
    public string name;
    public bool active;
    public int index;
    public TextAnchor anchorFrom;
    public TextAnchor anchorTo;
    public float zoom;
    public float magnitude;
    [Range(0, 1)]
    public float progress;
    [Range(0, 1)]
    public float normalizedProgress;
    private Vector3 positionFrom;
    private Vector3 positionTo;
    public Vector3 scale;

    public SlideshowMovementData ()
    {
        zoom = 0.2f;
    }

    public virtual  void Update (SlideshowManager _manager)
    {
        // Builds an inspector label that works as a 50-cell progress bar. Index 3 at progress 0.5
        // gives "3 ] ", then 25 '|' cells (i = 0 to 24), 25 '-' cells, then " [".
        int segments = 50;
        name = index + " ] ";
        for ( int i = 0; i < segments; i++ ) {
            if (i < progress * segments) {
                name += "|";
            } else {
                name += "-";
            }
        }
        name += " [";
        manager = _manager;
        // The label is refreshed even when inactive; positioning only runs for an active, in-range
        // index.
        if (active && manager != null && index < manager.imageData.Length) {
            Update(manager.imageData[index]);
        }
    }

    /// <summary>
    /// Returns an offset from centre, with x signed by left or right and y by upper or lower, both
    /// scaled by scale and magnitude, and z set to depth. For example, UpperLeft with scale (1.78,
    /// 1) and magnitude 0.1 gives (-0.178, 0.1, depth). The switch covers all nine TextAnchor
    /// values.
    /// </summary>
    public virtual  Vector3 GetPositionVector (TextAnchor textAnchor, Vector3 scale, float _magnitude, float _depth)
    {
        Vector3 _position = Vector3.zero;
        _position.z = _depth;
        switch (textAnchor) {
        case TextAnchor.UpperLeft :
            _position.x = scale.x * -1 * _magnitude;
            _position.y = scale.y * 1 * _magnitude;
            break;
        case TextAnchor.UpperCenter :
            _position.x = 0;
            _position.y = scale.y * 1 * _magnitude;
            break;
        case TextAnchor.UpperRight :
            _position.x = scale.x * 1 * _magnitude;
            _position.y = scale.y * 1 * _magnitude;
            break;
        case TextAnchor.MiddleLeft :
            _position.x = scale.x * -1 * _magnitude;
            _position.y = 0;
            break;
        case TextAnchor.MiddleCenter :
            _position.x = 0;
            _position.y = 0;
            break;
        case TextAnchor.MiddleRight :
            _position.x = scale.x * 1 * _magnitude;
            _position.y = 0;
            break;
        case TextAnchor.LowerLeft :
            _position.x = scale.x * -1 * _magnitude;
            _position.y = scale.y * -1 * _magnitude;
            break;
        case TextAnchor.LowerCenter :
            _position.x = 0;
            _position.y = scale.y * -1 * _magnitude;
            break;
        case TextAnchor.LowerRight :
            _position.x = scale.x * 1 * _magnitude;
            _position.y = scale.y * -1 * _magnitude;
            break;
        }
        return _position;
    }

    /// <summary>
    /// scale.x starts as the screen aspect and is then multiplied by the renderer's x/y ratio.
    /// Outside play mode, a 1920x1080 screen gives 1.78, and a 4:3 quad raises it to about 2.37.
    /// Because scale.y is 1, horizontal travel spans more units than vertical.
    /// </summary>
    public virtual  void Update (SlideshowImageData imageData)
    {
        scale = Vector3.zero;
        if (Application.isPlaying && ((kAsset)k.service).IsInitialized()) {
            scale.x = (manager.screenSize.x + 0) / (kScreen.rect.bottom - kScreen.rect.top);
        } else {
            scale.x = (manager.screenSize.x + 0) / manager.screenSize.y;
        }
        if (imageData.renderer.transform.localScale.x > 0) {
            if (imageData.renderer.transform.localScale.y > 0) {
                scale.x *= imageData.renderer.transform.localScale.x / imageData.renderer.transform.localScale.y;
            }
        }
        scale.y = 1;
        scale.z = 1;
        if (imageData != null) {
            positionFrom = GetPositionVector(anchorFrom, scale, magnitude, imageData.depth);
            positionTo = GetPositionVector(anchorTo, scale, magnitude, imageData.depth);
            imageData.renderer.transform.localPosition = Vector3.Lerp(positionFrom, positionTo, progress);
            // Zoom spreads apparentSize evenly around the manager's value. With the default zoom
            // of 0.2 and a manager value of 0.8, it runs from 0.7 to 0.9, passing 0.8 at progress
            // 0.5.
            if (zoom > 0) {
                imageData.apparentSize = Mathf.Lerp(manager.apparentSize - zoom * 0.5f, manager.apparentSize + zoom * 0.5f, progress);
            } else {
                imageData.apparentSize = manager.apparentSize;
            }
            if (manager.slideshowCamera != null) {
                // imageLeanWeight blends the aim point between the spot straight ahead of the
                // camera at this depth (weight 0, facing camera forward) and the quad's own
                // position (weight 1, facing back along the camera-to-quad line).
                Vector3 point = Vector3.Lerp(manager.slideshowCamera.transform.position + manager.slideshowCamera.transform.forward * imageData.depth, imageData.renderer.transform.position, manager.imageLeanWeight);
                Debug.DrawLine(point, manager.slideshowCamera.transform.position,Color.red);
                imageData.renderer.transform.rotation = Quaternion.LookRotation(point - manager.slideshowCamera.transform.position);
            }
        }
    }
}

[Serializable]
public class SlideshowImageData
{
    [HideInInspector]
    public string name;
    public Renderer renderer;
    public Texture2D image;
    public Material material;
    public float depth;
    public float apparentSize;
    public kText2D text2D;
    private float imageAspectRatio;
    private kCameraControl slideshowCamera;
    private Renderer[] renderers;
    private Color tempColor;
    private Vector3 tempPos;

    public SlideshowImageData ()
    {
        apparentSize = 0.8f;
        renderers = new Renderer[0];
    }

    public virtual  void SetSlideshowCamera (kCameraControl _slideshowCamera)
    {
        slideshowCamera = _slideshowCamera;
    }

    /// <summary>
    /// Extra renderers are faded and toggled together with the main one. Each call copies the whole
    /// array into a new one.
    /// </summary>
    public virtual  void AddRenderer (Renderer _renderer)
    {
        renderers = renderers.Concat(new Renderer[]{_renderer}).ToArray();
    }

    /// <summary>
    /// An alpha of exactly 0 deactivates the GameObjects and any positive alpha reactivates them,
    /// so fully faded images are switched off rather than drawn transparent.
    /// </summary>
    public virtual  void SetAlpha (float _alpha)
    {
        tempColor = material.color;
        tempColor.a = _alpha;
        material.color = tempColor;
        if (_alpha == 0 && renderer.gameObject.activeSelf) {
            renderer.gameObject.SetActive(false);
        }
        if (_alpha > 0 && !renderer.gameObject.activeSelf) {
            renderer.gameObject.SetActive(true);
        }
        
        for ( int i = 0; i < renderers.Length; i++ ) {
            if (_alpha == 0 && renderers[i].gameObject.activeSelf) {
                renderers[i].gameObject.SetActive(false);
            }
            if (_alpha > 0 && !renderers[i].gameObject.activeSelf) {
                renderers[i].gameObject.SetActive(true);
            }
            tempColor = renderers[i].material.color;
            tempColor.a = _alpha;
            renderers[i].material.color = tempColor;
        }
    }

    public virtual  void Update ()
    {
        // Aspect is width over height, so a 1024x512 texture gives 2. An image fetched from the
        // material below only affects the aspect on the next call.
        if (image != null) {
            imageAspectRatio = (image.width + (float)0) / image.height;
        } else {
            imageAspectRatio = 0;
        }
        if (material != null) {
            if (Application.isPlaying && image == null) {
                image = material.mainTexture as Texture2D;
            }
            name = material.name;
        }
        if (renderer != null && slideshowCamera != null) {
            // The clamp keeps the quad 0.01 inside the near and far clip planes.
            depth = Mathf.Clamp(depth, slideshowCamera.GetComponent<Camera>().nearClipPlane + 0.01f, slideshowCamera.GetComponent<Camera>().farClipPlane - 0.01f);
            if (depth > 0) {
                tempPos = renderer.transform.localPosition;
                tempPos.z = depth;
                renderer.transform.localPosition = tempPos;
            }
            tempPos = renderer.transform.localScale;
            // The height is the visible frustum height at this depth, 2 * tan(fov / 2) * depth.
            // With fov 60 and depth 10 that is about 11.55, which apparentSize 0.8 then scales to
            // about 9.24.
            tempPos.y = 2 * Mathf.Tan(slideshowCamera.GetOriginals().fieldOfView * 0.5f * Mathf.PI / 180) * depth;
            renderer.transform.localScale = tempPos;
            if (apparentSize > 0) {
                tempPos = renderer.transform.localScale;
                tempPos.y *= apparentSize;
                renderer.transform.localScale = tempPos;
            }
            if (imageAspectRatio > 0) {
                tempPos = renderer.transform.localScale;
                // Width follows from height and image aspect, so 9.24 * 2 gives 18.48.
                tempPos.x = renderer.transform.localScale.y * imageAspectRatio;
                renderer.transform.localScale = tempPos;
            }
        }
        if (renderer != null) {
            // In play mode, assigning .material gives the renderer its own instance. In edit mode,
            // sharedMaterial is set instead, so that no instance copies are created.
            if (Application.isPlaying) {
                renderer.material = material;
            } else {
                renderer.sharedMaterial = material;
            }
        }
    }
}
