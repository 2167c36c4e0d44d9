/*
 * Drives one teleporting SF enemy through a list of offsets. OnUpdatePosition moves the enemy and
 * plays TeleportingEnd; when that ends, OnLandAnimationEnds shows the health bar and energy ball,
 * enables the collider and fires for timeFiring seconds. OnFiringEnds hides them and plays
 * TeleportingStart. OnWaitBeforeMoving then waits speed seconds before the next move. After the
 * last offset, ordinary enemies wait to be despawned, while end-level enemies reset and loop.
 */
using UnityEngine;
using DimensionDrive.Enemies.Actions;
using DimensionDrive.EnemyGeneric;
using ObdaRex;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Enemies;

public class SF_MK_Control : EnemyControlBase {

    private RotationFire fire;
    private bool isFiring;
    private int currentPosition;
    private Animator animator;
    private EnemyAction currentAction;
    private EnemySpawnerBase.spawnerTypes type;
    private Collider sf_collider;
    private bool rotatingRight;
    private Vector3 initialPosition;
    private GameObject energyBall;

    public EnemyWeaponsManager.EnemyWeapons WeaponType {
        get;
        set;
    }

    public void Initialize(string _name, EnemySpawnerBase.spawnerTypes _type, EnemyActionManager _actionManager, DespwanEnemyArt _onDespawnEnemy, Transform artTransform, Vector2[] _positions, bool _rotatingRight) {
        InitializeArt(_name, _onDespawnEnemy, 0, artTransform);
        enemyData = EnemyDataManager.Instance.GetDataForEnemy(enemyName).ShallowCopy();
        ((SF_MK)enemyData).positions = _positions;

        EnemyState = EnemyBasicStates.ACTIVE;
        myTransform = transform;
        rotatingRight = _rotatingRight;
        type = _type;
        // Right-rotating enemies pass -1 to RotationFire, the others 1.
        fire = new RotationFire(rotatingRight ? -1 : 1, WeaponType);
        isFiring = false;
        currentPosition = 0;
        
        animator = artObjRef.GetComponent<Animator>();

        // Moves to the first offset at once, starting the teleport cycle.
        OnUpdatePosition();

        sf_collider = Utils.getChildGameObject(artObjRef.gameObject, "Mesh").GetComponent<Collider>();
        // The collider stays off except during the firing window set up in OnLandAnimationEnds.
        sf_collider.enabled = false;
        initialPosition = artObjRef.transform.position;
        GameLogic.Instance.RegisterFixedUpdatableObject(this);

        energyBall = Utils.getChildGameObject(artObjRef.gameObject, "EnergyBall");
        energyBall.SetActive(false);

        _lifeBarController.TotalLife = enemyData.shield;
        _lifeBarController.UpdateBar(enemyData.shield);

        // The health bar stays hidden until the enemy lands.
        healthBarGO.SetActive(false);

        if (IsEndLevel) {
            // Only end-level enemies listen for END_LEVEL_ENEMY_UPDATE, handled by OnEvent.
            EventManager.Instance.AddEventListener(Globals.END_LEVEL_ENEMY_UPDATE, OnEvent);
        }
    }

    private void OnDespawned() {
        base.OnDespawned();
        GameLogic.Instance.UnRegisterFixedUpdatableObject(this);
        energyBall.SetActive(true);
        healthBarGO.SetActive(true);
        LeanTween.cancel(gameObject);
        StopAllCoroutines();
    }

    public override void OnUpdate(float dt) {

        switch (EnemyState) {
            case EnemyBasicStates.ACTIVE:
                if (isFiring) {
                    OnUpdateFiring();
                }
                UpdateEnemy();
                break;
            case EnemyBasicStates.WAIT_TO_BE_DESTROYED:
                // Cancels pending firing or movement timers so no callback runs on a destroyed
                // enemy.
                StopAllCoroutines();
                DestroyEnemy();
                break;
            case EnemyBasicStates.WAIT_TO_BE_DESPAWNED:
                DespawnEnemy();
                break;
        }
    }

    private void OnWaitBeforeMoving() {
        // Unity cannot start a coroutine on an inactive object, so the wait is only scheduled
        // while active.
        if (gameObject.activeInHierarchy) {
            StartCoroutine(new Timer(((SF_MK)enemyData).speed, false, OnUpdatePosition).Start());
        }
    }

    private void OnUpdatePosition() {
        // With 3 offsets, indices 0 to 2 are applied and index 3 despawns an ordinary enemy. An
        // end-level enemy instead returns to local zero and restarts at index 0.
        if (currentPosition >= ((SF_MK)enemyData).positions.Length && !IsEndLevel) {
            EnemyState = EnemyBasicStates.WAIT_TO_BE_DESPAWNED;
        } else {
            if (currentPosition >= ((SF_MK)enemyData).positions.Length) {
                artObjRef.transform.localPosition = Vector3.zero;
                currentPosition = 0;
            }
            // Offsets add up: (1,0) then (1,0) leaves the art 2 units along X. Vector2.y maps to
            // world Z.
            artObjRef.transform.localPosition += new Vector3(((SF_MK)enemyData).positions[currentPosition].x, 0, ((SF_MK)enemyData).positions[currentPosition].y);
            currentPosition++;
            currentAction = new EnemyPlayGivenAnim(OnLandAnimationEnds, "TeleportingEnd", string.Empty, animator);
        }
    }

    private void OnLandAnimationEnds() {
        healthBarGO.SetActive(true);
        _lifeBarController.UpdateBar(enemyData.shield);
        energyBall.SetActive(true);
        sf_collider.enabled = true;
        isFiring = true;
        if (gameObject.activeInHierarchy) {
            // The firing window lasts timeFiring seconds and ends in OnFiringEnds.
            StartCoroutine(new Timer(((SF_MK)enemyData).timeFiring, false, OnFiringEnds).Start());
        }
    }

    private void OnFiringEnds() {
        healthBarGO.SetActive(false);
        energyBall.SetActive(false);
        isFiring = false;
        sf_collider.enabled = false;
        currentAction = new EnemyPlayGivenAnim(OnWaitBeforeMoving, "TeleportingStart", string.Empty, animator);
    }

    private void OnUpdateFiring() {
        // MK1 sweeps its guns between the two configured angles; other types spin continuously,
        // about down when rotating right and up otherwise.
        if (type.Equals(EnemySpawnerBase.spawnerTypes.MK1)) {
            fire.RotateFromTo(gunsList, ((SF_MK)enemyData).firingRate, ((SF_MK)enemyData).weaponRotSpeed, ((SF_MK)enemyData).rigthAngle, ((SF_MK)enemyData).leftAngle);
        } else {
            fire.RotateAndFire(gunsList, ((SF_MK)enemyData).firingRate, ((SF_MK)enemyData).weaponRotSpeed, rotatingRight ? Vector3.down : Vector3.up);
        }
    }

    /// <summary>
    /// Uses the children of the "canon" object as guns, or "canon" itself when it has none.
    /// </summary>
    public override void BuildWeapons() {
        cannon = Utils.getChildGameObject(gameObject, "canon");
        if (cannon.transform.childCount > 0) {
            foreach (Transform gun in cannon.transform) {
                gunsList.Add(gun.gameObject);
            }
        } else {
            gunsList.Add(cannon);
        }
    }
}
