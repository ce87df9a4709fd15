/// <summary>
/// Класс настроек для отображения реайм показа.
/// </summary>
[System.Serializable]
public class CounterAdsSettings
{
	/// <summary>
	/// Включена ли доска 1.
	/// </summary>
	public bool EnableBoard1;
	
	/// <summary>
	/// Включена ли доска 2.
	/// </summary>
	public bool EnableBoard2;
	
	/// <summary>
	/// Включена ли доска 3.
	/// </summary>
	public bool EnableBoard3;
	
	/// <summary>
	/// Частота показов на доске 1.
	/// </summary>
	public int Board1ChangeFrequency = 2;
	
	/// <summary>
	/// Частота показов на доске 2.
	/// </summary>
	public int Board2ChangeFrequency = 2;
	
	/// <summary>
	/// Частота показов на доске 3.
	/// </summary>
	public int Board3ChangeFrequency = 2;
	
	/// <summary>
	/// Объекты, показываемые на 1 доске.
	/// </summary>
	public string[] Board1Ads;
	
	/// <summary>
	/// Объекты, показываемые на 2 доске.
	/// </summary>
	public string[] Board2Ads;

    /// <summary>
    /// Объекты, показываемые на 3 доске.
    /// </summary>
    public string[] Board3Ads;
}
