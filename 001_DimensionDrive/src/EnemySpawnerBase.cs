/*
 * A scene spawner that releases enemies the first time a qualifying collider leaves its trigger,
 * in the difficulty modes it includes. Spawning positions the spawner object, parents it to a
 * non-scrolling hang unless static, and lets the subclass create enemies into the code and art
 * lists. Initialisation brings the spawner object back, despawns any listed enemies and re-arms
 * spawning.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class EnemySpawnerBase : ObdaRex.TAGameObject
{
	#region Members

	public enum spawnerTypes { MK1, MK2, MK3 }

	/// <summary>
	/// Bit flags edited through the BitMask attribute; all four modes are included by default.
	/// </summary>
	[DimensionDrive.Core.BitMask(typeof(DimensionDrive.Core.Configuration.GameSettings.DIFFICULTY_MODES))]
	public DimensionDrive.Core.Configuration.GameSettings.DIFFICULTY_MODES modesIncluded = DimensionDrive.Core.Configuration.GameSettings.DIFFICULTY_MODES.EASY | DimensionDrive.Core.Configuration.GameSettings.DIFFICULTY_MODES.NORMAL | DimensionDrive.Core.Configuration.GameSettings.DIFFICULTY_MODES.HARD | DimensionDrive.Core.Configuration.GameSettings.DIFFICULTY_MODES.IMPOSSIBLE;
	protected List<Dictionary<int, List<EnemyAction>>> enemyActions;
	protected LeanTweenPath path;
    protected List<Transform> codePrefabList;
    protected List<Transform> artPrefabList;
    protected string enemyName, enemyFullName;
    /// <summary>
    /// Picks NoScrollLeft over NoScrollRight when spawning; it stays false unless a subclass sets
    /// it.
    /// </summary>
    protected bool isEnemyLeft = false;
	private bool isEnemySpawned = false;

	public spawnerTypes type;
	public bool isStatic = false;
	public float spawnVerticalPos = 0f;
	public GameObject spawnerObject;
	public int numEnemies = 0;
	public float spawnRate = 0f;
	public bool isEndLevel = false;

	#endregion

	// FUNCTIONS.......................................................
	protected abstract void SpawnEnemies();

	#region "API"

	public void OnInitializeBase()
	{
		/* Move the spawnerObject GO into the hang */ spawnerObject.transform.parent = transform;
		/* Move the spawnerObject GO into the middle of the Spawner */ spawnerObject.transform.localPosition = Vector3.zero;
		// Names containing AS, AF or AB are handled as code-plus-art enemies; any other name as
		// art only.
		if (enemyName.Contains("AS") || enemyName.Contains("AF") || enemyName.Contains("AB")) OnInitPrefabsList();
		else OnInitArtPrefabsList();
		isEnemySpawned = false;
	}

	public void OnInitializeEnemyBase()
	{
		/* Move the spawnerObject GO into the spawner hang */ spawnerObject.transform.parent = transform;
		/* Move the spawnerObject GO into the middle of the Spawner */ spawnerObject.transform.localPosition = Vector3.zero;
		OnInitArtPrefabsList(); isEnemySpawned = false;
	}

	/// <summary>
	/// Zero or negative counts report one enemy, e.g. 0 gives 1 and 5 gives 5.
	/// </summary>
	public int GetNumEnemies() { return numEnemies <= 0 ? 1 : numEnemies; }

	void OnInitArtPrefabsList()
	{
		if (artPrefabList == null) artPrefabList = new List<Transform>();
		for (int i = 0; i < artPrefabList.Count; i++)
		{
			var controlBase = artPrefabList[i].GetComponent<EnemyControlBase>();
			// Each enemy's control state is reset and its queued actions cancelled before its art
			// is despawned.
			if (controlBase != null) { controlBase.OnReset(); controlBase.actionManager.OnCancelAllActions(); }
			EnemyManager.Instance.DeSpawnArt(enemyFullName, artPrefabList[i]);
		}
		if (codePrefabList != null) codePrefabList.Clear();
		if (artPrefabList != null) artPrefabList.Clear();
	}

	void OnInitPrefabsList()
	{
		if (codePrefabList == null) codePrefabList = new List<Transform>();
		if (artPrefabList == null) artPrefabList = new List<Transform>();
		// Both lists are walked by one index, so they must match in length and order.
		for (int i = 0; i < codePrefabList.Count; i++)
		{
            EnemyControlBase controlBase = codePrefabList[i].GetComponentInChildren<EnemyControlBase>();
			if (controlBase != null) { controlBase.OnReset(); controlBase.actionManager.OnCancelAllActions(); }
			EnemyManager.Instance.DeSpawn(enemyName, enemyFullName, codePrefabList[i], artPrefabList[i]);
		}
		codePrefabList.Clear();
		artPrefabList.Clear();
	}
	#endregion
	#region Collisions

	protected void OnDespwanEnemy(Transform codeTransform, Transform artTransform)
	{
        if (isEndLevel) ObdaRex.EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.PLAYER_KILL_END_LEVEL_ENEMY));
        EnemyManager.Instance.DeSpawn(enemyName, enemyFullName, codeTransform, artTransform);
        codePrefabList.Remove(codeTransform);
        artPrefabList.Remove(artTransform);
        // The spawner object returns under this spawner only after the last enemy leaves both
        // lists.
        if (codePrefabList.Count == 0 && artPrefabList.Count == 0)
            spawnerObject.transform.parent = gameObject.transform;
	}

	protected void OnDespwanEnemyArt(Transform artTransform)
	{
        if (isEndLevel) ObdaRex.EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.PLAYER_KILL_END_LEVEL_ENEMY));

        EnemyManager.Instance.DeSpawnArt(enemyFullName, artTransform);
        artPrefabList.Remove(artTransform);
		if (artPrefabList.Count == 0) spawnerObject.transform.parent = gameObject.transform;
	}

	void OnTriggerExit(Collider other)
	{
		// Needs player one running, a collider tagged Colliders whose name contains neither Bottom
		// nor DisableWeapons, no earlier spawn, and an enabled difficulty mode.
		if (GameCore.Instance.player1.PlayingState == DimensionDrive.Core.GameLogic.GameLogic.PLAYING_STATE.RUNNING && other.tag == "Colliders" && !isEnemySpawned && DimensionDrive.Core.Configuration.GameSettings.Instance.isGameModeEnabled(modesIncluded) && !other.name.Contains("Bottom") && !other.name.Contains("DisableWeapons"))
		{
			// Set before spawning, so further exits are ignored until an initialisation clears it.
			isEnemySpawned = true;
			// A non-zero offset moves the spawner object that far along world Z; otherwise it
			// snaps to this spawner's position.
			if (spawnVerticalPos != 0) spawnerObject.transform.Translate(0f, 0f, spawnVerticalPos, Space.World);
			else spawnerObject.transform.position = this.transform.position;
			// Spawn errors are logged and swallowed, and the spawned flag stays set.
			try
			{ OnSpawn(); }
			catch { Debug.Log("Error while Spawning"); }

		}
	}

	protected void OnSpawn()
	{
		// Parent to the cameras hang and spawn objects
		if (!isStatic) spawnerObject.transform.parent = (isEnemyLeft ? EnemyManager.Instance.NoScrollLeft : EnemyManager.Instance.NoScrollRight).transform;
		SpawnEnemies();
	}
	#endregion
}
