/*
 * Shows one friend's row in the social rewards pane: picture, name, and a fuel and a power-boost
 * send option, each with a checkbox. Init picks one of two modes from isRequester, and the chosen
 * mode sets which PlayerPrefs keys (prefix plus playerId) record what was already sent. While
 * enabled, the row listens to SocialMedia.itemWasSend, and a success whose url contains playerId
 * marks the item sent, saves it and may drop the player from the list. The static isSendingfuel,
 * shared by every row, decides which item a success applies to, so it must be set before the event
 * fires.
 */
using UnityEngine;
using Prime31;

public class ReturnFavorPlayerBox : MonoBehaviour
{
	/// <summary>
	/// Selects the mode: false uses the RFF/RFPB keys and removes the player after one send, true
	/// uses the SAF/SAPB keys and gray-button gating.
	/// </summary>
	public bool isRequester;

    public MeshRenderer playerPictureMesh;
    public TextMesh playerName;
    public string playerId;
    public GameObject sendFuelCheckbox;
    public GameObject sendPowerBoostCheckbox;
    public MenuButton sendFuelBtn;
    public MenuButton sendPowerBoostBtn;
    public GameObject fuelSentTxt;
    public GameObject powerBoostSentTxt;

    /// <summary>
    /// Static, so all rows read one value; this class only reads it, inside SendSuccess.
    /// </summary>
    public static bool isSendingfuel = false;

    public Renderer sendFuelGrayBtn;
    public Renderer sendPbGrayBtn;

    public GameObject buttonSendFuel;
    public GameObject buttonSendPowerBoost;
    public GameObject buttonSendFuelGray;
    public GameObject buttonSendPowerBoostGray;

    /// <summary>
    /// playerId must already be set, because both init paths build their PlayerPrefs keys from it.
    /// </summary>
    public void Init()
    {
        if(!isRequester)
        {
            InitSendButtons();
        }
        else
        {
            InitAskSendButtons();
        }
    }

    void OnEnable()
    {
        // Rows that are disabled are unsubscribed and so miss success events, and their saved
        // state is picked up only on the next Init.
        SocialMedia.itemWasSend += SendSuccess;
        FacebookManager.shareDialogFailedEvent += SendFailed;
    }

    void OnDisable()
    {
        SocialMedia.itemWasSend -= SendSuccess;
        FacebookManager.shareDialogFailedEvent -= SendFailed;
    }

    /// <summary>
    /// A send button stays usable only when playerId is in the matching ask list from
    /// SocialMedia.instance; otherwise the gray copy is shown and its material gets a grayscale
    /// factor of 1.
    /// </summary>
    void InitAskSendButtons()
    {
        if(!SocialMedia.instance.fuelAskIds.Contains(playerId))
        {
            buttonSendFuel.SetActive(false);
            buttonSendFuelGray.SetActive(true);
            sendFuelGrayBtn.material.SetFloat("_GrayscaleFactor", 1);
        }
        else
        {
            buttonSendFuel.SetActive(true);
            buttonSendFuelGray.SetActive(false);
        }

        if(!SocialMedia.instance.powerBoostsAskIds.Contains(playerId))
        {
            buttonSendPowerBoost.SetActive(false);
            buttonSendPowerBoostGray.SetActive(true);
            sendPbGrayBtn.material.SetFloat("_GrayscaleFactor", 1);
        }
        else
        {
            buttonSendPowerBoost.SetActive(true);
            buttonSendPowerBoostGray.SetActive(false);
        }

        // With playerId "123" the key is "SAF123"; a missing key reads as 0, meaning not sent.
        int isSendingFuel = PlayerPrefs.GetInt("SAF" + playerId, 0);
        int isSendingPb = PlayerPrefs.GetInt("SAPB" + playerId, 0);

        if (isSendingFuel == 1)
        {
            // Hides the button and shows the sent text, so a row already sent in an earlier
            // session opens in its sent state.
            sendFuelBtn.SetActive(false);
            fuelSentTxt.SetActive(true);
        }

        if (isSendingPb == 1)
        {
            sendPowerBoostBtn.SetActive(false);
            powerBoostSentTxt.SetActive(true);
        }
    }

    void InitSendButtons()
    {
        int isSendingFuel = PlayerPrefs.GetInt("RFF" + playerId, 0);
        int isSendingPb = PlayerPrefs.GetInt("RFPB" + playerId, 0);

        if(isSendingFuel == 1)
        {
            sendFuelBtn.SetActive(false);
            fuelSentTxt.SetActive(true);
        }

        if(isSendingPb == 1)
        {
            sendPowerBoostBtn.SetActive(false);
            powerBoostSentTxt.SetActive(true);
        }
    }

    /// <summary>
    /// The url is matched to this row by substring, so every enabled row whose playerId occurs in
    /// the url reacts.
    /// </summary>
    void SendSuccess(string url)
	{
        if(url.Contains(playerId))
        {
			if (!isRequester)
			{
            	if(isSendingfuel)
            	{
                	sendFuelBtn.SetActive(false);
                	fuelSentTxt.SetActive(true);
                	PlayerPrefs.SetInt("RFF" + playerId, 1);
                	PlayerPrefs.Save();
            	}
            	else
            	{
                	sendPowerBoostBtn.SetActive(false);
                	powerBoostSentTxt.SetActive(true);
                	PlayerPrefs.SetInt("RFPB" + playerId, 1);
                	PlayerPrefs.Save();
            	}

            	// In this mode a single send of either item is enough to remove the player.
            	SocialMedia.RemoveFromPlayerList(playerId, isRequester);

            	MenuControl.instance.socialRewardsPane.ReturnFavorAction();
			}
			else
			{
				if(isSendingfuel)
				{
					sendFuelBtn.SetActive(false);
					fuelSentTxt.SetActive(true);
					PlayerPrefs.SetInt("SAF" + playerId, 1);
					PlayerPrefs.Save();
				}
				else
				{
					sendPowerBoostBtn.SetActive(false);
					powerBoostSentTxt.SetActive(true);
					PlayerPrefs.SetInt("SAPB" + playerId, 1);
					PlayerPrefs.Save();
				}

				// Both flags are read back from PlayerPrefs, so an item sent in an earlier session
				// also counts, and the player is removed only once both items are sent.
				int isSendingFuel = PlayerPrefs.GetInt("SAF" + playerId, 0);
				int isSendingPb = PlayerPrefs.GetInt("SAPB" + playerId, 0);


				if(isSendingFuel ==1 && isSendingPb == 1)
				{
					SocialMedia.RemoveFromPlayerList(playerId, isRequester);
				}
			}
        }
    }

    void SendFailed(P31Error error)
    {

    }

	public void SetPlayerPicture(Texture2D tex)
	{
		// Widens the mesh to the texture's aspect: a 200x100 texture doubles the current x scale
		// and leaves y and z unchanged.
		float ratio = (float)tex.width / (float)tex.height;
		playerPictureMesh.transform.localScale = new Vector3(playerPictureMesh.transform.localScale.x * ratio,
		                                              playerPictureMesh.transform.localScale.y,
		                                              playerPictureMesh.transform.localScale.z);
		// Replaces the material's shader so the picture is drawn unlit.
		playerPictureMesh.material.shader = Shader.Find("Unlit/Texture");
		playerPictureMesh.material.mainTexture = tex;
	}

    public void SetPlayerName(string playerName)
    {
        this.playerName.text = playerName;
    }

    /// <summary>
    /// Toggles only while the send button is visible, so rows already marked sent cannot be
    /// checked.
    /// </summary>
    public void SendFuelCheck()
    {
        if (isRequester && buttonSendFuelGray.activeSelf)
         return;

        if(sendFuelBtn.gameObject.activeSelf)
            sendFuelCheckbox.SetActive(!sendFuelCheckbox.activeSelf);

		// Unchecking clears the pane's matching check-all toggle; in non-requester mode the two
		// items also exclude each other, and the pane re-checks its check-all state.
		if(isRequester)
		{
			if(!sendFuelCheckbox.activeSelf)
			{
				SocialRewardsPane.instance.checkAllAskFuel.SetActive(false);
			}
		}
		else
		{
	        if(!sendFuelCheckbox.activeSelf)
	            SocialRewardsPane.instance.checkAllFuel.SetActive(false);

	        sendPowerBoostCheckbox.SetActive(false);
	        MenuControl.instance.socialRewardsPane.CheckIfAllCheckboxes(true);
	        MenuControl.instance.socialRewardsPane.checkAllPowerBoost.SetActive(false);
		}
    }

    /// <summary>
    /// Sets the checkbox directly for bulk selection and, unlike the toggle, does not look at
    /// whether the send button is still visible.
    /// </summary>
    public void ForceFuelCheck(bool active)
    {
        if (isRequester && buttonSendFuelGray.activeSelf)
         return;

        sendFuelCheckbox.SetActive(active);

        if(active)
            sendPowerBoostCheckbox.SetActive(false);
    }

    /// <summary>
    /// Mirror of SendFuelCheck with the fuel and power-boost roles swapped.
    /// </summary>
    public void SendPowerBoostCheck()
    {
        if (isRequester && buttonSendPowerBoostGray.activeSelf)
         return;

        if(sendPowerBoostBtn.gameObject.activeSelf)
            sendPowerBoostCheckbox.SetActive(!sendPowerBoostCheckbox.activeSelf);

		if(isRequester)
		{
			if(!sendPowerBoostCheckbox.activeSelf)
			{
				SocialRewardsPane.instance.checkAllAskPowerBoost.SetActive(false);
			}
		}
		else
		{
	        if(!sendPowerBoostCheckbox.activeSelf)
	            SocialRewardsPane.instance.checkAllPowerBoost.SetActive(false);

	        sendFuelCheckbox.SetActive(false);
	        MenuControl.instance.socialRewardsPane.CheckIfAllCheckboxes(false);
	        MenuControl.instance.socialRewardsPane.checkAllFuel.SetActive(false);
		}
    }

    public void ForcePowerBoostCheck(bool active)
    {
        if (isRequester && buttonSendPowerBoostGray.activeSelf)
         return;
         
        sendPowerBoostCheckbox.SetActive(active);

        if(active)
            sendFuelCheckbox.SetActive(false);
    }
}
