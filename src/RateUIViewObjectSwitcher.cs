using UnityEngine;
using System.Collections.Generic;
using FullInspector;

/// <summary>
/// Класс смены объектов с отображением rate ui по полученым настройкам
/// ВНИМАНИЕ. используется фреймворк FULL INSPECTOR
/// </summary>
public class RateUIViewObjectSwitcher : MonoBehaviour
{
	///<summary>Пары типа отображения и объекта: тип - GameObject</summary>
	public ObjectPairs pairs;
	/// <summary>
	/// The mode is read once at Start, so a later update does not switch objects until the scene
	/// loads again. Objects for every other mode are deactivated, and null entries are skipped.
	/// </summary>
	void Start()
	{
		//включаем только тот объект, который нужен
		if (pairs.dictionary == null) return;//на случай, если пары не настроены в инспекторе

		foreach (var viewMode in pairs.dictionary.Keys)
		{
			if (pairs.dictionary[viewMode] != null)
			{
				pairs.dictionary[viewMode].SetActive(viewMode == RateUIViewModeLoader.mode);
			}
		}
	}
	///<summary>Класс пар типа отображения и объекта</summary>
	[System.Serializable]
	public class ObjectPairs : BaseObject
	{
		public Dictionary<RateUIViewModeLoader.ViewMode, GameObject> dictionary;
	}
}
