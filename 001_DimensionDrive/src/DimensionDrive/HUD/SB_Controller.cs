/*
 * Types out a list of localized dialogue lines letter by letter in a speech bubble, lets a
 * bubble-action event skip ahead or advance, and raises BUBBLE_ENDED after the last line.
 * OnInitialize must run before OnStart, because it resolves the next-button input helper and the
 * Text component and turns each key in TDD_List into the text at the same index of textList.
 * OnStart resets the counters, styles the frame for the first key and schedules OnFirstLetter.
 * From then on, each NextLetter call schedules the next one through a Timer coroutine until the
 * line is complete. currentString and currentPosition are shared by all these steps and point into
 * textList and its current string.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ObdaRex;
using EventType = ObdaRex.EventType;
using DimensionDrive.Core.Language;
using DimensionDrive.UI;

namespace DimensionDrive.HUD
{
    public class SB_Controller : TAGameObject
    {
        //**********************-Local-*******************************//

        public string[] TDD_List;
        /// <summary>
        /// Seconds between letters. It is also the pause before the first letter and before each
        /// following line starts typing.
        /// </summary>
        public float letterDelay; 

        [SerializeField]
        private GameObject bubbleTextGO;
        private Text bubbleText;

        [SerializeField]
        private GameObject nameTextContainerL;
        [SerializeField]
        private GameObject nameTextContainerR;
        [SerializeField]
        private Text nameTextL;
        [SerializeField]
        private Text nameTextR;

        [SerializeField]
        private Image rightBorder;
        [SerializeField]
        private Image bottomBorder;
        [SerializeField]
        private Image leftBorder;
        [SerializeField]
        private Image leftGlow;
        [SerializeField]
        private Image bottomGlow;

        [SerializeField]
        private Image nameBorderL;
        [SerializeField]
        private Image nameBorderR;
        [SerializeField]
        private Image nameGlowL;
        [SerializeField]
        private Image nameGlowR;

        /// <summary>
        /// Working color that SetNextTextName writes to every frame image. Its alpha is changed per
        /// image and then put back to 1.
        /// </summary>
        private Color frameColor = new Color(0, 1f, 1f, 1); //  <-- JACK
        
        private Color JACK = new Color(0f,1f,1f,1);

        private Color VERA = new Color(0f, 1f, 0.611f, 1);

        private Color KOU = new Color(1, 0f, 1, 1);

        private Color TOKIRIA = new Color(0f, 1f, 0f, 1);

        private Color RAUNO = new Color(1, 1, 0f, 1);

        /// <summary>
        /// Same RGB as RAUNO, so those two speakers share a frame color.
        /// </summary>
        private Color MEC = new Color(1, 1, 0f, 1);

        private Color MUNCHY = new Color(1, 0.58f, 0f, 1);

        private Color NIES = new Color(1, 0f, 0f, 1);

        //**********************-Private-*******************************//

        private string[] textList;
        /// <summary>
        /// Index into textList of the line being shown. After the last line it equals
        /// textList.Length.
        /// </summary>
        private int currentString;
        /// <summary>
        /// Number of characters of the current line already shown in the bubble.
        /// </summary>
        private int currentPosition;

        private Timer t;

        //**********************-Methods-*******************************//

        /// <summary>
        /// First method that is executed. Used to inizilialaze this object.
        /// </summary>
        public void OnInitialize()
        {

            _nextBubbleInput = 
                Utils.getChildGameObject(this.gameObject, "NextButtons").GetComponentInChildren<InputHelpBTNPlatformController> ();
            _nextBubbleInput.OnDisableInput ();

            bubbleText = this.bubbleTextGO.GetComponent<Text>();
            
            textList = new String[TDD_List.Length];

            // textList runs parallel to TDD_List, so SetNextTextName can use currentString as an
            // index into both arrays.
            for(int i = 0; i < TDD_List.Length; i++)
            {
                textList[i]= LocalizationManager.Instance.GetTextForKey(TDD_List[i]);
            }

            
        }

        /// <summary>
        /// Called before the first frame update
        /// </summary>
        public void OnStart()
        {

            currentString = 0;
            currentPosition = 0;
            this.bubbleText.text = String.Empty;

            nameTextContainerR.SetActive(false);
            nameTextContainerL.SetActive(false);

            // With an empty TDD_List this reads TDD_List[0] and throws.
            SetNextTextName();

            this._nextBubbleInput.OnDisableInput ();

            // StartCoroutine needs an active object. If this one is inactive, no letter is
            // scheduled and the bubble stays empty until the action button fills it in.
            if (this.gameObject.activeInHierarchy)
            {
                StartCoroutine(new Timer(letterDelay, false, OnFirstLetter).Start());
            }

            // The listener stays registered until OnNextText passes the last line.
            EventManager.Instance.AddEventListener(Globals.BUBBLE_ACTION, OnActionButton);
        }

        /// <summary>
        /// When the user press the bubble action button
        /// </summary>
        private void OnActionButton(EventType _evt)
        {
            // A press while a line is still typing shows the whole line at once, and a press after
            // it is complete moves to the next line. Example with "Hi" and only "H" shown:
            // currentPosition 1 < 2, so the bubble becomes "Hi", currentPosition becomes 2, and
            // the timer started here reaches NextLetter with the position already at the end.
            if (currentString < textList.Length )
            { 
                if (currentPosition < textList[currentString].Length)
                {
                    bubbleText.text = textList[currentString];
                    currentPosition = textList[currentString].Length;
                    if (this.gameObject.activeInHierarchy)
                    {
                        StartCoroutine(new Timer(letterDelay, false, OnNextLetter).Start());
                    }

                }
                else
                {
                    OnNextText();
                }
            }
            else
            {
                // Also reached once currentString has passed the end. OnNextText then increments
                // again and takes its ending branch.
                OnNextText();
            }
        } 

        /// <summary>
        /// Function call after letterDelay seconds to add the first character to the bubble
        /// </summary>
        private void OnFirstLetter()
        {
			this._nextBubbleInput.OnDisableInput ();

            // Passing true makes NextLetter type the letter even if the helper reports a button as
            // enabled.
            NextLetter(true);
        } 

        /// <summary>
        /// Function call after letterDelay seconds to add the next character to the bubble
        /// </summary>
        private void OnNextLetter()
        {
            NextLetter(false);
        } 

        /// <summary>
        /// Adds a character to the bubble
        /// </summary>
        /// <param name="isFirstLetter">If the character that is going to be added is the fist letter of a bubble.</param>
        private void NextLetter( bool isFirstLetter )
        {
            // The timer chain keeps typing only while no next button is enabled. Once the helper
            // is initialized at the end of a line, any leftover timer callback does nothing.
            if (!this._nextBubbleInput.IsAnyButtonEnabled () || isFirstLetter) {
				if (currentPosition < textList [currentString].Length) {
					// Appends one character per call. For "Hi", the first call gives "H" with
					// currentPosition 1, the second gives "Hi" with 2, and the third goes to the
					// else branch.
					this.bubbleText.text = this.bubbleText.text + textList [currentString] [currentPosition];
					currentPosition++;

					// the gameObject needs to be active to start a coroutine
					if (this.gameObject.activeInHierarchy) {
						StartCoroutine (new Timer (letterDelay, false, OnNextLetter).Start ());
					}
				} else {
					// End of the line: instead of scheduling another timer, the input helper is
					// initialized, which ends the typing chain.
					this._nextBubbleInput.OnInitialize ();
				}
			}
        } 

        /// <summary>
        /// Function called when th user press the action button and text needed to go to the next bubble
        /// </summary>
        private void OnNextText()
        {
            // currentString is advanced before the bounds check. Past the last line it equals
            // textList.Length, so OnActionButton keeps routing here.
            currentString++;
            if (currentString < textList.Length)
            {
                bubbleText.text = String.Empty;
                currentPosition = 0;

				// Input is disabled while the new line types, which lets the guard in NextLetter
				// pass again.
				_nextBubbleInput.OnDisableInput ();
                
                SetNextTextName();

                // the gameObjext needs to be active to start a coroutine
                if (this.gameObject.activeInHierarchy)
                {
                    StartCoroutine(new Timer(letterDelay, false, OnNextLetter).Start());
                }
            }
            else
            {
                // The listener is removed before BUBBLE_ENDED is raised, so later action events no
                // longer reach this bubble.
                EventManager.Instance.RemoveEventListener(Globals.BUBBLE_ACTION, OnActionButton);
                EventManager.Instance.RaiseEvent(new EventType(Globals.BUBBLE_ENDED, String.Empty));
            }

        }

       /// <summary>
       /// Picks the speaker by substrings of the current key, checked in order with the first match
       /// winning. A JACK key shows the left name plate and any other key shows the right one. A
       /// key that matches none of the right-side markers keeps the previous nameTextR text and
       /// frameColor but still switches to the right plate.
       /// </summary>
       private  void SetNextTextName()
        {
            if (TDD_List[currentString].Contains("JACK")){
                nameTextContainerR.SetActive(false);
                nameTextContainerL.SetActive(true);
                nameTextL.text = "Jack";
                frameColor = JACK;
            }
            else
            {
                if (TDD_List[currentString].Contains("VERA"))
                {
                    nameTextR.text = "Vera";
                    frameColor = VERA;
                }
                else if (TDD_List[currentString].Contains("KOUROURU"))
                {
                    nameTextR.text = "Korou";
                    frameColor = KOU;
                }
                else if (TDD_List[currentString].Contains("NIES"))
                {
                    nameTextR.text = "Nies";
                    frameColor = NIES;
                }
                else if (TDD_List[currentString].Contains("TOKIRIA"))
                {
                    nameTextR.text = "Tokiria";
                    frameColor = TOKIRIA;
                }
                else if (TDD_List[currentString].Contains("MUNCHY"))
                {
                    nameTextR.text = "Unknown";
                    frameColor = MUNCHY;
                }
                else if (TDD_List[currentString].Contains("RAUNO"))
                {
                    nameTextR.text = "Rauno";
                    frameColor = RAUNO;
                }
                else if (TDD_List[currentString].Contains("MEC"))
                {
                    nameTextR.text = "Sven";
                    frameColor = MEC;
                }
                nameTextContainerR.SetActive(true);
                nameTextContainerL.SetActive(false);
            }
            // Borders use the full color, while the glows reuse the same RGB at alpha 0.1 and 0.5.
            // Color is a struct, so each assignment copies the alpha in effect at that moment.
            rightBorder.color = frameColor;
            bottomBorder.color = frameColor;
            leftBorder.color = frameColor;
            nameBorderL.color = frameColor;
            nameBorderR.color = frameColor;


            frameColor.a = 0.1f;
            leftGlow.color = frameColor;
            bottomGlow.color = frameColor;


            frameColor.a = 0.5f;
            nameGlowL.color = frameColor;
            nameGlowR.color = frameColor;
            

            // Restoring alpha 1 matters when the next key matches no marker, because frameColor is
            // then reused unchanged for the borders.
            frameColor.a = 1.0f;

        }

        #region Input Help 

        /// <summary>
        /// Input helper using when playing with keyboard.
        /// </summary>
        private InputHelpBTNPlatformController _nextBubbleInput;

        #endregion // Input Help
    }
}
