/*
 * Test firing driver. Start copies the inspector cannon array into a list and creates a BasicFire
 * for the chosen enemy weapon type. Update then calls FireSimple with that list and fireRate every
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireTest : MonoBehaviour
{
    [SerializeField]
    private EnemyWeaponsManager.EnemyWeapons weaponType;

    [SerializeField]
    private float fireRate = 0;

    [SerializeField]
    private GameObject[] cannons;

    private BasicFire _fire;
    private List<GameObject> _cannonsList;

    // Use this for initialization
    private void Start()
    {
        _fire = new BasicFire(weaponType);
        _cannonsList = new List<GameObject>();
        for (int i = 0; i < cannons.Length; i++)
        {
            _cannonsList.Add(cannons[i]);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        _fire.FireSimple(_cannonsList,fireRate,0);
    }
}
