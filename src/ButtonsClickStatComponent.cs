using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// //////////////////
/// счетчик нажатий кнопок
/// //////////////////
/// </summary>
public class ButtonsClickStatComponent : MonoBehaviour
{
    //кнопки
    public ButtonsClickStat.StatBtns btn;

    //добавление нажатий
    public void Click()
    {
        // Goes through the singleton, so the counter follows the scene loaded when it last ran
        // init.
        ButtonsClickStat.Instance.Click(btn);
    }
}
