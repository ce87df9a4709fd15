/*
 * Measures time spent in a scene and how many times LevelComplite was called, then sends both in a
 * Unity Analytics event named after the scene plus "Stat". Update accumulates time. Send runs on
 * pause, quit or destroy and reports only if more than two seconds have passed; Clean then resets
 * the counters and blanks levelName, so init on resume recreates res.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// //////////////////
/// время в котором игрок находится в приложении
/// //////////////////
/// </summary>
public class LevelStatComponent : MonoSingleton<LevelStatComponent>
{
    public enum LevelStatParam
    {
        Time = 0,
		Finished = 1	
    }

    public float time = 0;
    public int levelComplite = 0;

    public Dictionary<string, object> res;
    
    private string levelName = string.Empty;

    private void Awake()
    {
        init();
    }
    
    private void Update()
    {
        time += Time.deltaTime;
    }

    private void init()
    {
        string loadedLevelName = Application.loadedLevelName;
        // In the same scene the existing res and counters are kept.
        if (loadedLevelName == levelName) return;
        levelName = loadedLevelName;
        res = new Dictionary<string,object>(2);
    }
    //чистильщик ресурсов
    public void Clean()
    {
        if (res != null)
        {
            res.Clear();
        }

        levelName = string.Empty;
        time = 0;
		levelComplite = 0;
    }
    //метод закрытия уровня
    public void LevelComplite()
    {
        levelComplite++;
    }

    //отправить данные
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            Send();
        else
            init();
    }
    //отправить данные
    private void OnApplicationQuit()
    {
        Send();
    }
    //отправить данные
    private void Send()
    {
        if (time <= 2)
        {
            Clean();
            return;
        }

		// Clean empties res after every send, so these two keys are always added to an empty
		// dictionary.
		res.Add(LevelStatParam.Time.ToString(), time);
		res.Add(LevelStatParam.Finished.ToString(), levelComplite);
		Analytics.CustomEvent(levelName + "Stat", res);
		Clean();
    }
    //отправить данные при исчезновении объекта
	private void OnDestroy()
	{
		Send();
	}
}
