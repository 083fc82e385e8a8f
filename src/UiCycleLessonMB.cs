/*
 * Exposes the most recently awakened instance through the static pInstance, set in Awake; Start
 * only calls the base.
 */
using UnityEngine;

public class UiCycleLessonMB : UiLessonMB
{
    private static UiCycleLessonMB    mInstance;
    public static UiCycleLessonMB pInstance
    {
        get
        {
            return mInstance;
        }
    }

    public void Awake()
    {
        mInstance = this;
    }

    public override void Start()
    {
        base.Start();
    }
}
