using GameFramework.GameObjects.Components;
using GameFramework.GameStructure;
using GameFramework.GameStructure.Levels.Components;
using GameFramework.Localisation;
using GameFramework.Localisation.ObjectModel;
using UnityEngine;

    /// <summary>
    /// Allows selection/show selected level data for the Current world
    /// </summary>
    [RequireComponent(typeof(UnityEngine.UI.Text))]
    public class ShowSelectedLevelNumberForSelectedWorld : MonoBehaviour
    {
        /// <summary>
        /// Shows the level number relative to the current world. For example, if the world range
        /// starts at 21 and level 23 is selected, this shows 3.
        /// </summary>
        private UnityEngine.UI.Text _textComponent;
        #region Unity Methods

        /// <summary>
        /// Called when is Awake by Unity
        /// </summary>
        private void Awake()
        {
            _textComponent = GetComponent<UnityEngine.UI.Text>();

            // Computed in Awake, Start and OnEnable, so the text stays right when the object is
            // re-enabled. gameMode is cast and used as the index into WorldLevelNumbers.
            _textComponent.text = ((Singleton<GameManager>.Instance.Levels.Selected.Number - Singleton<GameManager>.Instance.WorldLevelNumbers[(int)RALVENIXGameConstants.gameMode].Min) + 1).ToString();


        }
        


        /// <summary>
        /// When the script is first enabled, we perform setup steps
        /// </summary>
        void Start()
        {
            _textComponent.text = ((Singleton<GameManager>.Instance.Levels.Selected.Number - Singleton<GameManager>.Instance.WorldLevelNumbers[(int)RALVENIXGameConstants.gameMode].Min) + 1).ToString();
        }

        void OnEnable()
        {
            _textComponent.text = ((Singleton<GameManager>.Instance.Levels.Selected.Number - Singleton<GameManager>.Instance.WorldLevelNumbers[(int)RALVENIXGameConstants.gameMode].Min) + 1).ToString();
        }
    }
        #endregion
