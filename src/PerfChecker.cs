using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.Rendering;
using System.Collections.Generic;


public class PerfChecker : MonoBehaviour
{
    [DllImport("__Internal")] private static extern int Get_Memory_Resident();
    [DllImport("__Internal")] private static extern int Get_Memory_Live_Bytes();

    private int memoryOfResident;
    private int memoryOfLiveBytes;

    string aboutDevice = string.Empty;
    List<byte[]> byteArrayList = new List<byte[]>();
    int kb_or_mb = 1;

    WaitForSeconds delay1s = new WaitForSeconds(1);

    // Android
    int AndroidHeap;
    int AndroidHeapAllocated;
    private static AndroidJavaClass debugClass;
    private static AndroidJavaClass systemClass;

    void Awake()
    {
        debugClass = getDebugClass();
        systemClass = getSystemClass();
    }

    void Start()
    {
        aboutDevice = "Model: " + SystemInfo.deviceModel + "\nProcessor : " + SystemInfo.processorType + "\nRAM: " + SystemInfo.systemMemorySize
            + " | VRAM: " + SystemInfo.graphicsMemorySize;
        StartCoroutine(GetMemoryInfoPerSecond());
    }

    void OnGUI()
    {
        GUI.skin.label.fontSize = (int)(0.016f * Screen.height);
        GUI.skin.button.fontSize = (int)(0.024f * Screen.height);

        long usedHeap = Profiler.GetMonoUsedSizeLong();
        long Alloc_GC = System.GC.GetTotalMemory(false);
        GUILayout.Label(aboutDevice);
        GUILayout.Label("UsedHeapsize: " + usedHeap / (1024 * kb_or_mb));
        GUILayout.Label("UsedHeap_sysGC: " + Alloc_GC / (1024 * kb_or_mb));
        GUILayout.Label("IOSResident: " + memoryOfResident / (1024 * kb_or_mb));
        GUILayout.Label("AndroidHeap: " + AndroidHeap / (1024 * kb_or_mb));
        GUILayout.Label("AndroidAllocated: " + AndroidHeapAllocated / (1024 * kb_or_mb));

        if (GUILayout.Button("Run GC"))
        {
            System.GC.Collect();
        }

        if (GUILayout.Button("Run Resource Cleaner"))
        {
            Resources.UnloadUnusedAssets();
        }

        if (GUILayout.Button("Allocate 100MB Memory"))
        {
            byteArrayList.Add(new byte[100 * 1024 * 1024]);
        }

        if (byteArrayList.Count > 0)
        {
            if (GUILayout.Button("Free 100MB Memory"))
            {
                byteArrayList.RemoveAt(byteArrayList.Count - 1);
            }

            if (GUILayout.Button("Free All Memory"))
            {
                byteArrayList.Clear();
            }
        }

        if (GUILayout.Button("KB / MB"))
        {
            kb_or_mb = kb_or_mb == 1 ? 1024 : 1;
        }

        if (GUI.Button(new Rect(Screen.width / 7 * 5, Screen.height - 120, Screen.width / 3, 30), "Disable Perf"))
        {
            this.gameObject.SetActive(false);
        }
    }

    IEnumerator GetMemoryInfoPerSecond()
    {
        yield return null;
        while (true)
        {
#if UNITY_IOS
            memoryOfResident = Get_Memory_Resident();
#endif
            yield return delay1s;
#if UNITY_ANDROID
            AndroidHeap = (int)GetHeapSize();
            AndroidHeapAllocated = (int)GetHeapAllocated();
#endif
        }
    }

    private static AndroidJavaClass getDebugClass()
    {
        return new AndroidJavaClass("android.os.Debug");
    }

    public static long GetHeapSize()
    {
        return debugClass.CallStatic<long>("getNativeHeapSize");
    }

    public static long GetHeapAllocated()
    {
        return debugClass.CallStatic<long>("getNativeHeapAllocatedSize");
    }

    private static AndroidJavaClass getSystemClass()
    {
        return new AndroidJavaClass("java.lang.System");
    }

    private static AndroidJavaObject currentActivity
    {
        get
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    public static string GetPackageName()
    {
        return currentActivity.Call<string>("getPackageName");
    }

    public static string GetAppInfo(string packageName)
    {
        AndroidJavaObject packageInfo = currentActivity.Call<AndroidJavaObject>("getPackageManager")
            .Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
        string appInfo = "versionCode " + packageInfo.Get<int>("versionCode").ToString() + "' versionName " + packageInfo.Get<string>("versionName");
        return appInfo;
    }
}
