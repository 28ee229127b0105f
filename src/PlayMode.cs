/*
 * Declares a two-value enum choosing between Linear and Catmull play modes.
 */
using UnityEngine;

public enum PlayMode
{
    Linear,
    Catmull
}
