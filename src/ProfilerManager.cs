/*
 * Samples frame rate and managed memory a few times per second and, when showStats is set, draws
 * them as a text panel in the lower-right corner of the screen. Update keeps a smoothed frame time
 * and, every 0.2 seconds of scaled time, ProfileStats turns it into an FPS figure and records
 * current and peak managed heap size. OnGUI reads those stored fields, plus values taken live from
 * the Unity profiler on each draw. Start must run before the panel is drawn, because it creates
 * the GUI style and loads the background texture.
 */
using UnityEngine;

using System;





public class ProfilerManager : MonoBehaviour, IManager<ProfilerManager>
{
	const int SIZE_KB = 1024;
	const int SIZE_MB = 1024 * 1024;
	long usedMemSize = 0;
	long maxUsedMemSize = 0;
	float lastCollectNum = 0;
	float lastAllocSet = -9999;
	long lastAllocMemSize = 0;

	GUIStyle guiStyle = null;
	float countTime = 0;
	float deltaTime = 0;
	float fps = 0;
	bool showStats = false;
	Texture background;
	public bool writeLog = false;
	public bool IsReady { get; set; }

	public ProfilerManager Init ()
	{
		if (IsReady) {
			return this;
		}
		return this;
	}

	// Use this for initialization
	void Start ()
	{
		
		UnityEngine.Profiling.Profiler.enabled = true;

		guiStyle = new GUIStyle ();
		guiStyle.fontSize = 14;
		guiStyle.normal.textColor = Color.white;
		background = (Texture)Resources.Load ("UI/black");



	}

	// Update is called once per frame
	void Update ()
	{
		// Both timers are scaled by GM.TimeManager.TIMESCALE, so at a timescale of zero the
		// counter never reaches the sample interval and the stats stop changing.
		countTime += Time.deltaTime * GM.TimeManager.TIMESCALE;
		// Exponential moving average: each frame moves deltaTime 10% toward the latest scaled
		// frame time, e.g. 0.01 with a 0.02 s frame becomes 0.01 + 0.01 × 0.1 = 0.011.
		deltaTime += ((Time.deltaTime * GM.TimeManager.TIMESCALE) - deltaTime) * 0.1f;

		if (countTime >= 0.2f) {
			ProfileStats ();
			countTime = 0.0f;
		}
	}

	void ProfileStats ()
	{
		// An average frame time of 0.016 s gives 62.5 FPS.
		fps = 1.0f / deltaTime;
		int collectionNum = GC.CollectionCount (0);
		if (lastCollectNum != collectionNum) {
			lastCollectNum = collectionNum;
		}
		// Passing false reads the heap size without forcing a collection, so sampling does not
		// itself trigger a GC.
		usedMemSize = GC.GetTotalMemory (false);
		// The peak covers the component's whole lifetime; nothing resets it.
		if (usedMemSize > maxUsedMemSize) {
			maxUsedMemSize = usedMemSize;
		}
		// This uses unscaled real time, and the initial -9999 makes the first sample pass this
		// check at once.
		if ((Time.realtimeSinceStartup - lastAllocSet) > 0.3f) {
			long deltaSize = usedMemSize - lastAllocMemSize;
			lastAllocMemSize = usedMemSize;
			lastAllocSet = Time.realtimeSinceStartup;
			if (deltaSize >= 0) {
			}
		}
	}

	void DrawStats ()
	{
		int width = 350;
		int height = 270;
		// The 350 × 270 panel is anchored to the bottom-right corner, e.g. left = 1570 on a
		// 1920-pixel-wide screen.
		int left = UnityEngine.Screen.width - width;
		int line = 30;
		int top = UnityEngine.Screen.height - height;
		GUI.DrawTexture (new Rect (left, top, width, height), background);

		// The font size is set on every draw and replaces the 14 set in Start.
		guiStyle.fontSize = 20;

		left = left + 20;
		top = top + 20;
		string text_fps = "FPS : " + fps.ToString ("0.000");
		// Byte counts are divided by 1024, so 2,097,152 bytes shows as "2048.00 KB".
		string text_usedMem = "Used Mem " + (usedMemSize / 1024.0f).ToString ("0.00") + " KB";
		string text_maxUsedMem = "Max Used Mem " + (maxUsedMemSize / 1024.0f).ToString ("0.00") + " KB";
		string text_usedHeap = "Used Prog Heap " + (UnityEngine.Profiling.Profiler.usedHeapSize / 1024.0f).ToString ("0.00") + " KB";
		string text_monoUsed = "Mono Used " + (UnityEngine.Profiling.Profiler.GetMonoUsedSize () / 1024.0f).ToString ("0.00") + " KB";
		string text_monoHeap = "Mono Heap " + (UnityEngine.Profiling.Profiler.GetMonoHeapSize () / 1024.0f).ToString ("0.00") + " KB";
		string text_totalAlloc = "Total Alloc Mem " + (UnityEngine.Profiling.Profiler.GetTotalAllocatedMemory () / 1024.0f).ToString ("0.00") + " KB";
		// systemMemorySize is already reported in megabytes, so no division is done.
		string text_sysMem = "System Memory " + UnityEngine.SystemInfo.systemMemorySize.ToString () + " MB";

		// Eight rows, 30 pixels apart, starting 20 pixels inside the panel's top-left corner.
		GUI.Label (new Rect (left, top + line * 0, 500, 300), text_fps, guiStyle);
		GUI.Label (new Rect (left, top + line * 1, 500, 300), text_usedMem, guiStyle);
		GUI.Label (new Rect (left, top + line * 2, 500, 300), text_maxUsedMem, guiStyle);
		GUI.Label (new Rect (left, top + line * 3, 500, 300), text_usedHeap, guiStyle);
		GUI.Label (new Rect (left, top + line * 4, 500, 300), text_monoUsed, guiStyle);
		GUI.Label (new Rect (left, top + line * 5, 500, 300), text_monoHeap, guiStyle);
		GUI.Label (new Rect (left, top + line * 6, 500, 300), text_totalAlloc, guiStyle);
		GUI.Label (new Rect (left, top + line * 7, 500, 300), text_sysMem, guiStyle);

	}


	void OnGUI ()
	{
		if (showStats) {
			DrawStats ();
		}
	}

	void OnApplicationQuit ()
	{
		if (writeLog) {
		}
	}
}
