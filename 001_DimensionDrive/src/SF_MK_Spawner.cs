/*
 * Spawns SF enemies. Start builds the "SF_" plus type name, forces at least one enemy and reads
 * the shared SF_MK data. SpawnEnemies finds each new art's collision control among its children
 * and wires the control's handlers. It then passes the inspector offsets, rotation direction and
 * weapon type to that enemy's control.
 */
using DimensionDrive.Enemies;
using DimensionDrive.Enemies.Actions;
using DimensionDrive.EnemyGeneric;
using UnityEngine;

public class SF_MK_Spawner : EnemySpawnerBase {

    public bool rotatingRight;
    public Vector2[] positions;
    [SerializeField]
    private EnemyWeaponsManager.EnemyWeapons WeaponType = EnemyWeaponsManager.EnemyWeapons.CircularBullet0;
    private Transform codePrefab;
    private Transform artPrefab;
    private Transform initalTransform;
    private SF_MK enemyData;
    private SF_MK_Control controlScript;

    void Start() {
        enemyName = "SF";
        enemyFullName = enemyName + "_" + type;
        OnInitializeBase();
        initalTransform = transform;
        myTransform = transform;
        // The explicit cast throws InvalidCastException if the data for this name is not an SF_MK.
        enemyData = (SF_MK)EnemyDataManager.Instance.GetDataForEnemy(enemyFullName);
        // Zero or negative counts become 1.
        numEnemies = numEnemies < 1 ? 1 : numEnemies;
        isEnemyLeft = EnemyManager.isEnemyLeft(gameObject);
        OnInitializeEnemyBase();
    }

    #region Spawn Enemies
    protected override void SpawnEnemies() {
        for (int i = 0; i < numEnemies; i++) {
            artPrefab = EnemyManager.Instance.SpawnArt(enemyFullName, spawnerObject.transform);
            OnInitSpawnedEnemy();
            // WeaponType and IsEndLevel must be set before Initialize, which builds RotationFire
            // and adds the end-level listener from them.
            controlScript.WeaponType = WeaponType;
            controlScript.IsEndLevel = isEndLevel;
            // Every spawned enemy receives the same positions array reference.
            controlScript.Initialize(enemyFullName, type, controlScript.actionManager, OnDespwanEnemyArt, artPrefab, positions, rotatingRight);
        }
    }

    private void OnInitSpawnedEnemy() {
        controlScript = artPrefab.GetComponent<SF_MK_Control>();
        // Unlike the TU and TP spawners, this one searches children for the collision control and
        // passes an environment collision handler.
        artPrefab.GetComponentInChildren<EnemyCollisionControl>().Initialize(controlScript.OnPlayerBullets, OnDespwanEnemy, controlScript.OnPlayerCollision, controlScript.OnEnvCollision, codePrefab, artPrefab, null, null, null);
        artPrefabList.Add(artPrefab);
    }

    #endregion

}
