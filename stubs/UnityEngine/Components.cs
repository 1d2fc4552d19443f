// Stand-in of the Unity engine for this build (not Unity): physics, camera, animation, audio, meshes,
// the web request and the bridge to the phone (AndroidJavaObject).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    /// <summary>An axis-aligned box: center and size scaled by the object's localScale.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.localScale;
                Vector3 abs = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                return new Bounds(transform.position + Vector3.Scale(center, abs), Vector3.Scale(size, abs));
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic = true;
        public bool useGravity;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>A plain projection: one unit of x or y at distance 10 in front is a tenth of the view.</summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float depth = Math.Max(local.z, 0.01f);
            return new Vector3(0.5f + local.x / depth, 0.5f + local.y / depth, local.z);
        }
    }

    /// <summary>Keeps the name of the clip it plays; nothing moves.</summary>
    public class Animation : Behaviour
    {
        public string clip = "";
        public bool isPlaying { get; private set; }
        public string playing { get; private set; }
        public int playCount { get; private set; }

        public bool Play() { return Play(clip); }

        public bool Play(string animation)
        {
            playing = animation;
            isPlaying = true;
            playCount++;
            return true;
        }

        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
        public int samples = 44100;
    }

    public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

    /// <summary>No sound device: it keeps what it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip shot) { lastOneShot = shot; }
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return new[] { material }; } }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>A real HTTP GET, run in the background; yield it in a coroutine to wait for it.</summary>
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        private readonly Task mTask;

        public string url { get; private set; }
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return mTask.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url)
        {
            this.url = url;
            mTask = Fetch();
        }

        private async Task Fetch()
        {
            try
            {
                HttpResponseMessage rsp = await sClient.GetAsync(url);
                text = await rsp.Content.ReadAsStringAsync();
                if (!rsp.IsSuccessStatusCode) error = ((int)rsp.StatusCode).ToString() + " " + rsp.ReasonPhrase;
            }
            catch (Exception e)
            {
                text = "";
                error = e.Message;
            }
        }
    }

    /// <summary>The bridge to the phone's Java side: calls by method name reach the phone SDK stand-in
    /// (stubs/PhoneSdk), which answers through Engine.SendMessage as UnitySendMessage would.</summary>
    public class AndroidJavaObject
    {
        private readonly object mTarget;

        internal AndroidJavaObject(object target) { mTarget = target; }

        public void Call(string methodName, params object[] args)
        {
            mTarget.GetType().GetMethod(methodName).Invoke(mTarget, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            object value = mTarget.GetType().GetField(fieldName).GetValue(null);
            return (T)(object)new AndroidJavaObject(value);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(PhoneSdk.UnityPlayer.Class(className)) { }
    }
}
