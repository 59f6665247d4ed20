/*
 * The startup logo scene. Awake keeps the screen awake and sets up a third-party plugin, reporting
 * app start, a session and a first-time event named F_Logo. Start picks the logo sprite by system
 * language, creates the EFFECT and BGM sound groups, preloads every clip into them, and then loads
 * GameMain asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class Logo : MonoBehaviour {

    /// <summary>
    /// Index 0 is shown on Korean systems and index 1 on all others, so at least two sprites are
    /// needed.
    /// </summary>
    public Sprite[] m_logoArr;
    public Text m_ToDoText;
    public ParticleSystem m_particle;
    void Awake()
    {
         // This setting applies to the whole app, not just this scene.
         Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Initialisation comes ahead of the other calls into the same plugin.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
        //App 실행시 호출
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startApplication();

        Debug.Log("Current Unity version is UNITY_5_3_OR_NEWER");

        //앱 세션 수집 호출(옵션)
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();

        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("F_Logo");


    }
	void Start () 
    {
                
        string language = Application.systemLanguage.ToString();
        // The check compares the SystemLanguage enum name as a string.
        if (language.Equals("Korean"))
        {
            GetComponent<Image>().sprite = m_logoArr[0];

        }
        else
        {

            GetComponent<Image>().sprite = m_logoArr[1];
        }

        // The groups must exist before loadSound, which files each clip under a group name.
        Singleton<SoundManager>.Instance.createGroup("EFFECT");
        Singleton<SoundManager>.Instance.createGroup("BGM");


        // loadSound always returns true, so the scene change always follows the preload.
        if (loadSound())
        {
            NextScene();
        }
        
    }

    IEnumerator levelCoroutine(string sceneName)
    {
        AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);

        // Waits one frame at a time until loading is done. Loading a scene by default replaces the
        // current one.
        while (!async.isDone)
        {
            yield return null;
        }

    }

    public void NextScene()
    {
        StartCoroutine(levelCoroutine("GameMain"));
    }

    bool loadSound()
    {
        // Clips are loaded by the same group and clip names that other code later plays, such as
        // EFFECT/eff_btn, eff_gun and eff_gatcha1/2.
        Singleton<SoundManager>.Instance.loadResourcesSound("BGM", "bgm_play");
        Singleton<SoundManager>.Instance.loadResourcesSound("BGM", "bgm_title");
        
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_itemGen");
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_portal");
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_bomb");
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_btn");
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_gem");
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_gun");
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_laserC");
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_laserLP");
        
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_map");
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_mapwarning");
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_mine");
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_mineExplosion");
        
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_pcdeath");
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_pcgen");
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_pcmoveDown");
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_pcmoveLR");
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_pcmoveTop");
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_map2");
		Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_saw");
        Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_gatcha1");
        Singleton<SoundManager>.Instance.loadResourcesSound("EFFECT", "eff_gatcha2");

        return true;
	}


    /// <summary>
    /// Builds a "Ver." line from Application.version followed by fixed text lines for m_ToDoText.
    /// </summary>
    void SetTodo()
    {
         string txtString = " Ver." + Application.version;
        m_ToDoText.text =  txtString + "\n App link\n BUG FIX\n";
    }
}
