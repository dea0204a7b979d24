/*
 * Inspector-serializable UnityEvent types that carry car properties or a vehicle category.
 */
using UnityEngine.Events;

[System.Serializable]
public class VehicleEvent : UnityEvent<_DynamicCarProperties>
{

}

[System.Serializable]
public class VehicleCategoryEvent : UnityEvent<VehicleCategory>
{
}
