/*
 * Bundles a Unity Coroutine handle with a warning Transform so both are kept together in one
 * value.
 */
using UnityEngine;

public struct AlertCoroutine
{
    public Coroutine coroutine;
    public Transform warning;
}
