// Stand-in for the ad service's component on the LevelHandler object, which Score asks for a
// fullscreen interstitial through calling_admob. It shows no ad: it counts and prints the asks.
using UnityEngine;

public class AdService : MonoBehaviour
{
	public int interstitialsAsked;

	void calling_admob()
	{
		interstitialsAsked++;
		print("Interstitial asked for (the stand-in shows no ad)");
	}
}
