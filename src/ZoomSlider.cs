/*
 * Sets ZoomIndex on the current gun of the Player-tagged object to the slider value, truncated to
 * an int.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZoomSlider : MonoBehaviour 
{
    public Slider slider;
    
  public void AdjustZoom () 
  {
      GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ZoomIndex = (int)slider.value;
  }
}
