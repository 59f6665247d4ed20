/*
 * Holds the game's shared state and settings as a singleton that survives scene loads. Awake reads
 * the sound, language, item, shop and ghost data and then sizes the play grid from the main
 * camera. Ghost ownership is kept in m_buyItemArr, which starts from the shipped ghost list, takes
 * saved purchase fields from PlayerPrefs, and is written back by SavedData after each gacha draw.
 * Start loads the popup prefabs and the leaderboard service, so popups and score reporting work
 * only after Start has run.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Diagnostics;
using System.Text;
using UnityEngine.UI;

public class AppData : Singleton<AppData> {
	/// <summary>
	/// Awake copies this into m_squareCountX before SetScale, so it sets the number of grid
	/// columns.
	/// </summary>
	public static int SQUARE_MIN_COUNT = 5;
	public static float START_POINT = 0.5f;
	public static float PLAYER_SPEED = 4.0f;
	public static int MOVE_SCORE_PLUS = 1;
	public static int ENERMY_TYPE_COUNT = 4;
	public static int ENERMY_MAKE_COUNT = 13;
	public static int ENERMY_MAKE_TIME = 3;
	public static float ENERMY_SPEED_B = 2f;
	public static float ENERMY_SPEED_L = 2f;
	public static float ENERMY_SPEED_W = 1.4f;
	public static float ENERMY_SPEED_Z = 3f;
	public static float ENERMY_Z_DESTROY = 3f;
	public static float WAIT_TIME = 1f;
	public static float ENERMY_APPEAR = 3f;
	public static float TAIL_WIDTH = 0.2f;
	public static float COIN_MAKE = 5f;
	public static int COIN_DUR = 10;
	public static int COIN_PLUS = 10;
	public static int GEM_PLUS = 1;
	/// <summary>
	/// Given to the player once, on the first run, by SetMyData.
	/// </summary>
	public static int GEM_CONTINUE = 50;
	public static int GEM_START = 250;
	public static int GEM_1000 = 1000;
	public static int GEM_3600 = 3600;
	public static int GEM_6000 = 6000;
	public static int GACHA_GEM = 50;
	public static int GACHA_BACK_GEM = 10;
	public static int ITEM_NO_BUY = 0;
	public static int ITEM_TYPE_COUNT = 9;
	public static int ITEM_GEM_PERCENT = 15;
	public static int ITEM_BUY = 1;
	public static int ITEM_USE = 2;
	public static float MINE_MOVE_SPEED = 5f;
	public static int MINE_MAKE_COUNT = 3;
	public static float BULLET_MAKE_TIME = 0.3f;
	public static float BULLET_SPEED = 3f;
	public static int ROOT_SCORE = 300;
	public static int ROOT_SCORE_50 = 600;
	public static int ROOT_SCORE_70 = 900;
	public static int ROOT_SCORE_100 = 1200;
	public static int DESTROY_SCORE = 1;
	public static int GEM_SCORE = 5;
	public static int ITEM_SCORE = 3;
	public static int MAP_CHANGE_SCORE = 450;
	public static int MAP_CHANGE_BLOCK = 35;
	public static int MAP_CHANGE_BLOCK1 = 40;
	public static int MAP_CHANGE_TIME = 15;
	public static float MAP_LINE_DISAPPEAR_TIME = 3f;
	public static int ADS_BONUS_MAX = 9;
	public static float SWIPE_DIS = 0.5f;
	/// <summary>
	/// CheckThank returns true on the call after this many, so every sixth call.
	/// </summary>
	public static int APP_RATE = 5;
	public static float TAIL_GAP = 0.03f;
	/// <summary>
	/// AdMobCheck shows an interstitial only once the stored count is above this, which means at 4.
	/// </summary>
	public static int ADMOB_COUNT = 3;

	/// <summary>
	/// Play-count bands for DoGachaPlay: counts up to GACHA_S use m_gachaS, up to GACHA_M use
	/// m_gachaM, and anything above uses m_gachaL.
	/// </summary>
	public static int GACHA_S = 50;
	public static int GACHA_M = 120;
	public static int GACHA_L = 200;
	
	//게임 상태
	//0: energy ready 1 : game start 2: game end
	public int m_state;
	public int m_enermyState;

	private int m_adMobCount;
	
	private int m_language;
	private int m_SoundValue;

	private WebViewObject webViewObject;
	private bool m_isPopUp;
	private bool m_continuePopUp;
	
	private float m_width;//게임 너비
	private float m_height;//게임 높이
	private float m_scaleX;//게임 쨰로 가로 * 세로
	private float m_startPointX;
	private float m_startPointY;
	private float m_rootHeight;
	private float m_rootWidth;
	private int m_squareCountX;
	private int m_squareCountY;

	public int m_enermyCount;
	
	private int m_score;
	private int m_gem;
	public int m_earnGem;
	
	public string m_userSerial;
	private GooglePlayLogin m_googlePlayService ;
	private int m_thankCount;
	private GameObject m_popobj;

	public Dictionary<string, GameObject> m_dictPrefabs = new Dictionary<string, GameObject>();
	public Dictionary<string, ArrayList> m_dataDic = new Dictionary<string, ArrayList>();

	/// <summary>
	/// Shallow clone of the "SHOP_GHOST" list, so adding or removing entries here leaves the
	/// dictionary's list unchanged. Saved buy, first and use values are merged into it, and every
	/// ghost query and gacha draw reads it.
	/// </summary>
	public ArrayList m_buyItemArr = new ArrayList();
	public GhostCell m_gachaGhostCell;

	/// <summary>
	/// DoGachaPlay reads only indexes 2 (Legend cutoff) and 1 (Rare cutoff) of these three band
	/// tables; index 0 is not read.
	/// </summary>
	private int[] m_gachaS = new int[]{50, 15,  5};
	private int[] m_gachaM = new int[]{50, 35, 15};
	private int[] m_gachaL = new int[]{35, 45, 20};

	private string txtName = "Screenshot.jpg";
	private Vector2 size = new Vector2(256f, 256f);

	public AppData()
	{
	}

	public void SetScore(int score)
    {
		m_score += score;
    }

	public void ReSetContinueScore(int score)
    {
		m_score = score;
    }

	/// <summary>
	/// Reports to the leaderboard only when the score beats the stored best; a tie changes nothing.
	/// Needs m_googlePlayService, which Start sets.
	/// </summary>
	public void LeaderBoardSetScore()
	{
		int beforeScore = PlayerPrefs.GetInt("MAXSCORE", 0);
        if (m_score > beforeScore)
        {
			PlayerPrefs.SetInt("MAXSCORE", m_score );    
			m_googlePlayService.ReportScore(m_score);
		}
	}

	// BestScore
	public int GetBestScore()
    {
		return PlayerPrefs.GetInt("MAXSCORE", 0);
	}

	public int GetScore()
    {
		return m_score;
    }


	/// <summary>
	/// Changes only the in-memory count and clamps at zero, so 30 gems plus -50 gives 0 rather than
	/// -20.
	/// </summary>
	public void  SetGem(int gem)
    {
		m_gem += gem;
        if (m_gem < 0)
        {
			m_gem = 0;
        }
    }
	public int GetGem()
    {
		return m_gem;
    }

	public void SetEarnGem(int gem)
	{
		m_earnGem += gem;
	}

	public void SetEarnGemSum(int gem)
	{
		m_earnGem = gem;
	}

	public void ReSetEarnGem()
	{
		m_earnGem = 0;
	}

	public int GetEarnGem()
	{
		return m_earnGem;
	}

	public void SetEnermyCount(int count)
    {
		m_enermyCount = count;
    }
	public int GetEnermyCount()
    {
		return m_enermyCount;
    }

	public void SetState(int state)
	{
		m_state = state;
	}

	public int GetState()
	{
		return m_state;
	}

	public void SetEnermyState(int state)
	{
		m_enermyState = state;
	}
	
	public int GetEnermyState()
	{
		return m_enermyState;
	}

	/// <summary>
	/// Any system language other than Korean maps to 1.
	/// </summary>
	public void SetLanguage()
	{
		string strLanguage = Application.systemLanguage.ToString();
		if (strLanguage.Equals("Korean"))
        {
			m_language = 0;
        }
		else { 
			m_language = 1;
        }

		
	}

	/// <summary>
	/// Total number of grid cells: columns times the row count that SetScale works out.
	/// </summary>
	public int GetMaxPoint()
    {
		return m_squareCountX * m_squareCountY;
    }


	public int GetLanguage()
    {
		return m_language;
    }
	
	public int GetSquareCountX()
	{
		return m_squareCountX;
	}

	public int GetSquareCountY()
	{
		return m_squareCountY;
	}

	public float GetWidth()
    {
		return m_width;
    }

	public float GetHeight()
	{
		return m_height;
	}

	public float GetStartPointX()
	{
		return m_startPointX;
	}

	public float GetStartPointY()
	{
		return m_startPointY;
	}

	public float GetRootHeight()
    {
		return m_rootHeight;
    }

	public float GetRootWidth()
    {
		return m_rootWidth;
    }


	/// <summary>
	/// Linear search that returns null when no item has that index. Throws if "ITEM" was never
	/// added, which happens when the data file is missing or its list is empty.
	/// </summary>
	public ItemType GetItemType(int type)
    {
		ItemType result = null;
		ArrayList arr = m_dataDic["ITEM"];
		for (int i = 0; i < arr.Count; i++ )
		{
			ItemType data = (ItemType)arr[i];
			if (data.m_itemIndex == type)
			{
				result = data;
				break;
			}
		}

		return result;
	}

	// Use this for initialization
	void Start () 
	{
		setAtlasItemData();
		// Needs a scene object named "Stage" with a Stage component; LeaderBoardSetScore reads the
		// service set here.
		m_googlePlayService = GameObject.Find("Stage").transform.GetComponent<Stage>().m_GooglePlayLogin;
	}

	/// <summary>
	/// Tabs are stripped before parsing, and each entry's fields go through ToString and Convert so
	/// that numbers stored as strings also parse. Dictionary.Add throws if this runs a second time.
	/// </summary>
	public bool ItemDataLoad()
	{
		TextAsset textAssetData = Resources.Load("Data/Data_list") as TextAsset;
		string data = (textAssetData != null) ? textAssetData.text.Trim() : null;
		if (data == null || data.Length == 0)
		{
			UnityEngine.Debug.Log("data could not be found.");
			return false;
		}

		string itemString = data.Replace("\t", string.Empty);

		JsonData itemData = JsonMapper.ToObject(itemString);
		JsonData itemDetail = itemData["Item_list"];
		if (itemDetail.Count > 0)
		{
			ArrayList arr = new ArrayList();
			for (int i = 0; i < itemDetail.Count; i++)
			{
				JsonData detail = itemDetail[i];

				int index = System.Convert.ToInt32(detail["index"].ToString());
				string name = detail["name"].ToString();
				int dur = System.Convert.ToInt32(detail["dur"].ToString());
				int appear = System.Convert.ToInt32(detail["appear"].ToString());
				int score = System.Convert.ToInt32(detail["score"].ToString());
				int apply = System.Convert.ToInt32(detail["apply"].ToString());

				ItemType itemType = new ItemType(index, name, dur, appear, score, apply);
				arr.Add(itemType);
			}

			m_dataDic.Add("ITEM", arr);
		}

		return true;
	}

	/// <summary>
	/// Same parsing as ItemDataLoad for the gem shop list, stored under "SHOP_GEM".
	/// </summary>
	public bool ShopGemDataLoad()
	{
		TextAsset textAssetData = Resources.Load("Data/ShopGem_list") as TextAsset;
		string data = (textAssetData != null) ? textAssetData.text.Trim() : null;
		if (data == null || data.Length == 0)
		{
			UnityEngine.Debug.Log("data could not be found.");
			return false;
		}


		string itemString = data.Replace("\t", string.Empty);

		


		JsonData itemData = JsonMapper.ToObject(itemString);
		JsonData itemDetail = itemData["shop_gem_list"];
		if (itemDetail.Count > 0)
		{
			ArrayList arr = new ArrayList();
			for (int i = 0; i < itemDetail.Count; i++)
			{
				JsonData detail = itemDetail[i];

				int index = System.Convert.ToInt32(detail["index"].ToString());
				string name = detail["name"].ToString();
				string code = detail["code"].ToString();
				int cash = System.Convert.ToInt32(detail["cash"].ToString());
				int buy = System.Convert.ToInt32(detail["buy"].ToString());
				string img = detail["img"].ToString();
				

				GemCell gemCell= new GemCell(index, name, code, cash, buy, img);
				arr.Add(gemCell);
			}

			m_dataDic.Add("SHOP_GEM", arr);
		}

		return true;
	}

	/// <summary>
	/// Builds the ghost catalog, which is also the starting point for m_buyItemArr. An empty list
	/// leaves both unchanged.
	/// </summary>
	public bool ShopGhostDataLoad()
	{
		TextAsset textAssetData = Resources.Load("Data/ShopGhost_list") as TextAsset;
		string data = (textAssetData != null) ? textAssetData.text.Trim() : null;
		if (data == null || data.Length == 0)
		{
			UnityEngine.Debug.Log("data could not be found.");
			return false;
		}


		string itemString = data.Replace("\t", string.Empty);

		


		JsonData itemData = JsonMapper.ToObject(itemString);
		JsonData itemDetail = itemData["shop_ghost_list"];
		if (itemDetail.Count > 0)
		{
			ArrayList arr = new ArrayList();
			for (int i = 0; i < itemDetail.Count; i++)
			{
				JsonData detail = itemDetail[i];

				int index = System.Convert.ToInt32(detail["index"].ToString());
				string name = detail["name"].ToString();
				int gem = System.Convert.ToInt32(detail["gem"].ToString());
				int buy = System.Convert.ToInt32(detail["buy"].ToString());
				string type = detail["type"].ToString();
				string skill = detail["skill"].ToString();
				int point = System.Convert.ToInt32(detail["point"].ToString());
				int parts = System.Convert.ToInt32(detail["parts"].ToString());
				int first = System.Convert.ToInt32(detail["first"].ToString());
				int use = System.Convert.ToInt32(detail["use"].ToString());
				string img = detail["img"].ToString();


				GhostCell gemCell = new GhostCell(index, name, gem, buy, type, skill, point, parts, first, use, img);
				arr.Add(gemCell);
			}

			m_buyItemArr = (ArrayList)arr.Clone();
			m_dataDic.Add("SHOP_GHOST", arr);
		}

		return true;
	}
	

	/// <summary>
	/// Order matters here. ShopGhostDataLoad must fill m_buyItemArr before SetMyData merges the
	/// saved purchases into it. m_squareCountX must be set before SetScale, which divides by it.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad (this); //do not detroy at scene changing.

		
		SetVolume();
		SetLanguage();
		SetEnermyCount(ENERMY_MAKE_COUNT);

		ItemDataLoad();
		ShopGemDataLoad();
		ShopGhostDataLoad();
		SetMyData();

		m_squareCountX = SQUARE_MIN_COUNT;
		SetScale();

	}

	/// <summary>
	/// On the first run, when FIRST_START is 0, the stored gem count is replaced with GEM_START and
	/// the flag is set, so later runs keep whatever gems were saved.
	/// </summary>
	private void SetMyData()
    {
		// gem 설정 
		m_gem = PlayerPrefs.GetInt("GEM", 0);
		m_adMobCount = PlayerPrefs.GetInt("ADMOB", 0);
		int firstStart = PlayerPrefs.GetInt("FIRST_START", 0);
		if (firstStart == 0)
        {
			m_gem = GEM_START;
			PlayerPrefs.SetInt("GEM", m_gem);
			PlayerPrefs.SetInt("FIRST_START", 1);
		}

		// userData 
		LoadUserSavedData();
	}

	/// <summary>
	/// Any exception, from a parse error or a missing field, makes the result false. Cells merged
	/// before the failure keep their new values.
	/// </summary>
	public bool LoadUserSavedData()
	{
		bool result = true;
		string saveDataSTR = PlayerPrefs.GetString("SAVED_DATA");
		try
		{
			JsonData data = JsonMapper.ToObject(saveDataSTR);
			JsonData detail = data["ghost_list"];
			for (int i = 0; i < detail.Count; i++)
			{
				JsonData gemData = detail[i];

				int index = System.Convert.ToInt32(gemData["index"].ToString());
				string name = gemData["name"].ToString();
				int gem = System.Convert.ToInt32(gemData["gem"].ToString());
				int buy = System.Convert.ToInt32(gemData["buy"].ToString());
				string type = gemData["type"].ToString();
				string skill = gemData["skill"].ToString();
				int point = System.Convert.ToInt32(gemData["point"].ToString());
				int parts = System.Convert.ToInt32(gemData["parts"].ToString());
				int first = System.Convert.ToInt32(gemData["first"].ToString());
				int use = System.Convert.ToInt32(gemData["use"].ToString());
				string img = gemData["img"].ToString();


				GhostCell gemCell = new GhostCell(index, name, gem, buy, type, skill, point, parts, first, use, img);
				SetBuyData(gemCell);
			}
		}
		catch (System.Exception)
		{
			result = false;
		}
		return result;
	}


	/// <summary>
	/// Copies only buy, first and use from the saved cell onto the catalog cell with the same
	/// index. Name, price, type and the other fields keep their values from the resource file, and
	/// saved indexes not in the catalog are ignored.
	/// </summary>
	void SetBuyData(GhostCell ghostCell)
	{
		int len = m_buyItemArr.Count;
		for (int i = 0; i < len; i++)
		{
			var itemData = (GhostCell)(m_buyItemArr[i]);
			if (itemData.m_index == ghostCell.m_index)
			{
				itemData.m_buy = ghostCell.m_buy;
				itemData.m_first = ghostCell.m_first;
				itemData.m_use = ghostCell.m_use;
				break;
			}
		}
	}

	/// <summary>
	/// Writes the ghost list by hand as {"ghost_list":[{...},{...}]}, with a comma after every cell
	/// except the last. LoadUserSavedData parses this string back.
	/// </summary>
	public void SavedData()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append("{");
		string tempString = string.Empty;
		for (int i = 0; i < m_buyItemArr.Count; i++)
		{
			GhostCell cell = (GhostCell)(m_buyItemArr[i]);

			tempString += "{";
			tempString += "\"index\":" + cell.m_index + ",";
			tempString += "\"name\":" + "\"" + cell.m_name + "\",";
			tempString += "\"gem\":" + cell.m_gem + ",";
			tempString += "\"buy\":" + cell.m_buy + ",";
			tempString += "\"type\":" + "\"" + cell.m_type + "\",";
			tempString += "\"skill\":" + "\"" + cell.m_skill + "\",";
			tempString += "\"point\":" + cell.m_point + ",";
			tempString += "\"point\":" + cell.m_point + ",";
			tempString += "\"first\":" + cell.m_first + ",";
			tempString += "\"use\":" + cell.m_use + ",";
			tempString += "\"img\":" + "\"" + cell.m_img + "\",";
			if ( i == m_buyItemArr.Count - 1)
            {
				tempString += "\"parts\":" + cell.m_parts + "}";
			}
			else { 
				tempString += "\"parts\":" + cell.m_parts + "},";
			}
		}

		
		
		if (tempString.Length > 0)
		{
			builder.Append("\"ghost_list\":[" + tempString + "]}");
		}
		else
		{
			builder.Append("\"ghost_list\":[]");
		}

		PlayerPrefs.SetString("SAVED_DATA", builder.ToString());
	}

	/// <summary>
	/// True only when the ghost with this index is the one marked in use (m_use 1).
	/// </summary>
	public bool CheckUse(int index)
	{
		bool result = false;
		for (int i = 0; i < m_buyItemArr.Count; i++)
		{
			var itemData = (GhostCell)(m_buyItemArr[i]);
			if (itemData.m_index == index)
			{
				if (itemData.m_use == 1)
				{
					result = true;
					break;
				}
			}
		}

		return result;
	}


	/// <summary>
	/// True when any ghost other than index 0 has m_first set. DoGachaPlay sets that flag when a
	/// ghost's parts are complete.
	/// </summary>
	public bool CheckNew()
	{
		bool result = false;
		for (int i = 0; i < m_buyItemArr.Count; i++)
		{
			var itemData = (GhostCell)(m_buyItemArr[i]);
			if (itemData.m_index != 0)
			{
				if (itemData.m_first == 1)
				{
					result = true;
					break;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Returns the matching ghost when its m_buy is zero or more. Returns null when the index is
	/// absent or m_buy is negative. The search stops at the first index match either way.
	/// </summary>
	public GhostCell IsPlayerBuy(int index)
	{
		GhostCell ghost = null;

		int len = m_buyItemArr.Count;
		for (int i = 0; i < len; i++)
		{
			var itemData = (GhostCell)(m_buyItemArr[i]);
			if (itemData.m_index == index)
			{
				if (itemData.m_buy >= 0)
				{
					ghost = itemData;
				}
				break;
			}
		}

		return ghost;
	}

	/// <summary>
	/// Index of the first ghost marked in use, or -1 when none is.
	/// </summary>
	public int GetPlayerIndex()
	{
		int index = -1 ;
		int len = m_buyItemArr.Count;
		for (int i = 0; i < len; i++)
		{
			var itemData = (GhostCell)(m_buyItemArr[i]);
			if (itemData.m_use == 1)
			{
				index = itemData.m_index;
				break;
			}
		}

		return index;
	}


	/// <summary>
	/// Worked example, with orthographicSize 5 and aspect 0.5625. Root height is 10 and root width
	/// 5.625. Height is 7.7 after the 2.3 margin, and width is 4.33125. Cell size is 5.625 / 5 =
	/// 1.125. Rows are round(8.89) - 1 = 8. Start X is (4.33125 - 1.125 * 3) * 0.5 = 0.478, and
	/// start Y is (7.7 - 1.125 * 5) * 0.5 = 1.0375.
	/// </summary>
	private void SetScale()
	{
		m_rootHeight = Camera.main.orthographicSize * 2f;
		m_rootWidth = m_rootHeight * Camera.main.aspect;

		m_height = Camera.main.orthographicSize * 2f - 2.3f;
		m_width = m_height * Camera.main.aspect;

		m_scaleX = m_rootWidth / m_squareCountX;

		m_squareCountY = Mathf.RoundToInt(m_rootHeight / m_scaleX) - 1;

		m_startPointX = ((m_height * Camera.main.aspect) - m_scaleX * (m_squareCountX - 2)) * 0.5f;
		m_startPointY = (m_height - m_scaleX * (m_squareCountY - 3)) * 0.5f;
	}

	public float GetScale()
	{
		return m_scaleX;
	}

	/// <summary>
	/// Keys are the prefab asset names, which the gamePopUp methods look up as "NormalPopup" and
	/// "StackPopup".
	/// </summary>
	private void setAtlasItemData()
    {
		GameObject popupNor = Resources.Load<GameObject>("Prefabs/NormalPopup");
		m_dictPrefabs.Add(popupNor.name, popupNor);

		GameObject popupStack = Resources.Load<GameObject>("Prefabs/StackPopup");
		m_dictPrefabs.Add(popupStack.name, popupStack);
		


	}

	// popup ------------------------------------------------------


	public void goExit()
	{
		string strName = Application.loadedLevelName;

		if (strName.Equals("Intro"))
		{
			GameExit();
		}
		else
		{
			GameExit();
		}
	}

	/// <summary>
	/// Saves PlayerPrefs first so the data is on disk before the process ends.
	/// </summary>
	void GameExit()
	{
		PlayerPrefs.Save();
		Process.GetCurrentProcess().Kill();
		Application.Quit();
	}


	/// <summary>
	/// Find returns null when there is no child named PROGRESS_CIRCLE, and reading .gameObject then
	/// throws, so the catch is the path that creates the circle. An existing circle is left as it
	/// is.
	/// </summary>
	public void gameProgressCircle(Transform trans)
	{
		try { GameObject popup = trans.Find("PROGRESS_CIRCLE").gameObject; }
		catch
		{
			GameObject popups = Resources.Load<GameObject>("Prefabs/Progress_Circle");
			m_popobj = Instantiate(popups);
			m_popobj.name = "PROGRESS_CIRCLE";

			RectTransform rtans = m_popobj.GetComponent<RectTransform>();
			rtans.transform.position = Vector2.zero;
			rtans.SetParent(trans, false);
		}
	}

	/// <summary>
	/// m_popobj holds only the most recently created circle.
	/// </summary>
	public void gameProgressCircleClose()
	{
		Destroy(m_popobj);
		m_popobj = null;
	}

	/// <summary>
	/// Same throw-and-catch check as the progress circle: a popup is built only when no child named
	/// POPUP exists yet, so one normal popup shows at a time.
	/// </summary>
	public void gamePopUp(Transform trans,string ment)
	{
		try { GameObject popup = trans.Find("POPUP").gameObject; }
		catch (System.Exception)
		{
			GameObject popups = m_dictPrefabs["NormalPopup"];
			GameObject popup = Instantiate(popups);
			popup.name = "POPUP";

			RectTransform rtans = popup.GetComponent<RectTransform>();
			rtans.transform.position = Vector2.zero;
			rtans.SetParent(trans, false);

			NormalPopup sbPopup = popup.GetComponentInChildren<NormalPopup>();
			sbPopup.setPopType(ment, NormalPopup.POP_OK, alert);
		}
	}

	public void gamePopUp(Transform trans, string ment, int type)
	{
		try { GameObject popup = trans.Find("POPUP").gameObject; }
		catch (System.Exception)
		{
			GameObject popups = m_dictPrefabs["NormalPopup"];
			GameObject popup = Instantiate(popups);
			popup.name = "POPUP";

			RectTransform rtans = popup.GetComponent<RectTransform>();
			rtans.transform.position = Vector2.zero;
			rtans.SetParent(trans, false);

			NormalPopup sbPopup = popup.GetComponentInChildren<NormalPopup>();
			sbPopup.setPopType(ment, type, alert);
		}
	}

	/// <summary>
	/// Unlike gamePopUp, this neither checks for nor names an existing popup, so each call adds
	/// another one.
	/// </summary>
	public void gamePopUpStack(Transform trans, string ment, int type)
	{
		GameObject popups = m_dictPrefabs["StackPopup"];
		GameObject popup = Instantiate(popups);

		RectTransform rtans = popup.GetComponent<RectTransform>();
		rtans.transform.position = Vector2.zero;
		rtans.SetParent(trans, false);

		StackPopup sbPopup = popup.GetComponentInChildren<StackPopup>();
		sbPopup.setPopType(ment, type, alert);
	}

	/// <summary>
	/// Empty callback handed to the popups as their close action.
	/// </summary>
	void alert()
	{

	}

	/// <summary>
	/// Returns null when a POPUP child already exists. Otherwise it returns the new popup's
	/// component without setting its type, so the caller configures it.
	/// </summary>
	public NormalPopup gamePopUp(Transform trans)
	{
		NormalPopup sbPopup = null;
		try { GameObject popup = trans.Find("POPUP").gameObject; }
		catch (System.Exception)
		{
			GameObject popups = m_dictPrefabs["NormalPopup"];
			GameObject popup = Instantiate(popups);
			popup.name = "POPUP";

			RectTransform rtans = popup.GetComponent<RectTransform>();
			rtans.transform.position = Vector2.zero;
			rtans.SetParent(trans, false);

			sbPopup = popup.GetComponentInChildren<NormalPopup>();
		}
		return sbPopup;
	}

	void OnApplicationPause(bool isPause)
	{
	}

	/// <summary>
	/// Flips between 1 (on) and 0 (off) and stores the value. The SoundManager volumes are applied
	/// only by SetVolume.
	/// </summary>
	public void SetSound()
	{
		if (m_SoundValue == 1)
        {
			m_SoundValue = 0;
        }
		else { 
			m_SoundValue = 1;
		}
		PlayerPrefs.SetInt("SOUND", m_SoundValue);
	}

	public int GetSound()
	{
		return m_SoundValue;
	}


	/// <summary>
	/// Sum of the dice rolls, each uniform from 0 to max inclusive, because the integer
	/// Random.Range excludes its upper bound.
	/// </summary>
	public int rollDice(int dice, int max)
	{
		int result = 0;
		for(int i = 0; i<dice; i++)
		{
			result += Random.Range(0, max + 1);
		}
		
		return result;
	}
		
		
	/// <summary>
	/// Takes the lower of two 2-dice sums, giving a value from 0 to 2 * max that leans low. With
	/// max 3, rolls of 5 and 2 give 2.
	/// </summary>
	public int leftRandom(int max)
	{
		int result = 0;
		int leftTemp = rollDice(2,max);
		int rightTemp = rollDice(2,max);
		
		result = Mathf.Min(leftTemp, rightTemp);
		return result;
	}

	/// <summary>
	/// The size only sets up the texture; Texture2D.LoadImage resizes it to the decoded image.
	/// </summary>
	public static Texture2D loadImage(Vector2 size, string filePath)
	{
		byte[] data = File.ReadAllBytes(filePath);

		Texture2D tex = new Texture2D((int)size.x, (int)size.y, TextureFormat.RGB24, false);
		tex.filterMode = FilterMode.Trilinear;
		tex.LoadImage(data);
		return tex;
	}


	public void AppRate()
	{
		Application.OpenURL("market://details?id=com.brireza.Streak");
	}

	/// <summary>
	/// The "#,###" format produces an empty string for zero, so zero is handled separately; 1234567
	/// becomes "1,234,567".
	/// </summary>
	public string GetThousandCommaText(int data)
	{
		if (data == 0)
		{
			return "0";
		}
		return string.Format("{0:#,###}", data);
	}

	/// <summary>
	/// Hours are not padded but minutes and seconds are. For example, 3725 seconds gives h = 1 with
	/// 125 left over, then m = 2 with 5 left, so "1:02:05".
	/// </summary>
	public string getHHMMSS(int S)
	{
		int h = 0;
		int m = 0;
		if (S >= 3600)
		{
			h = S / 3600;
			S -= h * 3600;
		}
		
		if (S >= 60)
		{
			m = S / 60;
			S -= m * 60;
		}
		
		string result = h + ":";
		if (m < 10)
		{
			result += "0" + m;
		}
		else
		{
			result += m;
		}		

		result += ":";
		if (S < 10)
		{
			result += "0" + S;
		}
		else
		{
			result += S;
		}
		
				
		return result;
	}

	/// <summary>
	/// Same split as getHHMMSS, but every part is padded to two digits with no separators, so 3725
	/// gives "010205".
	/// </summary>
	public string getHHMMSSDivide(int S)
	{
		int h = 0;
		int m = 0;
		if (S >= 3600)
		{
			h = S / 3600;
			S -= h * 3600;
		}

		if (S >= 60)
		{
			m = S / 60;
			S -= m * 60;
		}

		string result = null;
		if (h < 10)
		{
			result = "0" + h + "";
		}
		else
		{
			result = h + "";
		}
		if (m < 10)
		{
			result += "0" + m;
		}
		else
		{
			result += m;
		}

		result += "";
		if (S < 10)
		{
			result += "0" + S;
		}
		else
		{
			result += S;
		}


		return result;
	}

	public void SetPopup(bool nbool)
	{
		m_isPopUp = nbool;
	}

	public bool GetPopup()
	{
		return m_isPopUp;
	}

	public void SetContinuePopUp(bool nbool)
	{
		m_continuePopUp = nbool;
	}

	public bool GetContinuePopUp()
	{
		return m_continuePopUp;
	}


	/// <summary>
	/// Sets the popup flag, which CloseWebView clears again after a delay.
	/// </summary>
	public void StartWebView(string strUrl)
	{
		webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
		webViewObject.gameObject.name = "WebView";
		webViewObject.Init(
			(string msg) =>
			{
				UnityEngine.Debug.Log(string.Format("CallFromJS[{0}]", msg));
			},
			false,
			string.Empty,
			null,
			null,
			false);


		webViewObject.LoadURL(strUrl);

		webViewObject.SetVisibility(true);

		SetPopup(true);
	}

	public void CloseWebView()
	{
		SetVolume();
		Destroy(webViewObject.gameObject);
		// Invoke finds SetPopChange by its name string, so renaming that method stops the popup
		// flag from being cleared.
		Invoke("SetPopChange", 0.5f);
	}

	public void SetPopChange()
	{
		SetPopup(false);
	}

	public void SetPopup()
	{
	}

	public void OpenShop()
	{
	}

	/// <summary>
	/// A missing "SOUND" key reads as -1 and is treated as on (1). Needs the SoundManager singleton
	/// to exist.
	/// </summary>
	void SetVolume()
	{
		m_SoundValue = PlayerPrefs.GetInt("SOUND", -1);
		if (m_SoundValue == -1)
		{
			m_SoundValue = 1;
		}
		
		Singleton<SoundManager>.Instance.setVolume("BGM", m_SoundValue);
		Singleton<SoundManager>.Instance.setVolume("EFFECT", m_SoundValue);
	}
	
	public void SetAdMobCount()
	{
		m_adMobCount ++;
		PlayerPrefs.SetInt("ADMOB", m_adMobCount);
	}

	/// <summary>
	/// The counter and its stored value reset even when no interstitial is loaded, so that show
	/// opportunity is skipped. Needs an AdMobManager on the main camera.
	/// </summary>
	public void AdMobCheck()
	{
		if ( m_adMobCount > ADMOB_COUNT)
        {
			m_adMobCount = 0;
			PlayerPrefs.SetInt("ADMOB", m_adMobCount);
			AdMobManager pop = Camera.main.GetComponent<AdMobManager>();
			if (pop.interstitial.IsLoaded())
			{
				pop.interstitial.Show();
			}
		}
	}

	/// <summary>
	/// A banner is requested only while the stored "AD" value is 0.
	/// </summary>
	public void AdMobBannerShow()
    {
		int adsCheck = PlayerPrefs.GetInt("AD", 0);
		if (adsCheck == 0)
        {
			AdMobManager pop = Camera.main.GetComponent<AdMobManager>();
			if (null != pop)
            {
				pop.RequestBanner();
			}
		}
	}

	public void AdMobBannerHide()
	{
		AdMobManager pop = Camera.main.GetComponent<AdMobManager>();
		if (pop != null && pop.m_bannerView != null)
		{
			pop.m_bannerView.Hide();
		}
	}

	/// <summary>
	/// The counter runs 1 to 6, and at 6 it is above APP_RATE, so the method returns true and
	/// resets to 0.
	/// </summary>
	public bool CheckThank()
	{
		m_thankCount++;
		if (m_thankCount > APP_RATE)
		{
			m_thankCount = 0;
			return true;
		}
		return false;
	}

	/// <summary>
	/// random is 0 to 99. In the first band, 0 to 5 gives Legend, 6 to 15 gives Rare, and the rest
	/// gives Normal. The later bands use 15 and 35, then 20 and 45. The chosen type needs at least
	/// one ghost in m_buyItemArr, because the pick indexes the filtered list. The count is saved
	/// before the draw is applied.
	/// </summary>
	public void DoGachaPlay()
	{
		int playCount = PlayerPrefs.GetInt("GACHA", 0);
		
		List<GhostCell> gachaList = null;
		int random = Random.Range(0, 100);
		if (playCount <= GACHA_S)
        {
			if (random <= m_gachaS[2])
			{
				gachaList = GetGachaGhostCell("Legend");
			}
			else if (random <= m_gachaS[1])
			{
				gachaList = GetGachaGhostCell("Rare");
			}
			else
			{
				gachaList = GetGachaGhostCell("Normal");
			}
		}
		else if (playCount <= GACHA_M)
		{
			if (random <= m_gachaM[2])
			{
				gachaList = GetGachaGhostCell("Legend");
			}
			else if (random <= m_gachaM[1])
			{
				gachaList = GetGachaGhostCell("Rare");
			}
			else
			{
				gachaList = GetGachaGhostCell("Normal");
			}
		}
		else
		{
			if (random <= m_gachaL[2])
			{
				gachaList = GetGachaGhostCell("Legend");
			}
			else if (random <= m_gachaL[1])
			{
				gachaList = GetGachaGhostCell("Rare");
			}
			else
			{
				gachaList = GetGachaGhostCell("Normal");
			}
		}

		playCount ++;
		PlayerPrefs.SetInt("GACHA", playCount);

		int r = Random.Range(0, gachaList.Count);
		m_gachaGhostCell = gachaList[r];
		m_gachaGhostCell.m_buy++;
		// 파츠 수를 채웠을 경우, 
		if (m_gachaGhostCell.m_buy == m_gachaGhostCell.m_parts )
        {
			m_gachaGhostCell.m_first = 1;
		}
		SavedData();

	}

	/// <summary>
	/// Matches the type string exactly. The returned list holds the same entries as m_buyItemArr,
	/// so changes to a picked cell carry over to the data that SavedData writes.
	/// </summary>
	private List<GhostCell> GetGachaGhostCell(string type)
    {
		List<GhostCell> gachaList = new List<GhostCell>();
		for (int i = 0; i < m_buyItemArr.Count; i++)
		{
			var itemData = (GhostCell)(m_buyItemArr[i]);
			if (itemData.m_type.Equals(type))
			{ 
				gachaList.Add(itemData);
			}
			
		}

		return gachaList;
	}


}
