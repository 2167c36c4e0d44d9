/*
 * Spawns a wave of AB enemies from pooled code and art objects, and gives each one its collision
 * wiring, its scripted actions and its despawn callback. Start builds the full name, clamps the
 * count and copies the shared enemy data before SpawnEnemies uses them. Inside the loop, each
 * spawn refills codePrefab and artPrefab through ref. The helper must run before the actions are
 * built, because it sets controlScript from the new code object.
 */
using System.Collections.Generic;
using UnityEngine;
using DimensionDrive.EnemyGeneric;
using DimensionDrive.Enemies.EnemiesData;
using DimensionDrive.Enemies.Control;
using DimensionDrive.Enemies.EnemyActions.Data;

namespace DimensionDrive.Enemies.Spawners
{
	public sealed class AB_MK_Spawner : EnemySpawnerBase
	{
		#region Variables
		
		Transform	codePrefab;
		Transform	artPrefab;
		
		Transform	initalTransform;

		DimensionDrive.Enemies.EnemiesData.AB_MK enemyData;
		DimensionDrive.Enemies.Control.AB_MK_Control controlScript;
		
		int spawnedEnemies;
		
		Coroutine coroutine;
		
		/// <summary>
		/// JSON script of actions, parsed again for every spawned enemy so each control script gets
		/// its own action dictionary bound to itself.
		/// </summary>
		[TextArea(3, 10)]
		public string jsonInput;

		#endregion
		
		void Start () 
		{
			enemyName = "AB";
			enemyFullName = enemyName + "_" + type.ToString();
			
			OnInitializeBase();

			initalTransform = transform;
			
			myTransform = transform;

			// A count of zero or below still spawns one enemy, e.g. -3 becomes 1.
			numEnemies = numEnemies < 1 ? 1 : numEnemies;

			isEnemyLeft = EnemyManager.isEnemyLeft(gameObject);

			enemyData = (DimensionDrive.Enemies.EnemiesData.AB_MK)EnemyDataManager.Instance.GetDataForEnemy(enemyFullName).ShallowCopy();
			
			OnInitializeEnemyBase();
		}

		#region Core_Methods-------------------------------------------
		protected sealed override void SpawnEnemies()
		{
			spawnedEnemies = 0;
			coroutine = null;
			
			for(int i =0; i< numEnemies; ++i)
			{
				EnemyManager.Instance.Spawn(enemyName, enemyFullName, spawnerObject.transform, ref codePrefab, ref artPrefab, false);

				OnInitSpawnedEnemy(i);
				
				Dictionary<int, List<EnemyAction>> tempActions = EnemyActionBuilder.BuildActionListFromJson(jsonInput, controlScript);

				controlScript.IsEndLevel = isEndLevel;

				controlScript.actionManager.ActionsList = tempActions;
				controlScript.actionManager.OnManagerFinished = controlScript.OnFininshActions;


				controlScript.Initialize(enemyFullName, OnDespwanEnemy, codePrefab, artPrefab);
			}
		}

		/// <summary>
		/// Binds the art object's collision relay to the new control script's handlers and records
		/// both objects in the spawner's lists.
		/// </summary>
		private void OnInitSpawnedEnemy(int enemyCount)
		{
			controlScript = codePrefab.GetComponent<DimensionDrive.Enemies.Control.AB_MK_Control>();

			artPrefab.GetComponentInChildren<EnemyCollisionControl>().Initialize(controlScript.OnPlayerBullets, OnDespwanEnemy, controlScript.OnPlayerCollision, controlScript.OnEnvCollision, codePrefab, artPrefab, null, null, null);

			codePrefabList.Add(codePrefab);
			artPrefabList.Add(artPrefab);
		}
		#endregion

	}
}
