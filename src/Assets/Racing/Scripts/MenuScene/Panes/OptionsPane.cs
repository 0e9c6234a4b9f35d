/*
 * Shows the music, sound and notification settings, whose toggles flip an Options value and call
 * Refresh to re-read every setting. It also links to free fuel, purchase restore, an English
 * override that reloads the active scene, and sign-out from game services.
 */
using Prime31;
using MIVEFEN.Language.DebugLang;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OptionsPane : Pane
{
  public SpriteRenderer musicIcon;
  public StringLabel musicLabel;
  public SpriteRenderer soundIcon;
  public StringLabel soundLabel;

  public GameObject freeFuelButton;
  public SpriteRenderer freeFuelIcon;

  public SpriteRenderer notificationIcon;
  public StringLabel notificationLabel;

  public GameObject languageButton;
  public TextMesh languageLabel;

  [SerializeField]
  GameObject googleButton;

  protected override void WillShow ()
  {
    base.WillShow();

    Refresh();
    // Debug language buttons are hidden while this pane is shown and shown again in WillHide.
    DebugLangButtons.show = false;
  }

  protected override void WillHide ()
  {
    base.WillHide();
    DebugLangButtons.show = true;
  }

  public override void Refresh ()
  {
    // Enabled settings use full alpha, disabled ones 0.4.
    if (Options.MusicEnabled) {
      musicIcon.SetSpriteAlpha(1);
      musicLabel.RefreshWithId("options_music_on");
    }
    else {
      musicIcon.SetSpriteAlpha(0.4f);
      musicLabel.RefreshWithId("options_music_off");
    }

    if (Options.SoundEnabled) {
      soundIcon.SetSpriteAlpha(1);
      soundLabel.RefreshWithId("options_sound_on");
    }
    else {
      soundIcon.SetSpriteAlpha(0.4f);
      soundLabel.RefreshWithId("options_sound_off");
    }

    if (Options.NotificationsEnabled) {
      notificationIcon.SetSpriteAlpha(1);
      notificationLabel.RefreshWithId("options_notifications_on");
    }
    else {
      notificationIcon.SetSpriteAlpha(0.4f);
      notificationLabel.RefreshWithId("options_notifications_off");
    }

    // freeFuelButton is optional and is hidden once fuel is unlimited.
    if (freeFuelButton) {
      freeFuelButton.SetActive(!PlayerData.UnlimitedFuel);
    }

    // The language toggle appears only on non-English systems; its label names the language it
    // would switch to, e.g. with English forced it shows the system language.
    languageButton.SetActive(StringManager.SystemLang != "en");
    languageLabel.text = StringManager.ForceEnglish ? Application.systemLanguage.ToString() : "English";

    googleButton.SetActive(GameServices.IsPlayerAuthenticated());
  }

  private void MusicAction ()
  {
    Options.MusicEnabled = !Options.MusicEnabled;
    Refresh();
  }

  private void SoundAction ()
  {
    Options.SoundEnabled = !Options.SoundEnabled;
    Refresh();
  }

  private void GetFreeFuelAction ()
  {
    MenuControl.instance.ShowMechanic(MechanicPane.Mode.Fuel);
  }

  private void NotificationAction ()
  {
    Options.NotificationsEnabled = !Options.NotificationsEnabled;
    Refresh();
  }

  private void CreditsAction ()
  {
    MenuControl.instance.creditsWindow.Show();
  }

  private void RestoreAction ()
  {
    if (Device.IsConnected()) {
      StoreManager.Instance.RestorePurchases();
    }
    else {
      PopupManager.CreateNoNetPopup();
    }
  }

  private void LanguageAction ()
  {
    StringManager.ForceEnglish = !StringManager.ForceEnglish;

    PopupManager.ClearAll();
    // LoadScene takes effect in the next frame, so the lines after it still run in the current
    // scene.
    SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    RaceManager.Instance.RefreshNamesForLang(StringManager.currentLangId);
    Refresh();
  }

  private void GooglePlayServicesAction ()
  {
    GameServices.LogOut();
    googleButton.SetActive(false);
    // The button hides at once; Refresh after one second re-reads the authentication state.
    this.Invoke(Refresh, 1f);
  }
}
