// Stand-in for the third-party MoviePlayer video plug-in (a movie decoder component that renders into a
// texture; not available here): nothing is decoded, but the movie's length and frame size are kept,
// videoTime advances while playing (wrapping when looping, stopping at the end otherwise), and the frame
// buffer texture is handed to the Renderer of the same GameObject as the plug-in does.
using UnityEngine;

namespace MP
{
    /// <summary>What the demuxer read from the video stream's header.</summary>
    [System.Serializable]
    public class VideoStreamInfo
    {
        public int width = 640;
        public int height = 360;
        public float lengthSeconds;
    }

    [System.Serializable]
    public class Demux
    {
        public VideoStreamInfo videoStreamInfo = new VideoStreamInfo();
    }

    [System.Serializable]
    public class Movie
    {
        public Demux demux = new Demux();
    }
}

[System.Serializable]
public class MoviePlayer : MonoBehaviour
{
    public bool play;
    public bool loop;
    /// <summary>Seconds into the movie; may be set to seek.</summary>
    public float videoTime;
    public MP.Movie movie = new MP.Movie();
    /// <summary>The texture the frames are decoded into.</summary>
    public Texture2D framebuffer;

    public virtual void Awake()
    {
        UpdateFramebuffer();
    }

    public virtual void Start()
    {
        UpdateFramebuffer();
    }

    /// <summary>Makes the frame buffer at the stream's size and puts it on the Renderer's material.</summary>
    public virtual void UpdateFramebuffer()
    {
        MP.VideoStreamInfo info = movie.demux.videoStreamInfo;
        if (framebuffer == null || framebuffer.width != info.width || framebuffer.height != info.height)
        {
            framebuffer = new Texture2D(Mathf.Max(info.width, 1), Mathf.Max(info.height, 1), TextureFormat.RGB24, false);
            framebuffer.name = name + " framebuffer";
        }
        Renderer target = GetComponent<Renderer>();
        if (target == null) return;
        if (target.sharedMaterial == null) target.material = new Material(Shader.Find("Unlit/Texture"));
        if (target.material.mainTexture != framebuffer) target.material.mainTexture = framebuffer;
    }

    public virtual void Update()
    {
        float length = movie.demux.videoStreamInfo.lengthSeconds;
        if (play)
        {
            videoTime += Time.deltaTime;
            if (videoTime >= length)
            {
                if (loop && length > 0) videoTime = Mathf.Repeat(videoTime, length);
                else
                {
                    videoTime = length;
                    play = false;
                }
            }
        }
        videoTime = Mathf.Clamp(videoTime, 0, Mathf.Max(length, 0));
        UpdateFramebuffer();
    }
}
