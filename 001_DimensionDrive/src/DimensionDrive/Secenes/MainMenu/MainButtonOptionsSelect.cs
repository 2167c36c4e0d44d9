/*
 * Drives the look of one options-menu entry: its label text and whether it shows as selected.
 * Setting IsSelected switches the label between two caller-supplied colours and shows or hides
 * both a highlight object behind the text and a highlight image on the value. The visuals are
 * reapplied on every assignment, even when the state has not changed.
 */
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;

namespace DimensionDrive.Secenes.MainMenu
{
    public class MainButtonOptionsSelect : TAGameObject
    {

        /// <summary>
        /// These colours are plain properties, not serialized fields, so a caller must assign them
        /// before IsSelected is first set, or the label takes default(Color), which is fully
        /// transparent.
        /// </summary>
        public Color MainObjectColor
        {
            get; set;
        }

        public Color MainObjectSelectedColor
        {
            get; set;
        }

        public Color MainObjectDisabledColor
        {
            get; set;
        }

        [SerializeField]
        Text buttonText;
        [SerializeField]
        GameObject HighlightTextImage;
        [SerializeField]
        Image HighlightValueImage;

        bool isSelected;

        public void SetText(string newText)
        {
            
            buttonText.text = newText;
        }


        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public bool IsActive()
        {
            return gameObject.activeSelf;
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (value)
                {
                    buttonText.color = MainObjectSelectedColor;
                    OnHilightButton();
                }
                else
                {
                    OnUnHilightButton();
                    buttonText.color = MainObjectColor;
                }
                isSelected = value;
            }
        }
        
        private void OnUnHilightButton()
        {
            HighlightTextImage.SetActive(false);
            HighlightValueImage.enabled = false;
        }

        private void OnHilightButton()
        {
            HighlightTextImage.SetActive(true);
            HighlightValueImage.enabled = true; 
        }
    }
}
