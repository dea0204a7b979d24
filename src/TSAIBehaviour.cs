/*
 * Pauses the parent TSSimpleCar while a car is inside this trigger. On entry the car's rigidbody
 * position is frozen and the car script is disabled; on exit both are released.
 */
using UnityEngine;

public class TSAIBehaviour : MonoBehaviour
{
    #region Property data members

    #endregion

    #region Public data members

    #endregion

    #region Private data members

    private TSSimpleCar _tsaiCar;

    #endregion

    #region Constants

    #endregion

    #region Public Methods

    #endregion

    #region Mono Methods
    private void OnEnable()
    {
      _tsaiCar = GetComponentInParent<TSSimpleCar>();
    }

    void OnTriggerEnter(Collider col)
    {
      // Contains matches any tag with "Car" anywhere in it. The exit branch clears all rigidbody
      // constraints, not only the position freeze.
      if(col.gameObject.tag.Contains("Car"))
      {
        _tsaiCar._body.constraints = RigidbodyConstraints.FreezePosition;
        _tsaiCar.enabled = false;
      }
    }

    void OnTriggerExit(Collider col)
    {
      if(col.gameObject.tag.Contains("Car"))
      {
        _tsaiCar._body.constraints = RigidbodyConstraints.None;
        _tsaiCar.enabled = true;
      }
    }

    #endregion

    #region Public Events

    #endregion

    #region Private Methods

    #endregion
}
