// Scene "Loader": the loader overlay that CityGate adds while it swaps the city scenes, with the Preloader on it.
using UnityEngine;

namespace Host.Scenes
{
    public static class LoaderBuilder
    {
        public static void Build()
        {
            var root = Ui.Canvas("Loader");
            Ui.Text(root, "Text", "LOADING...");
            root.AddComponent<Preloader>();
        }
    }
}
