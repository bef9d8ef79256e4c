/*
 * Shows the character unlocked for a cleared stage. changeCharacter picks a sprite and caption for
 * numbers 1 to 10 and plays the alpha and position tweens from their start; number 10 also changes
 * the heading text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Script_StageCleared : MonoBehaviour {
    public Image selfImage;
    public TweenAlpha selfTweenAlpha;
    public TweenPosition selfTweenPosition;
    public Text selfText;
    public Text characterName;

    public Sprite character1;
    public Sprite character2;
    public Sprite character3;
    public Sprite character4;
    public Sprite character5;
    public Sprite character6;
    public Sprite character7;
    public Sprite character8;
    public Sprite character9;
    public Sprite character10;
    
    public void changeCharacter (int currentCharacter) {
        // Keeps the colour channels and sets alpha to 0, so the new sprite is hidden before the
        // tweens start.
        selfImage.color = new Color(selfImage.color.r, selfImage.color.g, selfImage.color.b, 0f);
        // Any other number leaves the previous sprite and caption in place but still plays the
        // tweens.
        switch(currentCharacter) {
            case 1:
                selfImage.sprite = character1;
                characterName.text = "SI KOSONG";
                break;
            case 2:
                selfImage.sprite = character2;
                characterName.text = "ADITAS";
                break;
            case 3:
                selfImage.sprite = character3;
                characterName.text = "BEPOP";
                break;
            case 4:
                selfImage.sprite = character4;
                characterName.text = "XENA";
                break;
            case 5:
                selfImage.sprite = character5;
                characterName.text = "VANNESS";
                break;
            case 6:
                selfImage.sprite = character6;
                characterName.text = "YUMI";
                break;
            case 7:
                selfImage.sprite = character7;
                characterName.text = "CIKGU NOODLE";
                break;
            case 8:
                selfImage.sprite = character8;
                characterName.text = "FROGGY";
                break;
            case 9:
                selfImage.sprite = character9;
                characterName.text = "SI KUCING";
                break;
            case 10:
                selfImage.sprite = character10;
                characterName.text = "SI GENIUS";
                // Only the tenth character changes the heading; the other cases leave selfText
                // unchanged.
                selfText.text = "GAME CLEARED!";
                break;
        }

        // tweenFactor is set to 0 before PlayForward, so both tweens restart from their beginning
        // on every call.
        selfTweenAlpha.tweenFactor = 0;
        selfTweenPosition.tweenFactor = 0;

        selfTweenAlpha.PlayForward();
        selfTweenPosition.PlayForward();

    }//changeCharacter
}//Script_StageCleared
