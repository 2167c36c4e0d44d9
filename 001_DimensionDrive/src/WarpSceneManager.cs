/*
 * Initializes FlowControl with true when the warp scene object wakes.
 */
using DimensionDrive.Core;
using ObdaRex;
using UnityEngine;

public class WarpSceneManager : TAGameObject {

    
    void Awake()
    {
        FlowControl.Instance.Initialize(true);
       
    }
}
