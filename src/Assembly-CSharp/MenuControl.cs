using System.Collections.Generic;
using Menu.PlayerInfo;
using UnityEngine;
using UnityEngine.SceneManagement;

// The menu scene's controller: starts the game, then shows one pane at a time, keeping the panes to go back to.
public class MenuControl : MonoBehaviour
{
    public static MenuControl instance;

    public static bool InputSuppressed { get; set; }

    public static bool InputEnabled
    {
        get { return !InputSuppressed && instance && !instance.changingPane; }
    }

    public const string RaceScene = "Race";

    public InfoBar infoBar;
    public MenuAudio menuAudio;
    public Pane mapPane;
    public MechanicPane mechanicPane;
    public RaterWindow raterWindow;

    private Pane currentPane;
    private Pane nextPane;
    private bool changingPane;
    private readonly List<PaneType> history = new List<PaneType>();

    private void Awake()
    {
        instance = this;
        Global.Init();
        Global.LateInit();
    }

    private void Start()
    {
        mapPane.gameObject.SetActive(false);
        mechanicPane.gameObject.SetActive(false);
        raterWindow.Hide();
        ShowPane(PaneType.Map);
    }

    private void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    private Pane GetPane(PaneType type)
    {
        switch (type) {
            case PaneType.Map: return mapPane;
            case PaneType.Mechanic: return mechanicPane;
            default: return null;
        }
    }

    public void ShowPane(PaneType type, bool addToStack = false)
    {
        Pane pane = GetPane(type);
        if (!pane || pane == currentPane)
            return;

        if (addToStack && currentPane)
            history.Add(currentPane.type);
        pane.type = type;
        ChangeTo(pane);
    }

    public void GoBack()
    {
        PaneType previous = PaneType.Map;
        if (history.Count > 0) {
            previous = history[history.Count - 1];
            history.RemoveAt(history.Count - 1);
        }
        ChangeTo(GetPane(previous));
    }

    public void GoBackTo(PaneType type)
    {
        int index = history.LastIndexOf(type);
        if (index >= 0)
            history.RemoveRange(index, history.Count - index);
        ChangeTo(GetPane(type));
    }

    public void RefreshCurrentPane()
    {
        if (currentPane)
            currentPane.Refresh();
    }

    public void ShowShop()
    {
        ShowPane(PaneType.Shop, true);
    }

    public void ShowShop(CurrencyType currency)
    {
        ShowShop();
    }

    public void ShowMechanic(MechanicPane.Mode mode)
    {
        mechanicPane.SetMode(mode);
        ShowPane(PaneType.Mechanic, true);
    }

    public void GoRace(RaceData raceData)
    {
        GoRace(raceData, CarManager.Instance.CurrentPlayerCar.GetParams());
    }

    public void GoRace(RaceData raceData, CarParams carParams)
    {
        Race.SetNew(raceData, carParams);
        SceneManager.LoadScene(RaceScene);
    }

    private void ChangeTo(Pane pane)
    {
        if (!pane || pane == currentPane)
            return;

        if (currentPane && !currentPane.CanHide())
            return;

        nextPane = pane;
        changingPane = true;
        if (currentPane) {
            currentPane.PrepareToHide();
            currentPane.Hide();
        } else {
            ShowNext();
        }
    }

    private void ShowNext()
    {
        currentPane = nextPane;
        nextPane = null;
        if (infoBar) {
            infoBar.Toggle(currentPane.hasTopBar);
            infoBar.ToggleBackButton(currentPane.hasBackOnTopBar && currentPane != mapPane);
        }
        currentPane.Show();
    }

    public void PaneWillHide(Pane pane)
    {
    }

    public void PaneHidden(Pane pane)
    {
        if (pane == currentPane && nextPane)
            ShowNext();
    }

    public void PaneShown(Pane pane)
    {
        if (pane == currentPane)
            changingPane = false;
    }
}
