/*
 * Animates one main-menu button between selected, unselected and disabled looks. IsSelected
 * recolours the label on every assignment but starts a LeanTween scale tween only when the
 * selection actually changes, so repeated sets do not restart the animation. IsDisabled only
 * recolours the label. All colours, sizes and the tween time come from properties the caller must
 * set first.
 */
using UnityEngine;
using UnityEngine.UI;
using ObdaRex;

namespace DimensionDrive.Secenes.MainMenu
{

    public class MainButtonSelect : TAGameObject
    {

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

        /// <summary>
        /// Target scales for the tweens. Left unset they are Vector3.zero, which would shrink the
        /// button to nothing.
        /// </summary>
        public Vector3 HighLightSize
        {
            get; set;
        }

        public Vector3 UnHighLightSize
        {
            get; set;
        }

        public float transitionTime
        {
            get; set;
        }

        [SerializeField]
        Text buttonText;

        bool isSelected;

        bool isDisabled;

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public bool IsActive()
        {
            return gameObject.activeSelf;
        }

        /// <summary>
        /// Disabling does not block selection, and a later IsSelected assignment overwrites the
        /// disabled colour.
        /// </summary>
        public bool IsDisabled
        {
            get { return isDisabled; }
            set 
            { 
                if(value)
                {
                    buttonText.color = MainObjectDisabledColor;
                    
                } 
                else
                {
                    buttonText.color = MainObjectColor;
                    
                }
                isDisabled = value; 
            }
        }
        
        public bool IsSelected
        {
            get { return isSelected; }
            set 
            { 
                if(value)
                {
                    buttonText.color = MainObjectSelectedColor;
                    
                    if(!isSelected)
                    {
                        OnHilightButton();
                    }

                    

                } 
                else
                {
                    // isSelected starts false, so a first assignment of false plays no shrink
                    // tween.
                    if(isSelected)
                    {
                        OnUnHilightButton();
                    }
                     
                    buttonText.color = MainObjectColor;

                    
                }
                isSelected = value; 
            }
        }

        private void OnUnHilightButton()
        {
            // easeOutBack overshoots the target slightly before settling, while the grow tween in
            // OnHilightButton uses easeInBack, which pulls back before moving.
            LeanTween.scale(gameObject,UnHighLightSize,transitionTime).setEase(LeanTweenType.easeOutBack);
        }

        private void OnHilightButton()
        {
            LeanTween.scale(gameObject, HighLightSize, transitionTime).setEase(LeanTweenType.easeInBack);
        }
    }
}
