/*
 * Pools ejected shell casings: SpawnShell reuses a stored shell or creates one under a shared
 * container, and each shell hands itself back through StoreShell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShellController_CS : MonoBehaviour
{
    [SerializeField] private Shell_CS _shellPref;
    private Transform _shellsContainer;
    private Stack<Shell_CS> _shells = new Stack<Shell_CS>();

    private void Awake()
    {
        _shellsContainer = new GameObject("ShellsContainer").transform;
    }

    public void SpawnShell(Vector3 position)
    {
        Shell_CS shell = null;
        if (_shells.Count > 0)
        {
            shell = _shells.Pop();
            shell.gameObject.SetActive(true);
        }
        else
        {
            shell = Instantiate(_shellPref, _shellsContainer);
            // Only new shells need the back-reference; reused ones keep it from their first spawn.
            shell.Set(this);

            shell.transform.position = position;
            shell.gameObject.SetActive(true);
        }
        shell.transform.position = position;
    }

    public void StoreShell(Shell_CS shell)
    {
        _shells.Push(shell);
    }
}
