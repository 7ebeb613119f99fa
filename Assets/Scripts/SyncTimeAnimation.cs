/*
 * Holds a time in seconds and an array of Animation components set in the inspector, exposing both
 * read-only.
 */
using UnityEngine;

public class SyncTimeAnimation : MonoBehaviour
{
    [SerializeField]
    private float _timeSec;

    [SerializeField]
    private Animation[] _animations;

    public float timeSec
    {
        get { return _timeSec; }
    }

    public Animation[] animations
    {
        get { return _animations; }
    }
}
