/*
 * Lazily created global holder for the background cameras' transform, which LevelLoader clears and
 * refills on each level load.
 */
using UnityEngine;

public class LevelElements
{
    public Transform BackgroundsCams;

    public static LevelElements Instance
    {
        get { return Nested.instance; }
    }


    public void Reset()
    {
        BackgroundsCams = null;
    }


    private class Nested
    {
        internal static readonly LevelElements instance = new LevelElements();
    }
}
