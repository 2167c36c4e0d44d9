/*
 * Turns on only the level numbered activeLevel, counting from 1, and turns off every other level.
 * The apply flag runs once; permaApply runs on every frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GameArtControl : MonoBehaviour
{
	public bool apply;
	public bool permaApply;
	public int activeLevel;
	public GameObject[] levels;

	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (!apply && !permaApply)
		{
			return;
		}

		for (int i = 0; i < levels.Length; i++)
		{
			if (levels[i] == null)
				continue;

			if (activeLevel - 1 != i)
			{
				levels[i].SetActive(false);
			}
			else
			{
				levels[i].SetActive(true);
			}
		}
		apply = false;
	}
}
