using UnityEngine;

/// <summary>
/// Scales this object uniformly so a panel of panelWidth by panelHeigth fits the main orthographic
/// camera view, clamped to mixScale..maxScale.
/// </summary>
public class SetBigPanelSize : MonoBehaviour {
	[Header("Set size at:")]
	// при пробуждении ( может не работать ссылка на камеру, тогда используется старый размер панели)
	public bool atAwake = false;
	// просчитывает при запуске (может не работать ссылка на камеру, тогда используется старый размер панели)
	public bool atStart = false;
	// просчитывает при первом Апдейте (срабатывает после атВейка и Старта, если они активны)
	public bool atFirstUpdate = false;
	// просчитывает с задержкой
	public bool withDelay = false;
	// задержка (СЕКУНД!)
	[Range(0F,10F)]
	public float delay;
	private float time;
	[Header("Size parametrs:")]
	[Range(10F,3000F)]
	// Ширина панели
	public float panelWidth = 700.0f;
	[Range(10F,3000F)]
	// Высота панели
	public float panelHeigth = 900.0f;
	[Range(0.1F,2F)]
	// Минимальное сжатие
	public float mixScale = 0.5F;
	[Range(0.1F,2F)]
	// максимальное сжатие
	public float maxScale = 1.2F;

	// хранилища значений камеры
	private float CamX = -1.0f;
	private float CamY = -1.0f;
	private float CamA = -1.0f;

	void Awake () {
		if(atAwake) SetPanelSize();
	}

	void Start () {
		if(atStart) SetPanelSize();
		if(withDelay) {
			time = delay;
		} else if(!atFirstUpdate) {
			// With neither a delay nor a first-update pass there is nothing left to do, so the
			// component removes itself after Start.
			DestroyObject(this);
		}
	}
	void Update () {
		if(atFirstUpdate) SetPanelSize();
		if(withDelay) {
			time = time - Time.deltaTime;
			// Once the delay has run out, the size is recomputed every frame until the component
			// is removed.
			if(time <= 0) {
				SetPanelSize();
			}
		} else {
			DestroyObject(this);
		}
	}
	// Определяем размер камеры. Значения камеры запоминаются при первом вызове
	public void SetPanelSize () {
		// Получаем размер камеры
		// Камера высота
		if( CamY < 1) CamY = Camera.main.orthographicSize;
		// Камера аспект 
		if( CamA < 1) CamA = Camera.main.aspect;
		// Камера Ширина 
		if( CamX < 1) CamX = CamY * CamA;
		// Вычисляем коэффицинт сжатия
		float WidthScale  = CamX * 2 / panelWidth;
		float HeigthScale = CamY * 2 / panelHeigth;
		float Scale = Mathf.Clamp(((WidthScale<HeigthScale))?WidthScale:HeigthScale,mixScale,maxScale);
		this.transform.localScale = new Vector3(Scale,Scale,transform.localScale.z);
	}
}
