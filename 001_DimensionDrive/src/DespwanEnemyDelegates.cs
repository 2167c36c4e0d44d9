/// <summary>
/// Two separate delegate types with the same signature, each taking a code transform and an art
/// transform; C# will not convert one into the other implicitly.
/// </summary>
public delegate void OnDeSpwanEnemy(UnityEngine.Transform _code, UnityEngine.Transform _art);

public delegate void OnDespwanEnemy(UnityEngine.Transform _code, UnityEngine.Transform _art);
