/*
 * Counts main-menu button presses and reports them as one Unity Analytics event. Unlike the
 * per-scene counter, init registers the same seven keys, one per StatBtns value, in any scene, and
 * rebuilds only when the loaded scene name differs from the stored one. Time from Update gates
 * Send, which runs on pause, quit or destroy, sends when more than two seconds have passed and
 * then clears the state. Resuming runs init again, because Clean blanked levelName.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// //////////////////
/// счетчик нажатий кнопок
/// //////////////////
/// </summary>
public class ButtonsMMClickStat : MonoSingleton<ButtonsMMClickStat>
{
    //кнопки
    public enum StatBtns
    {
        Sound = 0,
        Draw,
        Puzzle,
        FaS,
        Songs,
        Info,
        Buy,
    }
    public Dictionary<string, int> stat;
    public Dictionary<string, object> res;
    //подстчет времени
    private float time = 0;
    private string levelName = string.Empty;
    //первый запуск, проверка на уровни
    private void Awake()
    {
        init();
    }
    //инициализация
    private void init()
    {
        string __levelName = Application.loadedLevelName;
        if (__levelName == levelName) return;
        levelName = __levelName;

        stat = new Dictionary<string, int>(10);
        res = new Dictionary<string, object>(10);

		stat.Add(StatBtns.Sound.ToString(), 0);
		stat.Add(StatBtns.Info.ToString(), 0);
		stat.Add(StatBtns.Buy.ToString(), 0);
		stat.Add(StatBtns.Songs.ToString(), 0);
		stat.Add(StatBtns.Draw.ToString(), 0);
		stat.Add(StatBtns.Puzzle.ToString(), 0);
		stat.Add(StatBtns.FaS.ToString(), 0);

    }
    //чистильщик ресурса
    public void Clean()
    {        
        stat.Clear();
        res.Clear();
        levelName = string.Empty;
        time = 0;
    }
    //обновление
    private void Update()
    {
        time += Time.deltaTime;
    }
    //добавление нажатий
    public void Click(StatBtns _btn)
    {
        if (stat.ContainsKey(_btn.ToString()))
        {
            stat[_btn.ToString()]++;
        }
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
        // init always adds seven keys, so stat is empty only after Clean; a second Send without a
        // resume in between, such as pause followed by destroy, finds it empty and skips.
        if (stat.Count <= 0 || time <= 2)
        {
            Clean();
            return;
        }
        foreach (var __pair in stat)
        {
            res.Add(__pair.Key, __pair.Value);
        }
        Analytics.CustomEvent(levelName + "Btns", res);
        Clean();
    }
	//отправить данные
	private void OnDestroy()
	{
		Send();
	}
}
