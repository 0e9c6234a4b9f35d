/*
 * At start, finds the first "  g  " sequence in the text. It then overwrites the info of that
 * sequence's middle character with a space and moves the sprite to that character's centre.
 */
using UnityEngine;

using TMPro;

public class TMProTest : MonoBehaviour
{

    public TextMeshPro display;
    public SpriteRenderer pic;

    // Use this for initialization
    void Start()
    {
        int spaceIndex = display.text.IndexOf("  g  ");
        if (spaceIndex != -1)
        {
            // Offset 2 skips the two leading spaces to reach the g.
            spaceIndex += 2;
            TMP_CharacterInfo charInfo = display.textInfo.characterInfo[spaceIndex];
            charInfo.character = ' ';
            display.textInfo.characterInfo[spaceIndex] = charInfo;
            pic.transform.localPosition = (charInfo.topRight + charInfo.bottomLeft) / 2.0f * display.transform.localScale.x + display.transform.localPosition;
        }
        else 
        {
            //g not found
        }
    }
}
