/*
 * Contract for moving Unity object references into and out of a container.
 */
namespace GameFramework.Helper
{
    public interface IScriptableObjectContainerSyncReferences
    {
        void SetReferencesFromContainer(UnityEngine.Object[] objectReferences);

        UnityEngine.Object[] GetReferencesForContainer();
    }
}
