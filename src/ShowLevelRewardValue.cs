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
    public class ShowLevelRewardValue : MonoBehaviour
    {
        /// <summary>
        /// Shows the selected level's coin target, for example "Coin 150".
        /// </summary>
        private UnityEngine.UI.Text _textComponent;
        #region Unity Methods

        /// <summary>
        /// Called when is Awake by Unity
        /// </summary>
        private void Awake()
        {
            _textComponent = GetComponent<UnityEngine.UI.Text>();
        }

        

        /// <summary>
        /// Called when is Started by Unity
        /// </summary>
        void Start()
        {
            // Set once in Start and not refreshed if the selection changes later. Assumes
            // GameManager exists and a level is selected.
            _textComponent.text = "Coin "+ Singleton<GameFramework.GameStructure.GameManager>.Instance.Levels.Selected.CoinTarget;
        }
        #endregion
    }
