using UnityEngine;

/// <summary>
/// Puts the level's fish and garbage in the water and counts what is left to catch.
/// </summary>
public class FishSpawner : MonoBehaviour
{
	public static FishSpawner Instance;

	public GameObject[] prefabs;
	public int currentFishes;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		foreach (var prefab in prefabs)
		{
			Instantiate(prefab);
			currentFishes++;
		}
	}
}
