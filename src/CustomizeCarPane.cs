/*
 * Drives the car customization menu pane through the shared main showcase. On show it puts the
 * showcase into customize mode, displays the current player car, marks it active under this pane's
 * name, opens the paint and decals state and switches to garage audio. On hide it shows the player
 * car again, switches audio back and reports a tutorial event; the showcase is only released once
 * the hide has finished. SetForState toggles the decals bar and the plate window per state.
 */
using UnityEngine;

public class CustomizeCarPane : Pane
{
    enum State
    {
        Main = 0,
        Customize,
        PaintDecals,
        Plate,
    }

    public GameObject mainBar;
    public GameObject customizeBar;
    public GameObject decalsBar;
    public CustomizeDecalsWindow paintAndDecalsWindow;
    public PlateWindow plateWindow;

    State currentState;

	CarShowcase Showcase 
	{ 
		get 
		{ 
			return MenuControl.instance.mainShowcase; 
		} 
	}

    override public void Init()
    {
        base.Init();

        paintAndDecalsWindow.Init();
    }

    override protected void WillShow()
    {
        base.WillShow();

        // Customize mode is set before the car is shown.
        Showcase.SetForCustomize();
        Showcase.ShowCurrentPlayerCar();
		// Keyed by this pane's name; HideFinished clears the same key.
		Showcase.SetActive(name, true);

        // Every opening lands in PaintDecals, which reloads the current player car into the decals
        // window.
        SetForState(State.PaintDecals);
        MenuAudio.instance.SwitchToGarage();
    }

    override protected void WillHide()
    {
        base.WillHide();

		MenuControl.instance.mainShowcase.ShowCurrentPlayerCar();
        MenuAudio.instance.SwitchFromGarage();
        TutorialManager.Instance.TutorialEventCompleted(TutorialEvent.CustomizeLeft);
    }

    override protected void HideFinished()
    {
        base.HideFinished();
		// Done here rather than in WillHide, so the showcase stays active for the whole hide.
		Showcase.SetActive(name, false);
	}

    void SetForState(State state)
    {
        currentState = state;
        // Any state other than Plate closes the plate window.
        if (currentState != State.Plate)
            plateWindow.Toggle(false);
        switch (currentState)
        {
            case State.Main:
                decalsBar.SetActive(false);
                break;
            case State.Customize:
                decalsBar.SetActive(false);
                break;
            case State.PaintDecals:
                decalsBar.SetActive(true);
                paintAndDecalsWindow.LoadCurrentPlayerCar();
                break;
            case State.Plate:
                decalsBar.SetActive(false);
                plateWindow.OpenWithText(CarManager.Instance.CurrentPlayerCar.customPlateText);
                break;
        }
    }

    public void GoBackFromPlate()
    {
        SetForState(State.Main);
    }

    /// <summary>
    /// Stores the text on the current player car before returning to Main; the parameterless
    /// overload returns without saving.
    /// </summary>
    public void GoBackFromPlate(string text)
    {
        PlayerCar pc = CarManager.Instance.CurrentPlayerCar;
        pc.SetCustomPlateText(text);
        SetForState(State.Main);
    }

    void PaintDecalsAction()
    {
        SetForState(State.PaintDecals);
    }

    void ChoosePlateAction()
    {
        SetForState(State.Plate);
    }
    
    void NextAction()
    {
        MenuControl.instance.ShowPane(PaneType.Map, true);
    }
}
