using System;
using System.Collections.Generic;
using UnityEngine;
using ObdaRex;

namespace DimensionDrive.Weapons.Enemies.EnemyWeaponsControl
{
    /// <summary>
    /// Template script for determining collisions on bullets.
    /// </summary>
    public class BulletColControl:TAGameObject
    {
        /// <summary>
        /// Routes trigger events to callbacks keyed by the other collider's layer, with optional
        /// name exclusions per layer.
        /// </summary>
        public BulletColControl() : base()
        {
        }

        private Dictionary<int, Action> _triggerExitList;
        private Dictionary<int, Action> _triggerEnterList;
        private Dictionary<int, List<string>> _triggerEnterExclusionList;
        private Dictionary<int, Action<string>> _triggerEnterWithParamList;
        private Dictionary<int, Action> _triggerStayList;

        public void SetIsActive(bool activeStatus)
        {
            isActive = activeStatus;
        }

        /// <summary>
        /// Dictionaries are created in Awake, so callbacks must not be added before Awake has run.
        /// </summary>
        void Awake()
        {
            _triggerEnterExclusionList = new Dictionary<int, List<string>>();
            _triggerExitList = new Dictionary<int, Action>();
            _triggerEnterList = new Dictionary<int, Action>();
            _triggerStayList = new Dictionary<int, Action>();
            _triggerEnterWithParamList = new Dictionary<int, Action<string>>();
        }

        /// <summary>
        /// Repeated names are added again; duplicates do not change the Contains check.
        /// </summary>
        public void AddOnCollisionEnterExceptions(int layer, string objName)
        {
            if (_triggerEnterExclusionList.ContainsKey(layer))
            {
                _triggerEnterExclusionList[layer].Add(objName);
            }
            else
            {
                _triggerEnterExclusionList.Add(layer, new List<string> { objName });
            }
        }

        /// <summary>
        /// Adds a callback functon when the collisions happens.
        /// </summary>
        /// <param name="layer">on this collider layer</param>
        /// <param name="callback">call this function if the collision happens</param>
        public void AddOnCollisionEnterCallback(int layer, Action callback)
        {
            // One callback per layer; registering again replaces the previous one.
            if (_triggerEnterList.ContainsKey(layer))
            {
                _triggerEnterList[layer] = callback;
            }
            else
            {
                _triggerEnterList.Add(layer, callback);
            }
        }

        /// <summary>
        /// Adds a callback functon when the collisions happens.
        /// </summary>
        /// <param name="layer">on this collider layer</param>
        /// <param name="callback">call this function if the collision happens</param>
        public void AddOnCollisionEnterWithParamsCallback(int layer, Action<string> callback)
        {
            if (_triggerEnterWithParamList.ContainsKey(layer))
            {
                _triggerEnterWithParamList[layer] = callback;
            }
            else
            {
                _triggerEnterWithParamList.Add(layer, callback);
            }
        }

        /// <summary>
        /// Adds a calback function when the collision happens.
        /// </summary>
        /// <param name="layer">on this collider layer</param>
        /// <param name="callback">call this function if the collision happens</param>
        public void AddOnCollisionStayCallback(int layer, Action callback)
        {
            if (_triggerStayList.ContainsKey(layer))
            {
                _triggerStayList[layer] = callback;
            }
            else
            {
                _triggerStayList.Add(layer, callback);
            }
        }

        /// <summary>
        /// Adds a callback function when the collisions happens.
        /// </summary>
        /// <param name="layer">on this collider layer</param>
        /// <param name="callback">call this function if the collision happens</param>
        public void AddOnCollisionExitCallback(int layer, Action callback)
        {
            if (_triggerExitList.ContainsKey(layer))
            {
                _triggerExitList[layer] = callback;
            }
            else
            {
                _triggerExitList.Add(layer, callback);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // A layer needs an exclusion entry as well as a callback to fire; a layer with a
            // callback but no exclusion list never fires.
            if ( _triggerEnterList.Count > 0 && _triggerEnterList.ContainsKey(other.gameObject.layer)
                    && _triggerEnterExclusionList.ContainsKey(other.gameObject.layer) 
                    && !_triggerEnterExclusionList[other.gameObject.layer].Contains(other.gameObject.name))
            {
                _triggerEnterList[other.gameObject.layer].Invoke();
            }

            if (  _triggerEnterWithParamList.Count> 0)
            {
                if ( _triggerEnterWithParamList.ContainsKey(other.gameObject.layer)
                     && _triggerEnterExclusionList.ContainsKey(other.gameObject.layer)
                     && !_triggerEnterExclusionList[other.gameObject.layer].Contains(
                         other.gameObject.name))
                {
                    // Passes the name of the collider's grandparent, so the other object must have
                    // at least two parent levels.
                    _triggerEnterWithParamList[other.gameObject.layer].Invoke(other.transform.parent.parent.name);
                }
                // Any enter event deactivates this object when parameter callbacks exist, even if
                // no callback matched.
                isActive = false;
                return;
            }
        }

        private void OnTriggerStay(Collider other)
        {
            // Stay callbacks fire at most once until SetIsActive(true) is called again.
            if ( !isActive || _triggerStayList.Count == 0)
            {
                return;
            }


            if (_triggerStayList.ContainsKey(other.gameObject.layer))
            {
                _triggerStayList[other.gameObject.layer].Invoke();
                isActive = false;
            }
        }


        /// <summary>
        /// Called when the collider with THIS object has exit with other collider.
        /// </summary>
        /// <param name="other">The other collider</param>
        private void OnTriggerExit(Collider other)
        {
            // Exit callbacks ignore isActive and fire on every matching exit.
            if (_triggerExitList.ContainsKey(other.gameObject.layer))
            {
                _triggerExitList[other.gameObject.layer].Invoke();
                isActive = false;
            }
        }
    }
}
