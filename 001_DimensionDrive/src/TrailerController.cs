using DimensionDrive.UI.HUD;
using UnityEngine;

public class TrailerController : MonoBehaviour
{
    [SerializeField]
    private float _minTimeValue = 0.1f;

    [SerializeField]
    private float _maxTimeValue = 1.9f;

    [SerializeField]
    private float _decreaseSpeed = 0.01f;

    [SerializeField]
    private float _increaseSpeed = 0.01f;

    /// <summary>
    /// Step sizes captured in Start so OnResetValues can restore them.
    /// </summary>
    private float _defIncSpeed;
    private float _defDecSpeed;

    enum STATES
    {
        NONE,
        DECREASING,
        INCREASING,
    }

    HUDController _hudController;
    private STATES _state;

    #region UNITY_METHODS
    // Use this for initialization
    void Start ()
    {
        _defDecSpeed = _decreaseSpeed;
        _defIncSpeed = _increaseSpeed;

        _state = STATES.NONE;
    }
	
	// Update is called once per frame
	void Update () {

        // The lookup is retried each frame until it succeeds. If there is no HUD object, the
        // chained call throws, the empty catch swallows it, and the field stays null.
        try
        {
            if (_hudController == null)
            {
                _hudController = GameObject.Find("HUD").GetComponentInChildren<HUDController>();
            }
        }
        catch
        {
            
        }
        if (Input.GetKey(KeyCode.F2))
	    {
	        OnDecreaseTime();
	    }
	    else if (Input.GetKey(KeyCode.F3))
	    {
	        OnIncreaseTime();
	    }
	    else if (Input.GetKey(KeyCode.F4))
	    {
	        Time.timeScale = 1;
	    }
	    else if (Input.GetKey(KeyCode.F5))
	    {
	        _state = STATES.DECREASING;
	    }
	    else if (Input.GetKey(KeyCode.F6))
	    {
	        _state = STATES.INCREASING;
	    }
	    else if (Input.GetKey(KeyCode.F7))
	    {
	        OnResetValues();
	    }
        
        else if (Input.GetKey(KeyCode.Alpha1))
	    {
	        _hudController.OnHideHUDElements(true);
	    }
	    else if (Input.GetKey(KeyCode.Alpha2))
	    {
	        _hudController.OnShowHUDElements();
	    }
	    else if (Input.GetKey(KeyCode.I))
	    {
	        OnChangeGodMode(true);
	    }
	    else if (Input.GetKey(KeyCode.U))
	    {
	        OnChangeGodMode(false);
	    }

	    // The ramp runs whether or not a key is held, one step per frame.
	    if (_state == STATES.NONE)
        {
            return;
        }

        if (_state == STATES.DECREASING)
        {
            OnDecreaseSpeed();    
        }
        else
        {
            OnIncreaseSpeed();
        }
        
    }
    #endregion

    #region Public Methods

    #endregion

    #region Private Methods
    private void OnDecreaseSpeed()
    {
        // The check comes before the subtraction, so the last step can pass the minimum. With a
        // step of 0.01, a scale of 0.105 becomes 0.095 before the state returns to NONE.
        if (Time.timeScale > _minTimeValue)
        {
            Time.timeScale -= _decreaseSpeed;
        }
        else
        {
            _state = STATES.NONE;
        }
    }

    private void OnIncreaseSpeed()
    {
        // The upward ramp stops at 1, not at _maxTimeValue, and can overshoot 1 by up to one step.
        if (Time.timeScale < 1)
        {
            Time.timeScale += _increaseSpeed;
        }
        else
        {
            _state = STATES.NONE;
        }
    }

    private void OnChangeGodMode(bool isGodModeEnabled)
    {
        GameCore.Instance.player1.IsGoodModeEnabled = isGodModeEnabled;
        GameCore.Instance.player2.IsGoodModeEnabled = isGodModeEnabled;
    }

    private void OnResetValues()
    {
        _decreaseSpeed = _defDecSpeed;
        _increaseSpeed = _defIncSpeed;
    }

    private void OnDecreaseTime()
    {
        if (Time.timeScale > _minTimeValue)
        {
            Time.timeScale -= _decreaseSpeed;
        }
    }

    private void OnIncreaseTime()
    {
        // Held F3 adds one step per frame while below _maxTimeValue. With the defaults, 1.0 rises
        // by 0.01 per frame to about 1.9.
        if (Time.timeScale < _maxTimeValue)
        {
            Time.timeScale += _increaseSpeed;
        }
    }
    #endregion
}
