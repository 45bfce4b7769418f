using UnityEngine;
/// <summary>
/// The M24 sniper gun; Score.HidingGunMethod clears Zooming when the stage is won.
/// </summary>
public class Gun : MonoBehaviour {
	public bool Zooming;
}
