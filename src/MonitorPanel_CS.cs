/*
 * Slides a monitor panel on and off screen and hosts a garage screen and an options screen inside
 * it. Each Show call sets its panel flag, raises the monitor and opens the inner screen. Each
 * Close call asks the inner screen to close, and in the close callback the monitor is lowered only
 * once neither panel is shown. The opening and closing flags stop a slide from being restarted
 * while it runs, and DOKill cancels the opposite slide.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MonitorPanel_CS : MonoBehaviour
{
    [SerializeField] private RectTransform _monitor;
    [SerializeField] private GameObject _noise;
    [SerializeField] private GarageScreen_CS _garage;
    [SerializeField] private OptionsScreen_CS _options;


    private bool _showinGarage;
    private bool _showingOptions;
    private bool _monitorOpening;
    private bool _monitorClosing;
    /// <summary>
    /// Records the menu last shown since the monitor finished closing: -1 for none, 0 for garage, 1
    /// for options. Showing a menu while this is not -1 plays the noise effect, for example opening
    /// options while the garage is up.
    /// </summary>
    private int _lastMenu = -1;

    public bool GaragewOnFocus => _garage.IsOnFocus;
    public bool OptionsOnFocus => _options.IsOnFocus;


    #region properties
    public bool ShowinAPanel => _showinGarage || _showingOptions;
    public bool ShowingGarage => _showinGarage;
    public bool ShowingOptions => _showingOptions;
    #endregion

    private void ShowMonitor(bool fast = false)
    {
        if (!_monitorOpening)
        {
            _monitorClosing = false;
            _monitorOpening = true;
            _monitor.DOKill();
            // The monitor rises to y 74.74 over 0.3 s after a 0.2 s delay, or at once when fast is
            // set.
            _monitor.DOAnchorPosY(74.74f, fast ? 0 : 0.3f).SetEase(Ease.InOutSine).SetDelay(fast ? 0 : 0.2f).OnComplete(() =>
            {
                _monitorOpening = false;
            });
        }
    }

    private void CloseMonitor()
    {
        if (!ShowinAPanel && !_monitorClosing)
        {
            _monitorOpening = false;
            _monitorClosing = true;
            _monitor.DOKill();
            _monitor.DOAnchorPosY(-1200, 0.4f).OnComplete(() =>
            {
                _lastMenu = -1;
                _monitorClosing = false;
            });
        }
    }

    public void ShowGarage(bool fast = false)
    {
        _showinGarage = true;
        ShowMonitor(fast);
        _garage.ShowGarage(fast);
        if(_lastMenu != -1)
        {
            Noise();
        }
        _lastMenu = 0;
    }

    public void CloseGarage()
    {
        // The garage flag is cleared before its fade starts, while the options flag is cleared
        // only in its fade-out callback.
        _showinGarage = false;
        _garage.CloseGarage(SetGarageClosed);
    }

    public void SelectGarageDefaultButton()
    {
        _garage.FocusDefault();
    }

    private void SetGarageClosed()
    {
        if (!ShowinAPanel)
        {
            CloseMonitor();
        }
    }

    public void ShowOptions()
    {
        _showingOptions = true;
        ShowMonitor();
        _options.ShowOptions();
        if (_lastMenu != -1)
        {
            Noise();
        }
        _lastMenu = 1;
    }

    public void CloseOptions()
    {
        _options.CloseOptions(SetOptionClosed);
    }

    private void SetOptionClosed()
    {
        _showingOptions = false;
        if (!ShowinAPanel)
        {
            CloseMonitor();
        }
    }

    public void SelectOptionsDefaultButton()
    {
        _options.FocusDefault();
    }

    private void Noise()
    {
        _noise.SetActive(true);
    }

    public void LoseFocus()
    {
        _garage.LoseFocus();
        _options.LoseFocus();
    }
}
