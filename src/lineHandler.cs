using UnityEngine;
/// <summary>
/// The shot on a soldier's fire point: Mode2EnemyAI turns it on while the soldier fires and off
/// again when it runs on.
/// </summary>
public class lineHandler : MonoBehaviour {
}
