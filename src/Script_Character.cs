/*
 * Shows the portrait for a chosen character and mood, then replays its entrance animation. Thirty
 * sprites are assigned in the Inspector, three per character, and animateCharacter picks one by a
 * character number from 1 to 10 and a status from 1 to 3. The image and both tween components come
 * from this same GameObject in Start, so animateCharacter relies on Start having already run.
 */
using UnityEngine;
using UnityEngine.UI;

public class Script_Character : MonoBehaviour
{
    /// <summary>
    /// Alpha and position tweens on this GameObject. Both are rewound and played together on every
    /// animateCharacter call.
    /// </summary>
    private TweenAlpha characterAlphaTween;
    private TweenPosition characterPositionTween;
    private Image selfImage;

    /// <summary>
    /// One row per character in the order normal, thinking, worried, matching status 1, 2 and 3 in
    /// animateCharacter.
    /// </summary>
    public Sprite character1Normal, character1Thinking, character1Worried;
    public Sprite character2Normal, character2Thinking, character2Worried;
    public Sprite character3Normal, character3Thinking, character3Worried;
    public Sprite character4Normal, character4Thinking, character4Worried;
    public Sprite character5Normal, character5Thinking, character5Worried;
    public Sprite character6Normal, character6Thinking, character6Worried;
    public Sprite character7Normal, character7Thinking, character7Worried;
    public Sprite character8Normal, character8Thinking, character8Worried;
    public Sprite character9Normal, character9Thinking, character9Worried;
    public Sprite character10Normal, character10Thinking, character10Worried;

    /// <summary>
    /// Caches the components once. If the Image, TweenAlpha or TweenPosition is missing, its field
    /// stays null and animateCharacter throws.
    /// </summary>
    private void Start()
    {
        characterAlphaTween = GetComponent<TweenAlpha>();
        characterPositionTween = GetComponent<TweenPosition>();
        selfImage = GetComponent<Image>();
    }

    /// <summary>
    /// characterNum selects the row of sprites and characterStatus the mood, so (4, 2) shows
    /// character4Thinking. A number outside 1 to 10 or a status outside 1 to 3 keeps the current
    /// sprite, but the tweens below still replay.
    /// </summary>
    public void animateCharacter(int characterNum, int characterStatus){
        // Every case follows the same pattern, so adding a character means adding three sprite
        // fields and one matching case.
        switch(characterNum){
            case 1:{
                if(characterStatus == 1){
                    selfImage.sprite = character1Normal;
                }else if(characterStatus == 2){
                    selfImage.sprite = character1Thinking;
                }else if(characterStatus == 3){
                    selfImage.sprite = character1Worried;
                }
                break;
            }case 2:{
                if(characterStatus == 1){
                    selfImage.sprite = character2Normal;
                }else if(characterStatus == 2){
                    selfImage.sprite = character2Thinking;
                }else if(characterStatus == 3){
                    selfImage.sprite = character2Worried;
                }
                break;
            }case 3:{
                if(characterStatus == 1){
                    selfImage.sprite = character3Normal;
                }else if(characterStatus == 2){
                    selfImage.sprite = character3Thinking;
                }else if(characterStatus == 3){
                    selfImage.sprite = character3Worried;
                }
                break;
            }case 4:{
                if(characterStatus == 1){
                    selfImage.sprite = character4Normal;
                }else if(characterStatus == 2){
                    selfImage.sprite = character4Thinking;
                }else if(characterStatus == 3){
                    selfImage.sprite = character4Worried;
                }
                break;
            }case 5:{
                if(characterStatus == 1){
                    selfImage.sprite = character5Normal;
                }else if(characterStatus == 2){
                    selfImage.sprite = character5Thinking;
                }else if(characterStatus == 3){
                    selfImage.sprite = character5Worried;
                }
                break;
            }case 6:{
                if(characterStatus == 1){
                    selfImage.sprite = character6Normal;
                }else if(characterStatus == 2){
                    selfImage.sprite = character6Thinking;
                }else if(characterStatus == 3){
                    selfImage.sprite = character6Worried;
                }
                break;
            }case 7:{
                if(characterStatus == 1){
                    selfImage.sprite = character7Normal;
                }else if(characterStatus == 2){
                    selfImage.sprite = character7Thinking;
                }else if(characterStatus == 3){
                    selfImage.sprite = character7Worried;
                }
                break;
            }case 8:{
                if(characterStatus == 1){
                    selfImage.sprite = character8Normal;
                }else if(characterStatus == 2){
                    selfImage.sprite = character8Thinking;
                }else if(characterStatus == 3){
                    selfImage.sprite = character8Worried;
                }
                break;
            }case 9:{
                if(characterStatus == 1){
                    selfImage.sprite = character9Normal;
                }else if(characterStatus == 2){
                    selfImage.sprite = character9Thinking;
                }else if(characterStatus == 3){
                    selfImage.sprite = character9Worried;
                }
                break;
            }case 10:{
                if(characterStatus == 1){
                    selfImage.sprite = character10Normal;
                }else if(characterStatus == 2){
                    selfImage.sprite = character10Thinking;
                }else if(characterStatus == 3){
                    selfImage.sprite = character10Worried;
                }
                break;
            }
        }

        // Both factors go back to 0 before PlayForward, so each call starts the fade and the move
        // from the beginning, even if the previous run had not finished.
        characterAlphaTween.tweenFactor = 0f;
        characterPositionTween.tweenFactor = 0f;
        // Both tweens start in the same frame, which keeps the fade and the move in step.
        characterAlphaTween.PlayForward();
        characterPositionTween.PlayForward();
    }
}
