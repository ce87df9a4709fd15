/*
 * Applies the volumes stored in the VolumeMemory singleton to three audio source and slider pairs
 * in Awake. Unassigned references are skipped. The properties forward reads and writes to the same
 * singleton fields, so changes made through them persist there.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeInit : MonoBehaviour {
	public AudioSource Fon_AS;
	public Slider Fon_Slider;
	
	public AudioSource Voice_AS;
	public Slider Voice_Slider;

	public AudioSource Other_AS;
	public Slider Other_Slider;

	public float Fon_volume{
		set{ GlobalSingletonBehaviour<VolumeMemory>.instance.static_Fon = value;}
		get{ return GlobalSingletonBehaviour<VolumeMemory>.instance.static_Fon;}
	} 
	public float Voice_volume{
		set{ GlobalSingletonBehaviour<VolumeMemory>.instance.static_Voice = value;}
		get{ return GlobalSingletonBehaviour<VolumeMemory>.instance.static_Voice;}
	} 
	public float Other_volume{
		set{ GlobalSingletonBehaviour<VolumeMemory>.instance.static_Other = value;}
		get{ return GlobalSingletonBehaviour<VolumeMemory>.instance.static_Other;}
	} 

	void Awake(){
		VolumeMemory VolMem = GlobalSingletonBehaviour<VolumeMemory>.instance;
		if(Fon_Slider != null){
			// Sliders run inverted from volume: a stored volume of 0.3 puts the slider at 0.7.
			Fon_Slider.value = (1.0f-VolMem.static_Fon);
		}
		if(Fon_AS != null) {Fon_AS.volume = VolMem.static_Fon;}

		if(Voice_Slider != null){
			Voice_Slider.value = (1.0f-VolMem.static_Voice);
		}
		if(Voice_AS != null) Voice_AS.volume = VolMem.static_Voice;

		if(Other_Slider != null){
			Other_Slider.value = (1.0f-VolMem.static_Other);
		}
		if(Other_AS != null) Other_AS.volume = VolMem.static_Other;




	}
}
