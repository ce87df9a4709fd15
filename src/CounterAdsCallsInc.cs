using UnityEngine;

/// <summary>
/// Скрипт увеличивающий внутренний счетчик.
/// </summary>
public class CounterAdsCallsInc : MonoBehaviour
{
	/// <summary>
	/// Перечисление отвечающее в каком жизненном цикле следует увеличивать внутренний счетчик
	/// </summary>
	public enum IncOnEnum
	{
		/// <summary>
		/// На Start.
		/// </summary>
		OnStart,
		
		/// <summary>
		/// На OnEnable.
		/// </summary>
		OnEnable,
		
		/// <summary>
		/// На OnDisable.
		/// </summary>
		OnDisable,
		
		/// <summary>
		/// На OnDestroy.
		/// </summary>
		OnDestroy,
	}
	
	/// <summary>
	/// В каком жизненном цикле следует увеличивать внутренний счетчик
	/// </summary>
	public IncOnEnum IncOn;
	
	/// <summary>
	/// Тип рекламы.
	/// </summary>
	public AdShowObjectSwitcher.BoardEnum Board = AdShowObjectSwitcher.BoardEnum.Board_1;
	
	/// <summary>
	/// Unity Event
	/// </summary>
	private void Start() 
	{
		// Exactly one of the four lifecycle hooks counts, chosen by IncOn, so each showing adds
		// one call to the board.
		if (IncOn == IncOnEnum.OnStart) 
		{
			CounterAdsLoader.IncCurrentAdCallsNum((int) Board);
		}
	}
	
	/// <summary>
	/// Unity Event
	/// </summary>
	private void OnEnable()
	{
		if (IncOn == IncOnEnum.OnEnable) 
		{
			CounterAdsLoader.IncCurrentAdCallsNum((int) Board);
		}		
	}
	
	/// <summary>
	/// Unity Event
	/// </summary>
	private void OnDisable()
	{
		// OnDisable also runs right before OnDestroy when the object is destroyed, so the two
		// choices fire at almost the same moment.
		if (IncOn == IncOnEnum.OnDisable) 
		{
			CounterAdsLoader.IncCurrentAdCallsNum((int) Board);
		}
	}
	
	/// <summary>
	/// Unity Event
	/// </summary>
	private void OnDestroy()
	{		
		if (IncOn == IncOnEnum.OnDestroy) 
		{
			CounterAdsLoader.IncCurrentAdCallsNum((int) Board);
		}
	}
}
