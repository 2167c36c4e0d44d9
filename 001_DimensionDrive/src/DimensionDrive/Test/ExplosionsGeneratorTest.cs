/*
 * Test scene driver that fires explosions on a Timer started in Start with timeBetween, taking the
 * configured sites in order and wrapping back to the first. Each tick plays a sound and asks
 * ExplosionsManager for an explosion chosen by the inspector settings. With showPlayerExplosion
 * set, it uses the player explosion at playerExplosion's position. Otherwise it uses an enemy
 * explosion of the chosen size at the current site.
 */
using DimensionDrive.Audio;
using DimensionDrive.Audio.Enums;
using System;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Test
{
    public class ExplosionsGeneratorTest : TAGameObject
    {
        #region Inspector Variables
		[SerializeField]
        private GameObject[] explosionsSites;
        [SerializeField]
        private GameObject playerExplosion;
        [SerializeField]
        private EXPLOSION_SIZE explosionSize;
        [SerializeField]
        private bool showPlayerExplosion;
        #endregion

        #region Public Variables

        #endregion

        #region Private Variables
		/// <summary>
		/// Index of the next site to use; the wrap check in OnStartNextExplosion keeps it within
		/// the array.
		/// </summary>
		int position;
        #endregion

        #region Inspector Variables
        [SerializeField]
		private float timeBetween = 1;

        #endregion

        #region Public Properties

        #endregion

        #region Unity lifecycle
		// Use this for initialization
		void Start ()
		{
			StartCoroutine(new Timer(timeBetween, true, OnStartNextExplosion).Start());
		}

        #endregion

        #region Public Methods

        #endregion

        #region Private Methods
		void OnStartNextExplosion()
		{
			// Wraps before indexing. With 3 sites the order is 0, 1, 2, 0, 1, and so on.
			if(position >= explosionsSites.Length){
				position = 0;
			}
			OnAddExplosion(explosionsSites[position].transform);
			position++;
		}

        void OnAddExplosion(Transform tr)
        {
            // Player mode ignores both the site transform and explosionSize, but the site index
            // still advances.
            if (showPlayerExplosion)
            {
				DDSoundManager.Instance.PlayGamePlayerSFX(SFX_GamePlay_GamePlayer.DD_Player_Explosion);
                ExplosionsManager.Instance.AddPlayerExplosion(playerExplosion.transform.position, Quaternion.identity);
                return;
            }


            switch (explosionSize)
            {
                // TINY differs from SMALL only in its sound; both ask for the small explosion.
                case EXPLOSION_SIZE.TINY:
                    DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Tiny);
					ExplosionsManager.Instance.AddSmallExplosion(tr.position, Quaternion.identity);
                    break;
                case EXPLOSION_SIZE.SMALL:
                    DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Small);
                    ExplosionsManager.Instance.AddSmallExplosion(tr.position, Quaternion.identity);
                    break;
                case EXPLOSION_SIZE.MEDIUM:
                    DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Medium);
                    ExplosionsManager.Instance.AddMedExplosion(tr.position, Quaternion.identity);
                    break;
                case EXPLOSION_SIZE.BIG:
                    DDSoundManager.Instance.PlayGameEnemySFX(SFX_GamePlay_GameEnemy.DD_Enemy_Explosion_Big);
                    ExplosionsManager.Instance.AddBigExplosion(tr.position, Quaternion.identity);
                    break;
            }
        }
        #endregion

        #region Private Events
        #endregion

        #region INTERNAL

        /// <summary>
        /// Unity stores serialized enum fields by underlying value, so this declared order (SMALL
        /// 0, MEDIUM 1, BIG 2, TINY 3) decides what existing inspector settings mean; reordering
        /// changes them.
        /// </summary>
        [Serializable]
        enum EXPLOSION_SIZE
        {
            SMALL,
            MEDIUM,
            BIG,
            TINY
        }

        #endregion
    }
}
