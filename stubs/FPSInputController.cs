// Stand-in for the engine's standard first-person controller script on the Player: it reads no
// input here. Score.HidingGunMethod turns it off when the stage is won.
using UnityEngine;

public class FPSInputController : MonoBehaviour { }
