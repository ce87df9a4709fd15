using System.Collections.Generic;
using FullInspector;

using UnityEngine;

/// <summary>
/// Оболочка для поддержки сериализации.
/// </summary>
[System.Serializable]
public class ObjectPairsT : fiValue<Dictionary<string, GameObject>>
{
}

/// <summary>
/// Скрипт для включения объекта в зависимости от сервера.
/// </summary>
public class AdShowObjectSwitcher : MonoBehaviour
{
    /// <summary>
    /// Перечисление отвечающее за в`ид рекламы.
    /// </summary>
    public enum BoardEnum
    {
        /// <summary>
        /// Главное меню игры.
        /// </summary>
        Board_1 = 1,

        /// <summary>
        /// Баннер, отображающийся в конце уровня.
        /// </summary>
        Board_2 = 2,

        /// <summary>
        /// Полноэкранная реклама, появляющиеся на завершении уровня
        /// </summary>
        Board_3 = 3,
    }

    /// <summary>
    /// Тип рекламы.
    /// </summary>
    public BoardEnum Board = BoardEnum.Board_1;

    /// <summary>
    /// Включить ли на объекте расчет показов.
    /// </summary>
    public bool IncCount = false;

    /// <summary>
    /// Сопоставление типов рекламных объектов и объектов из сцены.
    /// </summary>
    public ObjectPairsT Pairs;

    /// <summary>
    /// Unity Event
    /// </summary>
    private void OnEnable()
    {
        // With no dictionary assigned nothing is switched on; objects are never switched off here,
        // so each one starts from its scene state.
        if (Pairs.Value == null)
        {
            return;
        }

        // A disabled board, or one with an empty ad list, leaves every mapped object untouched.
        if (CounterAdsLoader.IsAdBoardEnabled((int)Board))
        {
            string currentAd = CounterAdsLoader.GetCurrentAd((int)Board);
            // Several keys may map to objects, but only the one equal to the current ad name is
            // activated, so the counter rises at most once per enable.
            foreach (string key in Pairs.Value.Keys) 
            {
                if (Pairs.Value[key] != null && key == currentAd)
                {
                    Pairs.Value[key].SetActive(true);
                    // Leave IncCount off when a CounterAdsCallsInc on the same board already
                    // counts the showing, or one showing counts twice.
                    if (IncCount)
                    {
                        CounterAdsLoader.IncCurrentAdCallsNum((int)Board);
                    }
                }
            }
        }
    }
}
