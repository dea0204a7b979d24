/*
 * Keeps the ad banner in step with this object's lifetime. Start and OnEnable show or hide the
 * banner according to ShowOnStart, and OnDisable and OnDestroy hide it unless HideOnDestroy is
 * false. For an in-game object while IsInGameBannerOn is 0, all four callbacks force the banner
 * off.
 */
using GameFramework;
using GameFramework.GameStructure;
using GameFramework.Preferences;
using UnityEngine;
using UnityEngine.UI;

        public class ShowHideAdbanner : MonoBehaviour
        {
            public bool isInGame;

            [Tooltip("Whether to try showing an advert when this component is Started (i.e. scene starts)")]
            public bool ShowOnStart = true;
            [Tooltip("Whether to try hiding any advert when this component is Destroyed (i.e the scene ends)")]
            public bool HideOnDestroy = true;

            void Start()
            {
                // When isInGame is set and IsInGameBannerOn is 0, this overrides ShowOnStart;
                // outside the game, or with any non-zero value, ShowOnStart decides.
                if (isInGame && RALVENIXGameConstants.IsInGameBannerOn == 0)
                {
                    RALVENIXAdHelper.ToggleBanner(false);
                }
                else
                {
                    RALVENIXAdHelper.ToggleBanner(ShowOnStart);
                }
            }

            void OnDestroy()
            {
                if (isInGame && RALVENIXGameConstants.IsInGameBannerOn == 0)
                {
                    RALVENIXAdHelper.ToggleBanner(false);
                }
                else
                {
                    // The flag is inverted: HideOnDestroy true passes false and hides the banner,
                    // while false keeps it showing.
                    RALVENIXAdHelper.ToggleBanner(!HideOnDestroy);
                }
            }
            void OnEnable()
            {
                if (isInGame && RALVENIXGameConstants.IsInGameBannerOn == 0)
                {
                    RALVENIXAdHelper.ToggleBanner(false);
                }
                else
                {
                    RALVENIXAdHelper.ToggleBanner(ShowOnStart);
                }
            }
            void OnDisable()
            {
                if (isInGame && RALVENIXGameConstants.IsInGameBannerOn == 0)
                {
                    RALVENIXAdHelper.ToggleBanner(false);
                }
                else
                {
                    RALVENIXAdHelper.ToggleBanner(!HideOnDestroy);
                }            }
        }
