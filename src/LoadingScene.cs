using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// <para>Class: 加载场景</para>
/// </summary>
public class LoadingScene : MonoBehaviour
{
    /// <summary>
    /// Inst is the instance that woke most recently.
    /// </summary>
    private AsyncOperation mAsync = null;
    public static LoadingScene Inst;

    private static string strSceneName = string.Empty;

    protected CallBackLoading loadFinishedFunc = null;
    protected object[] innerArgs = null;
    public delegate int CallBackLoading(params object[] args);

    public AsyncOperation LoadAsync
    {
        get
        {
            return mAsync;
        }
    }

    /// <summary>
    /// Stays set from the start of a load until the frame that sees it finish. This runs
    /// MainScript.Instance.Init exactly once per load.
    /// </summary>
    private bool bMutex;

    void Awake()
    {
        Inst = this;
        bMutex = false;
    }

    /// <summary>
    /// The scene loads asynchronously despite the name. The callback and arguments are stored after
    /// the coroutine has started, and the callback runs once the load finishes.
    /// </summary>
    public void LoadSync(string sceneName,
        LoadingScene.CallBackLoading callback, params object[] args)
    {
        strSceneName = sceneName;
        StartCoroutine("LoadingAsync", strSceneName);
        loadFinishedFunc = callback;
        innerArgs = args;
    }

    IEnumerator LoadingAsync(string sceneName)
    {
        bMutex = true;
        mAsync = SceneManager.LoadSceneAsync(sceneName);
        yield return 0;
    }

    void Update()
    {
        if (mAsync != null && mAsync.isDone && bMutex)
        {
            bMutex = false;
            MainScript.Instance.Init();
            if (loadFinishedFunc != null)
                loadFinishedFunc(innerArgs);
        }
    }
}
