/*
 * Keeps ad rotation state for three boards, fed by a remote JSON file and cached in PlayerPrefs. A
 * lazily created static holder pairs a CounterAdsSettings with call counters and current ad
 * indices; NullCheck builds it and loads PlayerPrefs on first use by any static query. Run reloads
 * the cache and hands one URL to RunLoader. When the download succeeds, DoAfterLoadingItem passes
 * the bytes to ParseFile, which overwrites the settings, writes them back to PlayerPrefs and
 * broadcasts UPDATE_MESSAGE. IncCurrentAdCallsNum moves a board to its next ad after that board's
 * ChangeFrequency calls.
 */
using System;
using System.Collections.Generic;

using HutongGames.PlayMaker.Actions;

using UnityEngine;

/// <summary>
/// Скрипт для получения информации на о включенных счетчик рекламных запросов.
/// </summary>
public class CounterAdsLoader : DLCLoader 
{	
	/// <summary>
	/// Ключ для PlayerPrefs, включена ли доска.
	/// </summary>
	public const string _PLAYER_PREFS_ENABLE_BOARD_ = "CounterAdsLoader_Enable_Board_";
	
	/// <summary>
	/// Ключ для PlayerPrefs, отвечающий за частоту показов на доске.
	/// </summary>
	public const string _PLAYER_PREFS_CHANGE_FREQUENCY_BOARD = "CounterAdsLoader_ChangeFrequency_Board_";

    /// <summary>
    /// Ключ для PlayerPrefs, отвечающий за текущее кол-во запросов.
    /// </summary>
    public const string _PLAYER_PREFS_CURRENT_CALLS = "CounterAdsLoader_CurrentCalls_Board_";

    /// <summary>
    /// Ключ для PlayerPrefs, отвечающий за индекс объекта для показа.
    /// </summary>
    public const string _PLAYER_PREFS_CURRENT_AD = "CounterAdsLoader_CurrentAD_Board_";
	
	/// <summary>
	/// Ключ для PlayerPrefs, объектов показываемых на доске.
	/// </summary>
	public const string _PLAYER_PREFS_ADS_BOARD_ = "CounterAdsLoader_ADS_Board_";

    /// <summary>
    /// Хранилище настроек <see cref="CounterAdsSettings"/>.
    /// </summary>
    private static CounterAdsSettingsHolder _counterAdsSettingsHolder;
    
    /// <summary>
    /// Сообщение отвечает, обозначает об обновлении <see cref="CounterAdsLoader"/>
    /// </summary>
    public const string UPDATE_MESSAGE = "CounterAdsUpdated";
	
	/// <summary>
	/// Последний статус обновления.
	/// </summary>
	public static string LastUdpadeStatus = string.Empty;
	
	/// <summary>
	/// Включена ли выбранная доска.
	/// </summary>
	/// <param name="boardNumber">Номер доски.</param>
	/// <returns><c>true</c>, если выбранная доска включена, <c>false</c> иначе.</returns>
	public static bool IsAdBoardEnabled(int boardNumber)
	{
        // Ensures the holder exists; until a download has been parsed, the settings are the ones
        // read from PlayerPrefs.
        NullCheck();
        
        // A board counts as enabled only when its flag is set and its ad list is non-null and
        // non-empty; any board number other than 1, 2 or 3 returns false.
        if (boardNumber == 1)
		{
			return _counterAdsSettingsHolder.settings.EnableBoard1 && 
                _counterAdsSettingsHolder.settings.Board1Ads != null && 
                0 < _counterAdsSettingsHolder.settings.Board1Ads.Length;
		}
		
		if (boardNumber == 2)
		{
			return _counterAdsSettingsHolder.settings.EnableBoard2 && 
                _counterAdsSettingsHolder.settings.Board2Ads != null &&
                0 < _counterAdsSettingsHolder.settings.Board2Ads.Length;
		}
		
		if (boardNumber == 3)
		{
			return _counterAdsSettingsHolder.settings.EnableBoard3 && 
                _counterAdsSettingsHolder.settings.Board3Ads != null &&
                0 < _counterAdsSettingsHolder.settings.Board3Ads.Length;
		}
		
		return false;
	}
	
	/// <summary>
	/// Включены ли все <c>true</c>, если хотя бы одна не включена <c>false</c>.
	/// </summary>
	/// <returns><c>true</c>, если выбранная все включены, <c>false</c> иначе.</returns>
	public static bool IsAdBoardEnabled()
	{
		// All three boards must pass, so a single disabled board or empty list makes this false.
		return IsAdBoardEnabled(1) && IsAdBoardEnabled(2) && IsAdBoardEnabled(3);
	}
	
	/// <summary>
	/// Получить текущую выбранную рекламу на выбранной доске.
	/// </summary>
	/// <param name="boardNumber">Номер доски.</param>
	/// <returns>Название выбранной рекламы.</returns>
    public static string GetCurrentAd(int boardNumber)
    {
        NullCheck();
        // If the stored index is past the end, for example index 3 after the list shrank to two
        // entries, it wraps to 0 before indexing; the reset index stays in the holder and is not
        // written to PlayerPrefs here.
        if (boardNumber == 1 && 0 < _counterAdsSettingsHolder.settings.Board1Ads.Length)
        {
            if (_counterAdsSettingsHolder.Board1CurrentAd >= _counterAdsSettingsHolder.settings.Board1Ads.Length) _counterAdsSettingsHolder.Board1CurrentAd = 0;
            return _counterAdsSettingsHolder.settings.Board1Ads[_counterAdsSettingsHolder.Board1CurrentAd];
        }

        if (boardNumber == 2 && 0 < _counterAdsSettingsHolder.settings.Board2Ads.Length)
        {
            if (_counterAdsSettingsHolder.Board2CurrentAd >= _counterAdsSettingsHolder.settings.Board2Ads.Length) _counterAdsSettingsHolder.Board2CurrentAd = 0;
            return _counterAdsSettingsHolder.settings.Board2Ads[_counterAdsSettingsHolder.Board2CurrentAd];
        }

        if (boardNumber == 3 && 0 < _counterAdsSettingsHolder.settings.Board3Ads.Length)
        {
            if (_counterAdsSettingsHolder.Board3CurrentAd >= _counterAdsSettingsHolder.settings.Board3Ads.Length) _counterAdsSettingsHolder.Board3CurrentAd = 0;
            return _counterAdsSettingsHolder.settings.Board3Ads[_counterAdsSettingsHolder.Board3CurrentAd];
        }

        // Returned for a board number outside 1 to 3 or for an empty ad list.
        return "none";
    }
	
	/// <summary>
	/// Increments the current ad calls number.
	/// </summary>
	/// <param name="boardNumber">Board number.</param>
    public static void IncCurrentAdCallsNum(int boardNumber)
    {
        // Worked example: with ChangeFrequency 2 and three ads at index 0, the first call sets
        // calls to 1; the second reaches 2, resets calls to 0 and moves to ad 1; after ad 2 the
        // next switch wraps to ad 0. Both counters are saved after each call, so the rotation
        // carries over to the next launch.
        NullCheck();
        if (boardNumber == 1)
        {
            _counterAdsSettingsHolder.Board1CurrentCalls++;
            // With a frequency of 0 or 1, every call switches to the next ad, because the
            // incremented count is already at least the frequency.
            if (_counterAdsSettingsHolder.Board1CurrentCalls >= _counterAdsSettingsHolder.settings.Board1ChangeFrequency)
            {
                _counterAdsSettingsHolder.Board1CurrentCalls = 0;
                _counterAdsSettingsHolder.Board1CurrentAd++;
                if (_counterAdsSettingsHolder.Board1CurrentAd >= _counterAdsSettingsHolder.settings.Board1Ads.Length)
                {
                    _counterAdsSettingsHolder.Board1CurrentAd = 0;
                }
            }

            PlayerPrefs.SetInt(_PLAYER_PREFS_CURRENT_CALLS + boardNumber, _counterAdsSettingsHolder.Board1CurrentCalls);
            PlayerPrefs.SetInt(_PLAYER_PREFS_CURRENT_AD + boardNumber, _counterAdsSettingsHolder.Board1CurrentAd);
        }
        if (boardNumber == 2)
        {
            _counterAdsSettingsHolder.Board2CurrentCalls++;
            if (_counterAdsSettingsHolder.Board2CurrentCalls >= _counterAdsSettingsHolder.settings.Board2ChangeFrequency)
            {
                _counterAdsSettingsHolder.Board2CurrentCalls = 0;
                _counterAdsSettingsHolder.Board2CurrentAd++;
                if (_counterAdsSettingsHolder.Board2CurrentAd >= _counterAdsSettingsHolder.settings.Board2Ads.Length)
                {
                    _counterAdsSettingsHolder.Board2CurrentAd = 0;
                }
            }
            
            PlayerPrefs.SetInt(_PLAYER_PREFS_CURRENT_CALLS + boardNumber, _counterAdsSettingsHolder.Board2CurrentCalls);
            PlayerPrefs.SetInt(_PLAYER_PREFS_CURRENT_AD + boardNumber, _counterAdsSettingsHolder.Board2CurrentAd);
        }
        if (boardNumber == 3)
        {
            _counterAdsSettingsHolder.Board3CurrentCalls++;
            if (_counterAdsSettingsHolder.Board3CurrentCalls >= _counterAdsSettingsHolder.settings.Board3ChangeFrequency)
            {
                _counterAdsSettingsHolder.Board3CurrentCalls = 0;
                _counterAdsSettingsHolder.Board3CurrentAd++;
                if (_counterAdsSettingsHolder.Board3CurrentAd >= _counterAdsSettingsHolder.settings.Board3Ads.Length)
                {
                    _counterAdsSettingsHolder.Board3CurrentAd = 0;
                }
            }

            PlayerPrefs.SetInt(_PLAYER_PREFS_CURRENT_CALLS + boardNumber, _counterAdsSettingsHolder.Board3CurrentCalls);
            PlayerPrefs.SetInt(_PLAYER_PREFS_CURRENT_AD + boardNumber, _counterAdsSettingsHolder.Board3CurrentAd);
        }
    }

    /// <summary>
    /// Класс хранящий настройки, а список доступных доступный рекламы и динамическая информация о счетчиках.
    /// </summary>
    private class CounterAdsSettingsHolder
    {
        /// <summary>
        /// Список настроек <see cref="CounterAdsSettings"/>.
        /// </summary>
        public CounterAdsSettings settings;

        /// <summary>
        /// Текущий запросов на 1 доске.
        /// </summary>
        public int Board1CurrentCalls;

        /// <summary>
        /// Текущий запросов на 2 доске.
        /// </summary>
        public int Board2CurrentCalls;

        /// <summary>
        /// Текущий запросов на 3 доске.
        /// </summary>
        public int Board3CurrentCalls;

        /// <summary>
        /// Индекс текущей рекламы на 1 доске.
        /// </summary>
        public int Board1CurrentAd;

        /// <summary>
        /// Индекс текущей рекламы на 2 доске.
        /// </summary>
        public int Board2CurrentAd;

        /// <summary>
        /// Индекс текущей рекламы на 3 доске.
        /// </summary>
        public int Board3CurrentAd;
    }
	
	/// <summary>
	/// Parses the file.
	/// </summary>
	/// <param name="jsonBytes">Json bytes.</param>
	private static void ParseFile(byte[] jsonBytes)
	{
		// Keeps only the span from the first '{' to the last '}', dropping any bytes before or
		// after the object; if no braces are found, Substring throws and the catch below records
		// the failure.
		string json = System.Text.Encoding.UTF8.GetString(jsonBytes);
		int start = json.IndexOf('{');
		int end = json.LastIndexOf('}');

		try
		{
			json = json.Substring(start, end - start + 1);
            // FromJsonOverwrite replaces only the fields present in the JSON, so missing keys keep
            // the values read from PlayerPrefs.
            JsonUtility.FromJsonOverwrite(json, _counterAdsSettingsHolder.settings);
		}
		catch (Exception ex)
		{
			// On failure the status records the message, and nothing is written to PlayerPrefs or
			// broadcast.
			Debug.Log(ex.Message);
			LastUdpadeStatus = "Fail! " + ex.Message;
            return;
		}
		
		// Saves the new settings together with the current counters, so the next ReadPlayerPrefs
		// starts from this download.
		WritePlayerPrefs();
		LastUdpadeStatus = "Finished";

        // Listeners of UPDATE_MESSAGE are notified only after the cache has been written.
        Messenger.Broadcast(UPDATE_MESSAGE);
	}

    /// <summary>
    /// Метод запускает загрузку.
    /// </summary>
    internal static void Run()
    {
        // Re-reads the cache before downloading, so queries made while loading see the last saved
        // settings.
        ReadPlayerPrefs();

        LastUdpadeStatus = "Begin";

        Dictionary<string, string> dict = new Dictionary<string, string>();

        string bundleShortName = AppSettings.instance.appInfo.shortBundleId;

        // The path includes the platform enum name and the short bundle id, so each platform and
        // app fetch their own settings file.
        string request = "http://content.example/App/" + Application.platform + "/" + bundleShortName + "/" + "CounterAdSettings.json";
        // The single entry uses an empty key; DoAfterLoadingItem ignores the key and parses
        // whatever bytes arrive.
        dict.Add(string.Empty, request);

        LastUdpadeStatus = "Loading";
        
		RunLoader<CounterAdsLoader>(dict, 0.2f, 5, 5f, 0, 0);
    }

    /// <summary>
    /// Переопределенный метод после загрузки пакета.
    /// </summary>
	protected override void DoAfterLoadingPackage()
	{
		// Broadcasts only when the Messenger event table already has an entry for the message.
		if (Messenger.eventTable.ContainsKey(UPDATE_MESSAGE)) 
		{
            Messenger.Broadcast(UPDATE_MESSAGE);
		}
	}
	
	/// <summary>
	/// Переопределенный метод после загрузки элемента.
	/// </summary>
	/// <param name="key">Ключ загружаемого элемента.</param> 
	/// <param name="www">Загруженный файл.</param>
	protected override void DoAfterLoadingItem(string key, WWW www)
	{
		// A null WWW or a download with an error is ignored, leaving the cached settings in use
		// and LastUdpadeStatus at "Loading".
		if (www != null && string.IsNullOrEmpty(www.error))
		{
			ParseFile(www.bytes);				
		}
	}
	
	/// <summary>
	/// Записать значение из статического класса в Playerprefs.
	/// </summary>
	private static void WritePlayerPrefs()
	{
        NullCheck();

        // Booleans are stored as 1 or 0; ReadPlayerPrefs treats only 1 as true.
        PlayerPrefs.SetInt(_PLAYER_PREFS_ENABLE_BOARD_ + "1", _counterAdsSettingsHolder.settings.EnableBoard1 ? 1 : 0);
        PlayerPrefs.SetInt(_PLAYER_PREFS_ENABLE_BOARD_ + "2", _counterAdsSettingsHolder.settings.EnableBoard2 ? 1 : 0);
        PlayerPrefs.SetInt(_PLAYER_PREFS_ENABLE_BOARD_ + "3", _counterAdsSettingsHolder.settings.EnableBoard3 ? 1 : 0);
		
		PlayerPrefs.SetInt(_PLAYER_PREFS_CHANGE_FREQUENCY_BOARD + "1", _counterAdsSettingsHolder.settings.Board1ChangeFrequency);
		PlayerPrefs.SetInt(_PLAYER_PREFS_CHANGE_FREQUENCY_BOARD + "2", _counterAdsSettingsHolder.settings.Board2ChangeFrequency);
		PlayerPrefs.SetInt(_PLAYER_PREFS_CHANGE_FREQUENCY_BOARD + "3", _counterAdsSettingsHolder.settings.Board3ChangeFrequency);
		
		PlayerPrefs.SetInt(_PLAYER_PREFS_CURRENT_AD + "1", _counterAdsSettingsHolder.Board1CurrentAd);
		PlayerPrefs.SetInt(_PLAYER_PREFS_CURRENT_AD + "2", _counterAdsSettingsHolder.Board2CurrentAd);
		PlayerPrefs.SetInt(_PLAYER_PREFS_CURRENT_AD + "3", _counterAdsSettingsHolder.Board3CurrentAd);

        PlayerPrefs.SetInt(_PLAYER_PREFS_CURRENT_CALLS + "1", _counterAdsSettingsHolder.Board1CurrentCalls);
        PlayerPrefs.SetInt(_PLAYER_PREFS_CURRENT_CALLS + "2", _counterAdsSettingsHolder.Board2CurrentCalls);
        PlayerPrefs.SetInt(_PLAYER_PREFS_CURRENT_CALLS + "3", _counterAdsSettingsHolder.Board3CurrentCalls);

		// Ad lists are saved as comma-joined strings, for example ["a","b"] becomes "a,b", and
		// ReadPlayerPrefs splits them back on commas.
		PlayerPrefs.SetString(_PLAYER_PREFS_ADS_BOARD_ + "1", string.Join(",", _counterAdsSettingsHolder.settings.Board1Ads));
		PlayerPrefs.SetString(_PLAYER_PREFS_ADS_BOARD_ + "2", string.Join(",", _counterAdsSettingsHolder.settings.Board2Ads));
		PlayerPrefs.SetString(_PLAYER_PREFS_ADS_BOARD_ + "3", string.Join(",", _counterAdsSettingsHolder.settings.Board3Ads));
	}
	
	/// <summary>
	/// Читает значение из Playerprefs в статический класс.
	/// </summary>
	private static void ReadPlayerPrefs()
	{
        NullCheck();
        _counterAdsSettingsHolder.settings.EnableBoard1 = PlayerPrefs.GetInt(_PLAYER_PREFS_ENABLE_BOARD_ + "1", 0) == 1;
        _counterAdsSettingsHolder.settings.EnableBoard2 = PlayerPrefs.GetInt(_PLAYER_PREFS_ENABLE_BOARD_ + "2", 0) == 1;
        _counterAdsSettingsHolder.settings.EnableBoard3 = PlayerPrefs.GetInt(_PLAYER_PREFS_ENABLE_BOARD_ + "3", 0) == 1;

        // Missing frequency keys read as 0 rather than the class default of 2, so before the first
        // save a board switches ads on every call.
        _counterAdsSettingsHolder.settings.Board1ChangeFrequency = PlayerPrefs.GetInt(_PLAYER_PREFS_CHANGE_FREQUENCY_BOARD + "1", 0);
        _counterAdsSettingsHolder.settings.Board2ChangeFrequency = PlayerPrefs.GetInt(_PLAYER_PREFS_CHANGE_FREQUENCY_BOARD + "2", 0);
        _counterAdsSettingsHolder.settings.Board3ChangeFrequency = PlayerPrefs.GetInt(_PLAYER_PREFS_CHANGE_FREQUENCY_BOARD + "3", 0);

        _counterAdsSettingsHolder.Board1CurrentAd = PlayerPrefs.GetInt(_PLAYER_PREFS_CURRENT_AD + "1", 0);
        _counterAdsSettingsHolder.Board2CurrentAd = PlayerPrefs.GetInt(_PLAYER_PREFS_CURRENT_AD + "2", 0);
        _counterAdsSettingsHolder.Board3CurrentAd = PlayerPrefs.GetInt(_PLAYER_PREFS_CURRENT_AD + "3", 0);

        _counterAdsSettingsHolder.Board1CurrentCalls = PlayerPrefs.GetInt(_PLAYER_PREFS_CURRENT_CALLS + "1", 0);
        _counterAdsSettingsHolder.Board2CurrentCalls = PlayerPrefs.GetInt(_PLAYER_PREFS_CURRENT_CALLS + "2", 0);
        _counterAdsSettingsHolder.Board3CurrentCalls = PlayerPrefs.GetInt(_PLAYER_PREFS_CURRENT_CALLS + "3", 0);
		string[] separator = new string[]
		                    { "," };
		
		// RemoveEmptyEntries turns a missing or empty key into an empty array, so the board reads
		// as disabled until a download supplies ads.
		_counterAdsSettingsHolder.settings.Board1Ads = PlayerPrefs.GetString(_PLAYER_PREFS_ADS_BOARD_ + "1", string.Empty).Split(separator, StringSplitOptions.RemoveEmptyEntries);
		_counterAdsSettingsHolder.settings.Board2Ads = PlayerPrefs.GetString(_PLAYER_PREFS_ADS_BOARD_ + "2", string.Empty).Split(separator, StringSplitOptions.RemoveEmptyEntries);
		_counterAdsSettingsHolder.settings.Board3Ads = PlayerPrefs.GetString(_PLAYER_PREFS_ADS_BOARD_ + "3", string.Empty).Split(separator, StringSplitOptions.RemoveEmptyEntries);
	}	
	
	/// <summary>
	/// Проверяет на сущесвования статического класса.
	/// </summary>
	private static void NullCheck()
	{
		// The holder is assigned before ReadPlayerPrefs runs, so that method's own NullCheck sees
		// it and does not recurse.
		if (_counterAdsSettingsHolder == null)
		{
            _counterAdsSettingsHolder = new CounterAdsSettingsHolder
            {
                settings = new CounterAdsSettings()
            };

			ReadPlayerPrefs();
		}
	}
}
