using GameFramework.UI.Dialogs.Components;
using UnityEngine;
