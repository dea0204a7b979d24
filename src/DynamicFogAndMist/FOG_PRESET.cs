/*
 * Fog presets in order; Custom comes last at index 7, after the seven named presets.
 */
namespace DynamicFogAndMist
{
    public enum FOG_PRESET
    {
        Clear,
        Mist,
        WindyMist,
        GroundFog,
        Fog,
        HeavyFog,
        SandStorm,
        Custom
    }
}
