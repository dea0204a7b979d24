/*
 * Extends the framework's ShowLevelInfo with a textToTrim field; its RunMethod override passes
 * isStart straight to the base implementation and adds no behaviour.
 */
using GameFramework.GameObjects.Components;
using GameFramework.GameStructure;
using GameFramework.GameStructure.Levels.Components;
using GameFramework.Localisation;
using GameFramework.Localisation.ObjectModel;
using UnityEngine;
using UnityEngine.UI;

    public class ShowLevelInfoMod : ShowLevelInfo
    {
        public string textToTrim;
        public override void RunMethod(bool isStart = true)
        {
            base.RunMethod(isStart);
        }
    }
