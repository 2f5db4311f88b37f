/*
 * Applies a quality level when the scene starts and measures frame rate during play. Start calls
 * ChangeQuality with the static currentQuality, which sets Unity's quality level, deactivates
 * objects and swaps shared materials for that level. Update samples frames per second into low,
 * high and a running sum. GetPerformanceData turns that sum into an average and adds it to static
 * totals, which are reported when the application quits.
 */
using UnityEngine;
using System.Collections.Generic;

public class QualityManager : MonoBehaviour
{
    public static int currentQuality = 0;

    public bool FindMaterials = false;
    public List<Material> Materials;
    /// <summary>
    /// These wrapper classes let nested lists be serialized and edited in the inspector.
    /// </summary>
    [System.Serializable]
    public class MaterialList { public List<Material> list = new List<Material>(); }
    [System.Serializable]
    public class IntList { public List<int> list = new List<int>(); }
    [System.Serializable]
    public class RendererList { public List<Renderer> list = new List<Renderer>(); }
    [System.Serializable]
    public class GameObjectList { public List<GameObject> list = new List<GameObject>(); }
    public List<MaterialList> SubMaterials;
    public List<IntList> SubMaterialsNums;
    public List<IntList> RenderersIndex;
    public List<RendererList> Renderers;
    public List<RandomBus> Busses;
    public List<string> QualityLevels;
    public List<GameObjectList> DisableObjects;

    public static QualityManager Instance;
    public static int startQuality;
	protected bool NoAuto = false;

    // Use this for initialization
    void Start()
    {
        startQuality = currentQuality;
        Instance = this;
        ChangeQuality();
    }
    void OnApplicationQuit()
    {
        PlayerData.Save();
        AchievementTracker.Save();
        Tracking.EndApplication(GetOverallPerformanceData());
    }
    public static float allAverage = 0;
    public static int allAverageCount = 0;
    protected float average = 0;
    protected int averageCount = 0;
    protected float frameTime = 0;
    protected int frames = 0;
    protected float timeHard = 0.05f;
    protected float low = 99999;
    protected float high = -1;
    protected float scoreToDowngrade=4;
    protected float penaltyScore;
    protected bool init=true;
    public Tracking.PerformanceData GetOverallPerformanceData()
    {
        return new Tracking.PerformanceData(){ average= allAverageCount == 0 ? 0 : allAverage / allAverageCount };
    }
    public Tracking.PerformanceData GetPerformanceData()
    {
        // Adds this run's mean fps to the static totals that GetOverallPerformanceData averages
        // later.
        allAverage += average / averageCount;
        allAverageCount++;
        return new Tracking.PerformanceData(){ high = high, average = average / averageCount, low = low };
    }

    // Update is called once per frame
    void Update()
    {
		// No measuring while the level loader is active.
		if (LevelLoader.Instance.Loader.enabled) return;

        frames++;
        frameTime += Time.unscaledDeltaTime;
        float curTime = -1;
        // Averages over 11 frames. If those frames take 0.22 s in total, curTime is 0.02 s and fps
        // is 50.
        if (frames > 10)
        {
            curTime = frameTime / frames;
            frames = 0;
            frameTime = 0;
        }
        if (curTime != -1 && !NoAuto)
        {
            float fps = 1 / curTime;
            if (fps < low)
            {
                low = fps;
            }
            if (high < fps)
            {
                high = fps;
            }
            average += fps;
            averageCount++;
        }
    }

    void ChangeQuality()
    {
        // Counts down from the number of listed levels. With 5 entries, currentQuality 0 selects
        // Unity quality level 5 and currentQuality 2 selects level 3.
        QualitySettings.SetQualityLevel(QualityLevels.Count-currentQuality, true);

        if (Fog.Instance != null)
        {
            Fog.Instance.UpdateFog();
        }

        // Objects in every list from index 0 through currentQuality are disabled, so
        // DisableObjects needs at least currentQuality+1 entries.
        for (int i = 0; i <= currentQuality; i++)
        {
            for (int o = 0; o < DisableObjects[i].list.Count;o++ )
            {
                DisableObjects[i].list[o].SetActive(false);
            }
        }

        // Skipped on the first call, which comes from Start. After that, buses refresh only when
        // the level is 6 or 8.
        if (!init)
        {
            if (currentQuality == 6 || currentQuality == 8)//toggle small sides
            {
                for (int i = 0; i < Busses.Count; i++)
                {
                    Busses[i].RefreshQuality();
                }
            }
        }

        for (int i = 0; i < SubMaterialsNums.Count;i++ )
        {
            IntList indexList = SubMaterialsNums[i];
            Material mat = null;
            // Picks the material tagged with the highest level not above currentQuality. With
            // levels {0,2} and currentQuality 3, level 2 wins and the material at index 1 is used.
            // If no level qualifies, mat stays null and the renderers are left alone.
            for (int j = 0; j <= currentQuality;j++ )
            {
                if (indexList.list.Contains(j))
                {
                    mat = SubMaterials[i].list[indexList.list.IndexOf(j)];
                }
            }
            if (mat != null)
            {
                for (int j = 0; j < Renderers[i].list.Count; j++)
                {
                    Renderer rend = Renderers[i].list[j];
                    rend.enabled = false;
                    Material[] subMats = rend.sharedMaterials;
                    // Each renderer has its own slot to replace. The edited array is assigned back
                    // through sharedMaterials so the renderer uses it.
                    subMats[RenderersIndex[i].list[j]] = mat;
                    rend.sharedMaterials = subMats;
                    rend.enabled = true;
                }
            }
        }

        init = false;
    }
}
