/*
 * Shows and hides a ring of shield pieces around a core with timed coroutines, and exposes whether
 * the core counts as closed. Closing sets the flag before the first piece reappears, while opening
 * clears it only after the last piece is gone, so hits count only when the core is fully open. It
 * registers with GameLogic for re-initialization, which shows every piece and marks the core
 * closed.
 */
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;
using DimensionDrive.Enemies.Actions;
using DimensionDrive.Enemies.EnemyActions.Data;
using System.Collections;
using System.Collections.Generic;
using ObdaRex;
using UnityEngine;

namespace DimensionDrive.Enemies.Bosses.Boss04
{
    public class Boss04Step2CoreController : TAGameObject, IInitializableObject
    {
        #region Gets and Sets
        public bool IsCoreClosed
        {
            get { return _isCoreClosed; }
            set { _isCoreClosed = value; }
        }



        #endregion 
      

        [SerializeField]
        GameObject[] _shieldElements = null;

	

        #region components
        bool _isCoreClosed = false;


        #endregion

        private void Awake()
        {
            // Initializes before registering, so the core starts closed with every piece visible.
            OnInitializeBase();

            GameLogic.Instance.RegisterInitializableObject(this);
        }
        #region public methods
     
        public void OnInitializeBase()
        {
            gameObject.SetActive(true);
            _isCoreClosed = true;

            for (int i = 0; i < _shieldElements.Length; i++)
            {
                _shieldElements[i].SetActive(true);
            }
       
        }

        #endregion
        #region core
        public void OnOpenCore()
        {
            StartCoroutine(OpenCoreAction());
        }

        private IEnumerator OpenCoreAction()
        {
            float waitTime = 0.03f;
            // Hides pieces from last to first, 0.03 s apart, so 10 pieces take about 0.3 s before
            // the core opens.
            for (int i = _shieldElements.Length - 1; i >= 0; i--)
            {
                _shieldElements[i].SetActive(false);
                yield return new WaitForSeconds(waitTime);
            }

            _isCoreClosed = false;

        }

        public void OnCloseCore()
        {
            StartCoroutine(CloseCoreAction());
        }

        private IEnumerator CloseCoreAction()
        {
            float waitTime = 0.03f;

            // Marked closed before any piece reappears, so hits stop counting as soon as closing
            // begins.
            _isCoreClosed = true;

            for (int i = 0; i < _shieldElements.Length; i++)
            {
                _shieldElements[i].SetActive(true);
                yield return new WaitForSeconds(waitTime);
            }

        }
        #endregion
    }
}
