/*
 * Spawns bullets on timers while in play mode. The player fires pairs from two spawn points at
 * playerBPS, and the left enemy fires four at once from enemyBulletSpawnL at enemyLBPS. Each
 * bullet is a prefab copy that gets a Rigidbody velocity along its spawn point's forward axis and
 * is destroyed after its lifetime.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BF_Anim_ShootController : MonoBehaviour
{
    public enum SideLayer
    {
        Left,
        Right
    }

    public BF_Anim_ShootController.SideLayer playerBulletSideLayer;

    public GameObject playerBullet;

    public GameObject enemyBullet;

    public float playerBPS = 10f;

    public float enemyLBPS = 10f;

    public float enemyRBPS = 10f;

    public float playerBulletLifeTime = 5f;

    public float enemyBulletLifeTime = 5f;

    public float bulletSpeed = 20f;

    public Transform[] playerBulletSpawn = new Transform[2];

    public Transform[] enemyBulletSpawnL = new Transform[4];

    /// <summary>
    /// timer1 counts seconds since the last player volley, and timer2 counts seconds since the last
    /// left-enemy volley.
    /// </summary>
    private float timer1;

    private float timer2;

    private float timer3;

    private void Shoot()
    {
        // Nothing spawns in edit mode, so previewing in the editor creates no bullet copies.
        if (Application.isPlaying)
        {
            timer1 += Time.deltaTime;
            timer2 += Time.deltaTime;
            // Fires once the timer reaches the interval 1/BPS, so 10 BPS gives 0.1 s. The timer
            // resets to 0 and drops any overshoot, so at 60 fps it fires roughly every sixth
            // frame. A BPS of 0 makes the interval infinite, and that side never fires.
            if (timer1 >= 1f / playerBPS)
            {
                timer1 = 0f;
                CreatePlayerBullet();
            }
            if (timer2 >= 1f / enemyLBPS)
            {
                timer2 = 0f;
                CreateEnemyBulletL();
            }
        }
    }

    private void CreatePlayerBullet()
    {
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(playerBullet);
        GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(playerBullet);
        // Both bullets go to layer 11 for Left and to layer 12 for Right.
        if (playerBulletSideLayer == BF_Anim_ShootController.SideLayer.Left)
        {
            gameObject.layer = 11;
            gameObject2.layer = 11;
        }
        else
        {
            gameObject.layer = 12;
            gameObject2.layer = 12;
        }
        gameObject.transform.position = playerBulletSpawn[0].position;
        gameObject.transform.rotation = playerBulletSpawn[0].rotation;
        gameObject2.transform.position = playerBulletSpawn[1].position;
        gameObject2.transform.rotation = playerBulletSpawn[1].rotation;
        // The bullet prefab must carry a Rigidbody, or GetComponent returns null here.
        gameObject.GetComponent<Rigidbody>().velocity = gameObject.transform.forward * bulletSpeed;
        gameObject2.GetComponent<Rigidbody>().velocity = gameObject2.transform.forward * bulletSpeed;
        // Schedules each copy's removal after playerBulletLifeTime seconds.
        UnityEngine.Object.Destroy(gameObject, playerBulletLifeTime);
        UnityEngine.Object.Destroy(gameObject2, playerBulletLifeTime);
    }

    private void CreateEnemyBulletL()
    {
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(enemyBullet);
        GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(enemyBullet);
        GameObject gameObject3 = UnityEngine.Object.Instantiate<GameObject>(enemyBullet);
        GameObject gameObject4 = UnityEngine.Object.Instantiate<GameObject>(enemyBullet);
        // Spawn points are used in index order 0 to 3, so enemyBulletSpawnL needs four assigned
        // transforms.
        gameObject.transform.position = enemyBulletSpawnL[0].position;
        gameObject.transform.rotation = enemyBulletSpawnL[0].rotation;
        gameObject2.transform.position = enemyBulletSpawnL[1].position;
        gameObject2.transform.rotation = enemyBulletSpawnL[1].rotation;
        gameObject3.transform.position = enemyBulletSpawnL[2].position;
        gameObject3.transform.rotation = enemyBulletSpawnL[2].rotation;
        gameObject4.transform.position = enemyBulletSpawnL[3].position;
        gameObject4.transform.rotation = enemyBulletSpawnL[3].rotation;
        gameObject.GetComponent<Rigidbody>().velocity = gameObject.transform.forward * bulletSpeed;
        gameObject2.GetComponent<Rigidbody>().velocity = gameObject2.transform.forward * bulletSpeed;
        gameObject3.GetComponent<Rigidbody>().velocity = gameObject3.transform.forward * bulletSpeed;
        gameObject4.GetComponent<Rigidbody>().velocity = gameObject4.transform.forward * bulletSpeed;
        UnityEngine.Object.Destroy(gameObject, enemyBulletLifeTime);
        UnityEngine.Object.Destroy(gameObject2, enemyBulletLifeTime);
        UnityEngine.Object.Destroy(gameObject3, enemyBulletLifeTime);
        UnityEngine.Object.Destroy(gameObject4, enemyBulletLifeTime);
    }

    private void Update()
    {
        Shoot();
    }
}
