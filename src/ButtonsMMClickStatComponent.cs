using UnityEngine;

/// <summary>
/// //////////////////
/// счетчик нажатий кнопок главного меню
/// //////////////////
/// </summary>
public class ButtonsMMClickStatComponent : MonoBehaviour
{
    //кнопки
    public ButtonsMMClickStat.StatBtns btn;

    //добавление нажатий
    public void Click()
    {
        // Counts are lost unless ButtonsMMClickStat has a scene set from init.
        ButtonsMMClickStat.Instance.Click(btn);
    }
}
