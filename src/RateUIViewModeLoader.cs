using UnityEngine;
using System.Collections.Generic;
using System.Text;
/// <summary>
/// Скрипт для загрузки конфигурационного файла.
/// </summary>
public class RateUIViewModeLoader : DLCLoader
{
	///<summary>Флаг отключения просмотра ui</summary>
	public static bool uiViewDisabled;
	///<summary>Режим просмотра ui</summary>
	///<value>
	/// Nothing - не выводится;
	/// SafeShort - выводится безопасно, без запроса pg;
	/// SafeLong - выводится безопасно, запрос pg происходит всегда;
	/// Dangerous - выводится без pg.
	/// </value>
	public static ViewMode mode;
	///<summary>Частота просмотра ui</summary>
	///<value>
	///целое число = (частота * вероятность просмотра). Применимо только к ViewMode.SafeShort и ViewMode.SafeLong
	///</value> 
	public static int frequency;
	///<summary>Сообщение об обновлении конфигурационного файла</summary>
	public const string UPDATE_MESSAGE = "RateModeUpdateMessage";

	///<value>флаг позволяет убрать режим Danger, если UI оказался в меню PG на момент загрузки первой части элементов</value>
	private static bool _isDangerousModeAllowed = true;
	///<value>ключи для PlayerPrefs</value>
	private const string _PLAYER_PREFS_VIEW_DISABLED = "RateViewDisabled";
	private const string _PLAYER_PREFS_DANGER_ALLOWED = "RateViewDangerAllowed";
	private const string _PLAYER_PREFS_MODE = "RateViewMode";
	private const string _PLAYER_PREFS_IS_START_FREQUENCY = "RateViewIsStartFrequency";
	private const string _PLAYER_PREFS_START_FREQUENCY = "RateViewStartFrequency";
	private const string _PLAYER_PREFS_REGULAR_FREQUENCY = "RateViewRegularFrequency";
	private const string _PLAYER_PREFS_FREQUENCY_COUNTER = "RateViewFrequencyCounter";
	///<value>умолчания для режима и частоты просмотра ui</value>
	private const ViewMode _DEFAULT_MODE = ViewMode.Nothing;
	private const int _DEFAULT_FREQUENCY = 5;

	///<value>начальная и основная частота просмотра ui</value>
	private static int _startFrequency;
	private static int _regularFrequency;
	///<value>флаги начальной частоты просмотра ui и pg</value>
	private static bool _isStartFrequency;

	private static int _frequencyCounter;//счетчик показов ui

	///<value>Проверка, показывать ли UI вообще</value>
	public static bool NoViewNeeded
	{
		get
		{
			return uiViewDisabled || mode == ViewMode.Nothing;
		}
	}

	///<value>Проверка, надо ли показывать ui прямо сейчас</value>
	public static bool ShouldShowUIViewNow
	{
		get
		{
			// Each read counts as one chance to show and is saved. With frequency 5, reads one to
			// four return false, the fifth returns true and sets the counter back to 0. After the
			// first hit the start frequency is replaced by the regular one. A frequency of 0 or
			// less makes every read return true.
			_frequencyCounter++;
			
			Debug.Log("_frequencyCounter:"+_frequencyCounter);

			if (_frequencyCounter >= frequency)
			{
				RestartFrequencyCounter();
				Debug.Log(" RestartFrequencyCounter() ");
				if (_isStartFrequency)
				{
					DisableIsStartFrequencyFlag();
					Debug.Log(" DisableIsStartFrequencyFlag() ");
					frequency = _regularFrequency;
				}
				PlayerPrefsAddon.SetInt(_PLAYER_PREFS_FREQUENCY_COUNTER, _frequencyCounter);	
				Debug.Log(" ( + ) ");
				return true;
			}
			PlayerPrefsAddon.SetInt(_PLAYER_PREFS_FREQUENCY_COUNTER, _frequencyCounter);
			Debug.Log(" ( - ) ");
			return false;
		}
	}

	///<value>Проверка, можно ли сейчас использовать dangerous (по завершении первой части элементов)</value>
	public static bool IsDangerousModeEnabledForItem(string itemName)
	{
		return false;
	}

	/// <summary>
	/// Вызывается по завершении первой части элементов
	/// </summary>
	public static void OnFinishLoadingOfAllItems()
	{
		// One-way: once cleared, the flag is never set back to true.
		if (_isDangerousModeAllowed)
		{
			_isDangerousModeAllowed = false;
			PlayerPrefsAddon.SetBool(_PLAYER_PREFS_DANGER_ALLOWED, _isDangerousModeAllowed);
			LogSavePlayerPrefsMessage(_PLAYER_PREFS_DANGER_ALLOWED, _isDangerousModeAllowed.ToString());
		}
	}

	/// <summary>
	/// Отключает показ UI навсегда. Чтобы отключить на один сеанс, можно просто записать rateUIViewModeLoader.uiViewDisabled = true.
	/// </summary>
	public static void DisableUIViews()
	{
		// Saved to PlayerPrefs, so the prompt stays off across launches; the analytics event is
		// sent only on the first call.
		if (!uiViewDisabled)
		{
			uiViewDisabled = true;
			PlayerPrefsAddon.SetBool(_PLAYER_PREFS_VIEW_DISABLED, uiViewDisabled);
			LogSavePlayerPrefsMessage(_PLAYER_PREFS_VIEW_DISABLED, uiViewDisabled.ToString());
			UnityEngine.Analytics.Analytics.CustomEvent("RateSystem", new System.Collections.Generic.Dictionary<string, object>
			{
				{"Rate", mode.ToString()}
			});
		}
	}

	/// <summary>
	/// Сохранение режима просмотра ui в PlayerPrefs
	/// </summary>
	public static void SaveModeToPlayerPrefs()
	{
		PlayerPrefs.SetString(_PLAYER_PREFS_MODE, mode.ToString());
		LogSavePlayerPrefsMessage(_PLAYER_PREFS_MODE, mode.ToString());
	}

	private static bool IsFrequencyNeeded
	{
		get
		{
			return mode != ViewMode.Nothing && mode != ViewMode.Dangerous;
		}
	}

	private static void RestartFrequencyCounter()
	{
		_frequencyCounter = 0;
		// The reset counter is saved at once, so a restart does not resume the old count.
		PlayerPrefsAddon.SetInt(_PLAYER_PREFS_FREQUENCY_COUNTER, _frequencyCounter);
	}

	private static void ResetIsStartFrequencyFlag()
	{
		_isStartFrequency = true;
		PlayerPrefsAddon.SetBool(_PLAYER_PREFS_IS_START_FREQUENCY, _isStartFrequency);
		LogSavePlayerPrefsMessage(_PLAYER_PREFS_IS_START_FREQUENCY, _isStartFrequency.ToString());
	}

	private static void DisableIsStartFrequencyFlag()
	{
		_isStartFrequency = false;
		PlayerPrefsAddon.SetBool(_PLAYER_PREFS_IS_START_FREQUENCY, _isStartFrequency);
		LogSavePlayerPrefsMessage(_PLAYER_PREFS_IS_START_FREQUENCY, _isStartFrequency.ToString());
	}

	private static void LogLoadPlayerPrefsMessage(string key, string value)
	{
	}

	private static void LogSavePlayerPrefsMessage(string key, string value)
	{
	}

	private static void LogLoadJsonMessage(string key, string value)
	{
	}

	//загрузка настроек из PlayerPrefs
	private static void LoadPlayerPrefs()
	{
		//uiViewDisabled
		uiViewDisabled = PlayerPrefsAddon.GetBool(_PLAYER_PREFS_VIEW_DISABLED, false);
		LogLoadPlayerPrefsMessage(_PLAYER_PREFS_VIEW_DISABLED, uiViewDisabled.ToString());
		// When disabled, nothing else is loaded, and mode and frequency keep their defaults.
		if (uiViewDisabled) return;

		//_isDangerousModeAllowed
		_isDangerousModeAllowed = PlayerPrefsAddon.GetBool(_PLAYER_PREFS_DANGER_ALLOWED, true);
		LogLoadPlayerPrefsMessage(_PLAYER_PREFS_DANGER_ALLOWED, _isDangerousModeAllowed.ToString());
		//mode
		string prefsMode = PlayerPrefs.GetString(_PLAYER_PREFS_MODE, string.Empty);
		//frequencyCounter
		_frequencyCounter = PlayerPrefsAddon.GetInt(_PLAYER_PREFS_FREQUENCY_COUNTER, 0);
		// A missing or unparseable saved mode falls back to Nothing.
		if (!string.IsNullOrEmpty(prefsMode))
		{
			try
			{
				mode = (ViewMode)System.Enum.Parse(typeof(ViewMode), prefsMode);
			}
			catch (System.Exception e)
			{
				if (Debug.isDebugBuild) Debug.LogWarning("Something went wrong here! " + e);
				mode = ViewMode.Nothing;
			}
		}
		else
		{
			mode = ViewMode.Nothing;
		}
		LogLoadPlayerPrefsMessage(_PLAYER_PREFS_MODE, mode.ToString());

		// Frequency values are loaded only for SafeShort and SafeLong.
		if (!IsFrequencyNeeded) return;

		//isStartFrequency
		_isStartFrequency = PlayerPrefsAddon.GetBool(_PLAYER_PREFS_IS_START_FREQUENCY, true);
		//regularFrequency
		_regularFrequency = PlayerPrefs.GetInt(_PLAYER_PREFS_REGULAR_FREQUENCY, _DEFAULT_FREQUENCY);
		LogLoadPlayerPrefsMessage(_PLAYER_PREFS_IS_START_FREQUENCY, _isStartFrequency.ToString());
		LogLoadPlayerPrefsMessage(_PLAYER_PREFS_REGULAR_FREQUENCY, _regularFrequency.ToString());
		//startFrequency
		if (_isStartFrequency)
		{
			_startFrequency = PlayerPrefs.GetInt(_PLAYER_PREFS_START_FREQUENCY, _DEFAULT_FREQUENCY);
			LogLoadPlayerPrefsMessage(_PLAYER_PREFS_START_FREQUENCY, _startFrequency.ToString());
			frequency = _startFrequency;
		}
		else
		{
			frequency = _regularFrequency;
		}
	}

	//парсинг json
	private static void ParseFile(string key, byte[] jsonBytes)
	{
		try
		{
			JSONObject jo = new JSONObject(Encoding.UTF8.GetString(jsonBytes));
			if (jo != null && jo.type != JSONObject.Type.NULL)
			{

				JSONObject joi;
				ViewMode newMode = mode;//сохраняем текущий режим
				#region проверка мультиязыковой поддержки
				AppSettings appSettings = AppSettings.instance;
				// In multi-language builds, the key for the current language must hold true,
				// falling back to "default". If neither holds a bool, langValue stays false, and
				// mode becomes Nothing and is saved.
				if (appSettings.ui.isMultiLang)
				{
					//если интересующий нас json-объект является мультиязычным:
					bool isMultilangException = false;
					bool langValue = false;
					string currentLanguage = RZ_JSONParser.GetSystemLanguage();
					//ищем json-объект, соответсвующий ключу текущего языка
					joi = jo[key][currentLanguage];
					if (joi != null && joi.IsBool)
					{
						try
						{
							langValue = joi.b;
						}
						catch (System.Exception e)
						{
							if (Debug.isDebugBuild) Debug.LogWarning("Something went wrong here! " + e);
							langValue = false;
							isMultilangException = true;
						}
					}
					else
					{
						//если не нашли, ищем default
						isMultilangException = true;
					}
					if (isMultilangException)
					{
						joi = jo[key]["default"];
						if (joi != null && joi.IsBool)
						{
							try
							{
				                langValue = joi.b;
							}
							catch (System.Exception e)
							{
								if (Debug.isDebugBuild) Debug.LogWarning("Something went wrong here! " + e);
				                langValue = false;
							}
						}
					}
					//теперь у нас есть значение, в зависимости от которого можем как разрешить просмотр ui, так и нет
					if (!langValue)
					{
						mode = ViewMode.Nothing;
						SaveModeToPlayerPrefs();
						return;//и дальше уже не ищем, ничего не делаем
					}
				}
				#endregion
				//режим
				joi = jo[key]["mode"];
				// A missing or unknown mode in the file keeps the current mode.
				if (joi != null && joi.IsString)
				{
					try
					{
						newMode = (ViewMode)System.Enum.Parse(typeof(ViewMode), joi.str);
					}
					catch (System.Exception e)
					{
						if (Debug.isDebugBuild) Debug.LogWarning("Something went wrong here! " + e);
						newMode = mode;
					}

				}
				//не заходим в dangerous, если опасных эелементов не будет
				if (newMode == ViewMode.Dangerous) newMode = ViewMode.Nothing;
				//переходим в dangerous, только если первая часть элементов еще загружается и доступ опасных элементов разрешен
				if(mode != ViewMode.Dangerous && newMode == ViewMode.Dangerous && !_isDangerousModeAllowed)
				{
					newMode = ViewMode.Nothing;
				}

				//записываем в PlayerPrefs если необходимо
				bool modeIsChanged = newMode != mode;
				// Only a real change is saved, and only a change resets the counter and the
				// start-frequency flag below.
				if (modeIsChanged)
				{
					mode = newMode;
					LogLoadJsonMessage("mode", mode.ToString());
					SaveModeToPlayerPrefs();
				}

				//нужны ли нам частоту
				if (!IsFrequencyNeeded) return;



				//если пришли новые данные, то сбрасываем счетчик, а также флаг начальной частоты
				if(modeIsChanged)
				{
					ResetIsStartFrequencyFlag();
					RestartFrequencyCounter();
				}

				//временно ставим стандартную частоту, если еще загружаемся
				frequency = _DEFAULT_FREQUENCY;
				//regularFrequency
				joi = jo[key]["regularFrequency"];
				if (joi != null && joi.IsNumber)
				{
					try
					{
						_regularFrequency = (int)joi.i;
					}
					catch(System.Exception e)
					{
						if (Debug.isDebugBuild) Debug.LogWarning("Something went wrong here! " + e);
						_regularFrequency = _DEFAULT_FREQUENCY;
					}
				}
				LogLoadJsonMessage("_regularFrequency", _regularFrequency.ToString());
				//записываем в PlayerPrefs
				PlayerPrefs.SetInt(_PLAYER_PREFS_REGULAR_FREQUENCY, _regularFrequency);
				LogSavePlayerPrefsMessage(_PLAYER_PREFS_REGULAR_FREQUENCY, _regularFrequency.ToString());
				// The start frequency applies only until the first prompt is shown, after which
				// ShouldShowUIViewNow switches to the regular one.
				if (_isStartFrequency)
				{
					//startFrequency
					joi = jo[key]["startFrequency"];
					if (joi != null && joi.IsNumber)
					{
						try
						{
							_startFrequency = (int)joi.i;
						}
						catch(System.Exception e)
						{
							if (Debug.isDebugBuild) Debug.LogWarning("Something went wrong here! " + e);
							_startFrequency = _DEFAULT_FREQUENCY;
						}
					}
					LogLoadJsonMessage("_startFrequency", _startFrequency.ToString());
					//записываем в PlayerPrefs
					PlayerPrefs.SetInt(_PLAYER_PREFS_START_FREQUENCY, _startFrequency);
					LogSavePlayerPrefsMessage(_PLAYER_PREFS_START_FREQUENCY, _startFrequency.ToString());
					frequency = _startFrequency;
				}
				else
				{
					frequency = _regularFrequency;
				}
			}
			else
			{
				if (Debug.isDebugBuild) Debug.LogWarning("AppConfig:error: bad json. ".AddTime());
			}
		}
		catch
		{
			if (Debug.isDebugBuild) Debug.LogWarning("AppConfig:Error decode".AddTime());
		}
	}

	#region DLCLoader
	/// <summary>Запускает процесс обновления настроек UI</summary>
	internal static void Run()
	{
		LoadPlayerPrefs();
		// Nothing is fetched once the prompt has been disabled for good.
		if (uiViewDisabled) return;

		Dictionary<string, string> jsonUrls = new Dictionary<string, string>();
        AppSettings appSettings = AppSettings.instance;

		string bundleID = string.Empty;
		bundleID += appSettings.appInfo.shortBundleId;
		string url = "http://config.example/App/" + Application.platform + "/" + bundleID + "/Rating.json";
		jsonUrls.Add("AppConfig", url);

		RunLoader<RateUIViewModeLoader>(jsonUrls, 0.2f, 5, 5f, 0f, 0f);
	}

	/// <summary>
	/// Срабатывает при загрузке каждого элемента
	/// </summary>
	/// <param name="key">Ключ загружаемого элемента из словаря jsonUrls</param>
	/// <param name="www">Экземпляр WWW вызвавший событие</param>
	protected override void DoAfterLoadingItem(string key, WWW www)
	{
		// A failed download leaves the values loaded from PlayerPrefs in place.
		if (www != null && string.IsNullOrEmpty(www.error))
		{
			ParseFile(key, www.bytes);
			Debug.Log("startFrequency:" + _startFrequency + "; regularFrequency:" + _regularFrequency + "; isStartFrequency:" + _isStartFrequency+"frequencyCounter:"+_frequencyCounter);
		}
	}

	/// <summary>
	/// Срабатывает при загрузке всего пакета
	/// </summary>
	protected override void DoAfterLoadingPackage()
	{
		// Broadcast only when a listener is registered for the message.
		if (Messenger.eventTable.ContainsKey(UPDATE_MESSAGE))
		{
			Messenger.Broadcast(UPDATE_MESSAGE);
		}
	}
	#endregion


	///<summary>Варианты режимов просмотра ui</summary>
	public enum ViewMode
	{
		///<value>UI не выводим</value>
		Nothing,
		///<value>Выводим безопасно, без запроса pg</value>
		SafeShort,
		///<value>Выводим безопасно, запрос pg происходит всегда</value>
		SafeLong,
		///<value>Выводим без pg</value>
		Dangerous
	}
}
