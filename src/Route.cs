using UnityEngine;

/// <summary>
/// The routes of one endless-mode stand: two route starts, then the lake.
/// </summary>
public class Route : MonoBehaviour
{
	public GameObject[] positions;
}
