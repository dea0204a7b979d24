// The level's passenger settings: the side the character starts from, its prefab, whether it shows at the start, and the spot whose passengers are being handled.
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
    public static CharacterManager instance;

    public VehicleSide StartVehicleSide;
    public GameObject InGameCharacter;
    public bool isCharacterVisibleatStart;
    public PSCharacterAnimationSettings currentSettingsFromParking;

    void Awake()
    {
        instance = this;
    }
}
