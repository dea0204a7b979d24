/*
 * Contract for holding Unity object references alongside a string Data payload.
 */
namespace GameFramework.Helper
{
    public interface IScriptableObjectContainerReferences
    {
        UnityEngine.Object[] ObjectReferences { get; set; }

        string Data { get; set; }
    }
}
