/*
 * Fills one leaderboard row from a VersusLeaderboardPlayer. It shows the position, shortened name
 * and points, and gives the local player a highlight colour and background. It also sets an
 * optional placement underlay sprite and requests the player's avatar. The leaderboard window
 * stacks rows by their public height and shows or hides them through SetActive.
 */
using UnityEngine;

public class VersusLeaderboardItem : MonoBehaviour
{
    [SerializeField]
    TextMesh posDisplay;
    [SerializeField]
    TextMesh nameDisplay;
    [SerializeField]
    TextMesh pointsDisplay;

    [SerializeField]
    SpriteRenderer underlayRenderer;

    [SerializeField]
    Renderer bgRenderer;

    public float height;

    [SerializeField]
    Color normalColor;

    [SerializeField]
    Color localPlayerColor;

    [SerializeField]
    VersusAvatarFetcher avatarFetcher;

    public void Set(VersusLeaderboardPlayer leaderboardPlayer, Sprite underlaySprite = null)
    {
        // pos is zero-based, so pos 0 is shown as "1.".
        posDisplay.text = $"{leaderboardPlayer.pos + 1}.";
        nameDisplay.text = leaderboardPlayer.name.ShortenTo(14);
        pointsDisplay.text = leaderboardPlayer.points.ToString();

        Color color = leaderboardPlayer.isLocal ? localPlayerColor : normalColor;
        posDisplay.color = color;
        nameDisplay.color = color;

        // The sprite is converted to bool by Unity's object check, so a null sprite hides the
        // underlay object.
        underlayRenderer.gameObject.SetActive(underlaySprite);
        underlayRenderer.sprite = underlaySprite;
        bgRenderer.gameObject.SetActive(leaderboardPlayer.isLocal);

        avatarFetcher.FetchAvatar(leaderboardPlayer.facebookId);

    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }
}
