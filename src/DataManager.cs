using UnityEngine.SceneManagement;
using DG.Tweening;
using System;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EasyEditor;
using GameAnalyticsSDK;

public class DataManager : Singleton<DataManager>
{
    public InputMode InputMode;
    public System.Action<int> OnDiamondsValueChanged;
    public System.Action<int> OnPinsValueChanged;
    public System.Action<int> OnStrikesValueChanged;
    public System.Action<int> OnStrikesBestScoreValueChanged;
    public System.Action<int> OnStrikesBestHighScore; //Gives int of StrikesHighScore set    
    public System.Action<bool> OnNoAdsValueChanged;
    public System.Action<bool> OnIsAllUnlockedValueChanged;
    public System.Action<int> OnPlayerRankValueChanged;

    [ReadOnly]
    public int CurrentPins;

    [ReadOnly]
    public int CurrentDiamonds;

    [ReadOnly]
    public int CurrentStrikes;


    [ReadOnly]
    public int CurrentGameRounds;

    public bool WasGiftCollected = false;

    private int m_Pins;
    private int m_IntValue;
    private string m_StringValue;

    private int m_TotalGameRounds = 0;

    private const string k_Gift = "Gift";
    
    private bool m_DidTryToRecreate;

    private Dictionary<eDataTypeInt, int> m_DataInt = new Dictionary<eDataTypeInt, int>();
    private Dictionary<eDataTypeString, string> m_DataString = new Dictionary<eDataTypeString, string>();
    private Dictionary<string, bool> m_Avatars = new Dictionary<string, bool>();
    private DateTime m_GiftTime = new DateTime();

    private string m_SelectedBall = String.Empty;

    public int GameLaunch
    {
        get
        {            
            return GetInt(eDataTypeInt.GameLaunch);            
        }
        set
        {            
            SaveInt(eDataTypeInt.GameLaunch, value);            
        }
    }

    public int Diamonds
    {
        get
        {            
            return GetInt(eDataTypeInt.Diamonds);
        }
        set
        {            
            SaveInt(eDataTypeInt.Diamonds, value);                
            OnDiamondsValueChanged.InvokeSafe(Diamonds);
        }
    }

    public bool IsNoAds
    {
        get
        {            
            return GetBool(eDataTypeInt.NoAds);
        }
        set
        {            
            SaveBool(eDataTypeInt.NoAds, value);
            OnNoAdsValueChanged.InvokeSafe(value);
        }
    }

    public bool IsAllUnlocked
    {
        get
        {            
            return GetBool(eDataTypeInt.IsAllUnlocked);
        }
        set
        {            
            SaveBool(eDataTypeInt.IsAllUnlocked, value);
            OnIsAllUnlockedValueChanged.InvokeSafe(value);
        }
    }

    public bool IsMusicMuted
    {
        get
        {            
            return GetBool(eDataTypeInt.IsMusicMuted);
        }
        set
        {            
            SaveBool(eDataTypeInt.IsMusicMuted, value);
        }
    }

    public bool IsSFXMuted
    {
        get
        {            
            return GetBool(eDataTypeInt.IsSFXMuted);
        }
        set
        {            
            SaveBool(eDataTypeInt.IsSFXMuted, value);
        }
    }

    public bool IsVibrationSetForFirstTime
    {
        get
        {
            return GetBool(eDataTypeInt.IsVibrationEnabled);
        }
        set
        {
            SaveBool(eDataTypeInt.IsVibrationEnabled, value);
        }
    }

    public bool DefaultVibrationAndroid = false;
    public bool DefaultVibrationIOS = true;

    public bool IsVibrationEnabled
    {
        get
        {            
            return GetBool(eDataTypeInt.IsVibrationEnabled);
        }
        set
        {            
            SaveBool(eDataTypeInt.IsVibrationEnabled, value);
        }
    }

    public bool IsFacebookSocialAutoLogin
    {
        get
        {            
            return GetBool(eDataTypeInt.FacebookSocialAutoLogin);
        }
        set
        {            
            SaveBool(eDataTypeInt.FacebookSocialAutoLogin, value);
        }
    }

    public bool IsSocialAutoLogin
    {
        get
        {            
            return GetBool(eDataTypeInt.SocialAutoLogin);
        }
        set
        {            
            SaveBool(eDataTypeInt.SocialAutoLogin, value);
        }
    }

    public int StrikesBest
    {
        get
        {            
            return GetInt(eDataTypeInt.StrikesBest);
        }
        set
        {            
            SaveInt(eDataTypeInt.StrikesBest, value);
            OnStrikesBestScoreValueChanged.InvokeSafe(value);
        }
    }

    public int PlayerRank
    {
        get
        {
            return GetInt(eDataTypeInt.PlayerRank);
        }
        set
        {
            SaveInt(eDataTypeInt.PlayerRank, value);
            OnPlayerRankValueChanged.InvokeSafe(value);
        }
    }

    public int TotalVideosWatched
    {
        get
        {
            return GetInt(eDataTypeInt.TotalVideosWatched);
        }
        set
        {            
            SaveInt(eDataTypeInt.TotalVideosWatched, value);            
        }
    }

    public string FacebookUserName
    {
        get
        {            
            return GetString(eDataTypeString.FacebookUserName);
        }
        set
        {            
            SaveString(eDataTypeString.FacebookUserName, value);
        }
    }

    public string GameCenterUserName
    {
        get
        {            
            return GetString(eDataTypeString.GameCenterUserName);
        }
        set
        {            
            SaveString(eDataTypeString.GameCenterUserName, value);
        }
    }

    public string GooglePlayUserName
    {
        get
        {            
            return GetString(eDataTypeString.GooglePlayUserName);
        }
        set
        {            
            SaveString(eDataTypeString.GooglePlayUserName, value);
        }
    }

    public bool IsNotificationAllowed
    {
        get
        {            
            return GetBool(eDataTypeInt.IsNotificationAllowed);
        }
        set
        {            
            SaveBool(eDataTypeInt.IsNotificationAllowed, value);
        }
    }

    public bool IsSocialDiamondsCollected
    {
        get
        {           
            return GetBool(eDataTypeInt.SocialDiamondsCollected);
        }
        set
        {            
            SaveBool(eDataTypeInt.SocialDiamondsCollected, value);
        }
    }

    public bool HasDoneTutorial
    {
        get
        {
            return GetBool(eDataTypeInt.HasDoneTutorial);
        }
        set
        {
            SaveBool(eDataTypeInt.HasDoneTutorial, value);
        }
    }

    public bool IsRated
    {
        get
        {
            return GetBool(eDataTypeInt.IsRated);
        }
        set
        {
            SaveBool(eDataTypeInt.IsRated, value);
        }
    }

    public bool IsShowRateForbidden
    {
        get
        {
            return GetBool(eDataTypeInt.IsShowRateForbidden);
        }
        set
        {
            SaveBool(eDataTypeInt.IsShowRateForbidden, value);
        }
    }

    public bool IsAvatarHandPointingShown
    {
        get
        {
            return GetBool(eDataTypeInt.IsAvatarHandPointingShown);
        }
        set
        {
            SaveBool(eDataTypeInt.IsAvatarHandPointingShown, value);
        }
    }

    public string CurrentSocialUserName
    {
        get
        {
            string userToReturn = "None";
            if (FacebookUserName != "None" && FacebookUserName != string.Empty)
            {
                userToReturn = FacebookUserName;
            }
            if (GameCenterUserName != "None" && GameCenterUserName != string.Empty)
            {
                userToReturn = GameCenterUserName; //This is right, IOS beats FB
            }
            if (GooglePlayUserName != "None" && GooglePlayUserName != string.Empty)
            {
                userToReturn = GooglePlayUserName;
            }
            return userToReturn;
        }
    }

    public int TotalGameRounds
    {
        get
        {
            return m_TotalGameRounds;
        }
        set
        {
            m_TotalGameRounds = value;
        }
    }   

    public override void Awake()
    {
        base.Awake();
        GameAnalytics.Initialize();
        Application.targetFrameRate = 60;
        CreateOrLoadDictionary();
        CurrentGameRounds = 0;
        GameLaunch++;

        if (!IsIntKeyExists(eDataTypeInt.IsVibrationEnabled))
        {
        #if UNITY_ANDROID
            IsVibrationEnabled = DefaultVibrationAndroid;
        #elif UNITY_IOS
            IsVibrationEnabled = DefaultVibrationIOS;
        #else
            IsVibrationEnabled = true;
        #endif
        }
    }

    void Start()
    {
        string eventLabel = string.Format("Social: (Fb: {0} GC: {1} GP: {2}) GameLaunch: {3} TotalGameRounds: {4} Diamonds: {5} StrikesBest: {6} IsNotificationAllowed: {7} TotalVideosWatched: {8}",
            FacebookUserName, GameCenterUserName, GooglePlayUserName, GameLaunch, TotalGameRounds, Diamonds, StrikesBest, IsNotificationAllowed, TotalVideosWatched);

        GoogleAnalyticsV4.instance.LogEvent("GameLaunch-Summary", eventLabel, "None", 0);

        UnityEngine.Analytics.AnalyticsEvent.GameStart();
    }

    public void CreateOrLoadDictionary()
    {
        try
        {
            foreach (eDataTypeInt eDataType in Enum.GetValues(typeof(eDataTypeInt)))
            {
                if (!m_DataInt.ContainsKey(eDataType))
                {
                    m_DataInt.Add(eDataType, LoadInt(eDataType));
                }
            }

            foreach (eDataTypeString eDataType in Enum.GetValues(typeof(eDataTypeString)))
            {
                if (!m_DataString.ContainsKey(eDataType))
                {
                    m_DataString.Add(eDataType, LoadString(eDataType));
                }
            }

            if (ES3.KeyExists("Avatars"))
            {
                m_Avatars = ES3.Load<Dictionary<string, bool>>("Avatars");
            }
        }
        catch (Exception e)
        {
            string eventLabel = string.Format("DataManager-CreateOrLoadDictionary - Error:{0}  Stack:{1}", e.Message, e.StackTrace);
            Debug.LogError(eventLabel);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-CreateOrLoadDictionary", eventLabel, 0);
        }
    }

    public override void OnSceneLoaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode)
    {
        base.OnSceneLoaded(i_Scene, i_LoadSceneMode);

        CurrentPins = 0;
        CurrentDiamonds = 0;
        CurrentStrikes = 0;

        m_WasNewHighScoreFired = false;
        loadSavedValuesOnSceneLoad();
    }

    private void loadSavedValuesOnSceneLoad()
    {
        SetPins(GetInt(eDataTypeInt.Pins));
        TotalGameRounds = GetInt(eDataTypeInt.TotalGameRounds);
    }

    public void AddDiamonds(int i_Value, bool i_IncreaseCurrentDiamonds = false, bool i_Save = true)
    {
        if (!i_Save)
        {
            if (m_DataInt.ContainsKey(eDataTypeInt.Diamonds))
            {
                m_DataInt[eDataTypeInt.Diamonds] += i_Value;
            }
        }
        else
        {
            Diamonds += i_Value;
        }

        if (i_IncreaseCurrentDiamonds)
        {
            CurrentDiamonds += i_Value;
        }
    }

    public void AddPins(int i_Value)
    {
        m_Pins += i_Value;
        OnPinsValueChanged.InvokeSafe(m_Pins);
        CurrentPins += i_Value;
    }

    public void SetPins(int i_Value)
    {
        m_Pins  = i_Value;
        OnPinsValueChanged.InvokeSafe(m_Pins);
    }

    public void AddLevels(int i_Value)
    {
        CurrentStrikes += i_Value;
        OnStrikesValueChanged.InvokeSafe(CurrentStrikes);
        if (IsStrikesHighScore())
        {
            if (!m_WasNewHighScoreFired && StrikesBest > 0)
            {
                m_WasNewHighScoreFired = true;
                OnStrikesBestHighScore.InvokeSafe(CurrentStrikes);
            }
            // A first-ever best is set through StrikesBest, so its listeners hear it; the game
            // over's check finds nothing new for it.
            if (StrikesBest == 0)
            {
                StrikesBest = CurrentStrikes;
            }
            else
            {
                SaveInt(eDataTypeInt.StrikesBest, CurrentStrikes);
            }
        }
    }

    public void SetLevels(int i_Value)
    {
        CurrentStrikes = i_Value;
        OnStrikesValueChanged.InvokeSafe(CurrentStrikes);
    }

    public bool IsStrikesHighScore()
    {
        return CurrentStrikes > StrikesBest;
    }
    private bool m_WasNewHighScoreFired = false;

    public void TrySetStrikesHighScore()
    {   
        if (IsStrikesHighScore() || m_WasNewHighScoreFired)
        {
            StrikesBest = CurrentStrikes;
            Debug.LogError("New HIGHSCORE has been set: " + StrikesBest);
        }
    }    

    public void OnGameOver()
    {
        CurrentGameRounds++;
        TotalGameRounds++;
        Save();
    }

    public void Save(bool i_SetHighScore = true)
    {        
        if (i_SetHighScore)
        {
            TrySetStrikesHighScore();
        }

        Diamonds = Diamonds;
        SaveInt(eDataTypeInt.Pins, m_Pins);
        SaveInt(eDataTypeInt.TotalGameRounds, TotalGameRounds);
    }
    
    public void SaveGiftTime(DateTime i_Time)
    {
        try
        {
            ES3.Save(k_Gift, i_Time);
        }
        catch (Exception e)
        {
            string eventLabel = string.Format("DataManager-SaveGiftTime - Error:{0}  Stack:{1}", e.Message, e.StackTrace);
            Debug.LogError(eventLabel);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-SaveGiftTime", eventLabel, 0);
            DeleteAll();
        }
    }

    public bool IsGiftReadyButNotCollected()
    {
        DateTime date = GetGiftTime();
        double difference = (date - DateTime.Now).TotalSeconds;
        return (difference <= 0);
    }


    public DateTime GetGiftTime()
    {
        DateTime date = DateTime.Now;
        try
        {
            if (ES3.KeyExists(k_Gift))
            {
                date = ES3.Load<DateTime>(k_Gift);
            }
        }
        catch (Exception e)
        {
            string eventLabel = string.Format("DataManager-GetGiftTime - Error:{0}  Stack:{1}", e.Message, e.StackTrace);
            Debug.LogError(eventLabel);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-GetGiftTime", eventLabel, 0);
            DeleteAll();
        }

        return date;
    }

    private int LoadInt(eDataTypeInt i_Data)
    {
        int intToReturn = 0;

        try
        {
            if (ES3.KeyExists(i_Data.ToString()))
            {
                intToReturn = ES3.Load<int>(i_Data.ToString());
            }
        }
        catch (Exception e)
        {
            string eventLabel = string.Format("DataManager-LoadInt - Error:{0}  Stack:{1}", e.Message, e.StackTrace);
            Debug.LogError(eventLabel);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-LoadInt", eventLabel, 0);
            DeleteAll();
        }

        return intToReturn;
    }

    private bool IsIntKeyExists(eDataTypeInt i_Data)
    {
        bool boolToReturn = false;

        try
        {
            boolToReturn = ES3.KeyExists(i_Data.ToString());
        }
        catch (Exception e)
        {
            string eventLabel = string.Format("DataManager-IsIntKeyExists - Error:{0}  Stack:{1}", e.Message, e.StackTrace);
            Debug.LogError(eventLabel);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-IsIntKeyExists", eventLabel, 0);
        }

        return boolToReturn;
    }

    public void SaveIntAdd(eDataTypeInt i_Data, int i_Value = 1)
    {
        SaveInt(i_Data, GetInt(i_Data) + i_Value);
    }

    public void SaveInt(eDataTypeInt i_Data, int i_Value)
    {
        try
        {
            ES3.Save(i_Data.ToString(), i_Value);
        }
        catch (Exception e)
        {
            string eventLabel = string.Format("DataManager-SaveInt - Error:{0}  Stack:{1}", e.Message, e.StackTrace);
            Debug.LogError(eventLabel);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-SaveInt", eventLabel, 0);
            DeleteAll();
        }

        m_DataInt[i_Data] = i_Value;
    }

    public int GetInt(eDataTypeInt i_eDataType, int i_Default = 0)
    {
        if (!m_DataInt.TryGetValue(i_eDataType, out m_IntValue))
        {
            Debug.LogError(string.Format("Can't get {0} data. Please check your code!!!", i_eDataType));
            m_IntValue = i_Default;
        }

        return m_IntValue;
    }

    private string LoadString(eDataTypeString i_Data)
    {
        string strToReturn = string.Empty;

        try
        {
            if (ES3.KeyExists(i_Data.ToString()))
            {
                strToReturn = ES3.Load<string>(i_Data.ToString());
            }
        }
        catch (Exception e)
        {
            string eventLabel = string.Format("DataManager-LoadString - Error:{0}  Stack:{1}", e.Message, e.StackTrace);
            Debug.LogError(eventLabel);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-LoadString", eventLabel, 0);
            DeleteAll();
        }

        return strToReturn;
    }

    public void SaveString(eDataTypeString i_Data, string i_Value)
    {
        try
        {
            ES3.Save(i_Data.ToString(), i_Value);
        }
        catch (Exception e)
        {
            string eventLabel = string.Format("DataManager-SaveString - Error:{0}  Stack:{1}", e.Message, e.StackTrace);
            Debug.LogError(eventLabel);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-SaveString", eventLabel, 0);
            DeleteAll();
        }

        m_DataString[i_Data] = i_Value;
    }

    public string GetString(eDataTypeString i_eDataType, string i_Default = "")
    {
        if (!m_DataString.TryGetValue(i_eDataType, out m_StringValue))
        {
            Debug.LogError(string.Format("Can't get {0} data. Please check your code!!!", i_eDataType));
            m_StringValue = i_Default;
        }

        if (m_StringValue == string.Empty && i_Default != string.Empty)
        {
            m_StringValue = i_Default;
        }

        return m_StringValue;
    }    

    public void SaveUnique(string name)
    {
        try
        {
            ES3.Save(name, true);
        }
        catch (Exception e)
        {
            string eventLabel = string.Format("DataManager-SaveUnique - Error:{0}  Stack:{1}", e.Message, e.StackTrace);
            Debug.LogError(eventLabel);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-SaveUnique", eventLabel, 0);
            DeleteAll();
        }
    }

    public bool LoadUnique(string name)
    {
        bool resultBool = false;

        try
        {
            if (ES3.KeyExists(name))
            {
                resultBool = true;
            }
        }
        catch (Exception e)
        {
            string eventLabel = string.Format("DataManager-LoadUnique - Error:{0}  Stack:{1}", e.Message, e.StackTrace);
            Debug.LogError(eventLabel);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-LoadUnique", eventLabel, 0);
            DeleteAll();
        }

        return resultBool;
    }

    public bool GetBool(eDataTypeInt i_eDataType, bool i_Default = false)
    {
        return (GetInt(i_eDataType, i_Default.ToInt()).ToBoolean()); 
    }

    public void SaveBool(eDataTypeInt i_eDataType, bool i_Value)
    {
        SaveInt(i_eDataType, i_Value.ToInt());
    }

    public void SetAvatarUnlock(string i_Name, bool i_Value)
    {
        try
        {
            if (m_Avatars.ContainsKey(i_Name))
            {
                m_Avatars[i_Name] = i_Value;
            }
            else
            {
                m_Avatars.Add(i_Name, i_Value);
            }

            ES3.Save("Avatars", m_Avatars);
        }
        catch(Exception e)
        {
            e.Process("DataManager", "SetAvatarUnlock");
        }
    }

    public bool IsAvatarUnlocked(string i_Name)
    {
        bool resultBool = false;

        if (m_Avatars.ContainsKey(i_Name))
        {
            resultBool = m_Avatars[i_Name];
        }

        return resultBool;
    }

    public eDataTypeInt[] GetDataTypesInt()
    {
        return m_DataInt.Keys.ToArray();
    }

    public eDataTypeString[] GetDataTypesString()
    {
        return m_DataString.Keys.ToArray();
    }

    public string[] GetAvatars()
    {
        return m_Avatars.Keys.ToArray();
    }

    public void Clear()
    {
        m_DataInt.Clear();
        m_DataString.Clear();
        CreateOrLoadDictionary();
    }    

    public void DeleteAll()
    {
        var directory = new DirectoryInfo(Application.persistentDataPath);


        foreach (FileInfo file in directory.GetFiles())
        {
            file.Delete();
        }

        foreach (DirectoryInfo subDirectory in directory.GetDirectories())
        {
            subDirectory.Delete(true);
        }

        PlayerPrefs.DeleteAll();

        m_DataInt.Clear();
        m_DataString.Clear();

        if (!m_DidTryToRecreate)
        {
            m_DidTryToRecreate = true;
            CreateOrLoadDictionary();
        }
    }
}
