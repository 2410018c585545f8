/*
 * A singleton that puts a marker at the screen edge for targets that are off screen. Each renderer
 * gets at most one entry, holding a blinking marker and the coroutine that pins the marker inside
 * the screen bounds. When the renderer becomes visible, the entry and marker are removed;
 * RemoveWarning can remove them earlier.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class WarningsSystem_CS : MonoBehaviour
{
    private static WarningsSystem_CS _instance;
    private const float MARGIN = 0.5f;
    [SerializeField] private Transform _warningPrefab;

    private Dictionary<Renderer, AlertCoroutine> _targets = new Dictionary<Renderer, AlertCoroutine>();


    public static WarningsSystem_CS Instance
    {
        get { return _instance; }
    }


    private void Awake()
    {
        // The first instance becomes the singleton, and later instances destroy their own game
        // object.
        if (_instance == null)
            _instance = this;
        else
        {
            Destroy(gameObject);
            return;
        }
    }

    public void SetWarningOnTarget(Renderer renderer)
    {
        // A renderer that already has a warning is ignored, so repeated calls do not add markers.
        if (!_targets.ContainsKey(renderer))
        {
            AlertCoroutine ac = new AlertCoroutine();
            ac.warning = Instantiate(_warningPrefab);
            ac.warning.GetComponent<SpriteRenderer>().DOFade(0, 0.3f).SetEase(Ease.InFlash).SetLoops(-1, LoopType.Yoyo);
            // Added before the coroutine starts, since for a renderer already on screen it ends at
            // once and removes the entry with the marker; a coroutine still running is then stored
            // in the entry.
            _targets.Add(renderer,ac);
            ac.coroutine = StartCoroutine(AlertOnTarget(renderer, ac.warning));
            if (_targets.ContainsKey(renderer))
                _targets[renderer] = ac;
        }
    }

    public void RemoveWarning(Renderer renderer)
    {
        if (_targets.ContainsKey(renderer))
        {
            AlertCoroutine ac = _targets[renderer];
            _targets.Remove(renderer);
            // Stops the tracking coroutine before destroying the marker it moves.
            StopCoroutine(ac.coroutine);
            if(ac.warning != null)
                Destroy(ac.warning.gameObject);
        }
    }

    private IEnumerator AlertOnTarget(Renderer renderer, Transform warning)
    {
        if (renderer != null)
        {
            while (!renderer.isVisible)
            {
                // Clamps the target position to the screen bounds inset by MARGIN. With bounds of
                // -8 to 8 and the target at x 12, the marker sits at 7.5.
                float xPos = Mathf.Clamp(renderer.transform.position.x, LevelManager_CS.Instance.MinScreenPosition.x + MARGIN, LevelManager_CS.Instance.MaxScreenPosition.x - MARGIN);
                float yPos = Mathf.Clamp(renderer.transform.position.y, LevelManager_CS.Instance.MinScreenPosition.y + MARGIN, LevelManager_CS.Instance.MaxScreenPosition.y - MARGIN);
                warning.transform.position = new Vector3(xPos, yPos, 0);
                yield return new WaitForEndOfFrame();
            }
            // The check runs before removal, so an entry that is already gone is left alone.
            if (_targets.ContainsKey(renderer))
            {
                _targets.Remove(renderer);
                if (warning != null)
                    Destroy(warning.gameObject);
            }
        }
        else if (warning != null)
        {
            Destroy(warning.gameObject);
        }
    }

}
