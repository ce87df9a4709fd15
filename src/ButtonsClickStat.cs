/*
 * Counts button presses per scene and sends them as one Unity Analytics custom event. init picks a
 * set of counter keys from the loaded scene name, and Click increments only keys in that set, so
 * buttons not tracked in the current scene are ignored. Update accumulates elapsed time. Send runs
 * on pause, quit and destroy, reports only when keys exist and more than two seconds have passed,
 * then Clean resets everything; resuming from pause calls init to rebuild the keys.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// //////////////////
/// счетчик нажатий кнопок
/// //////////////////
/// </summary>
public class ButtonsClickStat : MonoSingleton<ButtonsClickStat>
{
    //кнопки
    public enum StatBtns
    {
        Sound = 0,
        HelpOn,
        HelpOff,   
        LeftRight,
        LettersPanel,
        PickLetters,
        
        PlayPause,
        Repeat,
        
        AutoOn,
        AutoOff,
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
        // Returns early while the scene is unchanged, keeping the current counts; Clean blanks
        // levelName, so the next init always rebuilds.
        if (__levelName == levelName) return;
        levelName = __levelName;

        stat = new Dictionary<string, int>(10);
        res = new Dictionary<string, object>(10);

        // Scenes other than Draw, Puzzle, Songs and names starting with F get an empty stat, so
        // Click does nothing there and Send only cleans up.
        if ("Draw" == levelName)
        {
            stat.Add(StatBtns.Sound.ToString(), 0);
            stat.Add(StatBtns.HelpOn.ToString(), 0);
            stat.Add(StatBtns.HelpOff.ToString(), 0);
            stat.Add(StatBtns.LeftRight.ToString(), 0);
            stat.Add(StatBtns.LettersPanel.ToString(), 0);
            stat.Add(StatBtns.PickLetters.ToString(), 0);
        }
        else if ("Puzzle" == levelName || "F" == levelName[0] + string.Empty)
        {
            // Reached for Puzzle or any scene whose first character is F; such scenes track only
            // Sound, HelpOn and HelpOff.
            stat.Add(StatBtns.Sound.ToString(), 0);
            stat.Add(StatBtns.HelpOn.ToString(), 0);
            stat.Add(StatBtns.HelpOff.ToString(), 0);
        }
        else if ("Songs" == levelName)
        {
            stat.Add(StatBtns.Sound.ToString(), 0);
            stat.Add(StatBtns.LeftRight.ToString(), 0);
            stat.Add(StatBtns.LettersPanel.ToString(), 0);
            stat.Add(StatBtns.PickLetters.ToString(), 0);
            stat.Add(StatBtns.AutoOn.ToString(), 0);
            stat.Add(StatBtns.AutoOff.ToString(), 0);
            stat.Add(StatBtns.PlayPause.ToString(), 0);
            stat.Add(StatBtns.Repeat.ToString(), 0);
        }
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
        // Short or untracked sessions are dropped without sending; for example, a time of 1.5
        // seconds clears the state and returns.
        if (stat.Count <= 0 || time <= 2)
        {
            Clean();
            return;
        }
        foreach (var __pair in stat)
        {
            res.Add(__pair.Key, __pair.Value);
        }
        // The event name is the scene name plus "Btns", for example "DrawBtns", with one integer
        // per tracked key.
        Analytics.CustomEvent(levelName + "Btns", res);
        Clean();
    }
	//отправить данные
	private void OnDestroy()
	{
		Send();
	}
}
